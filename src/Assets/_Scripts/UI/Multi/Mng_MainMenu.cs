/*
 * Runs the main menu: it shows or hides feature buttons by player level, rebuilds previews of the
 * character, two pet slots, animal and bird, and slides in random tips. Show resets match state
 * and schedules a tip after a random delay. The tip then hides itself 7.5 seconds later, and
 * RenewAll and HideTip cancel both pending calls and snap it off screen. Pet previews also apply
 * any pending level-up, playing a two-stage effect and updating the pet's stats.
 */
using UnityEngine;
using System.Collections;

public class Mng_MainMenu : MonoBehaviour 
{
	public PackedSprite PS_BtnWrist;
	public PackedSprite PS_BtnFinger;
	public PackedSprite PS_BtnAnimal;
	public PackedSprite PS_BtnRandomBox;
	public PackedSprite PS_BtnRace;
	
	public PreviewCharacter previewCharacter;
	public PreviewPet[] previewPet;
	public PreviewAnimal previewAnimal;
	public PreviewBird previewBird;
	public SpriteText[] Lbl_Name;
	public SpriteText[] Lbl_Level;
	public SpriteText[] Lbl_State;
	public PackedSprite[] PS_Class;
	public PackedSprite[] PS_Skills;
	public PackedSprite[] PS_Condition;
	
	public Transform Tf_TipShowPos;
	public Transform Tf_Tip;
	public SpriteText Lbl_Tip;
	
	void CorrectData()
	{
	}
	
	public void Show()
	{
		gameObject.SetActive(true);
		
		GameData.CheckEventFinishTime();

		Mng_MainUI.instance.SetBackGround("Txt_BackGround0");

		RenewAll();
		HideTip();
		
		// The int overload of Random.Range excludes its maximum, so the tip appears after 1 to 9
		// whole seconds, and not while the event state panel is visible.
		if(Mng_MainUI.instance.Go_EventState.activeInHierarchy == false)
			Invoke("ShowTip", UnityEngine.Random.Range(1, 10));
		
		GameData.opponentInfo = null;
		GameData.OnRankGame = false;
		GameData.ImmediatelyAfterPlay = false;
	}
	
	void QuitGame()
	{
		Application.Quit();
	}
	
	public void Hide()
	{
		previewCharacter.RemoveAll();
		for(int i=0; i<previewPet.Length; i++)
			previewPet[i].RemoveAll();
		previewAnimal.RemoveAll();

		gameObject.SetActive(false);
	}
	
	public void RenewAll()
	{
		// Every button is shown first, then hidden once the level reaches its threshold: random
		// box at 1, wrist at 2, finger at 4, animal at 5, and race at any level of zero or more.
		int playerLevel = GameData.user.GetLevel();
		PS_BtnFinger.Hide(false);
		PS_BtnWrist.Hide(false);
		PS_BtnAnimal.Hide(false);
		PS_BtnRandomBox.Hide(false);
		PS_BtnRace.Hide(false);
		if(playerLevel >= 2)
			PS_BtnWrist.Hide(true);
		if(playerLevel >= 4)
			PS_BtnFinger.Hide(true);
		if(playerLevel >= 5)
			PS_BtnAnimal.Hide(true);
		if(playerLevel >= 1)
			PS_BtnRandomBox.Hide(true);
		if(playerLevel >= 0)
			PS_BtnRace.Hide(true);
		
		RenewCharacter();
		// Slot count follows previewPet, and the label and sprite arrays must have at least as
		// many entries.
		for(int i=0; i<previewPet.Length; i++)
			RenewPreviewPet(i);
		RenewAnimal();
		RenewBird();
		
		HideTip();
	}
	
	public void RenewCharacter()
	{
		previewCharacter.CreateCharacter(GameData.user.CharacterIndex, 
			GameData.user.TopPoint.Value,
			GameData.SelectedUniformType, GameData.SelectedWeaponType,
			GameData.SelectedWristType, GameData.SelectedFingerType, false, false);
	}
	
	public void CreateLevelUpEffect(Transform Tf_Parent, Vector3 SpawnPos)
	{
		StartCoroutine(CreateLevelUpEffectInCoroutine(Tf_Parent, SpawnPos));
	}
	
	/// <summary>
	/// The second effect is spawned only if the parent still exists and is active after the
	/// one-second wait, so leaving the menu skips it.
	/// </summary>
	IEnumerator CreateLevelUpEffectInCoroutine(Transform Tf_Parent, Vector3 SpawnPos)
	{
		GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Etc/Pf_LevelUp0", typeof(GameObject)), SpawnPos, Quaternion.identity);
		if(go != null)
			go.transform.parent = Tf_Parent;
			
		FrequentFunction.PlayOneShotAudio("Audio/Etc/LevelUp", 0.25f);

		yield return new WaitForSeconds(1.0f);
		
		if(Tf_Parent != null && Tf_Parent.gameObject.activeInHierarchy)
		{
			go = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Etc/Pf_LevelUp1", typeof(GameObject)), SpawnPos, Quaternion.identity);
			if(go != null)
				go.transform.parent = Tf_Parent;
		}
	}
	
