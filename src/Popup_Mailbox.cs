/*
 * Builds a scrollable list of the player's unredeemed gifts and redeems one when its row is
 * clicked. Renew rebuilds the list from GameData, and each row's container keeps the gift's Code
 * in Data. The click handler uses that code to find the gift in GameData again, marks it used,
 * grants the reward, saves and logs it. Currency gifts then rebuild the list in place, while pet
 * and rune gifts hand off to the main UI through a message box and close this popup. Hiding the
 * popup refreshes the main UI's mailbox and empties the list.
 */
using UnityEngine;

public class	Popup_Mailbox : PopupParent
{
	public UIScrollList	scrollList;

	protected override void Show()
	{}

	protected override void Hide()
	{
		ClosePopup();
	}

	protected override void Renew()
	{
		RenewAll();
	}

	private void	RenewAll( )
	{
		// Clearing first makes every rebuild start empty, so calling RenewAll again after a
		// redemption does not duplicate rows.
		scrollList.ClearList(true);
		scrollList.positionItemsImmediately = true;

		Gift[] gifts = GameData.GetGifts();
		if(gifts != null && gifts.Length > 0)
		{
			LIC_PostBox Prefab = (LIC_PostBox)Resources.Load("Prefabs/MainMenu/LIC_PostBox", typeof(LIC_PostBox));
			for(int i=0; i<gifts.Length; ++i)
			{
				// Any gift with Used above zero is left out, so redeemed gifts never get a row.
				if(gifts[i].Used > 0)
					continue;

				LIC_PostBox NewItem = (LIC_PostBox)Instantiate(Prefab);
				
				// EndTime must be a fourteen-digit yyyyMMddHHmmss string, or ParseExact throws;
				// the time left is measured against server time, not the device clock.
				System.DateTime limitTime = System.DateTime.ParseExact(gifts[i].EndTime, "yyyyMMddHHmmss", null);
				System.TimeSpan leftTime = limitTime - GameServerManager.Instance.GetCurrentServerTime();

				string RemainTimeString = string.Empty;
				// The cast truncates toward zero, so 1.9 days shows as 1 day, while 0.75 days (18
				// hours) goes to the hours branch and shows 18.
				int remainDays = (int)leftTime.TotalDays;
				if(remainDays >= 1) 
				{
					RemainTimeString = string.Format(Localization.instance.Get("RemainTimeDays"), remainDays.ToString());
				}
				else 
				{
					int hours = leftTime.Hours;
					RemainTimeString = string.Format(Localization.instance.Get("RemainTimeHours"), hours.ToString());
				}

				NewItem.Renew(gifts[i].Type, gifts[i].Count, gifts[i].Sender, gifts[i].Message, RemainTimeString);

				UIListItemContainer	item = NewItem.GetComponent("UIListItemContainer") as UIListItemContainer;
				if(item != null)
				{
					item.MakeChild(NewItem.gameObject);
					// The stored Code is the only link Click_ScrollListItem has from a row back to
					// its gift.
					item.Data = gifts[i].Code;

					scrollList.AddItem(item);
				}
			}
		}

		scrollList.UpdateCamera();
	}

