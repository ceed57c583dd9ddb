/*
 * Fills the end-of-match result panel for one player slot. For slot 0 it also applies the outcome
 * to saved progress, rewards and server state. SetData reads the slot's UserPlayData and
 * PlayerData, shows portraits and damage labels, and decides the win flag from that side's share
 * of the match's total damage. For slot 0 it then branches into normal rank, special rank or
 * single-stage play, updating records, league points, stage progress, leaderboards and analytics.
 * Last, it computes the gold payout and hands it to an existing Popup_GameResult. LevelUpPet and
 * RenewToServer are helpers for those branches; where both run, LevelUpPet comes first, so
 * uploaded pet levels include the pending level-up.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResultInfo : MonoBehaviour {
    /// <summary>
    /// SetData plays animation 0 on a win and 1 on a loss.
    /// </summary>
    public PackedSprite PS_GameResult;

    public PackedSprite PS_Image;
    public SpriteText Lbl_Name;
    public SpriteText Lbl_TotalDamage;

    // 플레이어 결과창
    public PackedSprite PS_PlayerImage;
    /// <summary>
    /// Shows the player's damage with its percentage of this side's total.
    /// </summary>
    public SpriteText Lbl_PlayerDamage;

    // 애완동물 결과창
    public PackedSprite PS_Pet0Image;
    public PackedSprite PS_Pet0Class;
    public SpriteText Lbl_Pet0Damage;
    public PackedSprite PS_Pet0Skill;       // 애완동물 스킬 아이콘
    public SpriteText Lbl_Pet0DamageSkill;  //  애완동물 스킬 데미지
    public PackedSprite PS_Pet0Condition;
    public PackedSprite PS_Pet1Image;
    public PackedSprite PS_Pet1Class;
    public SpriteText Lbl_Pet1Damage;
    public PackedSprite PS_Pet1Skill;       // 애완동물 스킬 아이콘
    public SpriteText Lbl_Pet1DamageSkill;  //  애완동물 스킬 데미지
    public PackedSprite PS_Pet1Condition;
    
    /// <summary>
    /// The animal portrait is shown only when an animal type is set (zero or more).
    /// </summary>
    public PackedSprite PS_AnimalImage;

    // 기타 정보창
    public SpriteText Lbl_LastShotDamage;
    public SpriteText Lbl_TotalFireCount;
    public SpriteText Lbl_HitRate;
    public SpriteText Lbl_LastShotCount;
    
    /// <summary>
    /// slotIndex must index Mng_PlayData.instance.playerDatas. Only slot 0, the local player,
    /// changes saved data, rewards or server state; other slots only fill labels and images.
    /// </summary>
    public void SetData(int slotIndex)
    {
        UserPlayData userPlayData = Mng_PlayData.instance.playerDatas[slotIndex];
        
        PlayerData playerData = null;
        // Any slot other than 0 reads the single opponent record, so only two sides can be shown.
        if(0 == slotIndex)
            playerData = GameData.GetMyPlayerData();
        else
            playerData = GameData.opponentInfo;

        // 이미지 처리
        if(string.Equals(playerData.UserID,"ComputerMission") == false)
        {
            // Any id other than "ComputerMission" gets its portrait from the user image loader.
            // The computer side takes a trainer texture from the asset bundle instead, or hides
            // the image.
            if(PS_Image != null)
                RenderingEffect.instance.LoadUserImage(PS_Image, playerData.URL_ImageUser, playerData.FacebookID, playerData.TrainerType, true, 128);
        }
        else
        {
            if(playerData.TrainerType < 47)
            {
                PS_Image.Hide(false);
                // UVs covering the whole 0..1 rectangle make the sprite show the full loaded
                // texture.
                PS_Image.SetUVs(new Rect(0.0f, 0.0f, 1.0f, 1.0f));
                string productName = Mng_Text.CombineString("Txt_MyPlayer", playerData.TrainerType.ToString());
                string bundleName = Mng_Text.CombineString("AssetBundle/Textures/", productName);
                PS_Image.SetTexture((Texture2D)Manager_AssetBundle.instance.GetObject(bundleName, "Prefabs", productName, typeof(Texture2D)));
            }
            else// 트레이너 타입이 47 이상이면 이미지는 표시하지 않는다.
            {
                PS_Image.Hide(true);
            }
        }

        // 유저 정보
        Lbl_Name.Text = userPlayData.Lbl_Name.Text;

        // Damage values are rounded to whole numbers but kept as floats, so the percentage
        // divisions below stay floating point.
        float damagePlayer = 0;
        float damagePet0 = 0;
        float damagePet0Skill = 0;
        float damagePet1 = 0;
        float damagePet1Skill = 0;
        float damageLastShot = 0;
        float damageTotal = 0;
        // The counts start at -1 but are all overwritten from userPlayData just below.
        int lastShotCount = -1;
        int nTotalFireCount = -1;
        int nValidFireCount = -1;
        float fHitRate = 0.0f;
        
        // CeilToInt rounds up, so 12.1 damage is shown and compared as 13. The total is rounded on
        // its own, so the shown parts may not add up exactly to it.
        damagePlayer = Mathf.CeilToInt(userPlayData.DamagePlayer);
        damagePet0 = Mathf.CeilToInt(userPlayData.DamagePet0);
        damagePet0Skill = Mathf.CeilToInt(userPlayData.DamagePet0Skill);
        damagePet1 = Mathf.CeilToInt(userPlayData.DamagePet1);
        damagePet1Skill = Mathf.CeilToInt(userPlayData.DamagePet1Skill);
        damageLastShot = Mathf.CeilToInt(userPlayData.DamageLastShot);
        damageTotal = Mathf.CeilToInt(userPlayData.GetTotalDamage());

        // LastShot is both shown here and added to the kill count for slot 0 near the end.
        lastShotCount = userPlayData.LastShot;
        nTotalFireCount = userPlayData.TotalFireCount;
        nValidFireCount = userPlayData.ValidFireCount;
        // Hit rate is valid shots divided by all shots; 30 of 40 gives 0.75. With no shots fired
        // it stays 0 rather than dividing by zero.
        if(nTotalFireCount > 0)
            fHitRate = (float)nValidFireCount / (float)nTotalFireCount;

        ///////////////////////// 내 데미지가 절반 이상인가?
        bool bIsWin = true;
        // A side wins with at least half of the match total in Mng_PlayData.instance.DamageTotal,
        // so 500 of 1000 wins and 499 loses. Zero damage always loses.
        if(damageTotal <= 0 || damageTotal < Mng_PlayData.instance.DamageTotal * 0.5f)
            bIsWin = false;

        // 총 데미지 
        Lbl_TotalDamage.Text = string.Format(Localization.instance.Get("TotalDamage"), damageTotal.ToString("N0"));

        // 플레이어 이미지
        if(playerData.TrainerType < 47)//트레이너 타입 47부터는 아이템을 착용하기 때문에 기본을 보여주지 않는다.
        {
            // The trainer image uses the same 47 threshold and bundle lookup as the computer
            // portrait above.
            PS_PlayerImage.gameObject.SetActive(true);
            PS_PlayerImage.SetUVs(new Rect(0.0f, 0.0f, 1.0f, 1.0f));
            string productName = Mng_Text.CombineString("Txt_MyPlayer", playerData.TrainerType.ToString());
            string bundleName = Mng_Text.CombineString("AssetBundle/Textures/", productName);
            PS_PlayerImage.SetTexture((Texture2D)Manager_AssetBundle.instance.GetObject(bundleName, "Prefabs", productName, typeof(Texture2D)));
        }
        else// 트레이너 타입이 47 이상이면 이미지는 표시하지 않는다.
        {
            PS_PlayerImage.gameObject.SetActive(false);
        }

        // A negative TypeOfHead means the pet slot is empty. Only the image object is then
        // deactivated, and the class, skill and condition sprites are left as they are.
        if(playerData.pet0.TypeOfHead >= 0)
        {
        PS_Pet0Image.gameObject.SetActive(true);
            //////////////// image
        PS_Pet0Image.SetUVs(new Rect(0.0f, 0.0f, 1.0f, 1.0f));
            string productName = Mng_Text.CombineString("Txt_Pet", playerData.pet0.TypeOfHead.ToString());
            string bundleName = Mng_Text.CombineString("AssetBundle/Textures/", productName);
            PS_Pet0Image.SetTexture((Texture2D)Manager_AssetBundle.instance.GetObject(bundleName, "Prefabs", productName, typeof(Texture2D)));
            //////////////// class icon
            PS_Pet0Class.PlayAnim(AbilityData.GetPetClass(playerData.pet0.TypeOfHead));
            // The skill icon is hidden first and shown again only from pet level 29 up.
            PS_Pet0Skill.gameObject.SetActive(false);
            if(playerData.pet0.Level.get() >= 29)
            {
                PS_Pet0Skill.gameObject.SetActive(true);
                PS_Pet0Skill.PlayAnim(playerData.pet0.Skill.get());
                
            }
            // The condition value selects the animation frame directly.
            PS_Pet0Condition.PlayAnim(playerData.pet0.Condition.get());
        }
        else
        {
            PS_Pet0Image.gameObject.SetActive(false);
        }

        // Pet 1 follows the same rules as pet 0.
        if(playerData.pet1.TypeOfHead >= 0)
        {
            PS_Pet1Image.gameObject.SetActive(true);
            //////////////// image
            PS_Pet1Image.SetUVs(new Rect(0.0f, 0.0f, 1.0f, 1.0f));
            string productName = Mng_Text.CombineString("Txt_Pet", playerData.pet1.TypeOfHead.ToString());
            string bundleName = Mng_Text.CombineString("AssetBundle/Textures/", productName);
            PS_Pet1Image.SetTexture((Texture2D)Manager_AssetBundle.instance.GetObject(bundleName, "Prefabs", productName, typeof(Texture2D)));
            //////////////// class icon
            PS_Pet1Class.PlayAnim(AbilityData.GetPetClass(playerData.pet1.TypeOfHead));
            PS_Pet1Skill.gameObject.SetActive(false);
            if(playerData.pet1.Level.get() >= 29)
            {
                PS_Pet1Skill.gameObject.SetActive(true);
                PS_Pet1Skill.PlayAnim(playerData.pet1.Skill.get());
                
            }
            PS_Pet1Condition.PlayAnim(playerData.pet1.Condition.get());            
        }
        else
        {
            PS_Pet1Image.gameObject.SetActive(false);
        }

        // A negative animal type means no animal, and the image is hidden.
        if(playerData.animal.Type >= 0)
        {
            PS_AnimalImage.gameObject.SetActive(true);
            PS_AnimalImage.SetUVs(new Rect(0.0f, 0.0f, 1.0f, 1.0f));
            string productName = Mng_Text.CombineString("Txt_Animal", playerData.animal.Type.ToString());
            string bundleName = Mng_Text.CombineString("AssetBundle/Textures/", productName);
            PS_AnimalImage.SetTexture((Texture2D)Manager_AssetBundle.instance.GetObject(bundleName, "Prefabs", productName, typeof(Texture2D)));            
        }
        else
        {
            PS_AnimalImage.gameObject.SetActive(false);
        }

        // Percentages divide by the total, so they are computed only when it is positive; 250
        // player damage of 1000 shows 25.
        if(damageTotal > 0)
        {
            Lbl_PlayerDamage.Text =
                string.Format(Localization.instance.Get("PlayerDamage"), damagePlayer.ToString("N0"), ((damagePlayer / damageTotal) * 100).ToString("N0"));
            // The pet figure includes skill damage. The skill part is also shown alone on its own
            // label, which stays empty when that part is zero.
            Lbl_Pet0Damage.Text =
                string.Format(Localization.instance.Get("Pet0Damage"), (damagePet0 + damagePet0Skill).ToString("N0"), (((damagePet0 + damagePet0Skill) / damageTotal) * 100).ToString("N0"));
            Lbl_Pet0DamageSkill.Text = string.Empty;
            if(damagePet0Skill > 0.0f)
                Lbl_Pet0DamageSkill.Text = damagePet0Skill.ToString("N0");

            Lbl_Pet1Damage.Text =
                string.Format(Localization.instance.Get("Pet1Damage"), (damagePet1 + damagePet1Skill).ToString("N0"), (((damagePet1 + damagePet1Skill) / damageTotal) * 100).ToString("N0"));
            Lbl_Pet1DamageSkill.Text = string.Empty;
            if(damagePet1Skill > 0.0f)
                Lbl_Pet1DamageSkill.Text = damagePet1Skill.ToString("N0");
            
            Lbl_LastShotDamage.Text =
                string.Format(Localization.instance.Get("LastShotDamageInResult"), damageLastShot.ToString("N0"), ((damageLastShot / damageTotal) * 100).ToString("N0"));
        }
        else
        {
            // With no total damage, every percentage is written as "0" and the pet figures leave
            // out skill damage.
            Lbl_PlayerDamage.Text = string.Format(Localization.instance.Get("PlayerDamage"), damagePlayer.ToString("N0"), "0");
            Lbl_Pet0Damage.Text = string.Format(Localization.instance.Get("Pet0Damage"), damagePet0.ToString("N0"), "0");
            Lbl_Pet0DamageSkill.Text = string.Empty;
            Lbl_Pet1Damage.Text = string.Format(Localization.instance.Get("Pet1Damage"), damagePet1.ToString("N0"), "0");
            Lbl_Pet1DamageSkill.Text = string.Empty;
            Lbl_LastShotDamage.Text = string.Format(Localization.instance.Get("LastShotDamageInResult"), damageLastShot.ToString("N0"), "0");
        }

        Lbl_TotalFireCount.Text = string.Format(Localization.instance.Get("TotalFireCountInResult"), nTotalFireCount.ToString("N0"), "0");        
        // The hit rate is shown as a whole percentage; N0 turns 75.6 into 76.
        Lbl_HitRate.Text = string.Format(Localization.instance.Get("HitRateInResult"), (fHitRate * 100).ToString("N0"), "0");
        Lbl_LastShotCount.Text = string.Format(Localization.instance.Get("LastShotCountInResult"), lastShotCount.ToString("N0"));

        // 이겼는지 졌는지에 따라 나오는 이미지가 다름. 
        if(bIsWin == true)
            PS_GameResult.PlayAnim(0);// win
        else
            PS_GameResult.PlayAnim(1);// lose
        // Everything below changes the local player's saved state, so it runs only for slot 0.
        if(0 == slotIndex)
        {
            /////////////////////////////////////////////////////////////////////////////////////////
            // 내 데미지 통계 (잠수함 모드 최고기록 데이타)
            if(damageTotal > GameData.record.MissionBestDamage)
            {
                // A new best mission damage also stores this match's hit rate, critical rate,
                // average delay and last-shot count.
                GameData.record.MissionBestDamage = (int)damageTotal;
                GameData.record.AI_HitRate = fHitRate;
                GameData.record.AI_CriticalRate = userPlayData.GetCriticalRate();
                GameData.record.AI_Delay = userPlayData.GetAvgDelayTime();
                GameData.record.AI_LastShot = lastShotCount;
            }

            /////////////////////////////////////////////////////////////////////////////////////////
            // 데미지에 반영될 비율
            float fRateAnimal = 0.0f;       // 동물 
            // These rates stay 0 without an animal or bird. fRateAnimal and fRateBird raise rank
            // points, and fRateAnimalGold adds gold at the end.
            float fRateAnimalGold = 0.0f;   // 동물 골드 보상 비율
            float fRateBird = 0.0f;         // 새

            if(playerData.animal.Type >= 0)
            {
                float fRateAnimalSub = 0.0f;
                // GetAnimalAbilities fills three rates by ref; the first one is not used here.
                AbilityData.GetAnimalAbilities(playerData.animal.Type, ref fRateAnimalSub, ref fRateAnimal, ref fRateAnimalGold);
            }

            if(playerData.bird >= 0)
                AbilityData.GetBirdAbilities(playerData.bird, ref fRateBird);

            /////////////////////////////////////////////////////////////////////////////////////////
            // 듀얼포인트
            float pointDuel = 0.0f;

            // Stays 0 unless a win path sets it.
            int indexPetLevelUp = 0;
            float fWinRateForDuel = 0.0f;
            // The value is this side's damage share minus 0.5, clamped to -0.5..0.5. 600 of 1000
            // gives 0.1; with a zero match total it stays 0.
            if(Mng_PlayData.instance.DamageTotal > 0)
                fWinRateForDuel = (damageTotal / Mng_PlayData.instance.DamageTotal) - 0.5f;

            if(fWinRateForDuel < -0.5f)
                fWinRateForDuel = -0.5f;
            else if(fWinRateForDuel > 0.5f)
                fWinRateForDuel = 0.5f;
            
            if(GameData.OnRankGame)
            {
                // Rank points scale this match's damage by 4% per league and 1% per tier, plus the
                // animal and bird rates. E.g. league 2, tier 3, with no animal or bird, gives
                // fRate 0.11; 1000 damage then gives damageCount 110.
                float fRate = 
                    playerData.League * 0.04f +
                    playerData.Tier * 0.01f + 
                    fRateAnimal + fRateBird;
                int damageCount = Mathf.CeilToInt(damageTotal * fRate);
                
                // With the numbers above, the point is 1000 + 110 = 1110.
                int point = Mathf.CeilToInt(damageTotal + damageCount);
                
                // Base gold is 1500 plus 500 per league and 100 per tier of the user's stored
                // rank. A win multiplies it by 1 + fWinRateForDuel: league 2, tier 1 gives 2600,
                // and a 0.1 share raises it to 2860.
                pointDuel = 1500 + GameData.user.League.get() * 500;
                pointDuel += GameData.user.Tier.get() * 100;
                if(bIsWin == true)
                    pointDuel = (1.0f + fWinRateForDuel) * pointDuel;
                
                // 일반 랭크 모드에서는
                if(GameData.SRankType == SpecialRankType.None)
                {
                    // Play count and daily missions are counted only in normal rank play, not in
                    // special types.
                    GameData.eventData.RankGamePlayCount++;
                    Mng_DailyMission.instance.CountDailyMission((int)DailyMissionType.RankGame);
                    if(bIsWin == true)
                        Mng_DailyMission.instance.CountDailyMission((int)DailyMissionType.RankGameWin);
                    
                    ////////////////////// 랭킹에서 듀얼 포인트              
                    bool bRenew = false;
                    // TodayDuelPoint keeps the best point of the day. Beating it sets bRenew,
                    // which forces the leaderboard upload below.
                    if(point > GameData.user.TodayDuelPoint.get())
                    {
                        bRenew = true;
                        GameData.user.TodayDuelPoint.set(point);
                    }
                    
                    // BestDamage is a separate all-time best, stored together with the accuracy
                    // stats of the match that set it.
                    if(point > GameData.user.BestDamage.get())
                    {
                        GameData.user.BestDamage.set(point);
                        GameData.record.CriticalRate = userPlayData.GetCriticalRate();
                        GameData.record.AI_HitRate = fHitRate;
                        GameData.record.AI_CriticalRate = userPlayData.GetCriticalRate();
                        GameData.record.AI_Delay = userPlayData.GetAvgDelayTime();
                        GameData.record.AI_LastShot = lastShotCount;
                    }
                    
                    //////////////// 듀얼 포인트
                    int pointDown = 0;
                    // Each side's cut line comes from its own league and tier; comparing the two
                    // sets the size of the point change.
                    int myLeagueDownCutLine = GameData.GetLeagueDownCutLine(playerData.League, playerData.Tier);
                    int opponentLeagueDownCutLine = GameData.GetLeagueDownCutLine(GameData.opponentInfo.League, GameData.opponentInfo.Tier);
                    // A win also levels pets by league + 1. The point gain starts at 55 in league
                    // 0, falls by 5 per league to 25 in league 6, and is 20 from league 7 up.
                    if(bIsWin == true)
                    {
                        indexPetLevelUp = playerData.League + 1;
                        LevelUpPet(indexPetLevelUp);
                        switch(playerData.League)
                        {
                            case 0: pointDown = 55; break;
                            case 1: pointDown = 50; break;
                            case 2: pointDown = 45; break;
                            case 3: pointDown = 40; break;
                            case 4: pointDown = 35; break;
                            case 5: pointDown = 30; break;
                            case 6: pointDown = 25; break;
                            default: pointDown = 20; break;                                                            
                        }

                        // 하락 기준선이 낮은 쪽이 승리할 경우, 상대가 나보다 고수일 확률이 높다
                        if(myLeagueDownCutLine < opponentLeagueDownCutLine)
                            pointDown += 5;
                        else
                            pointDown -= 5;
                    }
                    else
                    {
                        // 하락 기준선이 같을 경우 (동리그, 동티어)
                        if(myLeagueDownCutLine == opponentLeagueDownCutLine)
                            pointDown = -20;
                            // 하락 기준선이 낮은 쪽이 패배할 경우, 나의 승률이 조금 더 높았다
                        else if(myLeagueDownCutLine < opponentLeagueDownCutLine)
                            pointDown = -15;
                            // 하락 기준선이 높은 쪽이 패배할 경우, 내가 고수인 확률이 높다
                        else
                            pointDown = -25;
                        
                        // Losses are scaled by 0.7 and truncated toward zero: -20 becomes -14, -15
                        // becomes -10, and -25 becomes -17.
                        pointDown = (int)(pointDown * 0.7f);                        
                    }
                    
                    // The damage share then shifts the change by up to ±5, truncated: 0.1 adds 1
                    // and -0.25 subtracts 2. E.g. a league 3 win with the lower cut line gives 40
                    // + 5 + 1 = 46.
                    pointDown += (int)(fWinRateForDuel * 10);

                    ////////////////////// 듀얼 포인트 적용
                    int leagueBefore = GameData.user.League.get();
                    // League, tier and rank points are read before AddLeaguePoint so the popup can
                    // show both the before and after values.
                    int tierBefore = GameData.user.Tier.get();
                    int rankPointBefore = GameData.user.RankPoint.get();
                    int leagueChange = 0;
                    // leagueChange is set only when AddLeaguePoint returns true, and its sign
                    // follows pointDown.
                    if(GameData.AddLeaguePoint(pointDown) == true)
                    {
                        if(pointDown > 0)
                            leagueChange = +1;
                        else
                            leagueChange = -1;
                    }
                    // 결과창 팝업 띄움
                    Popup_DuelPoint popupDuel;
                    popupDuel = (Popup_DuelPoint)Object.Instantiate(Resources.Load("Prefabs/Play/UI/Popup_DuelPoint", typeof(Popup_DuelPoint)), Vector3.zero, Quaternion.identity);

                    // A null popup only skips Init; the records and uploads below still run.
                    if(popupDuel != null)
                        popupDuel.Init(bRenew, point, (int)damageTotal, damageCount, fRate, leagueBefore, tierBefore, rankPointBefore, leagueChange);
                    
                    // RenewCnt is raised to at least 1 so the integer modulo below cannot divide
                    // by zero.
                    if(GameData.game.RenewCnt <= 0)
                        GameData.game.RenewCnt = 1;

                    // Uploads happen on every RenewCnt-th play count, e.g. 0, 3, 6 with RenewCnt
                    // 3, or whenever today's point was renewed. They happen only while logged in.
                    if((GameData.eventData.PlayCount % GameData.game.RenewCnt) == 0 || bRenew)
                    {
                        if(Manager_Facebook.instance.IsLogIn() == true)
                        {
                            RenewToServer(userPlayData, fHitRate, lastShotCount);
                            GameServerManager.Instance.PostScore(Manager_Facebook.instance.ID, LeaderBoardType.Current, GameData.user.TodayDuelPoint.get());
                            GameServerManager.Instance.PostScore(Manager_Facebook.instance.ID, LeaderBoardType.Leader, GameData.user.TodayDuelPoint.get());
                            PlayerPrefs.SetString(Mng_Text.CombineString(LeaderBoardType.Current.ToString(), "_RenewTime"), string.Empty);
                            PlayerPrefs.SetString(Mng_Text.CombineString(LeaderBoardType.Leader.ToString(), "_RenewTime"), string.Empty);
                        }
                    }
                    
                    // The lifetime rank and firing totals are added after the upload, so
                    // RenewToServer does not see this match in them.
                    GameData.record.TotalRankGame.Add(1);
                    if(bIsWin == true)
                    {
                        GameData.record.WinRankGame.Add(1);
                    }
                    
                    GameData.record.TotalFire.Add(userPlayData.TotalFireCount);
                    GameData.record.ValidFire.Add(userPlayData.ValidFireCount);
                    GameData.record.CriticalFire.Add(userPlayData.CriticalFireCount);

                    // The analytics event reports league, tier, result, mission progress and play
                    // count for normal rank games.
                    Dictionary<string, string> parameter = new Dictionary<string, string>();
                    parameter.Add("League", playerData.League.ToString());
                    parameter.Add("Tier", playerData.Tier.ToString());
                    parameter.Add("Win", bIsWin.ToString());
                    parameter.Add("MaxStage", (GameData.user.GetMission()).ToString());// 스테이지 x 맵 X + 미션 Y
                    parameter.Add("PlayCount", GameData.eventData.PlayCount.ToString());
                    
                    Manager_Flurry.Instance.LogEventWithoutDefault("Func_Game_RankNormal", parameter);
                }
                else // 스페셜 게임
                {
                    ///////////////////////////////////////////////////////// 최고 기록 갱신
                    bool bRenew = false;
                    int bestPoint = 0;
                    // Each SpecialRankType keeps its own best point. A type missing from the
                    // switch leaves bestPoint at 0, so any positive point sets bRenew but nothing
                    // is stored.
                    switch(GameData.SRankType)
                    {
                        case SpecialRankType.Speed:  bestPoint = GameData.record.BestSpeed.get(); break;
                        case SpecialRankType.Bird:   bestPoint = GameData.record.BestBird.get();  break;
                        case SpecialRankType.Big:    bestPoint = GameData.record.BestBig.get();   break;
                        case SpecialRankType.Sniper: bestPoint = GameData.record.BestSniper.get();break;
                        case SpecialRankType.Ground: bestPoint = GameData.record.BestGround.get();break;
                    }
                    if(point > bestPoint)
                    {
                        bRenew = true;
                        bestPoint = point;
                        switch(GameData.SRankType)
                        {
                            case SpecialRankType.Speed:  GameData.record.BestSpeed.set(bestPoint); break;
                            case SpecialRankType.Bird:   GameData.record.BestBird.set(bestPoint);  break;
                            case SpecialRankType.Big:    GameData.record.BestBig.set(bestPoint);   break;
                            case SpecialRankType.Sniper: GameData.record.BestSniper.set(bestPoint);break;
                            case SpecialRankType.Ground: GameData.record.BestGround.set(bestPoint);break;
                        }
                    }
                    //////////////////////////////////////////////////////// 결과창 팝업 띄움
                    Popup_DuelPoint popupDuel;
                    popupDuel = (Popup_DuelPoint)Object.Instantiate(Resources.Load("Prefabs/Play/UI/Popup_DuelPoint", typeof(Popup_DuelPoint)), Vector3.zero, Quaternion.identity);

                    // Special play uses the shorter Init overload without the league before/after
                    // values.
                    if(popupDuel != null)
                        popupDuel.Init(bRenew, point, (int)damageTotal, damageCount, fRate);
                    
                    //////////////////////////////////////////////////////// 서버에 보내기
                    LeaderBoardType leaderBoardType = LeaderBoardType.Speical0;
                    // A type not listed keeps Speical0 as its board.
                    switch(GameData.SRankType)
                    {
                        case SpecialRankType.Speed:  leaderBoardType = LeaderBoardType.Speical0; break;
                        case SpecialRankType.Bird:   leaderBoardType = LeaderBoardType.Speical1;  break;
                        case SpecialRankType.Big:    leaderBoardType = LeaderBoardType.Speical2;   break;
                        case SpecialRankType.Sniper: leaderBoardType = LeaderBoardType.Speical3;break;
                        case SpecialRankType.Ground: leaderBoardType = LeaderBoardType.Speical4;break;
                    }
                    // Special boards are uploaded only on a new best, with no play-count schedule.
                    if(bRenew == true)
                    {
                        if(Manager_Facebook.instance.IsLogIn() == true)
                        {
                            RenewToServer(userPlayData, fHitRate, lastShotCount);
                            GameServerManager.Instance.PostScore(Manager_Facebook.instance.ID, leaderBoardType, bestPoint);
                            PlayerPrefs.SetString(Mng_Text.CombineString(leaderBoardType.ToString(), "_RenewTime"), string.Empty);
                        }
                    }
                    
                    // Only the special type is logged for special games.
                    Dictionary<string, string> parameter = new Dictionary<string, string>();
                    parameter.Add("Type", GameData.SRankType.ToString());
                    Manager_Flurry.Instance.LogEvent("Func_Game_RankSpecial", parameter);
                }
            }
            else
            {
                // Single-stage play reports the wallet first, whatever the result.
                GameServerManager.Instance.ReportWallet();

                // Map and mission indices come from PlayerPrefs saved before the match, defaulting
                // to 0. Both keys are deleted at the end so a later result does not reuse them.
                int mapIdx = PlayerPrefs.GetInt("StageIndex", 0);
                int missionIdx = PlayerPrefs.GetInt("MissionIndex", 0);
                // currentMap combines map and mission at 16 missions per map, so map 2, mission 5
                // is 37. It is compared with the stored Stage progress.
                int currentMap = (16 * mapIdx) + missionIdx;

                // Base gold is 1000 plus 500 per map and 10 per mission, so map 2, mission 5 gives
                // 2050 before the win multiplier.
                pointDuel = 1000 + mapIdx * 500;
                pointDuel += missionIdx * 10;
                if(bIsWin == true)
                    pointDuel = (1.0f + fWinRateForDuel) * pointDuel;

                // 싱글게임 : 보상과 관련한 체크
                GameData.user.StageReward = 0;

                // Set only when a win happens at or beyond the last regular map.
                bool bIsTower = false;
                // 대결에서 승리했을 경우
                if(bIsWin)
                {
                    // Pets gain map index + 1 levels on a win.
                    indexPetLevelUp = mapIdx + 1;
                    LevelUpPet(indexPetLevelUp);

                    int maxLevel = VC_Function.GetMaxStage();

                    // Maps below GetMaxStage are regular stages; a win at or above it counts as a
                    // tower clear.
                    if(mapIdx < maxLevel)
                    {
                        // Progress advances only when this is exactly the next uncleared stage, so
                        // replaying an earlier stage changes nothing.
                        if(currentMap == GameData.user.Stage.get())
                        {
                            GameData.user.Stage.Add(1);

                            // StageReward is granted while the map index is below the user's
                            // level. Otherwise MissionReward is set on every fourth mission,
                            // indices 3, 7, 11 and 15.
                            if(mapIdx < GameData.user.GetLevel())
                            {
                                GameData.user.StageReward = 1;
                            }
                            else
                            {
                                if((missionIdx + 1) % 4 == 0)
                                    GameData.user.MissionReward = 1;
                            }
                        }
                    }
                    else
                    {
                        bIsTower = true;
                        GameData.user.TowerCount.Add(1);
                    }
                }

                // Plays at or beyond the last map log Func_Game_Tower and, after a win, post
                // TowerCount. Other plays log Func_Game_Stage.
                int maxMap = VC_Function.GetMaxStage();
                if(mapIdx >= maxMap)
                {
                    if(bIsTower)
                    {
                        if(Manager_Facebook.instance.IsLogIn() == true)
                        {
                            RenewToServer(userPlayData, fHitRate, lastShotCount);
                            GameServerManager.Instance.PostScore(Manager_Facebook.instance.ID, LeaderBoardType.Tower, GameData.user.TowerCount.get());
                            PlayerPrefs.SetString(Mng_Text.CombineString(LeaderBoardType.Tower.ToString(), "_RenewTime"), string.Empty);
                        }
                    }

                    Dictionary<string, string> parameter = new Dictionary<string, string>();
                    parameter.Add("Stage", mapIdx.ToString());
                    parameter.Add("Mission", missionIdx.ToString());
                    parameter.Add("Win", bIsWin.ToString());
                    parameter.Add("League", playerData.League.ToString());
                    parameter.Add("PlayCount", GameData.eventData.PlayCount.ToString());
                    Manager_Flurry.Instance.LogEventWithoutDefault("Func_Game_Tower", parameter);
                }
                else
                {
                    Dictionary<string, string> parameter = new Dictionary<string, string>();
                    parameter.Add("Stage", mapIdx.ToString());
                    parameter.Add("Mission", missionIdx.ToString());
                    parameter.Add("Win", bIsWin.ToString());
                    parameter.Add("League", playerData.League.ToString());
                    parameter.Add("PlayCount", GameData.eventData.PlayCount.ToString());
                    Manager_Flurry.Instance.LogEventWithoutDefault("Func_Game_Stage", parameter);                    
                }
            }
            
            /////////////////////////////////////////////////////////////////////////////////////////
            // 기타 보상 
            GameData.record.KillCount += userPlayData.LastShot;
            // 결과창 보여지는 데미지 관련 (골드량 증가시 여기에 표시해줌)
            if(GameData.game.goldRate.get() > 0)
                pointDuel *= GameData.game.goldRate.get() * 0.01f;

            // Before this point a positive goldRate has scaled gold as a percentage, so 150 means
            // ×1.5. A loss keeps 33% of the gold, and every fourth loss resets LoseCount and opens
            // the how-to-win popup.
            if(bIsWin == false)
            {
                pointDuel *= 0.33f;
                GameData.user.LoseCount++;

                if(GameData.user.LoseCount >= 4)
                {
                    GameData.user.LoseCount = 0;
                    Object.Instantiate(Resources.Load("Prefabs/Play/UI/Popup_HowToWin", typeof(GameObject)), Vector3.zero, Quaternion.identity);
                }
            }

            // Bonuses are based on pointDuel after the rate and loss scaling. The animal adds
            // pointDuel × fRateAnimalGold, and each existing pet with the Gold skill adds 20%;
            // 2000 with two Gold pets and no animal becomes 2800.
            float fGoldReward = pointDuel * fRateAnimalGold;
            float fGoldReward_SkilL = 0;

            /////////////////////////////////////////////////
            // 골드에 반영되는 스킬 횟수
            if(playerData.pet0.TypeOfHead >= 0 && playerData.pet0.Skill.get() == (int)SkillType.Gold)
            {
                fGoldReward_SkilL += pointDuel * 0.2f;
            }

            if(playerData.pet1.TypeOfHead >= 0 && playerData.pet1.Skill.get() == (int)SkillType.Gold)
            {
                fGoldReward_SkilL += pointDuel * 0.2f;
            }

            // The gold sound plays only when a pet skill bonus applies.
            if(fGoldReward_SkilL > 0.0f)
                FrequentFunction.PlayOneShotAudio("Audio/Etc/Gold");


            pointDuel += fGoldReward_SkilL + fGoldReward;

            // The payout is capped at 10000 after all bonuses.
            if(pointDuel >= 10000.0f)
                pointDuel = 10000.0f;

            // 보상 획득
            Popup_GameResult popupGameResult = FindObjectOfType(typeof(Popup_GameResult)) as Popup_GameResult;
            // Gold is paid through a Popup_GameResult already in the scene; if none is found, no
            // gold is granted here.
            if(popupGameResult != null) // 보상
            {
                popupGameResult.GetGold(pointDuel);
            }
            
            // Saved data is stored for logged-in users after all the changes above.
            if(Manager_Facebook.instance.IsLogIn())
                Manager_Facebook.instance.SaveMyData();

            ////////////////////// 게임 진행정보 삭제
            PlayerPrefs.DeleteKey("StageIndex");
            PlayerPrefs.DeleteKey("MissionIndex");
        }
    }

    /// <summary>
    /// Uploads the local player's profile, equipment, pets, rank, currency and this match's
    /// accuracy stats to the game server. It returns at once when not logged in. Pet levels are
    /// sent as Level plus the pending LevelUp.
    /// </summary>
    private void RenewToServer(UserPlayData userPlayData, float HitRate, int LastShotCount)
    {
        if(Manager_Facebook.instance.IsLogIn() == false)
            return;
        
        // Average delay and critical rate come from this match's play data, while the other fields
        // come from the stored player data.
        float AvgDelayTime = userPlayData.GetAvgDelayTime();
        float fCriticalRate = userPlayData.GetCriticalRate();
        PlayerData myData = GameData.GetMyPlayerData();
        
        GameServerManager.Instance.RenewMyData(Manager_Facebook.instance.ID, 
                                               Manager_Facebook.instance.Name, 
                                               Manager_Account.Instance.GetMyURLImage(),
                                               Manager_Facebook.instance.ID,
                                               myData.TopPoint,
                                               myData.KillCount,
                                               myData.Book,
                                               myData.InviteFriend,
                                               myData.TrainerType,
                                               myData.Level,
                                               AvgDelayTime,
                                               HitRate,
                                               fCriticalRate,
                                               LastShotCount,
                                               myData.weapon.Type,myData.weapon.Level.get(),
                                               myData.wrist.Type,myData.wrist.Level.get(),
                                               myData.finger.Type,myData.finger.Level.get(),
                                               myData.pet0.Level.get()+myData.pet0.LevelUp,
                                               myData.pet0.GrowthRate,
                                               myData.pet0.TypeOfHead,
                                               myData.pet0.TypeOfLeg.get(),
                                               myData.pet0.RateDamage,
                                               myData.pet0.RateAttackSpeed,
                                               myData.pet0.RateCriticalRate,
                                               myData.pet0.Skill.get(),
                                               myData.pet0.Condition.get(),
                                               myData.pet1.Level.get()+myData.pet1.LevelUp,
                                               myData.pet1.GrowthRate,
                                               myData.pet1.TypeOfHead,
                                               myData.pet1.TypeOfLeg.get(),
                                               myData.pet1.RateDamage,
                                               myData.pet1.RateAttackSpeed,
                                               myData.pet1.RateCriticalRate,
                                               myData.pet1.Skill.get(),
                                               myData.pet1.Condition.get(),                                               
                                               myData.uniform.Type,
                                               myData.animal.Type,
                                               myData.League,
                                               myData.Tier,
                                               myData.RuneDamage,
                                               GameData.SelectedBirdType,
                                               GameData.user.Gold.get(),
                                               GameData.user.Cash.get()
        );        
    }

    /// <summary>
    /// Sets a pending LevelUp on each of the two selected pets, capped so Level + LevelUp reaches
    /// at most 29; a count of 4 on a level-27 pet stores 2. The value replaces any earlier LevelUp
    /// rather than adding to it, and a zero or negative count changes nothing.
    /// </summary>
    private void LevelUpPet(int LevelUpCount)
    {
        if(LevelUpCount <= 0)
            return;

        for(int i=0; i<2; i++)
        {
            // Selected slots with no matching pet give a negative index and are skipped.
            int petIndex = GameData.GetPetIndex(GameData.GetSelectedPetCode(i));
            if(petIndex < 0)
                continue;

            int levelUp = LevelUpCount;
            int gap = 29 - GameData.pets[petIndex].Level.get();
            if(levelUp > gap)
                levelUp = gap;
            GameData.pets[petIndex].LevelUp = levelUp;
        }
    }
}
