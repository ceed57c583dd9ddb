/*
 * Shows the player's pets in pages of Slots, with EquipedSlots showing the pets whose codes are
 * selected, and sells a new random pet for gold or cash. Show calls Init, which wires the slot tap
 * delegates and resets to page 0. RenewAll then refreshes MaxPage, the arrows, the equipped slots
 * and the visible page in that order, because the arrows and slots read the MaxPage and
 * CurrentPage values set first. A tap on any slot turns into a GameData.pets index and opens the
 * pet info popup. A purchase builds a pet, records it through GameData.PurchasePet, spawns the
 * get-pet popup and hides this one.
 */
using UnityEngine;
using System.Collections.Generic;

public class Popup_Pets : PopupParent {
	public PetSlot[] EquipedSlots;
	public PetSlot[] Slots;

	public UIButton Btn_ArrowLeft;
	public UIButton Btn_ArrowRight;
	public SpriteText Lbl_Page;

	public SpriteText Lbl_PurchasePet0;
	public SpriteText Lbl_PurchasePet1;

	public GameObject[] GO_Bling;

	/// <summary>
	/// Zero-based page shown in Slots; the arrow handlers keep it within 0..MaxPage.
	/// </summary>
	int CurrentPage = 0;
	/// <summary>
	/// Last valid zero-based page, recomputed by RenewPage from the pet count.
	/// </summary>
	int MaxPage = 0;

	protected override void Show() {
		Init();
	}

	protected override void Hide() {
		Mng_DailyMission.instance.CountDailyMission(6);
	}

	protected override void Renew() {
		RenewAll();
	}
	
	/// <summary>
	/// Registers the tap handlers and goes back to page 0; it does not call RenewAll itself.
	/// </summary>
	void Init() {
		for(int i=0;i<EquipedSlots.Length;++i) {
			EquipedSlots[i].Btn_BG.AddValueChangedDelegate(EquipedSlotValueChangedDelegate);
		}
		for(int i=0;i<Slots.Length;++i) {
			Slots[i].Btn_BG.AddValueChangedDelegate(UnequipedSlotValueChangedDelegate);
		}

		CurrentPage = 0;
		SetPurchasePetUI();
	}

	/// <summary>
	/// Fills both purchase labels with a 1-based class range. SetPurchasePetMinMaxClass writes
	/// zero-based bounds for purchase level 0 or 1 into the refs, so bounds 0..2 are shown as 1 to
	/// 3.
	/// </summary>
	void SetPurchasePetUI() {
		int _MinClass = 0;
		int _MaxClass = 0;

		VC_Function.SetPurchasePetMinMaxClass(0,ref _MinClass,ref _MaxClass);
		string Text = string.Format(Localization.instance.Get("PurchasePetType"),(_MinClass+1).ToString(),(_MaxClass+1).ToString());
		Lbl_PurchasePet0.Text = Text;

		VC_Function.SetPurchasePetMinMaxClass(1,ref _MinClass,ref _MaxClass);
		Text = string.Format(Localization.instance.Get("PurchasePetType"),(_MinClass+1).ToString(),(_MaxClass+1).ToString());
		Lbl_PurchasePet1.Text = Text;
	}

	void GoToLastPage() {
		CurrentPage = MaxPage;
		RenewAll();
	}

	public void RenewAll() {
		RenewPage();
		RenewArrow();
		RenewEquipedSlots();
		RenewSlots();
	}

	void RenewPage() {
		if(GameData.pets.Count > 0) {
			// Integer division gives the last page: 11 pets with 5 slots gives (11-1)/5 = 2, so
			// the pages are 0..2 and the label reads 3 of 3. With no pets MaxPage is 0 and the
			// label reads 1/1.
			MaxPage = (GameData.pets.Count-1)/Slots.Length;
		}
		else {
			MaxPage = 0;
		}

		Lbl_Page.Text = (CurrentPage+1).ToString() + "/" + (MaxPage+1).ToString();
	}

