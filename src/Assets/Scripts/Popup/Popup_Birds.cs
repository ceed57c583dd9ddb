/*
 * Drives a bird shop popup laid out like the animal one: a scroll list filled once, one selected
 * entry, and a detail panel. The panel shows Release for an owned bird and purchase buttons
 * otherwise. A bird is bought either with cash, through a confirmation box whose callback is
 * Purchase, or with an invite-friend count. The invite path calls Purchase directly after a
 * Facebook login check. purchaseType and the SInt prices set by RenewAll carry the choice from the
 * button handlers into Purchase.
 */
using System.Collections.Generic;
using UnityEngine;

public class Popup_Birds : PopupParent
{
    public GameObject[] items;
    public UIScrollList scrollList;
    public PackedSprite PS_Image;
	public SpriteText Lbl_Name;
	public SpriteText Lbl_Abilities;
    public GameObject Btn_PurchaseInviteFriend;
	public SpriteText Lbl_PricePurchaseInviteFriend;
	public GameObject Btn_PurchaseCash;
	public SpriteText Lbl_PricePurchaseCash;
	public GameObject Btn_Release;
	public PackedSprite PS_MarkSelected;

	private int SelectedType;
	private int SelectedIndex;
	private PurchaseType purchaseType;
	/// <summary>
	/// Number of invited friends the selected bird requires, held as an SInt like the cash price.
	/// It is zero for owned birds.
	/// </summary>
	protected SInt PriceOfInviteFriend = new SInt();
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

	private void Init() //처음 스크롤리스트에 아이템을 담는 부분
	{
		if (scrollList.Count <= 0)
        {
	        for (int i = 0; i < items.Length; i++)
	        {
	            if (items[i] != null)
				{
					// Entries above the highest bird type from VC_Function are destroyed rather
					// than listed.
					if (i <= VC_Function.GetMaxTypeBird())
					{
						UIListItemContainer TmpListItem = items[i].GetComponent<UIListItemContainer>();
		                if (TmpListItem != null)
						{
							scrollList.AddItem(TmpListItem); //스크롤리스트에 아이템으로 추가
						}
					}
					else
					{
						Destroy(items[i].gameObject);
					}
	            }
	        }
        }

        scrollList.repositionOnEnable = false;

        for (int i = 0; i < scrollList.Count; i++)
        {
            UIListItemContainer TmpListItem = scrollList.GetItem(i).gameObject.GetComponent<UIListItemContainer>();
            // Detaches the marker from every entry and stores each list position in Data, which
            // Click_ScrollListItem reads back as the type.
            TmpListItem.RemoveChild(PS_MarkSelected.gameObject);
            TmpListItem.Data = i;
        }

        scrollList.ScrollListTo(0f);
		SelectedType = GameData.SelectedBirdType;
        if (SelectedType < 0)
        {
            SelectedType = 0;
        }

        // Clamps the stored selection into the list range. A value of -1 becomes 0, and a value
        // past the end becomes the last entry.
        if(SelectedType >= scrollList.Count)
        {
            SelectedType = scrollList.Count - 1;
        }
	}

	private void Click_ScrollListItem()
	{
		// The clicked control sits under its list item, so the container is taken from its parent.
		UIListItemContainer TmpListItem = scrollList.LastClickedControl.transform.parent.GetComponent<UIListItemContainer>();
		SelectedType = (int)TmpListItem.Data;
		RenewAll();
	}

	private void RenewAll()
	{
		if(SelectedType < 0)
		{
			Mng_Popup.instance.HidePopup();
			return;
		}

		SelectedIndex = GameData.GetBirdIndex(SelectedType);
		
		UIListItemContainer TmpListItem = scrollList.GetItem(SelectedType).gameObject.GetComponent<UIListItemContainer>();
		TmpListItem.MakeChild(PS_MarkSelected.gameObject);
		PS_MarkSelected.transform.localPosition = new Vector3(0f, 0f, -5f);
		// Clearing first leaves both stored prices at zero when the bird is already owned.
		PriceOfInviteFriend.set(0);
		PriceOfCash.set(0);
		int TmpPriceOfInviteFriend = 0, TmpPriceOfCash = 0;
		
		Btn_PurchaseInviteFriend.SetActive(false);
		Btn_PurchaseCash.SetActive(false);
		Btn_Release.SetActive(false);
		
		if (SelectedIndex >= 0)
		{
			Btn_Release.SetActive(true);
			GameData.SelectedBirdType = SelectedType;
			Mng_MainUI.instance.MngMainMenu.RenewBird();
		}
		else
		{
			PriceData.GetPriceOfPurchaseBird(SelectedType, ref TmpPriceOfInviteFriend, ref TmpPriceOfCash);

			// The invite option also depends on the global reward switch. With the switch off, the
			// button stays hidden even when a count is set.
			if(GameSetting.instance.OnInviteFriendReward && TmpPriceOfInviteFriend > 0)
			{
				Btn_PurchaseInviteFriend.SetActive(true);
				// The count is inserted into a localized template with thousands grouping, so 1000
				// shows as 1,000 in an English culture.
				Lbl_PricePurchaseInviteFriend.Text = string.Format(Localization.instance.Get("ValueInviteFriend"), TmpPriceOfInviteFriend.ToString("N0"));
			}

			if(TmpPriceOfCash > 0)
			{
				Btn_PurchaseCash.SetActive(true);
				Lbl_PricePurchaseCash.Text = TmpPriceOfCash.ToString("N0");
			}
		}

		PriceOfInviteFriend.set(TmpPriceOfInviteFriend);
		PriceOfCash.set(TmpPriceOfCash);

		if(SelectedType < PS_Image.animations.Length)
		{
			PS_Image.PlayAnim(SelectedType);
		}

		Lbl_Name.Text = Mng_Text.GetBirdName(SelectedType);

		float leagueBonusRate = 0f;
        AbilityData.GetBirdAbilities(SelectedType, ref leagueBonusRate);

        // The single rate is a fraction shown as a percentage, so 0.05 prints as 5.00.
        Lbl_Abilities.Text = string.Format(Localization.instance.Get("BirdAbility"), (leagueBonusRate * 100f).ToString("N2"));
		// The voice folder is the type number itself, and clip 0 is always played.
		FrequentFunction.PlayOneShotAudio ("Audio/Voice/Birds/" + SelectedType + "/0");

		scrollList.PositionItems();
	}

