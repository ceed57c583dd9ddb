/*
 * Cross-fades an enemy's animation clips and shows three attack particle effects for a fixed time.
 * Start must run first: it loops idle, walk and run, ping-pongs damaged clips, clamps die clips
 * and hides the particles. Each Play method records animState, and idle, damaged and die pick a
 * random clip. A coroutine returns a damaged clip to idle after nearly one back-and-forth pass,
 * unless a newer hit or state takes over.
 */
using UnityEngine;
using System.Collections;

public class AnimationEnemy : MonoBehaviour 
{		
	public Animation	AnimationController;
	public GameObject 	RootAnimation;
	
	public AnimationClip[] AC_Idle;
	public AnimationClip AC_Walk;
	public AnimationClip AC_Run;
	public AnimationClip[] AC_Damaged;
	public AnimationClip[] AC_Die;
	private EnemyAnimState animState;
	
	//공격 파티클
	public ParticleSystem PS_Gas;
	public ParticleSystem PS_MilkLeft;
	public ParticleSystem PS_MilkRight;
	
	public Transform Tf_Egg;
	public Transform Tf_Back;
	public Transform Tf_MilkLeft;
	public Transform Tf_MilkRight;
	
	/// <summary>
	/// Counts damaged calls so each watching coroutine can tell whether a newer hit replaced it.
	/// </summary>
	private int DamagedCount;
	
	void Start()
	{
		for(int i = 0; i < AC_Idle.Length; ++i)
		{
			AnimationController[AC_Idle[i].name].wrapMode = WrapMode.Loop;
		}
		
		AnimationController[AC_Walk.name].wrapMode = WrapMode.Loop;	
		AnimationController[AC_Run.name].wrapMode = WrapMode.Loop;
		
		//애니메이션 고스트 방지
		for(int i = 0; i < AC_Damaged.Length; ++i)
		{			
			AnimationController[AC_Damaged[i].name].wrapMode = WrapMode.PingPong;
		}
		
		for(int i = 0; i < AC_Die.Length; ++i)
		{
			AnimationController[AC_Die[i].name].wrapMode = WrapMode.Clamp;
		}
		
		PS_Gas.gameObject.SetActive(false);
		PS_MilkLeft.gameObject.SetActive(false);
		PS_MilkRight.gameObject.SetActive(false);
	}
	
	public void PlayIdleAnim()
	{
		animState = EnemyAnimState.Idle;
		
		// Random.Range with ints excludes the upper bound, so the index stays in range; the array
		// must not be empty.
		int AnimIndex = Random.Range(0, AC_Idle.Length);
		PlayAnim(AC_Idle[AnimIndex]);
	}
	
	public void PlayWalkAnim()
	{
		animState = EnemyAnimState.Walk;
		PlayAnim(AC_Walk);
	}
	
	public void PlayRunAnim()
	{
		animState = EnemyAnimState.Run;
		PlayAnim(AC_Run);
	}
	
	public void PlayDamagedAnim()
	{
		animState = EnemyAnimState.Damaged;
		
		int AnimIndex = Random.Range(0, AC_Damaged.Length);
		// Resetting to zero restarts a repeated hit from its first frame, so the 1.9 threshold
		// counts from this hit.
		AnimationController[AC_Damaged[AnimIndex].name].normalizedTime = 0f;
		PlayAnim(AC_Damaged[AnimIndex]);
		
		++DamagedCount;
		
		StartCoroutine(DamagedAnimInCoroutine(AnimIndex));
	}
	
	private IEnumerator DamagedAnimInCoroutine(int AnimIndex)
	{
		int LastDamagedCount = DamagedCount;
		
		while(true)
		{
			if(LastDamagedCount != DamagedCount || animState != EnemyAnimState.Damaged)
				yield break;
			
			// Under PingPong normalizedTime keeps growing: 1.0 ends the forward pass and 2.0 is
			// back at the first frame.
			if(AnimationController[AC_Damaged[AnimIndex].name].normalizedTime > 1.9f)
			{
				PlayIdleAnim();
				break;
			}
			
			yield return new WaitForSeconds(0.01f);
		}
	}
	
	public void PlayDieAnim()
	{
		animState = EnemyAnimState.Die;
		
		int AnimIndex = Random.Range(0, AC_Die.Length);
		PlayAnim(AC_Die[AnimIndex]);
	}
	
	private void PlayAnim(AnimationClip clip)
	{
		AnimationController.CrossFade(clip.name);
	}

	
	public void PlayGas()
	{
		// Skipping while active stops repeated calls from queuing extra stop calls inside the 7.5
		// second window.
		if(PS_Gas.gameObject.activeInHierarchy)
			return;
		
		PS_Gas.gameObject.SetActive(true);
		PS_Gas.enableEmission = true;
		Invoke("StopGas", 7.5f);
	}
	
	private void StopGas()
	{
		PS_Gas.enableEmission = false;
		PS_Gas.gameObject.SetActive(false);
	}
	
	public void PlayMilkLeft()
	{
		if(PS_MilkLeft.gameObject.activeInHierarchy)
			return;
		
		PS_MilkLeft.gameObject.SetActive(true);
		PS_MilkLeft.enableEmission = true;
		Invoke("StopMilkLeft", 7.5f);
	}
	
	private void StopMilkLeft()
	{
		PS_MilkLeft.enableEmission = false;
		PS_MilkLeft.gameObject.SetActive(false);
	}
	
	public void PlayMilkRight()
	{
		if(PS_MilkRight.gameObject.activeInHierarchy)
			return;

		PS_MilkRight.gameObject.SetActive(true);
		PS_MilkRight.enableEmission = true;
		Invoke("StopMilkRight", 7.5f);
	}
	
	private void StopMilkRight()
	{
		PS_MilkRight.enableEmission = false;
		PS_MilkRight.gameObject.SetActive(false);
	}
}
