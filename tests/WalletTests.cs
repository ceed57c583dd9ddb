// The wallet, purchases, free cash, coupon, share link, mailbox, daily missions, first login of a day, random box,
// records and events, driven through the main menu's handlers as the host does.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test opens the main menu with Menu or BootToMainMenu, changes GameData or Server directly,
/// drives the handlers through Run, and checks balances, gifts and printed text.
/// </summary>
public class WalletTests : GameTest
{
	static string Text(string key)
	{
		return Localization.instance.Get(key);
	}

	// a text up to its first {0}
	static string Head(string key)
	{
		// Only the part before the first '{' is kept, so a text with a placeholder can be found
		// whatever value fills it; a text with no brace is returned whole.
		return Text(key).Split('{')[0];
	}

	static Gift[] Gifts()
	{
		// GetGifts can give null, so an empty array keeps Length and Count usable.
		return GameData.GetGifts() ?? new Gift[0];
	}

	// the main menu once the day's first login box, the Top 100 it opens and its message are closed
	void Menu(Action edit = null)
	{
		// Closes the daily box, waits for the Top 100, clears any messages and closes the Top 100,
		// so tests start from a bare main menu.
		BootToMainMenu(edit);
		Run("click MessageBox_GoToMailbox Click_BtnOK");
		Assert.True(StandIn.RunUntil(() => Find<Popup_Top100>() != null, 10));
		while(Find<MessageBox_OK>() != null)
			Run("click MessageBox_OK Click_BtnOK");
		Run("click Popup_NewTop100 Click_BtnClose");
		Run("wait 0.5");
	}

	[Fact]
	public void GoldAndCoinsAreBoughtWithCashAndNotEnoughCashOffersTheCashTab()
	{
		Menu(() => GameData.user.Cash.set(100));
		Manager_Facebook.instance.Login();
		Run("click Mng_Popup Show_PopupWallet 0");
		// Slot 1 of the gold tab costs 50 cash, taking 100 down to 50 and showing 60,000 gold;
		// once logged in, the server wallet gets the same numbers.
		Run("click Popup_Wallet Click_Slot1");
		Assert.Contains("Lbl_Gold: 60,000", Run("wait 1") + Run("show Mng_MainUI"));
		Assert.Equal(50, GameData.user.Cash.get());
		Assert.True(StandIn.RunUntil(() => Server.Wallets.ContainsKey(Manager_Facebook.LocalID), 10));
		Assert.Equal(new[] { 60000, 50 }, new[] { Server.Wallets[Manager_Facebook.LocalID].Gold, Server.Wallets[Manager_Facebook.LocalID].Cash });

		Run("click Popup_Wallet/RBtn_Items/RBtn_Item2");
		// In the coin tab, slot 0 costs 5 cash: 50 becomes 45 and coins become 11.
		Run("click Popup_Wallet Click_Slot0");
		Assert.Equal(new[] { 11, 45 }, new[] { GameData.user.Coin.get(), GameData.user.Cash.get() });

		// Slot 5 costs more than the 45 left. Confirming the warning switches to the cash tab and
		// changes no balance.
		Assert.Contains(Text("WarnNotEnoughCash"), Run("click Popup_Wallet Click_Slot5"));
		Run("click MessageBox_OKCancel Click_BtnOK");
		Assert.True(Find<Popup_Wallet>().RBtn_Item[(int)ITEM_CATEGORY.ITEM_CATEGORY_CASH].Value);
		Assert.Equal(new[] { 11, 45 }, new[] { GameData.user.Coin.get(), GameData.user.Cash.get() });
	}

	[Fact]
	public void CashForMoneyStaysUnpaidAndAPaidReceiptIsRefusedByTheCheck()
	{
		Menu();
		StringWriter log = new StringWriter();
		// The log is wrapped with TextWriter.Synchronized so writes from several threads do not
		// interleave.
		Server.Log = TextWriter.Synchronized(log);
		Run("click Mng_Popup Show_PopupWallet 1");
		// The first purchase is left unpaid. The second is marked paid with a receipt that the
		// server's check rates "fake", so cash stays 10 and no purchase is counted.
		Run("click Popup_Wallet Click_Slot2");
		Manager_Billing.instance.SetNextPurchasePaid("{\"orderId\":\"GPA.1\"}", "c2lnbmF0dXJl");
		Run("click Popup_Wallet Click_Slot2");
		Assert.True(StandIn.RunUntil(() => log.ToString().Contains("checkReceipt"), 10));
		Run("wait 1");
		Assert.Contains("\"valid\":\"fake\"", log.ToString());
		Assert.Equal(10, GameData.user.Cash.get());
		Assert.Equal(0, GameData.user.PurhcaseCount);
	}

