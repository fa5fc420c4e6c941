// Stand-in for the game's battle server: pairs the two players of a match, deals their decks,
// relays their battle packets, runs the turn timer and answers the results.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using MiniJSON;
using WebSocketSharp;
using WebSocketSharp.Server;
using static GameServer.LobbyService;

namespace GameServer
{
	public class Room
	{
		static readonly Dictionary<int, Room> rooms = new Dictionary<int, Room>();
		static int nextRsn = 1;
		public const int TurnLimit = 90;

		public int rsn, mode, first, turn, time;
		public Account[] acc = new Account[2];
		public BattleService[] ses = new BattleService[2];
		public Dictionary<string, object>[] login = new Dictionary<string, object>[2];
		public bool[] df = new bool[2], ended = new bool[2];
		public List<object>[] scrd = new List<object>[2];
		Timer timer;

		public static Room Create(Account a, Account b, int mode)
		{
			var r = new Room { rsn = nextRsn++, mode = mode, acc = new[] { a, b } };
			rooms[r.rsn] = r;
			a.room = b.room = r;
			return r;
		}

		public static Room Get(int rsn) => rooms.TryGetValue(rsn, out var r) ? r : null;

		public void Send(int i, string s) => ses[i]?.Push(s);
		public void Both(string s) { Send(0, s); Send(1, s); }

		public void Start()
		{
			int seed = Store.Rnd.Next(1, 99999999);
			first = Store.Rnd.Next(2);
			var sides = new Dictionary<string, object>[2];
			for (int i = 0; i < 2; i++)
			{
				var a = acc[i];
				var p = login[i];
				int csn = Math.Max(0, Math.Min(3, I(p, "csn")));
				var deck = a.decks[csn].FirstOrDefault(d => d.no == I(p, "di", -1));
				var cards = Store.Seqs(deck != null && Store.Seqs(deck.card).Count == 30 ? deck.card : Store.StarterDecks[csn]).OrderBy(_ => Store.Rnd.Next()).ToList();
				sides[i] = O("usn", a.usn, "nn", a.nick, "csn", csn, "si", I(p, "si", csn), "lv", a.charLevel[csn], "level", a.level,
					"Class", a.userClass, "deck", cards.Select(c => (object)c).ToList());
			}
			for (int i = 0; i < 2; i++)
				Send(i, Msg("login_game", 0, O("rsn", rsn, "mode", mode, "seed", seed, "turn", first == i, "my", sides[i], "op", sides[1 - i])));
		}

		public void StartTimer()
		{
			time = 0;
			if (timer == null) timer = new Timer(_ => { lock (Store.Lock) Tick(); }, null, 1000, 1000);
		}

		void Tick()
		{
			if (timer == null) return;
			time++;
			if (time <= TurnLimit) Both(Json.Serialize(O("cmd", "system", "subcmd", "tick", "param", O("t", time, "l", TurnLimit))));
			if (time == TurnLimit) Send(turn, Json.Serialize(O("cmd", "system", "subcmd", "timeOver", "param", O())));
			if (time >= TurnLimit + 3) EndTurn();
		}

		public void EndTurn()
		{
			turn = 1 - turn;
			time = 0;
			Both(Json.Serialize(O("cmd", "battle", "subcmd", "et", "param", O())));
		}

		public void Close()
		{
			timer?.Dispose();
			timer = null;
			rooms.Remove(rsn);
			foreach (var a in acc) if (a.room == this) a.room = null;
		}
	}

	public class BattleService : WebSocketBehavior
	{
		Room room;
		int me;

		public void Push(string s) { if (State == WebSocketState.Open) Send(s); }

		protected override void OnMessage(MessageEventArgs e)
		{
			var msg = Json.Deserialize(e.Data) as Dictionary<string, object>;
			if (msg == null) return;
			var p = msg.TryGetValue("param", out object po) && po is Dictionary<string, object> pd ? pd : O();
			string cmd = S(msg, "cmd"), sub = S(msg, "subcmd");
			lock (Store.Lock)
			{
				if (cmd != "ping") Console.WriteLine("battle " + (room != null ? room.rsn + "/" + me : "-") + " " + cmd + " " + sub);
				try { Handle(cmd, sub, p, e.Data); }
				catch (Exception ex) { Console.WriteLine(ex); }
			}
		}

