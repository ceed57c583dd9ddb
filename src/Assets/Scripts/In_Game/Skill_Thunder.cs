using UnityEngine;

/// <summary>
/// Follows its pet and, every 3.75 seconds for 20 seconds, strikes the nearest live enemy directly,
/// with no projectile. Each strike deals 2.7 × points (270 for 100) and spawns the hit effect at
/// the target. The sound plays only when a target was hit.
/// </summary>
public class Skill_Thunder : SkillParent 
{
	public GameObject	Pf_AttackEffect;
	
	private Transform Tf_Pet;
	
	private float	Damage;
	private float	AttackSpeed;
	private float	AttackRange;
	private float	NextAttackTime;
	
	protected override void InitAbilities(AIPet aiPet)
	{
		Tf_Pet = aiPet.transform;
		
		Damage = TotalPointAbilities * 2.7f;
		AttackSpeed = 3.75f;
		SkillFinishTime = Mng_Timer.PlayTime + 20.0f;
		AttackRange = 30f;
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
		AIEnemy target = GetTargetNearEnemy();
		if (target != null)
		{
			Vector3 hitPos = target.transform.position + Vector3.up * 0.85f;
			target.OnDamaged(0, Damage, 0, TargetColliderType.Normal, strikerType, playerIndex, hitPos, transform.forward);
			
			Instantiate(Pf_AttackEffect, hitPos, Quaternion.identity);
			
			FrequentFunction.PlayOneShotAudio("Audio/Skills/Thunder");
		}
	}
}
