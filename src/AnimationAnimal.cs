/*
 * Sets wrap modes on an animal's clips once at start, then cross-fades to the idle, walk, run or
 * die clip on request. The idle, walk and run clips loop, and die clamps so it holds its last
 * frame; any missing clip is skipped.
 */
using UnityEngine;

public class AnimationAnimal : MonoBehaviour {
	
	public Animation	AnimationController;
	public AnimationClip[]	AC_Idle;
	public AnimationClip 	AC_Walk;
	public AnimationClip 	AC_Run;
	public AnimationClip 	AC_Die;
	
	public bool IgnoreChangeShader;
	
	void Start()
	{
		if(AC_Idle != null && AC_Idle.Length > 0)
		{
			AnimationController[AC_Idle[0].name].wrapMode = WrapMode.Loop;
			if(AC_Idle.Length > 1)
				AnimationController[AC_Idle[1].name].wrapMode = WrapMode.Loop;
			if(AC_Idle.Length > 2)
				AnimationController[AC_Idle[2].name].wrapMode = WrapMode.Loop;	
			// Only the first four idle clips get a wrap mode here. The fourth one ping-pongs, and
			// any clips after it keep their default wrap mode.
			if(AC_Idle.Length > 3)
				AnimationController[AC_Idle[3].name].wrapMode = WrapMode.PingPong;	
		}
		
		if(AC_Walk != null)
			AnimationController[AC_Walk.name].wrapMode = WrapMode.Loop;
		
		if(AC_Run != null)
			AnimationController[AC_Run.name].wrapMode = WrapMode.Loop;
		
		if(AC_Die != null)
			AnimationController[AC_Die.name].wrapMode = WrapMode.Clamp;
	}
	
	public void PlayIdleAnim()
	{
		if(AC_Idle != null && AC_Idle.Length > 0)
			PlayAnim(AC_Idle[Random.Range(0, AC_Idle.Length)]);
	}
	
	public void PlayWalkAnim()
	{
		if(AC_Walk != null)
			PlayAnim(AC_Walk);
	}
	
	public void PlayRunAnim()
	{
		if(AC_Run != null)
			PlayAnim(AC_Run);
	}
	
	public void PlayDieAnim()
	{
		if(AC_Die != null)
			PlayAnim(AC_Die);
	}
	
	private void PlayAnim(AnimationClip clip)
	{
		AnimationController.CrossFade(clip.name);
	}
}
