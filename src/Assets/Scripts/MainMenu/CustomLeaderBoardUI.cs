/*
 * Shows one leaderboard type as a paged scroll list with the player's own rank panel, and limits
 * server downloads through a per-type renew timestamp kept in PlayerPrefs. LoadLeaderBaord
 * compares server time with that timestamp and either stamps a new time and asks GameServerManager
 * to fetch, or only redraws from cached data through RenewList. RenewList starts
 * RenewLeaderboard_InCoroutine, which reads the cached RankDataUser from Popup_Top100, fills the
 * my-info labels and instantiates one row per entry on the current page. For the LastWeek board
 * the coroutine also hands out a weekly top-100 reward and saves game data. CurrentPage is shared
 * by the arrow handlers and the coroutine.
 */
using UnityEngine;
using System;
using System.Text;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;

public class CustomLeaderBoardUI : MonoBehaviour {

	/// <summary>
	/// Rows per page: page n covers list indices n*25 up to n*25+24.
	/// </summary>
	private readonly int PageUserCount = 25;

	private readonly float LoadingTime = 0.2f;

	public GameObject MyInfo;
	public PackedSprite PS_Image;
	public SpriteText Lbl_Date;

	public SpriteText Lbl_MyRank;
	public SpriteText Lbl_MyDuelPoint;

	public SpriteText Lbl_RankInterval;
	public PackedSprite PS_Arrow;

	public SpriteText Lbl_TitleMyRank;
	public SpriteText Lbl_TitleMyDuelPoint;

	public SpriteText Lbl_NoRanker;

	public UIScrollList SL_Leaderboard;
	
	public UIButton Btn_Left;

	public UIButton Btn_Right;
	
	public LeaderBoardType leaderboardType;
	
	/// <summary>
	/// Only checked in Start for boards other than LastWeek; LastWeek always just redraws cached
	/// data.
	/// </summary>
	public bool OnAutoDownload = false;
	
	/// <summary>
	/// Lbl_MyDuelPoint is only overwritten on redraw when this is true.
	/// </summary>
	public bool OnRenewMyScore;
	
	/// <summary>
	/// Zero-based page index used to slice rankList.
	/// </summary>
	int CurrentPage = 0;
	
	void Start () 
	{
		if(leaderboardType != LeaderBoardType.LastWeek)
		{
			if(OnAutoDownload == true)
			{
				LoadLeaderBaord(false);
			}
		}
		else
		{
			RenewList();
		}
	}
		
	void Click_BtnLoadLeaderBaord()
	{
		LoadLeaderBaord(true);		
	}

	/// <summary>
	/// Fetches when the seconds since the stored renew time exceed 300 * GameData.game.RenewCnt, or
	/// are negative because the stored time is ahead of the server clock. Example: RenewCnt 1 gives
	/// 300 s; with 120 s elapsed there is no fetch, and with showAlert the box reports 180 seconds
	/// left. A missing stored time falls back to a fixed past time in GetRenewTime, so the first
	/// call fetches.
	/// </summary>
	public void LoadLeaderBaord(bool showAlert)
	{
		TimeSpan timeSpan = GameServerManager.Instance.GetCurrentServerTime() - GetRenewTime(leaderboardType);

        bool needRenew = false;

        float renewTime = (300 * GameData.game.RenewCnt);

        if (needRenew == true || timeSpan.TotalSeconds > renewTime || timeSpan.TotalSeconds < 0) {
            // The timestamp is written before the request is sent, so it counts whatever the
            // request's outcome.
            SetRenewTime(leaderboardType);
            // Clears the list, hides my-info and disables both arrows; this method does not redraw
            // after sending the request.
            ResetUI();
            GameServerManager.Instance.LoadLeaderboard(Manager_Facebook.instance.ID, leaderboardType);
        }
        else {
            RenewList();
            if (showAlert == true) {
                // Remaining wait in whole seconds, truncated by the int cast.
                Mng_MessageBox.instance.CreateMessageBox_OK(string.Format(Localization.instance.Get("TimeLimit"),((int)(renewTime - timeSpan.TotalSeconds)).ToString()));
            }
        } 
	}

	/// <summary>
	/// Returns to the first page before redrawing.
	/// </summary>
	public void Init()
	{
		CurrentPage = 0;

		RenewList();
	}

	public void RenewList()
	{
		StartCoroutine(RenewLeaderboard_InCoroutine());
	}

