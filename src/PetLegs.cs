/*
 * Drives a pet's leg model. It plays walk, run, idle, attack and die clips on one Animation
 * component, attaches a head transform to a mount point, and swaps the renderer's material or
 * layer. Each play call cross-fades to its clip and records the clip's name, so later speed
 * changes and normalized-time queries act on the clip played last.
 */
using UnityEngine;

public class PetLegs : MonoBehaviour {
	
	public Animation AnimationController;
	public AnimationClip AC_Walk;
	public AnimationClip AC_Run;
	public AnimationClip[] AC_Idle;
	public AnimationClip[] AC_Attack;
	public AnimationClip[] AC_Die;
	public Transform Tf_Head;
	public SkinnedMeshRenderer Mt_Renderer;
	int LastAnimIndex = 0;
	string LastAnimName = "";
	
	bool IsDead = false;
	
	void Start () 
	{
		Init();
	}
	
	/// <summary>
	/// Idle, walk and run repeat until replaced. Attack clips ping-pong, so one forward-and-back
	/// cycle lasts twice the clip length. Die clips keep whatever wrap mode they already have.
	/// </summary>
	void Init ()
	{
		AnimationController[AC_Walk.name].wrapMode = WrapMode.Loop;
		AnimationController[AC_Run.name].wrapMode = WrapMode.Loop;
		for(int i=0; i<AC_Idle.Length; i++) 
			AnimationController[AC_Idle[i].name].wrapMode = WrapMode.Loop;
		for(int i=0; i<AC_Attack.Length; i++) 
			AnimationController[AC_Attack[i].name].wrapMode = WrapMode.PingPong;
	}
	
	#region General Function
	public void SetHead(Transform head)
	{
		head.parent = Tf_Head;
		// Resetting local scale, position and rotation seats the head at the mount whatever its
		// earlier transform was, lowered by 0.02.
		head.localScale = Vector3.one;
		head.localPosition = new Vector3(0, -0.02f, 0);
		head.localRotation = Quaternion.identity;
	}
	#endregion
	
	#region Animaton Function
	public void PlayIdleAnim()
	{
		LastAnimIndex = Random.Range(0, AC_Idle.Length);
		PlayAnim(AC_Idle[LastAnimIndex]);
	}
	
	public void PlayWalkAnim()
	{
		PlayAnim(AC_Walk);
	}
	
	public void PlayRunAnim()
	{
		PlayAnim(AC_Run);
	}
	
	public void PlayAttackAnim(float AttackTime)
	{
		LastAnimIndex = Random.Range(0, AC_Attack.Length);

		PlayAnim(AC_Attack[LastAnimIndex]);
		
		float Speed = 1f;
		// A ping-pong cycle takes twice the clip length, and if that exceeds AttackTime the clip
		// is sped up to fit. Example: a 1 s clip with AttackTime 1.5 gives Speed 0.75 and a
		// playback speed of about 1.33, so the round trip takes 1.5 s. Otherwise the playback
		// speed stays 1.
		if(AC_Attack[LastAnimIndex].length*2 > AttackTime)
			Speed = AttackTime/(AC_Attack[LastAnimIndex].length*2);

		AnimationController[LastAnimName].speed = 1/Speed;
	}
	
	public void PlayDieAnim()
	{
		IsDead = true;
		LastAnimIndex = Random.Range(0, AC_Die.Length);
		PlayAnim(AC_Die[LastAnimIndex]);
	}

	void PlayAnim(AnimationClip clip) 
	{
		LastAnimName = clip.name;
		AnimationController.CrossFade(LastAnimName);
	}

	/// <summary>
	/// Reports progress only for the clip last started through PlayAnim.
	/// </summary>
	public float GetAnimNormalizedTime()
	{
		return AnimationController[LastAnimName].normalizedTime;
	}
	#endregion
	
	#region Coloring Pet Model
	public void SetUniform(Material mt)
	{
		Mt_Renderer.material = mt;
	}
	
	public void SetLayer(LayerMask layer)
	{
		Mt_Renderer.gameObject.layer = layer;
	}
	
	public void BeBlack()
	{
		Mt_Renderer.material = Resources.Load("Materials/Mt_Dark", typeof(Material)) as Material;
	}
	#endregion
}
