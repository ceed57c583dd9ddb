// Leaderboards, leaders, friends and the other players, Facebook login and invites, through the main menu's handlers.
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test seeds Server's users and scores, reaches the main menu through MainMenu, then drives
/// the UI handlers with Run and checks the printed output, GameData and Server.
/// </summary>
public class SocialTests : GameTest
{
	// players on the server: did u<n>, Facebook id fbu<n>, character (trainertype) and a score per board (type, period, value)
	void AddPlayer(string did, int character, params int[] scores)
	{
		// The Facebook id is "fb" plus did, so "u2" gets "fbu2"; a FriendData with ID "fbu2" is
		// therefore tied to this user in the friend list test.
		Server.Users[did] = new Hashtable { { "did", did }, { "fb_cd", "fb" + did }, { "userNick", "Nick" + did }, { "trainertype", character.ToString() }, { "league_level", "2" } };
		// Scores are read in triples of type, period and value. Because of i + 2 < Length, a
		// trailing one or two values are ignored, so (0, week, 300) adds one score and no values
		// add none.
		for(int i = 0; i + 2 < scores.Length; i += 3)
			Server.Scores.Add(new Score { Type = scores[i], Period = scores[i + 1], Did = did, Value = scores[i + 2] });
	}

	// the main menu of a player with a pet, once the daily login box is closed and the day's first Top 100 is open
	void MainMenu(bool facebook, int loginFacebookReward = 0)
	{
		// The setup action goes to BootToMainMenu, so the pet purchase, the LoginFacebook value
		// and the optional login are in place when the main menu starts.
		BootToMainMenu(() =>
		{
			Pet pet = new Pet();
			pet.Code = GameData.GetSpecialCode("P", 0, 0);
			GameData.PurchasePet(pet, 0, 0);
			// FacebookLoginGivesItsPetAndCashOnceThenLogsOut shows this value going from 0 to 1 to
			// 2 as the login pet and cash are given, so callers passing 2 start with that reward
			// already taken.
			GameData.eventData.LoginFacebook.set(loginFacebookReward);
			if(facebook)
				Manager_Facebook.instance.Login();
		});
		// Closing the daily login box lets the Top 100 open; the wait allows up to 10 seconds
		// before the test fails.
		Run("click MessageBox_GoToMailbox Click_BtnOK");
		Assert.True(StandIn.RunUntil(() => Find<Popup_Top100>() != null, 10));
		// One more second lets the boards fill before rows are read.
		StandIn.RunSeconds(1);
	}

	// closes the message boxes and the Top 100
	void Clear()
	{
		// Boxes can stack (the Top 100 reward message is one of them), so OK is clicked until none
		// is left.
		while(Find<MessageBox_OK>() != null)
			Run("click MessageBox_OK Click_BtnOK");
		Run("click Popup_NewTop100 Click_BtnClose");
	}

	static string[] Rows(CustomLeaderBoardUI board)
	{
		// Rows come in child order as "nick:points", so comparing arrays checks the ranking order
		// as well as the content.
		return board.GetComponentsInChildren<RankUserInfo>().Select(r => r.Lbl_NickName.Text + ":" + r.Lbl_DuelPoint.Text).ToArray();
	}