	void RenewArrow() {
		if(CurrentPage == 0) {
			Btn_ArrowLeft.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		}
		else {
			Btn_ArrowLeft.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		}
		if(CurrentPage < MaxPage) {
			Btn_ArrowRight.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		}
		else {
			Btn_ArrowRight.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		}
	}

	void RenewEquipedSlots() {
		for(int i=0;i<EquipedSlots.Length;++i) {
			// A result of -1 means the selected code matches no pet, so that slot's code is
			// cleared and the slot is shown empty. Any other index outside pets leaves the slot as
			// it was.
			int PetIndex = GameData.GetPetIndex(GameData.GetSelectedPetCode(i));
			if(PetIndex != -1) {
				if(PetIndex >= 0 && PetIndex < GameData.pets.Count) {
					EquipedSlots[i].Activate(PetIndex);
				}
			}
			else {
				GameData.SetSelectedPetCode(i,string.Empty);
				EquipedSlots[i].Deactivate();
			}
		}
	}

	void RenewSlots() {
		// Hides both markers; the loop below shows them again only for equipped pets on this page.
		// GO_Bling is indexed by equipped-slot number j.
		for(int i=0;i<2;++i) {
			GO_Bling[i].SetActive(false);
		}
		for(int i=0;i<Slots.Length;++i) {
			// Global pet index of this slot: on page 2 with 5 slots, slot 3 maps to pets[13].
			int Index = CurrentPage*Slots.Length + i;
			if(Index < GameData.pets.Count) {
				Slots[i].Activate(Index);
				for(int j=0;j<EquipedSlots.Length;++j) {
					if(GameData.pets[Index].Code == GameData.GetSelectedPetCode(j)) {
						GO_Bling[j].SetActive(true);
						// Places the marker at the slot, offset by -5 on the slot's local z.
						GO_Bling[j].transform.position = Slots[i].transform.TransformPoint(0,0,-5);
					}
				}
			}
			else {
				Slots[i].Deactivate();
			}
		}		
	}

	void Click_BtnArrowLeft() {
		FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOn");
		--CurrentPage;
		if(CurrentPage < 0 ) {
			CurrentPage = 0;
		}
		RenewAll();
	}

	void Click_BtnArrowRight() {
		FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOn");
		++CurrentPage;
		if(CurrentPage > MaxPage ) {
			CurrentPage = MaxPage;
		}
		RenewAll();
	}

	void EquipedSlotValueChangedDelegate(IUIObject obj){//장착된 펫창 눌렀을때
		// Taps the main UI reports as a double tap are ignored.
		if(Mng_MainUI.instance.IsDoubleTap() == true){
			return;
		}

		for(int i=0;i<EquipedSlots.Length;++i) {
			if(EquipedSlots[i].Btn_BG.gameObject == obj.gameObject) {//장착체크하는 부분
				// If the selected code matches no pet, the -1 result is dropped by
				// CreatePopupPetInfo's range check.
				CreatePopupPetInfo(GameData.GetPetIndex(GameData.GetSelectedPetCode(i)));
				break;
			}
		}
	}
	
	void UnequipedSlotValueChangedDelegate(IUIObject obj) {
		if(Mng_MainUI.instance.IsDoubleTap() == true){
			return;
		}

		for(int i=0;i<Slots.Length;++i) {
			if(obj.gameObject == Slots[i].Btn_BG.gameObject) {

				// Uses the same page-to-index mapping as RenewSlots. An empty slot past the last
				// pet maps to an index at or beyond pets.Count, which CreatePopupPetInfo rejects.
				CreatePopupPetInfo(CurrentPage*Slots.Length + i);
				break;
			}
		}			
	}

	void CreatePopupPetInfo(int PetIndex) {//펫정보팝업창창
		if (PetIndex >= 0 && PetIndex < GameData.pets.Count) {
			Mng_Popup.instance.Show_PopupPetInfo(PetIndex);
		}
	}


	void Click_BtnPurchase0() {
		Purchase(0);
	}

	void Click_BtnPurchase1() {
		Purchase(1);
	}	