	private void	Click_ScrollListItem()
	{
		// The reset means a click that redeems nothing leaves PurchaseLevel at -1; a redemption
		// overwrites it below.
		Mng_MainUI.instance.PurchaseLevel = -1;
		
		// The clicked control sits under the row's container, so the container is looked up on its
		// parent.
		UIListItemContainer item = scrollList.LastClickedControl.transform.parent.GetComponent("UIListItemContainer") as UIListItemContainer;
		if(item != null)
		{
			if(item.Data != null)
			{
				string code = (string)item.Data;
				if(!string.IsNullOrEmpty(code))
				{
					Gift[] gifts = GameData.GetGifts();
					if(gifts != null && gifts.Length > 0)
					{
						for(int i=0; i<gifts.Length; ++i)
						{
							if(code == gifts[i].Code)
							{
								// Skipping used gifts keeps one code from being redeemed twice.
								if(gifts[i].Used != 0)
									continue;

								GameData.UseGift(gifts[i].Code);
								GiftType type = (GiftType)gifts[i].Type;
								int count = gifts[i].Count;
								int purchaseLevel = -1;
								string rewardType = string.Empty;
								string rewardType2 = string.Empty;
								switch(type)
								{
									case GiftType.Gold:
										GameData.PurchaseGold(count, 0);
										rewardType = "Gold";
										FrequentFunction.PlayOneShotAudio("Audio/Etc/Gold");
										break;
									
									case GiftType.Cash:
										GameData.PurchaseCash(count);
										rewardType = "Cash";
										FrequentFunction.PlayOneShotAudio("Audio/Etc/Cash");
										break;

									case GiftType.Coin:
										GameData.PurchaseCoin(count, 0);
										rewardType = "Coin";
										FrequentFunction.PlayOneShotAudio("Audio/Etc/GetReward");
										break;

									case GiftType.PetPurchase0:
										rewardType = "PetPurchase0";
										rewardType2 = "PresentPetPurchase";
										// Pet and rune gifts grant nothing here; they set a
										// purchase level, force count to 1 for the message, and
										// leave the purchase to the main UI via rewardType2.
										purchaseLevel = 0;
										count = 1;
										FrequentFunction.PlayOneShotAudio("Audio/Etc/GetReward");
										break;
										
									case GiftType.PetPurchase1:
										rewardType = "PetPurchase1";
										rewardType2 = "PresentPetPurchase";
										purchaseLevel = 1;
										count = 1;
										FrequentFunction.PlayOneShotAudio("Audio/Etc/GetReward");
										break;
										
									case GiftType.RunePurchase0:
										rewardType = "RunePurchase0";
										rewardType2 = "PresentRunePurchase";
										purchaseLevel = 0;
										count = 1;
										FrequentFunction.PlayOneShotAudio("Audio/Etc/GetReward");
										break;
										
									case GiftType.RunePurchase1:
										rewardType = "RunePurchase1";
										rewardType2 = "PresentRunePurchase";
										purchaseLevel = 1;
										count = 1;
										FrequentFunction.PlayOneShotAudio("Audio/Etc/GetReward");
										break;
										
								}
								Mng_MainUI.instance.PurchaseLevel = purchaseLevel;
								
								if(Mng_MainUI.instance != null)
								{
									Mng_MainUI.instance.Renew_Wallet( false );
								}
								GameData.SaveGameData();

								Manager_Flurry.Instance.LogEvent("Func_GetGift");
								
								if(!string.IsNullOrEmpty(rewardType))
								{
									string Message = string.Format(Localization.instance.Get("GetMailboxReward"), Localization.instance.Get(rewardType), count.ToString());
									
									if(!string.IsNullOrEmpty(rewardType2))
									{
										// rewardType2 matches the name of a main UI method such as
										// PresentPetPurchase, and it is passed with the main UI
										// object to the OK box before this popup is hidden.
										Mng_MessageBox.instance.CreateMessageBox_OK(Message, Mng_MainUI.instance.gameObject, rewardType2);
										Mng_Popup.instance.HidePopup();
									}
									else
									{
										Mng_MessageBox.instance.CreateMessageBox_OK(Message);
										// Currency gifts keep the popup open, and the rebuild
										// drops the redeemed row.
										RenewAll();
										Mng_MainUI.instance.RenewMailbox();
									}
								}
								break;
							}
						}
					}
				}
			}
		}
	}
	
	private void 	PresentPetPurchase()
	{
		Mng_MainUI.instance.PresentPetPurchase();
	}
	
	private void 	PresentRunePurchase()
	{
		Mng_MainUI.instance.PresentRunePurchase();
	}

	private void	ClosePopup( )
	{
		// The list is cleared only while the object is active in the hierarchy.
		Mng_MainUI.instance.RenewMailbox();
		if(gameObject.activeInHierarchy)
			scrollList.ClearList(true);
	}
}
