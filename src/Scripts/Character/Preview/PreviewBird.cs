/*
 * Shows one bird model for preview under a drag-rotatable parent. CreateBird resets the parent's
 * yaw, destroys any previous bird through the base RemoveAll hook, builds and idles the new one,
 * and can play its voice, which only sounds for types 0 to 7.
 */
using UnityEngine;

public class PreviewBird : PreviewParent{
	
	public float InitAngle = 180.0f;	
	
	private AnimationAnimal bird;
	private int selectedType;

	void Awake(){
		Init();
	}

	// Create Bird
	public void CreateBird(int Type, bool OnCreateAudio){
		Tf_Parent.eulerAngles = new Vector3(0.0f, InitAngle, 0.0f);		
		// RemoveAll runs before the field is overwritten, so the old bird is destroyed rather than
		// left in the scene.
		RemoveAll();
		selectedType = Type;
		bird = (ObjectBuilder.instance.CreateBird(Type, Tf_Parent.position, Tf_Parent.rotation));

		if(bird != null){
			bird.transform.parent = Tf_Parent;
			bird.transform.localScale = Vector3.one;
			bird.transform.localRotation = Quaternion.identity;
			bird.PlayIdleAnim();
		}
		if(OnCreateAudio){
			PlayAudioVoice();
		}
	}
	
	public void PlayAudioVoice(){
		if(bird == null) return;
		if(selectedType >= 0 && selectedType < 8){
		
			FrequentFunction.PlayOneShotAudio("Audio/Voice/Birds/" + selectedType.ToString() + "/" + Random.Range(0, 1).ToString());
		}
	}
	#region AbstractMethod
	protected override void RemoveAllListener(){
		if(bird != null){
			Destroy(bird.gameObject);
		}
	}
	#endregion
}
