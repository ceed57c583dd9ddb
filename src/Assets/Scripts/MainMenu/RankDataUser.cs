/*
 * Data holders for one leaderboard: RankDataUser holds the entry list with the player's own rank,
 * score and rank change, and RankerUser holds one entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankDataUser
{
	public List <RankerUser> rankList = new List<RankerUser>();
	
	public ulong TotalPlayer;
	public ulong MyRank;
	
	public int MyScore;
	
	public int MyRankInterval;
}

public class RankerUser
{
	public string UserID;
	public string NickName;
	public string URL_ImageUser;
	public string FacebookID;
	public int trainerType;
	public int Rank;
	public int DuelPoint;
	public int RankInterval;

	/// <summary>
	/// RankInterval 101 draws as an arrow with no number; Rank starts at -1.
	/// </summary>
	public RankerUser()
	{
		this.RankInterval = 101;
		
		this.Rank = -1;
	}
}
