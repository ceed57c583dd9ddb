using System;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class RankTests : GameTest
{
	readonly ITestOutputHelper log;
	public RankTests(ITestOutputHelper log) { this.log = log; }

	[Fact]
	public void Explore()
	{
		BootToMainMenu(() => { Pet pet = new Pet(); pet.TypeOfHead = 3; pet.Code = GameData.GetSpecialCode("P", 3, 0); GameData.PurchasePet(pet, 0, 0); pet.Level.set(25); GameData.SetSelectedPetCode(0, pet.Code); });
		log.WriteLine("version " + AManager.instance.Version.get() + " pets " + GameData.pets.Count + " sel " + GameData.GetSelectedPetCode(0) + " coin " + GameData.user.Coin.get() + " league " + GameData.user.League.get());
		Manager_Facebook.instance.Login();
		GameData.user.RankPoint.set(250); GameData.user.Tier.set(2); GameData.user.BestRankPoint.set(200);
		log.WriteLine(Run("click Mng_MainUI Click_BtnRankGame"));
		log.WriteLine(Run("click MessageBox_SelectRankGame Click_BtnRankGame"));
		Assert.True(StandIn.RunUntil(() => Find<Popup_DuelPoint>() != null, 200));
		Mng_PlayData d = Mng_PlayData.instance;
		log.WriteLine("dmg " + d.playerDatas[0].GetTotalDamage() + " / " + d.DamageTotal + " opp " + GameData.opponentInfo?.League);
		log.WriteLine("rp " + GameData.user.RankPoint.get() + " L" + GameData.user.League.get() + " T" + GameData.user.Tier.get() + " today " + GameData.user.TodayDuelPoint.get() + " total " + GameData.record.TotalRankGame.get());
		foreach (var m in GameData.dailyMissions) log.WriteLine("dm " + m.Mission_Type + "=" + m.Mission_Value);
		foreach (var sc in Server.Scores) log.WriteLine("score " + sc.Type + " " + sc.Did + " " + sc.Value);
		log.WriteLine(Run("wait 5"));
		log.WriteLine(Run("click Popup_DuelPoint ClosePopup"));
		log.WriteLine(Run("wait 8"));
		log.WriteLine(Run("show Popup_LeagueInfo"));
		log.WriteLine("gifts " + GameData.GetGifts().Length + " best " + GameData.user.BestRankPoint.get());
		log.WriteLine(Run("click Popup_LeagueInfo ClosePopup"));
		log.WriteLine(Run("click Popup_GameResult Click_BtnOK"));
		log.WriteLine(Run("wait 5"));
		log.WriteLine(Run("show Mng_MainUI"));
		log.WriteLine("scene " + Application.loadedLevel);
		foreach (var sc in Server.Scores) log.WriteLine("score " + sc.Type + " " + sc.Did + " " + sc.Value);
		foreach (var u in Server.Users) log.WriteLine("user " + u.Key + " " + u.Value.Count);
	}

	void Strong()
	{
		for(int i = 0; i < 2; i++)
		{
			Pet pet = new Pet(); pet.TypeOfHead = 19; pet.Code = GameData.GetSpecialCode("P", 19, i); GameData.PurchasePet(pet, 0, 0); pet.Level.set(29); GameData.SetSelectedPetCode(i, pet.Code);
		}
		for(int i = 0; i < 3; i++)
		{
			Rune rune = new Rune(); rune.Class.set(9); rune.Level.set(4); rune.Code = GameData.GetSpecialCode("R", 9, i); GameData.PurchaseRune(rune, 0, 0); GameData.SetSelectedRuneCode(i, rune.Code);
		}
	}

	[Fact]
	public void ExploreSpecial()
	{
		BootToMainMenu(() => { Strong(); GameData.user.League.set(3); GameData.user.RankPoint.set(900); });
		Manager_Facebook.instance.Login();
		log.WriteLine(Run("click Mng_MainUI Click_BtnRankGame"));
		log.WriteLine(Run("click MessageBox_SelectRankGame Click_BtnSpecialRank"));
		log.WriteLine(Run("wait 2"));
		log.WriteLine(Run("click MessageBox_SpecialRank Click_BtnSpecialRank0"));
		log.WriteLine(Run("wait 2"));
		log.WriteLine(Run("show MessageBox_SpecialRank"));
		log.WriteLine(Run("click MessageBox_SpecialRank Click_BtnGoToTower"));
		log.WriteLine(Run("wait 3"));
		log.WriteLine("scene " + Application.loadedLevel + " srank " + GameData.SRankType + " opp " + GameData.opponentInfo?.NickName + " wall " + (Find<GameManager>() != null && Find<GameManager>().GO_Wall != null) + " max " + Mng_Spawner.MaxCountOfEnemies);
		Assert.True(StandIn.RunUntil(() => Find<Popup_DuelPoint>() != null, 200));
		log.WriteLine(Run("wait 5"));
		log.WriteLine("speed " + GameData.record.BestSpeed.get() + " rp " + GameData.user.RankPoint.get() + " total " + GameData.record.TotalRankGame.get() + " last " + PlayerPrefs.GetInt("LastSpecialRank", 0));
		foreach (var sc in Server.Scores) log.WriteLine("score " + sc.Type + " " + sc.Did + " " + sc.Value);
	}

	[Fact]
	public void ExploreTower()
	{
		BootToMainMenu(() => { Strong(); GameData.user.Stage.set(128); });
		Manager_Facebook.instance.Login();
		log.WriteLine(Run("click Mng_MainUI Click_BtnTower"));
		log.WriteLine(Run("click MessageBox_Tower Click_BtnGoToTower"));
		log.WriteLine(Run("click MessageBox_OKCancel Click_BtnOK"));
		log.WriteLine(Run("wait 3"));
		log.WriteLine("scene " + Application.loadedLevel + " opp " + GameData.opponentInfo?.NickName + " stage " + PlayerPrefs.GetInt("StageIndex", -1));
		Assert.True(StandIn.RunUntil(() => Find<Popup_GameResult>() != null, 200));
		log.WriteLine(Run("wait 5"));
		log.WriteLine("tower " + GameData.user.TowerCount.get());
		foreach (var sc in Server.Scores) log.WriteLine("score " + sc.Type + " " + sc.Did + " " + sc.Value);
	}
}
