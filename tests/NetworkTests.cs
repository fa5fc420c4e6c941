using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Account = GameServer.Account;
using Store = GameServer.Store;
using MiniJSON;
using UnityEngine;
using WebSocketSharp;
using Xunit;
using static ServerFixture;

[Collection("engine")]
public class NetworkTests : IClassFixture<ServerFixture>
{
	static int players;

	static void Tap(GameObject go)
	{
		UICamera.Notify(go, "OnClick", null);
		Engine.Frame();
	}

	static void StartGame(bool forget)
	{
		PlayerDriver.Start(forget);
		Assert.True(Pump(() => GameObject.Find("Prologue/Button_Skip") != null), "no prologue");
		Tap(GameObject.Find("Prologue/Button_Skip"));
	}

	static void ClosePopups()
	{
		foreach (string popup in new[] { "PopUp_Social(Clone)", "PopUp_Post(Clone)", "PopUp_Ranking(Clone)", "Popup_DailyGift(Clone)", "Popup_Mission(Clone)", "Popup_Notice(Clone)" })
			if (GameObject.Find(popup) != null)
				UnityEngine.Object.Destroy(GameObject.Find(popup));
		Engine.Frame();
	}

	static Account LogInNewPlayer(params string[] refused)
	{
		StartGame(true);
		LoginManager login = LoginManager.GetInstance;
		Assert.True(Pump(() => login.profilePanel.activeSelf), "rut did not open the profile panel");
		GameObject register = login.profilePanel.transform.Find("Button_Register").gameObject;
		foreach (string bad in refused)
		{
			login.Label_NickName.value = bad;
			Tap(register);
			Assert.NotNull(UnityEngine.Object.FindObjectOfType<CustomDialog>());
			UnityEngine.Object.Destroy(UnityEngine.Object.FindObjectOfType<CustomDialog>().gameObject);
			Engine.Frame();
		}
		string nick = "Tester" + ++players;
		login.Label_NickName.value = nick;
		Tap(register);
		Assert.True(Pump(() => GameData.GetInstance.bLogin), "no login");
		lock (Store.Lock)
		{
			Assert.DoesNotContain(Store.Accounts.Values, a => refused.Contains(a.nick));
			return PlayerDriver.Account(nick);
		}
	}

	[Fact]
	public void New_player_gets_a_token_by_rut_and_rp_and_logs_in_with_it()
	{
		Account acc = LogInNewPlayer("x", "a b", "elevenchars");
		GameData data = GameData.GetInstance;
		Assert.Equal(acc.token, PlayerPrefs.GetString(data._tokenKey));
		Assert.True(NetworkManager.GetInstance.compo_Lobby.isConnected);
		User user = data.user;
		Assert.Equal(new object[] { acc.usn, acc.nick, acc.level, acc.tutorial, acc.userClass, acc.Grade },
			new object[] { user.usn, user.nickname, user.level, user.tutorial, user.userClass, user.grade });
		Wallet w = data.wallet;
		Assert.Equal(new long[] { acc.gold, acc.dia, acc.spirit[0], acc.spirit[5] }, new long[] { w._gold, w._dia, w._spiritFire, w._spiritDark });
		Assert.Equal(Store.DefaultCards, data.cards._defaultCard);
		Assert.Equal(4, data.characterList.Count);
		Assert.Equal(acc.decks[2][0].card, data.characterList[2].deckList[0].card);
		Assert.Equal(acc.decks[2][0].no, data.characterList[2].deckList[0].deckNo);
		Assert.True(Pump(() => MissionManager.GetInstance.MissionList.Count > 0));
		Assert.Equal(acc.missions.Select(m => m.no), MissionManager.GetInstance.MissionList.Select(m => m.MissionIdx));
	}

