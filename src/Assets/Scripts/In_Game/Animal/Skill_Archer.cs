/*
 * A summoned archer driven each FixedUpdate by a three-state machine (Idle, Move, Attack). With a
 * live target it runs in until under 5 units away, shoots when within 8 units and the 2-second
 * cooldown has passed, and releases the arrow halfway through the attack animation. Without a
 * target it idles or wanders, picking a new state when it arrives or when NextStateTime passes.
 * Members such as TargetPos, IsRun, MovingSpeed and NextStateTime come from CreatureParent. It
 * destroys itself 20 seconds after setup.
 */
using UnityEngine;

public class Skill_Archer : CreatureParent
{
	public Animation	AnimationController;
	public AnimationClip AC_Idle;
	public AnimationClip AC_Move;
	public AnimationClip AC_Attack;

	private AIEnemy	targetEnemy;
	private float Damage;
	private float AttackSpeed;
	private float AttackRange;

	private PetState petState;
	private bool IsFired;
	private float NextAttackTime;

	protected override void InitAbilities()
	{
		// 100 points gives 135 damage per arrow.
		Damage = TotalPointAbilities * 1.35f;
		AttackSpeed = 2.0f;
		SkillFinishTime = Mng_Timer.PlayTime + 20.0f;
		AttackRange = 10f;
	}

	void	FixedUpdate()
	{
		if (GameManager.gameState != GameState.Play)
			return;
		
		if (targetEnemy != null)
		{
			if (targetEnemy.IsDead)
			{
				// A dead target is replaced with the nearest live enemy, or with idling or
				// wandering if there is none.
				BeRandomState();
			}
			else if (petState == PetState.Move)
			{
				LookAtTarget(targetEnemy.transform.position);
				RunToAhead(1.5f);
				
				// Move stops under 5 units, well inside the 8-unit check used by the Idle branch.
				if (CheckTargetInAttackHalfRange())
					DoIdle();
			}
			else if (petState == PetState.Idle)
			{
				if (CheckTargetInAttackRange())
				{
					AimAtTarget(targetEnemy.transform.position);
					if (Mng_Timer.PlayTime >= NextAttackTime)
						Attack();
				}
				else
				{
					DoMove();
				}
			}
			else if (petState == PetState.Attack)
			{
				AimAtTarget(targetEnemy.transform.position);
				
				// The cooldown check comes first, so the Attack state always ends 2 seconds after
				// Attack() started, even if the animation is still playing.
				if (Mng_Timer.PlayTime >= NextAttackTime)
				{
					DoIdle();
				}	
				else if (!IsFired && AnimationController[AC_Attack.name].normalizedTime > 0.5f)
				{
					IsFired = true;
					Fire();
				}
				else if (AnimationController[AC_Attack.name].normalizedTime >= 0.9)
				{
					// Dropping the target first makes BeRandomState look for the nearest enemy
					// again. The branches below replace its default DoMove with DoIdle when that
					// enemy is already within 8 units.
					targetEnemy = null;
					BeRandomState();
					
					if (targetEnemy != null && CheckTargetInAttackRange())
						DoIdle();
					else if (targetEnemy != null)
						DoMove();
				}
			}
		}
		else
		{
			// Moving
			if (petState == PetState.Move)
			{
				LookAtTarget(TargetPos);
				
				if (!IsRun)
					WalkToAhead();
				else
				{
					RunToAhead(1.5f);	
				}
				
				// Counts as arrived within 1 unit of the wander point.
				if (Vector3.Distance(transform.position, TargetPos) < 1f)
					BeRandomState();
			}
			
			// State Change!
			if (Mng_Timer.PlayTime > NextStateTime)
			{
				BeRandomState();
			}
		}
		

		// Remove
		if (Mng_Timer.PlayTime > SkillFinishTime)
		{
			Die();
		}
	}

	/// <summary>
	/// Stops the body, then chases the nearest live enemy if one exists. Otherwise it idles with a
	/// 70% chance or walks to a random point within 7.5 units.
	/// </summary>
	public void BeRandomState()
	{
		BeZeroVelocity();
		
		// 적을 찾아서 적이 있으면 공격한다.
		targetEnemy = GetTargetNearEnemy();
		if (targetEnemy != null)
		{
			DoMove();
		}
		else
		{
			float randomNum = Random.Range(0.0f, 1.0f);
			if (randomNum <= 0.7f)	// idle
			{
				DoIdle();
			}
			else					// move
			{
				TargetPos = GetRandomPosInGround(transform.position, 7.5f);
				DoMove();
			}
		}
	}

	private void DoIdle()
	{
		petState = PetState.Idle;
		
		// The int overload excludes the upper bound, so the idle time is 3 to 9 seconds.
		SetNextStateTime(Random.Range(3, 10));
		AnimationController.CrossFade(AC_Idle.name);
	}
	
	private void DoMove()
	{
		petState = PetState.Move;

		IsRun = true;
		
		// The timeout is the travel time to TargetPos at the 1.5x run speed that RunToAhead(1.5f)
		// uses.
		SetNextStateTime(GetTimeGoingToTargetPos(TargetPos, MovingSpeed*1.5f));
		AnimationController.CrossFade(AC_Move.name);	
	}
	
	private void Attack()
	{
		petState = PetState.Attack;
		// Resets the one-arrow guard that the Attack branch checks.
		IsFired = false;
		NextAttackTime = Mng_Timer.PlayTime + AttackSpeed;
		
		AnimationController.CrossFade(AC_Attack.name);
	}
	private void Fire()
	{
		Skill_Missile missile = (Skill_Missile)Instantiate(Mng_Skills.instance.skill_Arrow, transform.position + Vector3.up * 0.85f, transform.rotation);
		missile.Init(targetEnemy, playerIndex, strikerType, Damage, targetEnemy.transform.position + Vector3.up * 0.85f);
		
		// The int overload of Random.Range gives 0 or 1, choosing between two bow clips.
		FrequentFunction.PlayOneShotAudio("Audio/Skills/Bow" + Random.Range(0, 2).ToString());
	}
	
	private bool CheckTargetInAttackRange()
	{
		// 10 × 0.8 means within 8 units. Callers make sure targetEnemy is not null first.
		return Vector3.Distance(transform.position, targetEnemy.transform.position) < AttackRange * 0.8f;
	}
	private bool CheckTargetInAttackHalfRange()
	{
		return Vector3.Distance(transform.position, targetEnemy.transform.position) < AttackRange * 0.5f;
	}
	
	private void Die()
	{
		Destroy(gameObject);
	}
}
