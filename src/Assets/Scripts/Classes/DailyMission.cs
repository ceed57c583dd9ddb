/*
 * Pairs a mission type with a mission value; both start at zero.
 */
using UnityEngine;

public class DailyMission
{
    public int Mission_Type = 0;
    public int Mission_Value = 0; 
}