	[Fact]
	public void Chat_message_reaches_the_other_member_of_the_channel_only()
	{
		Engine.Reset();
		ChattingManager chat = new GameObject("ChattingManager").AddComponent<ChattingManager>();
		chat.StartChattingServer();
		chat.joinChat(new Dictionary<string, string> { { "nickname", "Alice" }, { "userno", "1" } });
		List<string> heard = new List<string>();
		using (WebSocket other = new WebSocket("ws://127.0.0.1:" + ServerFixture.Port + "/chat"))
		{
			other.OnMessage += (s, e) => { lock (heard) heard.Add(e.Data); };
			other.Connect();
			other.Send(GameServer.ChatService.Frame("join", new Dictionary<string, object> { { "channel", 1 }, { "nickname", "Bob" } }));
			Assert.True(Pump(() => { chat.SendPacket(ChattingManager.chatType.global, "hello"); lock (heard) return heard.Count > 0; }, 5f));
			Dictionary<string, object> got = Json.Deserialize((string)((List<object>)((Dictionary<string, object>)Json.Deserialize(heard[0]))["args"])[0]) as Dictionary<string, object>;
			Assert.Equal(new object[] { "hello", "Alice", "global" }, new[] { got["msg"], got["nickname"], got["type"] });

			other.Send(GameServer.ChatService.Frame("msg", new Dictionary<string, object> { { "type", "global" }, { "msg", "hi" }, { "nickname", "Bob" } }));
			Assert.True(Pump(() => chat.getRecviedData().Any(e => e.name == "msg" && ((string)e.args[0]).Contains("\"hi\""))));

			chat.ChangeChannel(7);
			chat.SendPacket(ChattingManager.chatType.global, "moved");
			Assert.True(Pump(() => chat.getRecviedData().Any(e => ((string)e.args[0]).Contains("moved"))));
			other.Send(GameServer.ChatService.Frame("msg", new Dictionary<string, object> { { "type", "global" }, { "msg", "gone" }, { "nickname", "Bob" } }));
			Assert.True(Pump(() => { lock (heard) return heard.Any(h => h.Contains("gone")); }));
			Assert.DoesNotContain(chat.getRecviedData(), e => ((string)e.args[0]).Contains("gone"));
		}
		chat.OnApplicationQuit();
	}

	public class Case
	{
		public string screen, cmd;
		public Func<Account, Account, object> param;
		public Action<LobbySceneManager> open;
		public Func<Account, bool> check;
		public Action<Account, Account> before;
		public Action<Account, Account> send;
		public float settle;
	}

	static Case C(string screen, string cmd, Func<Account, Account, object> param = null, Action<LobbySceneManager> open = null,
		Func<Account, bool> check = null, Action<Account, Account> before = null, Action<Account, Account> send = null, float settle = 0f)
	{
		return new Case { screen = screen, cmd = cmd, param = param ?? ((a, b) => P()), open = open, check = check, before = before, send = send, settle = settle };
	}

	static Dictionary<string, object> P(params object[] kv) { return GameServer.LobbyService.O(kv); }

	static void SendLobby(string cmd, object param)
	{
		NetworkManager.GetInstance.compo_Lobby.Send(Json.Serialize(P("cmd", cmd, "param", param)));
	}

	static void LogInElsewhere(Account a)
	{
		WebSocket ws = new WebSocket("ws://127.0.0.1:" + ServerFixture.Port + "/");
		ws.Connect();
		ws.Send(Json.Serialize(P("cmd", "login", "param", P("ut", a.token))));
	}

	const string Lobby = "5Lobby", Deck = "7CardDeck", Shop = "8Shop", BattleSet = "BattleSet";
	static readonly Action<LobbySceneManager> Social = l => l.OnButtonDown_Friend();
	static readonly Action<LobbySceneManager> Requests = l =>
	{
		l.OnButtonDown_Friend();
		Pump(() => false, 1f);
		Shown<Control_Popup_Social>(p => true).OnButtonDown_RequestWaitFriends();
	};
	static int mails;

	static T Shown<T>(Func<T, bool> match) where T : MonoBehaviour
	{
		T found = null;
		Pump(() => (found = UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(match)) != null, 5f);
		return found;
	}

	static Control_MessageBoxSocial FriendRow(Account b)
	{
		return Shown<Control_MessageBoxSocial>(r => r.pMessageInfo != null && r.pMessageInfo._F_Usn == b.usn);
	}
	static int Manufacturable { get { return Store.CardInfo.First(c => c.Value[2] == 1 && c.Value[1] >= 1 && c.Value[1] <= 6).Key; } }
	static bool CardsAsServer(Account a) { return GameData.GetInstance.cards._allCard == string.Join(",", a.cards); }

