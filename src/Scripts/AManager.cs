/*
 * A persistent singleton that sets up the app. On Awake it picks a quality level from screen width
 * and memory, computes scale ratios against TargetDevice, and scans for blocked processes. On
 * losing focus or pausing it stores gold and cash with fixed offsets and quits on return if they
 * no longer match. Resuming from pause also enforces a 5-minute server-time limit and penalizes
 * leaving a ranked match for 12 seconds or more. GetFontRate scales fonts per language.
 */
using UnityEngine;
using System;

using System.Diagnostics;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public enum GamePlatform
{
    OpenStore,
    GoogleStore,
    OneStore,
    IOSAppStore,
}

public enum Language
{
    English,
    China,
    Korean,
    Indonesia,
    Spanish,
    Japanese,
    Russian,
}

public class AManager : MonoBehaviour {

    public int TestVersion;
    public int TimeScale;
    public float LineSpacing;

    public GamePlatform gamePlatform;
    public Language currentLanguage;
    public ServerType serverType;

    public bool OnTestServer;
    public string ServerURL;	// the game server's a_index.jsp; set, it is used instead of the fixed addresses

    public string Version_Android;
    public string Version_IOS;

    public SInt Version = new SInt();

    public int ScreenType;

    public float ScreenRate;
    public float OppositeScreenRate;
    public Vector2 TargetDevice;

    /// <summary>
    /// Server time recorded when the app pauses; it is compared on resume.
    /// </summary>
    DateTime OutTime;

    /// <summary>
    /// Pause stores values plus 10 here, and focus stores values plus 4 in the *1 fields. Each pair
    /// is reset to 0 after a matching check.
    /// </summary>
    SInt TmpGold0 = new SInt();
    SInt TmpCash0 = new SInt();

    SInt TmpGold1 = new SInt();
    SInt TmpCash1 = new SInt();

    #region Singleton:AManager


