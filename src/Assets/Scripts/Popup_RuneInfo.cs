/*
 * Shows one rune from GameData.runes, chosen by the index passed to Init: its name, texture,
 * ability value, and whether its code is in one of the three selected rune slots. The slot buttons
 * put the rune's code into slot 0, 1 or 2. Slots 1 and 2 need RuneSlot to be at least 1 or 2;
 * otherwise a cash purchase of a slot is offered. Release clears the slot holding the rune, Remove
 * deletes it when at least four runes exist, and closing refreshes the rune list popup if it is
 * active.
 */
using UnityEngine;

public class Popup_RuneInfo : MonoBehaviour {
	public PackedSprite PS_Texture;
	public SpriteText Lbl_Name;
	public SpriteText Lbl_Abilities;
	
	public GameObject Btn_EquipRune;
	
	public GameObject Popup_Equiped;
	public GameObject Popup_Unequiped;
	
	public GameObject Btn_ComposeRune;
	
	/// <summary>
	/// Index into GameData.runes set by Init; every handler uses it, so Init must run before any
	/// button.
	/// </summary>
	int Index = 0;
	
	public void Init(int runeIndex) {

		Btn_ComposeRune.SetActive(false);
		// The compose button appears only when CheckVersion(6) passes; Compose checks it again.
		if(VC_Function.CheckVersion(6)) {
			Btn_ComposeRune.SetActive(true);
		}

		Index = runeIndex;
		Rune TmpRune = GameData.runes[runeIndex];
		if(TmpRune != null)
		{
			Lbl_Name.Text = Mng_Text.GetRuneName(TmpRune.Class.get());
			PS_Texture.SetUVs(new Rect(0,0,1,1));
			string TmpName = Mng_Text.CombineString("Txt_Rune",TmpRune.Class.get().ToString());
			string TmpPath = Mng_Text.CombineString("AssetBundle/Textures/",TmpName);
			PS_Texture.SetTexture(Manager_AssetBundle.instance.GetObject(TmpPath,"Prefabs",TmpName,typeof(Texture2D)) as Texture2D);
			int RuneDamage = AbilityData.GetRuneAbilities(TmpRune.Type.get(),TmpRune.Class.get(),TmpRune.Level.get());
			Lbl_Abilities.Text = string.Format(Localization.instance.Get("RuneAbilities"),RuneDamage.ToString("N0"));

			bool TmpIsEquiped = false;
			// Scans the three selected rune slots; the equipped and unequipped panels are shown
			// one at a time.
			for(int i=0;i<3;++i)
			{
				if(TmpRune.Code == GameData.GetSelectedRuneCode(i)) {
					TmpIsEquiped = true;
					break;
				}
			}
			Popup_Equiped.SetActive(TmpIsEquiped);
			Popup_Unequiped.SetActive(!TmpIsEquiped);
			
			Btn_EquipRune.SetActive(false);
			// The equip button shows only when RuneSlot is above 0.
			if(GameData.user.RuneSlot.get() > 0) {
				Btn_EquipRune.SetActive(true);
			}
		}
	}
	
	void Click_BtnSlot0()
	{
		FrequentFunction.PlayOneShotAudio("Audio/Etc/RuneEquip");
		// Slot 0 has no RuneSlot check.
		GameData.SetSelectedRuneCode(0,GameData.runes[Index].Code);
		ClosePopup();
	}
	void Click_BtnSlot1()
	{
		
		// With RuneSlot at 0, slots 1 and 2 are locked; at 1, only slot 1 opens; at 2 or more,
		// both do.
		if(GameData.user.RuneSlot.get() < 1)
		{
			FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
			int Price = GetPriceOfPurchaseRuneSlot();
			// The OK button in this box names PurchaseRuneSlot on this gameObject.
			Mng_MessageBox.instance.CreateMessageBox_OKCancel(string.Format(Localization.instance.Get("PurchaseRuneSlot"),Price.ToString("N0")),gameObject,"PurchaseRuneSlot");				
		}
		else
		{
			FrequentFunction.PlayOneShotAudio("Audio/Etc/RuneEquip");
			GameData.SetSelectedRuneCode(1,GameData.runes[Index].Code);
			ClosePopup();
		}
	}
	
