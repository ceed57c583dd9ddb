/*
 * Runs the wallet shop popup, which has four tabs. Tabs 0 to 2 list six slots each (gold, cash and
 * coin per the code's comments), and tab 3 shows free-reward buttons. Awake connects the radio
 * buttons to SlotValueChangedDelegate, which calls RenewSlots to fill the labels from the GetPrice
 * and GetQuantity tables. A slot click goes through PurchaseItem to the purchase routine for
 * SelectedItemType. On ServerType.Indonesia, tabs 1 and 3 are hidden, and cash requests open a
 * separate Popup_WalletCash prefab instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Popup_Wallet : PopupParent
{
	public UIRadioBtn[] RBtn_Item;
	public GameObject GO_ItemPurchase;
	public WalletSlot[] WalletSlots;
	public GameObject GO_ItemFree;
	public GameObject Btn_BillingIndonesia;
	public SpriteText[] Lbl_Event;
	public SpriteText Lbl_Explnation;
	public GameObject GO_ShareLinkBonus;

	/// <summary>
	/// Index of the active tab. GetPrice, GetQuantity and PurchaseItem all switch on it, so it must
	/// be set by RenewSlots before any slot is clicked.
	/// </summary>
	private int SelectedItemType;
	/// <summary>
	/// Slot last clicked. It is used as the billing product index and as the analytics event value.
	/// </summary>
	private int SelectedItemIndex;

	private void Awake()
	{
		for(int i = 0; i < RBtn_Item.Length; i++)
		{
			RBtn_Item[i].AddValueChangedDelegate(SlotValueChangedDelegate);
		}
		// Fills the gold tab at startup so the slots have content before any Renew call.
		RenewSlots(0);
	}

	void OnApplicationFocus( bool focusStatus )
	{
    }

	protected override void Show()
	{
	}

	protected override void Hide()
	{
	}

	protected override void Renew(int ItemType)
	{
		// Tabs 1 and 3 are turned back on first so that a non-Indonesia server always shows them,
		// even if an earlier call hid them.
		RBtn_Item[1].gameObject.SetActive(true);
		RBtn_Item[3].gameObject.SetActive(true);
		if(Btn_BillingIndonesia != null)
		{
			Btn_BillingIndonesia.SetActive(false);
		}
		if(AManager.instance.serverType == ServerType.Indonesia)
		{
			RBtn_Item[1].gameObject.SetActive(false);
			RBtn_Item[3].gameObject.SetActive(false);
			if(Btn_BillingIndonesia != null)
			{
				Btn_BillingIndonesia.SetActive(true);
			}

			switch(ItemType)
			{
			// A request for the cash tab is redirected to tab 0, and the separate cash popup
			// opens. Its type is 0 for players of level 1 or more and 1 otherwise.
			case 1:
				ItemType = 0;
				int ValueOfMoney = 0;
				if(GameData.user.GetLevel() >= 1)
				{
					ValueOfMoney = 0;
				}
				else
				{
					ValueOfMoney = 1;
				}
				ShowCashPopup(ValueOfMoney);
				break;
			case 3:
				ItemType = 0;
				ShowCashPopup(2);
				break;
			}
		}
		// ItemType must be a valid RBtn_Item index here. On Indonesia, requests for 1 and 3 have
		// already been rewritten to 0.
		RBtn_Item[ItemType].Value = true;
	}

	private void SlotValueChangedDelegate(IUIObject obj)
	{
		for(int i = 0; i < RBtn_Item.Length; i++)
		{
			if(obj.name == RBtn_Item[i].name)
			{
				// Acts only when the matching button is now on, so a button that was just turned
				// off does not trigger a redraw.
				if(RBtn_Item[i].Value)
				{
					RenewSlots(i);
				}
				break;
			}
		}
	}

	private void RenewSlots(int ItemType)
	{
		SelectedItemType = ItemType;

		string explanationKey = string.Empty;
		switch(SelectedItemType)
		{
		case 0:
			explanationKey = "GoldExplanation";
			break;
		case 1:
			explanationKey = "CashExplanation";
			break;
		case 2:
			explanationKey = "CoinExplanation";
			break;
		case 3:
			explanationKey = "AdvertisementExplanation";
			break;
		}
		Lbl_Explnation.Text = Localization.instance.Get(explanationKey);

		// Only tabs 0 to 2 fill the purchase grid; tab 3 switches to the free-reward panel.
		if (SelectedItemType < 3)
		{
			for (int i = 0; i < Lbl_Event.Length; i++ )
			{
				// All event labels are hidden first, so they stay visible only on the cash tab
				// while a discount is active.
				Lbl_Event[i].gameObject.SetActive(false);
			}

			if (SelectedItemType == 1 && GameData.game.discount > 0.0f)
			{
				for (int i = 0; i < Lbl_Event.Length; i++)
				{
					Lbl_Event[i].gameObject.SetActive(true);

					// The bonus is the slot quantity times the discount, rounded up. For example,
					// a quantity of 100 with a discount of 0.15 gives 15.
					int discountValue = Mathf.CeilToInt(GetQuantity(i) * GameData.game.discount);
					Lbl_Event[i].Text = string.Format(Localization.instance.Get("EventCash"), discountValue.ToString("N0"));
				}
			}
			
			GO_ItemFree.SetActive(false);
			GO_ItemPurchase.SetActive(true);
			
			for (int i = 0; i < WalletSlots.Length; i++)
			{
				string Quantity = string.Empty;
				string Price = string.Empty;
				
				// For example, gold slot 2 shows "x132,000" as its quantity and "x110" as its
				// price.
				Quantity = "x" + GetQuantity(i).ToString("N0");
				
				if (SelectedItemType != 1)
				{
					Price = "x";
				}
				// Cash prices have no "x" prefix and instead get the localized "Won" suffix after
				// the number.
				Price += GetPrice(i).ToString("N0");
				
				if (SelectedItemType == 1)
				{
					Price += Localization.instance.Get("Won");
				}
				
				WalletSlots[i].Renew(ItemType, Quantity, Price);
			}
		}
		else
		{
			// The free panel is toggled only when it is inactive in the hierarchy.
			if (!GO_ItemFree.activeInHierarchy)
			{
				GO_ItemFree.SetActive(true);
				GO_ItemPurchase.SetActive(false);
			}
		}
	}

	private void QueryPoints()
	{
		try
		{
			if (Manager_Android.instance != null)
			{
			}
		}
		catch
		{

		}
	}
	
	#region Buttons
	private void Click_Slot0()
	{
		PurchaseItem(0);
	}
	
	private void Click_Slot1()
	{
		PurchaseItem(1);
	}
	
	private void Click_Slot2()
	{
		PurchaseItem(2);
	}
	
	private void Click_Slot3()
	{
		PurchaseItem(3);
	}
	
	private void Click_Slot4()
	{
		PurchaseItem(4);
	}
	
	private void Click_Slot5()
	{
		PurchaseItem(5);
	}

	private void PurchaseItem(int SlotIndex)
	{
		SelectedItemIndex = SlotIndex;
		
		// Only tabs 0 to 2 do anything here, so a slot click on tab 3 is ignored.
		switch (SelectedItemType)
		{
		case 0: // GOLD
			// Price and quantity are read from the tables for the tab that is active right now.
			PurchaseGold(GetPrice(SlotIndex), GetQuantity(SlotIndex));
			break;
		case 1: // CASH ... PURCHASE
			// Cash is bought through Manager_Billing with the slot index only; no price or
			// quantity is passed from here.
			PurchaseCash();
			break;
		case 2: // COIN
			PurchaseCoin(GetPrice(SlotIndex), GetQuantity(SlotIndex));
			break;
		}
	}

	private void PurchaseGold(int Price, int Quantity)
	{
		// Gold is paid for in cash. If IsEnoughCash returns false, nothing is bought or reported
		// from here.
		if (Mng_MainUI.instance.IsEnoughCash(Price))
		{
			GameData.PurchaseGold(Quantity, Price);
			FrequentFunction.PlayOneShotAudio("Audio/Etc/Gold");
			// The wallet display is refreshed before the purchase is logged and reported to the
			// game server.
			RenewWallet();

			// flurry
			Dictionary<string, string> tmpdic = new Dictionary<string, string>();
			tmpdic.Add("Type", SelectedItemIndex.ToString());
			Manager_Flurry.Instance.LogEvent("Func_PurchaseGold", tmpdic);

			GameServerManager.Instance.ReportWallet();
		}
	}

	private void PurchaseCash()
	{
		Manager_Billing.instance.Purchase(SelectedItemIndex);
	}

	private void PurchaseCoin(int Price, int Quantity)
	{
		// Coins are also paid for in cash, following the same check, refresh and report order as
		// gold.
		if (Mng_MainUI.instance.IsEnoughCash(Price))
		{
			FrequentFunction.PlayOneShotAudio("Audio/Etc/Cash");
			GameData.PurchaseCoin(Quantity, Price);
			RenewWallet();

			// flurry
			Dictionary<string, string> tmpdic = new Dictionary<string, string>();
			tmpdic.Add("Type", SelectedItemIndex.ToString());
			Manager_Flurry.Instance.LogEvent("Func_PurchaseCoin", tmpdic);

			GameServerManager.Instance.ReportWallet();
		}
	}

	private void RenewWallet()
	{
		if (Mng_MainUI.instance != null)
		{
			Mng_MainUI.instance.Renew_Wallet(false);
		}
		FrequentFunction.PlayOneShotAudio("Audio/UI/ConsumeCash");
	}

	private int GetPrice(int SlotIndex)
	{
		int price = 0;

		// A tab or slot outside the tables returns 0.
		switch (SelectedItemType)
		{
		case 0: // GOLD
			switch (SlotIndex)
			{
			case 0: price = 10; break;
			case 1: price = 50; break;
			case 2: price = 110; break;
			case 3: price = 240; break;
			case 4: price = 480; break;
			case 5: price = 930; break;
			}
			break;
		case 1: // CASH
			switch (SlotIndex)
			{
			case 0: price = 2200; break;
			case 1: price = 5500; break;
			case 2: price = 11000; break;
			case 3: price = 29700; break;
			case 4: price = 49500; break;
			case 5: price = 99000; break;
			}
			break;
		case 2: // COIN
			switch (SlotIndex)
			{
			case 0: price = 5; break;
			case 1: price = 10; break;
			case 2: price = 20; break;
			case 3: price = 50; break;
			case 4: price = 100; break;
			case 5: price = 200; break;
			}
			break;
		}

		return price;
	}

	private int GetQuantity(int SlotIndex)
	{
		int quantity = 0;

		switch (SelectedItemType)
		{
		case 0: // GOLD
			switch (SlotIndex)
			{
			case 0: quantity = 10000; break;
			case 1: quantity = 55000; break;
			case 2: quantity = 132000; break;
			case 3: quantity = 312000; break;
			case 4: quantity = 720000; break;
			case 5: quantity = 1488000; break;
			}
			break;
		case 1: // CASH
			// Cash quantities come from GameData instead of a fixed table, so they can change
			// without changes to this class.
			quantity = GameData.GetQuantityCash(SlotIndex);
			break;
		case 2: // COIN
			switch (SlotIndex)
			{
			case 0: quantity = 5; break;
			case 1: quantity = 11; break;
			case 2: quantity = 24; break;
			case 3: quantity = 65; break;
			case 4: quantity = 150; break;
			case 5: quantity = 320; break;
			}
			break;
		}

		return quantity;
	}

	private void Click_BtnFreeCash0()
	{
		FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOn");
		Manager_TapJoy.instance.ShowAdList();
	}

	private void Click_BtnFreeCash1()
	{
		FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOn");
		Manager_Supersonic.instance.ShowAdList();
	}
	
	private void Click_BtnFreeCash2()
	{
		FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOn");
		
		string Key = Manager_Android.instance.AdID;
		
		// The offer wall opens only when an advertising ID is available; otherwise the click only
		// plays its sound.
		if (!string.IsNullOrEmpty(Key))
		{
			Manager_Android.instance.AppDriver_ShowOfferWall(431, Key);
		}
	}

	private void Click_BtnFreeCash3()
	{
	}

	private void Click_BtnCoupon()
	{
		if (!Manager_Facebook.instance.IsLogIn())
		{
			Mng_MessageBox.instance.CreateMessageBox_OKCancel(Localization.instance.Get("needtologinforcoupon"), Mng_MainUI.instance.gameObject, "LoginFacebook");
			FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
			return;
		}
		
		FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOn");

		DateTime before;
		// If the stored coupon time is missing or cannot be parsed, the code falls back to a fixed
		// early time, so the elapsed time is large and the coupon box opens.
		try { before = DateTime.ParseExact(PlayerPrefs.GetString("CheckCouponTime", string.Empty), "yyyyMMddHHmmss", null); }
		catch { before = DateTime.ParseExact("20000101010101", "yyyyMMddHHmmss", null); }
		TimeSpan elapsed = GameServerManager.Instance.GetCurrentServerTime() - before;
		
		// Coupon entry has a 300-second cooldown. A negative elapsed time, meaning the stored time
		// is ahead of server time, also allows entry.
		if (elapsed.TotalSeconds > 300 || elapsed.TotalSeconds < 0)
		{
			Instantiate(Resources.Load("MessageBox/MessageBox_Coupon"), Vector3.zero, Quaternion.identity);
		}
		else
		{
			// Shows the remaining wait in whole seconds. For example, 120 seconds elapsed gives
			// 180.
			Mng_MessageBox.instance.CreateMessageBox_OK(string.Format(Localization.instance.Get("TimeLimit"), ((int)(300 - elapsed.TotalSeconds)).ToString()));
		}
	}
	
	private void Click_ShareLink()
	{
		string Key = string.Empty;
		
		// A ShareLink count of 0 or less means the share reward has not been given yet, so the
		// reward version of the prompt is shown.
		if (GameData.eventData.ShareLink.get() <= 0)
		{
			Key = "ShareWithFacebook";
		}
		else
		{
			Key = "ShareWithFacebookWithOutReward";
		}
		
		// The confirmation box calls ShareDownLoadURLInFacebook on this gameObject by name.
		Mng_MessageBox.instance.CreateMessageBox_OKCancel(Localization.instance.Get(Key), gameObject, "ShareDownLoadURLInFacebook");
	}
	
	private void ShareDownLoadURLInFacebook()
	{
		if (Manager_Facebook.instance.IsLogIn())
		{
			if (GameData.eventData.ShareLink.get() <= 0)
			{
				// The counter is raised before the gift is added, so the one-cash reward is
				// granted only once while ShareLink stays above zero.
				GameData.eventData.ShareLink.Add(1);
				int value = 1;
				
				string Sender = Localization.instance.Get("Mailbox_Sender_Facebook");
				string Message = string.Format(Localization.instance.Get("Mailbox_Message_ShareLink"), value.ToString());
				
				GameData.AddGift((int)GiftType.Cash, value, Sender, Message, 90, string.Empty, Localization.instance.Get("Reward_FacebookShareLink"));
				FrequentFunction.PlayOneShotAudio("Audio/Etc/Cash");
			}
			
			// The link is shared whether or not a reward was given.
			Manager_Facebook.instance.ShareDownLoadURL();
		}
		else
		{
			Mng_MessageBox.instance.CreateMessageBox_OKCancel(Localization.instance.Get("QLoginFacebook"), gameObject, "Click_BtnLogin");
		}
	}
	private void Click_BtnLogin()
	{
		Mng_MainUI.instance.Click_BtnLogin();
	}

	private void Click_BtnPopupWalletCash()
	{
		// This button acts only on ServerType.Indonesia. It uses the same level rule as the
		// redirect in Renew.
		if (AManager.instance.serverType != ServerType.Indonesia)
		{
			return;
		}
		
		int ValueOfMoney = 0;
		if(GameData.user.GetLevel() >= 1)
		{
			ValueOfMoney = 0;
		}
		else
		{
			ValueOfMoney = 1;
		}
		ShowCashPopup(ValueOfMoney);
	}
	
	private void ShowCashPopup(int ItemType)
	{
		// ShowCashPopup repeats the server check, so callers on other servers get no popup.
		if (AManager.instance.serverType != ServerType.Indonesia)
		{
			return;
		}
		Popup_WalletCash Pop = (Popup_WalletCash)Instantiate(Resources.Load("Prefabs/MainMenu/Popup_WalletCash", typeof(Popup_WalletCash)), Vector3.zero, Quaternion.identity);
		if (Pop != null)
		{
			Pop.Init(ItemType);
		}
	}
	#endregion
}