	[Fact]
	public void TopHundredShowsTheServersBoardsAndGivesLastWeeksRewardOnce()
	{
		// For type 0 the period is the week count, so week - 1 is last week's board.
		int week = Server.WeekCount;
		AddPlayer("u1", 1, 0, week, 300);
		Server.Scores.Add(new Score { Type = 0, Period = week, Did = Manager_Facebook.LocalID, Value = 200 });
		Server.Scores.Add(new Score { Type = 0, Period = week - 1, Did = Manager_Facebook.LocalID, Value = 50 });
		MainMenu(true);

		// the day's first login counts the day (daycount) and opens the Top 100 with last week's board and this week's
		Popup_Top100 top = Find<Popup_Top100>();
		// Sorted by value, 300 beats 200, which puts the local player second and makes Lbl_MyRank
		// read "2".
		Assert.Equal(new[] { "Nicku1:300", "Local Player:200" }, Rows(top.leaderboardCurrent));
		Assert.Equal(new[] { "Local Player:50" }, Rows(top.leaderboardLastWeek));
		Assert.Equal("2", top.leaderboardCurrent.Lbl_MyRank.Text);
		Assert.NotEmpty(PlayerPrefs.GetString("LeaderBoardType_Current_Latest"));
		// Last week the local player was alone and so came first. The reward text is formatted
		// with rank 1, 50 cash and 100 top points, and the next two asserts find those in TopPoint
		// and in the mailbox.
		Assert.Contains(string.Format(Localization.instance.Get("Top100Reward"), 1, 50, 100), Run("show MessageBox_OK"));
		Assert.Equal(100, GameData.user.TopPoint.get());
		Assert.Single(GameData.GetGifts(), g => g.Type == (int)GiftType.Cash && g.Count == 50);

		// renewing again within the renew time is refused; opening it again gives no second reward
		Assert.Contains("Please wait", Run("click leaderboardCurrent Click_BtnLoadLeaderBaord"));
		Run("click Popup_NewTop100 Click_BtnClose");
		// Reopening the Top 100 must not pay again: Top100Reward stays 1 and there is still a
		// single 50-count gift.
		Run("click Mng_MainUI Click_BtnRank");
		StandIn.RunSeconds(1);
		Assert.Equal(1, GameData.user.Top100Reward.get());
		Assert.Single(GameData.GetGifts(), g => g.Count == 50);
	}

	[Fact]
	public void LeadersShowEachCharactersBestAndRewardTheLeadersCharacterOnce()
	{
		// Leader boards (type 1) use a month key of Year * 12 + Month, so the scores below land in
		// the current month.
		int month = Server.ServerTime.Year * 12 + Server.ServerTime.Month;
		// u1 and u3 share character 0. Only each character's best is shown, so u3's 400 loses to
		// u1's 900, while u2 leads character 1 with 500.
		AddPlayer("u1", 0, 1, month, 900);
		AddPlayer("u2", 1, 1, month, 500);
		AddPlayer("u3", 0, 1, month, 400);
		MainMenu(false);
		Run("click Mng_MainUI Click_BtnRank");
		Run("click Popup_NewTop100 Click_BtnLeader");
		StandIn.RunSeconds(2);

		string shown = Run("show Popup_Leaders");
		Assert.Contains("Lbl_Name: Nicku1", shown);
		Assert.Contains("Lbl_Name: Nicku2", shown);
		Assert.DoesNotContain("Nicku3", shown);
		Assert.Equal(1, GameData.user.LeaderReward.get());
		Assert.Single(GameData.GetGifts(), g => g.Type == (int)GiftType.Cash && g.Sender == Localization.instance.Get("Mailbox_Sender_Leader"));
		// A second Renew still leaves a single leader gift, so the leader reward is not paid
		// twice.
		Find<Popup_Leaders>().Renew();
		Assert.Single(GameData.GetGifts(), g => g.Sender == Localization.instance.Get("Mailbox_Sender_Leader"));
	}

	[Fact]
	public void RandomUserShowsThatPlayersInfoOnceInTheRequestTime()
	{
		AddPlayer("u1", 1);
		// The nick is changed so the popup and opponentInfo can be checked against a distinct
		// name.
		Server.Users["u1"]["userNick"] = "Hunter";
		MainMenu(true, 2);
		// The random-user effect turns on once a random user has been picked for this player.
		Assert.True(StandIn.RunUntil(() => Find<Mng_MainUI>().PS_RandomUser.gameObject.activeSelf, 10));
		Clear();
		Run("click Mng_MainUI ShowRandomUser");
		Run("wait 2");
		Assert.Contains("Lbl_Name: Hunter", Run("show Popup_FriendInfo"));
		Assert.Equal("Hunter", GameData.opponentInfo.NickName);

		Run("click Mng_Popup HidePopup");
		// Asking for the same player again one second later falls inside the request time, so a
		// wait message is shown and no popup opens.
		Find<Mng_MainUI>().SetTargetUser("u1", string.Empty);
		Run("wait 1");
		Assert.Contains("Please wait", Run("click Mng_Popup Show_PopupFriendInfo"));
		Assert.Null(Find<Popup_FriendInfo>());
	}

