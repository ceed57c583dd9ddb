/*
 * A bolt that flies straight at the farthest live enemy, aiming 1.25 units above its position. On
 * arrival it damages that enemy, then retargets from where it stands. RemainCount starts at 6 and
 * loses 1 at setup and after each hit. The bolt is destroyed once the count drops below zero,
 * allowing up to 6 hits, or when no live enemy is left.
 */
using UnityEngine;

public class Skill_ChainLightning : SkillParent 
{
	private AIEnemy Enemy;
	public float Speed;
	
	private Vector3 StartingPos;
	private Vector3 Direction;
	private float Distance;
	private Vector3 HitPos;
	
	private float MovingSpeed;
	private float Damage;
	private int RemainCount;
	
	protected override void InitAbilities()
	{
		// 100 points gives 250 per hit.
		Damage = TotalPointAbilities * 2.5f;
		RemainCount = 6;
		
		FindNextTarget(true);
	}
	
	private void FindNextTarget(bool DecreaseCount)
	{
		// Arrivals whose target died on the way don't use up a bounce.
		if (DecreaseCount)
		{
			RemainCount--;
		}
		
		// Plays on every call, including the one that destroys the bolt.
		FrequentFunction.PlayOneShotAudio("Audio/Skills/ChainLightning" + Random.Range(0, 3).ToString());
		
		if (RemainCount < 0)
		{
			Destroy(gameObject);
			return;
		}
		
		Enemy = GetTargetFarEnemy();
		if (Enemy == null)
		{
			Destroy(gameObject);
			return;
		}
		
		StartingPos = transform.position;
		HitPos = Enemy.transform.position;
		HitPos.y = HitPos.y + 1.25f;
		
		Direction = (HitPos - StartingPos).normalized;
		Distance = Vector3.Distance(StartingPos, HitPos);
	}
	
	void FixedUpdate()
	{
		if (GameManager.gameState != GameState.Play)
			return;
		
		// Measures from StartingPos, so overshooting in one step still counts as arrival. Speed is
		// set on the component.
		if (Vector3.Distance(transform.position, StartingPos) < Distance)
		{
			transform.Translate(Direction * Speed * Time.deltaTime, Space.World);
		}
		else
		{
			bool enemyWasHit = false;
			if (Enemy != null && !Enemy.IsDead)
			{
				enemyWasHit = true;
				Enemy.OnDamaged(0, Damage, 0, TargetColliderType.Normal, strikerType, playerIndex, HitPos, transform.forward);
				
				Mng_Effect.instance.CreatePetHit(Enemy.transform.position + Vector3.up * Random.Range(0.2f, 0.8f));
			}
			
			FindNextTarget(enemyWasHit);
		}
	}
}
