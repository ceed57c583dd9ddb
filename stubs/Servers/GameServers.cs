// Stand-in for the game's servers: the game server (a_index.jsp), the offer-wall points server (appdriver) and the account service, on 127.0.0.1.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Procurios.Public;

public class Coupon
{
	public int Item;
	public string Quantity;
	public bool Used;
}

public class Wallet
{
	public int Gold;
	public int Cash;
}

public class Score
{
	public int Type;
	public int Period;
	public string Did;
	public int Value;
}

public class Account
{
	public string UserID;
	public string Email;
	public string Password;
}

public partial class GameServers
{
	// settings the replies announce
	public string Version = "1.0";
	public int ClientVersion = 7;
	public bool Fix;
	public string FixMessage;
	public string Notice = string.Empty;
	public string SeasonName = string.Empty;
	public int RenewCnt = 1;
	public int GoldRate = 100;
	public float Discount;
	public int EventType;
	public float EventLevel;
	public DateTime? EventFinishTime;
	public string EventImage = "none";
	public string EventLink = "none";
	public string PresentCode;
	public int PresentType;
	public int PresentCount;
	public string PresentSender = "none";
	public string PresentMessage = "none";
	DateTime? serverTime;
	public DateTime ServerTime { get { return serverTime ?? DateTime.Now; } set { serverTime = value; } }
	public System.Random Random = new System.Random();
	public TextWriter Log;

	// what the servers hold
	public Dictionary<string, Hashtable> Users = new Dictionary<string, Hashtable>();
	public Dictionary<string, string> Saves = new Dictionary<string, string>();
	public Dictionary<string, Wallet> Wallets = new Dictionary<string, Wallet>();
	public List<Score> Scores = new List<Score>();
	public Dictionary<string, Coupon> Coupons = new Dictionary<string, Coupon>();
	public Dictionary<string, int> Points = new Dictionary<string, int>();
	public Dictionary<string, Account> Accounts = new Dictionary<string, Account>();
	public Dictionary<string, string> LastCheckDay = new Dictionary<string, string>();
	public Dictionary<string, int> DAU = new Dictionary<string, int>();
	public Dictionary<string, string> RIDs = new Dictionary<string, string>();
	public List<Hashtable> Receipts = new List<Hashtable>();
	public List<Hashtable> Pushes = new List<Hashtable>();

	HttpListener listener;
	public int Port;
	public string BaseURL;
	public string GameURL { get { return BaseURL + "a_index.jsp"; } }
	public string PointURL { get { return BaseURL + "appdriver/checkPointReceive"; } }
	public string AccountURL { get { return BaseURL; } }

	public string Start(int port)
	{
		if(port == 0) {
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
		}
		Port = port;
		BaseURL = "http://127.0.0.1:" + port + "/";
		listener = new HttpListener();
		listener.Prefixes.Add(BaseURL);
		listener.Start();
		new Thread(Listen) { IsBackground = true }.Start();
		return BaseURL;
	}

	public void Stop()
	{
		if(listener == null) return;
		listener.Close();
		listener = null;
	}

	void Listen()
	{
		HttpListener l = listener;
		while(l.IsListening) {
			HttpListenerContext context;
			try {
				context = l.GetContext();
			}catch {
				return;
			}
			ThreadPool.QueueUserWorkItem(delegate { Handle(context); });
		}
	}

