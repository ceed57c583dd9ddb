/*
 * Flies a missile in a straight line from where Init placed it to the hit position, moving Speed
 * units per second during Play, then damages the target enemy with either the prefab effect or the
 * shared pet-hit effect, and destroys itself.
 */
using UnityEngine;


public class Skill_Missile : MonoBehaviour 
{
	public GameObject Pf_AttackEffect;
	
	private int playerIndex;
	private StrikerType strikerType;
	
	private float Damage;
	private AIEnemy Enemy;
	public float Speed;
	
	private Vector3 StartingPos;
	private Vector3 Direction;
	private float Distance;
	private Vector3 HitPos;
	
	public void Init(AIEnemy enemy, int playerindex, StrikerType strikertype, float damage, Vector3 hitpos)
	{
		Enemy = enemy;
		playerIndex = playerindex;
		strikerType = strikertype;
		
		Damage = damage;
		
		HitPos = hitpos;
		
		StartingPos = transform.position;
		
		// Direction and Distance are fixed at Init, so the missile does not follow a target that
		// moves.
		Direction = (HitPos - StartingPos).normalized;
		Distance = Vector3.Distance(StartingPos, HitPos);
	}

	void FixedUpdate()
	{
		if (GameManager.gameState != GameState.Play)
			return;
		
		// Travel is measured from StartingPos, so the last step may pass HitPos before the hit.
		if (Vector3.Distance(transform.position, StartingPos) < Distance)
		{
			transform.Translate(Direction * Speed * Time.deltaTime, Space.World);
		}
        else
		{
			if (Damage > 0)
			{
				if (Enemy != null)
                {
					Enemy.OnDamaged(0, Damage, 0, TargetColliderType.Normal, strikerType, playerIndex, HitPos, transform.forward);

					if (Pf_AttackEffect != null)
					{
						Instantiate(Pf_AttackEffect, HitPos, Quaternion.identity);
						FrequentFunction.PlayOneShotAudio("Audio/Skills/BombFireball");
					}
					else
					{
						Mng_Effect.instance.CreatePetHit(HitPos);
						FrequentFunction.PlayOneShotAudio("Audio/Hit" + Random.Range(0, 2).ToString(), 0.35f);
					}
				}
			}

			Destroy(gameObject);
		}
	}
}
