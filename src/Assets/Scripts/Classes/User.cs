/*
 * Holds a user's account state: currencies, stage and rank progress, rewards, counters and
 * timestamps, with most numbers kept in SInt and read through Get. The methods split two packed
 * counters. Stage divides into a level and a mission within it, in blocks of 16. RankPoint divides
 * into a league of 300 points and a tier of 100 points within that league.
 */
using System;

public class User
{
    //
    // field(100)
    //
    public SInt Gold = new SInt();
    public int MissionReward = 0;
    public int StageReward = 0;
    public int CharacterIndex = 0;
    public double InviteFriend = 0;

    public SInt Cash = new SInt();

    public SInt Coin = new SInt();

    public DateTime CoinChargingTime = new DateTime();
    
    public SInt RuneSlot = new SInt();
    
    public SInt Stage = new SInt();

    public SInt TowerCount = new SInt();

    public SInt League = new SInt();

    public SInt Tier = new SInt();

    public SInt RankPoint = new SInt();

    public SInt ProtectCount = new SInt();

    public SInt BestRankPoint = new SInt();

    public SInt TopPoint = new SInt();

    public SInt BestDamage = new SInt();   
    
    public SInt WeekCount = new SInt();

    public SInt Top100Reward = new SInt();

    public SInt LeaderReward = new SInt();

    public SInt TodayDuelPoint = new SInt();
    public uint RenewCount = 0;

    public DateTime UserDataDownloadTime = new DateTime();
   
    public DateTime SaveDataTime = new DateTime();

    public int LoseCount = 0;		// LoseCount 가 특정 카운트를 넘으면 확인 창 뜨도록, 승리 시 0
    public int Tutorial = 0;		    // 이제, 싱글에서 1을 만든다

    public string CloudSaveTime;
    public string CloudLoadTime;
	
    public DateTime ReportWalletTime = new DateTime();	// 지갑정보 최소 10분 간격으로 보낸다
    
	public int PurhcaseCount = 0;

    //
    // public method(20)
    //
    public int GetLevel()
    {
        return Stage.Get() / 16;
    }

    /// <summary>
    /// This is the remainder of the same division that GetLevel uses. Stage 35 gives level 2 and
    /// mission 3, and the result is 0 to 15 when Stage is not negative.
    /// </summary>
    public int GetMission()
    {
        return Stage.Get() % 16;
    }

    public int GetRealLeague()
    {
        return RankPoint.Get() / 300;
    }

    /// <summary>
    /// RankPoint 750 gives league 2, and here (750 % 300) / 100 = 150 / 100 = 1. So the tier is 0,
    /// 1 or 2 when the points are not negative.
    /// </summary>
    public int GetRealTier()
    {
        return (RankPoint.Get() % 300) / 100;
    }
}
