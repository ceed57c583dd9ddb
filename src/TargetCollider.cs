/*
 * Relays hits on this collider to the assigned AIEnemy as Normal-type damage, and drops hits when
 * no enemy is assigned.
 */
using UnityEngine;

public class TargetCollider : MonoBehaviour 
{
	public AIEnemy aiEnemy;
	
	public void OnDamage(float Damage, float CriticalRate, StrikerType striker, int playerIndex, Vector3 HitPos, Vector3 velocity)
	{
		if(aiEnemy != null)
			aiEnemy.OnDamaged(Damage, 0, CriticalRate, TargetColliderType.Normal, striker, playerIndex, HitPos, velocity);
	}
}
