/*
 * Runs the wrist shop popup: a scroll list of wrist types, details of the selected wrist, and
 * buttons to buy it with gold or cash, upgrade it, or release it. Show calls Init, which fills the
 * list once and clamps SelectedType from GameData.SelectedWristType. RenewAll then redraws
 * everything from SelectedType and sets SelectedIndex, which is negative when the wrist is not
 * owned, along with the two prices. The purchase and upgrade clicks check their conditions and
 * open a confirm box that passes the name "Purchase" or "Upgrade" and SelectedType; those methods
 * change GameData and call RenewAll. purchaseType carries the chosen currency from the click to
 * Purchase.
 */
using UnityEngine;
using System.Collections.Generic;
 

public class Popup_Wrists : PopupParent
{
	public GameObject[] items;
	public UIScrollList scrollList;
	
	public PackedSprite PS_Image;
	public SpriteText   Lbl_Name;
	public SpriteText	Lbl_Level;
	public SpriteText 	Lbl_Abilities;
	
	public GameObject   Btn_PurchaseGold;
	public SpriteText 	Lbl_PricePurchaseGold;
	public GameObject   Btn_PurchaseCash;
	public SpriteText 	Lbl_PricePurchaseCash;
	public GameObject   Btn_Upgrade;
	public SpriteText 	Lbl_PriceUpgrade;
	
	public GameObject 	Btn_Release;
	
	public PackedSprite PS_MarkSelected;
	
	private int SelectedType;
	private int SelectedIndex;
	
	private PurchaseType purchaseType;
	
	protected SInt PriceOfGold = new SInt();
	protected SInt PriceOfCash = new SInt();
	
    #region Parent method
    protected override void Show ()
    {
        Init();		
	}
	
	protected override void Hide ()
	{
	}
	
	protected override void Renew ()
	{
        RenewAll();
	}
    #endregion

    #region private method
	private void Init(){        
		// The list is filled only while it is empty. Items beyond GetMaxTypeWrist are destroyed
		// instead of added, so an item's list position equals its wrist type.
		if (scrollList.Count <= 0){
			// Create Scrolllist Item
			for(int i = 0; i < items.Length; i++){
				if(items[i] != null){
					if(i <= VC_Function.GetMaxTypeWrist()){
						UIListItemContainer td = items[i].GetComponent<UIListItemContainer>();
						if(td != null){
							scrollList.AddItem(td);
						}
					}else{
						Destroy(items[i].gameObject);
					}
				}
			}
		}
		
		scrollList.repositionOnEnable = false;
		for(int i = 0; i < scrollList.Count; i++){
			UIListItemContainer listItem = scrollList.GetItem(i).gameObject.GetComponent<UIListItemContainer>();
			// The selection mark is taken off every item so RenewAll can attach it to just one.
			// Data stores position i, which Click_ScrollListItem reads back as the wrist type.
			listItem.RemoveChild(PS_MarkSelected.gameObject);
			listItem.Data = i;
		}
		scrollList.ScrollListTo(0);
		
		SelectedType = GameData.SelectedWristType;
		
		// 무효값이면 0으로
		if(SelectedType < 0) 				
			SelectedType = 0;
		// Clamps the saved type into the list range. For example, a saved -1 becomes 0, and 7 with
		// five items becomes 4.
		if(SelectedType >= scrollList.Count)
			SelectedType = scrollList.Count - 1;
	}
		
	private void Click_ScrollListItem(){
		// The clicked control is a child of its container, so the Data value is read from the
		// parent.
		UIListItemContainer itemCon = scrollList.LastClickedControl.transform.parent.GetComponent<UIListItemContainer>();
		SelectedType = (int)itemCon.Data;
		RenewAll();
	}
		