	[Fact]
	public void UnknownPlayerOrNoRandomUserGivesAMessage()
	{
		MainMenu(false);
		Clear();
		// With no other players on the server there is no random user, and the handler shows the
		// Error text.
		Assert.Contains(Localization.instance.Get("Error"), Run("click Mng_MainUI ShowRandomUser"));
		Find<Mng_MainUI>().SetTargetUser("nobody", string.Empty);
		Run("click Mng_Popup Show_PopupFriendInfo");
		Assert.Contains(Localization.instance.Get("NoUserInDB"), Run("wait 2"));
	}

	[Fact]
	public void FriendListAndAdventureShowTheFacebookFriends()
	{
		// Only u2 exists on the server; Ann's id fbu1 has no user record.
		AddPlayer("u2", 0);
		Manager_Facebook.instance.friends.Add(new FriendData { ID = "fbu1", Name = "Ann", League = 2, Stage = 0, BestDamage = 900 });
		Manager_Facebook.instance.friends.Add(new FriendData { ID = "fbu2", Name = "Bob", League = 1, Stage = 1, BestDamage = 1900 });
		MainMenu(true, 2);
		Clear();
		string list = Run("click Mng_MainUI Click_BtnFriendList");
		// Friends are listed by BestDamage, highest first: Bob at 1,900 ranks 1 with his stage
		// name, and Ann at 900 ranks 2.
		Assert.Contains("1 | Bob | 1,900 | " + Localization.instance.Get("StageName1") + " | 2 | Ann | 900", list);
		Run("wait 1");

		// Bob's id fbu2 is u2's fb_cd, so tapping his row loads u2's info.
		Object.FindObjectsOfType(typeof(FriendInfoInTotal)).Cast<FriendInfoInTotal>().First(f => f.Lbl_UserName.Text == "Bob").SendMessage("Click_Btn");
		Run("wait 2");
		Assert.Contains("Lbl_Name: Nicku2", Run("show Popup_FriendInfo"));

		Run("click Mng_MainUI ShowAdventure");
		// Of the two friends, the adventure's friend list builds a single entry.
		Assert.Single(Find<Mng_Adventure>().SL_Friends.GetComponentsInChildren<FriendInfo>());
	}

	[Fact]
	public void FacebookLoginGivesItsPetAndCashOnceThenLogsOut()
	{
		MainMenu(false);
		Clear();
		Run("click Mng_MainUI Click_BtnLogin");
		// Confirming the login prompt logs in, and the thank-you message follows within two
		// seconds.
		Run("click MessageBox_OK Click_BtnOK");
		Assert.Contains(Localization.instance.Get("ThankYouLoginFacebook"), Run("wait 2"));
		Run("click MessageBox_OK Click_BtnOK");
		// The login pet is appended with head type 65 and LoginFacebook becomes 1. Closing the pet
		// popup moves it to 2 and mails 10 from the Facebook sender.
		Assert.Equal(65, GameData.pets.Last().TypeOfHead);
		Assert.Equal(1, GameData.eventData.LoginFacebook.get());
		Run("wait 10");
		Run("click Popup_GetPet Click_BtnClose");
		Run("wait 1");
		Assert.Equal(2, GameData.eventData.LoginFacebook.get());
		Assert.Single(GameData.GetGifts(), g => g.Count == 10 && g.Sender == Localization.instance.Get("Mailbox_Sender_Facebook"));
		Assert.Equal("Local Player", Find<Mng_MainUI>().Lbl_UserName.Text);
		// While logged in, index 0 of the login objects is active and the logout object is hidden;
		// logging out from the settings flips both.
		Assert.Equal(new[] { true, false }, new[] { Find<Mng_MainUI>().GO_StateInLogin[0].activeSelf, Find<Mng_MainUI>().GO_StateInLogOut.activeSelf });

		Run("click Mng_Popup Show_PopupSetting");
		Run("click Popup_Setting Click_BtnFaceBook");
		Assert.False(Manager_Facebook.instance.IsLogIn());
		Assert.Equal(Localization.instance.Get("NoName"), Find<Mng_MainUI>().Lbl_UserName.Text);
		Assert.Equal(new[] { false, true }, new[] { Find<Mng_MainUI>().GO_StateInLogin[0].activeSelf, Find<Mng_MainUI>().GO_StateInLogOut.activeSelf });
	}

