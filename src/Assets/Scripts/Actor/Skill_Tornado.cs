/*
 * A timed skill actor that chases the nearest living enemy and, on each attack tick, damages every
 * living enemy within AttackRange, then destroys itself. InitAbilities sets the damage and a
 * finish time 20 seconds of play time ahead. FixedUpdate does nothing unless the game state is
 * Play.
 */
using UnityEngine;

public class Skill_Tornado : CreatureParent {

    private AIEnemy targetEnemy;

    private float Damage;
    private float AttackSpeed;
    private float AttackRange;

    private float NextAttackTime;
	
    public Skill_Tornado()
    {
    }

    protected override void InitAbilities()
    {
        // With 100 ability points, each hit deals 105.
        Damage = TotalPointAbilities * 1.05f;
        AttackSpeed = 0.4f;
        SkillFinishTime = Mng_Timer.PlayTime + 20f;
        AttackRange = 1f;
    }

    void FixedUpdate()
    {
        if(GameManager.gameState != GameState.Play)
        {
            return;
        }

        if (targetEnemy != null && !targetEnemy.IsDead)
        {
            // Movement stops within 1 unit, matching AttackRange, so the chased target stays in
            // the hit radius.
            if (Vector3.Distance(transform.position, targetEnemy.transform.position) > 1f)
            {
                LookAtTarget(targetEnemy.transform.position);
                RunToAhead(1.5f);
            }
        }
        else
        {
            // A missing or dead target is replaced, so the tornado may idle until an enemy exists.
            targetEnemy = GetTargetNearEnemy();
        }

        if (Mng_Timer.PlayTime > NextAttackTime)
        {
            // Each attack tick also triggers a spawn.
            Mng_Spawner.instance.AutoSpawn();

            AIEnemy[] Enemys = FindObjectsOfType(typeof(AIEnemy)) as AIEnemy[];
            
            if(Enemys != null && Enemys.Length>0)
            {
                for(int i=0;i<Enemys.Length;i++)
                {
                    if(Enemys[i]!=null)
                    {
                        if(!Enemys[i].IsDead)
                        {
                            if(Vector3.Distance(transform.position, Enemys[i].transform.position) <= AttackRange)
                            {
                                Mng_Effect.instance.CreatePetHit(Enemys[i].transform.position + Vector3.up * Random.Range(0.2f, 0.8f));
                                Enemys[i].OnDamaged(0, Damage, 0, TargetColliderType.Normal, strikerType, playerIndex, Enemys[i].transform.position + Vector3.up, transform.forward);
                            }
                        }
                    }
                }
            }

            // NextAttackTime starts at 0, so the first tick fires at once; later ones come 0.4
            // seconds apart.
            NextAttackTime = Mng_Timer.PlayTime + AttackSpeed;
        }

        if (Mng_Timer.PlayTime > SkillFinishTime)
        {
            Destroy(gameObject);
        }
    }
}
