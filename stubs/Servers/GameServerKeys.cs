// Stand-in for the game's servers: the game server's a_index.jsp, one answer per request `key`, computed from what it holds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Procurios.Public;

public partial class GameServers
{
	static readonly DateTime FirstWeek = new DateTime(2014, 1, 6);
	static readonly string[] Private = { "key", "itime", "mail", "birth", "gold", "cash" };

	public int WeekCount { get { return (int)Math.Floor((ServerTime.Date - FirstWeek).TotalDays / 7); } }

	// the weekly board (Current), the monthly one (Leader), the others for all time
	int Period(int type, int week)
	{
		if(type == 0) return week;
		if(type == 1) return ServerTime.Year * 12 + ServerTime.Month;
		return 0;
	}

	string GameServer(Hashtable form)
	{
		// every request comes packed in `pak` but checkReceipt, which comes as plain fields
		Hashtable p = form["pak"] != null ? Mng_Encryption.Instance.GetDecodeParams(form["pak"].ToString()) : form;
		if(p == null || (p == form && Get(p, "key") != "checkReceipt")) return JSON.JsonEncode(Reply("error"));
		string key = Get(p, "key");
		form["key"] = key;	// for the log
		string did = Get(p, "did");
		Hashtable r = Reply("success");
		switch(key) {
		case "check":
			string day = ServerTime.ToString("yyyyMMdd");
			string lastDay;
			LastCheckDay.TryGetValue(did, out lastDay);
			LastCheckDay[did] = day;
			if(SeasonName.Length > 0) r["SeasonName"] = SeasonName;
			r["RenewCnt"] = RenewCnt;
			r["goldrate"] = GoldRate;
			r["discount"] = Discount;
			r["evntype"] = EventType;
			r["evnlevel"] = EventLevel;
			r["cur"] = ServerTime.ToString("yyyyMMddHHmmss");
			r["evntime"] = (EventFinishTime ?? ServerTime).ToString("yyyyMMddHHmmss");
			r["img"] = EventImage;
			r["link"] = EventLink;
			if(!string.IsNullOrEmpty(PresentCode)) {
				r["present_type"] = PresentType.ToString();
				r["present_count"] = PresentCount.ToString();
				r["present_code"] = PresentCode;
				r["present_sender"] = PresentSender;
				r["present_msg"] = PresentMessage;
			}
			r["newUser"] = Users.ContainsKey(did) ? 0 : 1;
			r["dayFirst"] = lastDay == day ? 0 : 1;
			r["clientVersion"] = ClientVersion;
			if(!Fix) r["sevmsg"] = Notice;
			break;
		case "daycount":
			string today = ServerTime.ToString("yyyyMMdd");
			int count;
			DAU.TryGetValue(today, out count);
			DAU[today] = count + 1;
			if(did != "none") Wallets[did] = new Wallet { Gold = GetInt(p, "gold"), Cash = GetInt(p, "mineral") };
			r["WeekCount"] = WeekCount;
			Board(r, 0, WeekCount - 1, did);
			break;
		case "addRID":
			RIDs[Get(p, "rid")] = Get(p, "os");
			break;
		case "join":
		case "renew":
			Hashtable user;
			if(!Users.TryGetValue(did, out user)) Users[did] = user = new Hashtable();
			foreach(DictionaryEntry entry in p) {
				if((string)entry.Key != "key" && (string)entry.Key != "itime") user[entry.Key] = entry.Value;
			}
			if(key == "renew") Wallets[did] = new Wallet { Gold = GetInt(p, "gold"), Cash = GetInt(p, "cash") };
			break;
		case "checkReceipt":
			r["valid"] = "fake";
			break;
		case "receipt":
			Receipts.Add(p);
			break;
		case "match":
			List<Hashtable> league = Users.Values.Where(u => u["userNick"] != null && Get(u, "did") != did && Get(u, "league_level") == Get(p, "league_level")).ToList();
			if(league.Count > 0) {
				Copy(Profile(league[Random.Next(league.Count)]), r);
				r["type"] = "user";
			}else {
				Copy(Profile(Users.ContainsKey(did) ? Users[did] : p), r);
				r["league_level"] = Get(p, "league_level");
				r["tier_level"] = Get(p, "tier_level");
				r["type"] = "bot";
			}
			break;
		case "f_info":
			string fid = Get(p, "fid");
			Hashtable friend = Users.Values.FirstOrDefault(u => (did != "none" && (Get(u, "did") == did || Get(u, "fb_cd") == did)) || (fid != "none" && Get(u, "fb_cd") == fid));
			if(friend != null) Copy(Profile(friend), r);
			r["result"] = friend != null ? "success" : "fail";
			break;
		case "coupon":
			Coupon coupon;
			Coupons.TryGetValue(Get(p, "cp_cd"), out coupon);
			r["result"] = coupon == null ? "not" : coupon.Used ? "used" : "success";
			if(coupon != null && !coupon.Used) {
				coupon.Used = true;
				r["cp_item"] = coupon.Item.ToString();
				r["cp_quantity"] = coupon.Quantity;
			}
			break;
		case "saveData":
			Saves[did] = Get(p, "data");
			break;
		case "loadData":
			string save;
			r["result"] = Saves.TryGetValue(did, out save) ? save : "none";
			break;
		case "reportWallet":
			Wallets[did] = new Wallet { Gold = GetInt(p, "gold"), Cash = GetInt(p, "cash") };
			break;
		case "postScore":
			int type = GetInt(p, "type");
			int period = Period(type, WeekCount);
			Score score = Scores.FirstOrDefault(s => s.Type == type && s.Period == period && s.Did == did);
			if(score == null) Scores.Add(score = new Score { Type = type, Period = period, Did = did });
			score.Value = Math.Max(score.Value, GetInt(p, "score"));
			break;
		case "loadLeaderboard":
			Board(r, GetInt(p, "type"), WeekCount, did);
			break;
		case "cleanLeaderBoard":
			int clean = GetInt(p, "type");
			Scores.RemoveAll(s => s.Type == clean && s.Period == Period(clean, WeekCount));
			break;
		case "getRandomUser":
			ArrayList list = new ArrayList();
			foreach(Hashtable u in Users.Values.Where(u => u["userNick"] != null).OrderBy(u => Random.Next()).Take(GetInt(p, "count"))) {
				list.Add(Profile(u));
			}
			r["result"] = list;
			break;
		case "sendGCM":
		case "sendGCM2":
			Hashtable push = new Hashtable();
			push["key"] = key;
			push["title"] = WebUtility.UrlDecode(Get(p, "title"));
			push["sub"] = WebUtility.UrlDecode(Get(p, "sub"));
			push["tic"] = WebUtility.UrlDecode(Get(p, "tic"));
			Pushes.Add(push);
			r["sent"] = RIDs.Count;
			break;
		default:
			r = Reply("unknown key");
			break;
		}
		return JSON.JsonEncode(r);
	}