	[Fact]
	public void TokenShopNeedsAnAccountLoginAndTokens()
	{
		Menu(() => GameData.user.Stage.set(16));
		// With this server type the cash tab sells for tokens, shown as the token text with a
		// balance of 0.
		AManager.instance.serverType = ServerType.Indonesia;
		Server.Accounts["hunter"] = new Account { UserID = "hunter", Email = "hunter@example.invalid", Password = "pw" };
		Assert.Contains("[Popup_WalletCash] " + Text("Ex_Cash_Token") + "0", Run("click Mng_Popup Show_PopupWallet 1"));
		// Buying asks for an account login. After logging in with the seeded account, the purchase
		// fails for lack of points and cash stays 10.
		Assert.Contains(Text("YouHaveToLogin"), Run("click Popup_WalletCash Click_Slot0"));
		Run("click MessageBox_OKCancel Click_BtnOK");
		Run("type Txt_Login_ID hunter");
		Run("type Txt_Login_PW pw");
		Run("click MessageBox_Login Click_BtnLogin");
		Run("wait 2");
		Assert.Contains(Text("NotEnoughPoints"), Run("click Popup_WalletCash Click_Slot0"));
		Assert.Equal(10, GameData.user.Cash.get());
	}

	[Fact]
	public void OfferWallPointsTheServerHoldsBecomeCash()
	{
		Menu(() => GameData.user.Stage.set(16));
		Run("click Mng_Popup Show_PopupWallet 3");
		// The free cash buttons are tapped under the default server type first.
		foreach(int i in new[] { 0, 1, 2 })
			Run("click Popup_Wallet Click_BtnFreeCash" + i);
		AManager.instance.serverType = ServerType.Indonesia;
		Manager_Android.LocalAdID = "ad-1";
		try
		{
			Run("click Mng_Popup Show_PopupWallet 3");
			Run("wait 2");
			Assert.Equal(10, GameData.user.Cash.get());
			// Points held on the server for this ad id are collected on resume: 7 points turn 10
			// cash into 17, and the server entry is removed.
			Server.Points["ad-1"] = 7;
			Run("pause");
			Run("resume");
			Assert.True(StandIn.RunUntil(() => GameData.user.Cash.get() == 17, 10));
			Assert.Contains("Lbl_Cash: 17", Run("wait 1") + Run("show Mng_MainUI"));
			Assert.False(Server.Points.ContainsKey("ad-1"));
		}
		finally
		{
			// LocalAdID is static, so it is cleared even when an assert fails.
			Manager_Android.LocalAdID = string.Empty;
		}
	}

	[Fact]
	public void CouponNeedsLoginAndCleanTextAndPutsItsGiftInTheMailboxEveryFiveMinutes()
	{
		Menu();
		Server.Coupons["HUNT30"] = new Coupon { Item = (int)GiftType.Cash, Quantity = "30" };
		Run("click Mng_Popup Show_PopupWallet 3");
		// A coupon needs a login, and confirming logs in.
		Assert.Contains(Text("needtologinforcoupon"), Run("click Popup_Wallet Click_BtnCoupon"));
		Run("click MessageBox_OKCancel Click_BtnOK");
		Run("wait 2");
		Assert.True(Manager_Facebook.instance.IsLogIn());
		Run("click Popup_Wallet Click_BtnCoupon");
		// An empty code gives EmptyString and "x; drop table" gives XString; a valid code mails a
		// 30 cash gift and marks the coupon used.
		Assert.Contains(Text("EmptyString"), Run("click MessageBox_Coupon Click_BtnOK"));
		Run("type Txt_Coupon x; drop table");
		Assert.Contains(Text("XString"), Run("click MessageBox_Coupon Click_BtnOK"));
		Run("type Txt_Coupon HUNT30");
		Run("click MessageBox_Coupon Click_BtnOK");
		Assert.Contains(Text("ReceiveCoupon"), Run("wait 2"));
		Assert.Contains(Gifts(), g => g.Type == (int)GiftType.Cash && g.Count == 30);
		Assert.True(Server.Coupons["HUNT30"].Used);

		Run("click Mng_Popup Show_PopupWallet 3");
		// A second use straight away shows the time limit and opens no coupon box.
		Assert.Contains(Head("TimeLimit"), Run("click Popup_Wallet Click_BtnCoupon"));
		Assert.Null(Find<MessageBox_Coupon>());
		Run("click MessageBox_OK Click_BtnOK");

		// five minutes on: a used code and an unknown one give nothing
		int gifts = Gifts().Length;
		foreach(string[] coupon in new[] { new[] { "HUNT30", "UsedCoupon" }, new[] { "NOPE", "NotCoupon" } })
		{
			// Deleting the stored coupon time lifts the limit, as five minutes passing would.
			PlayerPrefs.DeleteKey("CheckCouponTime");
			Run("click Mng_Popup Show_PopupWallet 3");
			Run("click Popup_Wallet Click_BtnCoupon");
			Run("type Txt_Coupon " + coupon[0]);
			Run("click MessageBox_Coupon Click_BtnOK");
			Assert.Contains(Text(coupon[1]), Run("wait 2"));
			Run("click MessageBox_OK Click_BtnOK");
		}
		// Neither code adds a gift.
		Assert.Equal(gifts, Gifts().Length);
	}

