using System;

public class EventData
{
    //
    // field(100)
    //
    public int PlayCount = 0;
    public int RankGamePlayCount = 0;

    public DateTime LastLoginTime = new DateTime();
    public SInt LoginFacebook = new SInt();
    public int ShowEvent = 0;

    public int LikeReview = 0;				//! 리뷰 보상 받았으면 1로
    public int LikeFacebook = 0;			//! 페이스북보상 받았으면 1로
    public int LikeTwitter = 0;				//! 트위터보상 받았으면 1로
    public int LoginAfreeca = 0;			//! 아프리카TV 보상 받았으면 1로
    public SInt VaporizePetCount = new SInt();
    public int EscapeCount = 0;				// 부하공격으로 도망친 횟수
    public string PresentCode = null;
    public string LastVersion = null;
    public int CloudSaveCount = 0;

    public SInt InviteCount = new SInt();							// 친구초대 횟수
    public SInt InviteBonusCash = new SInt();
    public DateTime LastInviteTime = new DateTime();
    public DateTime CheckTimeOfGoogleLogin = new DateTime();
    public DateTime RandomBoxTime = new DateTime();
    public SInt RandomBoxHP = new SInt();					// 초기 NotSet(10000), 이후 1000부터 10000까지
    public SInt LastRaceType = new SInt();
    public SInt RaceCount = new SInt();

    public DateTime ShareWithFacebook = new DateTime();
    public SInt CommanderBow = new SInt();
    public SInt LadyCash = new SInt();      // 짧은소매 LK 30까지 받기
    public SInt Annuity = new SInt();      // 장기용병 0(없음) / 1(있음, 연장 가능) / 2(있음, 연장 불가능)

    public SInt ShareLink = new SInt();
    public SInt ClanMasterInvite = new SInt();
}
