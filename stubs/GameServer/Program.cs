// Stands in for the game's web server (price, newest version, global scores, ranks) and for Twitter's status
// update. Every URL the scripts call reaches it directly or as a proxy (http_proxy=http://127.0.0.1:PORT); it keeps
// in memory what it is sent, computes each answer from that and prints each request to stdout.
// Usage: GameServer [PORT] [--urls URL] [--price GAME=PRICE]... [--version GAME=VERSION]...
using System.Globalization;
using System.Security;
using System.Text;

int port = 5080;
foreach (var a in args) if (int.TryParse(a, out var p)) port = p;
await GameServer.Build(port, args).RunAsync();

public static class GameServer
{
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
	static readonly string[] Tanks = { "Striker", "Scorpion", "Leopard", "X10 Assault" };
	// The fields MenuGUI.saveScore and reSaveScores both post (reSaveScores adds platform).
	static readonly string[] Fields = { "userid", "levelid", "arena", "tankid", "gametime", "flags", "name", "modeid", "lives",
		"difficulty", "score", "shootAcc", "kTanks", "kTowers", "kMines", "kLasers", "shots", "hits", "os" };

	static string F(HttpRequest r, string k) =>
		r.HasFormContentType && r.Form.ContainsKey(k) ? r.Form[k].ToString() : r.Query.ContainsKey(k) ? r.Query[k].ToString() : null;

	static int N(Dictionary<string, string> rec, string k) => (int)double.Parse(rec[k], NumberStyles.Float, Inv);

