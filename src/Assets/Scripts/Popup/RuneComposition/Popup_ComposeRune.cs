/*
 * Merges two runes of the same class. Init takes the selected rune's index in GameData.runes,
 * gathers every other rune of that class into runes, and pages them across Slots. Tapping a slot
 * sets TargetIndex, which is a GameData.runes index, and previews that rune with its success rate.
 * Compose validates the pair and opens a confirmation box, which calls ComposeRune by name.
 * ComposeRune charges the player, rolls for success, saves, and starts the animation coroutine.
 * During that coroutine, holding a touch runs time at 5x, and closing the popup restores normal
 * time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Popup_ComposeRune : MonoBehaviour
{
	public GameObject GO_Before;
	public GameObject GO_After;
	public PackedSprite PS_Rune0;
	public PackedSprite PS_Rune1;
	public Transform Tf_Center;
	public UIButton Btn_ArrowLeft;
	public UIButton Btn_ArrowRight;
	public SpriteText Lbl_Page;
	public RuneSlot[] Slots;
	public SpriteText Lbl_SuccessRate;
	public SpriteText Lbl_PriceGold;
	public SpriteText Lbl_PriceCash;
	public GameObject Btn_SafeCompose;
	public GameObject GO_Bling;

	
	
	bool AvailableTurboSpeed;
	int Index;
	int TargetIndex;

	int CurrentPage;
	int MaxPage;

	List<Rune> runes = new List<Rune>();

	public void Init(int runeIndex)
	{
		// Every slot's background button reports to one delegate, which identifies the slot by
		// comparing gameObjects.
		for (int i=0;i<Slots.Length;i++)
			Slots[i].Btn_BG.AddValueChangedDelegate(UnequipedSlotValueChangedDelegate);

		GO_Before.SetActive(true);
		GO_After.SetActive(false);
		Btn_SafeCompose.SetActive(false);

		Index = runeIndex;
		// An index past the end of GameData.runes closes the popup instead of building it.
		if(Index < GameData.runes.Count)
		{
			Rune selectedRune = GameData.runes[Index];
			
			// Set Scroll
			PS_Rune0.SetUVs(new Rect(0,0,1,1));
			string fileName = Mng_Text.CombineString("Txt_Rune", selectedRune.Class.get().ToString());
			string path = Mng_Text.CombineString("AssetBundle/Textures/", fileName);
			PS_Rune0.SetTexture((Texture2D)Manager_AssetBundle.instance.GetObject(path, "Prefabs", fileName, typeof(Texture2D)));
			
			PS_Rune1.Hide(true);
			
			// Price
			int PriceGold = 0;
			int PriceCash = 0;
			// Both prices are shown here; ComposeRune later zeroes whichever currency the chosen
			// purchase level does not use.
			PriceData.SetPriceOfComposeRune(selectedRune.Class.get(), ref PriceGold, ref PriceCash);
			Lbl_PriceGold.Text = PriceGold.ToString("N0");
			Lbl_PriceCash.Text = PriceCash.ToString("N0");
			
			CurrentPage = 0;

			int prevClass = selectedRune.Class.get();
			// Candidates exclude the selected rune by Code, not by position, and must share its
			// class, so positions in runes differ from positions in GameData.runes.
			for(int i=0;i<GameData.runes.Count;i++)
			{
				if( (selectedRune.Code != GameData.runes[i].Code) &&
				    (prevClass == GameData.runes[i].Class.get()) )
					runes.Add(GameData.runes[i]);
			}		
			
			RenewAll();
		}
		else
			Click_BtnClose();
	}
	
	public void RenewAll()
	{
		RenewPage();
		RenewArrow();
		RenewSlots();
	}
	
	void RenewPage()
	{
		// MaxPage is zero-based. For example, 7 candidates with 3 slots gives (7-1)/3 = 2, shown
		// as 1/3 through 3/3; with no candidates the label reads 1/1.
		if(runes.Count > 0)
			MaxPage = (runes.Count-1) / Slots.Length;
		else
			MaxPage = 0;
		Lbl_Page.Text = (CurrentPage + 1).ToString() + "/" + (MaxPage + 1).ToString();
	}
	
	void RenewArrow()
	{
		if(CurrentPage == 0)
			Btn_ArrowLeft.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		else
			Btn_ArrowLeft.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		if(CurrentPage < MaxPage)
			Btn_ArrowRight.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		else
			Btn_ArrowRight.SetControlState(UIButton.CONTROL_STATE.DISABLED);
	}
	
	void RenewSlots()
	{
		// Any page change clears the chosen target, so Compose refuses until a slot is tapped
		// again.
		Lbl_SuccessRate.Text = string.Empty;
		TargetIndex = -1;
		PS_Rune1.Hide(true);
		GO_Bling.SetActive(false);
		for(int i=0;i<Slots.Length;i++)
		{
			// This starts as a position in runes and is converted to a GameData.runes index before
			// Activate receives it.
			int slotRuneIndex = CurrentPage * Slots.Length + i;
			if(slotRuneIndex < runes.Count)
			{
				slotRuneIndex = GetRuneIndex(slotRuneIndex);
				Slots[i].Activate(slotRuneIndex);
			}
			else
				Slots[i].Deactivate();
		}
	}
		
	void Click_BtnArrowLeft()
	{
		FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOn");
		CurrentPage--;
		if(CurrentPage < 0)
			CurrentPage = 0;
		RenewAll();
	}
	
	void Click_BtnArrowRight()
	{
		FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOn");
		CurrentPage++;
		if(CurrentPage > MaxPage)
			CurrentPage = MaxPage;
		RenewAll();
	}
		
	void UnequipedSlotValueChangedDelegate(IUIObject obj)
	{
		if(Mng_MainUI.instance.IsDoubleTap())
			return;
		
		for(int i=0;i<Slots.Length;i++)
		{
			if(obj.gameObject == Slots[i].Btn_BG.gameObject)
			{
				RenewOtherRune(i);
				break;
			}
		}
	}
	
	void RenewOtherRune(int slotIndex)
	{
		GO_Bling.SetActive(true);
		// The highlight goes to the slot button's local point (0,0,-5).
		GO_Bling.transform.position = Slots[slotIndex].Btn_BG.transform.TransformPoint(0, 0, -5);
		// Uses the same conversion as RenewSlots, so TargetIndex indexes GameData.runes, not
		// runes.
		TargetIndex = CurrentPage * Slots.Length + slotIndex;
		TargetIndex = GetRuneIndex(TargetIndex);
		Rune selectedRune = GameData.runes[TargetIndex];
		
		PS_Rune1.Hide(false);
		PS_Rune1.SetUVs(new Rect(0,0,1,1));
		string fileName = Mng_Text.CombineString("Txt_Rune", selectedRune.Class.get().ToString());
		string path = Mng_Text.CombineString("AssetBundle/Textures/", fileName);
		PS_Rune1.SetTexture((Texture2D)Manager_AssetBundle.instance.GetObject(path, "Prefabs", fileName, typeof(Texture2D)));

		// The rate is a fraction: 0.35 is shown as 35 in the localized format string.
		float successRate = AbilityData.GetSuccessRateComposeRune(selectedRune.Class.get());
		Lbl_SuccessRate.Text = string.Format(Localization.instance.Get("SuccessRateComposePet"), (successRate*100).ToString("N0"));
		Btn_SafeCompose.SetActive(false);
	}

	void Click_BtnCompose0()
	{
		Compose(0);
	}

	void Click_BtnCompose1()
	{
		Compose(1);
	}

	void Compose(int PurchaseLevel)
	{
		// The checks run in order and the first one that fails shows its message and stops; only a
		// pair that passes all of them reaches the confirmation box.
		if(TargetIndex < 0 || Index < 0)
		{
			FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
			Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("SelectOtherPetForRune"));
			return;
		}
		
		Rune selectedRune = GameData.runes[Index];
		Rune removeRune = GameData.runes[TargetIndex];
		
		int maxClass = VC_Function.GetMaxClassOfRunes();
		// The cap comes from VC_Function, and a rune at or above it cannot take part on either
		// side.
		if(selectedRune.Class.get() >= maxClass || removeRune.Class.get() >= maxClass)
		{
			FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
			Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("CanNotSelectMaxClassPet"));
			return;
		}
		
		if(Index == TargetIndex)
		{
			FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
			Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("CanNotComposeSamePet"));
			return;
		}
		
		bool IsEquiped = false;
		// Three equip slots are checked, and a rune equipped in any of them cannot be consumed.
		for(int i=0;i<3;i++)
		{
			if(removeRune.Code == GameData.GetSelectedRuneCode(i))
			{
				IsEquiped = true;
				break;
			}
		}
		if(IsEquiped)
		{
			FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
			Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("CanNotComposeEquipedRune"));
			return;
		}
		
		int selectedClass = selectedRune.Class.get();
		if(selectedClass != removeRune.Class.get())
		{
			FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
			Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("CanNotSelectOtherRuneForCompose"));
			return;
		}
		
		string msgKey = "QComposeRune0";
		if(PurchaseLevel == 1)
			msgKey = "QComposeRune1";
		// ComposeRune is passed by name with PurchaseLevel, so charging and rolling happen only
		// through the message box.
		Mng_MessageBox.instance.CreateMessageBox_OKCancel(Localization.instance.Get(msgKey), gameObject, "ComposeRune", PurchaseLevel);
	}
	
	
	
	void ComposeRune(int PurchaseLevel)
	{
		Rune selectedRune = GameData.runes[Index];
		Rune removeRune = GameData.runes[TargetIndex];
		
		int priceGold = 0;
		int priceCash = 0;
		int selectedClass = selectedRune.Class.get();
		PriceData.SetPriceOfComposeRune(selectedClass, ref priceGold, ref priceCash);
		// Purchase level 0 pays gold only; level 1 pays cash only.
		if(PurchaseLevel == 0)
			priceCash = 0;
		else
		   priceGold = 0;
		
		// The popup closes without charging if the chosen currency's price is zero or the wallet
		// is short.
		if( (priceGold > 0 && Mng_MainUI.instance.IsEnoughGold(priceGold)) ||
		   (priceCash > 0 && Mng_MainUI.instance.IsEnoughCash(priceCash)) )
		{
			if(priceGold > 0)
			{
				FrequentFunction.PlayOneShotAudio("Audio/Etc/Gold");
				GameData.user.Gold.Add(-priceGold);
			}
			if(priceCash > 0)
			{
				FrequentFunction.PlayOneShotAudio("Audio/Etc/Cash");
				GameData.user.Cash.Add(-priceCash);
			}			
			Mng_MainUI.instance.Renew_Wallet(false);
			
			float successRate = AbilityData.GetSuccessRateComposeRune(selectedClass);
			bool IsSuccess = false;
			// Unity's float Random.Range includes both ends, so a rate of 1.0 always succeeds.
			if(Random.Range(0.0f, 1.0f) <= successRate)
			{
				selectedRune.Class.Add(1);
				GameData.runes[Index] = selectedRune;
				IsSuccess = true;
			}
			// The target is removed only on success and after the write-back at Index. Removal can
			// shift positions in the list, which is why the coroutine later finds the selected
			// rune again by Code.
			if(IsSuccess)
				GameData.RemoveRune(removeRune.Code);
			// The game saves on failure too, so the payment persists even when the roll fails.
			GameData.SaveGameData();
			
			
			Dictionary<string, string> eventKey = new Dictionary<string, string>();
			eventKey.Add("Class", selectedClass.ToString());
			eventKey.Add("Success", IsSuccess.ToString());
			Manager_Flurry.Instance.LogEvent("Func_RuneCompose", eventKey);			
			
			
			// The rune's Code is passed instead of Index because RemoveRune may have moved it.
			StartCoroutine(ComposeRuneInCoroutine(selectedRune.Code, IsSuccess));
		}
		else
			Click_BtnClose();
	}
	
	IEnumerator ComposeRuneInCoroutine(string selectedRuneCode, bool IsSuccess)
	{
		// This flag lets FixedUpdate change Time.timeScale while the animation plays.
		AvailableTurboSpeed = true;
		
		// Rune Set
		GO_Before.SetActive(false);
		// WaitForSeconds uses scaled time, so holding a touch also shortens these pauses.
		yield return new WaitForSeconds(1.0f);
		
		
		// Moving
		float AnimTime = 1.0f;
		iTween.MoveTo(PS_Rune0.gameObject, iTween.Hash("position", Tf_Center.position, "time", AnimTime, "easeType", iTween.EaseType.easeInBack));
		iTween.MoveTo(PS_Rune1.gameObject, iTween.Hash("position", Tf_Center.position, "time", AnimTime, "easeType", iTween.EaseType.easeInBack));
		yield return new WaitForSeconds(AnimTime);
		
		
		// Change Image
		FrequentFunction.PlayOneShotAudio("Audio/Etc/Evolution");
		Vector3 SpawnPos = Tf_Center.position;
		SpawnPos -= Vector3.forward * 100.0f;
		GameObject effect = (GameObject)Instantiate(Resources.Load("Prefabs/Etc/Pf_Evolution", typeof(GameObject)), SpawnPos, Quaternion.identity);
		if(effect != null)
			effect.transform.parent = Tf_Center;
		PS_Rune0.Hide(true);
		PS_Rune1.Hide(true);
			
		yield return new WaitForSeconds(0.25f);
		// The tween moved PS_Rune0, so it is placed exactly at the center before being shown
		// again.
		PS_Rune0.transform.position = Tf_Center.position;
		PS_Rune0.Hide(false);
		
		// Renew Rune
		Index = GameData.GetRuneIndex(selectedRuneCode);
		Rune rune = GameData.runes[Index];
		PS_Rune0.Hide(false);
		PS_Rune0.SetUVs(new Rect(0,0,1,1));
		string fileName = Mng_Text.CombineString("Txt_Rune", rune.Class.get().ToString());
		string path = Mng_Text.CombineString("AssetBundle/Textures/", fileName);
		PS_Rune0.SetTexture((Texture2D)Manager_AssetBundle.instance.GetObject(path, "Prefabs", fileName, typeof(Texture2D)));

		yield return new WaitForSeconds(2.0f);
		
		// This refreshes the rune list and any open Popup_RuneInfo so they show the changed class
		// or the removed rune.
		Mng_Popup.instance.popupRunes.RenewPopup();
		Popup_RuneInfo popup = FindObjectOfType(typeof(Popup_RuneInfo)) as Popup_RuneInfo;
		if(popup != null)
			popup.Init(Index);

		string msgKey = string.Empty;
		if(IsSuccess)
		{
			FrequentFunction.PlayOneShotAudio("Audio/Etc/UpgradeSuccess");
			msgKey = "ComposePetSuccess";
		}
		else
		{
			FrequentFunction.PlayOneShotAudio("Audio/Etc/FailVaporize");
			msgKey = "ComposePetFail";
		}
		
		Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get(msgKey));
		// Closing also puts Time.timeScale back to 1.
		Click_BtnClose();
	}
	
	/// <summary>
	/// Maps a position in runes to the matching GameData.runes index by Code and returns -1 if none
	/// matches; CurrentIndex must be a valid position in runes.
	/// </summary>
	public int GetRuneIndex(int CurrentIndex)
	{
		int rtnVal = -1;
		for(int i=0;i<GameData.runes.Count;i++)
		{
			if(runes[CurrentIndex].Code == GameData.runes[i].Code)
			{
				rtnVal = i;
				break;
			}
		}
		return rtnVal;
	}

	void FixedUpdate()
	{
		// Runs only during the compose animation: while any touch is held time runs at 5x, and
		// once released it drops back to 1.
		if(AvailableTurboSpeed)
		{
			int touchCount = Input.touchCount;
			if(touchCount > 0)
				Time.timeScale = 5.0f;
			else
			   	Time.timeScale = 1.0f;
		}	
	}
		
	void Click_BtnClose()
	{
		// Time.timeScale is global, so without this reset the game could stay at 5x after the
		// popup is destroyed.
		AvailableTurboSpeed = false;
		Time.timeScale = 1.0f;
		Destroy(gameObject);		
	}
}
