/*
 * Spawns pets, character heads, animals, birds and enemies at runtime, and returns the script
 * component that callers drive. Most builders join a fixed name prefix with the numeric type
 * through Mng_Text.CombineString. They load that prefab from Manager_AssetBundle, instantiate it
 * and return its component. The character head instead always comes from one Resources prefab, and
 * its type only picks a texture. The builder is reached through a lazily cached singleton that
 * survives scene loads.
 */
using UnityEngine;

public class ObjectBuilder : MonoBehaviour 
{
	static ObjectBuilder s_Instance = null;
	/// <summary>
	/// The first read looks up the ObjectBuilder in the scene with FindObjectOfType and caches it.
	/// If none exists, null is returned and the search is repeated on the next read.
	/// </summary>
	public static ObjectBuilder instance {
		get {
			if(s_Instance == null) 
			{
				s_Instance = GameObject.FindObjectOfType(typeof(ObjectBuilder)) as ObjectBuilder;
			}
			return s_Instance;
		}
	}
	
	void Awake ()
	{
		DontDestroyOnLoad(this);
	}
	
	/// <summary>
	/// The prefab is spawned at the parent's world position and rotation, and the uniform material
	/// is loaded from Resources by number. For example, uniformType 2 loads "Materials/Uniforms/2".
	/// </summary>
	public PetLegs CreateLegs(int petType, int uniformType, Transform Tf_Parent)
	{
		string sz_PetLeg = Mng_Text.CombineString("PetLeg",petType.ToString());
		string Path = Mng_Text.CombineString("AssetBundle/PetLegs/",sz_PetLeg);

		Object loadObject = Manager_AssetBundle.instance.GetObject (Path, "Prefabs", sz_PetLeg, typeof (GameObject));
		
		GameObject PrefabLegs 	= Instantiate(loadObject, Tf_Parent.position,Tf_Parent.rotation) as GameObject;
		PetLegs PetLegsComponent = PrefabLegs.GetComponent<PetLegs>();
		PetLegsComponent.SetUniform((Material)Resources.Load("Materials/Uniforms/" + uniformType.ToString(), typeof(Material)));
		
		// Parenting happens after spawning, so the local position and rotation are reset. The legs
		// then sit exactly on the parent, turned 180 degrees about Y from its forward.
		PetLegsComponent.transform.parent = Tf_Parent;
		PetLegsComponent.transform.localPosition = Vector3.zero;
		PetLegsComponent.transform.localEulerAngles = new Vector3(0,180f,0);
		
		return PetLegsComponent;
	}
	
	public PetHead CreatePetHead(int PetType, Vector3 SpawnPos, Quaternion SpawnRot)
	{
		string sz_PetHead = Mng_Text.CombineString("PetHead",PetType.ToString());
		string Path = Mng_Text.CombineString("AssetBundle/PetHeads/",sz_PetHead);

		Object loadObject = Manager_AssetBundle.instance.GetObject (Path, "Prefabs", sz_PetHead, typeof (GameObject));
		GameObject PrefabPetHead = Instantiate(loadObject, SpawnPos, SpawnRot) as GameObject;
		
		PetHead PetHeadComponent = PrefabPetHead.GetComponent<PetHead>();
		// With no parent, the local rotation is the world rotation, so this replaces SpawnRot with
		// identity. Only SpawnPos takes effect.
		PetHeadComponent.transform.localRotation = Quaternion.identity;
		
		return PetHeadComponent;
	}
	