	[Fact]
	public void InviteAsksForLoginThenInvitesEachFriendOnceADay()
	{
		Manager_Facebook.instance.friends.Add(new FriendData { ID = "fbu1", Name = "Ann" });
		Manager_Facebook.instance.friends.Add(new FriendData { ID = "fbu2", Name = "Bob" });
		MainMenu(false, 2);
		Clear();
		// Inviting while logged out asks for a login first, and confirming it logs in.
		Assert.Contains(Localization.instance.Get("NeedToFBLogin2"), Run("click Mng_MainUI Click_BtnInvite"));
		Run("click MessageBox_OK Click_BtnOK");
		Run("wait 2");
		Assert.True(Manager_Facebook.instance.IsLogIn());
		Assert.Contains(Localization.instance.Get("ShowFBAppRequest0"), Run("click Mng_MainUI Click_BtnInvite"));
		Run("click MessageBox_OK Click_BtnOK");
		Run("click Mng_MainUI Click_BtnInvite");
		Run("click MessageBox_OK Click_BtnOK");
		// After two invite rounds with two friends, both ids are stored and both counts are 2,
		// which is the number of friends rather than the number of rounds.
		Assert.True(GameData.IsExistInFBInviteID("fbu1") && GameData.IsExistInFBInviteID("fbu2"));
		Assert.Equal(2, GameData.eventData.InviteCount.get());
		Assert.Equal(2.0, GameData.user.InviteFriend);
	}

	[Fact]
	public void OtherPlayerPopupsOpenTheirPagesAndBoards()
	{
		// Type 2 is the tower board, read with period 0; its row shows the value through the
		// TowerCount text.
		AddPlayer("u1", 0, 2, 0, 12);
		MainMenu(true, 2);
		Clear();
		Run("click Mng_MainUI Click_BtnTower");
		StandIn.RunSeconds(2);
		Assert.Equal(new[] { "Nicku1:" + string.Format(Localization.instance.Get("TowerCount"), 12) }, Rows(Find<MessageBox_Tower>().GetComponentInChildren<CustomLeaderBoardUI>()));

		// A RankClanInfo is built on its own with ClanID "hunters"; confirming its question opens
		// a page whose address holds that id.
		RankClanInfo clan = Scenes.Root<RankClanInfo>("RankClanInfo", c => c.ClanID = "hunters");
		Assert.Contains(Localization.instance.Get("QGoToClanPage"), Run("click RankClanInfo Click_Btn"));
		Run("click MessageBox_OKCancel Click_BtnOK");
		Assert.Contains("http://afreeca.com/hunters", EtcPlugInManager.instance.OpenedUrls);

		GameData.URLLink = "http://example.com/event";
		Run("click Mng_MainUI Click_BtnCommunity");
		// The link opens GameData.URLLink and closes the community box.
		Run("click MessageBox_Community Click_BtnLink");
		Assert.Contains(GameData.URLLink, EtcPlugInManager.instance.OpenedUrls);
		Assert.Null(Find<MessageBox_Community>());

		Object.Instantiate(Resources.Load("MessageBox/MessageBox_Recommend"));
		// Input such as "drop table" is refused with the XString text, while "u1" is kept under
		// RecommendID.
		Run("type Txt_Input drop table");
		Assert.Contains(Localization.instance.Get("XString"), Run("click MessageBox_Recommend Click_BtnOK"));
		Run("type Txt_Input u1");
		Run("click MessageBox_Recommend Click_BtnOK");
		Assert.Equal("u1", PlayerPrefs.GetString("RecommendID"));
	}

	[Fact]
	public void LoggedInPlayerStartsLoggedInAndSavesOnTheServerAnHourLater()
	{
		BootToMainMenu();
		Run("click Mng_MainUI LoginFacebook");
		Run("wait 1");
		// Logging in does not save to the server straight away.
		Assert.False(Server.Saves.ContainsKey(Manager_Facebook.LocalID));
		// PlayerPrefs are saved before the reset so the restarted game reads the stored login and
		// data. The server clock is then moved two hours ahead so that more than an hour has
		// passed.
		PlayerPrefs.Save();
		StandIn.Reset();
		ResetGameData();
		Server.ServerTime = System.DateTime.Now.AddHours(2);
		StandIn.LoadScene(0);
		Assert.True(StandIn.RunUntil(() => Server.Saves.ContainsKey(Manager_Facebook.LocalID), 30), Output.ToString());
		Assert.True(Manager_Facebook.instance.IsLogIn());
	}
}