	[Fact]
	public void LoadDataCouponLoadsTheSavedGame()
	{
		Menu();
		Manager_Facebook.instance.Login();
		Server.Coupons["LOAD"] = new Coupon { Item = (int)GiftType.LoadData, Quantity = "0" };
		GameData.user.Cash.set(999);
		// logged in, the save goes to the server when its copy is not newer
		int saves = GameData.eventData.CloudSaveCount;
		GameServerManager.Instance.SaveData(false);
		Assert.True(StandIn.RunUntil(() => Server.Saves.ContainsKey(Manager_Facebook.LocalID), 10));
		Assert.Equal(saves + 1, GameData.eventData.CloudSaveCount);
		// Local cash and the local save are dropped, so 999 can only come from the server copy.
		GameData.user.Cash.set(3);
		PlayerPrefs.DeleteKey("GameData");
		Run("click Mng_Popup Show_PopupWallet 3");
		Run("click Popup_Wallet Click_BtnCoupon");
		Run("type Txt_Coupon LOAD");
		Run("click MessageBox_Coupon Click_BtnOK");
		// The load coupon restores the server save, reloads the main menu and writes the local
		// save again.
		Assert.Contains(Text("SuccessLoadData"), Run("wait 2"));
		Assert.Contains("== scene 2_MainMenu ==", Run("click MessageBox_OK Click_BtnOK"));
		Assert.Contains("Lbl_Cash: 999", Run("wait 1") + Run("show Mng_MainUI"));
		Assert.False(string.IsNullOrEmpty(PlayerPrefs.GetString("GameData")));
	}

	[Fact]
	public void ShareLinkGivesItsGiftOnceAfterFacebookLogin()
	{
		Menu();
		Run("click Mng_Popup Show_PopupWallet 3");
		Run("click Popup_Wallet Click_ShareLink");
		// Sharing while logged out asks for a Facebook login. Cancelling leaves it undone, and the
		// test then logs in directly.
		Assert.Contains(Text("QLoginFacebook"), Run("click MessageBox_OKCancel Click_BtnOK"));
		Run("click MessageBox_OKCancel Click_BtnCancel");
		Manager_Facebook.instance.Login();
		int before = Gifts().Length;

		// the main menu's offer (CheckEvent of a player logged in) shares and gives the gift
		GameData.eventData.PlayCount = 3;
		GameData.eventData.ShowEvent = 1;
		Assert.Contains(Text("NowShareWithFacebook"), Run("click Mng_MainUI CheckEvent"));
		Assert.Contains(Text("Reward_FacebookShareLink"), Run("click MessageBox_OKCancel Click_BtnOK"));
		Run("click MessageBox_GoToMailbox Click_BtnOK");
		Assert.Equal(before + 1, Gifts().Length);
		Assert.Equal(1, GameData.eventData.ShareLink.get());

		// Once ShareLink is 1, sharing from the wallet gives no reward and adds no gift.
		Assert.Contains(Text("ShareWithFacebookWithOutReward"), Run("click Popup_Wallet Click_ShareLink"));
		Run("click MessageBox_OKCancel Click_BtnOK");
		Assert.Equal(before + 1, Gifts().Length);
	}

