/*
 * Follows its pet and, every eight seconds of play time, asks the spawner for enemies, then
 * damages live ones with a hit effect on each, destroying itself twenty seconds after
 * InitAbilities.
 */
using UnityEngine;


public class Skill_EarthQuake : SkillParent
{
	public GameObject	Pf_AttackEffect;
	
	private Transform Tf_Pet;
	
	private float	Damage;
	private float	AttackSpeed;
	private float	NextAttackTime;
	
	protected override void InitAbilities(AIPet aiPet)
	{
		Tf_Pet = aiPet.transform;
		
		// With 30 total ability points, each hit deals 39.9.
		Damage = TotalPointAbilities * 1.33f;
		AttackSpeed = 8.0f;
		SkillFinishTime = Mng_Timer.PlayTime + 20.0f;
	}

	void FixedUpdate()
	{
		if (GameManager.gameState != GameState.Play)
			return;
		
		transform.position = Tf_Pet.position;
		// NextAttackTime starts at zero, so the first strike fires on the first Play tick.
		if (Mng_Timer.PlayTime > NextAttackTime)
		{
			Fire();
			NextAttackTime = Mng_Timer.PlayTime + AttackSpeed;
		}
		
		// Remove
		if (Mng_Timer.PlayTime > SkillFinishTime)
		{
			Destroy(gameObject);
		}
	}
	
	private void Fire()
	{
		Mng_Spawner.instance.AutoSpawn();

		AIEnemy[] aiEnemies = FindObjectsOfType(typeof(AIEnemy)) as AIEnemy[];
		if (aiEnemies != null && aiEnemies.Length > 0)
		{
			FrequentFunction.PlayOneShotAudio("Audio/Skills/EarthQuake");
			
			int scanCount = 0;
			for (int i = 0; i < aiEnemies.Length; i++)
			{
				AIEnemy aiEnemy = aiEnemies[i];
				if (aiEnemy != null && !aiEnemy.IsDead)
				{
					Vector3 hitPos = aiEnemy.transform.position + Vector3.up * 0.85f;
					aiEnemy.OnDamaged(0, Damage, 0, TargetColliderType.Normal, strikerType, playerIndex, hitPos, transform.forward);
					
					Instantiate(Pf_AttackEffect, hitPos, Quaternion.identity);
					
					scanCount++;
				}
				
				// Only live enemies count toward this cap of half MaxCountOfEnemies.
				if (scanCount >= Mng_Spawner.MaxCountOfEnemies/2)
					break;
			}
		}
	}
}
