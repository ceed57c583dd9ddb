/*
 * Shows the uniform catalogue as a scroll list and lets the player equip an owned uniform or buy
 * one that is not owned. Show runs Init, which fills and prepares the list, and Renew and item
 * clicks run RenewAll, which redraws the detail panel for SelectedType. RenewAll also stores the
 * two prices in PriceOfInviteFriend and PriceOfCash, which the purchase handlers read later.
 * Purchase depends on purchaseType having been set by whichever purchase button led to it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Popup_Uniforms : PopupParent
{
	/// <summary>
	/// Entries copied into scrollList by Init, but only while the list is still empty.
	/// </summary>
	public GameObject[] items;
	/// <summary>
	/// My scroll list
	/// </summary>
	public UIScrollList scrollList;
	/// <summary>
	/// Image
	/// </summary>
	public PackedSprite PS_Image;
	/// <summary>
	/// Name
	/// </summary>
	public SpriteText Lbl_Name;
	/// <summary>
	/// Description of ability
	/// </summary>
	public SpriteText Lbl_Abilities;
	public GameObject Btn_PurchaseInviteFriend;
	public SpriteText Lbl_PricePurchaseInviteFriend;
	public GameObject Btn_PurchaseCash;
	public SpriteText Lbl_PricePurchaseCash;
	public PackedSprite PS_MarkSelected;

	/// <summary>
	/// Position of the shown uniform in scrollList. It is also used as the uniform type for the
	/// price, ability and name lookups, because Init writes each item's position into its Data.
	/// </summary>
	private int SelectedType;
	/// <summary>
	/// Result of GameData.GetUniformIndex for SelectedType. A negative value counts as not owned;
	/// this decides which purchase buttons appear and what IsPurchasable returns.
	/// </summary>
	private int SelectedIndex;
	private PurchaseType purchaseType;

	#region Price
	/// <summary>
	/// Prices of the shown uniform. They are written at the end of RenewAll and read back by the
	/// purchase click handlers and by Purchase.
	/// </summary>
	protected SInt PriceOfInviteFriend = new SInt();
	protected SInt PriceOfCash = new SInt();
	#endregion

	protected override void Show()
	{
		Init();
	}

	protected override void Hide()
	{
		// Each time the popup hides, one DressUp daily-mission count is recorded, whether or not
		// the uniform changed.
		Mng_DailyMission.instance.CountDailyMission((int)DailyMissionType.DressUp);
	}

	protected override void Renew()
	{
		RenewAll();
	}

	private void Init()
	{

		// The items are added only when the list is empty, so showing the popup again does not add
		// duplicate entries.
		if (scrollList.Count <= 0)
		{
			for (int i = 0; i < items.Length; i++)
			{
				if (items[i] != null)
				{
					UIListItemContainer cont = items[i].GetComponent<UIListItemContainer>();
					if (cont != null)
					{
						scrollList.AddItem(cont);
					}
				}
			}
		}

		scrollList.repositionOnEnable = false;
		
		for (int i = 0; i < scrollList.Count; i++)
		{
			UIListItemContainer Item = scrollList.GetItem(i).gameObject.GetComponent<UIListItemContainer>();
			// Detaches the selection mark from every item; RenewAll attaches it again to the
			// selected item only.
			Item.RemoveChild(PS_MarkSelected.gameObject);
			// Click_ScrollListItem reads this index back to know which uniform was clicked.
			Item.Data = i;
		}
		
		scrollList.ScrollListTo(0.0f);
		SelectedType = GameData.SelectedUniformType;
		// Clamps the saved type into the range 0 to Count-1. For example, a saved type of 5 with 3
		// items becomes 2.
		if (SelectedType >= scrollList.Count)
		{
			SelectedType = scrollList.Count - 1;
		}
		if (SelectedType < 0)
		{
			SelectedType = 0;
		}
	}

	private void Click_ScrollListItem()
	{
		// The clicked control is a child of the list item, so the container is looked up on its
		// parent.
		UIListItemContainer item = scrollList.LastClickedControl.transform.parent.GetComponent<UIListItemContainer>();

		SelectedType = (int)item.Data;
		
		RenewAll();
	}

	private void RenewAll()
	{
		if (SelectedType < 0) // NOT SELECT ANY TYPE
		{
			Mng_Popup.instance.HidePopup();
			return;
		}

		SelectedIndex = GameData.GetUniformIndex(SelectedType);

		UIListItemContainer item = scrollList.GetItem(SelectedType).gameObject.GetComponent<UIListItemContainer>();
		// Moves the shared mark sprite under the selected item. The z of -5 places it relative to
		// the item's own sprites.
		item.MakeChild(PS_MarkSelected.gameObject);
		PS_MarkSelected.transform.localPosition = new Vector3(0.0f, 0.0f, -5.0f);
		
		float damage = 0.0f;
		float attackSpeed = 0.0f;
		float criticalRate = 0.0f;
		
		PriceOfInviteFriend.set(0);
		PriceOfCash.set(0);
		
		int priceOfInvite = 0;
		int priceOfCash = 0;
		
		Btn_PurchaseInviteFriend.SetActive(false);
		Btn_PurchaseCash.SetActive(false);
		
		// Selecting a uniform the player owns saves it as the current uniform and refreshes the
		// character, so clicking an owned item equips it.
		if (SelectedIndex >= 0) // ALREADY PURCHASED
		{
			GameData.SelectedUniformType = SelectedType;
			Mng_MainUI.instance.MngMainMenu.RenewCharacter();
		}
		else // NOT YET PURCHASED
		{
			PriceData.GetPriceOfPurchaseUniform(SelectedType, ref priceOfInvite, ref priceOfCash);
			
			// The invite-friend button needs both the game setting and a positive invite price.
			// The cash button needs only a positive cash price.
			if (GameSetting.instance.OnInviteFriendReward == true && priceOfInvite > 0)
			{
				Btn_PurchaseInviteFriend.SetActive(true);
				Lbl_PricePurchaseInviteFriend.Text = string.Format(Localization.instance.Get("ValueInviteFriend"), priceOfInvite.ToString("N0"));
			}
			
			if (priceOfCash > 0)
			{
				Btn_PurchaseCash.SetActive(true);
				Lbl_PricePurchaseCash.Text = priceOfCash.ToString("N0");
			}
		}
		
		// For an owned uniform both local prices are still 0 here, so the stored prices are reset
		// to 0.
		PriceOfInviteFriend.set(priceOfInvite);
		PriceOfCash.set(priceOfCash);
		
		AbilityData.GetUniformAbilities(SelectedType, ref damage, ref attackSpeed, ref criticalRate);
		
		PS_Image.PlayAnim(SelectedType);
		Lbl_Name.Text = Mng_Text.GetUniformName(SelectedType);
		// The ability values are fractions and are scaled to percentages for display. For example,
		// a damage value of 0.15 shows as 15.
		Lbl_Abilities.Text = string.Format(Localization.instance.Get("UniformAbilities"), damage * 100.0f, attackSpeed * 100.0f, criticalRate * 100.0f);

		scrollList.PositionItems();
	}
	
	private void Click_BtnPurchaseInviteFriend()
	{
		if (!IsPurchasable())
		{
			return;
		}
		if (!GameSetting.instance.OnInviteFriendReward)
		{
			return;
		}
		if (!Manager_Facebook.instance.IsLogIn())
		{
			Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("NeedToFBLogin2"), Mng_MainUI.instance.gameObject, "LoginFacebook");
			return;
		}
		// The invite-friend purchase needs no confirmation; it goes straight to Purchase once the
		// count covers the price.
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
		if (!IsPurchasable())
		{
			return;
		}

		purchaseType = PurchaseType.Cash;
		
		if (Mng_MainUI.instance.IsEnoughCash(PriceOfCash.get()))
		{
			// Opens a confirmation box that is given this gameObject, the name "Purchase" and
			// SelectedType. purchaseType was set just above so that Purchase takes the cash path.
			Mng_MessageBox.instance.CreateMessageBox_ConsumeMoney(0, PriceOfCash.get(), Localization.instance.Get("QPurchase"), gameObject, "Purchase", SelectedType);
		}
	}
	
	private bool IsPurchasable()
	{
		if (SelectedIndex >= 0)
		{
			Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("MSGAlreadyPurchased"));
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Purchase a uniform
	/// </summary>
	/// <param name="Type">Type</param>
	private void Purchase(int Type)
	{
		switch(purchaseType)
		{
		case PurchaseType.Etc:
			// A purchase paid with invites charges no cash, so the cash price is zeroed before it
			// is passed to GameData.PurchaseUniform.
			PriceOfCash.set(0);
			FrequentFunction.PlayOneShotAudio("Audio/Etc/Cash");
			break;
		case PurchaseType.Cash:
			FrequentFunction.PlayOneShotAudio("Audio/Etc/Cash");
			break;
		}

		// flurry
		Dictionary<string, string> tmpdic = new Dictionary<string, string>();
		tmpdic.Add("Type", Type.ToString());
		tmpdic.Add("By", purchaseType.ToString());
		
		Manager_Flurry.Instance.LogEvent("Func_UniformPurchase", tmpdic);

		// After the purchase is recorded, the uniform becomes the current one and RenewAll redraws
		// the panel from the updated GameData.
		GameData.PurchaseUniform(Type, 0, PriceOfCash.get());
		GameData.SelectedUniformType = Type;
		Mng_MainUI.instance.Renew_Wallet(false);
		RenewAll();
		GameServerManager.Instance.ReportWallet();
	}

	private void Click_BtnExplanation()
	{
		Mng_MessageBox.instance.CreateMessageBox_Explanation(Localization.instance.Get("UniformExplanation" + SelectedType.ToString()));
	}
}
