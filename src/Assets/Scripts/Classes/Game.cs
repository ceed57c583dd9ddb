/*
 * Holds game-wide settings with no logic: season name, gold rate, event type, level, discount and
 * end time, and the fields of the present currently being handled.
 */
using System;

public class Game
{
    //
    // field(100)
    //
    public string SeasonName = string.Empty;
    public SInt goldRate = new SInt();
    public SInt eventType = new SInt();
    public DateTime eventFinishTime = new DateTime();
    public float discount = 0.0f;
    public SInt NewUser = new SInt();
    public SInt DayFirst = new SInt();
    public float eventLevel = 0.0f;
    public int RenewCnt = 0;		// 갱신이 있을때 마다 1씩 증가
    public string CurrentPresentType = null;
    public string CurrentPresentCount = null;
    public string CurrentPresentCode = null;
    public string CurrentPresentSender = null;
    public string CurrentPresentMessage = null;
}
