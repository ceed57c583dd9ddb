using System.Linq;
using UnityEngine;
using Xunit;

public class CheckServerProbe : MonoBehaviour
{
	public string Message;
	void OnChecked(string msg) { Message = msg; }
}

public class ServerTests : GameTest
{
	CheckServerProbe CheckServer()
	{
		CheckServerProbe probe = new GameObject("Probe").AddComponent<CheckServerProbe>();
		GameServerManager.Instance.SetCallback(probe.gameObject, "OnChecked");
		GameServerManager.Instance.CheckServer("did-1");
		Run("wait 3");
		return probe;
	}

	[Fact]
	public void CheckServerFillsGameAndCallsBack()
	{
		BootNewPlayer();
		Server.SeasonName = "Spring";
		Server.GoldRate = 150;
		Server.EventType = 2;
		Server.EventFinishTime = System.DateTime.Now.AddDays(1);
		Server.ClientVersion = 3;
		Server.Notice = "Welcome back";
		Assert.Equal("Welcome back", CheckServer().Message);
		Assert.Equal("[Spring]", GameData.game.SeasonName);
		Assert.Equal(150, GameData.game.goldRate.get());
		Assert.Equal(2, GameData.game.eventType.get());
		Assert.Equal(3, AManager.instance.Version.get());
		Assert.Equal(1, GameData.game.NewUser.get());
	}

	[Fact]
	public void FixOrNewerVersionStopsTheGame()
	{
		BootNewPlayer();
		Server.Fix = true;
		Server.FixMessage = "Back at noon";
		Assert.Null(CheckServer().Message);
		Assert.Contains("[MessageBox_OK] Back at noon", Output.ToString());
		Assert.Contains("== quit ==", Run("click MessageBox_OK Click_BtnOK"));

		StandIn.QuitRequested = false;
		Server.Fix = false;
		Server.Version = "2.0";
		Assert.Null(CheckServer().Message);
		Assert.Contains("[MessageBox_OK] " + Localization.instance.Get("NeedToUpdate"), Output.ToString());
		Assert.Contains("== quit ==", Run("click MessageBox_OK Click_BtnOK"));
		Assert.Equal(Manager_PlugIn.GetAppDownloadURL(), StandIn.OpenedURLs.Last());
	}

	[Fact]
	public void SaveDataThenLoadDataBringsSaveBack()
	{
		BootToMainMenu(() => GameData.user.Gold.set(4321));
		Manager_Facebook.instance.Login();
		GameServerManager.Instance.SaveData(false);
		Assert.True(StandIn.RunUntil(() => Server.Saves.ContainsKey(Manager_Facebook.LocalID), 10));

		PlayerPrefs.DeleteAll();
		GameData.user.Gold.set(0);
		GameServerManager.Instance.LoadData(Manager_Facebook.LocalID, false);
		Assert.Contains(Localization.instance.Get("SuccessLoadData"), Run("wait 3"));
		Assert.Equal(4321, GameData.user.Gold.get());
		Assert.False(string.IsNullOrEmpty(PlayerPrefs.GetString("GameData")));
		// the main menu's own box ("Log in with Facebook ...") is open first: the player closes both
		Assert.Contains("== scene 2_MainMenu ==", Run("click MessageBox_OK Click_BtnOK") + Run("click MessageBox_OK Click_BtnOK") + Run("wait 2"));
		Assert.Contains("Lbl_Gold: 4,321", Run("show"));
	}

	[Fact]
	public void PostedScoreIsListedInLeaderboard()
	{
		BootToMainMenu();
		GameServerManager.Instance.PostScore("did-9", LeaderBoardType.Current, 777);
		Assert.True(StandIn.RunUntil(() => Server.Scores.Any(), 10));
		GameServerManager.Instance.LoadLeaderboard("did-9", LeaderBoardType.Current);
		Run("wait 2");
		RankDataUser board = Popup_Top100.GetRankDataUser(LeaderBoardType.Current);
		Assert.Equal(new[] { 1, 777 }, new[] { (int)board.MyRank, board.MyScore });
		Assert.Equal(new object[] { "did-9", 777 }, new object[] { board.rankList.Single().UserID, board.rankList[0].DuelPoint });
	}

	[Fact]
	public void CouponGivesGiftOnceAndUnknownIsRefused()
	{
		BootToMainMenu();
		Server.Coupons["HUNT30"] = new Coupon { Item = (int)GiftType.Cash, Quantity = "30" };
		int before = GameData.GetGifts().Length;
		GameServerManager.Instance.CheckCoupon("did-1", "HUNT30");
		Run("wait 2");
		Gift gift = GameData.GetGifts().Skip(before).Single();
		Assert.Equal(new object[] { (int)GiftType.Cash, 30 }, new object[] { gift.Type, gift.Count });
		Assert.True(Server.Coupons["HUNT30"].Used);

		GameServerManager.Instance.CheckCoupon("did-1", "HUNT30");
		Assert.Contains(Localization.instance.Get("UsedCoupon"), Run("wait 2"));
		Run("click MessageBox_OK Click_BtnOK");
		GameServerManager.Instance.CheckCoupon("did-1", "NOPE");
		Assert.Contains(Localization.instance.Get("NotCoupon"), Run("wait 2"));
		Assert.Equal(before + 1, GameData.GetGifts().Length);
	}
}
