/*
 * Stuns the target for 8.5 × LastTimeRate seconds (4.25 at a rate of 0.5), then destroys itself
 * once that time has passed.
 */
using UnityEngine;

public class Skill_Entangle : MonoBehaviour 
{
	private float SkillFinishTime;
	
	public void Init(AIPet TargetPet, float LastTimeRate)
	{
		float stunTime = 8.5f * LastTimeRate;
		TargetPet.BeStunned(stunTime, false);
		
		SkillFinishTime = Mng_Timer.PlayTime + stunTime;
	}
	
	void FixedUpdate()
	{
		if (GameManager.gameState != GameState.Play)
			return;

		if (Mng_Timer.PlayTime > SkillFinishTime)
		{
			Destroy(gameObject);
		}
	}
}
