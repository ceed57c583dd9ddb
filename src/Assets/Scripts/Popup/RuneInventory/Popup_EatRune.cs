/*
 * Runs a paged popup where the player picks a rune from the inventory and feeds it to one pet,
 * raising that pet's damage rate, or clears all runes the pet has eaten. Init must run first: it
 * fixes the pet, wires the slot buttons and draws the first page. The page arrows and slot taps
 * then change CurrentPage and SlotIndex. The eat and clear actions each ask for confirmation
 * through a message box and then call EatRune or ShitRune, which change GameData, save it, refresh
 * related UI and destroy the popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class Popup_EatRune : MonoBehaviour
{
	public UIButton Btn_ArrowLeft;
	public UIButton Btn_ArrowRight;
	public SpriteText Lbl_Page;
	public SpriteText Lbl_RemainEatRune;
	public GameObject Btn_ShitRune;

	public RuneSlot[] Slots;
	public GameObject GO_Bling;

	int PetIndex;
	int SlotIndex;
	
	int CurrentPage;
	int MaxPage;

	public void Init(int petIndex)
	{
		PetIndex = petIndex;
		Pet selectedPet = GameData.pets[petIndex];
		// The remaining count is 5 minus runes already eaten, e.g. 2 eaten shows 3.
		Lbl_RemainEatRune.Text = string.Format(Localization.instance.Get("RemainEatRune"), (5-selectedPet.EatRune.get()).ToString("N0"));
		
		for(int i=0;i<Slots.Length;i++)
			Slots[i].Btn_BG.AddValueChangedDelegate(SlotValueChangedDelegate);
		
		// The clear button appears only when the pet has eaten at least one rune.
		Btn_ShitRune.SetActive(false);
		if(selectedPet.EatRune.get() > 0)
			Btn_ShitRune.SetActive(true);
		
		
		RenewAll();
	}
	
	void RenewAll()
	{
		// RenewPage must run before RenewArrow, because RenewArrow reads the MaxPage value that
		// RenewPage computes.
		RenewPage();
		RenewArrow();
		RenewSlots();
	}
	
	void SlotValueChangedDelegate(IUIObject obj)
	{
		if(Mng_MainUI.instance.IsDoubleTap())
			return;
		
		for(int i=0;i<Slots.Length;i++)
		{
			if(obj.gameObject == Slots[i].Btn_BG.gameObject)
			{
				SlotIndex = i;
				GO_Bling.SetActive(true);
				// Puts the highlight at the slot's origin, pushed -5 along the slot's local z
				// axis.
				GO_Bling.transform.position = Slots[i].Btn_BG.transform.TransformPoint(0, 0, -5);
				break;
			}
		}
	}
	
	void RenewPage()
	{
		if(GameData.runes.Count > 0)
			MaxPage = (GameData.runes.Count-1) / Slots.Length;
		else
			MaxPage = 0;
		Lbl_Page.Text = (CurrentPage + 1).ToString() + "/" + (MaxPage + 1).ToString();
	}
	
	void RenewSlots()
	{
		// Any redraw clears the selection, so changing page drops a previously picked slot.
		SlotIndex = -1;
		GO_Bling.SetActive(false);
		for(int i=0;i<Slots.Length;i++)
		{
			// Maps a slot on the current page to a rune list index, e.g. page 1, slot 2 with 6
			// slots is rune 8.
			int selectedRuneIndex = CurrentPage * Slots.Length + i;
			if(selectedRuneIndex < GameData.runes.Count)
				Slots[i].Activate(selectedRuneIndex);
			else
				Slots[i].Deactivate();
		}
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

	bool IsEquipedRune(int runeIndex)
	{
		bool rtnVal = false;
		// Checks the rune's code against the three equipped rune positions 0 to 2.
		for(int i=0;i<3;i++)
		{
			if(GameData.runes[runeIndex].Code == GameData.GetSelectedRuneCode(i))
			{
				rtnVal = true;
				break;
			}
		}
		return rtnVal;
	}
	
	void Click_BtnEatRune()
	{
		if(SlotIndex < 0)
		{
			FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
			Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("NeedToSelectRune"));
			return;
		}
		
		int runeIndex = CurrentPage * Slots.Length + SlotIndex;
		if(IsEquipedRune(runeIndex))
		{
			FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
			Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("NeedToUnequipRune"));
			return;
		}
		
		// Confirmation passes this object and the name "EatRune", the method below that performs
		// the feed.
		Mng_MessageBox.instance.CreateMessageBox_OKCancel(Localization.instance.Get("QEatRune"), gameObject, "EatRune");		
	}
	
	void EatRune()
	{
		FrequentFunction.PlayOneShotAudio("Audio/Etc/EatRune");
		
		int runeIndex = CurrentPage * Slots.Length + SlotIndex;
		Rune selectedRune = GameData.runes[runeIndex];
		// The bonus is read from the rune's class and level before the rune is removed.
		float upgradedDamage = AbilityData.GetEatRuneDamageRate(selectedRune.Class.get(), selectedRune.Level.get());
		
		GameData.RemoveRune(selectedRune.Code);
		
		
		Pet selectedPet = GameData.pets[PetIndex];
		int ABILITY_ATTACK_OLD = 0;
		int ABILITY_ATTACK_SPEED_OLD = 0;
		int ABILITY_CRITICAL_RATE_OLD = 0;
		// Abilities are computed once before and once after RateDamage changes, so their
		// difference isolates this rune's effect.
		AbilityData.GetPetDefaultAbilities(selectedPet.TypeOfHead, selectedPet.Level.get(), selectedPet.TypeOfLeg.get(), selectedPet.GrowthRate, 
			selectedPet.RateDamage, selectedPet.RateAttackSpeed, selectedPet.RateCriticalRate, 
			ref ABILITY_ATTACK_OLD, ref ABILITY_ATTACK_SPEED_OLD, ref ABILITY_CRITICAL_RATE_OLD);
		
		selectedPet.RateDamage += upgradedDamage;
		int ABILITY_ATTACK_NEW = 0;
		int ABILITY_ATTACK_SPEED_NEW = 0;
		int ABILITY_CRITICAL_RATE_NEW = 0;
		AbilityData.GetPetDefaultAbilities(selectedPet.TypeOfHead, selectedPet.Level.get(), selectedPet.TypeOfLeg.get(), selectedPet.GrowthRate, 
			selectedPet.RateDamage, selectedPet.RateAttackSpeed, selectedPet.RateCriticalRate, 
			ref ABILITY_ATTACK_NEW, ref ABILITY_ATTACK_SPEED_NEW, ref ABILITY_CRITICAL_RATE_NEW);
		
		selectedPet.EatRune.Add(1);
		// Writes the changed pet back into the list before saving.
		GameData.pets[PetIndex] = selectedPet;
		
		GameData.SaveGameData();
		
		// The displayed gain is the attack difference times 6, e.g. 100 to 110 shows 60.
		float FinalDamage = (ABILITY_ATTACK_NEW - ABILITY_ATTACK_OLD) * 6f;
		Mng_MessageBox.instance.CreateMessageBox_OK(string.Format(Localization.instance.Get("ResultEatRune"), FinalDamage.ToString("N0")));
		
		Mng_Popup.instance.popupPetInfo.RenewPopup(PetIndex);
		// Refreshes the main-menu preview only if this pet sits in one of the two selected pet
		// positions.
		for(int i=0;i<2;i++)
		{
			if(selectedPet.Code == GameData.GetSelectedPetCode(i))
			{			
				Mng_MainUI.instance.MngMainMenu.RenewPreviewPet(i);
				break;
			}
		}
		
		// Send Statistic Info
		Dictionary<string, string> eventKey = new Dictionary<string, string>();
		eventKey.Add("Pet Class", AbilityData.GetPetClass(selectedPet.TypeOfHead).ToString());
		eventKey.Add("Rune Class", selectedRune.Class.get().ToString());
		Manager_Flurry.Instance.LogEvent("Func_RuneEatToPet", eventKey);
		
		Close();
	}
	
	void Click_ShitRune()
	{
		Pet selectedPet = GameData.pets[PetIndex];
		if(selectedPet.EatRune.get() <= 0)
			return;
		Mng_MessageBox.instance.CreateMessageBox_OKCancel(Localization.instance.Get("QShitRune"), gameObject, "ShitRune");
	}
	
	void ShitRune()
	{
		Pet selectedPet = GameData.pets[PetIndex];
		
		// Send Statistic Info
		Dictionary<string, string> eventKey = new Dictionary<string, string>();
		// The count is logged before it is reset to zero below.
		eventKey.Add("Count", selectedPet.EatRune.get().ToString());
		Manager_Flurry.Instance.LogEvent("Func_PetShitRune", eventKey);
		
		selectedPet.EatRune.set(0);
		// Resets the eaten count and strips the damage rate that eaten runes had added.
		selectedPet.RemoveRateRuneDamage();
		GameData.pets[PetIndex] = selectedPet;
		GameData.SaveGameData();
		
		Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("ShitRuneComplete"));
		FrequentFunction.PlayOneShotAudio("Audio/Etc/ShitRune");
		Mng_Popup.instance.popupPetInfo.RenewPopup(PetIndex);
		Close();
	}
	void Close()
	{
		// Destroying the object removes the whole popup, including its slots and highlight.
		Destroy(gameObject);
	}
}
