// Stand-in for the game's servers: accounts and the fixed server-side tables, kept in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace GameServer
{
	public class Deck { public int no; public string name; public string card; }

	public class Mail
	{
		public int seq, isn, cnt;
		public string from, title, msg, iname;
	}

	public class Mission { public int no, prog, state; public bool seen; }

	public class Account
	{
		public int usn, level = 1, exp, tutorial, medal, userClass = 1, gradePoint, weekPoint, weekNo, adViews;
		public string token, nick, pic = "", an = "", giftDay = "", adDay = "", season = "", missionDay = "", giftedDay = "";
		public bool push = true;
		public string payload;
		public int payAmount;
		public long gold = 1000, dia = 10, diaSeen = 10;
		public int[] spirit = new int[6];
		public int[] charExp = new int[4], charLevel = { 1, 1, 1, 1 }, wins = new int[4], losses = new int[4];
		public List<int> cards = new List<int>();
		public List<Deck>[] decks = new List<Deck>[4];
		public HashSet<int> friends = new HashSet<int>(), giftedToday = new HashSet<int>();
		public Dictionary<int, DateTime> requestsFrom = new Dictionary<int, DateTime>();
		public List<Mail> mail = new List<Mail>();
		public List<Mission> missions = new List<Mission>();
		public HashSet<string> coupons = new HashSet<string>();
		public LobbyService lobby;
		public Room room;

		public int Grade
		{
			get
			{
				int sum = 0;
				for (int g = 0; g < Store.GradePoints.Count; g++)
					if (gradePoint < (sum += Store.GradePoints[g])) return g;
				return Store.GradePoints.Count - 1;
			}
		}
	}

	public static class Store
	{
		public static readonly object Lock = new object();
		public static readonly Dictionary<int, Account> Accounts = new Dictionary<int, Account>();
		public static readonly Random Rnd = new Random();
		static int nextUsn = 1001, nextMail = 1, nextDeck = 1;

		public static readonly string[] StarterDecks =
		{
			"1,1,29,29,33,33,36,36,39,39,40,40,42,42,43,43,46,46,50,50,61,61,66,66,75,75,76,76,83,83",
			"8,8,29,29,33,33,36,36,39,39,40,40,42,42,43,43,46,46,50,50,61,61,66,66,86,86,87,87,92,92",
			"15,15,29,29,33,33,36,36,39,39,40,40,42,42,43,43,46,46,50,50,61,61,66,66,96,96,99,99,101,101",
			"22,22,29,29,33,33,36,36,39,39,40,40,42,42,43,43,46,46,50,50,61,61,66,66,107,107,109,109,111,111",
		};
		public static readonly int[] DecompositionByGrade = { 0, 5, 20, 100, 400, 400, 400, 400, 400 };
		public static readonly int[] ManufactureByGrade = { 0, 40, 100, 400, 1600, 1600, 1600, 1600, 1600 };
		public static readonly Dictionary<int, int[]> Missions = new Dictionary<int, int[]>();
		public static readonly List<int> GradePoints = new List<int>();
		public const int MaxFriends = 50, AdsPerDay = 3;
		public static readonly Dictionary<string, int[]> Coupons = new Dictionary<string, int[]>
		{
			{ "WELCOME", new[] { 4, 1000 } },
			{ "DIAMOND", new[] { 3, 50 } },
		};
		public static readonly HashSet<string> ExpiredCoupons = new HashSet<string> { "OPENBETA" };

		public class Item { public int ssn, tab, price, packs, payType; public string name; }
		public static readonly List<Item> Shop = new List<Item>
		{
			new Item { ssn = 1002, tab = 0, name = "Booster Pack", price = 100, packs = 1, payType = 1 },
			new Item { ssn = 1003, tab = 0, name = "Booster Pack x5", price = 450, packs = 5, payType = 1 },
			new Item { ssn = 1001, tab = 0, name = "Booster Pack", price = 10, packs = 1, payType = 2 },
			new Item { ssn = 1004, tab = 0, name = "Booster Pack x5", price = 45, packs = 5, payType = 2 },
			new Item { ssn = 2001, tab = 2, name = "Diamond 100", price = 10, packs = 100, payType = 3 },
		};

		public static readonly Dictionary<int, int[]> CardInfo = new Dictionary<int, int[]>();
		public static List<int> BoosterPool = new List<int>();
		public static string DefaultCards;

		public static string Today => DateTime.Now.ToString("yyyyMMdd");
		public static int Week => CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(DateTime.Now, CalendarWeekRule.FirstDay, DayOfWeek.Monday);

		public static void Init(string csvDir)
		{
			var counts = new Dictionary<int, int>();
			foreach (string d in StarterDecks)
				foreach (var g in d.Split(',').Select(int.Parse).GroupBy(x => x))
					counts[g.Key] = Math.Max(counts.TryGetValue(g.Key, out int c) ? c : 0, g.Count());
			DefaultCards = string.Join(",", counts.OrderBy(p => p.Key).SelectMany(p => Enumerable.Repeat(p.Key, p.Value)));
			if (csvDir != null) LoadTables(csvDir);
			if (GradePoints.Count == 0) GradePoints.AddRange(new[] { 3, 3, 4, 4, 5 });
			if (Missions.Count == 0)
				foreach (int n in new[] { 0, 1, 4, 11, 12, 13, 14, 16, 17, 18, 19, 24 }) Missions[n] = new[] { 3, 100, 0 };
			BoosterPool = CardInfo.Where(p => p.Value[0] > 0).Select(p => p.Key).ToList();
			if (BoosterPool.Count == 0) BoosterPool = counts.Keys.ToList();
		}

		static IEnumerable<string[]> Rows(string dir, string name)
		{
			string f = Path.Combine(dir, name + ".csv");
			return File.Exists(f) ? File.ReadAllLines(f).Select(l => l.Trim().Split(',')) : Enumerable.Empty<string[]>();
		}

		static void LoadTables(string dir)
		{
			foreach (string[] c in Rows(dir, "Card"))
				if (c.Length > 7 && int.TryParse(c[0], out int seq) && seq != 0 && !CardInfo.ContainsKey(seq))
					CardInfo[seq] = new[] { Enum(c[7], "starter,normal,rare,epic,legendary,ultra,infinite,bigbang,genesist"),
						Enum(c[6], "non_Attribute,fire,water,earth,wind,light,dark,holy,chaos"), c.Length > 9 && c[9].Trim() == "1" ? 1 : 0 };
			foreach (string[] c in Rows(dir, "Grade"))
				if (c.Length > 1 && int.TryParse(c[1], out int points)) GradePoints.Add(points);
			foreach (string[] c in Rows(dir, "Mission"))
				if (c.Length > 5 && int.TryParse(c[0], out int no) && int.TryParse(c[3], out int need))
					Missions[no] = new[] { need, int.TryParse(c[4], out int cnt) ? cnt : 0, int.TryParse(c[5], out int type) ? type : 0 };
		}

		public static void Reward(Account a, int mission)
		{
			int[] m = Missions.TryGetValue(mission, out var v) ? v : new[] { 3, 100, 0 };
			if (m[1] <= 0) return;
			if (m[2] == 3) AddMail(a, "GM", "Mission", "Mission reward", "Card", 1, m[1]);
			else if (m[2] == 4) AddMail(a, "GM", "Mission", "Mission reward", "Medal", 12, m[1]);
			else AddMail(a, "GM", "Mission", "Mission reward", "Gold", 4, m[1]);
		}

		public static int Need(int mission) => Missions.TryGetValue(mission, out var v) ? v[0] : 3;

		static int Enum(string v, string names)
		{
			v = v.Trim();
			if (int.TryParse(v, out int i)) return i;
			return Math.Max(0, Array.IndexOf(names.Split(','), v));
		}

		public static int GradeOf(int seq) => CardInfo.TryGetValue(seq, out var v) ? v[0] : 1;
		public static bool Manufacturable(int seq) => CardInfo.Count == 0 ? BoosterPool.Contains(seq) : CardInfo.TryGetValue(seq, out var v) && v[2] == 1;
		public static int SpiritOf(int seq) => CardInfo.TryGetValue(seq, out var v) && v[1] >= 1 && v[1] <= 6 ? v[1] - 1 : -1;

		public static Account Find(int usn) => Accounts.TryGetValue(usn, out var a) ? a : null;
		public static Account ByToken(string t) => string.IsNullOrEmpty(t) ? null : Accounts.Values.FirstOrDefault(a => a.token == t);

		public static Account Create(string nick, string an)
		{
			var a = new Account { usn = nextUsn++, token = Guid.NewGuid().ToString("N"), nick = nick, an = an ?? "" };
			for (int i = 0; i < 4; i++)
			{
				a.decks[i] = new List<Deck>
				{
					new Deck { no = nextDeck++, name = "Deck 1", card = StarterDecks[i] },
					new Deck { no = nextDeck++, name = "Deck 2", card = "" },
					new Deck { no = nextDeck++, name = "Deck 3", card = "" },
				};
			}
			AddMail(a, "GM", "Welcome", "Cards to start with", "Card", 13, 5);
			Accounts[a.usn] = a;
			return a;
		}

		public static Mail AddMail(Account a, string from, string title, string msg, string iname, int isn, int cnt)
		{
			var m = new Mail { seq = nextMail++, from = from, title = title, msg = msg, iname = iname, isn = isn, cnt = cnt };
			a.mail.Add(m);
			return m;
		}

		public static List<int> RandomCards(int n)
		{
			var l = new List<int>();
			for (int i = 0; i < n; i++) l.Add(BoosterPool[Rnd.Next(BoosterPool.Count)]);
			return l;
		}

		public static void RefreshDaily(Account a)
		{
			if (a.missionDay != Today)
			{
				a.missionDay = Today;
				a.missions.RemoveAll(m => m.state != 0);
				var free = Missions.Keys.Where(n => a.missions.All(m => m.no != n)).OrderBy(_ => Rnd.Next()).ToList();
				while (a.missions.Count < 3 && free.Count > 0)
				{
					a.missions.Add(new Mission { no = free[0] });
					free.RemoveAt(0);
				}
			}
			if (a.giftedDay != Today) { a.giftedDay = Today; a.giftedToday.Clear(); }
			if (a.weekNo != Week) { a.weekNo = Week; a.weekPoint = 0; }
		}

		public static bool Owns(Account a, IEnumerable<int> seqs)
		{
			var have = a.cards.Concat(DefaultCards.Split(',').Select(int.Parse)).GroupBy(x => x).ToDictionary(g => g.Key, g => g.Count());
			return seqs.GroupBy(x => x).All(g => have.TryGetValue(g.Key, out int c) && c >= g.Count());
		}

		public static List<int> Seqs(string s) =>
			(s ?? "").Split(',').Select(x => x.Trim()).Where(x => x.Length > 0).Select(int.Parse).ToList();
	}
}
