/*
 * Plays a pet head's idle and damaged clips, and can give its child skinned mesh a dark material
 * or another layer. A damaged play resets the clip and polls its time every 0.01 seconds; dying
 * sets IsDead and reuses the damaged clip, then stops instead of idling.
 */
using UnityEngine;
using System.Collections;

public class PetHead : MonoBehaviour {
	
	public Animation	AnimationController;
	public AnimationClip AC_Idle;
	public AnimationClip AC_Damaged;
	
	private string LastAnimName;
	
	private bool IsDead;
	private bool InDark;
	
	void Start()
	{
		AnimationController[AC_Idle.name].wrapMode = WrapMode.Loop;
		//애니메이션 고스트 방지
		AnimationController[AC_Damaged.name].wrapMode = WrapMode.PingPong;
	}

	
	public void BeBlack()
	{
		SkinnedMeshRenderer SkinMesh = this.gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
		if(SkinMesh != null)
		{
			SkinMesh.material = Resources.Load("Materials/Mt_Dark", typeof(Material)) as Material;
			InDark = true;
		}
	}
	
	public void SetLayer(LayerMask layer)
	{
		SkinnedMeshRenderer SkinMesh = this.gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
		if(SkinMesh != null)
		{
			// The mask's integer value is used as the layer index, so callers pass an index, not a
			// bit mask.
			SkinMesh.gameObject.layer = layer;
		}
	}
	
	public void PlayIdleAnim()
	{
		PlayAnim(AC_Idle);
	}
	
	public void PlayDamagedAnim()
	{
		AnimationController[AC_Damaged.name].normalizedTime = 0;
		PlayAnim(AC_Damaged);
		
		StartCoroutine(DamagedAnimInCoroutine());
	}
	
	private IEnumerator DamagedAnimInCoroutine()
	{
		// Holds the previous sample; a drop below it means a newer hit reset the time, so this
		// coroutine quits.
		float NormalizedTime = AnimationController[AC_Damaged.name].normalizedTime;
		
		while(true)
		{
			// 역방향 Wrapmode 처리!
			if(AnimationController[AC_Damaged.name].normalizedTime < NormalizedTime)
			{
				break;
			}
			
			if(NormalizedTime > 1.9f)
			{
				if(IsDead == false)
					PlayIdleAnim();
				else
					AnimationController.Stop();
				break;
			}
			
			NormalizedTime = AnimationController[AC_Damaged.name].normalizedTime;
			yield return new WaitForSeconds(0.01f);
		}
	}
	
	public void PlayDieAnim()
	{
		IsDead = true;
		PlayDamagedAnim();
	}
	
	private void PlayAnim(AnimationClip clip)
	{
		AnimationController.CrossFade(clip.name);
	}
}
