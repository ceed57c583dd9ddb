/*
 * Drives an animal shop popup with a scroll list of animals, one selected entry, and a detail
 * panel. For an owned animal the panel shows a Release button; otherwise it shows gold and cash
 * purchase buttons with their prices. Init fills the list once and picks the starting entry from
 * GameData.SelectedAnimalType. RenewAll rebuilds the panel after a list click, a purchase or a
 * Renew. Purchase buttons pass through IsPurchasable, set purchaseType and open a confirmation box
 * that names Purchase as its callback. Purchase then reads purchaseType and the SInt prices that
 * RenewAll stored.
 */
using System.Collections.Generic;
using UnityEngine;

public class Popup_Animals : PopupParent
{
    public GameObject[] items;
    public UIScrollList scrollList;
    public PackedSprite PS_Image;
	public SpriteText Lbl_Name;
	public SpriteText Lbl_Abilities;
    public GameObject Btn_PurchaseGold;
	public SpriteText Lbl_PricePurchaseGold;
	public GameObject Btn_PurchaseCash;
	public SpriteText Lbl_PricePurchaseCash;
	public GameObject Btn_Release;
	public PackedSprite PS_MarkSelected;

	/// <summary>
	/// Position of the chosen entry in the scroll list. It also serves as the animal type, because
	/// Init stores each item's list position in its Data.
	/// </summary>
	private int SelectedType;
	/// <summary>
	/// Position of the selected type among owned animals, or negative when the animal is not owned.
	/// RenewAll sets it and IsPurchasable reads it.
	/// </summary>
	private int SelectedIndex;
	private PurchaseType purchaseType;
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