	/// <summary>
	/// The same Resources prefab is used for every CharacterType. It is loaded as a CharacterHead,
	/// so Instantiate returns that component directly.
	/// </summary>
	public CharacterHead CreateCharacterHead(int CharacterType, int weaponType, int wristType, int fingerType, Vector3 SpawnPos, Quaternion SpawnRot,bool IsInFight)
	{
 		string sz_Head ="Prefabs/CharacterHeads/0";

		Object loadObject = Resources.Load(sz_Head,typeof(CharacterHead));
		CharacterHead CharacterHeadComponent = (CharacterHead)Instantiate(loadObject, SpawnPos, SpawnRot);
		//캐릭터 텍스쳐
		if(CharacterType >= 0)
		{
			string TrainerTextName = Mng_Text.CombineString("Txt_Player", CharacterType.ToString());
			string Path = Mng_Text.CombineString("AssetBundle/Textures/",TrainerTextName);
			CharacterHeadComponent.SetTexture((Texture2D)Manager_AssetBundle.instance.GetObject(Path, "Prefabs", TrainerTextName, typeof(Texture2D)));
		}
		
		
		CharacterHeadComponent.transform.localRotation = Quaternion.identity;
		
		// The weapon, wrist and finger types and the fight flag are passed unchanged to the head.
		CharacterHeadComponent.SetWeapon(weaponType, wristType, fingerType, IsInFight);
		
		return CharacterHeadComponent;
	}
	
	/// <summary>
	/// This follows the same load-and-spawn path as CreatePetHead, using the Animals bundle folder
	/// and the "Animal" prefix. The spawn rotation is again reset to identity.
	/// </summary>
	public AnimationAnimal CreateAnimal(int AnimalType, Vector3 SpawnPos, Quaternion SpawnRot)
	{
		string sz_Animal = Mng_Text.CombineString("Animal",AnimalType.ToString());
		string Path = Mng_Text.CombineString("AssetBundle/Animals/",sz_Animal);
		
		Object loadObject = Manager_AssetBundle.instance.GetObject (Path, "Prefabs", sz_Animal, typeof (GameObject));
		GameObject PrefabAnimal = Instantiate(loadObject, SpawnPos, SpawnRot) as GameObject;
		
		AnimationAnimal AnimalComponent = PrefabAnimal.GetComponent<AnimationAnimal>();
		AnimalComponent.transform.localRotation = Quaternion.identity;
		
		return AnimalComponent;
	}
	
	/// <summary>
	/// Birds use the same AnimationAnimal component as CreateAnimal. Only the bundle folder and the
	/// "Bird" prefix differ.
	/// </summary>
	public AnimationAnimal CreateBird(int BirdType, Vector3 SpawnPos, Quaternion SpawnRot)
	{
		string sz_Bird = Mng_Text.CombineString("Bird", BirdType.ToString());
		string Path = Mng_Text.CombineString("AssetBundle/Birds/",sz_Bird);
		Object loadObject = Manager_AssetBundle.instance.GetObject (Path, "Prefabs", sz_Bird, typeof (GameObject));
		GameObject PrefabBird = Instantiate(loadObject, SpawnPos, SpawnRot) as GameObject;
		AnimationAnimal BirdComponent = PrefabBird.GetComponent<AnimationAnimal>();
		BirdComponent.transform.localRotation = Quaternion.identity;
		
		return BirdComponent;
	}
	
	/// <summary>
	/// Enemies are spawned like animals, but the returned component is AnimationEnemy.
	/// </summary>
	public AnimationEnemy CreateEnemy(int EnemyType, Vector3 SpawnPos, Quaternion SpawnRot)
	{
		string sz_Enemy 	 = Mng_Text.CombineString("Enemy", EnemyType.ToString());
		string Path = Mng_Text.CombineString("AssetBundle/Enemies/",sz_Enemy);
		
		Object loadObject = Manager_AssetBundle.instance.GetObject (Path, "Prefabs", sz_Enemy, typeof (GameObject));
		
		GameObject PrefabEnemy 	 = Instantiate(loadObject, SpawnPos, SpawnRot) as GameObject;
		AnimationEnemy EnemyComponent 	 = PrefabEnemy.GetComponent<AnimationEnemy>();
		EnemyComponent.transform.localRotation = Quaternion.identity;
		
		return EnemyComponent;
	}
	

}
