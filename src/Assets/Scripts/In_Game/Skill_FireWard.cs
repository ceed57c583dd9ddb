/*
 * A fireball ward that stays where it was placed. Every 3.75 seconds for 20 seconds it shoots a
 * missile at the live enemy nearest to itself, for 3.5 × points damage (350 for 100). Setup is in
 * the parameterless hook, so both SkillParent.Init overloads start it.
 */
using UnityEngine;

public class Skill_FireWard : SkillParent 
{
	private float	Damage;
	private float	AttackSpeed;
	private float	AttackRange;
	private float	NextAttackTime;
	
	protected override void InitAbilities()
	{
		Damage = TotalPointAbilities * 3.5f;
		AttackSpeed = 3.75f;
		SkillFinishTime = Mng_Timer.PlayTime + 20.0f;
		AttackRange = 30f;
		
		FrequentFunction.PlayOneShotAudio("Audio/Skills/CreateWard");
	}

	void FixedUpdate()
	{
		if (GameManager.gameState != GameState.Play)
			return;
		
		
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
		FrequentFunction.PlayOneShotAudio("Audio/Skills/CreateFireball");
		
		// Nearest is measured from the ward's own position.
		AIEnemy target = GetTargetNearEnemy();
		if (target == null)
			return;
		Skill_Missile missile = (Skill_Missile)Instantiate(Mng_Skills.instance.skill_Fireball, transform.position + Vector3.up * 0.85f, transform.rotation);
		missile.Init(target, playerIndex, strikerType, Damage, target.transform.position + Vector3.up * 0.85f);
	}
}