	private void Init() //처음 스크롤리스트에 아이템을 담는 부분
	{
		// The list is filled only on the first Show. Later calls go straight to resetting the
		// marker and the Data values.
		if (scrollList.Count <= 0)
        {
	        for (int i = 0; i < items.Length; i++)
	        {
	            if (items[i] != null)
				{
					// Entries above the highest type reported by VC_Function are destroyed instead
					// of listed. With a maximum of 7, an items array of 10 keeps indices 0 to 7.
					if (i <= VC_Function.GetMaxTypeAnimal())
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
            // Detaches the selection marker from every entry so that RenewAll can attach it to
            // just one.
            TmpListItem.RemoveChild(PS_MarkSelected.gameObject);
            TmpListItem.Data = i;
        }

        scrollList.ScrollListTo(0f);
		SelectedType = GameData.SelectedAnimalType;
        // Clamps the stored selection into the list range. A value of -1, as left by Release,
        // becomes 0, and 12 with ten entries becomes 9.
        if (SelectedType < 0)
        {
            SelectedType = 0;
        }

        if(SelectedType >= scrollList.Count)
        {
            SelectedType = scrollList.Count - 1;
        }
	}

	private void Click_ScrollListItem()
	{
		// The clicked control sits under its list item, so the container is taken from the
		// control's parent.
		UIListItemContainer TmpListItem = scrollList.LastClickedControl.transform.parent.GetComponent<UIListItemContainer>();
		SelectedType = (int)TmpListItem.Data;
		RenewAll();
	}

	private void RenewAll()
	{
		// Init's clamping keeps this value at 0 or above unless the list is empty, where Count - 1
		// gives -1 and the popup closes.
		if(SelectedType < 0)
		{
			Mng_Popup.instance.HidePopup();
			return;
		}

		SelectedIndex = GameData.GetAnimalIndex(SelectedType);
		
		UIListItemContainer TmpListItem = scrollList.GetItem(SelectedType).gameObject.GetComponent<UIListItemContainer>();
		TmpListItem.MakeChild(PS_MarkSelected.gameObject);
		PS_MarkSelected.transform.localPosition = new Vector3(0f, 0f, -5f);
		// Prices are cleared first, so an owned animal leaves both stored prices at zero for the
		// purchase paths.
		PriceOfGold.set(0);
		PriceOfCash.set(0);
		int TmpPriceOfGold = 0, TmpPriceOfCash = 0;
		
		Btn_PurchaseGold.SetActive(false);
		Btn_PurchaseCash.SetActive(false);
		Btn_Release.SetActive(false);
		
		// For an owned animal only Release is shown, and the selection is saved and pushed to the
		// main menu at once. Otherwise a purchase button appears only for a currency whose price
		// is positive.
		if (SelectedIndex >= 0)
		{
			Btn_Release.SetActive(true);
			GameData.SelectedAnimalType = SelectedType;
			Mng_MainUI.instance.MngMainMenu.RenewAnimal();
		}
		else
		{
			PriceData.GetPriceOfPurchaseAnimal(SelectedType, ref TmpPriceOfGold, ref TmpPriceOfCash);

			if(TmpPriceOfGold > 0)
			{
				Btn_PurchaseGold.SetActive(true);
				Lbl_PricePurchaseGold.Text = TmpPriceOfGold.ToString("N0");
				
			}

			if(TmpPriceOfCash > 0)
			{
				Btn_PurchaseCash.SetActive(true);
				Lbl_PricePurchaseCash.Text = TmpPriceOfCash.ToString("N0");
			}
		}

		PriceOfGold.set(TmpPriceOfGold);
		PriceOfCash.set(TmpPriceOfCash);

		if(SelectedType < PS_Image.animations.Length)
		{
			PS_Image.PlayAnim(SelectedType);
		}

		Lbl_Name.Text = Mng_Text.GetAnimalName(SelectedType);

        float movingSpeed = 0f, leagueBonusRate = 0f, goldBonusRate = 0f;
        AbilityData.GetAnimalAbilities(SelectedType, ref movingSpeed, ref leagueBonusRate, ref goldBonusRate);

        // Rates are fractions shown as percentages with two decimals, so 0.125 prints as 12.50.
        Lbl_Abilities.Text = string.Format(Localization.instance.Get("AnimalAbility"), (movingSpeed * 100f).ToString("N2"), (leagueBonusRate * 100f).ToString("N2"), (goldBonusRate * 100f).ToString("N2"));
		int voiceIndex = SelectedType;
		// Type 9 reuses the voice folder of type 5. The clip name is 0 or 1, because the integer
		// Random.Range excludes its upper bound.
		if (voiceIndex == 9)
		{
			voiceIndex = 5;
		}
		FrequentFunction.PlayOneShotAudio ("Audio/Voice/Animals/" + voiceIndex + "/" + UnityEngine.Random.Range(0, 2));

		scrollList.PositionItems();
	}

	private void Click_BtnPurchaseGold()
	{
		if(!IsPurchasable()) return;

		purchaseType = PurchaseType.Gold;
		// The confirmation box opens only when IsEnoughGold returns true. purchaseType is set
		// before the check either way.
		if(Mng_MainUI.instance.IsEnoughGold(PriceOfGold.get()))
		{
			Mng_MessageBox.instance.CreateMessageBox_ConsumeMoney(PriceOfGold.get(), 0, Localization.instance.Get("QPurchase"), this.gameObject, "Purchase", SelectedType);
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

	private bool IsPurchasable()
	{
		// Rejects types above the highest enabled animal type with a sound only, without a message
		// box.
		if(SelectedType > VC_Function.GetMaxTypeAnimal())
		{
			FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
			return false;
		}

		if(SelectedIndex >= 0)
		{
			Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("MSGAlreadyPurchased"));
			return false;
		}

		// Animals must be bought in order. Type 3 is purchasable only when an animal of type 2 is
		// already in GameData.animals, and type 0 has no prerequisite.
		if(SelectedType > 0)
		{
			int previousType = SelectedType - 1;
			bool IsPurchasedBefore = false;
			for (int i = 0; i < GameData.animals.Count; i++)
			{
				if(GameData.animals[i].Type == previousType)
				{
					IsPurchasedBefore = true;
					break;
				}
			}

			if(IsPurchasedBefore == false)
			{
				FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
				string message = string.Format(Localization.instance.Get("NeedToBeforeAnimal"), Localization.instance.Get(Mng_Text.CombineString("AnimalName", previousType.ToString())));
				Mng_MessageBox.instance.CreateMessageBox_OK(message);
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Zeroing the unused currency means PurchaseAnimal is charged in the chosen one only. A gold
	/// purchase with prices of 500 gold and 20 cash passes 500 and 0.
	/// </summary>
	private void Purchase(int Type)
	{
		switch(purchaseType)
		{
			case PurchaseType.Gold:
                PriceOfCash.set(0);
				FrequentFunction.PlayOneShotAudio("Audio/Etc/Gold");
				break;
			case PurchaseType.Cash:
                PriceOfGold.set(0);
				FrequentFunction.PlayOneShotAudio("Audio/Etc/Cash");
				break;
		}

		Dictionary<string, string> TmpMapFlurry = new Dictionary<string, string>();
		TmpMapFlurry.Add("Type", Type.ToString());
		TmpMapFlurry.Add("By", purchaseType.ToString());
		Manager_Flurry.Instance.LogEvent("Func_AnimalPurchase", TmpMapFlurry);

		GameData.PurchaseAnimal(Type, PriceOfGold.get(), PriceOfCash.get());
		GameData.SelectedAnimalType = Type;
		Mng_MainUI.instance.Renew_Wallet(false);
		// RenewAll now finds the animal owned, so it swaps the purchase buttons for Release and
		// saves the selection.
		RenewAll();
		GameServerManager.Instance.ReportWallet();
	}

	private void Click_BtnExplanation()
	{
		Mng_MessageBox.instance.CreateMessageBox_Explanation(Localization.instance.Get(Mng_Text.CombineString("AnimalExplanation", SelectedType.ToString())));
	}

	private void Click_BtnRelease()
	{
		// -1 marks that no animal is selected, and the next Init maps it back to entry 0.
		GameData.SelectedAnimalType = -1;
		Mng_MainUI.instance.MngMainMenu.RenewAnimal();
		Mng_Popup.instance.HidePopup();
	}
}
