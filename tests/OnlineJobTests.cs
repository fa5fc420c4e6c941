/*
 * Two-player battle tests. The player plays against Rival, whose account and 30-card deck are
 * created directly in the store and who speaks the lobby and battle protocol over its own sockets.
 * Every Rival socket feeds one queue; Take pumps the player's frames until a message with the
 * wanted command and sub-command arrives. Join follows a lobby battle start into the battle room.
 * StartHand then takes both sides past the opening hand, after which moves, emotes, turn ends and
 * a give-up are sent and their effect on the player's screen and server record checked.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using MiniJSON;
using UnityEngine;
using WebSocketSharp;
using Xunit;
using static PlayerDriver;
using Account = GameServer.Account;
using Store = GameServer.Store;

// Battles between two players: one side is the player, the other a raw websocket client speaking the
// lobby and battle protocol to the server stand-in, pumping the player's frames while it waits.
[Collection("engine")]
public class OnlineJobTests : IClassFixture<ServerFixture>
{
	/// <summary>
	/// `show` output starting with "!!" marks a path that is missing or inactive.
	/// </summary>
	static bool Shown(string path) { return !Run("show " + path).StartsWith("!!"); }

	sealed class Rival : IDisposable
	{
		static int count;
		readonly List<WebSocket> sockets = new List<WebSocket>();
		/// <summary>
		/// Filled on socket threads. Take moves its messages into seen, so a message that arrives
		/// before it is wanted is kept, not dropped.
		/// </summary>
		readonly ConcurrentQueue<Dictionary<string, object>> inbox = new ConcurrentQueue<Dictionary<string, object>>();
		readonly List<Dictionary<string, object>> seen = new List<Dictionary<string, object>>();
		WebSocket lobby, battle;
		public readonly Account Acc;
		/// <summary>
		/// Field initializers run before the constructor body, so count is raised here first. The
		/// first Rival has deck 990001 and the nick "Rival1".
		/// </summary>
		readonly int deck = 990000 + ++count;

		public Rival()
		{
			lock (Store.Lock)
			{
				Acc = Store.Create("Rival" + count, null);
				// The deck holds 30 copies of card 29, joined with commas.
				Acc.decks[0].Add(new GameServer.Deck { no = deck, name = "Sprites", card = string.Join(",", Enumerable.Repeat("29", 30)) });
			}
			lobby = Open("");
			// Logs in with the new account's token and waits for the reply, so the rival is in the
			// lobby before the test goes on.
			Send(lobby, "login", null, "ut", Acc.token);
			Take("login");
		}

		WebSocket Open(string path)
		{
			WebSocket ws = new WebSocket("ws://127.0.0.1:" + ServerFixture.Port + "/" + path);
			ws.OnMessage += (s, e) => inbox.Enqueue(Json.Deserialize(e.Data) as Dictionary<string, object>);
			ws.Connect();
			sockets.Add(ws);
			return ws;
		}

		/// <summary>
		/// The "subcmd" key is added only when sub is not null.
		/// </summary>
		static void Send(WebSocket ws, string cmd, string sub, params object[] kv)
		{
			Dictionary<string, object> m = new Dictionary<string, object> { { "cmd", cmd }, { "param", GameServer.LobbyService.O(kv) } };
			if (sub != null)
				m["subcmd"] = sub;
			ws.Send(Json.Serialize(m));
		}

		public void Lobby(string cmd, params object[] kv) { Send(lobby, cmd, null, kv); }
		public void Battle(string cmd, string sub, params object[] kv) { Send(battle, cmd, sub, kv); }

		// The next message of that command (and sub-command), while the player's frames run.
		public Dictionary<string, object> Take(string cmd, string sub = null)
		{
			Dictionary<string, object> hit = null;
			Assert.True(ServerFixture.Pump(() =>
			{
				Dictionary<string, object> m;
				while (inbox.TryDequeue(out m))
					seen.Add(m);
				hit = seen.FirstOrDefault(x => (string)x["cmd"] == cmd && (sub == null || x.ContainsKey("subcmd") && (string)x["subcmd"] == sub));
				return hit != null;
			}), "no " + cmd + " " + sub);
			seen.Remove(hit);
			return hit["param"] as Dictionary<string, object>;
		}

		// From the lobby's battle start ("pb"/"fmb") into the battle room; returns the room's login_game.
		public Dictionary<string, object> Join(Dictionary<string, object> start)
		{
			// The room's socket path is the part of "gs" after the first '/'; for example, "a/b"
			// gives "b". The login sends the room number from the start message and the rival's
			// own deck.
			battle = Open(((string)start["gs"]).Split('/')[1]);
			Send(battle, "login_game", null, "usn", Acc.usn, "rsn", start["rsn"], "csn", 0, "si", 0, "di", deck);
			return Take("login_game");
		}

		public void Dispose()
		{
			foreach (WebSocket ws in sockets)
				ws.Close();
		}
	}

	static Account Player(string prefix)
	{
		// The tutorial is skipped without a restart, so the player stays in the first start's
		// lobby.
		string nick = PlayerDriver.NewPlayer(prefix);
		Run("tap ManagerGroup/TutorialManager OnButtonDown_Skip", "wait 2");
		return PlayerDriver.Account(nick);
	}

	// Past the start hand of an online battle, on both sides.
	static void StartHand(Rival rival)
	{
		// Waits up to 20 for the battle scene with cards in the player's hand. The rival then
		// sends its start-hand choice with an empty list.
		Assert.True(ServerFixture.Pump(() => Application.loadedLevelName == "6Battle" && BattleBoard._myHandZone != null && BattleBoard._myHandZone.Count > 0, 20));
		rival.Battle("battle", "scrd", "sci", new List<object>());
		// The player picks the first card button and confirms. The rival's "scrd" reply must list
		// exactly one entry in "od", and a "df" exchange follows.
		Run("wait 5", "tap SelectionPanel/_Buttons/b0", "tap SelectionPanel/_ConfirmButton");
		Dictionary<string, object> scrd = rival.Take("battle", "scrd");
		Assert.Single((List<object>)scrd["od"]);
		rival.Battle("df", null);
		rival.Take("df");
	}

	[Fact]
	public void Friend_invitations_are_cancelled_declined_and_accepted_into_a_battle()
	{
		Account me = Player("Friendly");
		// The daily gift popup is opened and closed before the rival connects.
		Run("tap MainLobbyUI/Button_DailyGift", "wait 3", "tap MainLobbyUI/Popup_DailyGift(Clone) OnButtonDown_Close", "wait 2");
		using (Rival rival = new Rival())
		{
			lock (Store.Lock)
			{
				// The friendship is written on both records directly instead of through requests.
				me.friends.Add(rival.Acc.usn);
				rival.Acc.friends.Add(me.usn);
			}
			const string popup = "Popup_ReceiveFriendBattle(Clone)";
			rival.Lobby("req_fm", "f_usn", me.usn);
			rival.Take("req_fm");
			Run("wait 1");
			Assert.Equal(rival.Acc.nick, Text(popup + "/userName"));
			// The rival cancels its invitation. The invite popup closes and a dialog shows the
			// localized rejection text.
			rival.Lobby("req_fmc", "usn", me.usn);
			rival.Take("req_fmc");
			Run("wait 2");
			Assert.False(Shown(popup));
			Assert.Equal(LocalizationManager.GetInstance.GetLanguageValue("FriendBattleReject"), Text("DialogParent/UIPopup_Cast(Clone)/_msg"));
			Run("tap DialogParent/UIPopup_Cast(Clone)/ButtonWidget/UIPopup_Button(Clone)", "wait 1");
			rival.Lobby("req_fm", "f_usn", me.usn);
			Run("wait 1", "tap " + popup + "/Button_Reject", "wait 1");
			// The player rejects the second invitation, and the rival receives "rec_fms" with "si"
			// 2. JSON numbers arrive as long, hence 2L.
			Assert.Equal(2L, rival.Take("rec_fms")["si"]);
			Assert.False(Shown(popup));

			const string row = "PopUp_Social(Clone)/pScrollView/pWrapContent/Messageitem_Social(Clone)";
			// The player invites the rival from the friend row. The rival accepts with "si" 0, and
			// the client enters friend-duel setup with the rival's usn.
			Run("tap MainLobbyUI/Button_Friend", "wait 3", "tap " + row + " OnButtonDown_Battle", "wait 1");
			Assert.Equal(me.usn, Convert.ToInt32(rival.Take("rec_fm")["f_usn"]));
			rival.Lobby("req_fms", "si", 0, "usn", me.usn);
			Run("wait 3");
			Assert.Equal(GameElements.en_mode.multiPlay_friend, GameData.GameMode);
			Assert.Equal(rival.Acc.usn, GameUtiles.GetInstance.friend_usn);
			Assert.Equal(LocalizationManager.GetInstance.GetLanguageValue("FriendDuel"), Text("BattleSetUI/BattleSettingScene/BattleModetxt"));
			Run("tap BattleSetUI/BattleSettingScene/04_EnterBattle", "wait 1");
			// After the player enters the battle, the rival's "req_fmr" leads to "fmb", which
			// starts the room. The room reports the player as opponent and mode 4.
			rival.Lobby("req_fmr", "si", 1, "f_usn", me.usn);
			Dictionary<string, object> login = rival.Join(rival.Take("fmb"));
			Assert.Equal(me.nick, ((Dictionary<string, object>)login["op"])["nn"]);
			Assert.Equal(4L, login["mode"]);
			StartHand(rival);
			Assert.Equal(rival.Acc.nick, Text("\"UI Root (2D)/OpNickname\""));
		}
	}

	// The moves of a battle go to the other side with each zone seen from there: mine are theirs and back.
	[Fact]
	public void Zones_of_a_move_are_mirrored_for_the_other_side()
	{
		PlayerDriver.Start(false);
		NetworkManager nm = NetworkManager.GetInstance;
		foreach (BattleBoard.en_zoneIndex z in Enum.GetValues(typeof(BattleBoard.en_zoneIndex)))
		{
			// A name containing "My" must map to the "Op" name and the other way round. A name
			// with neither maps to itself, and mapping twice gives back the start zone.
			string name = z.ToString(), mirrored = name.Contains("My") ? name.Replace("My", "Op") : name.Replace("Op", "My");
			Assert.Equal(mirrored, nm.ConvertZoneIndex(z).ToString());
			Assert.Equal(z, nm.ConvertZoneIndex(nm.ConvertZoneIndex(z)));
		}
	}

	[Fact]
	public void Rank_match_is_paired_played_on_both_sides_and_ended_with_results()
	{
		Account me = Player("Ranker");
		// Two taps of the right button choose the mode before entering the queue, where the
		// rival's "pb" request is paired with the player.
		Run("tap MainLobbyUI/Button_Battle", "wait 3", "tap BattleSetUI/BattleSettingScene/rightButton", "wait 1",
			"tap BattleSetUI/BattleSettingScene/rightButton", "wait 1", "tap BattleSetUI/BattleSettingScene/04_EnterBattle", "wait 3");
		using (Rival rival = new Rival())
		{
			rival.Lobby("pb", "bt", 3, "sr", 0);
			Dictionary<string, object> login = rival.Join(rival.Take("pb"));
			// When the rival does not move first, the player ends the first turn and the rival
			// must see the "et".
			bool rivalFirst = (bool)login["turn"];
			StartHand(rival);
			if (!rivalFirst)
			{
				Run("wait 5", "tap TurnManager/_turnButton");
				rival.Take("battle", "et");
			}
			// A system tick is awaited before the rival acts, so its moves fall within a running
			// turn.
			rival.Take("system", "tick");

			rival.Battle("emo", null, "talk_text", "Hi from the rival", "iconName", "ch1_1", "voiceName", "", "talkconIndex", 0);
			Assert.True(ServerFixture.Pump(() => Run("show Talkon/_opMainBubble").Contains("Hi from the rival")));
			// The rival plays the card at hand index 0 to its battle zone. The player must then
			// see one card there, with the card's name shown.
			rival.Battle("battle", "uc", "sz", "ZoneOpHand", "sci", 0, "tz", "none", "tci", -1);
			Assert.True(ServerFixture.Pump(() => BattleBoard._opponentBattleZone.Count == 1));
			Assert.Contains("Forest Sprite", Run("show 3D_GameBoard/ZoneOpBattle"));
			rival.Battle("battle", "uts", "who", rival.Acc.nick, "tz", "none", "tci", -1);
			// The rival's attack takes the player from 30 to 28 HP; after the rival ends its turn,
			// the turn passes to the player.
			Assert.True(ServerFixture.Pump(() => Text("\"UI Root (2D)/MyHpCount\"") == "28/30"));
			rival.Battle("battle", "et");
			rival.Take("battle", "et");
			Assert.True(ServerFixture.Pump(() => TurnManager.GetInstance._turnPlayer == BattleManager.en_tamer.myTamer));

			// The rival gives up. Its result says not won, and the player gets the victory result.
			rival.Battle("eg", null, "iw", false, "giveUp", true, "csn", 0, "mission", new List<object>());
			Assert.False((bool)rival.Take("gr")["iw"]);
			Assert.True(ServerFixture.Pump(() => Shown("DialogParent/Popup_ResultGame(Clone)/_commitButton"), 20));
			Run("wait 5");
			Assert.Equal("<banner_victory_kr>", Run("show \"DialogParent/Popup_ResultGame(Clone)/_title_ribbonImg\"").Split(' ')[1].Trim());
			lock (Store.Lock)
			{
				// On the server the player has one win in total and 1 grade point, and is no
				// longer in a room.
				Assert.Equal(1, me.wins.Sum());
				Assert.Equal(1, me.gradePoint);
				Assert.Null(me.room);
			}
		}
	}
}