	public static WebApplication Build(int port, params string[] args)
	{
		var prices = new Dictionary<string, string> { ["6"] = "14.95" };
		var versions = new Dictionary<string, string> { ["6"] = "1.1.0" };
		string urls = $"http://127.0.0.1:{port}";
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] == "--urls") urls = args[++i];
			else if (args[i] == "--price" || args[i] == "--version")
			{
				var kv = args[i + 1].Split('=', 2);
				(args[i++] == "--price" ? prices : versions)[kv[0]] = kv[1];
			}
		}
		var recs = new List<Dictionary<string, string>>();
		var tweets = new List<string>();

		var b = WebApplication.CreateSlimBuilder();
		b.Logging.SetMinimumLevel(LogLevel.Warning);
		b.WebHost.UseUrls(urls);
		var app = b.Build();

		app.Use(async (c, next) =>
		{
			var r = c.Request;
			var form = r.HasFormContentType ? string.Join("&", (await r.ReadFormAsync()).Select(f => f.Key + "=" + f.Value)) : "";
			Console.WriteLine($"{r.Method} {r.Host}{r.Path}{r.QueryString} {form}".TrimEnd());
			await next();
		});

		app.Map("/getprice.asp", (HttpRequest r) => prices.GetValueOrDefault(F(r, "gameid") ?? "", "N/A"));
		app.Map("/checkversion.asp", (HttpRequest r) => versions.GetValueOrDefault(F(r, "game") ?? "", "N/A"));
		app.Map("/tankz/isinternet.htm", () => "yes");

		app.Map("/tankz/post_score_desktop_10.asp", (HttpRequest r) =>
		{
			var missing = Fields.Where(k => F(r, k) == null).ToList();
			if (missing.Count > 0) return "missing fields: " + string.Join(",", missing);
			var bad = Fields.Where(k => k != "userid" && k != "name" && k != "os" && !double.TryParse(F(r, k), NumberStyles.Float, Inv, out _)).ToList();
			if (bad.Count > 0) return "bad fields: " + string.Join(",", bad);
			var rec = Fields.Append("platform").Where(k => F(r, k) != null).ToDictionary(k => k, k => F(r, k));
			lock (recs) recs.Add(rec);
			return "ok";
		});

		app.Map("/tankz/get_score_desktop_10.asp", (HttpRequest r) =>
		{
			int Q(string k) => int.TryParse(r.Query[k], out var v) ? v : 0;
			int num = Q("num"), mode = Q("modeid"), diff = Q("diff"), level = Q("level"), arena = Q("arena");
			string user = r.Query.ContainsKey("userid") ? r.Query["userid"].ToString() : null;
			int Val(Dictionary<string, string> x) => N(x, mode == 0 ? "gametime" : "score");
			List<Dictionary<string, string>> ladder;
			// A time counts when the game was won (lives left); The Bunker (level 3) is one ladder whatever the arena.
			lock (recs) ladder = recs.Where(x => N(x, "modeid") == mode && N(x, "difficulty") == diff && N(x, "levelid") == level
				&& (level == 3 || N(x, "arena") == arena) && (mode == 0 ? N(x, "gametime") > 0 && N(x, "lives") > 0 : N(x, "score") > 0)).ToList();
			ladder = (mode == 0 ? ladder.OrderBy(Val) : ladder.OrderByDescending(Val)).ToList();
			int Rank(Dictionary<string, string> x) => 1 + ladder.Count(y => mode == 0 ? Val(y) < Val(x) : Val(y) > Val(x));
			var list = user == null ? ladder : ladder.Where(x => x["userid"] == user).ToList();
			var page = list.Skip(num).Take(15).ToList();
			var lines = page.Select(x =>
			{
				int t = N(x, "tankid");
				string name = x["name"].Replace('|', ' ').Replace('@', ' ');
				return string.Format(Inv, "{0,3} {1,-16} {2,-11} {3,8}", Rank(x), name, t >= 0 && t < Tanks.Length ? Tanks[t] : t.ToString(),
					mode == 0 ? Val(x) + "s" : Val(x).ToString());
			});
			var best = user == null ? null : list.FirstOrDefault();
			string total = page.Count == 0 ? "No scores" : $"Scores {num + 1}-{num + page.Count} of {list.Count}";
			return Uri.EscapeDataString($"{string.Join("\n", lines)}|{total}|{(best == null ? 0 : Val(best))}|{(best == null ? 0 : Rank(best))}@{num + page.Count}@{list.Count}");
		});

		app.Map("/tankz/get_ranks_desktop_10.asp", (HttpRequest r) =>
		{
			string user = F(r, "userid") ?? "";
			Dictionary<string, List<Dictionary<string, string>>> players;
			lock (recs) players = recs.GroupBy(x => x["userid"]).ToDictionary(g => g.Key, g => g.ToList());
			players.TryAdd(user, new List<Dictionary<string, string>>());
			int Sum(string who, string k) => players[who].Sum(x => N(x, k));
			int Rank(string k) => 1 + players.Keys.Count(p => Sum(p, k) > Sum(user, k));
			var mine = players[user];
			int shots = Sum(user, "shots"), hits = Sum(user, "hits"), games = mine.Count, total = Sum(user, "score");
			var v = new List<object>();
			foreach (var k in new[] { "kTanks", "kTowers", "kLasers", "kMines", "flags" }) { v.Add(Sum(user, k)); v.Add(Rank(k)); }
			v.AddRange(new object[] { shots, hits, (shots > 0 ? 100.0 * hits / shots : 0).ToString("0.#", Inv), games, total,
				games > 0 ? mine.Max(x => N(x, "score")) : 0, games > 0 ? total / games : 0, Rank("score"), players.Count });
			return string.Join("|", v);
		});

		app.Map("/tankz/clear_desktop_scores_10.asp", (HttpRequest r) =>
		{
			string user = F(r, "userid");
			lock (recs) recs.RemoveAll(x => user != null && x["userid"] == user);
			return "ok";
		});

		app.MapPost("/statuses/update.xml", (HttpRequest r) =>
		{
			// Any Basic header whose user name is not empty is accepted here whatever the
			// password, unlike Twitter, which checks the credentials. A missing or undecodable
			// header gets the 401 "Could not authenticate you." document instead.
			string auth = r.Headers.Authorization.ToString(), name = null;
			if (auth.StartsWith("Basic "))
			{
				try
				{
					var np = Encoding.UTF8.GetString(Convert.FromBase64String(auth.Substring(6))).Split(':', 2);
					if (np.Length == 2 && np[0] != "") name = np[0];
				}
				catch (FormatException) { }
			}
			const string head = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n";
			if (name == null)
				return Results.Text(head + "<hash>\n  <request>/statuses/update.xml</request>\n  <error>Could not authenticate you.</error>\n</hash>\n", "application/xml", null, 401);
			string text = F(r, "status") ?? "";
			int id;
			lock (tweets) { tweets.Add(text); id = tweets.Count; }
			Console.WriteLine($"status by {name}: {text}");
			return Results.Text(head + $"<status>\n  <created_at>{DateTime.UtcNow.ToString("ddd MMM dd HH:mm:ss +0000 yyyy", Inv)}</created_at>\n  <id>{id}</id>\n"
				+ $"  <text>{SecurityElement.Escape(text)}</text>\n  <user>\n    <screen_name>{SecurityElement.Escape(name)}</screen_name>\n  </user>\n</status>\n", "application/xml");
		});

		return app;
	}
}