		void Handle(string cmd, string sub, Dictionary<string, object> p, string raw)
		{
			if (cmd == "ping") { Push(Json.Serialize(O("cmd", "pong", "sub", ""))); return; }
			if (cmd == "login_game")
			{
				var r = Room.Get(I(p, "rsn"));
				int i = r == null ? -1 : Array.FindIndex(r.acc, a => a.usn == I(p, "usn"));
				if (i < 0) return;
				room = r;
				me = i;
				r.ses[i] = this;
				r.login[i] = p;
				if (r.login[1 - i] != null) r.Start();
				return;
			}
			if (room == null) return;
			int op = 1 - me;
			switch (cmd)
			{
				case "df":
					room.df[me] = true;
					if (room.df[op])
					{
						room.Both(Msg("df", 0, O()));
						room.turn = room.first;
						room.StartTimer();
					}
					break;
				case "emo": room.Send(op, raw); break;
				case "eg":
					if (room.ended[me]) break;
					room.ended[me] = true;
					Push(Msg("gr", 0, Results.Apply(room.acc[me], p, room.mode)));
					if (Results.Bool(p, "giveUp") && !room.ended[op]) room.Send(op, Msg("oag", 0, O()));
					if (room.ended[op]) room.Close();
					break;
				case "battle":
					switch (sub)
					{
						case "scrd":
							room.scrd[me] = p.TryGetValue("sci", out object l) && l is List<object> lo ? lo : new List<object>();
							if (room.scrd[op] != null)
								for (int i = 0; i < 2; i++)
									room.Send(i, Json.Serialize(O("cmd", "battle", "subcmd", "scrd", "param", O("md", room.scrd[i], "od", room.scrd[1 - i]))));
							break;
						case "et": if (room.turn == me) room.EndTurn(); break;
						case "startTimer": room.time = 0; break;
						case "status": break;
						default: room.Send(op, raw); break;
					}
					break;
			}
		}

		protected override void OnClose(CloseEventArgs e)
		{
			lock (Store.Lock)
			{
				if (room == null || room.ses[me] != this) return;
				room.ses[me] = null;
				if (!room.ended[me])
				{
					room.ended[me] = true;
					if (!room.ended[1 - me]) room.Send(1 - me, Msg("oag", 0, O()));
				}
				if (room.ses[1 - me] == null || room.ended[1 - me]) room.Close();
			}
		}
	}

	public static class Results
	{
		public static bool Bool(Dictionary<string, object> p, string k) => p.TryGetValue(k, out object v) && v != null && (v is bool b ? b : v.ToString() == "1" || v.ToString().ToLowerInvariant() == "true");

		public static Dictionary<string, object> Apply(Account a, Dictionary<string, object> p, int mode)
		{
			bool iw = Bool(p, "iw");
			int csn = I(p, "csn", -1);
			int add = (iw ? 20 : 10) / (mode == 1 ? 2 : 1);
			if (csn >= 0 && csn < 4)
			{
				if (iw) a.wins[csn]++; else a.losses[csn]++;
				a.charExp[csn] += add;
				while (a.charLevel[csn] < 20 && a.charExp[csn] >= a.charLevel[csn] * 2 + 4) a.charExp[csn] -= a.charLevel[csn]++ * 2 + 4;
				if (a.charLevel[csn] == 20) a.charExp[csn] = 44;
			}
			if (p.TryGetValue("mission", out object ml) && ml is List<object> list)
				foreach (var o in list.OfType<Dictionary<string, object>>())
				{
					var m = a.missions.FirstOrDefault(x => x.no == I(o, "m_no", -1) && x.state == 0);
					if (m == null) continue;
					m.prog = Math.Max(m.prog, I(o, "prog"));
					if (m.prog >= Store.Need(m.no)) { m.state = 1; Store.Reward(a, m.no); }
				}
			a.exp += add;
			while (a.exp >= a.level * 100) { a.exp -= a.level * 100; a.level++; }
			int grade = a.Grade;
			if (mode == 3)
			{
				a.gradePoint = Math.Max(0, a.gradePoint + (iw ? 1 : -1));
				a.weekPoint = Math.Max(0, a.weekPoint + (iw ? 1 : -1));
			}
			return O("iw", iw, "exp", a.exp, "level", a.level, "addExp", add, "grade", a.Grade, "gradePoint", a.gradePoint,
				"igp", a.Grade > grade, "cardidx", 0, "mission", MissionList(a, false));
		}
	}
}
