/*
 * These tests check the game-server manager against the test server. A check-server call fills in
 * the game's season, gold rate, event and version, then calls a named method on a probe object.
 * Maintenance, or a newer server version, shows a box whose OK quits the game. A posted score
 * comes back in the leaderboard. CheckServer registers the probe as the callback before it sends
 * the request, then waits three seconds, so each test reads the probe after the reply.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CheckServerProbe : MonoBehaviour
{
	public string Message;
	/// <summary>
	/// The manager calls this method by name with the server's message; Message stays null when the
	/// check stops the game.
	/// </summary>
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
		// The season name comes back wrapped in brackets.
		Assert.Equal("[Spring]", GameData.game.SeasonName);
		Assert.Equal(150, GameData.game.goldRate.get());
		Assert.Equal(2, GameData.game.eventType.get());
		Assert.Equal(3, AManager.instance.Version.get());
		Assert.Equal(1, GameData.game.NewUser.get());
	}

	[Fact]
	public void SucceedingLastAttemptShowsNoReconnectBox()
	{
		BootNewPlayer();
		// With RetryCount already at 1, a successful check must leave no Error_Reconnect text in
		// the output two seconds later.
		GameServerManager.Instance.RetryCount = 1;
		Assert.NotNull(CheckServer().Message);
		Run("wait 2");
		Assert.DoesNotContain(Localization.instance.Get("Error_Reconnect"), Output.ToString());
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
		// A server version of "2.0" counts as newer than the client: the box asks for an update,
		// and its OK both quits and opens the app download address.
		Server.Version = "2.0";
		Assert.Null(CheckServer().Message);
		Assert.Contains("[MessageBox_OK] " + Localization.instance.Get("NeedToUpdate"), Output.ToString());
		Assert.Contains("== quit ==", Run("click MessageBox_OK Click_BtnOK"));
		Assert.Equal(Manager_PlugIn.GetAppDownloadURL(), StandIn.OpenedURLs.Last());
	}

	[Fact]
	public void PostedScoreIsListedInLeaderboard()
	{
		BootToMainMenu();
		GameServerManager.Instance.PostScore("did-9", LeaderBoardType.Current, 777);
		// PostScore does not finish in the call, so the test waits up to 10 s for the server to
		// store a score before it loads the board.
		Assert.True(StandIn.RunUntil(() => Server.Scores.Any(), 10));
		GameServerManager.Instance.LoadLeaderboard("did-9", LeaderBoardType.Current);
		Run("wait 2");
		RankDataUser board = Popup_Top100.GetRankDataUser(LeaderBoardType.Current);
		Assert.Equal(new[] { 1, 777 }, new[] { (int)board.MyRank, board.MyScore });
		Assert.Equal(new object[] { "did-9", 777 }, new object[] { board.rankList.Single().UserID, board.rankList[0].DuelPoint });
	}
}
