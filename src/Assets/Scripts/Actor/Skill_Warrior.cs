/*
 * A summoned pet that fights for a limited time. Each FixedUpdate runs a Move/Idle/Attack state
 * machine. With a target it runs in, stops within half the attack range, attacks whenever the
 * cooldown allows, and deals damage once per attack animation. Without a target it idles or
 * wanders to a random point. BeRandomState is the shared re-entry point that picks the nearest
 * enemy or a wander choice, and the pet destroys itself once play time passes SkillFinishTime.
 */
using UnityEngine;

public class Skill_Warrior : CreatureParent {

    public Animation AnimationController;
    public AnimationClip AC_Idle;
    public AnimationClip AC_Move;
    public AnimationClip AC_Attack;
    
    public GameObject Pf_AttackEffect;

    /// <summary>
    /// Null means wander mode; the field is cleared and refilled only through BeRandomState.
    /// </summary>
    private AIEnemy targetEnemy;

    //Stats
    private float Damage;
    /// <summary>
    /// Seconds between attack starts, added to play time in Attack: 1.5 for Wolf, 0.5 for Ninja.
    /// </summary>
    private float AttackSpeed;
    
    private PetState petState;

    /// <summary>
    /// Ensures damage is applied only once per attack animation; Attack resets it to false.
    /// </summary>
    private bool IsFired;

    /// <summary>
    /// Play time at which the next attack may start; it begins at 0, so the first attack in range
    /// is immediate.
    /// </summary>
    private float NextAttackTime;

    public Skill_Warrior()
    {
    }

    /// <summary>
    /// For example, TotalPointAbilities 100 gives Wolf 145 damage and Ninja 140, both lasting 20
    /// seconds; any other skill type leaves the stats unchanged.
    /// </summary>
    protected override void InitAbilities()
    {
        switch (skillType)
        {
            case SkillType.Wolf:

                Damage = TotalPointAbilities * 1.45f;
                AttackSpeed = 1.5f;
                SkillFinishTime = Mng_Timer.PlayTime + 20f;

                break;
            case SkillType.Ninja:

                Damage = TotalPointAbilities * 1.4f;
                AttackSpeed = 0.5f;
                SkillFinishTime = Mng_Timer.PlayTime + 20f;

                break;
        }
    }

    void FixedUpdate()
    {
        // Outside Play nothing moves, and the lifetime check at the end is skipped too.
        if(GameManager.gameState != GameState.Play)
        {
            return;
        }

        if (targetEnemy != null)
        {
            if (targetEnemy.IsDead)
            {
                BeRandomState();
            }
            else
            {
                if (petState == PetState.Move)
                {
                    LookAtTarget(targetEnemy.transform.position);
                    RunToAhead(1.5f);

                    // Stopping at half range leaves a margin, so Idle's full-range check does not
                    // flip straight back to Move.
                    if (CheckTargetInAttackHalfRange())
                    {
                        DoIdle();
                    }
                }
                else if (petState == PetState.Idle)
                {
                    if(CheckTargetInAttackRange())
                    {
                        AimAtTarget(targetEnemy.transform.position);

                        // In range but still on cooldown, the pet stays idle and keeps facing the
                        // target.
                        if (Mng_Timer.PlayTime >= NextAttackTime)
                        {
                            Attack();
                        }
                    }
                    else
                    {
                        DoMove();
                    }
                }
                else if (petState == PetState.Attack)
                {
                    AimAtTarget(targetEnemy.transform.position);

                    // When the cooldown ends, the pet drops to Idle, which starts the next attack
                    // if the target is still in range.
                    if (Mng_Timer.PlayTime >= NextAttackTime)
                    {
                        DoIdle();
                    }
                    else
                    {
                        // Damage lands once the clip passes its halfway point, not when the attack
                        // begins.
                        if (!IsFired && AnimationController[AC_Attack.name].normalizedTime > 0.5f)
                        {
                            IsFired = true;
                            Fire();
                        }
                        else if (AnimationController[AC_Attack.name].normalizedTime >= 0.9)
                        {
                            targetEnemy = null;
                            BeRandomState();

                            if (targetEnemy != null && CheckTargetInAttackRange())
                            {
                                DoIdle();
                            }
                            else if (targetEnemy != null)
                            {
                                DoMove();
                            }
                        }
                    }
                }
            }            
        }
        else
        {
            // Wander mode: the pet heads to TargetPos and picks a new state once within 1 unit of
            // it.
            if (petState == PetState.Move)
            {
                LookAtTarget(TargetPos);

                if(IsRun == false)
                {
                    WalkToAhead();
                }
                else
                {
                    RunToAhead(1.5f);
                }

                if (Vector3.Distance(transform.position, TargetPos) < 1f)
                {
                    BeRandomState();
                }
            }

            // NextStateTime expiring re-rolls the state in both wander idle and wander move.
            if (Mng_Timer.PlayTime > NextStateTime)
            {
                BeRandomState();
            }
        }

        // Lifetime runs out regardless of the current state or target.
        if (Mng_Timer.PlayTime > SkillFinishTime)
        {
            Die();
        }
    }

