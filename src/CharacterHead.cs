/*
 * Plays a character's idle and fire animations and fits weapon, wrist and finger prefabs, loaded
 * from asset bundles, onto transform sockets. Start sets the idle clips to loop, sets the fire
 * clip to clamp, and hides the fire object.
 */
using UnityEngine;

public class CharacterHead : MonoBehaviour {
	
	public Animation	AnimationController;
	public AnimationClip[]	AC_Idle;
	public AnimationClip AC_Fire;
	
	private string LastAnimName;
	
	private bool IsDead;
	
	public Transform Tf_WeaponHandInReady;
	public Transform Tf_WeaponHandInFight;
	public Transform Tf_Wrist;
	public Transform Tf_Finger;
	
	public GameObject Pf_Fire;
	
	void Start()
	{
		for(int i = 0; i < AC_Idle.Length; ++i)
		{
			AnimationController[AC_Idle[i].name].wrapMode = WrapMode.Loop;
		}
		
		AnimationController[AC_Fire.name].wrapMode = WrapMode.Clamp;
		
		Pf_Fire.SetActive(false);
	}
	
	public void PlayIdleAnim()
	{
		int AnimIndex = Random.Range(0, AC_Idle.Length);
		
		// While the user's Tutorial value is 0, the first idle clip is always used instead of a
		// random one.
		if(GameData.user.Tutorial == 0)
			AnimIndex = 0;
		
		PlayAnim(AC_Idle[AnimIndex]);
	}
	
	public void PlayFireAnim()
	{
		PlayAnim(AC_Fire);
	}
	
	private void PlayAnim(AnimationClip clip)
	{
		AnimationController.CrossFade(clip.name);
	}
	
	public void SetWeapon(int weaponType, int wristType, int fingerType, bool IsInFight)
	{
		Transform weaponHand;
		
		if(IsInFight)
			weaponHand = Tf_WeaponHandInFight;
		else
			weaponHand = Tf_WeaponHandInReady;
		
		// Names follow a fixed pattern. For example, weaponType 3 loads "WeaponC3" from
		// "AssetBundle/WeaponC/WeaponC3". The weapon is always loaded, while the wrist and finger
		// are skipped when their type is negative.
		string PrefabName = Mng_Text.CombineString("WeaponC", weaponType.ToString());
		string bundlePath = Mng_Text.CombineString("AssetBundle/WeaponC/", PrefabName);
		
		// The socket for the weapon depends on IsInFight: the fight hand or the ready hand.
		GameObject WeaponPrefab = Instantiate(Manager_AssetBundle.instance.GetObject( bundlePath , "Prefabs", PrefabName, typeof(GameObject)), weaponHand.position, weaponHand.localRotation) as GameObject;
		
		if(WeaponPrefab != null)
		{
			WeaponPrefab.transform.parent = weaponHand;
			
			Customize(WeaponPrefab);
		}
		
		
		if(wristType >= 0)
		{
			PrefabName = Mng_Text.CombineString("Wrist", wristType.ToString());
			bundlePath = Mng_Text.CombineString("AssetBundle/Wrists/", PrefabName);
			
			GameObject WristPrefab = Instantiate(Manager_AssetBundle.instance.GetObject( bundlePath, "Prefabs", PrefabName, typeof(GameObject))
												, Tf_Wrist.position, Tf_Wrist.localRotation) as GameObject;
		
			if(WristPrefab != null)
			{
				WristPrefab.transform.parent = Tf_Wrist;
				
				Customize(WristPrefab);
			}
		}
		
		if(fingerType >= 0)
		{
			PrefabName = Mng_Text.CombineString("Finger", fingerType.ToString());
			bundlePath = Mng_Text.CombineString("AssetBundle/Fingers/", PrefabName);
			
			GameObject FingerPrefab = Instantiate(Manager_AssetBundle.instance.GetObject( bundlePath, "Prefabs", PrefabName, typeof(GameObject))
												, Tf_Finger.position, Tf_Finger.localRotation) as GameObject;
		
			if(FingerPrefab != null)
			{
				FingerPrefab.transform.parent = Tf_Finger;
				
				Customize(FingerPrefab);
			}
		}
	}
	
	/// <summary>
	/// After an item is parented to its socket, its local transform is reset so it sits exactly on
	/// the socket, at unit scale.
	/// </summary>
	void Customize(GameObject GO)
	{
		GO.transform.localScale = Vector3.one;
		GO.transform.localPosition = Vector3.zero;
		GO.transform.localRotation = Quaternion.identity;
	}
	
	public void SetTexture(Texture2D txt2d)
	{
		// Only the first SkinnedMeshRenderer found among the children gets the texture. Nothing
		// happens if there isn't one.
		SkinnedMeshRenderer SkinMesh = this.gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
		if(SkinMesh != null)
		{
			SkinMesh.material.mainTexture = txt2d;
		}
	}
}
