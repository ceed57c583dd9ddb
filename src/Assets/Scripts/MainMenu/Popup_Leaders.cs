/*
 * Shows the top duel player for each trainer type as a leaderboard popup, hiding the Top-100 popup
 * while it is open and restoring it on close. LoadLeaderBaord either asks the server for fresh
 * data, once the renew interval has passed, or redraws from cached rank data through Renew. Renew
 * picks each trainer type's best DuelPoint entry, orders those leaders, grants a one-time reward
 * when the player's character type leads, and fills the leaderInfos slots.
 */
using UnityEngine;
using System.Collections.Generic;

public class Popup_Leaders : MonoBehaviour
{
	public LeaderInfo[] leaderInfos;
	
	public Transform Tf_SelectedBling;
	
	/// <summary>
	/// Found at Start and hidden there, then shown again by Click_BtnClose; stays null when no
	/// Popup_Top100 exists.
	/// </summary>
	private Popup_Top100 popup;
	
	private void	Start()
	{
		popup = FindObjectOfType(typeof(Popup_Top100)) as Popup_Top100;
		if(popup != null)
		{
			popup.gameObject.SetActive(false);
		}
		
		LoadLeaderBaord(false);
	}
	
	
	
	public void		LoadLeaderBaord( bool showAlert )
	{
		// Seconds since the stored renew stamp, measured on the server clock; a negative span
		// means the stamp is ahead of server time, which also forces a reload.
		System.TimeSpan timeSpan = GameServerManager.Instance.GetCurrentServerTime() - CustomLeaderBoardUI.GetRenewTime(LeaderBoardType.Leader);
		bool	    refresh = false;
		
		// Interval is 300 seconds per RenewCnt, e.g. RenewCnt 2 gives 600; with 450 seconds
		// elapsed the cached path runs and the alert reports 150 seconds left.
		float renewTime = 300 * GameData.game.RenewCnt;
		if(timeSpan.TotalSeconds > renewTime || refresh || timeSpan.TotalSeconds<0)
		{
			// The stamp is written before the request, so calls within the next interval take the
			// cached path.
			CustomLeaderBoardUI.SetRenewTime(LeaderBoardType.Leader);
			
			ResetUI( );
			
			GameServerManager.Instance.LoadLeaderboard(Manager_Facebook.instance.ID, LeaderBoardType.Leader);
			
		}
		else
		{
			Renew();
			if(showAlert)
			{
				Mng_MessageBox.instance.CreateMessageBox_OK(string.Format(Localization.instance.Get("TimeLimit"), ((int)(renewTime-timeSpan.TotalSeconds)).ToString()));
			}
		}
	}
	
	private void	ResetUI( )
	{
		Tf_SelectedBling.gameObject.SetActive(false);
		
		for(int i=0; i<leaderInfos.Length; ++i)
		{
			leaderInfos[i].Hide();
		}
	}
	