	[Fact]
	public void MailboxGiftsAreClaimedByTypeAndExpiredOnesGo()
	{
		Menu();
		// A one-day gift is added, then the server time gap is moved two days ahead so it has
		// expired; the gifts added after it last 30 days.
		GameData.AddGift((int)GiftType.Gold, 700, "S", "old", 1, string.Empty, string.Empty);
		GameServerManager.Instance.RefreshTimeGapWithServer(DateTime.Now.AddDays(2));
		GameData.AddGift((int)GiftType.Coin, 4, "S", "M", 30, string.Empty, string.Empty);
		GameData.AddGift((int)GiftType.PetPurchase0, 1, "S", "M", 30, string.Empty, string.Empty);
		GameData.AddGift((int)GiftType.RunePurchase0, 1, "S", "M", 30, string.Empty, string.Empty);
		// The expired gift is dropped. Four remain: the day's 1 cash login gift and the three
		// added after it.
		string list = Run("click Mng_Popup Click_BtnMailbox");
		Assert.DoesNotContain("-old", list);
		Assert.Contains(Text("Mailbox_PetPurchase0"), list);
		Assert.Equal(4, Gifts().Length);

		Assert.Contains(string.Format(Text("GetMailboxReward"), Text("Cash"), 1), Run("click Btn_Item"));
		Run("click MessageBox_OK Click_BtnOK");
		// Btn_Item claims the first gift each time: cash goes 10 + 1 = 11 and coins 6 + 4 = 10.
		Run("click Btn_Item");
		Run("click MessageBox_OK Click_BtnOK");
		Assert.Equal(new[] { 11, 10 }, new[] { GameData.user.Cash.get(), GameData.user.Coin.get() });
		Run("click Btn_Item");
		Run("wait 1");
		// A pet gift opens Popup_GetPet after its message and adds one pet; the mailbox is then
		// reopened for the rune, after which it is empty.
		Assert.Contains("[Popup_GetPet]", Run("click MessageBox_OK Click_BtnOK") + Run("wait 2"));
		Assert.Single(GameData.pets);
		Run("click Popup_GetPet Click_BtnOK");
		Run("click Mng_Popup Click_BtnMailbox");
		Run("click Btn_Item");
		Run("wait 1");
		Assert.Contains("[Popup_GetRune]", Run("click MessageBox_OK Click_BtnOK") + Run("wait 2"));
		Assert.Single(GameData.runes);
		Assert.Empty(Gifts());
	}

	[Fact]
	public void DailyMissionsCountShowAndRewardOnceWithTheAllDoneBonus()
	{
		Menu();
		int[] types = { 6, 7, 13 }, values = { 2, 3, 57 };
		for(int i = 0; i < 3; i++)
			GameData.dailyMissions[i] = new DailyMission { Mission_Type = types[i], Mission_Value = values[i] };
		// Opening and closing the pets popup counts mission 0 up from 2 to 3, which completes it
		// at 3/3.
		Run("click Mng_Popup Click_BtnPets");
		Run("click Mng_Popup HidePopup");
		Assert.Equal(3, GameData.dailyMissions[0].Mission_Value);
		string box = Run("click Mng_Popup Click_BtnDailyMission");
		Assert.Contains(Text("DailyMissionTitle6") + " | " + string.Format(Text("DailyMission6"), 3) + " | 3/3 | " + Text("MissionComplete"), box);
		Assert.Contains("57/60 | " + Text("MissionNotComplete"), box);
		// An incomplete mission's button takes no tap.
		Assert.Contains("takes no tap", Run("click missionUI2/Btn_State"));

		Run("click missionUI0/Btn_State");
		// A claimed mission's value becomes -1 and it mails 4000 gold; after that it takes no
		// second tap.
		Assert.Equal(-1, GameData.dailyMissions[0].Mission_Value);
		Assert.Contains(Gifts(), g => g.Type == (int)GiftType.Gold && g.Count == 4000);
		Run("click MessageBox_GoToMailbox Click_BtnOK");
		Assert.Contains("takes no tap", Run("click missionUI0/Btn_State"));
		Run("click missionUI1/Btn_State");
		Run("click MessageBox_GoToMailbox Click_BtnOK");
		// After the wait the third mission can be claimed too. Claiming all three shows the
		// all-done cash message, leaving three 4000 gold gifts and two cash gifts: the day's login
		// gift and the bonus.
		Run("wait 4");
		Run("click missionUI2/Btn_State");
		Assert.Contains(Text("GetRewardDailyMissionCash"), Run("click MessageBox_GoToMailbox Click_BtnOK"));
		Assert.Equal(3, Gifts().Count(g => g.Type == (int)GiftType.Gold && g.Count == 4000));
		Assert.Equal(2, Gifts().Count(g => g.Type == (int)GiftType.Cash));
	}