	void Click_BtnSlot2()
	{
		if(GameData.user.RuneSlot.get() < 2)
		{
			FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
			int Price = GetPriceOfPurchaseRuneSlot();
			Mng_MessageBox.instance.CreateMessageBox_OKCancel(string.Format(Localization.instance.Get("PurchaseRuneSlot"),Price.ToString("N0")),gameObject,"PurchaseRuneSlot");
		}
		else
		{
			FrequentFunction.PlayOneShotAudio("Audio/Etc/RuneEquip");
			GameData.SetSelectedRuneCode(2,GameData.runes[Index].Code);
			ClosePopup();
		}
	}
	
	int GetPriceOfPurchaseRuneSlot()
	{
		int TmpPrice = 0;
		// The first extra slot costs 10 cash and any later one 20.
		if(GameData.user.RuneSlot.get() == 0)
		{
			TmpPrice = 10;				
		}
		else
		{
			TmpPrice = 20;				
		}
		return TmpPrice;		
	}
	
	void PurchaseRuneSlot()
	{
		int TmpPrice = GetPriceOfPurchaseRuneSlot();		
		// The event logs RuneSlot as it was before the purchase; this popup stays open afterwards.
		if((TmpPrice > 0) && Mng_MainUI.instance.IsEnoughCash(TmpPrice)) {
			System.Collections.Generic.Dictionary<string,string> TmpData = new System.Collections.Generic.Dictionary<string, string>();
			TmpData.Add("Type",GameData.user.RuneSlot.get().ToString());
			Manager_Flurry.Instance.LogEvent("Func_RunePurchaseSlot",TmpData);
			
			FrequentFunction.PlayOneShotAudio("Audio/Etc/Cash");
			GameData.PurchaseRuneSlot(TmpPrice);
			Mng_MainUI.instance.Renew_Wallet(false);
		}
	}
	
	void Click_BtnRelease()
	{
		FrequentFunction.PlayOneShotAudio("Audio/Etc/RuneUnequip");
		string TmpCode = GameData.runes[Index].Code;
		// Only the first slot holding this code is cleared.
		for(int i=0;i<3;++i)
		{
			if(TmpCode == GameData.GetSelectedRuneCode(i)) {
				GameData.SetSelectedRuneCode(i,string.Empty);
				break;
			}
		}
		ClosePopup();
	}

	void Click_BtnRemove() {
		Mng_MessageBox.instance.CreateMessageBox_OKCancel(Localization.instance.Get("QRemoveRune"),gameObject,"RemoveRune");
	}

	void RemoveRune() {
		// Removal is refused when fewer than 4 runes exist.
		if(GameData.runes.Count < 4) {
			FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
			Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("CanNotRemoveRune"));
		}
		else {
			System.Collections.Generic.Dictionary<string,string> TmpData = new System.Collections.Generic.Dictionary<string, string>();
			TmpData.Add("Class",GameData.runes[Index].Class.ToString());
			Manager_Flurry.Instance.LogEvent("Func_RuneRemove",TmpData);

			FrequentFunction.PlayOneShotAudio("Audio/Etc/PetRemove");
			GameData.RemoveRune(GameData.runes[Index].Code);
			ClosePopup();
		}
	}

	void RenewPopupRunes() {
		if (Mng_Popup.instance.popupRunes.gameObject.activeInHierarchy) {
			Mng_Popup.instance.popupRunes.RenewPopup();
		}
	}

	void Compose() {
		if(VC_Function.CheckVersion(6)) {
			Popup_ComposeRune popPopup = (Popup_ComposeRune)Instantiate(Resources.Load("Prefabs/MainMenu/Popup_ComposeRune", typeof(Popup_ComposeRune)), Vector3.zero, Quaternion.identity);
			if (popPopup != null) {
				popPopup.Init(Index);
			}

			Manager_Flurry.Instance.LogEvent("Click_RuneInfo_Compose");
		}
	}
	
	void ClosePopup()
	{
		// Refreshes the rune list before destroying this popup, so equip, release and remove
		// changes show there.
		RenewPopupRunes();
		GameObject.Destroy(gameObject);
	}
}
