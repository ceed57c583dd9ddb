/*
 * Shows the finger-type shop: a scroll list of types, a detail panel for the selected one, and
 * buttons to buy, upgrade or release it. Show builds the list once and picks the starting type
 * from GameData.SelectedFingerType. RenewAll fills the panel and stores the displayed gold and
 * cash prices in PriceOfGold and PriceOfCash. The click handlers read those stored prices and
 * SelectedIndex, then open a confirmation box that names Purchase or Upgrade. Those methods charge
 * through GameData and call RenewAll again.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Popup_Fingers : PopupParent
{
	public GameObject[] items;
	public UIScrollList scrollList;
	public PackedSprite PS_Image;
	public SpriteText Lbl_Name;
	public SpriteText Lbl_Level;
	public SpriteText Lbl_Abilities;
	public GameObject Btn_PurchaseGold;
	public SpriteText Lbl_PricePurchaseGold;
	public GameObject Btn_PurchaseCash;
	public SpriteText Lbl_PricePurchaseCash;
	public GameObject Btn_Upgrade;
	public SpriteText Lbl_PriceUpgrade;
	public GameObject Btn_Release;
	public PackedSprite PS_MarkSelected;

	/// <summary>
	/// Scroll-list row and finger type id at once; the two match because Init sets each item's Data
	/// to its list position.
	/// </summary>
	int SelectedType;
	/// <summary>
	/// Position of the selected type in GameData.fingers, or negative when the player does not own
	/// it; set by RenewAll.
	/// </summary>
	int SelectedIndex;
	/// <summary>
	/// Currency chosen by the last purchase click, read by Purchase to decide which price to drop.
	/// </summary>
	PurchaseType purchaseType;
	protected SInt PriceOfGold = new SInt();
	protected SInt PriceOfCash = new SInt();
	
	protected override void Show()
	{
		Init();		
	}
	
	protected override void Hide()
	{
	}

	protected override void Renew()
	{
		RenewAll();
	}
	
	void Init()
	{
		// Items are added only on the first Show; types above GetMaxTypeFinger are destroyed
		// instead, so later Shows reuse the trimmed list.
		if(scrollList.Count <= 0)
		{
			for(int i=0; i<items.Length; i++)
			{
				if(items[i] != null)
				{
					if(i <= VC_Function.GetMaxTypeFinger())
					{
						UIListItemContainer uiLIC = items[i].GetComponent<UIListItemContainer>();
						if(uiLIC != null)
						{
							scrollList.AddItem(uiLIC);						
						}
					}
					else
					{
						GameObject.Destroy(items[i].gameObject);					
					}
				}
			}	
		}
		
		scrollList.repositionOnEnable = false;
		
		for(int i=0; i<scrollList.Count; i++)
		{
			UIListItemContainer uiLIC = scrollList.GetItem(i).gameObject.GetComponent<UIListItemContainer>();
			// Detaches the selection mark from every item so that RenewAll can attach it to
			// exactly one.
			uiLIC.RemoveChild(PS_MarkSelected.gameObject);
			uiLIC.Data = i;	
		}
		scrollList.ScrollListTo(0);
		
		SelectedType = GameData.SelectedFingerType;
		// Clamps the stored type into the list range: -1 after a release becomes 0, and 7 with
		// five items becomes 4.
		if(SelectedType < 0)
		{
			SelectedType = 0;		
		}
		if(SelectedType >= scrollList.Count)
		{
			SelectedType = scrollList.Count-1;		
		}
		
	}
	
	void Click_ScrollListItem()
	{
		UIListItemContainer uiLIC = scrollList.LastClickedControl.transform.parent.GetComponent<UIListItemContainer>();

		SelectedType = (int)uiLIC.Data;

		RenewAll();
	}	
	
	void RenewAll()
	{
		// A negative type closes the popup instead of indexing the list.
		if(SelectedType < 0)
		{
			Mng_Popup.instance.HidePopup();
			return;		
		}
		
		SelectedIndex = GameData.GetFingerIndex(SelectedType);

		UIListItemContainer uiLIC = scrollList.GetItem(SelectedType).gameObject.GetComponent<UIListItemContainer>();
		uiLIC.MakeChild(PS_MarkSelected.gameObject);
		PS_MarkSelected.transform.localPosition = new Vector3(0,0,-5);

		int Level;
		float Damage;
		float AttackSpeed;
		float CriticalRate;
		int PGold, PCash;
		
		//Initialize
		Level = 0;
		Damage = 0;
		AttackSpeed = 0;
		CriticalRate = 0;
		PriceOfGold.set(0);
		PriceOfCash.set(0);
		PGold = 0;
		PCash = 0;
		
		// All four buttons start hidden; only those that fit the owned or unowned state are shown
		// below.
		Btn_PurchaseGold.SetActive(false);
		Btn_PurchaseCash.SetActive(false);
		Btn_Upgrade.SetActive(false);
		Btn_Release.SetActive(false);
		
		
		if(SelectedIndex >= 0)
		{
			Btn_Release.SetActive(true);
	
			// Viewing an owned finger also makes it the selected finger and refreshes the
			// main-menu character.
			GameData.SelectedFingerType = SelectedType;
			
			Level = GameData.fingers[SelectedIndex].Level.get();
			// Upgrades stop at level 10; at that level no upgrade button or price is shown.
			if(Level < 10)
			{
				PriceData.GetPriceOfUpgradeFinger(SelectedType, GameData.fingers[SelectedIndex].Level.get(), ref PGold, ref PCash);			
				Btn_Upgrade.SetActive(true);
				Lbl_PriceUpgrade.Text = PGold.ToString("N0");
			}
			
			Mng_MainUI.instance.MngMainMenu.RenewCharacter();
		}
		else
		{
			PriceData.GetPriceOfPurchaseFinger(SelectedType, ref PGold, ref PCash);			
			// A currency with a zero price gets no button, so a type may be buyable with gold,
			// cash or both.
			if(PGold > 0)
			{
				Btn_PurchaseGold.SetActive(true);
				Lbl_PricePurchaseGold.Text = PGold.ToString("N0");				
			}
			if(PCash > 0)
			{
				Btn_PurchaseCash.SetActive(true);
				Lbl_PricePurchaseCash.Text = PCash.ToString("N0");				
			}
		}


		// Saved after the branches so the click handlers charge the same prices the labels showed.
		PriceOfGold.set(PGold);
		PriceOfCash.set(PCash);

		AbilityData.GetFingerAbilities(SelectedType, Level, ref Damage, ref AttackSpeed, ref CriticalRate);
		PS_Image.PlayAnim(SelectedType);
		Lbl_Name.Text = Mng_Text.GetFingerName(SelectedType);
		Lbl_Level.Text = String.Format(Localization.instance.Get("UpgradeLevel"), Level);
		// Ability values are fractions shown as percentages, e.g. 0.125 becomes 12.50.
		Lbl_Abilities.Text = String.Format(Localization.instance.Get("FingerAbilities"), (Damage*100).ToString("N2"), (AttackSpeed*100).ToString("N2"), (CriticalRate*100).ToString("N2"));
		
		scrollList.PositionItems();
	}

	void Click_BtnPurchaseGold()
	{
		if(!IsPurchasable())
		{
			return;
		}
		
		purchaseType = PurchaseType.Gold;
		
		// When gold is short no box opens; the box is given the name Purchase and the type to pass
		// back.
		if(Mng_MainUI.instance.IsEnoughGold(PriceOfGold.get()))
		{
			Mng_MessageBox.instance.CreateMessageBox_ConsumeMoney(PriceOfGold.get(), 0, 
				Localization.instance.Get("QPurchase"), this.gameObject, "Purchase", SelectedType);
		}
	}

	void Click_BtnPurchaseCash()
	{
		if(!IsPurchasable())
		{
			return;
		}
		
		purchaseType = PurchaseType.Cash;
		
		if(Mng_MainUI.instance.IsEnoughCash(PriceOfCash.get()))
		{
			Mng_MessageBox.instance.CreateMessageBox_ConsumeMoney(0, PriceOfCash.get(), 
				Localization.instance.Get("QPurchase"), this.gameObject, "Purchase", SelectedType);
		}
	}	
	
	bool IsPurchasable()
	{
		if(SelectedType > VC_Function.GetMaxTypeFinger())
		{
			FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
			return false;
		}

		if(SelectedIndex >= 0)
		{
			Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("MSGAlreadyPurchased"));
			return false;
		}
		
		return true;
	}
	
	void Purchase(int Type)
	{
		switch(purchaseType)
		{
		case PurchaseType.Gold:
			// Zeroes the currency not chosen so GameData.PurchaseFinger receives only one nonzero
			// price.
			PriceOfCash.set(0);
			FrequentFunction.PlayOneShotAudio("Audio/Etc/Gold");
			break;
		case PurchaseType.Cash:
			PriceOfGold.set(0);
			FrequentFunction.PlayOneShotAudio("Audio/Etc/Cash");
			break;
		}

		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("Type", Type.ToString());
		parameters.Add("By", purchaseType.ToString());
		Manager_Flurry.Instance.LogEvent("Func_FingerPurchase", parameters);
			
		GameData.PurchaseFinger(Type, PriceOfGold.get(), PriceOfCash.get());
		GameData.SelectedFingerType = Type;
		Mng_MainUI.instance.Renew_Wallet(false);
		RenewAll();
    	GameServerManager.Instance.ReportWallet();
	}	
	
	void Click_BtnUpgrade()
	{
		if(SelectedType > VC_Function.GetMaxTypeFinger())
		{
			FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
			return;
		}

		if(SelectedIndex < 0)
		{
			Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("MSGNotPurchased"));
			return;
		}

		if(GameData.fingers[SelectedIndex].Level.get() >= 10)
		{
			Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("MSGMaxLevel"));
			return;
		}
		
		bool IsEnough=false;

		if(PriceOfGold.get() > 0)
		{
			if(Mng_MainUI.instance.IsEnoughGold(PriceOfGold.get()))
			{
				IsEnough = true;
			}
			else
			{
				 IsEnough = false;
			}
		}	

		if(PriceOfCash.get() > 0)
		{
			if(Mng_MainUI.instance.IsEnoughCash(PriceOfCash.get()))
			{
				IsEnough = true;
			}
			else
			{
				IsEnough = false;
			}
		}		
		
		if(IsEnough)
		{
			// The prompt shows the success chance for the current level as a percentage.
			string Mess = String.Format(Localization.instance.Get("QUpgrade"), (EtcData.GetRateOfUpgrade(GameData.fingers[SelectedIndex].Level.get()) * 100) );
			Mng_MessageBox.instance.CreateMessageBox_ConsumeMoney(PriceOfGold.get(), PriceOfCash.get(), Mess, this.gameObject, "Upgrade", SelectedType);			
		}
	}
	
	void Upgrade(int Type)
	{
		// Check Success/Fail
		float rate = EtcData.GetRateOfUpgrade(GameData.fingers[SelectedIndex].Level.get());
		int upgradeVal=0;
		string mess = "MSGFailUpgrade";

		// Success when the roll is at or below the rate: with a rate of 0.3, about 30 percent of
		// attempts succeed.
		if (UnityEngine.Random.Range(0f,1f) <= rate)
		{
			upgradeVal = 1;
			mess = "MSGSuccessUpgrade";
			FrequentFunction.PlayOneShotAudio("Audio/Etc/UpgradeSuccess");
		}
		else
		{
			FrequentFunction.PlayOneShotAudio("Audio/Etc/UpgradeFail");
		}
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("Type", Type.ToString());
		// Logged before UpgradeFinger runs, so the event carries the level the attempt started
		// from.
		parameters.Add("Level", GameData.fingers[SelectedIndex].Level.ToString());
		Manager_Flurry.Instance.LogEvent("Func_FingerUpgrade", parameters);
		
		Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get(mess));
		// The prices are passed on both outcomes; upgradeVal is 1 on success and 0 on failure.
		GameData.UpgradeFinger(Type, upgradeVal, PriceOfGold.get(), PriceOfCash.get());
		Mng_MainUI.instance.Renew_Wallet(false);
		RenewAll();
	}
	
	void Click_BtnExplanation()
	{
		Mng_MessageBox.instance.CreateMessageBox_Explanation(Localization.instance.Get(Mng_Text.CombineString("FingerExplanation", SelectedType.ToString())));	
	}
	
	void Click_BtnRelease()
	{
		// -1 marks no finger selected; the next Show clamps it back to the first type.
		GameData.SelectedFingerType = -1;
		Mng_MainUI.instance.MngMainMenu.RenewCharacter();
		Mng_Popup.instance.HidePopup();
	}
}
