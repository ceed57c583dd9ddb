/*
 * Special ranked-mode dialog: five radio buttons each pick a mode, and picking one loads its icon,
 * localized title and text, the player's best score and its leaderboard. Start hides the main top
 * deck and reselects the last played mode. Starting play checks login, a league threshold per mode
 * and coins, saves the mode and starts the game against a computer opponent. Closing restores the
 * top deck and resets GameData.SRankType to Normal.
 */
using System;
using UnityEngine;

public class MessageBox_SpecialRank : MonoBehaviour
{
	public UIRadioBtn[] RBtn_SpecialRank;
	
	public PackedSprite PS_Icon;
	public SpriteText Lbl_TitleSpecialRank;
	public SpriteText Lbl_ExplanationSpecialRank;
	public SpriteText Lbl_MyDuelPoint;

	public Transform Tf_LightFront;
	public Transform Tf_LightBack;
	public CustomLeaderBoardUI leaderboard;

	bool DownloadedData;
	/// <summary>
	/// Blocks a second start once StartSpecialRank has run; Start clears it.
	/// </summary>
	bool LoadNextScene;

	void Start()
	{
		Mng_MainUI.instance.GO_TopDeck.SetActive(false);
		LoadNextScene = false;
		// Setting Normal first keeps the RenewData call below from treating the restored mode as
		// already current and skipping the refresh.
		GameData.SRankType = SpecialRankType.Normal;

		// The stored value is (int)GameData.SRankType saved by StartSpecialRank, and the radio
		// index is that value minus 1. With no saved value, the default 1 selects index 0.
		ClickToggleButton(PlayerPrefs.GetInt("LastSpecialRank", 1) - 1);
	}

	void ClickToggleButton( int Index)
	{
		RBtn_SpecialRank[Index].Value = true;
		switch(Index)
		{
			case 0:			Click_BtnSpecialRank0();		break;
			case 1:			Click_BtnSpecialRank1();		break;
			case 2:			Click_BtnSpecialRank2();		break;
			case 3:			Click_BtnSpecialRank3();		break;
			case 4:			Click_BtnSpecialRank4();		break;
		}
	}

	void  Click_BtnSpecialRank0()
	{
		Manager_Flurry.Instance.LogEvent("Click_SpecialGame_0");
		RenewData(SpecialRankType.Speed);
	}

	void  Click_BtnSpecialRank1()
	{
		Manager_Flurry.Instance.LogEvent("Click_SpecialGame_1");
		RenewData(SpecialRankType.Bird);
	}

	void  Click_BtnSpecialRank2()
	{
		Manager_Flurry.Instance.LogEvent("Click_SpecialGame_2");
		RenewData(SpecialRankType.Big);
	}

	void  Click_BtnSpecialRank3()
	{
		Manager_Flurry.Instance.LogEvent("Click_SpecialGame_3");
		RenewData(SpecialRankType.Sniper);
	}

	void  Click_BtnSpecialRank4()
	{
		Manager_Flurry.Instance.LogEvent("Click_SpecialGame_4");
		RenewData(SpecialRankType.Ground);
	}

