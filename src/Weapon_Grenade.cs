/*
 * Throws a grenade in an arc to a target point. On landing it damages nearby enemies, stuns nearby
 * pets and animals not owned by the thrower, plays the explosion effect and sound, and destroys
 * itself. Init must be called to set the damage, owner and flight, and Bomb runs by Invoke once
 * the flight time has passed.
 */
using UnityEngine;

public class Weapon_Grenade : MonoBehaviour {
	
	public GameObject core;
	
	public float FireDistance;
	
	float Damage;
	
	int pIndex;
	
	public void Init(Vector3 TargetPos, float damage, int playerIndex)
	{
		Damage = damage;
		pIndex = playerIndex;
		
		// Flight time grows with distance, so 20 units gives 1.5 s. The inner core rises 5 units
		// over the first half and falls back over the second while the root moves at constant
		// speed, which traces the arc.
		float FireTime = Vector3.Distance(transform.position, TargetPos)*0.075f;
		float Height = 5f;

		iTween.MoveBy(core, iTween.Hash("y", Height, "time", FireTime/2, "easeType", iTween.EaseType.easeOutQuad));
		iTween.MoveBy(core, iTween.Hash("y", -Height, "time", FireTime/2, "delay", FireTime/2, "easeType", iTween.EaseType.easeInCubic));
		iTween.MoveTo(gameObject, iTween.Hash("position", TargetPos, "time", FireTime, "easeType", iTween.EaseType.linear));

		Invoke("Bomb", FireTime);
	}	
	
	void Bomb()
	{
		#region Damaging Animal
		AIEnemy[] Enemies = FindObjectsOfType(typeof(AIEnemy)) as AIEnemy[];
		if(Enemies != null && Enemies.Length > 0)
		{
			for(int i=0; i<Enemies.Length; i++)
			{
				// Enemies are hit whatever their player index. Only living enemies within
				// FireDistance count.
				if(!Enemies[i].IsDead && Vector3.Distance(transform.position, Enemies[i].transform.position) < FireDistance)
				{
					float RealDamage = Vector3.Distance(transform.position, Enemies[i].transform.position);
					// Damage falls off with distance. Example: Damage 100, FireDistance 10 and
					// distance 4 give 100 + 0.6 × 100 × 1.0–1.5, so 160 to 190. Near the edge of
					// the radius the damage approaches 100.
					RealDamage = Damage + (1.0f-RealDamage/FireDistance)*Damage*Random.Range(1.0f, 1.5f);
					
					Vector3 AttackedDirection = (Enemies[i].transform.position - transform.position).normalized;
					Enemies[i].OnDamaged(RealDamage, 0, 0, TargetColliderType.Normal, StrikerType.Player, pIndex, 
						Enemies[i].transform.position+Vector3.up, AttackedDirection);
				}
			}
		}
		#endregion
		
		#region Stun
		string faintText = Localization.instance.Get("FaintInText");
		// One faint duration is drawn per explosion and shared by every target it stuns.
		float FaintTime = Random.Range(1f, 2f);
		
		AIPet[] Pets = FindObjectsOfType(typeof(AIPet)) as AIPet[];
		if(Pets != null && Pets.Length > 0)
		{
			for(int i=0; i<Pets.Length; i++)
			{
				if( Pets[i].playerIndex != pIndex && Vector3.Distance(transform.position, Pets[i].transform.position) < FireDistance )
				{
					Pets[i].BeStunned(FaintTime, true);
					Mng_Effect.instance.CreateTextDamage(Pets[i].transform.position+Vector3.up, faintText, Color.white, false);
				}
			}
		}
		
		AIAnimal[] Animals = FindObjectsOfType(typeof(AIAnimal)) as AIAnimal[];
		if(Animals != null && Animals.Length > 0)
		{
			for(int i=0; i<Animals.Length; i++)
			{
				if(Animals[i].playerIndex != pIndex && Vector3.Distance(transform.position, Animals[i].transform.position) < FireDistance)
				{
					Animals[i].BeStunned(FaintTime);
					Mng_Effect.instance.CreateTextDamage(Animals[i].transform.position+Vector3.up, faintText, Color.white, false);
				}
			}
		}
		#endregion
		
		Mng_Effect.instance.CreateGrenadeExplosion(transform.position);
		FrequentFunction.PlayOneShotAudio("Audio/Weapon/GrenadeExplosion");
		
		Destroy(gameObject);
	}
}