	void ResetUI()
	{
		SL_Leaderboard.ClearList(true);
		SL_Leaderboard.positionItemsImmediately = true;

		MyInfo.SetActive(false);
		Btn_Left.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		Btn_Right.SetControlState(UIButton.CONTROL_STATE.DISABLED);
	}

	/// <summary>
	/// Works only from cached data; input is blocked with ShowBlock until HideBlock at the end,
	/// across all yields.
	/// </summary>
	IEnumerator RenewLeaderboard_InCoroutine()
	{
        ResetUI();

		GameServerManager.Instance.ShowBlock();

		// Default text, cleared below when the cached list has entries.
		Lbl_NoRanker.Text = Localization.instance.Get("NoRankerTop100");

		string strRank = "-";
		string strDuelPoint = "-";		

		ulong MyRank = 0;
		int MyScore = 0; 
		// -101 marks no rank change; SetRankIntervalUI hides the arrow for anything below -100.
		int MyRankInterval = -101;

		Lbl_TitleMyRank.Text = Localization.instance.Get("LeaderBoardMy");
		
		if(leaderboardType != LeaderBoardType.Tower)
		{
			Lbl_TitleMyDuelPoint.Text = Localization.instance.Get("LeaderDuelPoint");		
		}
		else
		{
			Lbl_TitleMyDuelPoint.Text = Localization.instance.Get("MyScoreInTower");		
		}		
		
		if(leaderboardType != LeaderBoardType.LastWeek)
		{
			try
			{
				// A missing or unparsable load time throws in ParseExact and the catch leaves the
				// date label empty. Minutes are truncated, so 90.7 minutes shows as 90.
				string PlayerPrefsName = Mng_Text.CombineString(Popup_Top100.GetPlayerPrefsNameOfLeaderBoard(leaderboardType, true),"_LoadTime");
				string LoadTime = PlayerPrefs.GetString(PlayerPrefsName,string.Empty);		
				
				DateTime DTLoadTime = DateTime.ParseExact(LoadTime, "yyyyMMddHHmmss", null);				
				TimeSpan ResultTime = GameServerManager.Instance.GetCurrentServerTime() - DTLoadTime;					
				
				Lbl_Date.Text = string.Format(Localization.instance.Get("LoadTimeCurrent"), ((int)ResultTime.TotalMinutes).ToString());
			}
			catch
			{
				Lbl_Date.Text = string.Empty;
			}
		}
		else
		{
			// LastWeek shows the week count instead of a load age.
			Lbl_Date.Text = string.Format(Localization.instance.Get("LoadTimeLastWeek"), GameData.user.WeekCount.get().ToString());
		}		
		
		RankDataUser rankdataUser = Popup_Top100.GetRankDataUser(leaderboardType);
		
		if(rankdataUser != null)
		{	
			if(rankdataUser.rankList.Count > 0) 
			{
				Lbl_NoRanker.Text = string.Empty;
			}			
			
			MyRank = rankdataUser.MyRank;
			
			// Interval and score are only taken for a ranked player; a rank of 0 keeps the
			// defaults.
			if(MyRank > 0)
			{
				MyRankInterval = rankdataUser.MyRankInterval;
				MyScore = rankdataUser.MyScore;
			}
			
			if(leaderboardType == LeaderBoardType.LastWeek)
			{
				// Runs only while Top100Reward is 0 or less; it is incremented below, so the
				// reward and messages appear once per such state.
				if(GameData.user.Top100Reward.get() <= 0)
				{
					FrequentFunction.PlayOneShotAudio("Audio/Voice/Wonder/" + FrequentFunction.GetRandomValue(0,3).ToString());
					
					if(MyRank > 0)
					{
						if(MyRank < 101)
						{
							int RewardCash = 0;
							int TopPoint = 0;
							// Reward tiers: ranks 1-5 get 50 cash and 100 top points, 6-20 get 30
							// and 70, 21-50 get 20 and 40, 51-100 get 10 and 20. Example: rank 17
							// gives 30 cash and 70 points.
							if(MyRank < 6)
							{
								RewardCash = 50;
								TopPoint = 100;
							}
							else if(MyRank < 21)
							{
								RewardCash = 30;
								TopPoint = 70;
							}
							else if(MyRank < 51)
							{
								RewardCash = 20;
								TopPoint = 40;
							}
							else
							{
								RewardCash = 10;
								TopPoint = 20;
							}
							
							if(RewardCash > 0 || TopPoint > 0)
							{	
								// Top points are added directly, while the cash goes to the
								// mailbox as a gift.
								GameData.user.TopPoint.Add(TopPoint);
								
								string Sender = Localization.instance.Get("Mailbox_Sender_Center");
								string Message = string.Format(Localization.instance.Get("Mailbox_Message_Top100"), RewardCash.ToString());
								GameData.AddGift((int)GiftType.Cash, RewardCash, Sender, Message, 90, string.Empty, string.Empty);
								
								string msg = string.Format(Localization.instance.Get("Top100Reward"),MyRank.ToString("N0"),RewardCash.ToString("N0"),TopPoint.ToString("N0"));
								
								Mng_MessageBox.instance.CreateMessageBox_OK(msg);
								FrequentFunction.PlayOneShotAudio("Audio/Etc/Cash");
							}

							GameData.record.Top100Count++;
							Mng_MainUI.instance.Renew_Wallet(false);
						}
						else
						{
							Mng_MessageBox.instance.CreateMessageBox_OK(string.Format(Localization.instance.Get("OtherReward"), MyRank.ToString("N0")));
						}
					}
					else
					{
						// A rank of 0 means the player has no place on this board.
						Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("NeedToFacebookForTop100"));
					}

					// Set whether or not a reward was given, so the beyond-100 and no-rank
					// messages also show only once.
					GameData.user.Top100Reward.Add(1);

					// 한주 지날때 이벤트 기록 초기화
					GameData.eventData.CommanderBow.set(0);					
					
					// Persists the flag, top points, gift and reset event count together.
					GameData.SaveGameData();
				}
			}
		}
		