	[Fact]
	public void LadyCashOnceAndBowingToTheCommanderGivesAGem()
	{
		// Gender 2 shows the lady cash button. LocalGender is static, so the finally block
		// restores 1.
		Manager_Facebook.LocalGender = 2;
		try
		{
			Menu();
			Manager_Facebook.instance.Login();
			Run("click Mng_Popup Click_BtnDailyMission");
			Assert.True(Find<MessageBox_DailyMission>().Btn_LadyCash.activeSelf);
			Assert.Contains(Text("GetRadyCash"), Run("click MessageBox_DailyMission Click_BtnLadyLadyCash"));
			Run("click MessageBox_GoToMailbox Click_BtnOK");
			Run("click MessageBox_DailyMission Click_BtnLadyLadyCash");
			// The second tap adds no second lady cash gift.
			Assert.Equal(1, Gifts().Count(g => g.Message == string.Format(Text("Mailbox_Message_LadyCash"), 1)));
		}
		finally
		{
			Manager_Facebook.LocalGender = 1;
		}
		// The bow is asked for and confirmed, and after waiting, a second tap pays 1 cash
		// directly: 10 becomes 11, CommanderBow becomes 1 and the box closes.
		Assert.Contains(Text("QCommanderBow"), Run("click MessageBox_DailyMission Click_BtnBow"));
		Run("click MessageBox_OKCancel Click_BtnOK");
		Run("wait 4");
		Run("click MessageBox_DailyMission Click_BtnBow");
		Assert.Contains(Text("RewardBowCommander"), Run("wait 5"));
		Assert.Equal(new[] { 11, 1 }, new[] { GameData.user.Cash.get(), GameData.eventData.CommanderBow.get() });
		Assert.Null(Find<MessageBox_DailyMission>());
	}

	[Fact]
	public void FirstLoginOfTheDayResetsMissionsGivesTheDailyGemAndCountsTheDayOnce()
	{
		BootToMainMenu(() =>
		{
			// All missions claimed (-1), an old week count and 40 duel points make the first login
			// of the day visible in each of these fields.
			GameData.dailyMissions = Enumerable.Range(0, 3).Select(i => new DailyMission { Mission_Type = 3, Mission_Value = -1 }).ToArray();
			GameData.user.WeekCount.set(0);
			GameData.user.TodayDuelPoint.set(40);
		});
		Assert.Equal(Text("DailyReward"), Find<MessageBox_GoToMailbox>().Lbl_RewardName.Text);
		// The day's first login resets each mission to 0, mails one cash gift, takes the week
		// count from the server, clears today's duel points and counts one daily user.
		Assert.All(GameData.dailyMissions, m => Assert.Equal(0, m.Mission_Value));
		Assert.Single(Gifts(), g => g.Type == (int)GiftType.Cash && g.Message == string.Format(Text("Mailbox_Message_DailyReward"), 1));
		Assert.True(StandIn.RunUntil(() => GameData.user.WeekCount.get() == Server.WeekCount, 10));
		Assert.Equal(new[] { 0, 1 }, new[] { GameData.user.TodayDuelPoint.get(), Server.DAU.Values.Sum() });

		// Reloading the main menu on the same day adds no gift and no second daily count.
		Application.LoadLevel(2);
		Run("wait 3");
		Assert.Single(Gifts());
		Assert.Equal(1, Server.DAU.Values.Sum());
	}

	[Fact]
	public void RandomBoxBreaksIntoAGoldGiftThenRestsThreeHours()
	{
		Menu();
		// At stage 0 the random box is refused with the stage limit text; stage 16 opens it.
		Assert.Contains(string.Format(Text("MissionLimitAbility"), Text("StageName0")), Run("click Mng_Popup Show_PopupRandomBox"));
		Run("click MessageBox_OK Click_BtnOK");
		GameData.user.Stage.set(16);
		GameData.eventData.RandomBoxHP.set(999);
		Assert.Contains("[Popup_RandomBox] 1", Run("click Mng_Popup Show_PopupRandomBox"));
		// One break takes the 999 HP to 0. The next closes the popup and mails gold of 2500, 5000,
		// 7500 or 10000.
		Run("click Popup_RandomBox BreakRandomBox");
		Assert.Contains("Lbl_HP: 0", Run("show Popup_RandomBox"));
		Run("click Popup_RandomBox BreakRandomBox");
		Assert.Null(Find<Popup_RandomBox>());
		Assert.Contains(Gifts(), g => g.Type == (int)GiftType.Gold && new[] { 2500, 5000, 7500, 10000 }.Contains(g.Count));
		Assert.Equal(0, GameData.eventData.RandomBoxHP.get());
		Run("click MessageBox_GoToMailbox Click_BtnOK");
		// Right after, opening the box again shows the full-box wait text and no popup.
		Assert.Contains(Head("FullRandomBox"), Run("click Mng_Popup Show_PopupRandomBox"));
		Run("wait 0.5");
		Assert.Null(Find<Popup_RandomBox>());
	}

