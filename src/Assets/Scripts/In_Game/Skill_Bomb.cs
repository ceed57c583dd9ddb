/*
 * On a 60% roll, tries to stun a random pet owned by another player for 61 seconds, then stuns the
 * casting pet for the same time, with an effect on each. Player 0's cast is logged through
 * AddEtcDamage. The sound always plays, and the object is destroyed 5 seconds after setup.
 */
using UnityEngine;

public class Skill_Bomb : SkillParent
{
	public GameObject	Pf_AttackEffect;
	
	protected override void InitAbilities(AIPet aiPet)
	{
		float randomValue = Random.Range(0.0f, 1.0f);
		if (randomValue <= 0.6f)
		{
			AIPet[] raidPets = FindObjectsOfType(typeof(AIPet)) as AIPet[];
			if (raidPets != null && raidPets.Length > 0)
			{
				int scanCount = 0;
				// The draws are random with replacement and stop after 51 misses. If only the
				// caster's own pets exist, no other pet is stunned, but the caster still is.
				while(true)
				{
					int randomNum = Random.Range(0, raidPets.Length);
					if (raidPets[randomNum].playerIndex != aiPet.playerIndex)
					{
						raidPets[randomNum].BeStunned(61.0f, true);
						
						Instantiate(Pf_AttackEffect, raidPets[randomNum].transform.position, Quaternion.identity);
						
						break;
					}
					
					scanCount++;
					if (scanCount > 50)
						break;
				}
				
				// This and the self-stun run whether or not another pet was found.
				Instantiate(Pf_AttackEffect, aiPet.transform.position, Quaternion.identity);
				
				aiPet.BeStunned(61.0f, true);
				
				// log
				if (aiPet.playerIndex == 0)
				{
					Mng_PlayData.instance.AddEtcDamage(1, aiPet.strikerType, aiPet.playerIndex);
				}
			}
		}
		
		SkillFinishTime = Mng_Timer.PlayTime + 5.0f;
		FrequentFunction.PlayOneShotAudio("Audio/Skills/Bomb");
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
