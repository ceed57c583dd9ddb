/*
 * Manages the Top 100 leaderboard popup and the local cache of leaderboard JSON. Each
 * SaveLeaderboardAtLocal call shifts the previous snapshot into an "_Old" PlayerPrefs key and
 * stores the new one Base64-encoded under "_Latest". GetRankDataUser decodes the latest snapshot,
 * ranks its entries with SortListRankerUser and compares them with the old snapshot to work out
 * rank changes. The instance methods hide the top deck while the popup is open and restore it on
 * close.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Procurios.Public;

public class Popup_Top100 : MonoBehaviour
{
	public CustomLeaderBoardUI leaderboardLastWeek = null;
	public CustomLeaderBoardUI leaderboardCurrent = null;

	public SpriteText Lbl_Explanation;

	void Start()
	{
		// The main UI top deck stays hidden while this popup is open; Click_BtnClose turns it back
		// on.
		Mng_MainUI.instance.GO_TopDeck.SetActive(false);
	}

	public static void SaveLeaderboardAtLocal(LeaderBoardType lType, string data)
	{
		string sLatest = GetPlayerPrefsNameOfLeaderBoard(lType, true);
		string sOld = GetPlayerPrefsNameOfLeaderBoard(lType, false);

		// Copies the current latest snapshot into the old key before it is overwritten, so
		// GetRankDataUser can compare two consecutive saves.
		PlayerPrefs.SetString(sOld, (PlayerPrefs.GetString(sLatest, string.Empty)));

		string tmpB64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(data));
		PlayerPrefs.SetString(sLatest, (tmpB64));
		// Server time is stored next to the snapshot in the same yyyyMMddHHmmss format used
		// elsewhere.
		PlayerPrefs.SetString(sLatest + "_LoadTime", GameServerManager.Instance.GetCurrentServerTime().ToString("yyyyMMddHHmmss"));
	}

	public static string GetPlayerPrefsNameOfLeaderBoard(LeaderBoardType lType, bool IsLatest)
	{
		string resultString = string.Empty;
		// A type without a case gives just "_Latest" or "_Old", so all such types share one key
		// pair.
		switch(lType)
		{
			case LeaderBoardType.LastWeek:
				resultString = "LeaderBoardType_LastWeek";
			break;
			case LeaderBoardType.Current:
				resultString = "LeaderBoardType_Current";
			break;
			case LeaderBoardType.Leader:
				resultString = "LeaderBoardType_Leader";
			break;
			case LeaderBoardType.Tower:
				resultString = "LeaderBoardType_Tower";
			break;
			case LeaderBoardType.Speical0:
				resultString = "LeaderBoardType_Speical0";
			break;
			case LeaderBoardType.Speical1:
				resultString = "LeaderBoardType_Speical1";
			break;
			case LeaderBoardType.Speical2:
				resultString = "LeaderBoardType_Speical2";
			break;
			case LeaderBoardType.Speical3:
				resultString = "LeaderBoardType_Speical3";
			break;
			case LeaderBoardType.Speical4:
				resultString = "LeaderBoardType_Speical4";
				break;
		}

		if(IsLatest)
		{
			resultString += "_Latest";
		}
		else
		{
			resultString += "_Old";
		}

		return resultString;
	}

	public static RankDataUser GetRankDataUser(LeaderBoardType lType)
	{
		RankDataUser resultData = null;

		string sLatest = GetPlayerPrefsNameOfLeaderBoard(lType, true);
		// An empty preference decodes to an empty string, which makes the method return null.
		string tmpLoaded = Encoding.UTF8.GetString(Convert.FromBase64String(PlayerPrefs.GetString(sLatest, string.Empty)));

		if(string.IsNullOrEmpty(tmpLoaded))
			return resultData;

		Hashtable data = JSON.JsonDecode(tmpLoaded) as Hashtable;
		if(data == null)
			return resultData;

		resultData = new RankDataUser();

		// get my rank & score
		try
		{
			if(data["Total"] != null)	resultData.TotalPlayer = Convert.ToUInt32(data["Total"]);
			if(data["MyRank"] != null)	resultData.MyRank = Convert.ToUInt32(data["MyRank"]);
			if(data["MyScore"] != null)	resultData.MyScore = Convert.ToInt32(data["MyScore"]);
		}
		catch
		{
			resultData.TotalPlayer = 0;
			resultData.MyRank = 0;
			resultData.MyScore = 0;
		}
		// 101 and -101 are the marker values left in MyRankInterval when no change can be
		// computed. -101 is used when MyRank is 0.
		if(resultData.MyRank > 0)
			resultData.MyRankInterval = 101;
		else
			resultData.MyRankInterval = -101;

		// get rankers
		try
		{
			ArrayList array = (ArrayList)data["RankLists"];
			if(array == null)	return resultData;
			if(array.Count <= 0)	return resultData;

			// Ranks come from sorting the listed entries by DuelPoint, not from any rank field in
			// the JSON.
			resultData.rankList = SortListRankerUser(array);

			// get an old one
			string sOld = GetPlayerPrefsNameOfLeaderBoard(lType, false);
			tmpLoaded = Encoding.UTF8.GetString(Convert.FromBase64String(PlayerPrefs.GetString(sOld, string.Empty)));
			if(string.IsNullOrEmpty(tmpLoaded))
				return resultData;

			Hashtable oldData = JSON.JsonDecode(tmpLoaded) as Hashtable;
			if(oldData == null)
				return resultData;

			// get my rank
			if(resultData.MyRank > 0)
			{
				uint rank_old = 0;
				try
				{
					rank_old = Convert.ToUInt32(oldData["MyRank"]);
				}
				catch
				{
					rank_old = 0;
				}

				// The change is old rank minus new rank, so moving from 10 to 7 gives 3. In the
				// default unchecked context a worse rank wraps in uint and casts back to a
				// negative int, so 5 to 7 gives -2.
				if(rank_old > 0)
					resultData.MyRankInterval = (int)(rank_old - resultData.MyRank);
				else
					resultData.MyRankInterval = 101;
			}

			// get rankers
			try
			{
				array = (ArrayList)oldData["RankLists"];
				
				if(array == null)	return resultData;
				if(array.Count <= 0)	return resultData;

				List<RankerUser> oldlist = SortListRankerUser(array);

				bool notInOldList = true;
				for(int i = 0; i < resultData.rankList.Count; i++)
				{
					notInOldList = true;
					for(int j = 0; j < oldlist.Count; j++)
					{
						if(string.Equals(resultData.rankList[i].UserID, oldlist[j].UserID))
						{
							// For each current entry, the old entry is matched by UserID, and the
							// interval is the old rank minus the new rank.
							resultData.rankList[i].RankInterval = oldlist[j].Rank - resultData.rankList[i].Rank;
							notInOldList = false;
							break;
						}
					}

					// An entry with no UserID match in the old list gets the marker 101.
					if(notInOldList)
						resultData.rankList[i].RankInterval = 101;
				}
			}
			catch
			{
			}
			
		}
		catch
		{
			// A failure while reading the current list discards the whole result, so callers get
			// null.
			resultData = null;
		}
		
		return resultData;
	}
	/// <summary>
	/// Sorts the list ranker user.
	/// </summary>
	/// <returns>The list ranker user.</returns>
	/// <param name="arraylist">Arraylist.</param>
	public static List<RankerUser> SortListRankerUser(ArrayList arraylist)
	{
		// tmp List
		List<RankerUser> tmpList = new List<RankerUser>();
		for(int i = 0; i < arraylist.Count; i++)
		{
			Hashtable userdata = (Hashtable)arraylist[i];
			if(userdata == null)	continue;

			RankerUser userInfo = new RankerUser();

			// ToString is called on each field, so an entry missing one of these keys throws;
			// inside GetRankDataUser that makes the result null.
			userInfo.UserID = userdata["did"].ToString();
			userInfo.NickName = userdata["userNick"].ToString();
			userInfo.URL_ImageUser = userdata["userUrl"].ToString();
			userInfo.FacebookID = userdata["fb_cd"].ToString();
			userInfo.DuelPoint = Convert.ToInt32(userdata["bestscore"]);
			userInfo.trainerType = Convert.ToInt32(userdata["trainertype"]);
			tmpList.Add(userInfo);
		}

		// sorting
		for (int i = 0; i < tmpList.Count; i++)
		{
			// Swap sort in descending DuelPoint order: after pass i, position i holds the highest
			// remaining score.
			for (int j = i+1; j < tmpList.Count; j++)
			{
				if (tmpList[i].DuelPoint < tmpList[j].DuelPoint)
				{
					RankerUser temp = tmpList[i];
					tmpList[i] = tmpList[j];
					tmpList[j] = temp;
				}
			}
		}

		// set rank
		for (int i = 0; i < tmpList.Count; i++)
		{
			// Ranks start at 0, so the top scorer has Rank 0.
			tmpList[i].Rank = i;
		}

		return tmpList;
	}

	private void Click_BtnClose()
	{
		Mng_MainUI.instance.GO_TopDeck.SetActive(true);
		Destroy(gameObject);
	}

	private void Click_BtnLeader()
	{
		Manager_Flurry.Instance.LogEvent("Click_Top100_RankLeader");

		Popup_Leaders popup_leader = (Popup_Leaders)FindObjectOfType(typeof(Popup_Leaders));
		// A new leaders popup is created only when none exists in the scene.
		if (popup_leader == null)
		{
			Instantiate(Resources.Load("Prefabs/Etc/Popup_Leaders"), Vector3.zero, Quaternion.identity);
		}
	}
}