	public void RenewPreviewPet(int slotIndex)
	{
		// Everything is hidden up front, so an empty slot ends up blank apart from the cleared
		// state label.
		previewPet[slotIndex].RemoveAll();
		Lbl_Level[slotIndex].Hide(true);
		Lbl_Name[slotIndex].Hide(true);
		PS_Class[slotIndex].Hide(true);
		PS_Skills[slotIndex].Hide(true);
		PS_Condition[slotIndex].Hide(true);

		int petIndex = GameData.GetPetIndex(GameData.GetSelectedPetCode(slotIndex));
		if(petIndex >= 0)
		{
			Pet mp = GameData.pets[petIndex];
			// A pending level-up plays the effect and message, and GameData.LevelUpPet is then
			// called with this pet's index.
			if(mp.LevelUp > 0)
			{
				CreateLevelUpEffect(previewPet[slotIndex].Tf_Parent, previewPet[slotIndex].Tf_Parent.position);
					
				Lbl_State[slotIndex].SetColor(Color.yellow);
				Lbl_State[slotIndex].Text = string.Format(Localization.instance.Get("LevelUpPet"), mp.LevelUp.ToString());
				GameData.LevelUpPet(petIndex);
			}
			else
			{
				Lbl_State[slotIndex].Text = string.Empty;
			}
			previewPet[slotIndex].CreatePet(mp.TypeOfHead, mp.TypeOfLeg.Value, 
				GameData.SelectedUniformType,
				mp.GetRateRuneDamage());
			
			Lbl_Level[slotIndex].Hide(false);
			// Level is stored from zero, so it is shown plus one, e.g. 0 shows as 1.
			Lbl_Level[slotIndex].Text = Mng_Text.CombineString(Localization.instance.Get("Level"), (mp.Level.Value + 1).ToString());
			
			Lbl_Name[slotIndex].Hide(false);
			Lbl_Name[slotIndex].Text = Mng_Text.GetPetName(mp.TypeOfHead);
			
			PS_Class[slotIndex].Hide(false);
			PS_Class[slotIndex].PlayAnim(AbilityData.GetPetClass(mp.TypeOfHead));
			
			// The skill icon appears only from stored level 29, shown as level 30.
			if(mp.Level.Value >= 29)
			{
				PS_Skills[slotIndex].Hide(false);
				PS_Skills[slotIndex].PlayAnim(mp.Skill.Value);
			}
			
			PS_Condition[slotIndex].Hide(false);
			PS_Condition[slotIndex].PlayAnim(mp.Condition.Value);
		}
		else
		{
			Lbl_State[slotIndex].Text = string.Empty;
		}
	}
	
	void Click_ShowPet0Info()
	{
		// Opens info only when slot 0 holds a pet; Click_ShowPet1Info does the same for slot 1 and
		// logs the same event name.
		int petIndex = GameData.GetPetIndex(GameData.GetSelectedPetCode(0));
		if(petIndex >= 0)
		{
			#region FLURRY
			Manager_Flurry.Instance.LogEvent("Click_Main_PetInfo");
			#endregion
			
			Mng_Popup.instance.Show_PopupPetInfo(petIndex);
		}
	}
	
	void Click_ShowPet1Info()
	{
		int petIndex = GameData.GetPetIndex(GameData.GetSelectedPetCode(1));
		if(petIndex >= 0)
		{
			#region FLURRY
			Manager_Flurry.Instance.LogEvent("Click_Main_PetInfo");
			#endregion
			
			Mng_Popup.instance.Show_PopupPetInfo(petIndex);
		}
	}
	
	public void RenewAnimal()
	{
		previewAnimal.RemoveAll();
		int curIndex = GameData.GetAnimalIndex(GameData.SelectedAnimalType);
		if(curIndex >= 0)
		{
			previewAnimal.CreateAnimal(GameData.SelectedAnimalType, false);
		}
	}
	
	public void RenewBird()
	{
		previewBird.RemoveAll();
		// A negative bird type means no bird is selected.
		if(GameData.SelectedBirdType >= 0)
		{
			previewBird.CreateBird(GameData.SelectedBirdType, false);
		}
	}
	
	void ShowTip()
	{
		// Tip keys run from Tip0 to Tip19.
		CancelInvoke("ShowTip");
		int RandTip = UnityEngine.Random.Range(0, 20);
		string tipKey = Mng_Text.CombineString("Tip", RandTip.ToString());
		string currentTip = Localization.instance.Get(tipKey);
		Lbl_Tip.Text = currentTip;
		
		iTween.MoveTo(Tf_Tip.gameObject, iTween.Hash("position", Tf_TipShowPos.position, "time", 1, "easeType", iTween.EaseType.easeInOutBack));
		Invoke("HideTipWithAnimation", 7.5f);
	}
	
	void HideTipWithAnimation()
	{
		CancelInvoke("HideTipWithAnimation");
		// The off-screen spot is 1.5 screen widths to the right at the show position's height, the
		// same spot HideTip uses.
		Vector3 movePos = new Vector3(Screen.width * 1.5f, Tf_TipShowPos.position.y, Tf_TipShowPos.position.z);
		iTween.MoveTo(Tf_Tip.gameObject, iTween.Hash("position", movePos, "time", 1f, "easeType", iTween.EaseType.easeOutBack));
	}
	
	void HideTip()
	{
		// Cancelling both invokes keeps a tip scheduled by an earlier Show from sliding in or out
		// after a redraw.
		CancelInvoke("ShowTip");
		CancelInvoke("HideTipWithAnimation");
		Tf_Tip.position = new Vector3(Screen.width * 1.5f, Tf_TipShowPos.position.y, Tf_TipShowPos.position.z);			
	}
}