	[Fact]
	public void RecordsShowThePlayerPayTheAnnuityOnceAndChangeTheCharacterForTwentyGems()
	{
		Menu(() => GameData.user.Cash.set(30));
		string shown = Run("click Mng_Popup Show_PopupRecord");
		// One counted day gives an annuity of 1,010 gold, so 5000 + 1010 = 6010; a second claim is
		// refused.
		Assert.Contains(string.Format(Text("DAUCount"), 1) + " | 1,010", shown);
		Assert.Contains(string.Format(Text("GetAnnuity"), "1,010"), Run("click Popup_Record Click_BtnAnnuity"));
		Run("click MessageBox_OK Click_BtnOK");
		Assert.Contains(Text("CanNotGetAnnuity"), Run("click Popup_Record Click_BtnAnnuity"));
		Run("click MessageBox_OK Click_BtnOK");
		Assert.Equal(6010, GameData.user.Gold.get());

		// Changing character costs 20 cash, taking 30 to 10, and picks a character other than 0.
		// With 10 left, the next attempt warns and closes the records popup.
		Run("click Popup_Record Click_BtnChangeCharacter");
		Run("click MessageBox_ConsumeMoney Click_BtnOK");
		Assert.NotEqual(0, GameData.user.CharacterIndex);
		Assert.Equal(10, GameData.user.Cash.get());
		Run("click Mng_Popup Show_PopupRecord");
		Assert.Contains(Text("WarnNotEnoughCash"), Run("click Popup_Record Click_BtnChangeCharacter"));
		Assert.Null(Find<Popup_Record>());
	}

	[Fact]
	public void EventLabelFreeGoldIconAndLikeRewardsThroughThePages()
	{
		Server.EventType = 1;
		Server.EventFinishTime = DateTime.Now.AddDays(1);
		BootToMainMenu(() =>
		{
			// With LastLoginTime set to now, this boot is not the day's first login, so no daily
			// cash gift joins the list checked at the end.
			GameData.eventData.LastLoginTime = DateTime.Now;
			// PlayCount 5 with ShowEvent set brings the review offer at boot, with 3 in its text.
			GameData.eventData.PlayCount = 5;
			GameData.eventData.ShowEvent = 1;
		});
		Assert.Contains("Lbl_Event: " + Text("Event1"), Run("show Mng_MainUI"));
		Vector3 scale = Find<FreeGoldIcon>().transform.localScale;
		Run("wait 0.1");
		// The free gold icon's scale changes within 0.1 seconds.
		Assert.NotEqual(scale, Find<FreeGoldIcon>().transform.localScale);

		Assert.Contains(string.Format(Text("LikeReview"), 3), Output.ToString());
		Run("click MessageBox_OKCancel Click_BtnOK");
		// The review reward comes on resume, after the store page has opened.
		Run("pause");
		Assert.Contains(Text("Reward_LikeReview"), Run("resume"));
		Assert.Equal(Manager_PlugIn.GetAppDownloadURL(), StandIn.OpenedURLs.Last());
		Run("click MessageBox_GoToMailbox Click_BtnOK");

		// PlayCount 10 brings the Facebook like offer, and its reward also arrives on resume.
		GameData.eventData.PlayCount = 10;
		GameData.eventData.ShowEvent = 1;
		Assert.Contains(string.Format(Text("LikeFacebook"), 1), Run("click Mng_MainUI CheckEvent"));
		Run("click MessageBox_OKCancel Click_BtnOK");
		Run("pause");
		Assert.Contains(Text("Reward_LikeFacebook"), Run("resume"));
		Assert.Equal(Manager_PlugIn.GetFacebookURL(), EtcPlugInManager.instance.OpenedUrls.Last());
		// A further pause and resume pays nothing, so the cash gifts are just 3 and 1, in that
		// order.
		Run("pause");
		Run("resume");
		Assert.Equal(new[] { 3, 1 }, Gifts().Where(g => g.Type == (int)GiftType.Cash).Select(g => g.Count).ToArray());
	}
}