	static readonly Case[] Cases =
	{
		C(Lobby, "dma", (a, b) => P("m_no", a.missions[0].no), l => l.OnButtonDown_Mission(),
			a => MissionManager.GetInstance.MissionList.First(m => m.MissionIdx == a.missions[0].no).State == 2,
			(a, b) => MissionManager.GetInstance.forgiveMissionidx = a.missions[0].no),
		C(Lobby, "npc", before: (a, b) => Store.AddMail(a, "GM", "t", "m", "Gold", 4, 10), check: a => LobbySceneManager.GetInstance.PostCnt_txt.text == a.mail.Count.ToString()),
		C(Lobby, "nrfc"),
		C(Lobby, "wallet", before: (a, b) => a.dia += 7, check: a => GameData.GetInstance.wallet._dia == a.dia),
		C(Lobby, "tp", (a, b) => P("on", 0), check: a => !a.push),
		C(Lobby, "ts", (a, b) => P("st", 1)),
		C(Lobby, "VideoAd", (a, b) => P("state", 0)),
		C(Lobby, "ai"),
		C(Lobby, "tr", (a, b) => P("type", 1, "sr", 1, "er", 10), l => l.OnButtonDown_Rank()),
		C(Lobby, "post", open: l => l.OnButtonDown_Post()),
		C(Lobby, "r_post", open: l => l.OnButtonDown_Post(), check: a => a.mail.Count == mails - 1, before: (a, b) => mails = a.mail.Count, settle: 3f, send: (a, b) =>
		{
			Shown<Control_MessageBoxPost>(m => true).OnButtonDown_Detail();
			Shown<Control_Popup_MsgDetail>(m => true).OnButtonDown_ItemOpen();
		}),
		C(Lobby, "cdg", open: l => l.OnButtonDown_DailyGift()),
		C(Lobby, "cc", (a, b) => P("code", "WELCOME"), l => l.OnButtonDown_Setting()),
		C(Lobby, "cmfl", open: Social),
		C(Lobby, "rfl", open: Social),
		C(Lobby, "rec_cfl", (a, b) => P("type", 0), Social),
		C(Lobby, "find_f", (a, b) => P("nn", b.nick), Social),
		C(Lobby, "req_f", (a, b) => P("t_usn", b.usn), Social, a => Store.Accounts.Values.Any(x => x.requestsFrom.ContainsKey(a.usn))),
		C(Lobby, "acc_f", open: Requests, check: a => a.friends.Count == 1, before: (a, b) => a.requestsFrom[b.usn] = DateTime.Now,
			send: (a, b) => FriendRow(b).OnButtonDown_Accept()),
		C(Lobby, "f_gift", open: Social, check: a => Store.Accounts.Values.Any(x => x.mail.Any(m => m.from == a.nick)), send: (a, b) => FriendRow(b).OnButtonDown_Gift()),
		C(Lobby, "del_f", open: Social, check: a => a.friends.Count == 0, send: (a, b) => FriendRow(b).SendMessage("RequestDeleteFriend")),
		C(Lobby, "rej_f", open: Requests, check: a => a.requestsFrom.Count == 0, before: (a, b) => a.requestsFrom[b.usn] = DateTime.Now,
			send: (a, b) => FriendRow(b).SendMessage("RequestDeleteFriend")),
		C(Lobby, "rej_fa", open: Social, check: a => a.requestsFrom.Count == 0, before: (a, b) => a.requestsFrom[b.usn] = DateTime.Now),
		C(Lobby, "req_fm", (a, b) => P("f_usn", b.usn), Social),
		C(Lobby, "req_fmc", (a, b) => P("usn", b.usn), Social),
		C(Lobby, "disconnect", send: (a, b) => LogInElsewhere(a)),
		C(Deck, "sd", (a, b) => P("di", a.decks[0][1].no, "dn", "Saved", "deck", a.decks[0][0].card)),
		C(Deck, "decc", (a, b) => P("csl", "29"), check: CardsAsServer, before: (a, b) => a.cards.Add(29)),
		C(Deck, "manc", (a, b) => P("cs", Manufacturable), check: CardsAsServer, before: (a, b) => a.spirit = new[] { 9999, 9999, 9999, 9999, 9999, 9999 }),
		C(Shop, "shop"),
		C(Shop, "bi", check: a => GameData.GetInstance.wallet._gold == a.gold && CardsAsServer(a), send: (a, b) =>
		{
			ShopUI.GetInstance.TrytoPurchase(Shown<Control_ItemSlot>(i => i.pItemInfo != null && i.pItemInfo._SSN == 1).pItemInfo);
			Shown<Control_Popup_Purchase>(p => true).OnButtonDown_Purchase();
		}),
		C(BattleSet, "cpb", (a, b) => P("bt", 1), before: (a, b) => SendLobby("pb", P("bt", 1))),
		C(BattleSet, "req_fmr", (a, b) => P("si", 1)),
	};