	// every reply carries what CheckData reads: msg, the server version, the fix flag (and its message)
	Hashtable Reply(string msg)
	{
		Hashtable r = new Hashtable();
		r["msg"] = msg;
		r["ver"] = Version;
		r["verIOS"] = Version;
		r["fix"] = Fix ? "1" : "0";
		if(Fix && !string.IsNullOrEmpty(FixMessage)) r["sevmsg"] = FixMessage;
		return r;
	}

	static void Copy(Hashtable from, Hashtable to)
	{
		foreach(DictionaryEntry entry in from) to[entry.Key] = entry.Value;
	}

	// a player as GameData.GetPlayerData and the leaderboards read it
	static Hashtable Profile(Hashtable user)
	{
		Hashtable profile = new Hashtable();
		foreach(DictionaryEntry entry in user) {
			if(Array.IndexOf(Private, entry.Key) < 0) profile[entry.Key] = entry.Value;
		}
		if(profile["did"] == null) profile["did"] = "none";
		if(profile["userNick"] == null) profile["userNick"] = profile["name"] ?? "none";
		if(profile["userUrl"] == null) profile["userUrl"] = "none";
		if(profile["fb_cd"] == null) profile["fb_cd"] = "none";
		return profile;
	}

	void Board(Hashtable r, int type, int week, string did)
	{
		int period = Period(type, week);
		List<Score> board = Scores.Where(s => s.Type == type && s.Period == period).OrderByDescending(s => s.Value).ToList();
		int mine = board.FindIndex(s => s.Did == did);
		r["Total"] = board.Count;
		r["MyRank"] = mine + 1;
		r["MyScore"] = mine >= 0 ? board[mine].Value : 0;
		ArrayList rows = new ArrayList();
		foreach(Score score in board.Take(100)) {
			Hashtable user;
			Users.TryGetValue(score.Did, out user);
			Hashtable profile = Profile(user ?? new Hashtable { { "did", score.Did } });
			Hashtable row = new Hashtable();
			foreach(string name in new string[] { "did", "userNick", "userUrl", "fb_cd", "trainertype" }) row[name] = profile[name] ?? "0";
			row["bestscore"] = score.Value;
			rows.Add(row);
		}
		r["RankLists"] = rows;
	}
}