	void Purchase(int PurchaseLevel) {
		// The collection is capped at 50 pets, checked before any price.
		if(GameData.pets.Count >= 50) {
			Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("FullPets"));
			return;
		}

		int PriceOfGold = 0;
		int PriceOfCash = 0;

		switch(PurchaseLevel) {
		case 0:
			PriceOfGold = 5000;
			break;
		case 1:
			PriceOfCash = 20;
			break;
		}

		// && binds tighter than ||, so level 0 needs enough gold and level 1 needs enough cash.
		// Any other level leaves both prices at 0 and does nothing.
		if((PriceOfGold > 0) && Mng_MainUI.instance.IsEnoughGold(PriceOfGold) || (PriceOfCash > 0) && Mng_MainUI.instance.IsEnoughCash(PriceOfCash)) {
			if(PurchaseLevel == 0) {
				Mng_DailyMission.instance.CountDailyMission(9);
			}
			GetPet(PurchaseLevel,PriceOfGold,PriceOfCash);
		}
	}

	/// <summary>
	/// If both prices are 0, the pet is still added but no sound plays and no event is logged. The
	/// pet is recorded and paid for before the wallet refresh and before this popup is renewed and
	/// hidden.
	/// </summary>
	public void GetPet(int PurchaseLevel, int PriceOfGold, int PriceOfCash) {//펫 뽑았을때(겟펫)
		Pet NewPet = CreateNewPet(PurchaseLevel);
		GameData.PurchasePet(NewPet,PriceOfGold,PriceOfCash);
		Mng_MainUI.instance.Renew_Wallet(false);

		if(PriceOfGold > 0 || PriceOfCash > 0)
		{
			if (PriceOfGold > 0)
			{
				FrequentFunction.PlayOneShotAudio("Audio/Etc/Gold");
				Dictionary <string,string> TmpData = new Dictionary <string,string>();
				TmpData.Add("Class",AbilityData.GetPetClass(NewPet.TypeOfHead).ToString());
				Manager_Flurry.Instance.LogEvent("Func_PetPurchase0",TmpData);
			}
			if (PriceOfCash > 0)
			{
				FrequentFunction.PlayOneShotAudio("Audio/Etc/Cash");
				Dictionary <string,string> TmpData = new Dictionary <string,string>();
				TmpData.Add("Class",AbilityData.GetPetClass(NewPet.TypeOfHead).ToString());
				Manager_Flurry.Instance.LogEvent("Func_PetPurchase1",TmpData);
			}
		}

		// SetData runs only if loading and instantiating the prefab returned a component.
		Popup_GetPet popPopup = (Popup_GetPet)Instantiate(Resources.Load("Prefabs/MainMenu/Popup_GetPet", typeof(Popup_GetPet)), Vector3.zero, Quaternion.identity);

		if (popPopup != null) {
			popPopup.SetData(NewPet, PurchaseLevel);
		}

		Mng_Popup.instance.popupPet.RenewPopup();
		Mng_Popup.instance.HidePopup();
	}

	Pet CreateNewPet(int PurchaseLevel) {//새로운 펫 구매
		Pet NewPet = new Pet();
		// Picks the class for this purchase level, then draws head types from 0..164 (the int
		// Random.Range upper bound is exclusive) until one of that class comes up. The loop ends
		// only if some type in that range has the class.
		int Class = VC_Function.GetClassPurchasePet(PurchaseLevel);

		int RandomTypeOfHead = 0;
		
		while(true) {
			RandomTypeOfHead = Random.Range(0,165);
			if( Class == AbilityData.GetPetClass(RandomTypeOfHead) ) {
				break;
			}
		}

		NewPet.TypeOfHead = RandomTypeOfHead;

		// The code is built from the prefix P, the head type and the pet count as it stands before
		// PurchasePet adds the new pet.
		NewPet.Code = GameData.GetSpecialCode("P",NewPet.TypeOfHead,GameData.pets.Count);

		return NewPet;
	}
}