		if(MyRank > 0)
		{
			strRank = MyRank.ToString("N0");
			strDuelPoint = string.Format(Localization.instance.Get("MyDuelPoint"), MyScore.ToString("N0"));
		}		

		MyInfo.SetActive(true);
		
		Lbl_MyRank.Text = strRank;
		// Gets -101 for an unranked player, which hides the arrow.
		SetRankIntervalUI (PS_Arrow, Lbl_RankInterval, MyRankInterval);

		if(OnRenewMyScore == true)
		{
			Lbl_MyDuelPoint.Text = strDuelPoint;
		}
		
		RenderingEffect.instance.LoadUserImage(PS_Image, Manager_Account.Instance.GetMyURLImage(),Manager_Facebook.instance.ID, GameData.user.CharacterIndex,false,64);
		
		Btn_Right.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		
		// Example: page 2 gives StartIndex 50 and EndIndex 75.
		int StartIndex = CurrentPage*PageUserCount;
		
		if(StartIndex <= 0)
		{
			Btn_Left.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		}
		else
		{
			Btn_Left.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		}
		
		int EndIndex = StartIndex + PageUserCount;
		
		int PlayerCount = 0;
		
		if(rankdataUser != null && StartIndex < rankdataUser.rankList.Count)
		{
			// Clamps to the list end and disables Right on the last page; with 60 entries page 2
			// ends at 60.
			if(EndIndex >= rankdataUser.rankList.Count)
			{
				EndIndex = rankdataUser.rankList.Count;
				Btn_Right.SetControlState(UIButton.CONTROL_STATE.DISABLED);
			}
						
			UIListItemContainer PrefabLIC = (UIListItemContainer)Resources.Load("Prefabs/Etc/LIC",typeof(UIListItemContainer));
			RankUserInfo TopPrefab = (RankUserInfo)Resources.Load("Prefabs/Etc/RankUserInfo",typeof(RankUserInfo));
							
			for(int i = StartIndex; i < EndIndex; i++)
			{	
				// Entries with DuelPoint 0 or less get no row, so a page can show fewer than 25
				// rows while labels still use list positions.
				if(rankdataUser.rankList[i].DuelPoint <= 0)
				{
				}
				else
				{
					PlayerCount++;
					
					UIListItemContainer container = (UIListItemContainer)Instantiate(PrefabLIC);
					RankUserInfo userInfo = (RankUserInfo)Instantiate(TopPrefab, container.transform.position, container.transform.rotation);
					
					RenewUserInfo(leaderboardType, userInfo, i, rankdataUser.rankList[i]);
					
					if(leaderboardType == LeaderBoardType.Today)
					{
						userInfo.SetTodayUI();
					}
					else
					{
						userInfo.SetUITop100(i);
					}
					
					container.MakeChild(userInfo.gameObject);
					SL_Leaderboard.AddItem(container);
					
					// Every fifth row refreshes the list and waits one fixed update, spreading
					// instantiation over several frames.
					if (PlayerCount > 0 && PlayerCount % 5 == 0)
					{						
						SL_Leaderboard.UpdateCamera();
						yield return new WaitForFixedUpdate();
					}
				}
			}
		}
		
