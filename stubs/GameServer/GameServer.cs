// Stand-in for the game's PHP server (game-server.example/seriousGame/php: Serious_Login.php, AccountRegistration.php,
// Serious_saveCharProp.php, version.txt; scores.example/game/php/Read.php), answering in the comma/bar formats the client
// parses. Accounts and the leaderboard live in a JSON file; version.txt ("version|update url") sits beside it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

public class GameServer
{
	public class Account
	{
		public string login, password, eMail, language, allowInform, createDate, lastLogin, refCode, invCode;
		public string skin = "policeUniversal", bulletColor = "yellow", nickColor = "white", ads = "0";
		public int credit, randomGame, selfGame, totalTime, maxTime, totalKill, totalDeath, victory;
		public bool refRewarded;
		public List<string> bought = new List<string>();
	}
	public class Score
	{
		public string nick, deviceId;
		public int kills;
	}
	public class Store
	{
		public List<Account> accounts = new List<Account>();
		public List<Score> leaderboard = new List<Score>();
	}

	static readonly JsonSerializerOptions json = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };
	static readonly string[] colors = { "GreenNick", "RedNick", "CyanNick", "YellowNick", "GreenBullet", "RedBullet", "CyanBullet", "WhiteBullet" };
	public const int ColorPrice = 150;
	public const string DefaultVersion = "1.0|http://game-server.example/seriousGame/update.html";
	readonly HttpListener listener = new HttpListener();
	public readonly string DataPath, VersionPath;
	public Store Data;

	public static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 8085;
		string data = args.Length > 1 ? args[1] : Environment.GetEnvironmentVariable("GAME_SERVER_DATA") ?? "accounts.json";
		GameServer server = Start(port, data);
		Console.WriteLine("Game server on http://127.0.0.1:" + port + "/ data " + server.DataPath + ", version " + server.VersionPath);
		Thread.Sleep(Timeout.Infinite);
	}

	public GameServer(string dataPath)
	{
		DataPath = Path.GetFullPath(dataPath);
		VersionPath = Path.Combine(Path.GetDirectoryName(DataPath), "version.txt");
		if (!File.Exists(VersionPath)) File.WriteAllText(VersionPath, DefaultVersion);
		if (File.Exists(DataPath)) Data = JsonSerializer.Deserialize<Store>(File.ReadAllText(DataPath), json);
		else { Data = new Store(); Save(); }
	}

	public static GameServer Start(int port, string dataPath)
	{
		GameServer server = new GameServer(dataPath);
		server.listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		server.listener.Start();
		new Thread(server.Loop) { IsBackground = true }.Start();
		return server;
	}

	public void Stop()
	{
		listener.Close();
	}

	void Save()
	{
		File.WriteAllText(DataPath, JsonSerializer.Serialize(Data, json));
	}

	void Loop()
	{
		while (listener.IsListening)
		{
			HttpListenerContext c;
			try { c = listener.GetContext(); }
			catch (Exception) { return; }
			// A client gone, or the server stopped, mid-answer ends only that answer.
			try
			{
				string reply;
				try
				{
					Dictionary<string, string> f = ParseQuery(c.Request.Url.Query.TrimStart('?'));
					if (c.Request.HasEntityBody) foreach (var kv in ParseBody(c.Request)) f[kv.Key] = kv.Value;
					lock (this) reply = Handle(Path.GetFileName(c.Request.Url.AbsolutePath), f);
					c.Response.StatusCode = reply == null ? 404 : 200;
				}
				catch (Exception e) { reply = e.Message; c.Response.StatusCode = 500; }
				Console.WriteLine(c.Request.HttpMethod + " " + c.Request.Url.PathAndQuery + " -> " + reply);
				byte[] bytes = Encoding.UTF8.GetBytes(reply ?? "Not found");
				c.Response.ContentType = "text/plain; charset=utf-8";
				c.Response.OutputStream.Write(bytes, 0, bytes.Length);
				c.Response.Close();
			}
			catch (Exception) { }
		}
	}

	static Dictionary<string, string> ParseQuery(string s)
	{
		Dictionary<string, string> f = new Dictionary<string, string>();
		foreach (string pair in s.Split('&', StringSplitOptions.RemoveEmptyEntries))
		{
			int i = pair.IndexOf('=');
			if (i < 0) f[WebUtility.UrlDecode(pair)] = "";
			else f[WebUtility.UrlDecode(pair.Substring(0, i))] = WebUtility.UrlDecode(pair.Substring(i + 1));
		}
		return f;
	}

	static Dictionary<string, string> ParseBody(HttpListenerRequest r)
	{
		string body = new StreamReader(r.InputStream, Encoding.UTF8).ReadToEnd();
		string type = r.ContentType ?? "";
		if (!type.StartsWith("multipart/form-data")) return ParseQuery(body);
		Dictionary<string, string> f = new Dictionary<string, string>();
		string boundary = "--" + type.Substring(type.IndexOf("boundary=") + 9).Trim('"');
		foreach (string part in body.Split(boundary))
		{
			int n = part.IndexOf("name=\""), end = part.IndexOf("\r\n\r\n");
			if (n < 0 || end < 0) continue;
			string name = part.Substring(n + 6, part.IndexOf('"', n + 6) - n - 6);
			string value = part.Substring(end + 4);
			f[name] = value.EndsWith("\r\n") ? value.Substring(0, value.Length - 2) : value;
		}
		return f;
	}

	static string Get(Dictionary<string, string> f, string key)
	{
		return f.TryGetValue(key, out string v) ? v : "";
	}

	static string Now()
	{
		return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
	}

	public string Handle(string file, Dictionary<string, string> f)
	{
		switch (file)
		{
			case "version.txt": return File.ReadAllText(VersionPath).Trim();
			case "Serious_Login.php": return Login(Get(f, "login"), Get(f, "password"));
			case "AccountRegistration.php": return Register(f);
			case "Serious_saveCharProp.php": return SaveCharProp(f);
			case "Read.php": return "x" + string.Concat(Data.leaderboard.OrderByDescending(s => s.kills).Take(10).Select(s => "|" + s.nick + "|" + s.kills));
		}
		return null;
	}

	string Login(string login, string password)
	{
		Account a = Data.accounts.Find(x => x.login == login);
		if (a == null) return "x,Incorrect Login";
		if (a.password != password) return "x,Incorrect password";
		string last = a.lastLogin;
		a.lastLogin = Now();
		Save();
		List<string> r = new List<string> { "x", "connect", a.language, a.createDate, a.skin, a.bulletColor, a.allowInform, last, a.credit.ToString(), a.refCode, a.nickColor, a.invCode, a.ads,
			a.randomGame.ToString(), a.selfGame.ToString(), a.totalTime.ToString(), a.maxTime.ToString(), a.totalKill.ToString(), a.totalDeath.ToString(), a.victory.ToString() };
		foreach (string c in colors) r.Add(a.bought.Contains(c) ? "1" : "0");
		return string.Join(",", r);
	}

	string Register(Dictionary<string, string> f)
	{
		string login = Get(f, "login"), mail = Get(f, "eMail"), refCode = Get(f, "referalCode"), inviter = Get(f, "referalInviter");
		if (Data.accounts.Exists(a => a.login == login)) return "x,This login already register.";
		if (Data.accounts.Exists(a => a.eMail == mail)) return "x,This eMail already register.";
		if (inviter != "" && !Data.accounts.Exists(a => a.refCode == inviter)) return "x,This refCode wrong.";
		if (Data.accounts.Exists(a => a.refCode == refCode)) return "x,This invite code already register.";
		string now = Now();
		Data.accounts.Add(new Account { login = login, password = Get(f, "password"), eMail = mail, language = Get(f, "language"), allowInform = Get(f, "allowInform"),
			createDate = now, lastLogin = now, refCode = refCode, invCode = inviter });
		Save();
		return "x,Successful register.";
	}

	string SaveCharProp(Dictionary<string, string> f)
	{
		string method = Get(f, "method"), data = Get(f, "data");
		int.TryParse(data, out int n);
		if (method == "SetToLeaderboard")
		{
			string nick = Get(f, "login"), device = Get(f, "data2");
			Score s = Data.leaderboard.Find(x => x.nick == nick);
			if (s != null && s.deviceId != device) return "x,Incorrect device";
			if (s == null) Data.leaderboard.Add(s = new Score { nick = nick, deviceId = device });
			s.kills = Math.Max(s.kills, n);
			Save();
			return "x,ok";
		}
		Account a = Data.accounts.Find(x => x.login == Get(f, "login"));
		if (a == null) return "x,Incorrect Login";
		if (a.password != Get(f, "pass")) return "x,Incorrect password";
		switch (method)
		{
			case "SetRandomGame": a.randomGame++; break;
			case "SetSelfGame": a.selfGame++; break;
			case "SetTotalTime": a.totalTime += n; break;
			case "SetMaxTime": a.maxTime = Math.Max(a.maxTime, n); break;
			case "SetKill": a.totalKill += n; break;
			case "SetVictory": a.victory++; break;
			case "SetDeath": a.totalDeath++; break;
			case "MinusCredit":
				if (n < 0 || a.credit < n) return "x,Not enough credit";
				a.credit -= n;
				break;
			case "BuyColor":
				string item = data.StartsWith("Buy") ? data.Substring(3) : "";
				if (!colors.Contains(item)) return "x,Unknown item";
				if (a.bought.Contains(item)) return "x,Already bought";
				if (a.credit < ColorPrice) return "x,Not enough credit";
				a.credit -= ColorPrice;
				a.bought.Add(item);
				break;
			case "ReferralReward":
				if (a.refRewarded || a.invCode == "" || a.invCode != Get(f, "data2") || a.refCode != data) return "x,No referral reward";
				a.credit += 100;
				a.refRewarded = true;
				break;
			default: return "x,Unknown method";
		}
		Save();
		return "x,ok";
	}
}
