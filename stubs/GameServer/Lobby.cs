// Stand-in for the game's lobby server: answers each lobby command from the account state in Store.
using System;
using System.Collections.Generic;
using System.Linq;
using MiniJSON;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace GameServer
{
	public class LobbyService : WebSocketBehavior
	{
		static readonly List<KeyValuePair<LobbyService, int>> waiting = new List<KeyValuePair<LobbyService, int>>();
		static readonly Dictionary<int, int> invites = new Dictionary<int, int>();
		static readonly Dictionary<int, FriendRoom> friendRooms = new Dictionary<int, FriendRoom>();
		static int nextChannel = 1000;

		class FriendRoom { public Account a, b; public bool readyA, readyB; public int channel; }

		Account acc;

		public void Push(string s) { if (State == WebSocketState.Open) Send(s); }

		public static Dictionary<string, object> O(params object[] kv)
		{
			var d = new Dictionary<string, object>();
			for (int i = 0; i < kv.Length; i += 2) d[(string)kv[i]] = kv[i + 1];
			return d;
		}

		public static string Msg(string cmd, int rs, Dictionary<string, object> param) =>
			Json.Serialize(O("cmd", cmd, "rs", rs, "param", param ?? O()));

		public static int I(Dictionary<string, object> p, string k, int def = 0)
		{
			if (!p.TryGetValue(k, out object v) || v == null) return def;
			return int.TryParse(Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture).Split('.')[0], out int r) ? r : def;
		}

		public static string S(Dictionary<string, object> p, string k) => p.TryGetValue(k, out object v) && v != null ? v.ToString() : "";

		protected override void OnMessage(MessageEventArgs e)
		{
			var msg = Json.Deserialize(e.Data) as Dictionary<string, object>;
			if (msg == null) return;
			string cmd = S(msg, "cmd");
			var p = msg.TryGetValue("param", out object po) && po is Dictionary<string, object> pd ? pd : O();
			string reply;
			lock (Store.Lock)
			{
				if (acc == null && cmd != "rut" && cmd != "rp" && cmd != "login" && cmd != "ping") return;
				if (acc != null) Store.RefreshDaily(acc);
				if (cmd != "ping") Console.WriteLine("lobby " + (acc != null ? acc.usn.ToString() : "-") + " " + cmd);
				try { reply = Handle(cmd, p); }
				catch (Exception ex) { Console.WriteLine(ex); reply = Msg(cmd, 1, O()); }
			}
			if (reply != null) Push(reply);
		}

		protected override void OnClose(CloseEventArgs e)
		{
			lock (Store.Lock)
			{
				waiting.RemoveAll(w => w.Key == this);
				if (acc == null || acc.lobby != this) return;
				acc.lobby = null;
				foreach (var k in invites.Where(i => i.Key == acc.usn || i.Value == acc.usn).Select(i => i.Key).ToList()) invites.Remove(k);
				FriendReady(3);
			}
		}

		string Handle(string cmd, Dictionary<string, object> p)
		{
			switch (cmd)
			{
				case "ping": return Json.Serialize(O("cmd", "pong", "sub", S(p, "sub")));
				case "rut": return UniqueToken(p);
				case "rp": return Register(p);
				case "login": return Login(p);
				case "dml": return Msg(cmd, 0, O("mission", MissionList(acc, true)));
				case "dma":
					{
						var m = acc.missions.FirstOrDefault(x => x.no == I(p, "m_no", -1) && x.state == 0);
						if (m != null) m.state = 2;
						return Msg(cmd, m != null ? 0 : 1, O("m_no", I(p, "m_no")));
					}
				case "npc": return Msg(cmd, 0, O("cnt", acc.mail.Count));
				case "nrfc": return Msg(cmd, 0, O("cnt", acc.requestsFrom.Count));
				case "wallet":
					{
						long add = acc.dia - acc.diaSeen;
						return Msg(cmd, 0, O("addDia", add, "wallet", Wallet(acc)));
					}
				case "post": return Msg(cmd, 0, O("posts", acc.mail.Select(m => (object)O("seq", m.seq, "nn", m.from, "title", m.title, "msg", m.msg, "cnt", m.cnt, "iname", m.iname, "isn", m.isn)).ToList()));
				case "r_post": return ReceivePost(I(p, "seq"));
				case "tr": return Ranking(p);
				case "cdg":
					{
						if (acc.giftDay == Store.Today) return Msg(cmd, 0, O("attendance", 0));
						int[] values = { 1, 2, 3, 5, 15, 30 };
						int[] weights = { 40, 25, 15, 10, 7, 3 };
						int r = Store.Rnd.Next(100), i = 0;
						while (r >= weights[i]) r -= weights[i++];
						acc.giftDay = Store.Today;
						acc.dia += values[i];
						acc.diaSeen += values[i];
						return Msg(cmd, 0, O("attendance", values[i]));
					}
				case "cc":
					{
						string code = S(p, "code").ToUpperInvariant();
						if (Store.ExpiredCoupons.Contains(code)) return Msg(cmd, 2, O());
						if (!Store.Coupons.TryGetValue(code, out int[] c)) return Msg(cmd, 3, O());
						if (!acc.coupons.Add(code)) return Msg(cmd, 4, O());
						Store.AddMail(acc, "GM", "Coupon", code, c[0] == 3 ? "Dia" : "Gold", c[0], c[1]);
						return Msg(cmd, 0, O("code", code));
					}
				case "tp":
					if (p.ContainsKey("on")) acc.push = I(p, "on") != 0 || S(p, "on") == "True";
					return Msg(cmd, 0, O("on", acc.push));
				case "ts":
					acc.tutorial = Math.Max(acc.tutorial, I(p, "st", acc.tutorial));
					return Msg(cmd, 0, O("st", acc.tutorial));
				case "sd": return SaveDeck(p);
				case "decc": return Disassemble(Store.Seqs(S(p, "csl")));
				case "manc": return Manufacture(I(p, "cs"));
				case "shop":
					return Msg(cmd, 0, O("items", Store.Shop.Select(it => (object)O("ssn", it.ssn, "tab", it.tab, "name", it.name, "price", it.price, "packs", it.packs, "payType", it.payType)).ToList()));
				case "bi": return BuyItem(I(p, "ssn"));
				case "pl":
					acc.payload = Guid.NewGuid().ToString("N");
					acc.payAmount = I(p, "amount");
					return Msg(cmd, 0, O("payload", acc.payload));
				case "bc":
					if (acc.payload == null || S(p, "payload") != acc.payload || S(p, "receipt") == "") return Msg(cmd, 1, O());
					acc.dia += acc.payAmount;
					acc.payload = null;
					return Msg(cmd, 0, O("wallet", Wallet(acc)));
				case "cmfl": return Msg(cmd, 0, O("fr", acc.friends.Select(Store.Find).Where(f => f != null).Select(f => (object)FriendRow(acc, f)).ToList()));
				case "rfl":
					return Msg(cmd, 0, O("fr", Store.Accounts.Values.Where(f => f != acc && !acc.friends.Contains(f.usn) && !f.requestsFrom.ContainsKey(acc.usn))
						.OrderByDescending(f => f.lobby != null).ThenBy(_ => Store.Rnd.Next()).Take(10).Select(f => (object)FriendRow(acc, f)).ToList()));
				case "rec_cfl":
					{
						var list = I(p, "type") == 0
							? acc.requestsFrom.Select(r => new { f = Store.Find(r.Key), t = r.Value })
							: Store.Accounts.Values.Where(f => f.requestsFrom.ContainsKey(acc.usn)).Select(f => new { f, t = f.requestsFrom[acc.usn] });
						return Msg(cmd, 0, O("fr", list.Where(x => x.f != null).Select(x =>
						{
							var row = FriendRow(acc, x.f);
							row["expire"] = Math.Max(0, (int)(x.t.AddDays(1) - DateTime.Now).TotalSeconds);
							return (object)row;
						}).ToList()));
					}
				case "find_f":
					{
						string nn = S(p, "nn").Trim();
						return Msg(cmd, 0, O("fr", Store.Accounts.Values.Where(f => nn.Length > 0 && f.nick.IndexOf(nn, StringComparison.OrdinalIgnoreCase) >= 0)
							.Take(10).Select(f => (object)FriendRow(acc, f)).ToList()));
					}
				case "req_f":
					{
						var t = Store.Find(I(p, "t_usn"));
						if (t == null || t == acc || acc.friends.Contains(t.usn)) return Msg(cmd, 2, O());
						if (t.requestsFrom.ContainsKey(acc.usn)) return Msg(cmd, 3, O());
						if (acc.friends.Count >= Store.MaxFriends || t.friends.Count >= Store.MaxFriends) return Msg(cmd, 2, O());
						t.requestsFrom[acc.usn] = DateTime.Now;
						t.lobby?.Push(Msg("nrfc", 0, O("cnt", t.requestsFrom.Count)));
						return Msg(cmd, 0, O("t_usn", t.usn));
					}
				case "acc_f":
					{
						var t = Store.Find(I(p, "t_usn"));
						if (t == null || !acc.requestsFrom.ContainsKey(t.usn)) return Msg(cmd, 1, O());
						if (acc.friends.Count >= Store.MaxFriends || t.friends.Count >= Store.MaxFriends) return Msg(cmd, 3, O());
						acc.requestsFrom.Remove(t.usn);
						acc.friends.Add(t.usn);
						t.friends.Add(acc.usn);
						t.requestsFrom.Remove(acc.usn);
						return Msg(cmd, 0, O("t_usn", t.usn));
					}
				case "rej_f": return Msg(cmd, acc.requestsFrom.Remove(I(p, "t_usn")) ? 0 : 1, O());
				case "rej_fa":
					{
						var l = p.TryGetValue("t_usns", out object o) && o is List<object> lo ? lo.Select(x => Convert.ToInt32(x)).ToList() : acc.requestsFrom.Keys.ToList();
						foreach (int u in l) acc.requestsFrom.Remove(u);
						return Msg(cmd, 0, O("cnt", l.Count));
					}
				case "del_f":
					{
						var t = Store.Find(I(p, "usn"));
						if (t == null || !acc.friends.Remove(t.usn)) return Msg(cmd, 1, O());
						t.friends.Remove(acc.usn);
						return Msg(cmd, 0, O("usn", t.usn));
					}
				case "f_gift":
					{
						var t = Store.Find(I(p, "f_usn"));
						if (t == null || !acc.friends.Contains(t.usn) || !acc.giftedToday.Add(t.usn)) return Msg(cmd, 1, O());
						Store.AddMail(t, acc.nick, "Gift", "A gift from " + acc.nick, "Gold", 4, 100);
						t.lobby?.Push(Msg("npc", 0, O("cnt", t.mail.Count)));
						return Msg(cmd, 0, O("f_usn", t.usn));
					}
				case "req_fm":
					{
						var t = Store.Find(I(p, "f_usn"));
						if (t == null || t.lobby == null || t.room != null || invites.ContainsKey(t.usn) || friendRooms.ContainsKey(t.usn)) return Msg(cmd, 2, O());
						invites[t.usn] = acc.usn;
						t.lobby.Push(Msg("rec_fm", 0, O("f_usn", acc.usn, "Class", acc.userClass, "nn", acc.nick)));
						return Msg(cmd, 0, O("f_usn", t.usn));
					}
				case "req_fms":
					{
						int si = I(p, "si");
						if (!invites.TryGetValue(acc.usn, out int from) || from != I(p, "usn")) return Msg(cmd, 1, O("si", si));
						invites.Remove(acc.usn);
						var inviter = Store.Find(from);
						int fcc = 0;
						if (si == 0 && inviter != null)
						{
							var fr = new FriendRoom { a = inviter, b = acc, channel = fcc = nextChannel++ };
							friendRooms[inviter.usn] = friendRooms[acc.usn] = fr;
						}
						inviter?.lobby?.Push(Msg("rec_fms", 0, O("si", si, "fcc", fcc)));
						return Msg(cmd, 0, O("si", si, "fcc", fcc));
					}
				case "req_fmc":
					{
						int to = I(p, "usn");
						if (!invites.TryGetValue(to, out int from) || from != acc.usn) return Msg(cmd, 1, O());
						invites.Remove(to);
						Store.Find(to)?.lobby?.Push(Msg("rec_fmc", 0, O("f_usn", acc.usn)));
						return Msg(cmd, 0, O("usn", to));
					}
				case "req_fmr": return FriendReady(I(p, "si"));
				case "pb":
					{
						int bt = I(p, "bt");
						waiting.RemoveAll(w => w.Key == this || w.Key.acc == acc);
						int idx = waiting.FindIndex(w => w.Value == bt && w.Key.acc != null && w.Key.acc.room == null);
						if (idx < 0) { waiting.Add(new KeyValuePair<LobbyService, int>(this, bt)); return null; }
						var other = waiting[idx].Key;
						waiting.RemoveAt(idx);
						StartBattle(other.acc, acc, bt, "pb");
						return null;
					}
				case "cpb":
					return Msg(cmd, waiting.RemoveAll(w => w.Key == this) > 0 ? 0 : 1, O("bt", I(p, "bt")));
				case "gr": return Msg(cmd, 0, Results.Apply(acc, p, 1));
				case "VideoAd":
					{
						if (acc.adDay != Store.Today) { acc.adDay = Store.Today; acc.adViews = 0; }
						if (I(p, "state") == 1 && acc.adViews < Store.AdsPerDay)
						{
							acc.adViews++;
							Store.AddMail(acc, "GM", "Video reward", "Thanks for watching", "Dia", 3, 1);
							return Msg(cmd, 0, O("ADstate", 2));
						}
						return Msg(cmd, 0, O("ADstate", acc.adViews < Store.AdsPerDay ? 0 : 1));
					}
				case "clientLog": return null;
			}
			return null;
		}

		string UniqueToken(Dictionary<string, object> p)
		{
			string an = S(p, "an");
			var a = Store.ByToken(S(p, "ut")) ?? (an.Length > 0 ? Store.Accounts.Values.FirstOrDefault(x => x.an == an) : null);
			if (a == null) { pendingAn = an; return Msg("rut", 3, O()); }
			return Msg("rut", 0, O("ut", a.token));
		}

		string pendingAn;

		string Register(Dictionary<string, object> p)
		{
			string nn = S(p, "nn").Trim();
			if (nn.Length < 2 || nn.Length > 10 || nn.IndexOfAny(new[] { ';', ',' }) >= 0) return Msg("rp", 2, O());
			if (Store.Accounts.Values.Any(x => x.nick == nn)) return Msg("rp", 5, O());
			string an = S(p, "an").Length > 0 ? S(p, "an") : pendingAn;
			if (!string.IsNullOrEmpty(an) && Store.Accounts.Values.Any(x => x.an == an)) return Msg("rp", 3, O());
			var a = Store.Create(nn, an);
			return Msg("rp", 0, O("ut", a.token, "usn", a.usn));
		}

		string Login(Dictionary<string, object> p)
		{
			var a = Store.ByToken(S(p, "ut"));
			if (a == null) return Msg("login", 4, O());
			if (I(p, "cv", Program.Minor) < Program.Minor) return Msg("login", 7, O());
			if (a.lobby != null && a.lobby.State != WebSocketState.Open) a.lobby = null;
			if (a.lobby != null && a.lobby != this)
			{
				if (p.ContainsKey("fc")) return Msg("login", 5, O());
				var old = a.lobby;
				old.acc = null;
				old.Push(Msg("disconnect", -1, O()));
			}
			acc = a;
			a.lobby = this;
			if (a.room != null && a.room.ses.All(x => x == null)) a.room.Close();
			if (p.ContainsKey("pu")) a.pic = S(p, "pu");
			Store.RefreshDaily(a);
			string season = DateTime.Now.ToString("yyyyMM");
			Dictionary<string, object> seasonEnd = null;
			if (a.season != season)
			{
				if (a.season != "" && a.gradePoint > 0)
				{
					int medals = a.Grade + 1;
					seasonEnd = O("season", a.season, "grade", a.Grade, "gradePoint", a.gradePoint, "reward", O("isn", 12, "medal", medals));
					Store.AddMail(a, "GM", "Season reward", "Season " + a.season, "Medal", 12, medals);
					a.gradePoint = 0;
				}
				a.season = season;
			}
			var login = O(
				"user", User(a),
				"character", Characters(a),
				"card", CardJson(a),
				"wallet", Wallet(a),
				"decomposition", Enumerable.Range(0, Store.DecompositionByGrade.Length).Select(g => (object)O("grade", g, "decomposition", Store.DecompositionByGrade[g], "manufacture", Store.ManufactureByGrade[g])).ToList(),
				"userGrade", O("grade", a.Grade, "gradePoint", a.gradePoint, "usn", a.usn, "level", a.level),
				"attendance", a.giftDay == Store.Today);
			if (seasonEnd != null) login["gradeBattle"] = seasonEnd;
			return Msg("login", 0, login);
		}

		public static Dictionary<string, object> User(Account a) => O(
			"usn", a.usn, "nn", a.nick, "level", a.level, "exp", a.exp, "tutorial", a.tutorial, "an", int.TryParse(a.an, out int an) ? an : 0, "Class", a.userClass,
			"rank", Rank(a, false), "medal", a.medal, "grade", a.Grade, "gradePoint", a.gradePoint, "pu", a.pic);

		public static List<object> Characters(Account a) => Enumerable.Range(0, 4).Select(i => (object)O(
			"csn", i, "score", a.wins[i] * 3 + a.losses[i], "level", a.charLevel[i], "exp", a.charExp[i], "total_exp", a.charExp[i],
			"wp", a.wins[i], "lp", a.losses[i], "deck", a.decks[i].Select(d => (object)O("deckNo", d.no, "name", d.name, "card", d.card)).ToList())).ToList();

		public static Dictionary<string, object> CardJson(Account a) => O("defaultCard", Store.DefaultCards, "allCard", string.Join(",", a.cards));

		public static Dictionary<string, object> Wallet(Account a)
		{
			a.diaSeen = a.dia;
			return O("gold", a.gold, "dia", a.dia,
			"fire", a.spirit[0], "water", a.spirit[1], "earth", a.spirit[2], "wind", a.spirit[3], "light", a.spirit[4], "dark", a.spirit[5]);
		}

		public static int Rank(Account a, bool weekly) =>
			1 + Store.Accounts.Values.Count(x => (weekly ? x.weekPoint : x.gradePoint) > (weekly ? a.weekPoint : a.gradePoint));

		public static List<object> MissionList(Account a, bool dml) => a.missions.Select(m =>
		{
			var d = O("mNo", m.no, "m_no", m.no, "prog", m.seen || !dml ? m.prog : -1, "state", m.state);
			if (dml) m.seen = true;
			return (object)d;
		}).ToList();

		static int Conn(Account o) => o.room != null ? 2 : o.lobby != null ? 1 : 0;

		Dictionary<string, object> FriendRow(Account me, Account o) => O("usn", o.usn, "nn", o.nick, "pu", o.pic, "rank", o.wins.Sum(),
			"Class", o.userClass, "gift", me.friends.Contains(o.usn) && !me.giftedToday.Contains(o.usn) ? 1 : 0, "conn", Conn(o),
			"isFriend", me.friends.Contains(o.usn) ? 1 : 0, "level", o.level);

		string ReceivePost(int seq)
		{
			var m = acc.mail.FirstOrDefault(x => x.seq == seq);
			if (m == null) return Msg("r_post", 1, O("seq", seq));
			acc.mail.Remove(m);
			var r = O("seq", seq, "cnt", m.cnt, "iname", m.iname, "isn", m.isn);
			switch (m.isn)
			{
				case 1: case 13: r["cards"] = Give(Store.RandomCards(m.cnt)); break;
				case 2: r["cards"] = Give(Store.RandomCards(5 * m.cnt)); break;
				case 3: acc.dia += m.cnt; acc.diaSeen += m.cnt; break;
				case 4: acc.gold += m.cnt; break;
				case 5: acc.gold += 100 * m.cnt; r["cards"] = Give(Store.RandomCards(m.cnt)); break;
				case 12: acc.medal += m.cnt; acc.userClass = Math.Min(50, 1 + acc.medal / 10); r["Class"] = acc.userClass; break;
				default: if (m.isn >= 6 && m.isn <= 11) acc.spirit[m.isn - 6] += m.cnt; break;
			}
			return Msg("r_post", 0, r);
		}

		List<object> Give(List<int> cards)
		{
			acc.cards.AddRange(cards);
			return cards.Select(c => (object)c).ToList();
		}

		string Ranking(Dictionary<string, object> p)
		{
			bool weekly = I(p, "type", 1) == 1;
			int sr = Math.Max(1, I(p, "sr", 1)), er = Math.Max(sr, I(p, "er", sr + 9));
			var sorted = Store.Accounts.Values.OrderByDescending(x => weekly ? x.weekPoint : x.gradePoint).ThenBy(x => x.usn).ToList();
			var rows = sorted.Skip(sr - 1).Take(er - sr + 1).Select(x => (object)string.Join(";",
				Rank(x, weekly), x.nick, weekly ? x.weekPoint : x.gradePoint, x.level, x.userClass, x.pic, x.usn)).ToList();
			return Msg("tr", 0, O("user", Rank(acc, weekly), "userMedal", weekly ? acc.weekPoint : acc.gradePoint, "type", weekly ? 1 : 2, "rank", rows));
		}

		string SaveDeck(Dictionary<string, object> p)
		{
			int di = I(p, "di");
			var deck = acc.decks.SelectMany(l => l).FirstOrDefault(d => d.no == di);
			var seqs = Store.Seqs(S(p, "deck"));
			if (deck == null || seqs.Count > 30 || !Store.Owns(acc, seqs)) return Msg("sd", 1, O("di", di));
			deck.card = string.Join(",", seqs);
			if (S(p, "dn").Length > 0) deck.name = S(p, "dn");
			return Msg("sd", 0, O("di", di, "dn", deck.name, "deck", deck.card));
		}

		string Disassemble(List<int> seqs)
		{
			var left = new List<int>(acc.cards);
			foreach (int s in seqs) if (!left.Remove(s)) return Msg("decc", 1, O());
			acc.cards = left;
			foreach (int s in seqs)
			{
				int sp = Store.SpiritOf(s);
				if (sp >= 0) acc.spirit[sp] += Store.DecompositionByGrade[Math.Min(Store.GradeOf(s), 8)];
			}
			foreach (var d in acc.decks.SelectMany(l => l))
			{
				var ds = Store.Seqs(d.card);
				if (Store.Owns(acc, ds)) continue;
				var keep = new List<int>();
				foreach (int s in ds) { keep.Add(s); if (!Store.Owns(acc, keep)) keep.RemoveAt(keep.Count - 1); }
				d.card = string.Join(",", keep);
			}
			return Msg("decc", 0, O("card", CardJson(acc), "character", Characters(acc), "wallet", Wallet(acc)));
		}

		string Manufacture(int seq)
		{
			int sp = Store.SpiritOf(seq), cost = Store.ManufactureByGrade[Math.Min(Store.GradeOf(seq), 8)];
			if (!Store.Manufacturable(seq) || (sp >= 0 && acc.spirit[sp] < cost)) return Msg("manc", 1, O());
			if (sp >= 0) acc.spirit[sp] -= cost;
			acc.cards.Add(seq);
			return Msg("manc", 0, O("card", CardJson(acc), "wallet", Wallet(acc), "cs", seq));
		}

		string BuyItem(int ssn)
		{
			var it = Store.Shop.FirstOrDefault(x => x.ssn == ssn);
			if (it == null || it.payType == 3) return Msg("bi", 1, O("ssn", ssn));
			if ((it.payType == 1 ? acc.gold : acc.dia) < it.price) return Msg("bi", 2, O("ssn", ssn, "pt", it.payType));
			if (it.payType == 1) acc.gold -= it.price; else acc.dia -= it.price;
			var cards = Give(Store.RandomCards(5 * it.packs));
			return Msg("bi", 0, O("ssn", ssn, "pt", it.payType, "balance", it.payType == 1 ? acc.gold : acc.dia,
				"cards", cards, "card", CardJson(acc), "wallet", Wallet(acc)));
		}

		string FriendReady(int si)
		{
			if (!friendRooms.TryGetValue(acc.usn, out FriendRoom fr)) return Msg("req_fmr", 1, O("si", si));
			var other = fr.a == acc ? fr.b : fr.a;
			if (si == 3)
			{
				friendRooms.Remove(fr.a.usn);
				friendRooms.Remove(fr.b.usn);
				other.lobby?.Push(Msg("rec_fs", 0, O("si", 3)));
				return Msg("req_fmr", 0, O("si", 3));
			}
			bool ready = si == 1;
			if (fr.a == acc) fr.readyA = ready; else fr.readyB = ready;
			other.lobby?.Push(Msg("rec_fs", 0, O("si", ready ? 1 : 2)));
			if (!ready) return Msg("req_fmr", 1, O("si", si));
			if (fr.readyA && fr.readyB)
			{
				friendRooms.Remove(fr.a.usn);
				friendRooms.Remove(fr.b.usn);
				Push(Msg("req_fmr", 0, O("si", si)));
				StartBattle(fr.a, fr.b, 4, "fmb");
				return null;
			}
			return Msg("req_fmr", 0, O("si", si));
		}

		static void StartBattle(Account a, Account b, int mode, string cmd)
		{
			var room = Room.Create(a, b, mode);
			var param = O("rsn", room.rsn, "gs", Program.Host + ":" + Program.Port + "/battle", "bt", mode);
			a.lobby?.Push(Msg(cmd, 0, param));
			b.lobby?.Push(Msg(cmd, 0, param));
		}
	}
}
