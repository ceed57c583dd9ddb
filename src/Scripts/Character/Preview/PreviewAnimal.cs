/*
 * Builds one animal model under Tf_Parent for a preview and replaces any earlier one. While the
 * model exists, it keeps replaying idle animations at random intervals. It can also play a voice
 * clip chosen by the animal type.
 */
using UnityEngine;

public class PreviewAnimal : PreviewParent
{
	
	public float InitAngle = 180.0f;
	
	private AnimationAnimal animal;
	private int selectedType;

	void Awake(){
		Init();
	}

	// Create Animal
	public void CreateAnimal(int Type, bool OnCreateAudio){
		selectedType = Type;
		
		Tf_Parent.eulerAngles = new Vector3(0.0f, InitAngle, 0.0f);
		RemoveAll();
		
		animal = (ObjectBuilder.instance.CreateAnimal(Type, Tf_Parent.position, Tf_Parent.rotation));
		if(animal != null){
			animal.transform.parent = Tf_Parent;
			animal.transform.localScale = Vector3.one;
			animal.transform.localRotation = Quaternion.identity;
			
			PlayRandomAnimPet();
		}
		if(OnCreateAudio){
			PlayAudioVoice();
		}
	}
	/// <summary>
	/// Reschedules itself after a random 5 to 15 seconds. CancelInvoke runs first so repeated calls
	/// never stack timers, and the loop stops once animal is null.
	/// </summary>
	private void PlayRandomAnimPet(){
		CancelInvoke("PlayRandomAnimPet");
		if(animal != null){
			animal.PlayIdleAnim();
			Invoke("PlayRandomAnimPet", Random.Range(5.0f, 15.0f));
		}
	}
	
	public void PlayAudioVoice(){
		if(animal == null) return;
		if(selectedType >= 0 && selectedType < 10){
			int type = selectedType;
			// Type 9 reuses the clips of type 5. The integer Random.Range(0, 2) returns 0 or 1, so
			// each folder supplies two clips.
			if(type == 9){
				type = 5;
			}
			FrequentFunction.PlayOneShotAudio("Audio/Voice/Animals/" + type.ToString() + "/" + Random.Range(0, 2).ToString());
		}
	}
	#region AbstractMethod
	protected override void RemoveAllListener(){
		if(animal != null){
			Destroy(animal.gameObject);
		}
	}
	#endregion
}
