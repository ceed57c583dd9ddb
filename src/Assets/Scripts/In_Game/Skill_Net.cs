/*
 * Stuns the target for 13 × a random 0.8–1.2 factor (10.4 to 15.6 seconds), plays the net sound,
 * and destroys itself once that time has passed.
 */
using UnityEngine;

public class Skill_Net : MonoBehaviour 
{
	private float SkillFinishTime;
	
	public void Init(AIPet TargetPet)
	{
		float stunTime = 13 * Random.Range(0.8f, 1.2f);
		TargetPet.BeStunned(stunTime, false);
		SkillFinishTime = Mng_Timer.PlayTime + stunTime;
		
		FrequentFunction.PlayOneShotAudio("Audio/Skills/Net");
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