	public void RenewData(SpecialRankType srankType)
	{
		DownloadedData = false;
		// Returns early when the mode is already current, so clicking the same button again does
		// not reload the leaderboard.
		if( srankType == GameData.SRankType)
		{
			return;
		}

		GameData.SRankType = srankType;
		int Duelpoint = 0;
		int Index = 0;
		LeaderBoardType LBType = LeaderBoardType.Speical0;
		// Each mode maps to its best record, a zero-based Index for the icon frame and
		// localization keys, and a leaderboard. Example: Bird gives Index 1, keys
		// SpecialRankTitle2 and SpecialRankExplanation2, and LeaderBoardType.Speical1.
		switch( GameData.SRankType)
		{
			case SpecialRankType.Speed:
				Duelpoint = GameData.record.BestSpeed.get();
				Index = 0;
				LBType = LeaderBoardType.Speical0;
				break;
			case SpecialRankType.Bird:
				Duelpoint = GameData.record.BestBird.get();
				Index = 1;
				LBType = LeaderBoardType.Speical1;
				break;
			case SpecialRankType.Big:
				Duelpoint = GameData.record.BestBig.get();
				Index = 2;
				LBType = LeaderBoardType.Speical2;
				break;
			case SpecialRankType.Sniper:
				Duelpoint = GameData.record.BestSniper.get();
				Index = 3;
				LBType = LeaderBoardType.Speical3;
				break;
			case SpecialRankType.Ground:
				Duelpoint = GameData.record.BestGround.get();
				Index = 4;
				LBType = LeaderBoardType.Speical4;
				break;
		}

		PS_Icon.PlayAnim(Index);
		
		Lbl_TitleSpecialRank.Text = Localization.instance.Get("SpecialRankTitle" + (Index+1).ToString("N0"));
		Lbl_ExplanationSpecialRank.Text = Localization.instance.Get("SpecialRankExplanation" + (Index+1).ToString("N0"));
		// A best of 0 or less counts as no record and shows the localized placeholder instead of a
		// number.
		if(Duelpoint > 0)
		{
			Lbl_MyDuelPoint.Text = (Duelpoint).ToString("N0");
		}
		else
		{
			Lbl_MyDuelPoint.Text = Localization.instance.Get("NoRecordSpecialRank");
		}
		
		leaderboard.leaderboardType = LBType;
		leaderboard.LoadLeaderBaord(false);
	}

	void HideBlock()
	{
		GameServerManager.Instance.HideBlock();
	}

	void  Click_BtnGoToTower()
	{
		if( Manager_Facebook.instance.IsLogIn() == false)
		{
			Mng_MessageBox.instance.CreateMessageBox_OKCancel(Localization.instance.Get("CanNotPlayRankGameWithoutID"), Mng_MainUI.instance.gameObject, "LoginFacebook");
			FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
			return;
		}
		int MyLeauge = GameData.user.League.get();

		// League thresholds: Speed needs 3, Bird needs 6, and any other mode needs 9.
		if( GameData.SRankType == SpecialRankType.Speed)
		{
			if( MyLeauge < 3)
			{
				FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
				Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("NeedToSilverLeauge"));
				return;
			}
		}
		else if( GameData.SRankType == SpecialRankType.Bird)
		{
			if( MyLeauge < 6)
			{
				FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
				Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("NeedToGoldLeague"));
				return;
			}
		}
		else 
		{
			if( MyLeauge < 9)
			{
				FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
				Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("NeedToGodLeague"));
				return;
			}
		}

		StartSpecialRank();
	}

	void StartSpecialRank()
	{
		if( LoadNextScene)	return;
		LoadNextScene = true;

		// When IsEnoughCoin returns false or SRankType casts to 0, the dialog closes instead. The
		// LastSpecialRank value saved here is what Start reads back next time.
		if( Mng_MainUI.instance.IsEnoughCoin() && (int)GameData.SRankType != 0)
		{
			GameData.OnRankGame = true;
			GameData.opponentInfo = GameData.GetComputerSpecialRank((int)GameData.SRankType);
			PlayerPrefs.SetInt("LastSpecialRank", (int)GameData.SRankType);
			Mng_MainUI.instance.GameStart();
		}
		else
		{
			Click_BtnClose();
		}
	}

	void  Click_BtnClose()
	{
		Mng_MainUI.instance.GO_TopDeck.SetActive(true);
		GameData.SRankType = SpecialRankType.Normal;
		Destroy( gameObject);
	}

	void FixedUpdate()
	{
		// The lights turn in opposite directions, the front at 8 and the back at 4 degrees per
		// second. Inside FixedUpdate, Time.deltaTime returns the fixed step, so the rate holds.
		Tf_LightFront.Rotate(Vector3.forward * Time.deltaTime * -8);
		Tf_LightBack.Rotate(Vector3.forward * Time.deltaTime * 4);
	}
}