	private void Click_BtnPurchaseInviteFriend()
	{
		if(!IsPurchasable()) return;
		// The reward switch is checked here as well, so this path does nothing while the switch is
		// off.
		if(!GameSetting.instance.OnInviteFriendReward) return;

		// Without a Facebook login, the box offers a login through Mng_MainUI's LoginFacebook and
		// the purchase stops.
		if (!Manager_Facebook.instance.IsLogIn())
		{
			Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("NeedToFBLogin2"), Mng_MainUI.instance.gameObject, "LoginFacebook");
			return;
		}

		// Compares the user's invite count with the required count. No confirmation box is shown
		// here: Purchase runs at once with purchaseType Etc.
		if (GameData.user.InviteFriend >= PriceOfInviteFriend.get())
		{            
            purchaseType = PurchaseType.Etc;
            Purchase(SelectedType);
		}
		else
		{
			FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
            Mng_MessageBox.instance.CreateMessageBox_NotEnoughInviteFriend(PriceOfInviteFriend.get());
		}
	}

	private void Click_BtnPurchaseCash()
	{
		if(!IsPurchasable()) return;

		purchaseType = PurchaseType.Cash;

		if(Mng_MainUI.instance.IsEnoughCash(PriceOfCash.get()))
		{
			Mng_MessageBox.instance.CreateMessageBox_ConsumeMoney(0, PriceOfCash.get(), Localization.instance.Get("QPurchase"), this.gameObject, "Purchase", SelectedType);
		}
	}

	/// <summary>
	/// Birds have no order requirement; only the type range and ownership are checked.
	/// </summary>
	private bool IsPurchasable()
	{
		if(SelectedType > VC_Function.GetMaxTypeBird())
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

	/// <summary>
	/// An Etc purchase zeroes the cash price, so PurchaseBird receives 0 gold and 0 cash. A cash
	/// purchase passes the cash price RenewAll stored, and the Cash sound plays for both.
	/// </summary>
	private void Purchase(int Type)
	{
		switch(purchaseType)
		{
			case PurchaseType.Etc:
				PriceOfCash.set(0);
				break;
			case PurchaseType.Cash:
				break;
		}
		
		FrequentFunction.PlayOneShotAudio ("Audio/Etc/Cash");

		Dictionary<string, string> TmpMapFlurry = new Dictionary<string, string>();
		TmpMapFlurry.Add("Type", Type.ToString());
		TmpMapFlurry.Add("By", purchaseType.ToString());
		Manager_Flurry.Instance.LogEvent("Func_BirdPurchase", TmpMapFlurry);

		GameData.PurchaseBird(Type, 0, PriceOfCash.get());
		GameData.SelectedBirdType = Type;
		Mng_MainUI.instance.Renew_Wallet(false);
		// RenewAll now finds the bird owned, shows Release and saves the selection to GameData.
		RenewAll();
		GameServerManager.Instance.ReportWallet();
	}

	private void Click_BtnExplanation()
	{
		Mng_MessageBox.instance.CreateMessageBox_Explanation(Localization.instance.Get(Mng_Text.CombineString("BirdExplanation", SelectedType.ToString())));
	}

	private void Click_BtnRelease()
	{
		// -1 marks that no bird is selected, and the next Init maps it back to entry 0.
		GameData.SelectedBirdType = -1;
		Mng_MainUI.instance.MngMainMenu.RenewBird();
		Mng_Popup.instance.HidePopup();
	}
}