	private void RenewAll(){
		// 선택값이 무효할시 팝업 삭제후 return
		if(SelectedType < 0) {
			Mng_Popup.instance.HidePopup();
			return;
		}
		// 선택한 인덱스 찾기
		SelectedIndex = GameData.GetWristIndex(SelectedType);
		
		// 스크롤리스트 선택표시 변경
		UIListItemContainer listItem = scrollList.GetItem(SelectedType).gameObject.GetComponent<UIListItemContainer>();
		listItem.MakeChild(PS_MarkSelected.gameObject);
		// A z of -5 puts the mark in front of the item.
		PS_MarkSelected.transform.localPosition = new Vector3(0, 0, -5);
		
		int level = 0;
		float damage = 0.0f;
		float attackSpeed = 0.0f;
        float criticalRate = 0.0f;
		
		// Prices are reset to 0 and all four buttons are hidden, so only the branch below decides
		// what is shown.
		PriceOfGold.set(0);
		PriceOfCash.set(0);
		
		int goldPrice = 0;
		int cashPrice = 0;
		
		Btn_PurchaseGold.SetActive(false);
		Btn_PurchaseCash.SetActive(false);
		Btn_Upgrade.SetActive(false);
		Btn_Release.SetActive(false);
        // 미구매일경우
        if(SelectedIndex < 0){
			
			PriceData.GetPriceOfPurchaseWrist(SelectedType, ref goldPrice, ref cashPrice);
			
			// For an unowned wrist, each purchase button appears only when its price is above
			// zero.
			if(goldPrice > 0){
				Btn_PurchaseGold.SetActive(true);
				Lbl_PricePurchaseGold.Text = goldPrice.ToString("N0");
			}
			if(cashPrice > 0){
				Btn_PurchaseCash.SetActive(true);
				Lbl_PricePurchaseCash.Text = cashPrice.ToString("N0");
			}
			
			
        }else{ // 구매했을경우			
			Btn_Release.SetActive(true);
			
			// Viewing an owned wrist also makes it the equipped selection in GameData and
			// refreshes the character.
			GameData.SelectedWristType = SelectedType;				
			
			level = GameData.wrists[SelectedIndex].Level.get();
			// Upgrades are offered only below level 10. Only the gold price is shown, though
			// cashPrice is stored too.
			if(level < 10){
				PriceData.GetPriceOfUpgradeWrist(SelectedType, GameData.wrists[SelectedIndex].Level.get(), ref goldPrice, ref cashPrice);
				Btn_Upgrade.SetActive(true);
				Lbl_PriceUpgrade.Text = goldPrice.ToString("N0");
			}
			
			Mng_MainUI.instance.MngMainMenu.RenewCharacter();
        }
		
		PriceOfGold.set(goldPrice);
		PriceOfCash.set(cashPrice);
		
		// level stays 0 for unowned wrists. Ability values are shown as percentages, so a damage
		// of 0.125 displays as 12.50.
		AbilityData.GetWristAbilities(SelectedType, level, ref damage , ref attackSpeed, ref criticalRate);
		PS_Image.PlayAnim(SelectedType);
        Lbl_Name.Text = Mng_Text.GetWristName(SelectedType);
        Lbl_Level.Text = string.Format(Localization.instance.Get("UpgradeLevel"), level);
        Lbl_Abilities.Text =
            string.Format(Localization.instance.Get("WristAbilities"), (damage * 100.0f).ToString("N2"), (attackSpeed * 100.0f).ToString("N2"), (criticalRate * 100.0f).ToString("N2") );
		scrollList.PositionItems();

    }

	private void Click_BtnPurchaseGold(){
		
		if(!IsPurchasable()) return;
		purchaseType = PurchaseType.Gold;
		
		// If there is not enough gold, no message box opens and nothing else happens.
		if(Mng_MainUI.instance.IsEnoughGold(PriceOfGold.get())){
		
			Mng_MessageBox.instance.CreateMessageBox_ConsumeMoney( 
				PriceOfGold.get(), 0, Localization.instance.Get("QPurchase"), gameObject, "Purchase", SelectedType
			);
		}
		
		return;
	}
	
	private void Click_BtnPurchaseCash(){		
		if(!IsPurchasable()) return;
		purchaseType = PurchaseType.Cash;
		
		if(Mng_MainUI.instance.IsEnoughCash(PriceOfCash.get())){		
			Mng_MessageBox.instance.CreateMessageBox_ConsumeMoney( 
				0, PriceOfCash.get(), Localization.instance.Get("QPurchase"), gameObject, "Purchase", SelectedType
			);
		}
		return;
	}
	
