/*
 * A cash-top-up popup with four tabs chosen by radio buttons: 0 pays with a point balance, 1 goes
 * through store billing, 2 opens free ad offerwalls, 3 shows a separate panel. Init registers
 * SlotValueChangedDelegate on every tab button and then turns on the requested tab. RenewSlots is
 * the common refresh: it stores SelectedItemType, explains the tab, shows one panel and fills the
 * six slots. GetPrice, PurchaseItem and the focus-return point query all read SelectedItemType
 * later, so it must match the visible panel. Each slot button passes its index 0–5 to
 * PurchaseItem, which routes by tab.
 */
using UnityEngine;
using System;

public class Popup_WalletCash : MonoBehaviour {
	public GameObject	GO_ItemPurchase;
	public GameObject	GO_ItemFree;
	public GameObject	GO_ItemEtc;
	public WalletSlotCash[]	WalletSlots;
	public UIRadioBtn[] RBtn_Item;
	public SpriteText[]	Lbl_Event;
	public SpriteText	Lbl_Explnation;

	/// <summary>
	/// Active tab index, 0–3; set only by RenewSlots.
	/// </summary>
	private int SelectedItemType = 0;
	/// <summary>
	/// Slot last clicked; PurchaseItem sets it before the purchase helpers read it.
	/// </summary>
	private int SelectedItemIndex = 0;

	public void	Init(int ItemType)
	{
		// Players below level 1 lose tabs 0 and 3, but the caller's ItemType is still applied even
		// if it names a hidden tab.
		if (GameData.user.GetLevel() < 1)
		{
			RBtn_Item[0].gameObject.SetActive(false);
			RBtn_Item[3].gameObject.SetActive(false);
		}

		Manager_PayLetter.instance.ResetPoint();

		for (int i = 0; i < RBtn_Item.Length; ++i)
			RBtn_Item[i].AddValueChangedDelegate(SlotValueChangedDelegate);

		RBtn_Item[ItemType].Value = true;
	}

	/// <summary>
	/// Unity calls this on focus changes; on regaining focus while the free tab is open, points are
	/// re-queried with the time limit ignored.
	/// </summary>
	void OnApplicationFocus(bool focusStatus)
	{
		if (focusStatus)
		{
			if (SelectedItemType == 2)
				QueryPoints(true);
		}
	}

	/// <summary>
	/// The sender is matched to a tab by GameObject name, so tab names must be unique; the button
	/// turning off is ignored and only the one turning on refreshes.
	/// </summary>
	private void	SlotValueChangedDelegate(IUIObject obj)
	{
		for (int i = 0; i < RBtn_Item.Length;  ++i)
			if (obj.name == RBtn_Item[i].name)
			{
				if (RBtn_Item[i].Value == true)
					RenewSlots(i);
				break;
			}
	}

	public void	RenewSlots(int ItemType)
	{
		FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOn");
		SelectedItemType	= ItemType;

		// RenewExplanation
		string	Explanation = string.Empty;
		switch(SelectedItemType)
		{
		case 0:
			// The point tab's text ends with the current point balance.
			Explanation = Mng_Text.CombineString(Localization.instance.Get("Ex_Cash_Token"), Manager_PayLetter.instance.Point.get().ToString());
			break;

		case 1:
			Explanation = Localization.instance.Get("Ex_Cash_GooglePlay");
			break;

		case 2:
			Explanation = Localization.instance.Get("AdvertisementExplanation");
			break;
		}
		Lbl_Explnation.Text = Explanation;

		// All panels are hidden first so that at most one is shown afterwards.
		GO_ItemPurchase.SetActive(false);
		GO_ItemFree.SetActive(false);
		GO_ItemEtc.SetActive(false);

		switch(SelectedItemType)
		{
		case 0:
		case 1:
			GO_ItemPurchase.SetActive(true);
			RenewExplanation();

			for (int i = 0; i < Lbl_Event.Length; ++i)
				Lbl_Event[i].gameObject.SetActive(false);

			// A positive discount shows bonus amounts, e.g. quantity 100 with discount 0.3 gives
			// CeilToInt(30) and the label shows "30".
			if (GameData.game.discount > 0.0f)
			{
				for (int i = 0; i < Lbl_Event.Length; ++i)
				{
					Lbl_Event[i].gameObject.SetActive(true);
					Lbl_Event[i].Text = string.Format(Localization.instance.Get("EventCash"), Mathf.CeilToInt(GameData.GetQuantityCash(i) * GameData.game.discount).ToString("N0"));
				}
			}

			for (int i = 0; i < WalletSlots.Length; ++i)
			{
				string	Quantity = string.Empty;
				string	Price = string.Empty;

				Quantity = Mng_Text.CombineString("x", GameData.GetQuantityCash(i).ToString("N0"));
				// Price starts empty, so this yields just the number with group separators, e.g.
				// 1100 becomes "1,100" in an English culture.
				Price = Mng_Text.CombineString(Price, GetPrice(i).ToString("N0"));

				string	key = string.Empty;
				switch(SelectedItemType)
				{
				case 0:
					key	= "Token";
					break;
				case 1:
					key	= "Won";
					break;
				}

                // The localized text is a format template for the price; if it is not a valid
                // template the exception is swallowed and the bare number stays.
                try
                {
                    Price = string.Format(Localization.instance.Get(key), Price);
                }
                catch { }

				WalletSlots[i].Renew(Quantity, Price);
			}

			// On the point tab a logged-in player's balance is also requested.
			if (SelectedItemType == 0)
			{
				if (Manager_Account.Instance.IsLogIn() == true)
					Manager_PayLetter.instance.GetBalance(Manager_Account.Instance.UserID);
			}

			break;

		case 2:
			GO_ItemFree.SetActive(true);

			QueryPoints(false);
			break;

		case 3:
			GO_ItemEtc.SetActive(true);
			break;
		}
	}

