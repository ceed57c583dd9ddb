/*
 * Drives rank play from the main menu against the Server object, which records posted scores and
 * user fields. StrongTeam fills both pet slots before each boot's own edit, and BootLoggedIn then
 * taps the Facebook login and checks it. PlayToResult waits first for the play scene and its
 * GameManager, then for the given result popup. Posted waits up to 15 seconds for any score of a
 * type and then reads this player's one under a lock on Server.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Rank games against the servers stand-in, the special rank, the tower, escapes on pause and the league popup.
public class RankTests : GameTest
{
	/// <summary>
	/// The id this player's scores and user record are stored under on Server.
	/// </summary>
	const string MyID = "100000000000001";

	// two top pets (level 29, class 8, fed runes) in the team: enough to beat a bot of the league and the first tower floor
	static void StrongTeam()
	{
		for(int i = 0; i < 2; i++)
		{
			Pet pet = SelectNewPet(162, i);
			pet.Level.set(29);
			pet.AddRateRuneDamage(2f);
		}
	}

	void BootLoggedIn(Action edit)
	{
		BootToMainMenu(() => { StrongTeam(); edit(); });
		Run("click Mng_MainUI LoginFacebook");
		Run("wait 1");
		Assert.True(Manager_Facebook.instance.IsLogIn());
	}

	void PlayToResult<T>() where T : UnityEngine.Object
	{
		Assert.True(StandIn.RunUntil(() => Application.loadedLevel == 3 && Find<GameManager>() != null, 40), Output.ToString());
		Assert.True(StandIn.RunUntil(() => Find<T>() != null, 200), Output.ToString());
		Run("wait 1");
	}

	Score Posted(int type)
	{
		StandIn.RunUntil(() => Server.Scores.Any(s => s.Type == type), 15);
		lock(Server)
			return Server.Scores.FirstOrDefault(s => s.Type == type && s.Did == MyID);
	}

	[Fact]
	public void RankGameAgainstABotMovesTheLeagueAndPostsTheScore()
	{
		BootLoggedIn(() =>
		{
			GameData.user.RankPoint.set(250);
			GameData.user.Tier.set(2);
			GameData.user.BestRankPoint.set(200);
		});
		// Daily mission 0 becomes a rank-game mission at 0, so the win can be seen counting it.
		GameData.dailyMissions[0].Mission_Type = (int)DailyMissionType.RankGame;
		GameData.dailyMissions[0].Mission_Value = 0;
		Run("click Mng_MainUI Click_BtnRankGame");
		Run("click MessageBox_SelectRankGame Click_BtnRankGame");
		Assert.True(StandIn.RunUntil(() => Application.loadedLevel == 3, 40));
		Assert.True(GameData.OnRankGame);
		Assert.Equal("bot", GameData.opponentInfo.UserID);
		// Five coins remain after the start.
		Assert.Equal(5, GameData.user.Coin.get());
		PlayToResult<Popup_DuelPoint>();

		// ResultInfo's formula: a win over a bot of the same league and tier gives 55 - 5 + (share - 0.5) * 10 points
		float mine = Mathf.CeilToInt(Mng_PlayData.instance.playerDatas[0].GetTotalDamage());
		float share = mine / Mng_PlayData.instance.DamageTotal - 0.5f;
		Assert.True(share >= 0f);
		// Example: 700 of 1000 damage gives share 0.2, so 250 + 50 + (int)2 = 302; the cast
		// truncates. That puts the player in league 1, tier 0.
		Assert.Equal(250 + 50 + (int)(share * 10), GameData.user.RankPoint.get());
		Assert.Equal(1, GameData.user.League.get());
		Assert.Equal(0, GameData.user.Tier.get());
		// Today's duel points are the damage plus 2% rounded up: 1000 damage gives 1020, posted as
		// score types 0 and 1.
		Assert.Equal(Mathf.CeilToInt(mine + Mathf.CeilToInt(mine * 0.02f)), GameData.user.TodayDuelPoint.get());
		Assert.Equal(1, GameData.record.WinRankGame.get());
		Assert.Equal(1, GameData.dailyMissions[0].Mission_Value);
		Assert.Equal(GameData.user.TodayDuelPoint.get(), Posted(0).Value);
		Assert.Equal(GameData.user.TodayDuelPoint.get(), Posted(1).Value);
		lock(Server)
			Assert.Equal("1", Server.Users[MyID]["league_level"]);

		// closing the duel points shows the league going up, with the league-up reward once for the best league
		Run("wait 3");
		Run("click Popup_DuelPoint ClosePopup");
		Run("wait 8");
		Assert.Contains("Bronze Star League", Run("show Popup_LeagueInfo"));
		// BestRankPoint becomes 300 and a league-up gift of 2 gems is mailed.
		Assert.Equal(300, GameData.user.BestRankPoint.get());
		Assert.Contains(GameData.GetGifts(), g => g.Type == (int)GiftType.Cash && g.Count == 2 && g.Message == "League up reward: 2 gems.");
		Run("click Popup_LeagueInfo ClosePopup");
		Run("click Popup_GameResult Click_BtnOK");
		Assert.True(StandIn.RunUntil(() => Application.loadedLevel == 2 && Find<Mng_MainUI>() != null, 10));
		Run("wait 1");
		// The tier label is one above the stored tier, here 0 shown as Tier 1.
		Assert.Equal("Tier 1", Find<Mng_MainUI>().Lbl_Tier.Text);
		Assert.Equal(1, Find<Mng_MainUI>().PS_League.CurAnimIndex);
	}

	[Fact]
	public void BotWithOnlyASecondPetFieldsItInTheFirstSlot()
	{
		BootToMainMenu(StrongTeam);
		PlayerData bot = new PlayerData();
		// A bot with only pet1 set: SetLevel moves it into pet0 and leaves pet1 with head -1.
		bot.pet1 = new Pet("B1", 162, 0f);
		bot = GameData.SetLevel(bot);
		Assert.Equal(new[] { 162, -1 }, new[] { bot.pet0.TypeOfHead, bot.pet1.TypeOfHead });
	}

	[Fact]
	public void RankModesRefuseWhatTheirGatesRefuse()
	{
		BootToMainMenu(() => GameData.record.TotalRankGame.set(5));
		Run("click Mng_MainUI Click_BtnRankGame");
		// Gates answer in order: no pet, no Facebook login, league too low for special modes; the
		// tower adds its login and all-stages checks, and 0 coins asks to buy more.
		Assert.Contains("Put at least one pet in your team.", Run("click MessageBox_SelectRankGame Click_BtnRankGame"));
		StrongTeam();
		Run("click Mng_MainUI Click_BtnRankGame");
		Assert.Contains("Log in with Facebook to play this mode.", Run("click MessageBox_SelectRankGame Click_BtnRankGame"));
		Run("click Mng_MainUI Click_BtnRankGame");
		Assert.Contains("Special modes open in the Silver League.", Run("click MessageBox_SelectRankGame Click_BtnSpecialRank"));
		Run("click Mng_MainUI Click_BtnTower");
		Assert.Contains("Log in with Facebook to play this mode.", Run("click MessageBox_Tower Click_BtnGoToTower"));
		Run("click Mng_MainUI LoginFacebook");
		Run("wait 1");
		Assert.Contains("Clear every stage to enter the Tower.", Run("click MessageBox_Tower Click_BtnGoToTower"));
		Run("click MessageBox_Tower Click_BtnClose");
		GameData.user.Coin.set(0);
		Run("click MessageBox_SelectRankGame Click_BtnClose");
		Run("click Mng_MainUI Click_BtnRankGame");
		Assert.Contains("No coins left. Get more?", Run("click MessageBox_SelectRankGame Click_BtnRankGame"));
		// League 3 opens special modes, but the Bird hunt wants the Gold League, so scene 2 stays
		// and BestBird is untouched.
		GameData.user.Coin.set(6);
		GameData.user.League.set(3);
		Run("click Mng_MainUI Click_BtnRankGame");
		Run("click MessageBox_SelectRankGame Click_BtnSpecialRank");
		Run("click MessageBox_SpecialRank Click_BtnSpecialRank1");
		Assert.Contains("Reach the Gold League to play this mode.", Run("click MessageBox_SpecialRank Click_BtnGoToTower"));
		Assert.Equal(2, Application.loadedLevel);
		Assert.Equal(0, GameData.record.BestBird.get());

		// from the Gold League the Bird hunt starts: birds only, no wall
		GameData.user.League.set(6);
		Run("click MessageBox_SpecialRank Click_BtnGoToTower");
		Assert.True(StandIn.RunUntil(() => Application.loadedLevel == 3 && Find<GameManager>() != null, 10));
		Run("wait 1");
		Assert.Equal(SpecialRankType.Bird, GameData.SRankType);
		Assert.Equal(8, Mng_Spawner.MaxCountOfEnemies);
		Assert.True(Find<GameManager>().GO_Wall == null);
		// Bird is saved as LastSpecialRank 2, with eight enemies and no wall.
		Assert.Equal(2, PlayerPrefs.GetInt("LastSpecialRank", 0));
	}

	[Fact]
	public void SpeedHuntKeepsItsBestRecordAndPostsIt()
	{
		BootLoggedIn(() =>
		{
			GameData.user.League.set(3);
			GameData.user.RankPoint.set(900);
		});
		Run("click Mng_MainUI Click_BtnRankGame");
		Run("click MessageBox_SelectRankGame Click_BtnSpecialRank");
		Assert.Contains("Speed Hunt", Run("click MessageBox_SpecialRank Click_BtnSpecialRank0") + Run("show MessageBox_SpecialRank"));
		Run("click MessageBox_SpecialRank Click_BtnGoToTower");
		PlayToResult<Popup_DuelPoint>();
		// Speed Hunt fields one enemy; its best record is damage plus 12% rounded up (1000 gives
		// 1120), posted as type 3, with rank points and the rank game count untouched.
		Assert.Equal(1, Mng_Spawner.MaxCountOfEnemies);
		float mine = Mathf.CeilToInt(Mng_PlayData.instance.playerDatas[0].GetTotalDamage());
		Assert.Equal(Mathf.CeilToInt(mine + Mathf.CeilToInt(mine * 0.12f)), GameData.record.BestSpeed.get());
		Assert.Equal(900, GameData.user.RankPoint.get());
		Assert.Equal(0, GameData.record.TotalRankGame.get());
		Assert.Equal(GameData.record.BestSpeed.get(), Posted(3).Value);
	}

	[Fact]
	public void TowerWinClimbsAFloorAndPostsIt()
	{
		// Max stage × 16 counts as every stage cleared, which opens the tower.
		BootLoggedIn(() => GameData.user.Stage.set(VC_Function.GetMaxStage() * 16));
		Assert.Contains("Floor 1", Run("click Mng_MainUI Click_BtnTower"));
		Assert.Contains("Challenge Tower floor 1?", Run("click MessageBox_Tower Click_BtnGoToTower"));
		Run("click MessageBox_OKCancel Click_BtnOK");
		PlayToResult<Popup_GameResult>();
		// Floor 1's opponent is Tower Guard 1; the win raises TowerCount to 1 and posts 1 as type
		// 2.
		Assert.Equal("Tower Guard 1", Mng_PlayData.instance.playerDatas[1].Lbl_Name.Text);
		Assert.Equal(1, GameData.user.TowerCount.get());
		Assert.Equal(1, Posted(2).Value);
	}

	[Fact]
	public void LeavingARankGameTwelveSecondsCountsAnEscape()
	{
		BootToMainMenu(() =>
		{
			StrongTeam();
			GameData.user.RankPoint.set(250);
			GameData.user.Tier.set(2);
		});
		GameData.eventData.EscapeCount = 3;
		Run("click Mng_MainUI Click_BtnRankGame");
		Run("click MessageBox_SelectRankGame Click_BtnRankGame");
		Assert.True(StandIn.RunUntil(() => Application.loadedLevel == 3 && Find<GameManager>() != null, 40));
		// A pause and resume with no time passed is not an escape.
		Run("pause");
		Run("resume");
		Assert.Equal(3, GameData.eventData.EscapeCount);

		Run("pause");
		// Moving the server time on by 13 seconds during the pause passes twelve seconds, so the
		// resume counts the fourth escape, takes 15 points (250 to 235) and drops the opponent.
		GameServerManager.Instance.RefreshTimeGapWithServer(GameServerManager.Instance.GetCurrentServerTime().AddSeconds(13));
		Assert.Contains("You left rank games 4 times. You lost rank points.", Run("resume"));
		Assert.Equal(4, GameData.eventData.EscapeCount);
		Assert.Equal(235, GameData.user.RankPoint.get());
		Assert.Null(GameData.opponentInfo);
		Run("click MessageBox_OK Click_BtnOK");
		Assert.True(StandIn.RunUntil(() => Application.loadedLevel == (int)LevelName.SELECT, 5));
		// After the return the time scale is 1 again, so the pause leaves no stopped time behind.
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void LeagueInfoShowsTheLeagueTierAndPoints()
	{
		BootToMainMenu(() =>
		{
			GameData.user.League.set(4);
			GameData.user.Tier.set(1);
			GameData.user.RankPoint.set(1342);
		});
		Run("click Mng_Popup Show_PopupUserInfo");
		string shown = Run("show Popup_LeagueInfo");
		// League 4, tier 1 shows as Silver Star League, Tier 2.
		Assert.Contains("Lbl_CurrentLeague: Silver Star League", shown);
		Assert.Contains("Lbl_CurrentTier: Tier 2", shown);
		Assert.Contains("Prg_RankPoint: 42%", shown);
		Assert.Equal(4, Find<Popup_LeagueInfo>().PS_CurrentLeague.CurAnimIndex);
		Run("click Popup_LeagueInfo ClosePopup");
		Assert.Null(Find<Popup_LeagueInfo>());
	}
}
