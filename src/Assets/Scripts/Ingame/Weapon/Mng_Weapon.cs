/*
 * Scene-wide singleton, found on first use, that spawns grenades from a prefab at the player's
 * position and rotation and gives each one its target, damage and player index.
 */
using UnityEngine;

public class Mng_Weapon : MonoBehaviour
{
	private static Mng_Weapon s_Instance = null;
	public static Mng_Weapon instance
	{
		get
		{
			if (s_Instance == null)
			{
				// The scene is searched only while no instance is cached, so the search runs again
				// on each access if none exists.
				s_Instance = FindObjectOfType(typeof(Mng_Weapon)) as Mng_Weapon;
			}
			return s_Instance;
		}
	}

	// 수류탄..
	public Weapon_Grenade	Pf_Grenade;

	// 수류탄을 생성한다
	public void SpawnGrenade(float Damage, Transform Tf_Player, Vector3 TargetPos, int playerIndex)
	{
		Weapon_Grenade MyGrenade = Instantiate(Pf_Grenade, Tf_Player.position, Tf_Player.rotation) as Weapon_Grenade;
		if (MyGrenade != null)
		{
			MyGrenade.Init(TargetPos, Damage, playerIndex);
		}
	}
}