    /// <summary>
    /// The pet stops, then chases the nearest enemy if there is one. Otherwise it idles with 70%
    /// chance or runs to a random point within 7.5 units.
    /// </summary>
    public void BeRandomState()
    {
        BeZeroVelocity();

        targetEnemy = GetTargetNearEnemy();
        if (targetEnemy != null)
        {
            // In chase mode the movement steers by the enemy's position through LookAtTarget, not
            // by TargetPos.
            DoMove();
        }
        else
        {
            if (Random.Range(0f, 1f) <= 0.7f)
            {
                DoIdle();
            }
            else
            {
                TargetPos = GetRandomPosInGround(transform.position, 7.5f);
                DoMove();
            }
        }
    }

    void DoIdle()
    {
        petState = PetState.Idle;
        // The int overload of Random.Range gives a whole number from 3 to 9 seconds.
        SetNextStateTime(Random.Range(3, 10));

        AnimationController.CrossFade(AC_Idle.name);
    }

    void DoMove()
    {
        petState = PetState.Move;
        // IsRun is always set here, so wandering also uses RunToAhead. The state time is the
        // estimated travel time at the same 1.5 times speed factor.
        IsRun = true;
        SetNextStateTime(GetTimeGoingToTargetPos(TargetPos, MovingSpeed * 1.5f));

        AnimationController.CrossFade(AC_Move.name);
    }

    void Attack()
    {
        petState = PetState.Attack;
        IsFired = false;
        // The cooldown counts from the start of the attack, not its end.
        NextAttackTime = Mng_Timer.PlayTime + AttackSpeed;

        AnimationController.CrossFade(AC_Attack.name);
    }

    void Fire()
    {
        // The hit point and the effect are placed one unit above the target's origin.
        targetEnemy.OnDamaged(0, Damage, 0, TargetColliderType.Normal, strikerType, playerIndex, targetEnemy.transform.position + Vector3.up, transform.forward);
        if(Pf_AttackEffect != null) Instantiate(Pf_AttackEffect, targetEnemy.transform.position + Vector3.up, Quaternion.identity);

        switch (skillType)
        {
            case SkillType.Wolf:

                FrequentFunction.PlayOneShotAudio("Audio/Skills/WolfAttack", 0.5f);

                break;
            case SkillType.Ninja:

                // The int overload returns 0 or 1, choosing between two Ninja clips.
                FrequentFunction.PlayOneShotAudio("Audio/Skills/Ninja" + Random.Range(0, 2).ToString());

                break;
        }
    }

    bool CheckTargetInAttackRange()
    {
        // Both range checks use the shared Mng_Spawner.PetAttackRange; the half-range version is
        // used only for stopping while moving.
        return (Vector3.Distance(transform.position, targetEnemy.transform.position) < Mng_Spawner.PetAttackRange);
    }

    bool CheckTargetInAttackHalfRange()
    {
        return (Vector3.Distance(transform.position, targetEnemy.transform.position) < Mng_Spawner.PetAttackRange * 0.5f);
    }

    void Die()
    {
        Destroy(gameObject);
    }
}
