using UnityEngine;

public class Skill_Entangle : MonoBehaviour 
{
	private float SkillFinishTime;
	
	public void Init(AIPet TargetPet, float LastTimeRate)
	{
		float tmpLastTime = 8.5f * LastTimeRate;
		TargetPet.BeStunned(tmpLastTime, false);
		
		SkillFinishTime = Mng_Timer.PlayTime + tmpLastTime;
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
