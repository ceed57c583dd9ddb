/*
 * Handles all HTTP POST traffic between the game client and its server, kept in a single object
 * that persists across scene loads. Each public request method packs its fields into PostDataSet
 * pairs, hashes them through Mng_Encryption into one "pak" form field, and passes a DataPack to
 * SendDataInCoroutine. SendDataInCoroutine registers the pack's Key/iTime pair in senddataInfos
 * and keeps starting the named reply coroutine until one reply removes that pair. Because of that,
 * only the first accepted reply for a pair is applied and replies from later retries are dropped.
 * Most replies must pass CheckData, which enforces the client version and server maintenance
 * state, before they change GameData or the UI. Target and TargetFunctionName hold the pending
 * callback, BlockCount tracks the blocking curtain, and TimeGapWithServerTime converts local time
 * into server time.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Procurios.Public;

public class GameServerManager : MonoBehaviour {

	/// <summary>
	/// Cache for the Instance getter; stays null until Instance first finds an object in the scene.
	/// </summary>
	private static GameServerManager _instance;
	/// <summary>
	/// Local clock minus server clock. It stays zero until RefreshTimeGapWithServer runs from a
	/// check reply, so GetCurrentServerTime returns plain local time before that.
	/// </summary>
	private TimeSpan TimeGapWithServerTime = new TimeSpan();
	
	/// <summary>
	/// Seconds SendDataInCoroutine waits between attempts; RetryCount below is the most attempts it
	/// will start for one request.
	/// </summary>
	public float RetryTime;
	public int RetryCount;
	/// <summary>
	/// Full-screen blocker that is shown while BlockCount is above zero; Start tints it 80% opaque
	/// black and hides it.
	/// </summary>
	public UIButton BlackCurtain;
	public SpriteText Lbl_Message;
	public bool SuccessLogin = false;
	/// <summary>
	/// Set while a GetRandomUser request is in flight so a second call returns at once. It is
	/// cleared when a registered reply arrives or a transport error is seen.
	/// </summary>
	bool OnGetRandomUser = false;

	/// <summary>
	/// Callback receiver and method name set by SetCallback. Most reply handlers read these at
	/// reply time, and every Callback overload resets them to null and empty.
	/// </summary>
	GameObject Target = null;
	string TargetFunctionName = string.Empty;

    // 서버에 보낸 정보.
    List<SendDataInfo> senddataInfos = new List<SendDataInfo>();

	/// <summary>
	/// Number of ShowBlock calls not yet matched by HideBlock; the curtain is visible while this is
	/// positive.
	/// </summary>
	int BlockCount = 0;

	/// <summary>
	/// Searches the scene only while the cache is empty, so it returns null when no
	/// GameServerManager exists.
	/// </summary>
	public static GameServerManager Instance {
		get {
			if(_instance == null) {
				_instance = FindObjectOfType(typeof(GameServerManager)) as GameServerManager;
			}
			return _instance;
		}
	}

	void Awake() {
		// Keeps this object, its running coroutines and senddataInfos alive through scene loads
		// such as ReloadScene.
		DontDestroyOnLoad(gameObject);
	}

	public void RefreshTimeGapWithServer(DateTime time)
	{
		// Example: local time 12:00:10 with server time 12:00:00 gives a 10 s gap, and
		// GetCurrentServerTime then subtracts those 10 s from local time.
		TimeGapWithServerTime = DateTime.Now - time;
	}

	public DateTime GetCurrentServerTime()
	{
		return DateTime.Now - TimeGapWithServerTime;
	}

	/// <summary>
	/// A non-empty ServerURL override always wins. Otherwise the address is chosen by region and
	/// the test-server flag, and a serverType not listed in the switch returns an empty string.
	/// </summary>
	string GetServerURL() {
		if(!string.IsNullOrEmpty(AManager.instance.ServerURL)) return AManager.instance.ServerURL;
		string URL = string.Empty;
		switch(AManager.instance.serverType) {
		case ServerType.Indonesia:
			if(!AManager.instance.OnTestServer) {
				URL = "http://203.0.113.10:8080/a_index.jsp";
			}else {
				URL = "http://203.0.113.11:8080/a_index.jsp";
			}
			break;
		case ServerType.Japan:
			if(!AManager.instance.OnTestServer) {
				URL = "http://203.0.113.12:8080/a_index.jsp";
			}else {
				URL = "http://203.0.113.11:8080/a_index.jsp";
			}
			break;
		case ServerType.Thailand:
			if(!AManager.instance.OnTestServer) {
				URL = "http://203.0.113.10:8080/a_index.jsp";
			}else {
				URL = "http://203.0.113.11:8080/a_index.jsp";
			}
			break;
		}
		return URL;
	}

	/// <summary>
	/// The three Android store platforms share Version_Android and the iOS store uses Version_IOS.
	/// Any other platform gets an empty string, which CheckData cannot convert to a number.
	/// </summary>
	public string GetVersion() {
		string Version = string.Empty;
		switch(AManager.instance.gamePlatform) {
		case GamePlatform.OpenStore: case GamePlatform.GoogleStore: case GamePlatform.OneStore:
			Version = AManager.instance.Version_Android;
			break;
		case GamePlatform.IOSAppStore:
			Version = AManager.instance.Version_IOS;
			break;
		}
		return Version;
	}

	void Start() {
		if(BlackCurtain != null) {
			BlackCurtain.Color = new Color(0f, 0f, 0f, 0.8f);
			BlackCurtain.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Sends once with no senddataInfos registration and no retries, and its fields carry no itime.
	/// The DataPack here only supplies the Key.
	/// </summary>
	public void SendGCM(string strTitle, string strSubtitle, string strTickerText) {
		DataPack dataPack = new DataPack("sendGCM", Target, TargetFunctionName);
		
		PostDataSet[] postDatas = new PostDataSet[4];
		postDatas[0] = new PostDataSet("key", dataPack.Key);
		// Title, subtitle and ticker text are URL-escaped as UTF-8 before hashing, so non-ASCII
		// text reaches the hash already escaped.
		postDatas[1] = new PostDataSet("title", WWW.EscapeURL(strTitle, System.Text.Encoding.UTF8));
		postDatas[2] = new PostDataSet("sub", WWW.EscapeURL(strSubtitle, System.Text.Encoding.UTF8));
		postDatas[3] = new PostDataSet("tic", WWW.EscapeURL(strTickerText, System.Text.Encoding.UTF8));
		
		WWWForm form = new WWWForm();
		form.AddField("pak", Mng_Encryption.Instance.GetHash(postDatas));
		
		dataPack.wwwform = form;
		
		StartCoroutine(SendGCMInCoroutine(form));
	}

	/// <summary>
	/// Writes the result to a Manager_SendGCM log when one exists in the scene; with none present
	/// the reply is discarded.
	/// </summary>
	IEnumerator SendGCMInCoroutine(WWWForm form) {
		WWW www = new WWW(GetServerURL(), form);
		yield return www;

		Manager_SendGCM manager = FindObjectOfType(typeof(Manager_SendGCM)) as Manager_SendGCM;
		if(manager != null) {
			if(www.error == null) {
				manager.AddLog("*** Success!! ***\n" + www.text);
			}else {
				manager.AddLog("*** Error ***\n" + www.error);
			}
		}

		www.Dispose();
	}

	/// <summary>
	/// Sends the same payload as SendGCM under the "sendGCM2" action name; its coroutine ignores
	/// the reply.
	/// </summary>
	public void SendGCM2(string strTitle, string strSubtitle, string strTickerText) {
		DataPack dataPack = new DataPack("sendGCM2", Target, TargetFunctionName);
		
		PostDataSet[] postDatas = new PostDataSet[4];
		postDatas[0] = new PostDataSet("key", dataPack.Key);
		postDatas[1] = new PostDataSet("title", WWW.EscapeURL(strTitle, System.Text.Encoding.UTF8));
		postDatas[2] = new PostDataSet("sub", WWW.EscapeURL(strSubtitle, System.Text.Encoding.UTF8));
		postDatas[3] = new PostDataSet("tic", WWW.EscapeURL(strTickerText, System.Text.Encoding.UTF8));
		
		WWWForm form = new WWWForm();
		form.AddField("pak", Mng_Encryption.Instance.GetHash(postDatas));
		
		dataPack.wwwform = form;
		
		StartCoroutine(SendGCM2InCoroutine(form));
	}
	
	IEnumerator SendGCM2InCoroutine(WWWForm form) {
		WWW www = new WWW(GetServerURL(), form);
		yield return www;
		www.Dispose();
	}

	/// <summary>
	/// An empty device id is sent as the literal "none". The itime field also forms the second half
	/// of the retry key that the reply handler checks.
	/// </summary>
	public void CheckServer(string did) {
		if(string.IsNullOrEmpty(did)) did = "none";
		
		DataPack dataPack = new DataPack("check", Target, TargetFunctionName);
		PostDataSet[] postDatas = new PostDataSet[3];
		postDatas[0] = new PostDataSet("key", dataPack.Key);
		postDatas[1] = new PostDataSet("did", did);
		postDatas[2] = new PostDataSet("itime", dataPack.iTime);
		
		WWWForm form = new WWWForm();
		form.AddField("pak", Mng_Encryption.Instance.GetHash(postDatas));
		
		dataPack.wwwform = form;
		
		StartCoroutine(SendDataInCoroutine("CheckServerInCoroutine", dataPack));
	}
	
	IEnumerator CheckServerInCoroutine(DataPack dataPack) {
		WWW www = new WWW(GetServerURL(), dataPack.wwwform);

		yield return www;

        // A reply is applied only without a transport error and while its Key/iTime pair is still
        // registered. Removing the pair first stops SendDataInCoroutine from starting more
        // attempts and makes overlapping attempts drop their replies.
        if (www.error == null && IsExistSendDataInfo(dataPack.Key, dataPack.iTime))
        {
            RemoveSendDataInfo(dataPack.Key, dataPack.iTime);
            Hashtable ht = JSON.JsonDecode(www.text) as Hashtable;
            if (CheckData(www.text))
            {
                try
                {
                    // The season name is wrapped in brackets. If the key is missing, the exception
                    // is swallowed and the field keeps its earlier value; only an empty value
                    // falls back to the localized text below.
                    GameData.game.SeasonName = "[" + ht["SeasonName"].ToString() + "]";
                }
                catch
                {
                }
                if (string.IsNullOrEmpty(GameData.game.SeasonName))
                {
                    GameData.game.SeasonName = Localization.instance.Get("CurrentSeason");
                }

                // RenewCnt is clamped to at least 1 because SaveData and ReportWallet scale their
                // intervals by it. For example, RenewCnt 3 means a 3-hour save interval and a 45 s
                // wallet interval.
                GameData.game.RenewCnt = Convert.ToInt32(ht["RenewCnt"].ToString());
                if (GameData.game.RenewCnt <= 0) GameData.game.RenewCnt = 1;
                // A missing gold rate is first set to 0, and any non-positive rate then becomes
                // 100.
                if (ht["goldrate"] != null)
                {
                    GameData.game.goldRate.set(Convert.ToInt32(ht["goldrate"]));
                }
                else
                {
                    GameData.game.goldRate.set(0);
                }
                if (GameData.game.goldRate.get() <= 0) GameData.game.goldRate.set(100);
                GameData.game.discount = (float)Convert.ToDouble(ht["discount"].ToString());
                GameData.game.eventType.set(Convert.ToInt32(ht["evntype"].ToString()));
                GameData.game.eventLevel = (float)Convert.ToDouble(ht["evnlevel"].ToString());

                DateTime serverTime = new DateTime();
                try
                {
                    // The server clock arrives as yyyyMMddHHmmss. If parsing fails, local time is
                    // used, which makes the gap zero.
                    serverTime = DateTime.ParseExact(ht["cur"].ToString(), "yyyyMMddHHmmss", null);
                }
                catch
                {
                    serverTime = DateTime.Now;
                }
                // This must run before the evntime parse below, because that fallback reads
                // GetCurrentServerTime and needs the fresh gap.
                RefreshTimeGapWithServer(serverTime);

                serverTime = new DateTime();
                try
                {
                    // If the event end time cannot be parsed, the event ends at the current server
                    // time.
                    serverTime = DateTime.ParseExact(ht["evntime"].ToString(), "yyyyMMddHHmmss", null);
                }
                catch
                {
                    serverTime = GetCurrentServerTime();
                }
                GameData.game.eventFinishTime = serverTime;
                // Runs only after eventFinishTime is set so that it sees the new value.
                GameData.CheckEventFinishTime();

                GameData.URLImage = ht["img"].ToString();
                GameData.URLLink = ht["link"].ToString();

                // Each present field is overwritten only when the server sends it; absent keys
                // keep the values already in GameData.
                if (ht["present_type"] != null)
                {
                    GameData.game.CurrentPresentType = ht["present_type"].ToString();
                }
                if (ht["present_count"] != null)
                {
                    GameData.game.CurrentPresentCount = ht["present_count"].ToString();
                }
                if (ht["present_code"] != null)
                {
                    GameData.game.CurrentPresentCode = ht["present_code"].ToString();
                }
                if (ht["present_sender"] != null)
                {
                    GameData.game.CurrentPresentSender = ht["present_sender"].ToString();
                }
                if (ht["present_msg"] != null)
                {
                    GameData.game.CurrentPresentMessage = ht["present_msg"].ToString();
                }
                if (ht["newUser"] != null)
                {
                    GameData.game.NewUser.set(Convert.ToInt32(ht["newUser"]));
                }

                if (ht["dayFirst"] != null)
                {
                    GameData.game.DayFirst.set(Convert.ToInt32(ht["dayFirst"]));
                }

                // A non-positive clientVersion from the server is stored as 1.
                if (ht["clientVersion"] != null)
                {
                    int clientVersion = Convert.ToInt32(ht["clientVersion"]);
                    if (clientVersion <= 0)
                        clientVersion = 1;
                    AManager.instance.Version.set(clientVersion);
                }

                // Passes the server message to the registered callback, which also clears Target
                // and TargetFunctionName.
                Callback(Target, TargetFunctionName, ht["sevmsg"].ToString());
            }
            else
            {
                // CheckData failed (version, maintenance or msg), so the raw reply is logged. The
                // pair is already removed, so this request is not retried.
                SendLog("check", www.text);
            }
        }
        else
        {
            // On a transport error the pair stays registered, so SendDataInCoroutine keeps
            // retrying until RetryCount is reached.
            SendLog("check_error", www.error);
        }

		www.Dispose();
	}
	
	/// <summary>
	/// An empty registration id is ignored. OS is sent as 0 on Android, 1 on iPhone and -1 anywhere
	/// else.
	/// </summary>
	public void AddRID(string rid) {
		if(string.IsNullOrEmpty(rid)) return;
		int OS = -1;
		if(Application.platform == RuntimePlatform.Android) {
			OS = 0;
		}else if(Application.platform == RuntimePlatform.IPhonePlayer) {
			OS = 1;
		}
		DataPack dataPack = new DataPack("addRID", Target, TargetFunctionName);
		PostDataSet[] postDatas = new PostDataSet[4];
		postDatas[0] = new PostDataSet("key", dataPack.Key);
		postDatas[1] = new PostDataSet("rid", rid);
		postDatas[2] = new PostDataSet("os", OS.ToString());
		postDatas[3] = new PostDataSet("itime", dataPack.iTime);
		
		WWWForm form = new WWWForm();
		form.AddField("pak", Mng_Encryption.Instance.GetHash(postDatas));
		dataPack.wwwform = form;
		
		// Keeps the id in the pack so the reply handler can save it after the server accepts it.
		dataPack.Data.Add(rid);
		
		StartCoroutine(SendDataInCoroutine("AddRIDInCoroutine", dataPack));
	}
	
	IEnumerator AddRIDInCoroutine(DataPack dataPack) {
		WWW www = new WWW(GetServerURL(), dataPack.wwwform);
		yield return www;

        if (www.error == null && IsExistSendDataInfo(dataPack.Key, dataPack.iTime))
        {
            RemoveSendDataInfo(dataPack.Key, dataPack.iTime);
            if (CheckData(www.text))
            {
                // The id is stored in PlayerPrefs only after an accepted reply, so a failed
                // registration leaves the previous stored id.
                PlayerPrefs.SetString("registrationId", dataPack.Data[0].ToString());
            }
            else
            {
                SendLog("addRID", www.text);
            }
        }
        else
        {
            SendLog("addRID_error", www.error);
        }

		www.Dispose();
	}

	/// <summary>
	/// Blocks the UI and reports the device id, gold, cash, stage and the two play counters.
	/// </summary>
	public void CountDAU(string did) {
		if(string.IsNullOrEmpty(did)) did = "none";
		ShowBlock();
		
		DataPack dataPack = new DataPack("daycount", Target, TargetFunctionName);
		PostDataSet[] postDatas = new PostDataSet[8];
		postDatas[0] = new PostDataSet("key", dataPack.Key);
		postDatas[1] = new PostDataSet("did", did);
		postDatas[2] = new PostDataSet("gold", GameData.user.Gold.get().ToString());
		postDatas[3] = new PostDataSet("mineral", GameData.user.Cash.get().ToString());
		postDatas[4] = new PostDataSet("mission", GameData.user.Stage.get().ToString());
		postDatas[5] = new PostDataSet("playcnt", GameData.eventData.PlayCount.ToString());
		postDatas[6] = new PostDataSet("rankcnt", GameData.eventData.RankGamePlayCount.ToString());
		postDatas[7] = new PostDataSet("itime", dataPack.iTime);
		
		WWWForm form = new WWWForm();
		form.AddField("pak", Mng_Encryption.Instance.GetHash(postDatas));
		
		dataPack.wwwform = form;
		
		StartCoroutine(SendDataInCoroutine("CountDAUInCoroutine", dataPack));
	}

	IEnumerator CountDAUInCoroutine(DataPack dataPack) {
		WWW www = new WWW(GetServerURL(), dataPack.wwwform);
		yield return www;

        if (www.error == null && IsExistSendDataInfo(dataPack.Key, dataPack.iTime))
        {
            // HideBlock runs only on the accepted-reply path, so the single ShowBlock from
            // CountDAU is matched once. The curtain stays up through failed attempts and retries.
            HideBlock();
            RemoveSendDataInfo(dataPack.Key, dataPack.iTime);
            Hashtable ht = JSON.JsonDecode(www.text) as Hashtable;
            if (CheckData(www.text))
            {
                // A WeekCount higher than the local one starts a new week: today's duel points and
                // both reward flags reset to 0 and the data is saved. An equal or lower count
                // leaves them unchanged.
                if (ht["WeekCount"] != null)
                {
                    int WeekCount = Convert.ToInt32(ht["WeekCount"]);
                    if (GameData.user.WeekCount.get() < WeekCount)
                    {
                        GameData.user.WeekCount.set(WeekCount);

                        GameData.user.TodayDuelPoint.set(0);
                        GameData.user.Top100Reward.set(0);
                        GameData.user.LeaderReward.set(0);

                        GameData.SaveGameData();
                    }

                    // The whole reply text is stored locally as the LastWeek leaderboard;
                    // PostScore and LoadLeaderboard never request that board from the server.
                    Popup_Top100.SaveLeaderboardAtLocal(
                        LeaderBoardType.LastWeek,
                        www.text);

                    Mng_MainUI.instance.ShowDuelRankList();
                }
            }
            else
            {
                SendLog("daycount", www.text);
            }
        }
        else
        {
            SendLog("daycount_error", www.error);
        }
        
		www.Dispose ();
	}

	/// <summary>
	/// Every empty string field is sent as "none"; gender is sent as its integer text.
	/// </summary>
	public void Join(string fbid, string did, string fbname, int gender, string birth, string mail) {
		DataPack dataPack = new DataPack("join", Target, TargetFunctionName);
		if(string.IsNullOrEmpty(fbid)) fbid = "none";
		if(string.IsNullOrEmpty(did)) did = "none";
		if(string.IsNullOrEmpty(fbname)) fbname = "none";
		if(string.IsNullOrEmpty(birth)) birth = "none";
		if(string.IsNullOrEmpty(mail)) mail = "none";
		
		PostDataSet[] postDatas = new PostDataSet[8];
		postDatas[0] = new PostDataSet("key", dataPack.Key);
		postDatas[1] = new PostDataSet("fb_cd", fbid);
		postDatas[2] = new PostDataSet("did", did);
		postDatas[3] = new PostDataSet("name", fbname);
		postDatas[4] = new PostDataSet("gender", gender.ToString());
		postDatas[5] = new PostDataSet("birth", birth);
		postDatas[6] = new PostDataSet("mail", mail);
		postDatas[7] = new PostDataSet("itime", dataPack.iTime);
		
		WWWForm form = new WWWForm();
		form.AddField("pak", Mng_Encryption.Instance.GetHash(postDatas));
		
		dataPack.wwwform = form;
		
		StartCoroutine(SendDataInCoroutine("JoinInCoroutine", dataPack));
	}
	
	IEnumerator JoinInCoroutine(DataPack dataPack) {
		WWW www = new WWW(GetServerURL(), dataPack.wwwform);

		yield return www;

        if (www.error == null && IsExistSendDataInfo(dataPack.Key, dataPack.iTime))
        {
            RemoveSendDataInfo(dataPack.Key, dataPack.iTime);
            Hashtable ht = JSON.JsonDecode(www.text) as Hashtable;
            if (CheckData(www.text))
            {
            }
            else
            {
                SendLog("join", www.text);
            }
        }
        else
        {
            SendLog("join_error", www.error);
        }

		www.Dispose();
	}

	/// <summary>
	/// Requires both the receipt JSON and its signature. Unlike the other requests, the fields go
	/// into the form directly without the hashed "pak" field.
	/// </summary>
	public void CheckReceipt(string jsn, string sig) {
		if(string.IsNullOrEmpty(jsn) || string.IsNullOrEmpty(sig)) return;
		
		DataPack dataPack = new DataPack("checkReceipt", Target, TargetFunctionName);
		
		WWWForm form = new WWWForm();
		form.AddField("key", dataPack.Key);
		form.AddField("jsn", jsn);
		form.AddField("sig", sig);
		form.AddField("itime", dataPack.iTime);
		
		dataPack.wwwform = form;
		
		// The receipt JSON is kept so the success path can return it to the callback.
		dataPack.Data.Add(jsn);

        StartCoroutine(SendDataInCoroutine("CheckReceiptInCoroutine", dataPack));
	}
	
	IEnumerator CheckReceiptInCoroutine(DataPack dataPack) {
		WWW www = new WWW(GetServerURL(), dataPack.wwwform);
		yield return www;

        if (www.error == null && IsExistSendDataInfo(dataPack.Key, dataPack.iTime))
        {
            RemoveSendDataInfo(dataPack.Key, dataPack.iTime);
            string result = "Error";
            Hashtable ht = (Hashtable)JSON.JsonDecode(www.text);
            if (ht != null)
            {
                if (ht != null)
                {
                    // Only "valid" equal to "success" fires the callback, and it uses the receiver
                    // captured in the DataPack rather than the current Target. "fake" does
                    // nothing, and any other value is logged. This handler does not call
                    // CheckData.
                    result = ht["valid"].ToString();
                    if (result == "success")
                    {
                        Callback(dataPack.CallBackGameObject, dataPack.CallBackFunctionName, dataPack.Data[0].ToString());
                    }
                    else if (result == "fake")
                    {
                    }
                    else
                    {
                        SendLog("checkReceipt", www.text);
                    }
                }
            }
            else
            {
                SendLog("checkReceipt", www.text);
            }
        }
        else
        {
            SendLog("checkReceipt_error", www.error);
        }
	}

	/// <summary>
	/// Returns without sending if receipt, os or market is empty; did and publisherID default to
	/// "none".
	/// </summary>
	public void SendReceipt(string did, string publisherID, string receipt, int itemType, int price, string os, string market) {
		if(string.IsNullOrEmpty(receipt) || string.IsNullOrEmpty(os) || string.IsNullOrEmpty(market)) return;
		
		if(string.IsNullOrEmpty(did)) did = "none";
		if(string.IsNullOrEmpty(publisherID)) publisherID = "none";
		
		DataPack dataPack = new DataPack("receipt", Target, TargetFunctionName);
		
		PostDataSet[] postDatas = new PostDataSet[9];
		postDatas[0] = new PostDataSet("key", dataPack.Key);
		postDatas[1] = new PostDataSet("did", did);
		postDatas[2] = new PostDataSet("publisherID", publisherID);
		postDatas[3] = new PostDataSet("receipt_cd", receipt);
		postDatas[4] = new PostDataSet("item_cd", itemType.ToString());
		postDatas[5] = new PostDataSet("market", market);
		postDatas[6] = new PostDataSet("price", price.ToString());
		postDatas[7] = new PostDataSet("os_cd", os);
		postDatas[8] = new PostDataSet("itime", dataPack.iTime);
		
		WWWForm form = new WWWForm();
		form.AddField("pak", Mng_Encryption.Instance.GetHash(postDatas));
		
		dataPack.wwwform = form;

        StartCoroutine(SendDataInCoroutine("SendReceiptInCoroutine", dataPack));
    }
	
	IEnumerator SendReceiptInCoroutine(DataPack dataPack) {
		WWW www = new WWW(GetServerURL(), dataPack.wwwform);
		yield return www;

        // On an accepted reply the pair is removed and the reply is decoded, but nothing else is
        // done with it.
        if (www.error == null && IsExistSendDataInfo(dataPack.Key, dataPack.iTime))
        {
            RemoveSendDataInfo(dataPack.Key, dataPack.iTime);
            Hashtable Ht_Parent = JSON.JsonDecode(www.text) as Hashtable;
            if (Ht_Parent != null)
            {
            }
        }
        else
        {
            SendLog("receipt_error", www.error);
        }

		www.Dispose();
	}

	/// <summary>
	/// Requests a ranked opponent for the given league and tier; an empty device id becomes "none".
	/// </summary>
	public void Match(string did, int league, int tier)
	{
		DataPack dataPack = new DataPack("match", Target, TargetFunctionName);
		if(string.IsNullOrEmpty(did)) did = "none";
		PostDataSet[] postDatas = new PostDataSet[5];
		postDatas[0] = new PostDataSet("key", dataPack.Key);
		postDatas[1] = new PostDataSet("did", did);
		postDatas[2] = new PostDataSet("league_level", league.ToString());
		postDatas[3] = new PostDataSet("tier_level", tier.ToString());
		postDatas[4] = new PostDataSet("itime", dataPack.iTime);
		
		WWWForm form = new WWWForm();
		form.AddField("pak", Mng_Encryption.Instance.GetHash(postDatas));
		
		dataPack.wwwform = form;
        
        StartCoroutine(SendDataInCoroutine("MatchInCoroutine", dataPack));
	}
	
	IEnumerator MatchInCoroutine(DataPack dataPack) {
		WWW www = new WWW(GetServerURL(), dataPack.wwwform);
		yield return www;

        if (www.error == null && IsExistSendDataInfo(dataPack.Key, dataPack.iTime))
        {
            RemoveSendDataInfo(dataPack.Key, dataPack.iTime);
            try
            {
                Hashtable ht = JSON.JsonDecode(www.text) as Hashtable;
                if (CheckData(www.text))
                {
                    // The opponent is applied only if a Mng_RankGame is in the scene and is still
                    // waiting for one; otherwise the reply is dropped.
                    Mng_RankGame MngRankGame = FindObjectOfType(typeof(Mng_RankGame)) as Mng_RankGame;
                    if (MngRankGame != null && MngRankGame.WaitingOpponent)
                    {
                        string Type = ht["type"].ToString();

                        PlayerData playerData = GameData.GetPlayerData(www.text, true);

                        // A server-chosen bot, or an opponent who is the player's Facebook friend,
                        // is turned into bot data through SetBotPlayerData.
                        if (string.Equals(Type, "bot") || Manager_Facebook.instance.IsMyFriend(playerData.FacebookID))
                        {
                            playerData = GameData.SetBotPlayerData(playerData);
                        }

                        // SafeRate is the chance that GameData.SetLevel is applied to the
                        // opponent. It starts from the league (0.9 at league 0 down to 0.3 at
                        // league 8, and 0 at league 9 or any unlisted league) and adds a tier
                        // bonus. Example: league 2, tier 1 gives 0.7 + 0.025 = 0.725.
                        float SafeRate = 0f;

                        switch (GameData.user.League.get())
                        {
                            case 0:
                                SafeRate = 0.9f;
                                break;
                            case 1:
                                SafeRate = 0.8f;
                                break;
                            case 2:
                                SafeRate = 0.7f;
                                break;
                            case 3:
                                SafeRate = 0.6f;
                                break;
                            case 4:
                                SafeRate = 0.5f;
                                break;
                            case 5:
                                SafeRate = 0.45f;
                                break;
                            case 6:
                                SafeRate = 0.4f;
                                break;
                            case 7:
                                SafeRate = 0.35f;
                                break;
                            case 8:
                                SafeRate = 0.3f;
                                break;
                            case 9:
                                break;
                        }

                        switch (GameData.user.Tier.get())
                        {
                            case 0:
                                SafeRate += 0.05f;
                                break;
                            case 1:
                                SafeRate += 0.025f;
                                break;
                            case 2:
                                break;
                        }

                        // Players at level 0 in league 0 replace the rate entirely: tier 0 gives
                        // 1, tier 1 gives 0.95 and tier 2 gives 0.9.
                        if (GameData.user.GetLevel() == 0 && GameData.user.League.get() == 0)
                        {
                            switch (GameData.user.Tier.get())
                            {
                                case 0:
                                    SafeRate = 1f;
                                    break;
                                case 1:
                                    SafeRate = 0.95f;
                                    break;
                                case 2:
                                    SafeRate = 0.9f;
                                    break;
                            }
                        }

                        if (FrequentFunction.GetRandomValue(0f, 1f) <= SafeRate)
                        {
                            playerData = GameData.SetLevel(playerData);
                        }
                       
                        MngRankGame.SetOpponent(playerData);
                    }
                }
                else
                {
                    SendLog("match", www.text);
                }
            }
            catch
            {
                // Any exception while parsing or applying the match shows ErrorMatch. The pair was
                // already removed, so no retry follows.
                Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("ErrorMatch"));
            }
        }
        else
        {
            SendLog("match_error", www.error);
        }

		www.Dispose ();
	}

	/// <summary>
	/// Returns when both ids are empty, and again when both arrive as the literal "none", so no
	/// request is sent without at least one real id.
	/// </summary>
	public void GetFriendInfo(string did, string fid) {
		if(string.IsNullOrEmpty(did) && string.IsNullOrEmpty(fid)) {
			return; 
		}
		
		if(string.IsNullOrEmpty(did)) did = "none";
		if(string.IsNullOrEmpty(fid)) fid = "none";
		if(string.Equals(did, "none") && string.Equals(fid, "none")) {
			return;
		}
		
		ShowBlock();
		
		DataPack dataPack = new DataPack("f_info", Target, TargetFunctionName);
		PostDataSet[] postDatas = new PostDataSet[4];
		postDatas[0] = new PostDataSet("key", dataPack.Key);
		postDatas[1] = new PostDataSet("did", did);
		postDatas[2] = new PostDataSet("fid", fid);
		postDatas[3] = new PostDataSet("itime", dataPack.iTime);
		
		WWWForm form = new WWWForm();
		form.AddField("pak", Mng_Encryption.Instance.GetHash(postDatas));
		
		dataPack.wwwform = form;

        StartCoroutine(SendDataInCoroutine("GetFriendInfoInCoroutine", dataPack));
	}
	
	IEnumerator GetFriendInfoInCoroutine(DataPack dataPack) {
		WWW www = new WWW(GetServerURL(), dataPack.wwwform);
		yield return www;

        if (www.error == null && IsExistSendDataInfo(dataPack.Key, dataPack.iTime))
        {
            HideBlock();
            RemoveSendDataInfo(dataPack.Key, dataPack.iTime);
            Hashtable ht = JSON.JsonDecode(www.text) as Hashtable;
            if (CheckData(www.text))
            {
                // The callback gets "Fail" unless the server's result is "success", in which case
                // it gets the whole reply text.
                string result = "Fail";
                if (ht["result"].ToString() == "success")
                {
                    result = www.text;
                }

                Callback(Target, TargetFunctionName, result);
            }
            else
            {
                SendLog("f_info", www.text);
            }
        }
        else
        {
            SendLog("f_info_error", www.error);
        }

		www.Dispose ();
	}

	/// <summary>
	/// Returns without a real device id. Empty strings become "none", and both pet levels above 29
	/// are sent as 29.
	/// </summary>
	public void RenewMyData(
		string did, 
		string userNick, 
		string userUrl,
		string fbId,
		int topPoint, 
		double killcount, 
		int book, 
		double inviteFriend,
		int trainerType, 
		int trainerLevel, 
		float delayTime, 
		float hitRate, 
		float criticalRate, 
		int lastShot, 
		int weaponType,
		int weaponLevel,
		int wristType,
		int wristLevel, 
		int fingerType,
		int fingerLevel,
		int pet0Level,
		float pet0GrothRate,
		int pet0Head,
		int pet0Leg,
		float pet0rate_a,
		float pet0rate_s,
		float pet0rate_c,
		int pet0Skill,
		int pet0Condition,
		int pet1Level,
		float pet1GrothRate,
		int pet1Head,
		int pet1Leg,
		float pet1rate_a,
		float pet1rate_s,
		float pet1rate_c,
		int pet1Skill,
		int pet1Condition,
		int uniformType,
		int animalType,
		int leagueLevel,
		int tierLevel,
		int runeDamage,
		int birdType,
        int gold,
        int cash
		)
	{
		if(string.IsNullOrEmpty(did) || string.Equals(did, "none")) return;
		
		if(string.IsNullOrEmpty(userNick)) userNick = "none";
		if(string.IsNullOrEmpty(userUrl)) userUrl = "none";
		if(string.IsNullOrEmpty(fbId)) fbId = "none";
		if(pet0Level >= 30) pet0Level = 29;
		if(pet1Level >= 30) pet1Level = 29;
		
		DataPack dataPack = new DataPack("renew", Target, TargetFunctionName);
		
		PostDataSet[] postDatas = new PostDataSet[48];
		postDatas[0] = new PostDataSet("key", dataPack.Key);
		postDatas[1] = new PostDataSet("did", did);
		postDatas[2] = new PostDataSet("userNick", userNick);
		postDatas[3] = new PostDataSet("userUrl", userUrl);
		postDatas[4] = new PostDataSet("fb_cd", fbId);
		postDatas[5] = new PostDataSet("toppoint", topPoint.ToString());
		postDatas[6] = new PostDataSet("killcount", killcount.ToString());
		postDatas[7] = new PostDataSet("book", book.ToString());
		postDatas[8] = new PostDataSet("invitefriend", inviteFriend.ToString());
		postDatas[9] = new PostDataSet("trainertype", trainerType.ToString());
		postDatas[10] = new PostDataSet("user_level", trainerLevel.ToString());
		// Float stats use the N3 format, which gives three decimals in the current culture; for
		// example, 0.25 is sent as "0.250".
		postDatas[11] = new PostDataSet("delay", delayTime.ToString("N3"));
		postDatas[12] = new PostDataSet("hitrate", hitRate.ToString("N3"));
		postDatas[13] = new PostDataSet("criticalrate", criticalRate.ToString("N3"));
		postDatas[14] = new PostDataSet("lastshot", lastShot.ToString());
		postDatas[15] = new PostDataSet("weapontype", weaponType.ToString());
		postDatas[16] = new PostDataSet("weaponlevel", weaponLevel.ToString());
		postDatas[17] = new PostDataSet("wristtype", wristType.ToString());
		postDatas[18] = new PostDataSet("wristlevel", wristLevel.ToString());
		postDatas[19] = new PostDataSet("fingertype", fingerType.ToString());
		postDatas[20] = new PostDataSet("fingerlevel", fingerLevel.ToString());
		postDatas[21] = new PostDataSet("pet0level", pet0Level.ToString());
		postDatas[22] = new PostDataSet("pet0growth", pet0GrothRate.ToString("N3"));
		postDatas[23] = new PostDataSet("pet0head", pet0Head.ToString());
		postDatas[24] = new PostDataSet("pet0leg", pet0Leg.ToString());
		postDatas[25] = new PostDataSet("pet0rate_a", pet0rate_a.ToString("N3"));
		postDatas[26] = new PostDataSet("pet0rate_s", pet0rate_s.ToString("N3"));
		postDatas[27] = new PostDataSet("pet0rate_c", pet0rate_c.ToString("N3"));
		postDatas[28] = new PostDataSet("pet0skill", pet0Skill.ToString());
		postDatas[29] = new PostDataSet("pet0condition", pet0Condition.ToString());
		postDatas[30] = new PostDataSet("pet1level", pet1Level.ToString());
		postDatas[31] = new PostDataSet("pet1growth", pet1GrothRate.ToString("N3"));
		postDatas[32] = new PostDataSet("pet1head", pet1Head.ToString());
		postDatas[33] = new PostDataSet("pet1leg", pet1Leg.ToString());
		postDatas[34] = new PostDataSet("pet1rate_a", pet1rate_a.ToString("N3"));
		postDatas[35] = new PostDataSet("pet1rate_s", pet1rate_s.ToString("N3"));
		postDatas[36] = new PostDataSet("pet1rate_c", pet1rate_c.ToString("N3"));
		postDatas[37] = new PostDataSet("pet1skill", pet1Skill.ToString());
		postDatas[38] = new PostDataSet("pet1condition", pet1Condition.ToString());
		postDatas[39] = new PostDataSet("uniformtype", uniformType.ToString());
		postDatas[40] = new PostDataSet("animaltype", animalType.ToString());
		postDatas[41] = new PostDataSet("league_level", leagueLevel.ToString());
		postDatas[42] = new PostDataSet("tier_level", tierLevel.ToString());
		postDatas[43] = new PostDataSet("rune", runeDamage.ToString());
		postDatas[44] = new PostDataSet("bird", birdType.ToString());
		postDatas[45] = new PostDataSet("gold", gold.ToString());
		postDatas[46] = new PostDataSet("cash", cash.ToString());
		postDatas[47] = new PostDataSet("itime", dataPack.iTime);
		
		WWWForm form = new WWWForm();
		form.AddField("pak", Mng_Encryption.Instance.GetHash(postDatas));
		
		dataPack.wwwform = form;

        StartCoroutine(SendDataInCoroutine("RenewMyDataInCoroutine", dataPack));
	}
	
	IEnumerator RenewMyDataInCoroutine(DataPack dataPack) {
        WWW www = new WWW(GetServerURL(), dataPack.wwwform);
		yield return www;

        if (www.error == null && IsExistSendDataInfo(dataPack.Key, dataPack.iTime))
        {
            RemoveSendDataInfo(dataPack.Key, dataPack.iTime);
            Hashtable ht = JSON.JsonDecode(www.text) as Hashtable;
            if (CheckData(www.text))
            {
                // Only an accepted reply counts as a renewal; the counter is incremented and
                // saved.
                GameData.user.RenewCount++;
                GameData.SaveGameData();
            }
            else
            {
                SendLog("renew", www.text);
            }
        }
        else
        {
            SendLog("renew_error", www.error);
        }

		www.Dispose();
	}

	/// <summary>
	/// An empty coupon code is ignored. Otherwise the UI is blocked and the code is sent with the
	/// device id, which defaults to "none".
	/// </summary>
	public void CheckCoupon(string did, string coupon) {
		if(string.IsNullOrEmpty(coupon)) return;
		ShowBlock();
		
		if(string.IsNullOrEmpty(did)) did = "none";
		
		DataPack dataPack = new DataPack("coupon", Target, TargetFunctionName);
		PostDataSet[] postDatas = new PostDataSet[4];
		postDatas[0] = new PostDataSet("key", dataPack.Key);
		postDatas[1] = new PostDataSet("cp_cd", coupon);
		postDatas[2] = new PostDataSet("did", did);
		postDatas[3] = new PostDataSet("itime", dataPack.iTime);
		
		WWWForm form = new WWWForm();
		form.AddField("pak", Mng_Encryption.Instance.GetHash(postDatas));
		
		dataPack.wwwform = form;

        StartCoroutine(SendDataInCoroutine("CheckCouponInCoroutine", dataPack));
	}
	
	IEnumerator CheckCouponInCoroutine(DataPack dataPack) {
		WWW www = new WWW(GetServerURL(), dataPack.wwwform);
		yield return www;

        if (www.error == null && IsExistSendDataInfo(dataPack.Key, dataPack.iTime))
        {
            HideBlock();
            RemoveSendDataInfo(dataPack.Key, dataPack.iTime);
            Hashtable ht = JSON.JsonDecode(www.text) as Hashtable;
            if (CheckData(www.text))
            {
                string result = ht["result"].ToString();
                if (result == "success")
                {
                    // cp_item selects a GiftType. An ordinary gift with a non-negative quantity
                    // goes to the mailbox from the center sender and plays the cash sound; a
                    // quantity that fails to parse adds nothing.
                    GiftType gift = (GiftType)Convert.ToInt32(ht["cp_item"].ToString());
                    if (gift != GiftType.LoadData) {
                        int presentType = -1;
                        int presentCount = -1;
                        try {
                            presentType = (int)gift;
                            presentCount = Convert.ToInt32(ht["cp_quantity"].ToString());
                        }catch {
                            presentType = -1;
                            presentCount = -1;
                        }
                        if(presentType >= 0 && presentCount >= 0) {
                            string presentSender = Localization.instance.Get("Mailbox_Sender_Center");
                            string presentMessage = Localization.instance.Get("GMMasterCoupon");
                            GameData.AddGift(presentType, presentCount, presentSender, presentMessage, 30, string.Empty, Localization.instance.Get("ReceiveCoupon"));
                            FrequentFunction.PlayOneShotAudio("Audio/Etc/Cash");
                        }
                    } else {
                        // A LoadData coupon replaces local data from the cloud. A quantity of "0"
                        // loads the player's own Facebook save when logged in, and any other
                        // quantity is used as the device id whose save is loaded.
                        if(ht["cp_quantity"].ToString() == "0") {
                            if(Manager_Facebook.instance.IsLogIn()) {
                                LoadData(Manager_Facebook.instance.ID, false);
                            }
                        } else {
                            LoadData(ht["cp_quantity"].ToString(), false);
                        }
                    }
                }
                else if (result == "used")
                {
                    Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("UsedCoupon"));
                }
                else if (result == "not")
                {
                    Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("NotCoupon"));
                }
            }
            else
            {
                SendLog("coupon", www.text);
            }
        }
        else
        {
            SendLog("coupon_error", www.error);
        }

		www.Dispose();
	}

	/// <summary>
	/// Throttles uploads to once per RenewCnt hours when CheckTime is true; for example, with
	/// RenewCnt 2 a save made 1.5 h ago makes this return. It does not upload directly: it stamps
	/// the time, increments CloudSaveCount, saves locally and asks LoadData to compare with the
	/// cloud copy first.
	/// </summary>
	public void SaveData(bool CheckTime) {
		if(CheckTime) {
			if((GetCurrentServerTime () - GameData.user.SaveDataTime).TotalHours < (1 * GameData.game.RenewCnt)) {
				return;
			}
		}
		GameData.user.SaveDataTime = GetCurrentServerTime ();
		GameData.eventData.CloudSaveCount++;
		GameData.SaveGameData();
		
		if(Manager_Facebook.instance.IsLogIn()) {
			LoadData(Manager_Facebook.instance.ID, true);
		}
	}

	/// <summary>
	/// Uploads the local save for the given id. It sends no itime field, but the pack's iTime is
	/// still half of its retry key.
	/// </summary>
	void SaveData(string did) {
		if(string.IsNullOrEmpty(did) || string.Equals(did, "none")) return;
		
		string savedData = GameData.GetSavingData();
		// Each "=" is swapped for a fixed token before hashing, and LoadDataInfoInCoroutine swaps
		// the token back after download.
		savedData = savedData.Replace("=", "$$@#PWB#@$$");
		
		DataPack dataPack = new DataPack("saveData", Target, TargetFunctionName);
		PostDataSet[] postDatas = new PostDataSet[3];
		postDatas[0] = new PostDataSet("key", dataPack.Key);
		postDatas[1] = new PostDataSet("did", did);
		postDatas[2] = new PostDataSet("data", savedData);
		
		WWWForm form = new WWWForm();
		form.AddField("pak", Mng_Encryption.Instance.GetHash(postDatas));
		
		dataPack.wwwform = form;

        StartCoroutine(SendDataInCoroutine("SaveDataInCoroutine", dataPack));
	}
	
	IEnumerator SaveDataInCoroutine(DataPack dataPack) {
		WWW www = new WWW(GetServerURL(), dataPack.wwwform);
		yield return www;

        if (www.error == null && IsExistSendDataInfo(dataPack.Key, dataPack.iTime))
        {
            RemoveSendDataInfo(dataPack.Key, dataPack.iTime);
            Debug.Log("*** Success Save Data ***");
        }
        else
        {
            SendLog("saveData_error", www.error);
        }

		www.Dispose();
	}
	
	/// <summary>
	/// A missing id or "none" returns without sending. reserveSave is stored as Data[0]: true means
	/// compare and possibly upload, and false means replace local data with the cloud copy.
	/// </summary>
	public void LoadData(string did, bool reserveSave) {
		if(string.IsNullOrEmpty(did) || string.Equals(did, "none")) return;
		
		ShowBlock();
		
		DataPack dataPack = new DataPack("loadData", Target, TargetFunctionName);
		PostDataSet[] postDatas = new PostDataSet[3];
		postDatas[0] = new PostDataSet("key", dataPack.Key);
		postDatas[1] = new PostDataSet("did", did);
		postDatas[2] = new PostDataSet("itime", dataPack.iTime);
		
		WWWForm form = new WWWForm();
		form.AddField("pak", Mng_Encryption.Instance.GetHash(postDatas));
		
		dataPack.wwwform = form;
		dataPack.Data.Add(reserveSave);

        StartCoroutine(SendDataInCoroutine("LoadDataInfoInCoroutine", dataPack));
	}
	
	IEnumerator LoadDataInfoInCoroutine(DataPack dataPack) {
		WWW www = new WWW(GetServerURL(), dataPack.wwwform);
		yield return www;

        if (www.error == null && IsExistSendDataInfo(dataPack.Key, dataPack.iTime))
        {
            HideBlock();
            RemoveSendDataInfo(dataPack.Key, dataPack.iTime);
            Hashtable ht = Procurios.Public.JSON.JsonDecode(www.text) as Hashtable;
            bool reserveSave = Convert.ToBoolean(dataPack.Data[0]);
            if (CheckData(www.text))
            {
                // A missing or "none" result means no cloud save exists. In that case reserveSave
                // uploads the local data, and a plain load shows an error.
                if (ht["result"] != null && ht["result"].ToString() != "none")
                {
                    string savedData = ht["result"].ToString();
                    savedData = savedData.Replace("$$@#PWB#@$$", "=");

                    if (reserveSave)
                    {
                        // The cloud copy is base64-decoded when possible and used as-is otherwise,
                        // then decoded by Mng_Encryption to read TimeData.CloudSaveCount, which
                        // defaults to 0.
                        string EncrytData = string.Empty;
                        try {
                            EncrytData = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(savedData));
                        }catch {
                            EncrytData = savedData;
                        }
                        string json = Mng_Encryption.Instance.GetDecodeData(EncrytData);
                        Hashtable Ht_Parent = JSON.JsonDecode(json) as Hashtable;
                        Hashtable Ht_TimeData = Ht_Parent["TimeData"] as Hashtable;
                        int CloudSaveCount = 0;
                        try
                        {
                            CloudSaveCount = Convert.ToInt32(Ht_TimeData["CloudSaveCount"]);
                        }
                        catch
                        {
                        }

                        // Uploads only when the local count is at least the cloud count. Example:
                        // local 5 and cloud 4 uploads, while local 3 and cloud 4 keeps the newer
                        // cloud copy untouched.
                        if (GameData.eventData.CloudSaveCount >= CloudSaveCount)
                        {
                            SaveData(Manager_Facebook.instance.ID);
                        }
                    }
                    else
                    {
                        // On a plain load the cloud data overwrites both the PlayerPrefs copy and
                        // the in-memory data, and the OK button then reloads the select scene.
                        PlayerPrefs.SetString("GameData", savedData);
                        GameData.LoadGameData(savedData);

                        Mng_MessageBox.instance.CreateMessageBox_OK(
                            Localization.instance.Get("SuccessLoadData"),
                            gameObject,
                            "ReloadScene");
                    }
                }
                else if (reserveSave)
                {
                    SaveData(Manager_Facebook.instance.ID);
                }
                else
                {
                    Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("Error"));
                }
            }
            else
            {
                SendLog("loadData", www.text);
            }
        }
        else
        {
            SendLog("loadData_error", www.error);
        }

        www.Dispose();
	}

	/// <summary>
	/// Called by name from the load-success message box through its callback.
	/// </summary>
	void ReloadScene() {
		Debug.Log ("ReloadScene");
		Application.LoadLevel ((int)LevelName.SELECT);

    }

	/// <summary>
	/// Needs a Facebook id. The interval is 15 + (RenewCnt - 1) * 15 = 15 * RenewCnt seconds, and a
	/// negative elapsed time, such as after a clock change, also sends.
	/// </summary>
	public void ReportWallet() {
		string did = Manager_Facebook.instance.ID;
		if(string.IsNullOrEmpty(did) || string.Equals(did, "none")) return;
		
		TimeSpan time = GetCurrentServerTime() - GameData.user.ReportWalletTime;
		if(time.TotalSeconds >= (15 + ((GameData.game.RenewCnt - 1) * 15)) || time.TotalSeconds < 0) {
			// The send time is saved before the request goes out, so a failed send still waits a
			// full interval; the request is sent once with no retry registration.
			GameData.user.ReportWalletTime = GetCurrentServerTime();
			GameData.SaveGameData();
			
			DataPack dataPack = new DataPack("reportWallet", Target, TargetFunctionName);
			PostDataSet[] postDatas = new PostDataSet[4];
			postDatas[0] = new PostDataSet("key", dataPack.Key);
			postDatas[1] = new PostDataSet("did", did);
			postDatas[2] = new PostDataSet("gold", GameData.user.Gold.get().ToString());
			postDatas[3] = new PostDataSet("cash", GameData.user.Cash.get().ToString());
			
			WWWForm form = new WWWForm();
			form.AddField("pak", Mng_Encryption.Instance.GetHash(postDatas));
			
			dataPack.wwwform = form;
			
			StartCoroutine(ReportWalletInCoroutine(form));
		}
	}
	
	IEnumerator ReportWalletInCoroutine(WWWForm form) {
		WWW www = new WWW(GetServerURL(), form);
		yield return www;
		if(www.error == null) {
		}else {
			SendLog("reportWallet_error", www.error);
		}
		www.Dispose();
	}
	
	/// <summary>
	/// Ignores non-positive scores, the LastWeek board and a missing or "none" device id.
	/// </summary>
	public void PostScore(string did, LeaderBoardType leaderboardType, int Score) {
		if(Score <= 0) return;
		if(leaderboardType == LeaderBoardType.LastWeek) return;
		if(string.IsNullOrEmpty(did) || string.Equals(did, "none")) return;
		
		StartCoroutine(StartPostScoreInCoroutine(did, leaderboardType, Score));
	}
	
	/// <summary>
	/// Waits 5 s before building the pack, so it captures Target and TargetFunctionName as they are
	/// at that moment, not when PostScore was called.
	/// </summary>
	IEnumerator StartPostScoreInCoroutine(string did, LeaderBoardType leaderboardType, int Score) {
		yield return new WaitForSeconds(5f);
		
		int typeLeaderboard = GetTypeLeaderboard(leaderboardType);
		
		DataPack dataPack = new DataPack("postScore", Target, TargetFunctionName);
		
		PostDataSet[] postDatas = new PostDataSet[5];
		postDatas[0] = new PostDataSet("key", dataPack.Key);
		postDatas[1] = new PostDataSet("did", did);
		postDatas[2] = new PostDataSet("type", typeLeaderboard.ToString());
		postDatas[3] = new PostDataSet("score", Score.ToString());
		postDatas[4] = new PostDataSet("itime", dataPack.iTime);
		
		WWWForm form = new WWWForm();
		form.AddField("pak", Mng_Encryption.Instance.GetHash(postDatas));
		
		dataPack.wwwform = form;

		StartCoroutine(SendDataInCoroutine("PostScoreInCoroutine", dataPack));
	}
	
	IEnumerator PostScoreInCoroutine(DataPack dataPack) {
		WWW www = new WWW(GetServerURL(), dataPack.wwwform);
		yield return www;

        if (www.error == null && IsExistSendDataInfo(dataPack.Key, dataPack.iTime))
        {
            RemoveSendDataInfo(dataPack.Key, dataPack.iTime);
            Hashtable ht = JSON.JsonDecode(www.text) as Hashtable;
            if (CheckData(www.text))
            {
            }
            else
            {
                SendLog("postScore", www.text);
            }
        }
        else
        {
            SendLog("postScore_error", www.error);
        }

		www.Dispose();
	}

	/// <summary>
	/// LastWeek is never loaded from here, because CountDAU fills it; the board type is kept in
	/// Data[0] for the reply handler.
	/// </summary>
	public void LoadLeaderboard(string did, LeaderBoardType leaderboardType) {
		if(leaderboardType == LeaderBoardType.LastWeek) return;
		
		ShowBlock();
		
		if(string.IsNullOrEmpty(did)) did = "none";
		
		int typeLeaderboard = GetTypeLeaderboard(leaderboardType);
		
		DataPack dataPack = new DataPack("loadLeaderboard", Target, TargetFunctionName);
		PostDataSet[] postDatas = new PostDataSet[4];
		postDatas[0] = new PostDataSet("key", dataPack.Key);
		postDatas[1] = new PostDataSet("did", did);
		postDatas[2] = new PostDataSet("type", typeLeaderboard.ToString());
		postDatas[3] = new PostDataSet("itime", dataPack.iTime);
		
		WWWForm form = new WWWForm();
		form.AddField("pak", Mng_Encryption.Instance.GetHash(postDatas));
		
		dataPack.wwwform = form;
		dataPack.Data.Add(leaderboardType);
        
        StartCoroutine(SendDataInCoroutine("LoadLeaderboardInCoroutine", dataPack));
	}
	
	IEnumerator LoadLeaderboardInCoroutine(DataPack dataPack) {
		WWW www = new WWW(GetServerURL(), dataPack.wwwform);
		yield return www;

        if (www.error == null && IsExistSendDataInfo(dataPack.Key, dataPack.iTime))
        {
            HideBlock();
            RemoveSendDataInfo(dataPack.Key, dataPack.iTime);
            Hashtable ht = JSON.JsonDecode(www.text) as Hashtable;
            if (CheckData(www.text))
            {
                // The boxed enum is unboxed through its underlying int and cast back before the
                // reply is saved locally.
                LeaderBoardType leaderboardType = (LeaderBoardType)(int)dataPack.Data[0];
                Popup_Top100.SaveLeaderboardAtLocal(leaderboardType, www.text);

                // Non-Leader boards re-initialise only the CustomLeaderBoardUI objects showing
                // that type. The Leader board renews every Popup_Leaders present.
                if (leaderboardType != LeaderBoardType.Leader)
                {
                    CustomLeaderBoardUI[] leaderboards = FindObjectsOfType(typeof(CustomLeaderBoardUI)) as CustomLeaderBoardUI[];
                    if (leaderboards != null)
                    {
                        for (int i = 0; i < leaderboards.Length; i++)
                        {
                            if (leaderboards[i].leaderboardType == leaderboardType)
                            {
                                leaderboards[i].Init();
                            }
                        }
                    }
                }
                else
                {
                    Popup_Leaders[] leaderboards =
                        FindObjectsOfType(typeof(Popup_Leaders)) as Popup_Leaders[];
                    if (leaderboards != null)
                    {
                        for (int i = 0; i < leaderboards.Length; i++)
                        {
                            leaderboards[i].Renew();
                        }
                    }
                }
            }
            else
            {
                SendLog("loadLeaderboard", www.text);
            }
        }
        else
        {
            SendLog("loadLeaderboard_error", www.error);
        }

		www.Dispose();
	}
	
	/// <summary>
	/// Maps board types to server codes 0 to 7; LastWeek and any unlisted type fall back to 0, the
	/// same code as Current.
	/// </summary>
	int GetTypeLeaderboard(LeaderBoardType leaderboardType) {
		int typeLeaderboard = 0;
		switch(leaderboardType) {
		case LeaderBoardType.Current:
			typeLeaderboard = 0;
			break;
		case LeaderBoardType.Leader:
			typeLeaderboard = 1;
			break;
		case LeaderBoardType.Tower:
			typeLeaderboard = 2;
			break;
		case LeaderBoardType.Speical0:
			typeLeaderboard = 3;
			break;
		case LeaderBoardType.Speical1:
			typeLeaderboard = 4;
			break;
		case LeaderBoardType.Speical2:
			typeLeaderboard = 5;
			break;
		case LeaderBoardType.Speical3:
			typeLeaderboard = 6;
			break;
		case LeaderBoardType.Speical4:
			typeLeaderboard = 7;
			break;
		}
		return typeLeaderboard;
	}
	
	/// <summary>
	/// Asks the server to clear the leaderboard with the mapped type code; the reply is checked but
	/// causes no local change.
	/// </summary>
	public void CleanLeaderBoard(LeaderBoardType leaderboardType) {
		int typeLeaderboard = GetTypeLeaderboard(leaderboardType);
		
		DataPack dataPack = new DataPack("cleanLeaderBoard", Target, TargetFunctionName);
		PostDataSet[] postDatas = new PostDataSet[3];
		postDatas[0] = new PostDataSet("key", dataPack.Key);
		postDatas[1] = new PostDataSet("type", typeLeaderboard.ToString());
		postDatas[2] = new PostDataSet("itime", dataPack.iTime);
		
		WWWForm form = new WWWForm();
		form.AddField("pak", Mng_Encryption.Instance.GetHash(postDatas));
		
		dataPack.wwwform = form;
		dataPack.Data.Add(typeLeaderboard);

        StartCoroutine(SendDataInCoroutine("CleanLeaderBoardInCoroutine", dataPack));
    }
	
	IEnumerator CleanLeaderBoardInCoroutine(DataPack dataPack) {
		WWW www = new WWW(GetServerURL(), dataPack.wwwform);
		yield return www;

        if (www.error == null && IsExistSendDataInfo(dataPack.Key, dataPack.iTime))
        {
            RemoveSendDataInfo(dataPack.Key, dataPack.iTime);
            Hashtable ht = JSON.JsonDecode(www.text) as Hashtable;
            if (CheckData(www.text))
            {
            }
            else
            {
                SendLog("cleanLeaderBoard", www.text);
            }
        }
        else
        {
            SendLog("cleanLeaderBoard_error", www.error);
        }

		www.Dispose();
	}

	/// <summary>
	/// Non-positive counts and calls made while a request is pending are ignored.
	/// </summary>
	public void GetRandomUser(int Count) {
		if(Count <= 0) return;
		if(OnGetRandomUser) return;
		OnGetRandomUser = true;
		
		DataPack dataPack = new DataPack("getRandomUser", Target, TargetFunctionName);

		PostDataSet[] postDatas = new PostDataSet[3];
		postDatas[0] = new PostDataSet("key", dataPack.Key);
		postDatas[1] = new PostDataSet("count", Count.ToString());
		postDatas[2] = new PostDataSet("itime", dataPack.iTime);
		
		WWWForm form = new WWWForm();
		form.AddField("pak", Mng_Encryption.Instance.GetHash(postDatas));
		
		dataPack.wwwform = form;

		StartCoroutine(SendDataInCoroutine("GetRandomUserInCoroutine", dataPack));
	}
	
	IEnumerator GetRandomUserInCoroutine(DataPack dataPack) {
		WWW www = new WWW(GetServerURL(), dataPack.wwwform);
		yield return www;

        if (www.error == null && IsExistSendDataInfo(dataPack.Key, dataPack.iTime))
        {
            OnGetRandomUser = false;
            RemoveSendDataInfo(dataPack.Key, dataPack.iTime);
            Hashtable ht = JSON.JsonDecode(www.text) as Hashtable;
            if (CheckData(www.text))
            {
                if (ht["result"] != null)
                {
                    try
                    {
                        // Collects each entry's fb_cd and stores the list. A malformed entry
                        // throws into the empty catch, so the stored list and the UI are left
                        // unchanged.
                        ArrayList arrayList = (ArrayList)ht["result"];
                        if (arrayList != null && arrayList.Count > 0)
                        {
                            List<string> listRandomUser = new List<string>();
                            for (int i = 0; i < arrayList.Count; i++)
                            {
                                Hashtable ht_User = (Hashtable)arrayList[i];
                                listRandomUser.Add(ht_User["fb_cd"].ToString());
                            }
                            SetRandomUserList(listRandomUser);

                            if (Mng_MainUI.instance != null)
                            {
                                Mng_MainUI.instance.RenewRandomUser();
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
            else
            {
                SendLog("getRandomUser", www.text);
            }
        }
        else
        {
            OnGetRandomUser = false;
            SendLog("getRandomUser_error", www.error);
        }

		www.Dispose();
	}
	
	/// <summary>
	/// Reads the list stored by SetRandomUserList (base64 of a UTF-8 JSON object). Any decode
	/// failure gives an empty list, and the logged-in player's own id is filtered out.
	/// </summary>
	public List<string> GetRandomUserList() {
		List<string> listRandomUser = new List<string>();
		try {
			string base64Data = PlayerPrefs.GetString("RandomUserList", string.Empty);
			string realData = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(base64Data));
			if(!string.IsNullOrEmpty(realData)) {
				Hashtable ht = Procurios.Public.JSON.JsonDecode(realData) as Hashtable;
				if(ht != null) {
					ArrayList arrayList = (ArrayList)ht["RandomUserList"];
					if(arrayList != null && arrayList.Count > 0) {
						for(int i = 0; i < arrayList.Count; i++) {
							listRandomUser.Add(arrayList[i].ToString());
						}
					}
				}
			}
		}catch {
			listRandomUser.Clear();
		}
		if(Manager_Facebook.instance != null && Manager_Facebook.instance.IsLogIn()) {
			for(int i = 0; i < listRandomUser.Count; i++) {
				if(string.Equals(listRandomUser[i], Manager_Facebook.instance.ID)) {
					listRandomUser.RemoveAt(i);
				}
			}
		}
		return listRandomUser;
	}
	
	/// <summary>
	/// Writes the list as JSON under "RandomUserList", base64-encoded from UTF-8, so
	/// GetRandomUserList can reverse it.
	/// </summary>
	public void SetRandomUserList(List<string> listRandomUser) {
		Hashtable ht = new Hashtable();
		ArrayList arrayList = new ArrayList();
		for(int i = 0; i < listRandomUser.Count; i++) {
			arrayList.Add(listRandomUser[i]);
		}
		ht["RandomUserList"] = arrayList;
		string data = Procurios.Public.JSON.JsonEncode(ht);
		string base64Data = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(data));
		PlayerPrefs.SetString("RandomUserList", base64Data);
	}

	/// <summary>
	/// Forwards to Flurry with error code "999"; nothing is posted to the game server.
	/// </summary>
	public void SendLog(string errorClass, string errorMessage) {
		Manager_Flurry.Instance.LogError ("999", errorMessage, errorClass);
	}

	/// <summary>
	/// Posts the given form once, ignores the reply and disposes the request.
	/// </summary>
	IEnumerator SendLogInCoroutine(WWWForm form) {
		WWW www = new WWW(GetServerURL(), form);
		yield return www;
		if(www.error == null) {
		}
		www.Dispose();
	}

    /// <summary>
    /// Example with RetryCount 3 and RetryTime 5: attempts start at 0.5 s, 5.5 s and 10.5 s, and
    /// the loop ends at 15.5 s. Attempts can overlap, so a slow earlier request may still deliver
    /// the accepted reply.
    /// </summary>
    IEnumerator SendDataInCoroutine(string CoroutineName, DataPack dataPack)
    {
        // 일단 Data를 추가하고 컨넥션이 종료되면 제거한다.
        senddataInfos.Add(new SendDataInfo(dataPack.Key, dataPack.iTime));
        // Short pause before the first attempt; the pair is registered before it, so the reply
        // handler can already match it.
        yield return new WaitForSeconds(0.5f);

        int Cnt = 0;
        while (Cnt < RetryCount)
        {
            // 주기적으로 Retry하다가 컨넥션이 종료되면(Loading창을 없애면) 통신을 종료한다.
            if (IsExistSendDataInfo(dataPack.Key, dataPack.iTime))
            {
                Cnt++;
                // Starting by name requires CoroutineName to match a one-argument coroutine method
                // of this class exactly.
                StartCoroutine(CoroutineName, dataPack);
                // From the second attempt onward, the attempt number is shown on the curtain label
                // and on the title screen's state label when present.
                if (Cnt > 1)
                {
                    if (Lbl_Message != null)
                    {
                        Lbl_Message.Text = string.Format(Localization.instance.Get("Reconnect"), Cnt.ToString());
                    }
                    Mng_Title mngTitle = FindObjectOfType(typeof(Mng_Title)) as Mng_Title;
                    if (mngTitle != null)
                    {
                        mngTitle.Lbl_State.Text =
                            string.Format(Localization.instance.Get("Reconnect"), Cnt.ToString());
                    }
                }
            }
            else
            {
                break;
            }
            yield return new WaitForSeconds(RetryTime);
        }

        //연결 오류 메세지박스.
        if (Cnt >= RetryCount && IsExistSendDataInfo(dataPack.Key, dataPack.iTime) && Mng_MessageBox.instance != null)
        {
            // Reached when every attempt ran and none was accepted; pressing OK quits the
            // application.
            Mng_MessageBox.instance.CreateMessageBox_OK(
                Localization.instance.Get("Error_Reconnect") + "\n" + CoroutineName,
                gameObject,
                "ApplicationQuit");
        }
    }

    /// <summary>
    /// Linear scan that requires both the Key and the iTime to match.
    /// </summary>
    public bool IsExistSendDataInfo(string Key, string iTime)
    {
        bool IsExist = false;
        for(int i = 0; i < senddataInfos.Count; i++)
        {
            if ((senddataInfos[i].Key == Key) && 
                (senddataInfos[i].iTime == iTime))
            {
                IsExist = true;
                break;
            }
        }

        return IsExist;
    }

    /// <summary>
    /// Drops matching entries, which is how a reply handler stops further retries for its request.
    /// </summary>
    public void RemoveSendDataInfo(string Key, string iTime)
    {
        for (int i = 0; i < senddataInfos.Count; i++)
        {
            if ((senddataInfos[i].Key == Key) &&
                (senddataInfos[i].iTime == iTime))
            {
                senddataInfos.RemoveAt(i);
            }
        }
    }
	
	/// <summary>
	/// Call this before the request method: the reply handlers read Target and TargetFunctionName
	/// later, and the DataPack is built from their values.
	/// </summary>
	public void SetCallback(GameObject TargetGameObject, string FunctionName) {
		Target = TargetGameObject;
		TargetFunctionName = FunctionName;
	}
	
	/// <summary>
	/// SendMessage with default options expects a receiving method on the target. Target and
	/// TargetFunctionName are cleared even when the target is null.
	/// </summary>
	void Callback(GameObject target, string functionName) {
		if(target != null) {
			target.SendMessage(functionName);
		}
		Target = null;
		TargetFunctionName = string.Empty;
	}
	
	void Callback(GameObject target, string functionName, int Value) {
		if(target != null) {
			target.SendMessage(functionName, Value);
		}
		Target = null;
		TargetFunctionName = string.Empty;
	}
	
	void Callback(GameObject target, string functionName, string Value) {
		if(target != null) {
			target.SendMessage(functionName, Value);
		}
		Target = null;
		TargetFunctionName = string.Empty;
	}
	
	/// <summary>
	/// Returns the reply's "msg" value, or "Error" when the text does not decode to a JSON object.
	/// </summary>
	string JSONParserMSG(string json) {
		string msg = "Error";
		Hashtable ht = (Hashtable)JSON.JsonDecode(json);
		if(ht != null) {
			msg = ht["msg"].ToString();
		}
		return msg;
	}
	
	/// <summary>
	/// A reply that is not a JSON object shows the error-and-quit box and fails. A version field
	/// from the server is compared with GetVersion: an older client gets the update box, a newer
	/// one gets the maintenance box, and an unparsable version fails silently. For example, client
	/// "1.2" against server 1.3 fails with the update prompt.
	/// </summary>
	bool CheckData(string json) {
		bool IsSuccess = true;
		Hashtable ht = JSON.JsonDecode(json) as Hashtable;
		if(ht != null) {
			float serverVersion = -1f;
			switch(AManager.instance.gamePlatform) {
			case GamePlatform.OpenStore: case GamePlatform.GoogleStore: case GamePlatform.OneStore:
				if(ht["ver"] != null) {
					serverVersion = (float)Convert.ToDouble(ht["ver"].ToString());
				}
				break;
			case GamePlatform.IOSAppStore:
				if(ht["verIOS"] != null) {
					serverVersion = (float)Convert.ToDouble(ht["verIOS"].ToString());
				}
				break;
			}

			if(serverVersion >= 0f) {
				try {
					float curVersion = (float)Convert.ToDouble(GetVersion());
					if(curVersion < serverVersion) {
						Mng_MessageBox.instance.CreateMessageBox_OK(
							Localization.instance.Get("NeedToUpdate"),
							gameObject,
							"GoToDownloadPage"
						);
						IsSuccess = false;
					}else if(curVersion > serverVersion) {
						Mng_MessageBox.instance.CreateMessageBox_OK(
							Localization.instance.Get("FixServer"),
							gameObject,
							"ApplicationQuit"
						);
						IsSuccess = false;
					}
				}catch {
					IsSuccess = false;
				}
			}
			
			// Any "fix" value other than "0" means maintenance: the box shows sevmsg when present,
			// otherwise the localized text, and OK quits.
			if(ht["fix"] != null) {
				if(!string.Equals(ht["fix"].ToString(), "0")) {
					string fixServerMessage = null;
					if(ht["sevmsg"] != null) {
						fixServerMessage = ht["sevmsg"].ToString();
					}
					if(fixServerMessage != null) {
						Mng_MessageBox.instance.CreateMessageBox_OK(fixServerMessage, gameObject, "ApplicationQuit");
					}else {
						Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("FixServer"), gameObject, "ApplicationQuit");
					}
					IsSuccess = false;
				}
			}
			
			// A "msg" value other than "success" fails without showing a box; a missing "msg" does
			// not fail by itself.
			if(ht["msg"] != null) {
				if(!string.Equals(ht["msg"].ToString(), "success")) {
					IsSuccess = false;
				}
			}
		}else {
			if(Mng_MessageBox.instance != null) {
				Mng_MessageBox.instance.CreateMessageBox_ErrorWithQuit();
			}
			IsSuccess = false;
		}
		return IsSuccess;
	}
	
	/// <summary>
	/// Only the first of nested calls activates the curtain and sets the label. Example: two
	/// blocking requests make the count 2, and the curtain stays until both call HideBlock.
	/// </summary>
	public void ShowBlock() {
		if(BlockCount <= 0) {
			BlackCurtain.gameObject.SetActive(true);
			if(Lbl_Message != null) {
				Lbl_Message.Text = Localization.instance.Get("ConnectWithServer");
			}
		}
		BlockCount++;
	}
	
	/// <summary>
	/// Clamps the count at zero, so an extra HideBlock cannot leave it negative and make the next
	/// ShowBlock fail to show the curtain.
	/// </summary>
	public void HideBlock() {
		BlockCount--;
		if(BlockCount <= 0) {
			BlockCount = 0;
			BlackCurtain.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Opens the store page from Manager_PlugIn and then quits; used as the callback of the
	/// update-required box.
	/// </summary>
	void GoToDownloadPage() {
		Application.OpenURL(Manager_PlugIn.GetAppDownloadURL());
		ApplicationQuit();
	}
	
	void ApplicationQuit() {
		Application.Quit();
	}
	
	/// <summary>
	/// Creates or overwrites the file and writes the string followed by a newline.
	/// </summary>
	public void writeStringToFile(string str, string fileName){
		string path = pathForDocumentsFile(fileName);
		FileStream file = new FileStream(path, FileMode.Create, FileAccess.Write);
		StreamWriter sw = new StreamWriter(file);
		sw.WriteLine(str);
		sw.Close();
		file.Close();
	}
	
	/// <summary>
	/// Builds "&lt;base&gt;/Assets/Resources/TextAsset/&lt;name&gt;.txt". Example: on other
	/// platforms a dataPath of "/proj/Assets" becomes "/proj/Assets/Resources/TextAsset/name.txt".
	/// On iPhone the last 5 characters of dataPath are removed before taking the parent, and a
	/// "Documents" folder is added.
	/// </summary>
	public string pathForDocumentsFile( string filename ){
		string folder = "/Assets/Resources/TextAsset/";
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			string path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
			path = path.Substring(0, path.LastIndexOf('/')) + folder;
			return Path.Combine(Path.Combine(path, "Documents"), filename + ".txt");
		} else if (Application.platform == RuntimePlatform.Android) {
			string path = Application.persistentDataPath;
			path = path.Substring(0, path.LastIndexOf( '/' ) ) + folder;
			return Path.Combine (path, filename + ".txt");
		} else {
			string path = Application.dataPath;
			path = path.Substring(0, path.LastIndexOf( '/' ) ) + folder;
			return Path.Combine (path, filename + ".txt");
		}
	}
}