	public void Renew()
	{
		ResetUI( );

		RankDataUser rankDataUser = Popup_Top100.GetRankDataUser(LeaderBoardType.Leader);
		if(rankDataUser != null)
		{
			List<RankerUser> ListTop10 = new List<RankerUser>();
			// Only trainer types 0 to 9 are scanned; entries with any other type never appear.
			for(int j=0; j<10; j++)
			{
				List<RankerUser> TempList = new List<RankerUser>();
				for(int k=0; k<rankDataUser.rankList.Count; k++)
				{
					if(j == rankDataUser.rankList[k].trainerType)
					{
						TempList.Add(rankDataUser.rankList[k]);
					}
				}

				if(TempList.Count <= 0)
				{
					continue;
				}

				// Exchange sort into descending DuelPoint, so index 0 holds this type's best
				// player.
				for(int i=0; i<TempList.Count; i++)
				{
					for(int l=i+1; l<TempList.Count; l++)
					{
						if(TempList[i].DuelPoint < TempList[l].DuelPoint)
						{
							RankerUser TempUser = TempList[i];
							TempList[i] = TempList[l];
							TempList[l] = TempUser;
						}
					}
				}
				ListTop10.Add(TempList[0]);
			}

			if(ListTop10.Count > 0)
			{
				// The same descending sort across the per-type leaders puts the overall leader at
				// index 0, which becomes rank 1.
				for(int i=0; i<ListTop10.Count; i++)
				{
					for(int l=i+1; l<ListTop10.Count; l++)
					{
						if(ListTop10[i].DuelPoint < ListTop10[l].DuelPoint)
						{
							RankerUser TempUser = ListTop10[i];
							ListTop10[i] = ListTop10[l];
							ListTop10[l] = TempUser;
						}
					}
				}
			}


			// LeaderReward works as a once-only flag: it is incremented and saved whether or not
			// the player's type leads, so the reward check runs only the first time leaders are
			// available.
			if(ListTop10.Count > 0 && GameData.user.LeaderReward.get() <= 0)
			{
				if(ListTop10[0].trainerType == GameData.user.CharacterIndex)
				{
					int RewardCash = 1;
					string ReceiverSender = Localization.instance.Get("Mailbox_Sender_Leader");
					string ReceiverMessage = string.Format(Localization.instance.Get("Mailbox_Message_Leader"), RewardCash.ToString());
					GameData.AddGift((int)GiftType.Cash, RewardCash, ReceiverSender, ReceiverMessage, 90, string.Empty, string.Empty);
					FrequentFunction.PlayOneShotAudio("Audio/Etc/Cash");

					string CharTypeString = "[" + Localization.instance.Get(Mng_Text.CombineString("CharacterName", GameData.user.CharacterIndex.ToString())) + "]";
					string Message = string.Format(Localization.instance.Get("LeaderReward"), CharTypeString, RewardCash.ToString("N0"));
					Mng_MessageBox.instance.CreateMessageBox_OK(Message);
				}

				GameData.user.LeaderReward.Add(1);
				GameData.SaveGameData();
			}

			int CharacterCount = 0;
			for(int i=0; i<ListTop10.Count; i++)
			{
				// Entries with an empty or "none" ID or no duel points are skipped, and the rest
				// are packed into consecutive slots, so leaderInfos needs as many slots as shown
				// leaders, up to ten.
				if(!string.IsNullOrEmpty(ListTop10[i].UserID) && !string.Equals(ListTop10[i].UserID, "none") && ListTop10[i].DuelPoint > 0)
				{
					leaderInfos[CharacterCount].Show();
					RenewUserInfo(leaderInfos[CharacterCount], CharacterCount, ListTop10[i]);
					if(ListTop10[i].trainerType == GameData.user.CharacterIndex)
					{
						Tf_SelectedBling.gameObject.SetActive(true);
						// The marker follows the slot showing the player's character type, shifted
						// 5 units along negative z.
						Tf_SelectedBling.position = leaderInfos[CharacterCount].transform.position + Vector3.forward*-5f;
					}
					CharacterCount++;
				}
			}

			if(CharacterCount > 0)
			{
				// Input stays blocked for two seconds after leaders are drawn; HidePopup lifts the
				// block.
				GameServerManager.Instance.ShowBlock();
				Invoke("HidePopup", 2f);
			}
		}
	}
	
	private void HidePopup() 
	{
		GameServerManager.Instance.HideBlock();
	}
	
	private void	RenewUserInfo( LeaderInfo leader, int Rank, RankerUser ranker )
	{
		
		if(leader != null )
		{
			leader.SetCharacterType(ranker.trainerType);
			// Rank shown is the slot index plus one.
			leader.Lbl_Rank.Text = (Rank+1).ToString();
			leader.UserID = ranker.UserID;
			leader.Lbl_Name.Text = ranker.NickName;
			leader.Lbl_DuelPoint.Text = ranker.DuelPoint.ToString("N0");
			
			RenderingEffect.instance.LoadUserImage(leader.PS_User, ranker.URL_ImageUser, ranker.FacebookID, ranker.trainerType, false, 128);
		}
		
	}
	
	#region PopupLeaderInfo
	private void	Click_BtnClose()
	{
		if(popup != null)
		{
			popup.gameObject.SetActive(true);
		}
		
		Destroy(this.gameObject);
	}
	
	#endregion
}
