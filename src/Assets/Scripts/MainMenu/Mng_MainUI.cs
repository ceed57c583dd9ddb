/*
 * Runs the main-menu screen of a Unity game. Start frees unused assets, shows any running event
 * banner and then calls Init, which refreshes the user panel and wallet, shows the main menu, and
 * hands out one pending startup item (tutorial, stage reward or mission reward) or else falls
 * through to NormalStart for the daily routine. The class is a lazily found singleton: other
 * screens call its Renew and IsEnough methods, and message boxes call its private methods back by
 * the method names passed to Mng_MessageBox. FixedUpdate recharges play coins against server time
 * on every physics step, and GameStart spends a coin before loading the play scene. The
 * PlayerPrefs key "SuddenEventType" records which external page was opened, so that
 * OnApplicationFocus can pay the matching one-time cash reward when the app comes back.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Most public fields are scene references assigned in the inspector; the handful of private fields
/// hold the state shared between the refresh, wallet-animation and double-tap methods.
/// </summary>
public class Mng_MainUI : MonoBehaviour {
    // UI Manager
	public Mng_MainMenu MngMainMenu;
	public Mng_Adventure MngAdventure;
	public Mng_RankGame MngRankGame;
	
	public PackedSprite PS_Character;
	public PackedSprite PS_League;
	public SpriteText Lbl_Tier;
	public SpriteText Lbl_Gold;
	public SpriteText Lbl_Cash;
	/// <summary>
	/// Lbl_CountOfCoins and Lbl_Time are rewritten on every FixedUpdate with the coin count and the
	/// recharge countdown.
	/// </summary>
	public SpriteText Lbl_CountOfCoins;
	public SpriteText Lbl_Time;
	public GameObject Background;
    public GameObject GO_StateInLogOut;
    /// <summary>
    /// GO_StateInLogin may be left null; Renew_User checks for that before switching each entry on
    /// or off.
    /// </summary>
    public GameObject[] GO_StateInLogin;
    public GameObject GO_Camera;
    public PackedSprite PS_UserImage;
    public SpriteText Lbl_UserName;
    public SpriteText Lbl_NickName;
    public PackedSprite PS_RandomUser;
    /// <summary>
    /// RandomUserID stays empty until RenewRandomUser picks an ID, and ShowRandomUser treats an
    /// empty value as an error.
    /// </summary>
    private string RandomUserID;
    public SpriteText Lbl_DuelPoint;
    
    /// <summary>
    /// LastGold and LastCash hold the values last drawn on the labels by Renew_WalletImmediately;
    /// RenewWalletInCoroutine animates from these toward the current data values.
    /// </summary>
    private int LastGold;
    private int LastCash;

    /// <summary>
    /// GameStart sets IsLoadingScene and nothing clears it. Once set, further GameStart calls are
    /// rejected and FixedUpdate stops touching coins while the play scene loads.
    /// </summary>
    private bool IsLoadingScene = false;

    /// <summary>
    /// When the invite-reward setting is off, RenewInviteBonusUI hides this object's parent rather
    /// than the object itself.
    /// </summary>
    public GameObject GO_InviteBonus;
    public GameObject GO_TopDeck;
    public GameObject GO_CashBonus;
    
    public GameObject Go_EventState;
    public SpriteText Lbl_Event;
    
    /// <summary>
    /// RenewMailbox shows this badge only when at least one gift is waiting.
    /// </summary>
    public GameObject GO_MailboxNew;
    public GameObject Btn_FriendList;
    public GameObject GO_FacebookLoginBonusCash;
    
	/// <summary>
	/// EventTime holds the Time.time of the last IsDoubleTap call that returned false.
	/// </summary>
	private float EventTime = 0f;
    
    /// <summary>
    /// PresentPetPurchase and PresentRunePurchase read PurchaseLevel. A negative value means
    /// nothing is pending, and both methods reset it to -1 after use.
    /// </summary>
    public int PurchaseLevel;

    #region singleton
    private static Mng_MainUI s_Instance = null;
    
    /// <summary>
    /// The scene search runs on first access and again whenever the cached reference compares equal
    /// to null. Unity's overloaded null check also matches a destroyed object, so a reloaded menu
    /// is found again.
    /// </summary>
    public static Mng_MainUI instance {
        get {
            if(s_Instance == null) {
                s_Instance = FindObjectOfType (typeof (Mng_MainUI)) as Mng_MainUI;
            }
            return s_Instance;
        }
    }
    
    /// <summary>
    /// Clearing the cache on quit keeps a reference to the torn-down object from being returned.
    /// </summary>
    void OnApplicationQuit() {
        s_Instance = null;
    }
    #endregion        

    void Start() {
        Resources.UnloadUnusedAssets();
        GC.Collect();
        
        if(AD_Admob.Instance != null) {
            AD_Admob.Instance.HideBanner();
        }
        
        // The event finish time is checked before eventType is read below, so the banner uses the
        // value left after that check.
        GameData.CheckEventFinishTime();
        
        Go_EventState.SetActive(false);
        // Any eventType above zero shows the banner with localized text keyed by the type; for
        // example, type 2 reads the key "Event2".
        int eventType = GameData.game.eventType.get();
        if(eventType > 0) {
            Go_EventState.SetActive(true);
            Lbl_Event.Text = Localization.instance.Get("Event" + eventType.ToString());
        }

        RenewInviteBonusUI();
        
        Init();
    }
    
    /// <summary>
    /// The order matters. The UI is filled and the main menu shown before any reward or tutorial
    /// popup is raised, and all saving and notification scheduling happens after the popup choice.
    /// </summary>
    void Init() {
        RenewRandomUser();
	
        // 윈도우 초기화
        RenewAllUI();
		ShowMainMenu();
        
        Manager_Flurry.Instance.LogEvent("Func_MainMenu");
        
        // NewUser is cleared and saved once, on the first menu visit after it was set.
        if(GameData.game.NewUser.get() == 1) {
            GameData.game.NewUser.set(0);
            GameData.SaveGameData();
        }
        
        CheckUpdateReward();

        // Resetting the key to -1 means a page opened in an earlier session cannot trigger
        // GetEventReward now.
        PlayerPrefs.SetInt("SuddenEventType", -1);
        
        // An exception anywhere in this chain routes to NormalStart. That includes the case where
        // StageReward or MissionReward has already been cleared before the failing call.
        try {
            // Tutorial steps 1, 2 and 5 show the tutorial and skip both the rewards and
            // NormalStart on this visit.
            if(GameData.user.Tutorial == 1 || GameData.user.Tutorial == 2 || GameData.user.Tutorial == 5) {
                Mng_MessageBox.instance.ShowTutorial(GameData.user.Tutorial);
            }
            else if(GameData.user.StageReward > 0) {
                // The flag is cleared before the gift is added, so each set flag pays out once.
                GameData.user.StageReward = 0;
                int stage = 0;
                // Levels 1 to 8 map to 2 × level + 2 cash; for example, level 3 gives 8. Any other
                // level leaves stage at 0, and a gift of 0 cash is still added.
                switch(GameData.user.GetLevel()) {
                case 1:
                    stage = 4;
                    break;
                case 2:
                    stage = 6;
                    break;
                case 3:
                    stage = 8;
                    break;
                case 4:
                    stage = 10;
                    break;
                case 5:
                    stage = 12;
                    break;
                case 6:
                    stage = 14;
                    break;
                case 7:
                    stage = 16;
                    break;
                case 8:
                    stage = 18;
                    break;
                }

                string Sender = Localization.instance.Get("Mailbox_Sender_Center");
                string Message = string.Format(Localization.instance.Get("Mailbox_Message_StageClear"), stage.ToString());
                GameData.AddGift((int)GiftType.Cash, stage, Sender, Message, 90, "", Localization.instance.Get("RewardStageClear"));

                FrequentFunction.PlayOneShotAudio("Audio/Etc/Cash");
                
                // The follow-up mission message box appears only while the level is below 7.
                if(GameData.user.GetLevel() < 7) {
                    Mng_MessageBox.instance.CreateMessageBox_RewardMission(GameData.user.GetLevel());
                }
            }
            else if(GameData.user.MissionReward > 0) {
                GameData.user.MissionReward = 0;
                // terms is the stage position within a block of 16. The reward is 1500 + level ×
                // 1500 + (terms / 4 − 1) × 500, using integer division. For example, level 2 at
                // Stage 40 gives terms 8, so 1500 + 3000 + 500 = 5000. At Stage 32 terms is 0, so
                // the last part subtracts 500.
                int terms = GameData.user.Stage.get() % 16;

                int reward = 0;
                reward = 1500 + GameData.user.GetLevel() * 1500;
                reward += ((terms / 4) - 1) * 500;

                string Sender = Localization.instance.Get("Mailbox_Sender_Center");
                string Message = string.Format(Localization.instance.Get("Mailbox_Message_MissionClear"), reward.ToString());
                GameData.AddGift((int)GiftType.Gold, reward, Sender, Message, 90, "", Localization.instance.Get("RewardMissionClear"));

                FrequentFunction.PlayOneShotAudio("Audio/Etc/Gold");
            }
            else {
                NormalStart();
            }
        }
        catch {
            NormalStart();
        }
        
        // Local and server saves run whichever branch was taken above, including the catch.
        GameData.SaveGameData();
        GameServerManager.Instance.SaveData(true);
        
        Manager_Notification.instance.ScheduleLocalNotification();
    }
    
    /// <summary>
    /// CheckPresent always runs first. The first login of the day then goes to DAU, and any other
    /// visit goes to CheckEvent. The daily-reward box names NormalStart as its callback, so this
    /// method runs again after that box closes. DAU records the login date first, so on that second
    /// pass IsDayFirstLogin decides whether CheckEvent runs.
    /// </summary>
    void NormalStart() {
        CheckPresent();
        
        if(GameData.IsDayFirstLogin()) {
            DAU();
        }
        else {
            CheckEvent();
        }
    }

    /// <summary>
    /// DAU resets the per-day counters and grants the daily reward. ShowDuelRankList also calls it,
    /// so a day rollover detected there runs the same reset.
    /// </summary>
    public void DAU() {
        GameData.SetLastLoginDate();
        GameData.ResetEscapeCount();
        GameData.eventData.VaporizePetCount.set(0);
        GameData.ResetDailyMission();
        GameData.CheckInitDailyInvite();
        GetDailyReward();
        
        // #. 펫 컨디션 초기화
        for(int i=0;i<GameData.pets.Count;i++) {
            // Each pet gets a new random condition drawn between 0 and PET_CONDITION_COUNT.
            GameData.pets[i].Condition.set(FrequentFunction.GetRandomValue(0, (int)PET_CONDITION.PET_CONDITION_COUNT));
        }
        
        // #. 이벤트 초기화
        GameData.eventData.LadyCash.set(0);
        GameData.eventData.Annuity.set(0);
        GameData.eventData.ShareLink.set(0);
        GameData.eventData.LastRaceType.set(0);
        GameData.eventData.RaceCount.set(0);
        
        GameData.record.DAUCount.Add(1);
        
        // The welcome voice clip is picked by a random number used as the file name under
        // Audio/Voice/Welcome/.
        FrequentFunction.PlayOneShotAudio("Audio/Voice/Welcome/" + FrequentFunction.GetRandomValue(0, 2).ToString());
        
        // DAU 카운팅
        GameServerManager.Instance.CountDAU(Manager_Facebook.instance.ID);
        
        // DAU saves on its own as well, because ShowDuelRankList can reach it outside Init.
        GameData.SaveGameData();
        GameServerManager.Instance.SaveData(true);
        
        Manager_Flurry.Instance.LogEvent("Func_DAU");
    }
    
    void QuitGame() {
        Application.Quit();
    }
    
    /// <summary>
    /// Takes a random ID from the cached list and removes it, so that ID is not shown again until
    /// the list is refilled. On an empty list, the portrait is hidden and GetRandomUser(50) is
    /// called on the server manager. Nothing here waits for that call; a later call to this method
    /// uses whatever list is then stored.
    /// </summary>
    public void RenewRandomUser() {
        RandomUserID = string.Empty;
        
        List<string> randomUserList = GameServerManager.Instance.GetRandomUserList();
        
        if(randomUserList.Count > 0) {

            PS_RandomUser.gameObject.SetActive(true);
            
            int random = FrequentFunction.GetRandomValue(0, randomUserList.Count);
            RandomUserID = randomUserList[random];
            // The UVs are reset to the full texture before the new image is loaded into the
            // sprite.
            PS_RandomUser.SetUVs(new Rect(0, 0, 1f, 1f));
            RenderingEffect.instance.LoadUserImage(PS_RandomUser, "none", RandomUserID, -1, true, 128);
            
            randomUserList.RemoveAt(random);
            GameServerManager.Instance.SetRandomUserList(randomUserList);
        }
        else {
            PS_RandomUser.gameObject.SetActive(false);
            GameServerManager.Instance.GetRandomUser(50);
        }
    }
    
    /// <summary>
    /// When an ID is set, it is stored through SetTargetUser with "none" as the second ID, and then
    /// the friend-info popup is opened.
    /// </summary>
    void ShowRandomUser() {
        
        if(string.IsNullOrEmpty(RandomUserID)) {
            Mng_MessageBox.instance.CreateMessageBox_Error();
            return;
        }
        
        Mng_MainUI.instance.SetTargetUser(RandomUserID, "none");
        Mng_Popup.instance.Show_PopupFriendInfo();
            
        Manager_Flurry.Instance.LogEvent("Click_Main_RandomUser");
    }
    
    /// <summary>
    /// The badge is visible while fewer than 7 invites have been counted. With the feature turned
    /// off, the whole group is hidden instead.
    /// </summary>
    public void RenewInviteBonusUI() {
        if(!GameSetting.instance.OnInviteFriendReward) {
            GO_InviteBonus.transform.parent.gameObject.SetActive(false);
            return;
        }
        
        if(GameData.eventData.InviteCount.get() < 7) {
            GO_InviteBonus.SetActive(true);
        }
        else {
            GO_InviteBonus.SetActive(false);
        }
    }
    
    /// <summary>
    /// Positive points are shown with N0 grouping, so 12345 becomes "12,345" in cultures that use
    /// commas. Zero or negative points show the no-points text.
    /// </summary>
    public void RenewTodayDuelPoint() {
        int point = GameData.user.TodayDuelPoint.get();
        if(point > 0) {
            Lbl_DuelPoint.Text = string.Format(Localization.instance.Get("DuelPoint"), point.ToString("N0"));
        }
        else {
            Lbl_DuelPoint.Text = Localization.instance.Get("NoTodayDuelPoint");
        }
    }
    
    /// <summary>
    /// GO_CashBonus is optional. When it is set, it is shown only while the game's discount value
    /// is above zero.
    /// </summary>
    void RenewAllUI() {
        if (GO_CashBonus != null) {
            if (GameData.game.discount > 0f) {
                GO_CashBonus.SetActive(true);
            }
            else {
                GO_CashBonus.SetActive(false);
            }
        }
        
        Renew_User();
		Renew_Wallet(true);
    }
    
    public void Renew_User() {
        // 대표펫
        PS_Character.SetUVs(new Rect(0, 0, 1f, 1f));
        // The character texture is found by index. For example, index 3 loads "Txt_MyPlayer3" from
        // AssetBundle/Textures/.
        string Name = "Txt_MyPlayer" + GameData.user.CharacterIndex.ToString();
        string fullpath = "AssetBundle/Textures/"+Name;
        PS_Character.SetTexture((Texture2D)Manager_AssetBundle.instance.GetObject(fullpath, "Prefabs", Name, typeof(Texture2D)));
        
        // 리그
        PS_League.PlayAnim(GameData.user.League.get());
        
        // 티어
        Lbl_Tier.Text = Localization.instance.Get("Tier") + (GameData.user.Tier.get() + 1);
        RenewTodayDuelPoint();

        // 페이스북 상태
        GO_FacebookLoginBonusCash.SetActive(false);
        // Every login-dependent object is switched off first, and the branches below switch on
        // only what applies. Each refresh therefore starts from the same state.
        Btn_FriendList.SetActive(false);
        GO_StateInLogOut.SetActive(false);
        if(GO_StateInLogin != null) {
            for(int i=0;i<GO_StateInLogin.Length;i++) {
                GO_StateInLogin[i].SetActive(false);
            }
        }
        
        // There are three outcomes. Logged in with checkIDName true shows the logged-in UI. Logged
        // in with checkIDName false shows the logged-out UI and calls LoadUserData. Not logged in
        // shows the logged-out UI only.
        if(Manager_Facebook.instance.IsLogIn()) {
            if(Manager_Facebook.instance.checkIDName()) {
                if(GO_StateInLogin != null) {
                    for(int i=0;i<GO_StateInLogin.Length;i++) {
                        GO_StateInLogin[i].SetActive(true);
                    }
                }
                if(Manager_Facebook.instance.OnPermissionPublishAction) {
                    Btn_FriendList.SetActive(true);
                }
                
                Manager_Facebook.instance.GetFriendsScore();
                
                // 첫 로그인 보상 지급 확인
                if(GameData.pets.Count > 0) {
                    if(GameData.user.Tutorial > 5) {
                        if(GameData.eventData.LoginFacebook.get() < 2) {
                            Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("ThankYouLoginFacebook"), this.gameObject, "GiveRewardLoginFacebook");
                        }
                    }
                }
                
                RenewInviteBonusUI();
            }
            else {
                GO_StateInLogOut.SetActive(true);
                
                // The login bonus badge stays visible until GiveRewardLoginFacebookInCoroutine
                // sets LoginFacebook to 2.
                if(GameData.eventData.LoginFacebook.get() < 2) {
                    GO_FacebookLoginBonusCash.SetActive(true);
                }
                else {
                    GO_FacebookLoginBonusCash.SetActive(false);
                }
                
                Manager_Facebook.instance.LoadUserData();
            }
        }
        else {
            GO_StateInLogOut.SetActive(true);
                
            if(GameData.eventData.LoginFacebook.get() < 2) {
                GO_FacebookLoginBonusCash.SetActive(true);
            }
            else {
                GO_FacebookLoginBonusCash.SetActive(false);
            }
        }
        
        // 유저 정보
        string UserName = Manager_Facebook.instance.Name;
        // The "none" placeholder name is replaced by the localized no-name text.
        if(string.Equals(UserName, "none")) {
            UserName = Localization.instance.Get("NoName");
        }
        Lbl_UserName.Text = UserName;
        
        int KillNickNameIndex = 0;
        float KillNickNameTime = 0f;
        // The nickname index is derived from the kill count and then used to build the
        // localization key "NickName" followed by that index.
        GameData.GetNickNameIndex(GameData.record.KillCount, ref KillNickNameIndex, ref KillNickNameTime);
        Lbl_NickName.Text = string.Format(Localization.instance.Get("NickNameFormat"), Localization.instance.Get("NickName" + KillNickNameIndex.ToString()));
        
        RenderingEffect.instance.LoadUserImage(PS_UserImage, Manager_Account.Instance.GetMyURLImage(), Manager_Facebook.instance.ID, GameData.user.CharacterIndex, false, 128);
    }
    
    /// <summary>
    /// With Immediately set to true, the labels jump straight to the stored values; otherwise a
    /// short count-up or count-down animation starts.
    /// </summary>
    public void Renew_Wallet(bool Immediately) {
        if(Immediately) {
            Renew_WalletImmediately();
        }
        else {
            StartCoroutine(RenewWalletInCoroutine());
        }
    }

    /// <summary>
    /// Counts from the last drawn values to the current ones over about 0.15 seconds. For example,
    /// gold going from 1000 to 1300 gives a speed of 300 / 0.15 = 2000 per second, added as
    /// deltaTime × speed on each step and clamped at 1300. The loop time advances by Time.deltaTime
    /// while each step waits 0.02 seconds. The final Renew_WalletImmediately call writes the exact
    /// totals and stores them as the new baseline.
    /// </summary>
    IEnumerator RenewWalletInCoroutine() {
        float lastime = 0.15f;
        
        bool UpdateGold = false;
        float CurrentGold = LastGold;
        int TargetGold = GameData.user.Gold.get();
        float GoldSpeed = (TargetGold - CurrentGold) / lastime;
        // A zero speed means the amount did not change, so that label is left alone.
        if(GoldSpeed != 0) {
            UpdateGold = true;
        }
        
        bool UpdateCash = false;
        float CurrentCash = LastCash;
        int TargetCash = GameData.user.Cash.get();
        float CashSpeed = (TargetCash - CurrentCash) / lastime;
        if(CashSpeed != 0) {
            UpdateCash = true;
        }
        
        float time = 0f;
        while(time < lastime) {
            time += Time.deltaTime;
            
            if(UpdateGold) {
                CurrentGold += Time.deltaTime * GoldSpeed;
                // The clamp stops a long frame from pushing the shown number past the target in
                // either direction.
                if(GoldSpeed < 0) {
                    if(CurrentGold < TargetGold) {
                        CurrentGold = TargetGold;
                    }
                }
                else if(GoldSpeed > 0){
                    if(CurrentGold > TargetGold) {
                        CurrentGold = TargetGold;
                    }
                }
                // N0 formatting of the float rounds away the fraction during the animation.
                Lbl_Gold.Text = CurrentGold.ToString("N0");
            }
            
            if(UpdateCash) {
                CurrentCash += Time.deltaTime * CashSpeed;
                if(CashSpeed < 0) {
                    if(CurrentCash < TargetCash) {
                        CurrentCash = TargetCash;
                    }
                }
                else if(CashSpeed > 0){
                    if(CurrentCash > TargetCash) {
                        CurrentCash = TargetCash;
                    }
                }
                Lbl_Cash.Text = CurrentCash.ToString("N0");
            }
            
            yield return new WaitForSeconds(0.02f);
        }
        
        Renew_WalletImmediately();
    }
    
    /// <summary>
    /// The stored values become the starting point for the next animated update.
    /// </summary>
    void Renew_WalletImmediately() {
        LastGold = GameData.user.Gold.get();
        LastCash = GameData.user.Cash.get();
        
        Lbl_Gold.Text = LastGold.ToString("N0");
        Lbl_Cash.Text = LastCash.ToString("N0");
    }
	
	/// <summary>
	/// Returns true when gold covers the price; a price of 0 or less always passes. Nothing is
	/// deducted here. On a shortfall, an OK/Cancel box offers the gold wallet through
	/// Show_PopupGold, provided a message box manager exists.
	/// </summary>
	public bool IsEnoughGold(int Price) { 
		bool Ret = false;
        
        if(GameData.user.Gold.get() >= Price) {
            Ret = true;
        }
        else {
            if(Mng_MessageBox.instance != null) {
                Mng_MessageBox.instance.CreateMessageBox_OKCancel(Localization.instance.Get("WarnNotEnoughGold"), this.gameObject, "Show_PopupGold");
            }
        }
        
        return Ret;
	}
	
	/// <summary>
	/// Works the same way for cash. The shortfall box calls Show_PopupCash.
	/// </summary>
	public bool IsEnoughCash(int Price) {
        bool Ret = false;
        
        if(GameData.user.Cash.get() >= Price) {
            Ret = true;
        }
        else {
            if(Mng_MessageBox.instance != null) {
                Mng_MessageBox.instance.CreateMessageBox_OKCancel(Localization.instance.Get("WarnNotEnoughCash"), this.gameObject, "Show_PopupCash");
            }
        }
        
        return Ret;
    }
    
    public void GameStart() {
        if(IsLoadingScene) {
            return;
        }
        
        // #. 체크
        if(GameData.GetPetIndex(GameData.GetSelectedPetCode(0)) == -1) {
            FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
            Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("NeedToOnePetForGame"));
            return;
        }
        
        // During the BIG_FUND event no coin is spent. At the cap of 6 (the same cap FixedUpdate
        // uses), ConsumeMaxCoin is called with the current server time instead of ConsumeCoin(1).
        if(GameData.game.eventType.get() != (int)SUDDEN_EVENT_TYPE.BIG_FUND) {
            if(GameData.user.Coin.get() == 6) {
                GameData.ConsumeMaxCoin(GameServerManager.Instance.GetCurrentServerTime());
            }
            else {
                GameData.ConsumeCoin(1);
            }
        }
        
        Manager_Facebook.instance.friends.Clear();
        // The flag is set before LoadLevel, so a second tap before the scene changes returns
        // early.
        IsLoadingScene = true;
        FrequentFunction.PlayOneShotAudio("Audio/UI/GameStart");
        Application.LoadLevel("3_Play");
    }
    
    /// <summary>
    /// Always true during BIG_FUND. Otherwise at least one coin is needed, and with zero coins the
    /// player is offered the coin wallet. No coin is spent here.
    /// </summary>
    public bool IsEnoughCoin() {
        bool Ret = false;
        
        if(GameData.game.eventType.get() != (int)SUDDEN_EVENT_TYPE.BIG_FUND) {
            if(GameData.user.Coin.get() > 0) {
                Ret = true;
            }
            else {
                Mng_MessageBox.instance.CreateMessageBox_OKCancel(Localization.instance.Get("WarnNotEnoughCoin"), this.gameObject, "Show_PopupCoin");
            }
        }
        else {
            Ret = true;
        }
        
        return Ret;
    }
    
    /// <summary>
    /// Loads a texture from the asset bundle by file name and puts it on the background material.
    /// </summary>
    public void SetBackGround(string FileName) {
        string Name = FileName;
        
        string fullpath = "AssetBundle/Textures/"+Name;
        Background.renderer.material.mainTexture = (Texture2D)Manager_AssetBundle.instance.GetObject(fullpath, "Prefabs", Name, typeof(Texture2D));
    }
    
    /// <summary>
    /// Only one of the three sub-managers is visible at a time; the main menu also switches to its
    /// music at a quarter of full volume.
    /// </summary>
    public void ShowMainMenu() {
		MngAdventure.Hide();
		MngRankGame.Hide();
		MngMainMenu.Show();
		
		Mng_BGM.instance.SetAudioVolume(0.25f);
        Mng_BGM.instance.PlayBGMMainMenu();
    }
    
    /// <summary>
    /// The adventure view keeps whatever music is already playing.
    /// </summary>
    void ShowAdventure() {
        FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOn");
		MngMainMenu.Hide();
		MngRankGame.Hide();
		MngAdventure.Show();
    }
    
    void ShowRankGame() {
		MngMainMenu.Hide();
		MngAdventure.Hide();
		MngRankGame.Show();
		
		Mng_BGM.instance.SetAudioVolume(0.25f);
        Mng_BGM.instance.PlayBGMFight();
    }
    
    void Show_PopupGold() {
        Manager_Flurry.Instance.LogEvent("Click_Main_PopupGold");
        Mng_Popup.instance.Show_PopupWallet((int)ITEM_CATEGORY.ITEM_CATEGORY_GOLD);
    }
    
    void Show_PopupCash() {
        Manager_Flurry.Instance.LogEvent("Click_Main_PopupCash");
        Mng_Popup.instance.Show_PopupWallet((int)ITEM_CATEGORY.ITEM_CATEGORY_CASH);
    }
    
    void Show_PopupCoin() {
        Manager_Flurry.Instance.LogEvent("Click_Main_PopupCoin");
        Mng_Popup.instance.Show_PopupWallet((int)ITEM_CATEGORY.ITEM_CATEGORY_COIN);
    }

    void Show_PopupFreeCash() {
        Manager_Flurry.Instance.LogEvent("Click_Main_PopupFreeCash");
        Mng_Popup.instance.Show_PopupWallet((int)ITEM_CATEGORY.ITEM_CATEGORY_FREECASH);
    }
    
    /// <summary>
    /// When AManager's Version is below 5, the game goes straight to the rank checks. Otherwise any
    /// open rank-selection box is destroyed before a new one is created, so only one exists.
    /// </summary>
    void Click_BtnRankGame() {
        Manager_Flurry.Instance.LogEvent("Click_Main_PlayMultiGame");
        
        FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOn");
        if(AManager.instance.Version.get() < 5) {
            ReadyToRankGame();
        }
        else {
            MessageBox_SelectRankGame tempObject = FindObjectOfType (typeof (MessageBox_SelectRankGame)) as MessageBox_SelectRankGame;
            if(tempObject != null) {
                Destroy(tempObject.gameObject);
            }
            Instantiate(Resources.Load("MessageBox/MessageBox_SelectRankGame"));
        }
    }
    
    /// <summary>
    /// The checks run in order: a usable pet, then a Facebook login once 5 or more rank games have
    /// been played, then coins. Only after all three pass does the rank view open.
    /// </summary>
    public void ReadyToRankGame() {
        if(GameData.GetPetIndex(GameData.GetSelectedPetCode(0)) == -1) {
            FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
            Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("NeedToOnePetForGame"));
            return;
        }
        
        if(GameData.record.TotalRankGame.get() >= 5 && !Manager_Facebook.instance.IsLogIn()) {
            Mng_MessageBox.instance.CreateMessageBox_OKCancel(Localization.instance.Get("CanNotPlayRankGameWithoutID"), this.gameObject, "LoginFacebook");
            FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
            return;
        }
        
        if(IsEnoughCoin()) {
            ShowRankGame();
        }
    }

    void LoginquavaRio() {
        Manager_Account.Instance.ShowPopupLogin();
    }

    /// <summary>
    /// Handles coin recharge on every physics step. One coin is added per chargingTime minutes, up
    /// to a cap of 6. The interval is 6 minutes, or 5 once the level reaches LEAGUE.COUNT.
    /// </summary>
    void FixedUpdate() {
        if(IsLoadingScene) {
            return;
        }
        
        if(AD_Admob.Instance != null) {
            AD_Admob.Instance.HideBanner();
        }
        
        int chargingTime = 6;
        if (GameData.user.GetLevel() >= (int)LEAGUE.COUNT) {
            chargingTime = 5;
        }
        
        Lbl_CountOfCoins.Text = "x" + GameData.user.Coin.get();
        
        if(GameData.user.Coin.get() >= 6) {
            Lbl_Time.Text = "MAX";
        }
        else {
            DateTime ServerTime = GameServerManager.Instance.GetCurrentServerTime();
            // ts is the time since the last recharge anchor saved in CoinChargingTime.
            TimeSpan ts = ServerTime - GameData.user.CoinChargingTime;
            
            // Example with a 6-minute interval, ts of 870 seconds and 3 coins: CountOfCharge is
            // 870 / 60 / 6 = 2.41, which truncates to 2 and stays below the 3 missing. TickTime is
            // 870 % 360 = 150, so the new anchor is moved 150 seconds back and the partial
            // progress is kept.
            if(ts.TotalSeconds >= (chargingTime * 60)) {
                int CountOfCharge = (int)(ts.TotalMinutes / chargingTime);
                int remainCoin = 6 - GameData.user.Coin.get();
                if(CountOfCharge > remainCoin) {
                    CountOfCharge = remainCoin;
                }
                
                // ChargingTime을 다시 계산해줌
                int TickTime = (int)ts.TotalSeconds % (60 * chargingTime);
                ServerTime = ServerTime.AddSeconds(-TickTime);
                
                GameData.AddCoin(CountOfCharge, ServerTime);
            }
            else {
                // Example: with ts at 2:15 and a 6-minute interval, the countdown shows 03:44. If
                // server time is behind the anchor, ts is negative. For example, at −30 seconds
                // LeftSecond becomes 89, which fails the range check, so the anchor is reset to
                // now with no coins added.
                int LeftMinute = chargingTime-1 - ts.Minutes;
                int LeftSecond = 59 - ts.Seconds;
                if(LeftMinute < chargingTime && LeftSecond < 60) {
                    Lbl_Time.Text = string.Format("{0:D2}:{1:D2}", LeftMinute, LeftSecond);
                }
                else {
                    GameData.AddCoin(0, GameServerManager.Instance.GetCurrentServerTime());
                }
            }
        }
        
        // The BIG_FUND text and colour overwrite whatever countdown or MAX text was written above.
        if(GameData.game.eventType.get() == (int)SUDDEN_EVENT_TYPE.BIG_FUND) {
            Lbl_Time.SetColor(Color.cyan);
            Lbl_Time.Text = Localization.instance.Get("EventCoin");
        }
        else {
            Lbl_Time.SetColor(Color.white);
        }
    }
    
    /// <summary>
    /// The OK on this notice calls LoginFacebook, which runs the delayed login coroutine.
    /// </summary>
    public void Click_BtnLogin() {
        Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("DontUpdateFacebook"), this.gameObject, "LoginFacebook");
    }

    void LoginFacebook() {
        StartCoroutine(LoginFacebookInCoroutine());
    }
    
    /// <summary>
    /// The block overlay stays up for half a second on each side of the Login call. HideBlock runs
    /// after the fixed delay whatever the login outcome.
    /// </summary>
    IEnumerator LoginFacebookInCoroutine() {
        GameServerManager.Instance.ShowBlock();
        
        yield return new WaitForSeconds(0.5f);
        Manager_Facebook.instance.Login();
        
        yield return new WaitForSeconds(0.5f);
        GameServerManager.Instance.HideBlock();
    }

    /// <summary>
    /// The first press only shows an explanation and records that it was seen; later presses play
    /// the sound and share the screenshot.
    /// </summary>
    void Click_BtnShareScreenShot() {
        Manager_Flurry.Instance.LogEvent("Click_Main_ScreenShot");
        
        if(PlayerPrefs.GetInt("Btn_ShareImage", 0) == 0) {
            PlayerPrefs.SetInt("Btn_ShareImage", 1);
            Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("ShareScreenShot"));
        }
        else {
            FrequentFunction.PlayOneShotAudio("Audio/Etc/ScreenShot");
            Manager_PlugIn.instance.ShareScreenShot(Localization.instance.Get("Etc_ScreenShot"));
        }
    }
    
    /// <summary>
    /// When logged in, the first share since ShareLink was last reset adds 1 cash before the link
    /// is shared. Logged-out players are offered Click_BtnLogin instead.
    /// </summary>
    void ShareDownLoadURLInFacebook() {
        if(Manager_Facebook.instance.IsLogIn()) {
            if(GameData.eventData.ShareLink.get() <= 0) {
                
                GameData.eventData.ShareLink.Add(1);

                int Cash = 1;
                string Sender = Localization.instance.Get("Mailbox_Sender_Facebook");
                string Message = string.Format(Localization.instance.Get("Mailbox_Message_ShareLink"), Cash.ToString());
                GameData.AddGift((int)GiftType.Cash, Cash, Sender, Message, 90, "", Localization.instance.Get("Reward_FacebookShareLink"));

                FrequentFunction.PlayOneShotAudio("Audio/Etc/Cash");
            }
            
            Manager_Facebook.instance.ShareDownLoadURL();
        }
        else {
            Mng_MessageBox.instance.CreateMessageBox_OKCancel(Localization.instance.Get("QLoginFacebook"), this.gameObject, "Click_BtnLogin");
        }
    }
    
    void Click_BtnFriendList() {
        Mng_Popup.instance.Show_PopupFriendList();
    }

    void Click_BtnRank() {
        ShowDuelRankList();
    }
    
    void LoginGooglePlay() {
    }
    
    /// <summary>
    /// Without a Facebook login, the player is routed to login. With invite rewards on, the
    /// explanation text depends on whether 7 invites have been reached, and its OK calls
    /// ShowAppRequest.
    /// </summary>
    void Click_BtnInvite() {
        Manager_Flurry.Instance.LogEvent("Click_Main_Invite");
        
        if(!Manager_Facebook.instance.IsLogIn()) {
            Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("NeedToFBLogin2"), this.gameObject, "LoginFacebook");
            return;
        }
        
        if(GameSetting.instance.OnInviteFriendReward) {
            string Key = string.Empty;
            if(GameData.eventData.InviteCount.get() < 7) {
                Key = "ShowFBAppRequest0";
            }
            else {
                Key = "ShowFBAppRequest1";
            }
            
            Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get(Key), this.gameObject, "ShowAppRequest");
        }
        else {
            ShowAppRequest();
        }
    }
    
    void ShowAppRequest() {
        Manager_Facebook.instance.AppRequest();
    }

    void Click_BtnKakaoStoryPostImage() {
    }
    
    /// <summary>
    /// Time.time does not change within a frame, so a second call in the same frame returns true.
    /// EventTime starts at 0, so a call made while Time.time is still 0 also returns true.
    /// </summary>
    public bool IsDoubleTap() {
        if(EventTime == Time.time) {
            return true;
        }
        
        EventTime = Time.time;
        return false;
    }
    
    /// <summary>
    /// Adds 1 cash to the mailbox with an empty title. The mailbox prompt's callback re-enters
    /// NormalStart.
    /// </summary>
    void GetDailyReward() {
        int Cash = 1;
        string Sender = Localization.instance.Get("Mailbox_Sender_Center");
        string Message = string.Format(Localization.instance.Get("Mailbox_Message_DailyReward"), Cash.ToString());
        GameData.AddGift((int)GiftType.Cash, Cash, Sender, Message, 90, "", string.Empty);

        if(Mng_MessageBox.instance != null) {
            Mng_MessageBox.instance.CreateMessageBox_GoToMailbox((int)GiftType.Cash, Cash, Localization.instance.Get("DailyReward"), this.gameObject, "NormalStart");
        }
        
        FrequentFunction.PlayOneShotAudio("Audio/Etc/Cash");
    }
    
    /// <summary>
    /// Regaining focus after an external page opened by ShowReviewPage, ShowFacebookPage or
    /// ShowTwitterPage pays that page's reward.
    /// </summary>
    void OnApplicationFocus(bool focusStatus) {
        if(focusStatus) {
            GetEventReward();
        }
    }
    
    /// <summary>
    /// Runs only while ShowEvent is non-zero and PlayCount is positive, and hides the event flag
    /// before deciding. Every fifth PlayCount, the first unfinished prompt in this order is
    /// offered: review, Facebook page, Facebook login, then Twitter if a URL exists. On other
    /// counts, a logged-in player who has not shared since the last daily reset is asked to share,
    /// at most once per 120 minutes. A negative gap also asks again and resets the timer.
    /// </summary>
    void CheckEvent() {
        if(GameData.eventData.ShowEvent == 0 || GameData.eventData.PlayCount <= 0) {
            return;
        }
        
        GameData.HideEvent();
        
        if(GameData.eventData.PlayCount % 5 == 0) {
            string StrKey = string.Empty;
            string FuncName = string.Empty;
            
            if(GameData.eventData.LikeReview == 0) {
                // The cash amounts shown in these prompts (3 and 1) are the same amounts
                // GetEventReward pays.
                StrKey = string.Format(Localization.instance.Get("LikeReview"), 3.ToString());
                FuncName = "ShowReviewPage";
            }
            else if(GameData.eventData.LikeFacebook == 0) {
                StrKey = string.Format(Localization.instance.Get("LikeFacebook"), 1.ToString());
                FuncName = "ShowFacebookPage";
            }
            else if(GameData.eventData.LoginFacebook.get() < 2) {
                StrKey = Localization.instance.Get("LikeLoginFacebook");
                FuncName = "Click_BtnLogin";
            }
            else if(GameData.eventData.LikeTwitter == 0 && !string.IsNullOrEmpty(Manager_PlugIn.GetTwitterURL())) {
                StrKey = string.Format(Localization.instance.Get("LikeTwitter"), 1.ToString());
                FuncName = "ShowTwitterPage";
            }
            
            if(!string.IsNullOrEmpty(StrKey) && !string.IsNullOrEmpty(FuncName)) {
                Mng_MessageBox.instance.CreateMessageBox_OKCancel(StrKey, this.gameObject, FuncName);
            }
        }
        else {
            if(Manager_Facebook.instance.IsLogIn()) {
                if(GameData.eventData.ShareLink.get() <= 0) {
                    TimeSpan ts = GameServerManager.Instance.GetCurrentServerTime() - GameData.eventData.ShareWithFacebook;
                    if(ts.TotalMinutes >= 120 || ts.TotalSeconds < 0) {
                        GameData.eventData.ShareWithFacebook = GameServerManager.Instance.GetCurrentServerTime();
                        GameData.SaveGameData();
                        Mng_MessageBox.instance.CreateMessageBox_OKCancel(Localization.instance.Get("NowShareWithFacebook"), this.gameObject, "ShareDownLoadURLInFacebook");
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// The key is read and cleared first, so one visit pays at most once. Type 0 (review) pays 3
    /// cash, and types 1 (Facebook) and 3 (Twitter) pay 1. Each type also sets its own flag, so it
    /// pays only once. Any other value gives nothing.
    /// </summary>
    void GetEventReward() {
            int LikeEvent = PlayerPrefs.GetInt("SuddenEventType", -1);
            PlayerPrefs.SetInt("SuddenEventType", -1);
            
            if(LikeEvent < 0) {
                return;
            }
            
            int Cash = 0;
            switch(LikeEvent) {
            case 0:
                if(GameData.eventData.LikeReview == 0) {
                    GameData.eventData.LikeReview = 1;
                    Cash = 3;
                }
                break;
            case 1:
                if(GameData.eventData.LikeFacebook == 0) {
                    GameData.eventData.LikeFacebook = 1;
                    Cash = 1;
                }
                break;
            case 3:
                if(GameData.eventData.LikeTwitter == 0) {
                    GameData.eventData.LikeTwitter = 1;
                    Cash = 1;
                }
                break;
            }
            
            if(Cash > 0) {
                int CashValue = Cash;
                
                string Sender = string.Empty;
                string Message = string.Empty;
                string Title = string.Empty;
                
                switch(LikeEvent) {
                case 0:
                    Sender = Localization.instance.Get("Mailbox_Sender_Google");
                    Message = string.Format(Localization.instance.Get("Mailbox_Message_LikeReview"), CashValue.ToString());
                    Title = Localization.instance.Get("Reward_LikeReview");
                    break;
                case 1:
                    Sender = Localization.instance.Get("Mailbox_Sender_Facebook");
                    Message = string.Format(Localization.instance.Get("Mailbox_Message_LikeFacebook"), CashValue.ToString());
                    Title = Localization.instance.Get("Reward_LikeFacebook");
                    break;
                case 3:
                    Sender = Localization.instance.Get("Mailbox_Sender_Twitter");
                    Message = string.Format(Localization.instance.Get("Mailbox_Message_LikeTwitter"), CashValue.ToString());
                    Title = Localization.instance.Get("Reward_LikeTwitter");
                    break;
                }

                GameData.AddGift((int)GiftType.Cash, CashValue, Sender, Message, 90, "", Title);
                FrequentFunction.PlayOneShotAudio("Audio/Etc/Cash");
            }
    }

    /// <summary>
    /// The event type is stored before the page opens, so it is in place when focus returns.
    /// </summary>
    void ShowReviewPage() {
        PlayerPrefs.SetInt("SuddenEventType", 0);
        Application.OpenURL(Manager_PlugIn.GetAppDownloadURL());
    }

    void ShowFacebookPage() {
        PlayerPrefs.SetInt("SuddenEventType", 1);
        EtcPlugInManager.instance.OpenUrl(Manager_PlugIn.GetFacebookURL());
    }
    
    void ShowTwitterPage() {
        PlayerPrefs.SetInt("SuddenEventType", 3);
        EtcPlugInManager.instance.OpenUrl(Manager_PlugIn.GetTwitterURL());
    }
    
    void GiveRewardLoginFacebook() {
        StartCoroutine(GiveRewardLoginFacebookInCoroutine());
    }
    
    /// <summary>
    /// The reward comes in two stages. While LoginFacebook is 0 or below, a pet with head type 65
    /// is granted, the state becomes 1 and is saved, and the method waits until the popup is
    /// destroyed. At state 1, 10 cash is mailed and the state becomes 2. Stopping after the pet
    /// leaves state 1, so the next call pays only the cash.
    /// </summary>
    IEnumerator GiveRewardLoginFacebookInCoroutine() {
        if(GameData.eventData.LoginFacebook.get() <= 0) {
            Pet pet = new Pet();
            pet.TypeOfHead = 65;
            
            pet.Code = GameData.GetSpecialCode("P", pet.TypeOfHead, GameData.pets.Count);
            pet.InitAbilitiesRate(true);
            GameData.PurchasePet(pet, 0, 0);
            
            GameData.eventData.LoginFacebook.set(1);
            GameData.SaveGameData();
            
            Popup_GetPet Popup = (Popup_GetPet)Instantiate(Resources.Load("Prefabs/MainMenu/Popup_GetPet", typeof(Popup_GetPet)), Vector3.zero, Quaternion.identity);
            if(Popup != null) {
                Popup.SetData(pet, 0);
            }
            
            // Unity's null check becomes true once the popup object is destroyed, which ends the
            // wait.
            while(Popup != null) {
                yield return new WaitForFixedUpdate();
            }
        }
        
        if(GameData.eventData.LoginFacebook.get() == 1) {
            int Cash = 10;
            string Sender = Localization.instance.Get("Mailbox_Sender_Facebook");
            string Message = string.Format(Localization.instance.Get("ThankYouLoginFacebook"), Cash);
            GameData.AddGift((int)GiftType.Cash, Cash, Sender, Message, 90, "", Localization.instance.Get("ThankYouLoginFacebook"));
            
            GameData.eventData.LoginFacebook.set(2);
            GameData.SaveGameData();

            FrequentFunction.PlayOneShotAudio("Audio/Etc/Cash");
        }
    }
    
    /// <summary>
    /// Grants a pet with head type 155 and shows the get-pet popup. No eventData flag is checked or
    /// set here.
    /// </summary>
    void GiveRewardLoginAfreeca() {
        Mng_Popup.instance.HidePopup();
        
        Pet pet;
        pet = new Pet();
        pet.TypeOfHead = 155;
        
        pet.Code = GameData.GetSpecialCode("P", pet.TypeOfHead, GameData.pets.Count);
        pet.InitAbilitiesRate(true);
        GameData.PurchasePet(pet, 0, 0);
        
        Popup_GetPet Popup = (Popup_GetPet)Instantiate(Resources.Load("Prefabs/MainMenu/Popup_GetPet", typeof(Popup_GetPet)), Vector3.zero, Quaternion.identity);
        if(Popup != null) {
            Popup.SetData(pet, 0);
        }
    }
    
    /// <summary>
    /// Mails the server-configured present only when the type is in range, the count is not
    /// negative, the code is non-empty, the code is not already in the gift-code list, and it
    /// differs from the last PresentCode. Recording the code in both places stops it from being
    /// mailed again. The mailbox badge is refreshed in every case.
    /// </summary>
    void CheckPresent() {
        int Type = System.Convert.ToInt32(GameData.game.CurrentPresentType);
        int Count = System.Convert.ToInt32(GameData.game.CurrentPresentCount);
        if(Type >= 0 && Type < (int)GiftType.Count && Count >= 0) {
            string Code = GameData.game.CurrentPresentCode;
            
            if(!string.IsNullOrEmpty(Code) && !GameData.IsExistInGiftCode(Code) && !string.Equals(GameData.eventData.PresentCode, Code)) {
                string Sender = GameData.game.CurrentPresentSender;
                string Message = GameData.game.CurrentPresentMessage;
                
                if(string.IsNullOrEmpty(Sender) || string.Equals(Sender, "none")) {
                    Sender = Localization.instance.Get("GMMaster");
                }
                
                if(string.IsNullOrEmpty(Message) || string.Equals(Message, "none")) {
                    Message = Localization.instance.Get("GMMasterMessage");
                }
                
                GameData.AddGift(Type, Count, Sender, Message, 30, Code, string.Empty);
                GameData.eventData.PresentCode = Code;
                GameData.AddGiftCode(Code);
                GameData.SaveGameData();
            }
        }
        
        RenewMailbox();
    }
    
    /// <summary>
    /// A null or empty gift array hides the badge.
    /// </summary>
    public void RenewMailbox() {
        Gift[] gift = GameData.GetGifts();
        if(gift == null) {
            GO_MailboxNew.SetActive(false);
        }
        else if(gift.Length > 0) {
            GO_MailboxNew.SetActive(true);
        }
        else {
            GO_MailboxNew.SetActive(false);
        }
    }
    
    /// <summary>
    /// A pending level opens the pets popup and, if it is found, calls GetPet on it. The level is
    /// reset to -1 either way, so each request is handled once.
    /// </summary>
    public void PresentPetPurchase() {
        
        if(PurchaseLevel >=0) {
            Mng_Popup.instance.Click_BtnPets();
            Popup_Pets tempObject = FindObjectOfType (typeof (Popup_Pets)) as Popup_Pets;
            if(tempObject != null) {
                tempObject.GetPet(PurchaseLevel, 0, 0);
            }
        }
        PurchaseLevel = -1;
    }
    
    public void PresentRunePurchase() {
        
        if(PurchaseLevel >=0) {
            Mng_Popup.instance.Click_BtnRunes();
            Popup_Runes tempObject = FindObjectOfType (typeof (Popup_Runes)) as Popup_Runes;
            if(tempObject != null) {
                tempObject.GetRune(PurchaseLevel, 0, 0);
            }
        }
        PurchaseLevel = -1;
    }
    
    /// <summary>
    /// The stored and server version strings are compared as numbers. For example, a stored "1.2"
    /// against a server "1.3" pays 1 cash. An empty stored version also pays. The server version is
    /// then stored, so each new version pays once.
    /// </summary>
    void CheckUpdateReward() {
        bool takeUpdateReward = false;
        string currentUpdateReward = GameData.eventData.LastVersion;
        if(!string.IsNullOrEmpty(currentUpdateReward)) {
            float lastTakenUpdateReward = (float)System.Convert.ToDouble(currentUpdateReward);
            float versionToTakeUpdateReward = (float)System.Convert.ToDouble(GameServerManager.Instance.GetVersion());
            if(lastTakenUpdateReward < versionToTakeUpdateReward) {
                takeUpdateReward = true;
            }
        }
        else {
            takeUpdateReward = true;
        }
        
        if(takeUpdateReward) {
            int Cash = 1;
            string Sender = Localization.instance.Get("Mailbox_Sender_Center");
            string Message = string.Format(Localization.instance.Get("Mailbox_Message_UpdateGame"), Cash.ToString());
            GameData.AddGift((int)GiftType.Cash, Cash, Sender, Message, 90, "", Localization.instance.Get("UpdateReward"));
            FrequentFunction.PlayOneShotAudio("Audio/Etc/Cash");
        }
        
        GameData.eventData.LastVersion = GameServerManager.Instance.GetVersion();
        GameData.SaveGameData();
    }
    
    /// <summary>
    /// A day rollover found here runs DAU instead of opening the list. Otherwise Popup_NewTop100 is
    /// created only when no Popup_Top100 is already open.
    /// </summary>
    public void ShowDuelRankList() {
        Manager_Flurry.Instance.LogEvent("Click_Main_RankTop100");
        
        if(GameData.IsDayFirstLogin()) {
            DAU();
        }
        else {
            Popup_Top100 tempObject = FindObjectOfType (typeof (Popup_Top100)) as Popup_Top100;
            if(tempObject == null) {
                Instantiate(Resources.Load("Prefabs/Etc/Popup_NewTop100"), Vector3.zero, Quaternion.identity);
            }
        }
    }
    
    /// <summary>
    /// Gated by VC_Function.CheckVersion. Any open tower box is destroyed before a new one is
    /// created, so only one exists.
    /// </summary>
    void Click_BtnTower() {
        if(!VC_Function.CheckVersion( (int)MOBILE_VARIABLE.TOWER )) {
            return;
        }
        
        MessageBox_Tower tempObject = FindObjectOfType (typeof (MessageBox_Tower)) as MessageBox_Tower;
        if(tempObject != null) {
            Destroy(tempObject.gameObject);
        }
        
        Manager_Flurry.Instance.LogEvent("Click_Main_Tower");
        Instantiate(Resources.Load("MessageBox/MessageBox_Tower"));
    }
    
    /// <summary>
    /// Any open community box is destroyed first, so repeated taps leave a single instance.
    /// </summary>
    void Click_BtnCommunity() {
        Manager_Flurry.Instance.LogEvent("Click_Main_Community");
        
        MessageBox_Community tempObject = FindObjectOfType (typeof (MessageBox_Community)) as MessageBox_Community;
        if(tempObject != null) {
            Destroy(tempObject.gameObject);
        }
        Instantiate(Resources.Load("MessageBox/MessageBox_Community"));
    }
    
    /// <summary>
    /// A missing or unparsable stored time falls back to 2000-01-01 01:01:01. When 6 or more hours
    /// have passed, or the clock is behind the stored time, the current server time is stored. In
    /// this method only that timestamp changes.
    /// </summary>
    public void ShowNoticeSaveInLocal() {
        DateTime lastShowNotice;
        lastShowNotice = new DateTime();
        
        try {
            lastShowNotice = DateTime.ParseExact(PlayerPrefs.GetString("NoticeSaveInLocalTime", string.Empty) , "yyyyMMddHHmmss", null);
        }
        catch {
            lastShowNotice = DateTime.ParseExact("20000101010101", "yyyyMMddHHmmss", null);
        }
        
        TimeSpan ts = GameServerManager.Instance.GetCurrentServerTime() - lastShowNotice;
        if(ts.TotalHours >= 6 || ts.TotalSeconds < 0) {
            PlayerPrefs.SetString("NoticeSaveInLocalTime", GameServerManager.Instance.GetCurrentServerTime().ToString("yyyyMMddHHmmss"));
        }
    }
    
    /// <summary>
    /// Stores both IDs in PlayerPrefs; ShowRandomUser calls this right before opening the
    /// friend-info popup.
    /// </summary>
    public void SetTargetUser(string did, string fid) {
        PlayerPrefs.SetString("f_info_did", did);
        PlayerPrefs.SetString("f_info_fid", fid);
    }
}