	void Handle(HttpListenerContext context)
	{
		Hashtable form = new Hashtable();
		foreach(string name in context.Request.QueryString.AllKeys) {
			if(name != null) form[name] = context.Request.QueryString[name];
		}
		string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
		foreach(string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries)) {
			int equal = pair.IndexOf('=');
			if(equal > 0) form[WebUtility.UrlDecode(pair.Substring(0, equal))] = WebUtility.UrlDecode(pair.Substring(equal + 1));
		}
		string path = context.Request.Url.AbsolutePath;
		string reply = null;
		lock(this) {
			if(path.EndsWith("/a_index.jsp")) reply = GameServer(form);
			else if(path.EndsWith("/appdriver/checkPointReceive")) reply = PointServer(form);
			else if(form["action"] != null) reply = AccountService(form);
		}
		if(Log != null) Log.WriteLine(context.Request.RawUrl + " " + (form["action"] ?? form["key"] ?? string.Empty) + " -> " + (reply ?? "404"));
		if(reply == null) context.Response.StatusCode = 404;
		byte[] bytes = Encoding.UTF8.GetBytes(reply ?? "not found");
		context.Response.ContentType = "application/json; charset=utf-8";
		context.Response.OutputStream.Write(bytes, 0, bytes.Length);
		context.Response.Close();
	}

	static string Get(Hashtable table, string name)
	{
		return table[name] == null ? string.Empty : table[name].ToString();
	}

	static int GetInt(Hashtable table, string name)
	{
		int value;
		int.TryParse(Get(table, name), out value);
		return value;
	}

	// offer-wall points: the points held for the user, handed over once
	string PointServer(Hashtable form)
	{
		string user = Get(form, "UserID");
		int points;
		Points.TryGetValue(user, out points);
		Points.Remove(user);
		Hashtable reply = new Hashtable();
		reply["Point"] = points;
		return JSON.JsonEncode(reply);
	}

	// account service: {"result":1|0,"code":n,"error":"text"}, read by position (JSONObject.list)
	string AccountService(Hashtable form)
	{
		string userid = Get(form, "userid");
		string email = Get(form, "email");
		Account account;
		Accounts.TryGetValue(userid, out account);
		int code = 0;
		string error = string.Empty;
		switch(Get(form, "action")) {
		case "register":
			if(userid.Length == 0 || email.Length == 0 || Get(form, "password").Length == 0) { code = 101; error = "Enter an ID, an e-mail and a password."; }
			else if(Get(form, "password") != Get(form, "repassword")) { code = 103; error = "The passwords do not match."; }
			else if(account != null) { code = 102; error = "This ID is already in use."; }
			else if(FindByEmail(email) != null) { code = 104; error = "This e-mail is already in use."; }
			else Accounts[userid] = new Account { UserID = userid, Email = email, Password = Get(form, "password") };
			break;
		case "login":
			if(account == null) { code = 201; error = "There is no such ID."; }
			else if(account.Password != Get(form, "password")) { code = 202; error = "The password is wrong."; }
			break;
		case "changepassword":
			if(account == null || account.Password != Get(form, "oldpassword")) { code = 301; error = "The ID or the password is wrong."; }
			else if(Get(form, "newpassword1").Length == 0 || Get(form, "newpassword1") != Get(form, "newpassword2")) { code = 302; error = "The new passwords do not match."; }
			else account.Password = Get(form, "newpassword1");
			break;
		case "resetpassword":
			account = FindByEmail(email);
			if(account == null) { code = 401; error = "There is no account with this e-mail."; }
			else account.Password = Random.Next(10000000, 100000000).ToString();
			break;
		default:
			code = 901; error = "Unknown action.";
			break;
		}
		return "{\"result\":" + (code == 0 ? 1 : 0) + ",\"code\":" + code + ",\"error\":" + JSON.JsonEncode(error) + "}";
	}

	Account FindByEmail(string email)
	{
		foreach(Account account in Accounts.Values) {
			if(string.Equals(account.Email, email, StringComparison.OrdinalIgnoreCase)) return account;
		}
		return null;
	}

	public static void Main(string[] args)
	{
		GameServers servers = new GameServers();
		int port = 18080;
		for(int i = 0; i < args.Length; i++) {
			string next = i + 1 < args.Length ? args[i + 1] : string.Empty;
			switch(args[i]) {
			case "--port": port = int.Parse(next); i++; break;
			case "--version": servers.Version = next; i++; break;
			case "--fix":
				servers.Fix = true;
				if(next.Length > 0 && !next.StartsWith("--")) { servers.FixMessage = next; i++; }
				break;
			case "--notice": servers.Notice = next; i++; break;
			case "--image": servers.EventImage = next; i++; break;
			case "--link": servers.EventLink = next; i++; break;
			case "--client-version": servers.ClientVersion = int.Parse(next); i++; break;
			case "--event":
				string[] evnt = next.Split(':');
				servers.EventType = int.Parse(evnt[0]);
				servers.EventLevel = float.Parse(evnt[1], CultureInfo.InvariantCulture);
				servers.EventFinishTime = servers.ServerTime.AddHours(double.Parse(evnt[2], CultureInfo.InvariantCulture));
				i++;
				break;
			case "--present":
				string[] present = next.Split(':');
				servers.PresentCode = present[0];
				servers.PresentType = int.Parse(present[1]);
				servers.PresentCount = int.Parse(present[2]);
				i++;
				break;
			case "--score":
				string[] score = next.Split(':');
				int type = int.Parse(score[1]);
				servers.Scores.Add(new Score { Did = score[0], Type = type, Value = int.Parse(score[2]), Period = servers.Period(type, servers.WeekCount) - (score.Length > 3 ? int.Parse(score[3]) : 0) });
				i++;
				break;
			case "--coupon":
				string[] coupon = next.Split(':');
				servers.Coupons[coupon[0]] = new Coupon { Item = int.Parse(coupon[1]), Quantity = coupon[2] };
				i++;
				break;
			case "--points":
				string[] points = next.Split(':');
				servers.Points[points[0]] = int.Parse(points[1]);
				i++;
				break;
			default:
				Console.Error.WriteLine("usage: Servers [--port n] [--version v] [--fix [MESSAGE]] [--notice TEXT] [--image URL --link URL] [--event TYPE:LEVEL:HOURS] [--client-version n] [--present CODE:TYPE:COUNT] [--coupon CODE:cp_item:quantity]... [--points ADID:n]... [--score ID:TYPE:VALUE[:PERIODS_AGO]]...");
				return;
			}
		}
		servers.Log = Console.Out;
		Console.WriteLine("servers stand-in on " + servers.Start(port) + " (game: a_index.jsp, points: appdriver/checkPointReceive, accounts: ?action=)");
		Thread.Sleep(Timeout.Infinite);
	}
}