	public void	RenewExplanation()
	{
		string	Explanation = string.Empty;
		switch(SelectedItemType)
		{
		case 0:
			Explanation = Mng_Text.CombineString(Localization.instance.Get("Ex_Cash_Token"), Manager_PayLetter.instance.Point.get().ToString());
			break;

		case 1:
			Explanation = Localization.instance.Get("Ex_Cash_GooglePlay");
			break;

		case 2:
			Explanation = Localization.instance.Get("AdvertisementExplanation");
			break;

		case 3:
			Explanation = Localization.instance.Get(string.Empty);
			break;
		}
		Lbl_Explnation.Text = Explanation;
	}

	/// <summary>
	/// Runs only when the Android manager exists; it asks three point sources, and any exception is
	/// swallowed so switching tabs still completes.
	/// </summary>
	void QueryPoints(bool IgnoreTimeLimit)
	{
        try
        {
            if (Manager_Android.instance != null)
            {
                Manager_TapJoy.instance.QueryPoint();

                Manager_Supersonic.instance.QueryPoint();

                Manager_AdPoints.Instance.GetPoints(Manager_Android.instance.AdID, IgnoreTimeLimit);
            }
        }
        catch { }
	}

	/// <summary>
	/// The six slot handlers map buttons to indexes 0–5, the same range GetPrice and the type table
	/// below handle.
	/// </summary>
	private void	Click_Slot0()
	{
		PurchaseItem(0);
	}

	private void	Click_Slot1()
	{
		PurchaseItem(1);
	}

	private void	Click_Slot2()
	{
		PurchaseItem(2);
	}

	private void	Click_Slot3()
	{
		PurchaseItem(3);
	}

	private void	Click_Slot4()
	{
		PurchaseItem(4);
	}

	private void	Click_Slot5()
	{
		PurchaseItem(5);
	}

	private void	PurchaseItem(int SlotIndex)
	{
		FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOn");

		SelectedItemIndex	= SlotIndex;
		switch(SelectedItemType)
		{
		case 0:
			PurchaseCashByPayLetter(GetPrice(SlotIndex), GameData.GetQuantityCash(SlotIndex));
			break;

		case 1:
			PurchaseCashByGoogle();
			break;

		case 2:
			break;
		}
	}

	/// <summary>
	/// Checks run in order: login, cheat-process detection, then balance against Price. Without a
	/// login, an OK/Cancel box calls ShowPopupLogin on the account object.
	/// </summary>
	private void	PurchaseCashByPayLetter(int Price, int Quantity)
	{
		if (Manager_Account.Instance.IsLogIn() == false)
		{
			Mng_MessageBox.instance.CreateMessageBox_OKCancel(Localization.instance.Get("YouHaveToLogin"), Manager_Account.Instance.gameObject, "ShowPopupLogin");
			return;
		}

        if (AManager.instance.DetectCheatProcess() == false)
        {
            if (SelectedItemIndex >= 0)
            {
                // Example: balance 500 against slot 1 (price 550) fails, and the box offers
                // Click_BtnPurchasePoint instead.
                if (Manager_PayLetter.instance.Point.get() >= Price)
                {
                    string type = string.Empty;
                    string price = string.Empty;
                    // The price strings here repeat the tab-0 prices in GetPrice.
                    switch (SelectedItemIndex)
                    {
                        case 0: type = "1140"; price = "220"; break;
                        case 1: type = "1141"; price = "550"; break;
                        case 2: type = "1142"; price = "1100"; break;
                        case 3: type = "1143"; price = "2970"; break;
                        case 4: type = "1144"; price = "4950"; break;
                        case 5: type = "1145"; price = "9900"; break;
                    }
                    Manager_PayLetter.instance.ItemPurchase(Manager_Account.Instance.UserID, type, price, SelectedItemIndex);
                }
                else
                {
                    FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
                    Mng_MessageBox.instance.CreateMessageBox_OKCancel(Localization.instance.Get("NotEnoughPoints"), this.gameObject, "Click_BtnPurchasePoint");
                }
            }
        }
	}