	private bool IsPurchasable(){
		if(SelectedType > VC_Function.GetMaxTypeWrist()){
			FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
			return false;
		}
		if(SelectedIndex >= 0){
			Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("MSGAlreadyPurchased"));
			return false;
		}		
		return true;
	}
	private void Purchase(int Type){
		
		switch(purchaseType){
		case PurchaseType.Gold:
			// Zeroes the other currency so PurchaseWrist charges only the chosen one. For example,
			// prices of gold 500 and cash 5 bought with gold charge 500 and 0.
			PriceOfCash.set(0);
			FrequentFunction.PlayOneShotAudio("Audio/Etc/Gold");
			break;
		case PurchaseType.Cash:
			
			PriceOfGold.set(0);
			FrequentFunction.PlayOneShotAudio("Audio/Etc/Cash");
			break;
		}

        Dictionary<string,string>  Param = new Dictionary<string,string> ();
        Param.Add("Type",Type.ToString());
        Param.Add("By",purchaseType.ToString());

        Manager_Flurry.Instance.LogEvent("Func_WristPurchase",Param);
        GameData.PurchaseWrist(Type, PriceOfGold.get(), PriceOfCash.get());
		GameData.SelectedWristType = Type;				
		Mng_MainUI.instance.Renew_Wallet(false);
		RenewAll();
        GameServerManager.Instance.ReportWallet();

	}
	
	private void Click_BtnUpgrade(){
		if(SelectedType > VC_Function.GetMaxTypeWrist()){
			FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
			return;
		}
		if(SelectedIndex < 0){
			Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("MSGNotPurchased"));
			return;
		}
		if(GameData.wrists[SelectedIndex].Level.get() >= 10){
			Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("MSGMaxLevel"));
			return;
		}
		
		bool IsEnough = false;
		if(PriceOfGold.get() > 0){
			if(Mng_MainUI.instance.IsEnoughGold(PriceOfGold.get())){
				IsEnough = true;
			}else{
				IsEnough = false;
			}
		}
		
		// When both prices are positive, the cash check decides IsEnough. When both are zero,
		// IsEnough stays false and no confirm box opens.
		if(PriceOfCash.get() > 0){
			if(Mng_MainUI.instance.IsEnoughCash(PriceOfCash.get())){
				IsEnough = true;
			}else{
				IsEnough = false;
			}
		}
		
		if(IsEnough){
			// The success rate for the current level is shown in the question as a percentage.
			string msg = string.Format(Localization.instance.Get("QUpgrade"), EtcData.GetRateOfUpgrade(GameData.wrists[SelectedIndex].Level.get()) * 100.0f);
			Mng_MessageBox.instance.CreateMessageBox_ConsumeMoney( 
				PriceOfGold.get(), PriceOfCash.get(), msg, gameObject, "Upgrade", SelectedType
			);
		}
		
		return;
	}
	
	private void Upgrade(int Type){

		float rate = EtcData.GetRateOfUpgrade(GameData.wrists[SelectedIndex].Level.get());
		int levelUp = 0;
		string msg = "MSGFailUpgrade";
		// Succeeds when the draw is at or below rate; with a rate of 0.3, a draw of 0.25 succeeds.
		// On failure levelUp stays 0, but UpgradeWrist is still given both prices.
		if(Random.Range(0.0f, 1.0f) <= rate)
		{
			levelUp = 1;
			msg = "MSGSuccessUpgrade";
			FrequentFunction.PlayOneShotAudio("Audio/Etc/UpgradeSuccess");
		}
		else
		{
			FrequentFunction.PlayOneShotAudio("Audio/Etc/UpgradeFail");
		}

        Dictionary<string, string> Param = new Dictionary<string, string>();
        Param.Add("Type", Type.ToString());
        // Logs the level from before UpgradeWrist applies any change.
        Param.Add("Level", GameData.wrists[SelectedIndex].Level.ToString());
        Manager_Flurry.Instance.LogEvent("Func_WristUpgrade",Param);
		Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get(msg));
		GameData.UpgradeWrist(Type, levelUp, PriceOfGold.get(), PriceOfCash.get());
		Mng_MainUI.instance.Renew_Wallet(false);
		RenewAll();
	}
	
	private void Click_BtnExplanation(){

        Mng_MessageBox.instance.CreateMessageBox_Explanation(
            Localization.instance.Get(Mng_Text.CombineString("WristExplanation", SelectedType.ToString())) );
	}
	#endregion

	private void Click_BtnRelease(){
		// -1 marks that no wrist is selected. Init later clamps this to 0 when the popup is shown
		// again.
		GameData.SelectedWristType = -1;
		Mng_MainUI.instance.MngMainMenu.RenewCharacter();
        Mng_Popup.instance.HidePopup();
	}
}