    private static AManager s_Instance = null;
    /// <summary>
    /// Searched once lazily; returns null if no AManager is in the scene.
    /// </summary>
    public static AManager instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(AManager)) as AManager;
            }
            return s_Instance;
        }
    }

    void Awake()
    {
        //Dynamic update of Graphic Quality.
        
        int screenWidth = Screen.width;
        int memorySize = SystemInfo.systemMemorySize;

        // Either condition lowers the level. For example, a 1920-wide screen with 1024 MB of
        // memory gets level 0, and 1080 wide with 3 GB gets level 2.
        if (screenWidth <= 800 || memorySize <= 1024)
        {
            QualitySettings.SetQualityLevel(0);
        }
        else if (screenWidth <= 1024 || memorySize <= 1536)
        {
            QualitySettings.SetQualityLevel(1);
        }
        else if (screenWidth <= 1280 || memorySize <= 2048)
        {
            QualitySettings.SetQualityLevel(2);
        }
        else
        {
            QualitySettings.SetQualityLevel(3);
        }

        GameData.SuccessLoadGameData = false;
        // The object survives scene loads, so the pause and focus checks run in every scene.
        DontDestroyOnLoad(gameObject);

        Init();

        // This quits the application if a blocked process is found.
        DetectCheatProcess();

        if (Manager_Facebook.instance != null)
        {
            Manager_Facebook.instance.Init();
        }
    }

    void OnApplicationQuit()
    {
        System.GC.Collect();
        // Clearing the static lets the getter search again in a fresh session.
        s_Instance = null;
    }
    #endregion

    public float GetFontRate()
    {
        float Rate = 1f;

        // Indonesian text uses 0.86 of normal size; every other language keeps 1.
        switch(currentLanguage)
        {
            case Language.Korean:

                Rate = 1f;

                break;
            case Language.Indonesia:

                Rate = 0.86f;

                break;
            case Language.Japanese:

                Rate = 1f;

                break;
        }

        return Rate;
    }

    void Init()
    {
        // For example, TargetDevice (1280, 720) gives Multiple 0.5625. A 2400x1080 screen gives
        // 0.45, which is below that, so ScreenType is 1 with ScreenRate 1080/720 = 1.5 and
        // OppositeScreenRate 2400/1280 = 1.875.
        float Multiple = TargetDevice.y / TargetDevice.x;
        float DeviceRate = ((float)Screen.height / (float)Screen.width);

        // Only an exact resolution match counts as type 0 with both rates at 1.
        if (Screen.height != TargetDevice.y || Screen.width != TargetDevice.x)
        {
            if (DeviceRate < Multiple)
            {
                //Left and Right is Cutted.
                ScreenType = 1;
            }
            else
            {
                //Top and Bottom is cutted.
                ScreenType = 2;
            }
        }
        else
        {
            ScreenType = 0; //Full Screen.
        }

        if(ScreenType != 0)
        {
            if (ScreenType == 1)
            {
                // Screen sizes are ints but TargetDevice is float, so these divisions are
                // fractional.
                ScreenRate = (Screen.height / TargetDevice.y);
                OppositeScreenRate = (Screen.width / TargetDevice.x);
            }
            else
            {
                ScreenRate = (Screen.width / TargetDevice.x);
                OppositeScreenRate = (Screen.height / TargetDevice.y);
            }
        }
        else
        {
            ScreenRate = 1f;
            OppositeScreenRate = 1f;
        }

        Application.targetFrameRate = 60;

        //Setting
        if (Setting.EffectAudioState == 1) Setting.OnEffectAudio = true;
        Setting.GraphicQuality = Setting.GraphicQualityState;
    }

    /// <summary>
    /// Losing focus stores gold and cash plus 4. After login, regaining focus requires the current
    /// values plus 4 to equal what was stored; otherwise the game quits.
    /// </summary>
    void OnApplicationFocus(bool focusStatus)
    {
        if (focusStatus)
        {
            if(GameServerManager.Instance.SuccessLogin)
            {
                if (TmpGold1.get() == (GameData.user.Gold.get() + 4) && TmpCash1.get() == (GameData.user.Cash.get() + 4))
                {
                    TmpGold1.set(0);
                    TmpCash1.set(0);
                }
                else
                {
                    QuitGame();

                    return;
                }
            }
        }
        else
        {
            TmpGold1.set(GameData.user.Gold.get() + 4);
            TmpCash1.set(GameData.user.Cash.get() + 4);
        }
    }
	
    /// <summary>
    /// Despite its name, the parameter is true when pausing, which records the state, and false
    /// when resuming, which runs the checks.
    /// </summary>
    void OnApplicationPause(bool focusStatus)
    {
        int Level = Application.loadedLevel;

        if (!focusStatus)
        {
            TimeSpan timeSpan = GameServerManager.Instance.GetCurrentServerTime() - OutTime;

            if (GameServerManager.Instance.SuccessLogin)
            {
                float TickTime = (float)timeSpan.TotalMinutes;

                // A negative gap or one of 5 minutes or more freezes time and shows a box whose OK
                // calls QuitGame on this object.
                if (TickTime < 0f || TickTime >= 5f)
                {
                    Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("AlertTimeOut"), gameObject, "QuitGame");

                    Time.timeScale = 0;

                    return;
                }

                if (TmpGold0.get() == (GameData.user.Gold.get() + 10) && TmpCash0.get() == (GameData.user.Cash.get() + 10))
                {
                    TmpGold0.set(0);
                    TmpCash0.set(0);
                }
                else
                {
                    QuitGame();

                    return;
                }
            }

            // The ranked-escape check runs only when no blocked process is found, since a
            // detection already quits.
            if (!DetectCheatProcess())
            {
                if (GameData.opponentInfo != null)
                {
                    // It applies only when the loaded level index is 2 or 3 and an opponent is
                    // set.
                    if (Level == 2 || Level == 3)
                    {
                        if (GameData.OnRankGame && timeSpan.TotalSeconds >= 12)
                        {
                            Time.timeScale = 0;

                            GameData.AddEscapeCount();

                            int Count = 3;
                            string _Message = string.Empty;
                            // The limit is 3. After this escape is counted, the 1st to 3rd escapes
                            // show a warning, and the 4th and later cost 15 league points.
                            if (GameData.eventData.EscapeCount > Count)
                            {
                                GameData.AddLeaguePoint(-15);

                                _Message = string.Format(Localization.instance.Get("QuitRankGame"), GameData.eventData.EscapeCount);
                            }
                            else
                            {
                                _Message = string.Format(Localization.instance.Get("AlertEscape"), Count, GameData.eventData.EscapeCount);
                            }

                            Mng_MessageBox.instance.CreateMessageBox_OK(_Message, gameObject, "ContinueGame");

                            // Clearing the opponent stops a later pause in the same match from
                            // counting again.
                            GameData.opponentInfo = null;
                        }
                    }
                }
            }
        }
        else
        {
            OutTime = GameServerManager.Instance.GetCurrentServerTime();

            TmpGold0.set(GameData.user.Gold.get() + 10);
            TmpCash0.set(GameData.user.Cash.get() + 10);
        }
    }

    /// <summary>
    /// Called by name from the message box; it unfreezes time and loads the SELECT level.
    /// </summary>
    void ContinueGame()
    {
        Time.timeScale = 1;
        Manager_Flurry.Instance.LogEvent("Func_Escape");
        Application.LoadLevel((int)LevelName.SELECT);
    }

    /// <summary>
    /// Each process name is checked first against exact names (case-sensitive), then lowercased and
    /// matched against the fragments. The fragments contain no regex metacharacters, so they act as
    /// substring tests. A match quits the application and returns true.
    /// </summary>
    public bool DetectCheatProcess()
    {
        Manager_Android.instance.checkFreedom();

        List<string> list = new List<string>();

        list.Add("cn.mc1.sq");
        list.Add("net.gameguardian.plus");
        list.Add("com.cih.game_cih");
        list.Add("com.cih.gamecih2");
        list.Add("com.cih.gamecih1");
        list.Add("com.cih.gamecih");
        list.Add("rmeodu.skdml.djflsdo");
        list.Add("kakao.cafe.coffee");
        list.Add("net.d2dynoaqua.gg");
        list.Add("maozfhu9.aqug.gg");
        list.Add("doll.coll.aoll");
        list.Add("devv.codee.alll");
        list.Add("app.zzang.verl3");
        list.Add("appzzang.love.ver4");
        list.Add("appzzang.andl.ver5");
        list.Add("appz.zang.ver6");
        list.Add("azg.new.eight");
        list.Add("org.sbtools.gamehack");
        list.Add("cn.mc.sq");
        list.Add("cc.cz.madkite.freedom");
        list.Add("cc.madkite.freedom");

        string[] _contains = new string[]
        {
            "gameguardian",
            "gamecih",
            "game_cih",
            "djflsdo",
            "d2dynoaqua",
            "maozfhu9",
            "appzzang",
            "gamehack",
            "freedom",
            "madkite"
        };

        bool _result = false;

        try
        {
            string _processName = string.Empty;
            foreach (Process _process in Process.GetProcesses())
            {
                _processName = _process.ProcessName;

                for (int i = 0; i < list.Count; i++)
                {
                    if (string.Equals(_processName, list[i].ToString()))
                    {
                        _result = true;
                        // This break leaves only the inner loop; the remaining processes are still
                        // scanned.
                        break;
                    }
                }

                _processName = _processName.ToLower();

                for (int i = 0; i < _contains.Length; i++)
                {
                    if (Regex.IsMatch(_processName, _contains[i]))
                    {
                        _result = true;
                        break;
                    }
                }
            }
        }
        catch { }

        list.Clear();
        list = null;

        if (_result)
        {
            Application.Quit();
        }

        return _result;
    }

    void QuitGame()
    {
        // Application.Quit runs immediately after the box is created.
        Mng_MessageBox.instance.CreateMessageBox_OK("Quit");
        Application.Quit();
    }

    void OnLevelWasLoaded(int level)
    {
    }
}