	private void	Click_BtnPurchasePoint()
	{
		FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOn");

		Application.OpenURL("http://wallet.paysite.example/FillUpMobile/FillUpMobileMain.aspx");
	}

	private void	PurchaseCashByGoogle()
	{
		Manager_Billing.instance.Purchase(SelectedItemIndex);
	}

	/// <summary>
	/// Refreshes the main wallet display only when the main UI exists, then plays the spend sound.
	/// </summary>
	private void RenewWallet()
	{
		if (Mng_MainUI.instance != null)
			Mng_MainUI.instance.Renew_Wallet(false);
		FrequentFunction.PlayOneShotAudio("Audio/UI/ConsumeCash");
	}

	/// <summary>
	/// Tab-1 prices are exactly 100 times the tab-0 prices, e.g. slot 2 gives 1100 or 110000; any
	/// other tab or a slot outside 0–5 gives 0.
	/// </summary>
	private int	GetPrice(int SlotIndex)
	{
		int	Price = 0;

		switch (SelectedItemType)
		{
		case 0:
			switch (SlotIndex)
			{
			case 0:	Price = 220;	break;
			case 1:	Price = 550;	break;
			case 2:	Price = 1100;	break;
			case 3:	Price = 2970;	break;
			case 4:	Price = 4950;	break;
			case 5:	Price = 9900;	break;
			default: break;
			}
			break;

		case 1:
			switch (SlotIndex)
			{
			case 0:	Price = 22000;	break;
			case 1:	Price = 55000;	break;
			case 2:	Price = 110000;	break;
			case 3:	Price = 297000;	break;
			case 4:	Price = 495000;	break;
			case 5:	Price = 990000;	break;
			default: break;
			}
			break;
		}

		return (Price);
	}

	private void	Click_BtnFreeCash0()
	{
		FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOn");

		Manager_TapJoy.instance.ShowAdList();
	}

	private void	Click_BtnFreeCash1()
	{
		FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOn");

		Manager_Supersonic.instance.ShowAdList();
	}

	private void	Click_BtnFreeCash2()
	{
		FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOn");

		string AdID = Manager_Android.instance.AdID;
		// The offerwall opens only when the device's ad ID is known.
		if (string.IsNullOrEmpty(AdID) == false)
		{
			const int apId = 431;
			Manager_Android.instance.AppDriver_ShowOfferWall(apId, AdID);
		}
	}

	private void	Click_BtnFreeCash3()
	{
	}

	/// <summary>
	/// Coupons need a social login and a 300-second gap since the time saved under
	/// "CheckCouponTime", measured against server time. A missing or unparsable value falls back to
	/// a past date, and a negative gap also opens the coupon box. Example: 120 seconds elapsed
	/// shows a wait of 180.
	/// </summary>
	private void	Click_BtnCoupon()
	{
		if (Manager_Facebook.instance.IsLogIn() == false)
		{
			Mng_MessageBox.instance.CreateMessageBox_OKCancel(Localization.instance.Get("needtologinforcoupon"), Mng_MainUI.instance.gameObject, "LoginFacebook");
			FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
			return;
		}

		FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOn");

		DateTime	time = new DateTime();

		try
		{
			time = DateTime.ParseExact(PlayerPrefs.GetString("CheckCouponTime", string.Empty), "yyyyMMddHHmmss", null);
		}

		catch
		{
			time = DateTime.ParseExact("20000101010101", "yyyyMMddHHmmss", null);
		}

		TimeSpan diff = GameServerManager.Instance.GetCurrentServerTime() - time;
		if (diff.TotalSeconds > 300 || diff.TotalSeconds < 0)
			Instantiate(Resources.Load("MessageBox/MessageBox_Coupon"), Vector3.zero, Quaternion.identity);
		else
			Mng_MessageBox.instance.CreateMessageBox_OK(string.Format(Localization.instance.Get("TimeLimit"), ((int)(300 - diff.TotalSeconds)).ToString()));
	}

	private void	Click_BtnClose()
	{
		Destroy(gameObject);
	}

	/// <summary>
	/// A login is required before the external charge page opens.
	/// </summary>
	private void	Click_BtncalroVel()
	{
		if (Manager_Account.Instance.IsLogIn() == false)
		{
			Mng_MessageBox.instance.CreateMessageBox_OKCancel(Localization.instance.Get("YouHaveToLogin"), Manager_Account.Instance.gameObject, "ShowPopupLogin");
			return;
		}

		FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOn");
		EtcPlugInManager.instance.OpenUrl("http://paysite.example/login.php?RetUrl=http%3a%2f%2fwallet.paysite.example%2ffillupmobile%2ffillupmobilemain.aspx&flag=3");
	}
}