		// Also disables Right when the page produced no rows, for example past the list end.
		if(PlayerCount <= 0)
		{
			Btn_Right.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		}

		if(PlayerCount > 0)
		{
			SL_Leaderboard.UpdateCamera();
		}
		
		GameServerManager.Instance.HideBlock();
	}

	/// <summary>
	/// Animation index by interval: 1 to 100 plays 0 with "+n", above 100 plays 3 with no text, -1
	/// to -100 plays 1 with "-n", below -100 hides the arrow, and 0 plays 2. Example: 12 gives
	/// animation 0 and "+12"; RankerUser's default 101 gives animation 3 with no text.
	/// </summary>
	void SetRankIntervalUI(PackedSprite PS_Arrow, SpriteText Lbl_RankInterval, int RankInterval)
	{
		Lbl_RankInterval.Text = string.Empty;
		PS_Arrow.gameObject.SetActive(true);

		if(RankInterval > 0)
		{
			if(RankInterval <= 100)
			{
				PS_Arrow.PlayAnim(0);
				Lbl_RankInterval.Text = Mng_Text.CombineString("+",Math.Abs(RankInterval).ToString("N0"));
			}
			else
			{
				PS_Arrow.PlayAnim(3);
			}
		}
		else if(RankInterval < 0)
		{
			if(RankInterval >= -100)
			{
				PS_Arrow.PlayAnim(1);
				Lbl_RankInterval.Text = Mng_Text.CombineString("-",Math.Abs(RankInterval).ToString("N0"));
			}
			else
			{
				PS_Arrow.gameObject.SetActive(false);
			}
		}
		else
		{
			PS_Arrow.PlayAnim(2);
		}
	}

	/// <summary>
	/// Rank is the zero-based list index, so index 0 is labeled 1; Tower boards wrap the points in
	/// the TowerCount template.
	/// </summary>
	void RenewUserInfo(LeaderBoardType leaderboardType, RankUserInfo info, int Rank, RankerUser ranker)
	{
		if(info != null)
		{
			info.UserID = ranker.UserID;
			
			info.Lbl_Rank.Text = (Rank + 1).ToString();
			
			RenderingEffect.instance.LoadUserImage(info.PS_Image, ranker.URL_ImageUser, ranker.FacebookID, ranker.trainerType,false,32);
			
			info.Lbl_NickName.Text = ranker.NickName;

			string DuelPoint = string.Empty;

			if(leaderboardType == LeaderBoardType.Tower)
			{
				DuelPoint = string.Format(Localization.instance.Get("TowerCount"), ranker.DuelPoint.ToString("N0"));
			}
			else
			{
				DuelPoint = ranker.DuelPoint.ToString("N0");
			}

			info.Lbl_DuelPoint.Text = DuelPoint;

			SetRankIntervalUI(info.PS_Arrow, info.Lbl_RankInterval, ranker.RankInterval);
		}
	}	
	
	void Click_BtnLeft()
	{
		CurrentPage--;
		
		if(CurrentPage < 0)
		{
			CurrentPage = 0;
		}
		
		FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOn");
		
		RenewList();
	}
	
	/// <summary>
	/// Not clamped here; the redraw disables Right on the last or an empty page.
	/// </summary>
	void Click_BtnRight()
	{
		CurrentPage++;

		FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOn");

		RenewList();
	}	

	/// <summary>
	/// Reads "&lt;type&gt;_RenewTime" in yyyyMMddHHmmss; a missing or unparsable value falls back
	/// to a fixed past time, which makes the elapsed time large.
	/// </summary>
	public static DateTime GetRenewTime(LeaderBoardType lType)
	{
		DateTime datetime = new DateTime();
		
		try
		{
			string strPlayerPrefs = PlayerPrefs.GetString(Mng_Text.CombineString(lType.ToString(), "_RenewTime"),string.Empty);
			
			datetime = DateTime.ParseExact(strPlayerPrefs, "yyyyMMddHHmmss", null);
		}
		catch
		{
			datetime = DateTime.ParseExact("20000101010101", "yyyyMMddHHmmss", null);
		}
	
		return datetime;
	}
	
	public static void SetRenewTime(LeaderBoardType lType)
	{
		// Stamps server time, the same clock LoadLeaderBaord subtracts from.
		string RenewTime = GameServerManager.Instance.GetCurrentServerTime().ToString("yyyyMMddHHmmss");
		
		PlayerPrefs.SetString(Mng_Text.CombineString(lType.ToString(), "_RenewTime"),RenewTime);
	}	
}
