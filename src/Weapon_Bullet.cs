/*
 * Flies a bullet straight from its spawn point toward a precomputed hit position, then damages the
 * stored enemy and shows a hit effect that matches the weapon. Init stores every value FixedUpdate
 * relies on, so it must run first.
 */
using UnityEngine;

public class Weapon_Bullet : MonoBehaviour {
	
	public float Speed;
	
	Vector3 StartingPos;
	Vector3 Direction;
	float Distance;
	
	int Index;
	AIEnemy Enemy;
	WeaponType weaponType;
	float Damage;
	float CriticalRate;
	TargetColliderType targetType;
	private Vector3 HitPos;
	private Vector3 Velocity;
	
	public void Init(int index, AIEnemy enemy, WeaponType weapontype, float damage, float criticalrate, 
		TargetColliderType targetcollider, Vector3 hitpos, Vector3 velocity)
	{
		Index = index;
		Enemy = enemy;
		weaponType = weapontype;
		Damage = damage;
		CriticalRate = criticalrate;
		targetType = targetcollider;
		HitPos = hitpos;
		Velocity = velocity;
		
		StartingPos = transform.position;
		
		Direction = (HitPos-StartingPos).normalized;
		Distance = Vector3.Distance(StartingPos, HitPos);
	}
	
	void FixedUpdate () 
	{
		// Without Init, Distance stays zero and Damage stays zero, so the bullet is destroyed on
		// its first step without dealing damage.
		if(Vector3.Distance(transform.position, StartingPos) < Distance)
		{
			transform.Translate(Direction*Speed*Time.deltaTime, Space.World);
		}
		else
		{
			if(Damage > 0 && Enemy != null)
			{
				// The stored HitPos is passed rather than the bullet's position, which can
				// overshoot by up to one step.
				Enemy.OnDamaged(Damage, 0, CriticalRate, targetType, StrikerType.Player, Index, HitPos, Velocity);
				
				if(weaponType == WeaponType.SniperGun)
					Mng_Effect.instance.CreateSniperHit(HitPos);
				else if(weaponType == WeaponType.AssaultRifle)
					Mng_Effect.instance.CreateAssaultHit(HitPos);
			}
			
			Destroy(gameObject);
		}
	}
}
