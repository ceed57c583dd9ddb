/*
 * Builds a previewed character from separate legs and head parts under a drag-rotatable parent.
 * CreateCharacter picks the leg model from topPoint, can count a dress-up daily mission and play a
 * voice, then clears earlier parts via RemoveAll. It also destroys every collider under the parent
 * and starts an idle loop that reschedules itself every 10 to 15 seconds while legs exist.
 */
using UnityEngine;

public class PreviewCharacter : PreviewParent{

	public float InitAngle = 180.0f;	
	
	private CharacterHead characterHead;
	private PetLegs		 petLegs;
	
	private int hType;
	
	void Awake(){
		Init();
	}
	
	// Create Character
	public void CreateCharacter(int headType, int topPoint, int uniformType, int weaponType, int wristType, int fingerType, bool IsInFight, bool OnCreateAudio){	
		// This is stored before PlayAudioVoice runs, because that method picks the voice folder
		// from hType.
		hType = headType;
		
		int legType = AbilityData.GetCharacterLegType(topPoint);
		if(OnCreateAudio){
			PlayAudioVoice();
		}
		Tf_Parent.eulerAngles = new Vector3(0.0f, InitAngle, 0.0f);
		RemoveAll();
		
		petLegs = ObjectBuilder.instance.CreateLegs(legType, uniformType, Tf_Parent);
		
		if(petLegs != null){
			characterHead = ObjectBuilder.instance.CreateCharacterHead(headType, weaponType, wristType, fingerType, petLegs.Tf_Head.position, petLegs.Tf_Head.rotation, IsInFight);
			if(characterHead != null){
				petLegs.SetHead(characterHead.transform);
			}
			petLegs.transform.parent = Tf_Parent;
			petLegs.transform.localScale = Vector3.one;
			
			// This runs after the legs are reparented under Tf_Parent, so their colliders are
			// among those found and destroyed.
			Collider[] cols = Tf_Parent.GetComponentsInChildren<Collider>();
			for(int i = 0; i < cols.Length; i++){
				Destroy(cols[i]);
			}
			
			characterHead.PlayIdleAnim();
			Invoke("PlayRandomAnim", Random.Range(10.0f, 15.0f));
		}
		
	}
	private void PlayRandomAnim(){
		// Cancelling first leaves one pending call at most, even if CreateCharacter queued another
		// before this ran.
		CancelInvoke("PlayRandomAnim");
		if(petLegs != null){
			characterHead.PlayIdleAnim();
			petLegs.PlayIdleAnim();
			Invoke("PlayRandomAnim", Random.Range(10.0f, 15.0f));
		}
	}
	
	private void PlayAudioVoice(){
		Mng_DailyMission.instance.CountDailyMission((int)DailyMissionType.DressUp);
		if((hType >= 0) && (hType < 10)){
			FrequentFunction.PlayOneShotAudio("Audio/Voice/Player/" + hType.ToString() + "/" + Random.Range(0, 2).ToString());
		}
	}
	
	
	#region AbstractMethod	
	protected override void RemoveAllListener(){
		if(characterHead != null){
			Destroy(characterHead.gameObject);
		}
		if(petLegs != null){
			Destroy(petLegs.gameObject);
		}
	}
	#endregion
}
