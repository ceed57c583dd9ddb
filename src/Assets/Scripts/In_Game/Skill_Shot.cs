/*
 * Schedules this shot's object for destruction five seconds after Init.
 */
using UnityEngine;

public class Skill_Shot : MonoBehaviour
{
	public void Init(AIEnemy enemy, int playerindex, StrikerType strikertype, float damage, Vector3 hitpos)
	{
		Destroy(gameObject, 5.0f);
	}
}
