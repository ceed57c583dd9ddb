// Playing a stage (3_Play) from the main menu: the start, the match, the player's controls and the result.
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
	// a pet of the given level equipped in the first slot, as bought in the pets popup
	static Pet EquipPet(int level)
	{
		// SelectNewPet puts a head-0 pet in slot 0; only its level is changed here.
		Pet pet = SelectNewPet(0, 0);
		pet.Level.set(level);
		return pet;
	}

	// the adventure map's mission button, its info popup and the start button
	string StartMission(int mission)
	{
		// Returns everything printed on the way, so callers can check refusals.
		Run("click Mng_MainUI ShowAdventure");
		Run("click Btn_Missions" + mission);
		return Run("click Popup_MissionInfo Click_BtnGameStart");
	}

	void StartMatch(int mission)
	{
		StartMission(mission);
		// A match has started once scene 3 is loaded and the state is Play; the collected output
		// is the failure message.
		Assert.True(StandIn.RunUntil(() => Application.loadedLevel == 3 && GameManager.gameState == GameState.Play, 30), Output.ToString());
	}

	void PlayToResult()
	{
		// 75 seconds cover the 60-second match and the result; the extra 1.5 seconds let the
		// result popup run on before the checks.
		Assert.True(StandIn.RunUntil(() => Find<Popup_GameResult>() != null, 75), Output.ToString());
		StandIn.RunSeconds(1.5f);
	}

	[Fact]
	public void StartTakesCoinAndLoadsPlay()
	{
		BootToMainMenu(() => EquipPet(1));
		StartMission(0);
		Assert.True(StandIn.RunUntil(() => Application.loadedLevel == 3, 10), Output.ToString());
		// Five coins remain, and stage and mission index 0 are saved for the play scene.
		Assert.Equal(5, GameData.user.Coin.get());
		Assert.Equal(0, PlayerPrefs.GetInt("StageIndex"));
		Assert.Equal(0, PlayerPrefs.GetInt("MissionIndex"));
	}

	[Fact]
	public void StartNeedsPetThenCoin()
	{
		BootToMainMenu();
		// The pet check comes before the coin check; with a pet but 0 coins the main menu (scene
		// 2) stays loaded.
		Assert.Contains(Localization.instance.Get("NeedToOnePetForGame"), StartMission(0));
		Run("click MessageBox_OK Click_BtnOK");
		EquipPet(1);
		GameData.user.Coin.set(0);
		Assert.Contains(Localization.instance.Get("WarnNotEnoughCoin"), Run("click Popup_MissionInfo Click_BtnGameStart"));
		StandIn.RunSeconds(1);
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void MissionInfoFillsAPreviewWithoutNameOrAnimalAndBirdPreviews()
	{
		BootToMainMenu(() => EquipPet(1));
		// set by reflection: a store in code would tell the engine stand-in's wiring that no scene authors these fields
		UserPreview preview = ((Popup_MissionInfo)Find<Mng_Popup>().popupMissionInfo).userPreview;
		// With these three fields null the preview must still fill the pet and weapon levels.
		foreach(string field in new[] { "Lbl_Name", "previewAnimal", "previewBird" })
			typeof(UserPreview).GetField(field).SetValue(preview, null);
		Run("click Mng_MainUI ShowAdventure");
		Run("click Btn_Missions0");
		Assert.StartsWith(Localization.instance.Get("Level"), preview.Lbl_Pet0Level.Text);
		Assert.NotEqual("-", preview.Lbl_WeaponLevel.Text);
	}

	[Fact]
	public void MatchRunsWithBothSidesAndEndsAtSixtySeconds()
	{
		BootToMainMenu(() => EquipPet(29).Skill.set((int)SkillType.FireBall));
		StartMatch(0);
		Assert.Equal(2, Object.FindObjectsOfType(typeof(AIPet)).Length);
		Assert.NotEmpty(Object.FindObjectsOfType(typeof(AIEnemy)));
		// The match finishes on the timer within 61 seconds, with PlayTime stopping at exactly 60.
		Assert.True(StandIn.RunUntil(() => GameManager.gameState == GameState.Finish, 61));
		Assert.Equal(60f, Mng_Timer.PlayTime);
		UserPlayData[] players = Mng_PlayData.instance.playerDatas;
		// FireBall on the level-29 pet must register skill damage as well as pet damage and a last
		// shot for the player.
		Assert.True(players[0].DamagePet0 > 0 && players[0].DamagePet0Skill > 0 && players[0].LastShot > 0);
		Assert.True(players[1].TotalFireCount > 0 && players[1].DamagePet0 > 0);
	}

	[Fact]
	public void PlayerAimsAndShootsAnEnemy()
	{
		BootToMainMenu(() => EquipPet(1));
		StartMatch(0);
		Transform player = Find<Mng_Control>().MyPlayer.transform;
		float yaw = player.eulerAngles.y;
		// A 60-pixel drag to the right from the screen centre turns the player.
		Run("touch 640 360");
		Run("touch 700 360");
		Run("release");
		Assert.NotEqual(yaw, player.eulerAngles.y);
		Run("click Mng_Control Btn_SniperMode");
		float zoom = Camera.main.fieldOfView;
		// Sniper mode narrows the view below 60, and the zoom slider at 1 narrows it further.
		Find<Mng_Control>().SD_Zoom.Value = 1f;
		Run("click SD_Zoom");
		Assert.True(Camera.main.fieldOfView < zoom && zoom < 60f);

		AIEnemy enemy = Find<AIEnemy>();
		float hp = enemy.GetCurrentHP();
		// Aimed one unit above the enemy's position; one shot must hurt or kill it and count as
		// one valid fire.
		player.LookAt(enemy.transform.position + Vector3.up);
		Run("click Btn_Fire");
		Assert.True(enemy.GetCurrentHP() < hp || enemy.IsDead);
		Assert.True(Mng_PlayData.instance.playerDatas[0].DamagePlayer > 0);
		Assert.Equal(1, Mng_PlayData.instance.playerDatas[0].ValidFireCount);
	}

	[Fact]
	public void SniperZoomCancelledBeforeTheHandsArriveKeepsTheWeaponCamera()
	{
		BootToMainMenu(() => EquipPet(1));
		StartMatch(0);
		Mng_Control control = Find<Mng_Control>();
		Assert.Equal(WeaponType.SniperGun, control.MyPlayer.weaponType);
		Run("click Mng_Control Btn_SniperMode");
		// Two toggles at once cancel the zoom before the hands arrive; a second later the weapon
		// camera must still be active.
		Run("click Mng_Control Btn_SniperMode");
		Run("wait 1");
		Assert.True(control.CameraWeapon.activeSelf);
	}

	[Fact]
	public void OpponentWithoutMuzzleStillShoots()
	{
		BootToMainMenu(() => EquipPet(1));
		StartMatch(0);
		Player opponent = System.Array.Find(Object.FindObjectsOfType(typeof(Player)), o => ((Player)o).Index == 1) as Player;
		// Without a muzzle the opponent must still damage the player within 30 seconds.
		opponent.muzzle = null;
		Assert.True(StandIn.RunUntil(() => Mng_PlayData.instance.playerDatas[1].DamagePlayer > 0, 30));
	}

	[Fact]
	public void SkillsAppearAroundTheirPetWhereverItStands()
	{
		BootToMainMenu(() => EquipPet(1));
		StartMatch(0);
		Vector3 center = new Vector3(30f, 0f, 30f);
		// The random point lies within 5 units of the centre but not on it.
		Vector3 pos = Mng_Spawner.GetRandomPosNearBy(center, 5f);
		Assert.NotEqual(center, pos);
		Assert.True(Vector3.Distance(pos, center) <= 5f);
	}

	[Fact]
	public void PauseStopsTheClockUntilContinued()
	{
		BootToMainMenu(() => EquipPet(1));
		StartMatch(0);
		Assert.Contains("[MessageBox_Pause]", Run("click GameManager Btn_Pause"));
		float time = Mng_Timer.PlayTime;
		Run("wait 2");
		// While paused the clock does not move; after continuing, one second must add at least
		// 0.9, leaving room for frame steps.
		Assert.Equal(time, Mng_Timer.PlayTime);
		Run("click MessageBox_Pause Click_BtnContinue");
		Run("wait 1");
		Assert.True(Mng_Timer.PlayTime > time + 0.9f);
		Run("click GameManager Btn_Pause");
		Assert.Contains("== scene 2_MainMenu ==", Run("click MessageBox_Pause Click_BtnGoToMain"));
	}

	[Fact]
	public void WonStagePaysGoldAndMovesTheStageOn()
	{
		BootToMainMenu(() =>
		{
			EquipPet(20);
			GameData.user.Stage.set(3);
		});
		StartMatch(3);
		PlayToResult();
		// Share is the player's part of all damage; the win needs more than half.
		float share = Mng_PlayData.instance.playerDatas[0].GetTotalDamage() / Mng_PlayData.instance.DamageTotal;
		Assert.True(share > 0.5f);
		// Gold is (1000 + stage 3 × 10) times one plus the share over half, capped at 0.5: a share
		// of 0.8 gives ceil(1030 × 1.3) = 1339 on top of the starting 5000.
		int gold = Mathf.CeilToInt((1000f + 3 * 10) * (1f + Mathf.Min(share - 0.5f, 0.5f)));
		Assert.Equal(5000 + gold, GameData.user.Gold.get());
		Assert.Contains("+" + gold.ToString("N0"), Run("show Popup_GameResult"));
		Assert.Equal(4, GameData.user.Stage.get());
		// The stage moves from 3 to 4 and the pet's LevelUp becomes 1.
		Assert.Equal(1, GameData.pets[0].LevelUp);
		Assert.Contains("== scene 2_MainMenu ==", Run("click Popup_GameResult Click_BtnOK") + Run("wait 2"));
		// Back in the main menu a mission-clear mail for 1500 is stored.
		Assert.Contains(string.Format(Localization.instance.Get("Mailbox_Message_MissionClear"), 1500), PlayerPrefs.GetString("Mailbox"));
	}

	[Fact]
	public void LostStagePaysTheLossShare()
	{
		BootToMainMenu(() =>
		{
			EquipPet(1);
			// Stage 95 is 16 × 5 + 15, the values the loss formula uses: ceil((1000 + 5 × 500 + 15
			// × 10) × 0.33) = ceil(1204.5) = 1205 gold.
			GameData.user.Stage.set(16 * 5 + 15);
			GameData.user.LoseCount = 3;
		});
		StartMatch(15);
		PlayToResult();
		Assert.True(Mng_PlayData.instance.playerDatas[0].GetTotalDamage() < Mng_PlayData.instance.DamageTotal * 0.5f);
		Assert.True(Mng_PlayData.instance.playerDatas[1].DamagePlayer > 0);
		Assert.Equal(5000 + Mathf.CeilToInt((1000f + 5 * 500 + 15 * 10) * 0.33f), GameData.user.Gold.get());
		Assert.Equal(16 * 5 + 15, GameData.user.Stage.get());
		Assert.NotNull(Find<Popup_HowToWin>());
		// A loss with LoseCount 3 shows Popup_HowToWin and resets the count to 0.
		Assert.Equal(0, GameData.user.LoseCount);
	}

	[Fact]
	public void MatchWithNoDamageOnEitherSideIsALoss()
	{
		BootToMainMenu(() =>
		{
			EquipPet(1);
			GameData.user.Stage.set(3);
		});
		StartMatch(3);
		// Setting the clock to 60 ends the match at once, before either side has done damage.
		Mng_Timer.PlayTime = 60f;
		PlayToResult();
		Assert.Equal(0f, Mng_PlayData.instance.DamageTotal);
		// No damage is a loss: ceil(1030 × 0.33) = 340 gold, the stage stays 3 and the pet gets no
		// level up.
		Assert.Equal(5000 + Mathf.CeilToInt((1000f + 3 * 10) * 0.33f), GameData.user.Gold.get());
		Assert.Equal(3, GameData.user.Stage.get());
		Assert.Equal(0, GameData.pets[0].LevelUp);
	}
}