	[Theory]
	[InlineData(Lobby)]
	[InlineData(Deck)]
	[InlineData(Shop)]
	[InlineData(BattleSet)]
	public void Each_reply_is_consumed_by_its_handler_on_the_screen_that_asks(string screen)
	{
		Account other = LogInNewPlayer();
		Account me = LogInNewPlayer();
		lock (Store.Lock)
			me.tutorial = 5;
		StartGame(false);
		Assert.True(Pump(() => GameData.GetInstance.bLogin && LoginManager.GetInstance.labelTouchToStart.activeInHierarchy));
		Tap(GameObject.Find("TouchToStart"));
		Assert.True(Pump(() => Application.loadedLevelName == Lobby && GameObject.Find("MainLobbyUI") != null));
		NetworkManager_Lobby lobby = NetworkManager.GetInstance.compo_Lobby;
		Pump(() => false, 2f);
		ClosePopups();
		if (screen == BattleSet)
			LobbySceneManager.GetInstance.OnButtonDown_Battle();
		else if (screen != Lobby)
			SceneControlManager.GetInstance.StartCoroutine(SceneControlManager.GetInstance.LoadSceneLevel(screen == Deck ? GameElements.en_scene.CardDeck : GameElements.en_scene.Shop));
		Assert.True(Pump(() => screen == BattleSet ? BattleSetSceneAniMnager.GetInstance.BattleSettingScene != null : Application.loadedLevelName == screen));
		Pump(() => false, 2f);
		List<string> errors = new List<string>(), failed = new List<string>();
		Application.LogCallback log = (text, stack, type) =>
		{
			if (type == LogType.Exception || type == LogType.Error)
				errors.Add(text + " " + (stack ?? "").Trim().Split('\n')[0]);
		};
		Application.logMessageReceived += log;
		try
		{
			foreach (Case c in Cases.Where(x => x.screen == screen))
			{
				object param;
				lock (Store.Lock)
				{
					if (c.before != null)
						c.before(me, other);
					param = c.param(me, other);
				}
				errors.Clear();
				try
				{
					if (c.open != null)
					{
						LobbySceneManager.GetInstance._bClick = false;
						c.open(LobbySceneManager.GetInstance);
					}
				}
				catch (Exception e)
				{
					errors.Add(e.GetType().Name + " opening the screen");
				}
				Pump(() => false, c.open != null ? 1f : 0f);
				Pump(() => lobby.isNextDo && lobby.q_Receive.Count == 0, 3f);
				bool handled = false;
				Delegate handler = LobbyCommandLib.dic_LobbyCommand[c.cmd];
				LobbyCommandLib.dic_LobbyCommand[c.cmd] = new LobbyCommandLib.cmdDelegate(d => { handled = true; return (IEnumerator)handler.DynamicInvoke(d); });
				try
				{
					if (c.send != null)
						c.send(me, other);
					else
						SendLobby(c.cmd, param);
				}
				catch (Exception e)
				{
					errors.Add(e.GetType().Name + " sending");
				}
				bool done = Pump(() => handled && lobby.isNextDo && lobby.q_Receive.Count == 0, 5f);
				Pump(() => false, c.settle);
				LobbyCommandLib.dic_LobbyCommand[c.cmd] = handler;
				bool ok;
				lock (Store.Lock)
					ok = c.check == null || c.check(me);
				if (!done || !ok || errors.Count > 0)
					failed.Add(c.cmd + (errors.Count > 0 ? ": " + errors[0] : !done ? ": not handled" : ": no effect"));
				ClosePopups();
			}
		}
		finally
		{
			Application.logMessageReceived -= log;
		}
		Assert.True(failed.Count == 0, string.Join("\n", failed));
	}
}
