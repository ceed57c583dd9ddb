/*
 * Follows its pet and, every 3.75 seconds for 20 seconds, launches a fireball missile from above
 * the pet at the farthest live enemy. Each missile carries 4 × the owner's points as damage (400
 * for 100 points). The first launch comes on the first Play tick, because NextAttackTime starts at
 * zero.
 */
using UnityEngine;

public class Skill_FireBall : SkillParent 
{
	private Transform Tf_Pet;
	
	private float	Damage;
	private float	AttackSpeed;
	private float	NextAttackTime;
	
	protected override void InitAbilities(AIPet aiPet)
	{
		Tf_Pet = aiPet.transform;
		
		Damage = TotalPointAbilities * 4.0f;
		AttackSpeed = 3.75f;
		SkillFinishTime = Mng_Timer.PlayTime + 20.0f;
	}

	void FixedUpdate()
	{
		if (GameManager.gameState != GameState.Play)
			return;

		
		transform.position = Tf_Pet.position;
		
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
		// Plays even when no target is found.
		FrequentFunction.PlayOneShotAudio("Audio/Skills/CreateFireball");
		
		AIEnemy target = GetTargetFarEnemy();
		if (target == null)
			return;
		// The damage and the aim point, 0.85 above the target, go to the missile.
		Skill_Missile missile = (Skill_Missile)Instantiate(Mng_Skills.instance.skill_Fireball, transform.position + Vector3.up * 0.85f, transform.rotation);
		missile.Init(target, playerIndex, strikerType, Damage, target.transform.position + Vector3.up * 0.85f);
	}
}
