/*
 * Lobby tests drive the game client through PlayerDriver command strings (tap, touch, type, wait,
 * show) and check two things: the text that `show` prints, and the server-side account records in
 * GameServer.Store. Store records are always read or changed under Store.Lock, because the server
 * works on its own threads. Most tests begin with Lobby(), which makes a fresh player so tests
 * share no account state. Pal is a second player on a raw websocket: it registers, logs in, then
 * sends commands and waits for the reply with the same command name. Tests that change shared
 * store values, such as ranking points, reset them before returning.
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

// The lobby and its popups, driven through the player against the server stand-in; a second player is a raw
// websocket client of the lobby (and chat) endpoint.
[Collection("engine")]
public class LobbyJobTests : IClassFixture<ServerFixture>
{
	/// <summary>
	/// Tapping CheckSceneStatus acts as the device back key. Back_key_closes_each_lobby_screen
	/// checks that it closes the open lobby screen and returns lobbyStatus to main.
	/// </summary>
	const string Back = "tap ManagerGroup/SceneControlManager CheckSceneStatus";

	// A new player who skipped the tutorial, at the lobby of their second start; the entry popups are left open
	// when keepPopups, else closed.
	static Account Lobby(string prefix, bool keepPopups = false)
	{
		// NewPlayer registers the player and leaves the client in the tutorial, which is skipped
		// next.
		string nick = PlayerDriver.NewPlayer(prefix);
		Run("tap ManagerGroup/TutorialManager OnButtonDown_Skip", "wait 1");
		// The restart brings the player into the lobby as a returning player, where the notice,
		// mission and daily gift popups open on entry.
		Restart();
		if (!keepPopups)
			Run("tap MainLobbyUI/Popup_Notice(Clone) OnButtonDown_Close", "wait 2", "tap MainLobbyUI/Popup_Mission(Clone) OnButtonDown_Close", "wait 2",
				"tap MainLobbyUI/Popup_DailyGift(Clone) OnButtonDown_Close", "wait 2");
		// Every caller depends on the client being in the lobby scene, so a failed setup fails
		// here rather than in a later tap.
		Assert.Equal("5Lobby", Application.loadedLevelName);
		// Returns the server's record for the nick, not the client's copy, so tests can inspect or
		// change it under Store.Lock.
		return PlayerDriver.Account(nick);
	}

	// Another player, playing through a raw websocket of the lobby server.
	sealed class Pal : IDisposable
	{
		/// <summary>
		/// Static and shared by all Pal instances, so each new Pal gets the next number in its
		/// nick: Pal1, Pal2, and so on within one test run.
		/// </summary>
		static int count;
		readonly WebSocket ws;
		/// <summary>
		/// Filled from the websocket's message callback on another thread. The blocking collection
		/// lets Ask wait for replies with a timeout.
		/// </summary>
		readonly BlockingCollection<Dictionary<string, object>> inbox = new BlockingCollection<Dictionary<string, object>>();
		public readonly string Nick = "Pal" + ++count;
		public readonly int Usn;

		/// <summary>
		/// Connects, then sends "rp" with the nick; the reply carries the new user number and a
		/// token. The "login" step must come second because it sends that token back as "ut".
		/// </summary>
		public Pal()
		{
			ws = new WebSocket("ws://127.0.0.1:" + ServerFixture.Port + "/");
			ws.OnMessage += (s, e) => inbox.Add(Json.Deserialize(e.Data) as Dictionary<string, object>);
			ws.Connect();
			Dictionary<string, object> rp = Ask("rp", new Dictionary<string, object> { { "nn", Nick } });
			Usn = Convert.ToInt32(rp["usn"]);
			Ask("login", new Dictionary<string, object> { { "ut", rp["ut"] } });
		}

		/// <summary>
		/// Sends one {cmd, param} frame, then takes queued messages until one has the same "cmd".
		/// Messages with any other command are read and dropped. Each TryTake waits up to 5000 ms,
		/// so the TimeoutException comes only after five quiet seconds in a row. The reply's
		/// "param" is returned as a dictionary, or null if it is not one.
		/// </summary>
		public Dictionary<string, object> Ask(string cmd, Dictionary<string, object> param)
		{
			ws.Send(Json.Serialize(new Dictionary<string, object> { { "cmd", cmd }, { "param", param } }));
			Dictionary<string, object> m;
			while (inbox.TryTake(out m, 5000))
				if ((string)m["cmd"] == cmd)
					return m["param"] as Dictionary<string, object>;
			throw new TimeoutException(cmd);
		}

		/// <summary>
		/// "req_f" sends a friend request to the given account's usn; the reply is awaited but not
		/// checked.
		/// </summary>
		public void AskFriend(Account to) { Ask("req_f", new Dictionary<string, object> { { "t_usn", to.usn } }); }

		/// <summary>
		/// Closing the socket does not remove requests already stored by the server. Tests rely on
		/// this when they dispose a Pal right after AskFriend.
		/// </summary>
		public void Dispose() { ws.Close(); }
	}

	/// <summary>
	/// Path of the first row in the social popup's list. When the list is empty, `show` on it
	/// prints "no active object".
	/// </summary>
	const string Row = "PopUp_Social(Clone)/pScrollView/pWrapContent/Messageitem_Social(Clone)";
	/// <summary>
	/// Taps the dialog button at index [1], which tests use to confirm a delete, reject or give-up.
	/// The unindexed button path is used to dismiss plain message dialogs.
	/// </summary>
	const string Yes = "tap DialogParent/UIPopup_Cast(Clone)/ButtonWidget/UIPopup_Button(Clone)[1]";

	[Fact]
	public void Lobby_shows_player_wallet_counts_turns_the_carousel_and_answers_touches()
	{
		// The entry popups are closed, so the lobby counters are read directly.
		Account hero = Lobby("Lob");
		string screen = Run("show MainLobbyUI");
		Assert.Contains("User_NickName_txt \"" + hero.nick + "\"", screen);
		// A new account starts with 1000 gold and one mail; the mail is the "Welcome" post opened
		// at the mailbox below.
		Assert.Contains("User_Gold_txt \"1000\"", screen);
		Assert.Contains("PostCnt_txt \"1\"", screen);
		// The Pal is disposed right after its request; the server keeps the request, so the
		// lobby's request count rises to 1 after a one-second wait.
		using (Pal pal = new Pal())
			pal.AskFriend(hero);
		Assert.Contains("RequestCnt_txt \"1\"", Run("wait 1", "show MainLobbyUI"));

		string first = Run("show 04_LobbyTamerInfo/_tamerName_txt");
		int inactive = 0;
		// Counts log messages containing "is inactive" while the carousel turns. The handler is
		// removed right after the tap so that later logs are not counted.
		Application.LogCallback log = (text, stack, type) => inactive += text.Contains("is inactive") ? 1 : 0;
		Application.logMessageReceived += log;
		Run("tap 04_LobbyTamerInfo/Button_Pre", "wait 1");
		Application.logMessageReceived -= log;
		Assert.Equal(0, inactive);
		// After one tap of the previous button, the selected index saved in PlayerPrefs is 3, and
		// the shown name must differ from the one read before.
		Assert.Equal(3, PlayerPrefs.GetInt("TamerIndex"));
		Assert.NotEqual(first, Run("show 04_LobbyTamerInfo/_tamerName_txt"));

		// Touching the mailbox object in the 3D scene opens the post popup, which lists the
		// welcome mail.
		Run("touch robi_mailbox ScreenDrag", "wait 2");
		Assert.Contains("Welcome", Run("show PopUp_Post(Clone)"));

		lock (Store.Lock)
			hero.dia += 5;
		Restart();
		Assert.Contains("User_Dia_txt \"15\"", Run("show MainLobbyUI"));
	}

	[Fact]
	public void Friend_request_is_accepted_gifted_and_deleted()
	{
		Account hero = Lobby("Fr");
		using (Pal pal = new Pal())
		{
			pal.AskFriend(hero);
			// The wait lets the request reach the client. Then the social popup opens and switches
			// to the tab of pending requests, whose first row must be the Pal.
			Run("wait 1", "tap MainLobbyUI/Button_Friend", "wait 3", "tap PopUp_Social(Clone) OnButtonDown_RequestWaitFriends", "wait 2");
			Assert.Contains(pal.Nick, Run("show " + Row));
			// Accepting moves the Pal to the friend list, and the server adds the Pal's usn to the
			// hero's friends.
			Run("tap " + Row + " OnButtonDown_Accept", "wait 2", "tap PopUp_Social(Clone) OnButtonDown_MyFriend", "wait 2");
			Assert.Contains(pal.Nick, Run("show " + Row));
			lock (Store.Lock)
				Assert.Contains(pal.Usn, hero.friends);

			// A gift from a friend row becomes a mail in the Pal's server mailbox, from the hero's
			// nick, with item number 4.
			Run("tap " + Row + " OnButtonDown_Gift", "wait 2");
			lock (Store.Lock)
				Assert.Contains(Store.Find(pal.Usn).mail, m => m.from == hero.nick && m.isn == 4);

			// The first tap dismisses the gift's message dialog. The delete then asks for
			// confirmation, which Yes gives; afterwards both the server list and the shown list
			// are empty.
			Run("tap DialogParent/UIPopup_Cast(Clone)/ButtonWidget/UIPopup_Button(Clone)", "tap " + Row + " OnButtonDown_DeleteFriend", "wait 1", Yes, "wait 3");
			lock (Store.Lock)
				Assert.Empty(hero.friends);
			Assert.Contains("no active object", Run("show " + Row));
		}
	}

	[Fact]
	public void Search_asks_and_requests_are_rejected_one_and_all()
	{
		Account hero = Lobby("Rj");
		using (Pal a = new Pal())
		using (Pal b = new Pal())
		using (Pal c = new Pal())
		{
			// Searching by nick fills the first row with the found user. Adding that user stores a
			// request on the user's record keyed by the hero's usn.
			Run("tap MainLobbyUI/Button_Friend", "wait 3", "type PopUp_Social(Clone)/SearchUser_Input " + a.Nick, "tap PopUp_Social(Clone) OnButtonDown_SearchUser", "wait 2");
			Assert.Contains(a.Nick, Run("show " + Row));
			Run("tap " + Row + " OnButtonDown_AddFriend", "wait 2", "tap DialogParent/UIPopup_Cast(Clone)/ButtonWidget/UIPopup_Button(Clone)");
			lock (Store.Lock)
				Assert.True(Store.Find(a.Usn).requestsFrom.ContainsKey(hero.usn));

			b.AskFriend(hero);
			// On the pending tab, the row's delete button rejects the single request from b, which
			// empties the hero's requestsFrom on the server.
			Run("tap PopUp_Social(Clone) OnButtonDown_RequestWaitFriends", "wait 2", "tap " + Row + " OnButtonDown_DeleteFriend", "wait 1", Yes, "wait 3");
			lock (Store.Lock)
				Assert.Empty(hero.requestsFrom);

			b.AskFriend(hero);
			c.AskFriend(hero);
			// With requests from b and c pending, the tab is switched away and back to reload the
			// list. Edit mode with one confirmation then rejects both requests at once.
			Run("tap PopUp_Social(Clone) OnButtonDown_MyFriend", "wait 2", "tap PopUp_Social(Clone) OnButtonDown_RequestWaitFriends", "wait 2",
				"tap PopUp_Social(Clone) OnButtonDown_EditMode", "wait 1", Yes, "wait 3");
			lock (Store.Lock)
				Assert.Empty(hero.requestsFrom);
			Run("tap PopUp_Social(Clone) OnButtonDown_MyFriend", "wait 2");
			// Returning to the friend tab must show that tab button with the "btn_tab4" sprite,
			// which is how `show` prints a sprite name.
			Assert.Contains("<btn_tab4>", Run("show PopUp_Social(Clone)/button_MyFriend"));
		}
	}

	const string Mail = "PopUp_Post(Clone)/pScrollView/pWrapContent/Messageitem_Post(Clone)";

	[Fact]
	public void Mail_claim_adds_its_reward_and_a_failed_claim_keeps_the_mail()
	{
		Account hero = Lobby("Ml");
		lock (Store.Lock)
		{
			// Clearing the server mailbox first means the client's list holds only the three mails
			// added here. The first is 7 diamonds under item number 3; the others are 300 gold
			// each under item number 4.
			hero.mail.Clear();
			Store.AddMail(hero, "GM", "Dia", "dia for you", "Dia", 3, 7);
			Store.AddMail(hero, "GM", "Gold", "gold for you", "Gold", 4, 300);
			Store.AddMail(hero, "GM", "Gold", "gold for you", "Gold", 4, 300);
		}
		// Opens the first mail's detail and claims its item. The wait of 5 gives the claim time to
		// reach the server and come back.
		Run("tap MainLobbyUI/Button_Post", "wait 2", "tap " + Mail + " OnButtonDown_Detail", "wait 1", "tap PopUp_Post(Clone)/_detailPopup OnButtonDown_ItemOpen", "wait 5");
		// The first row is the diamond mail, so 10 starting diamonds + 7 = 17 in the client
		// wallet, and two mails remain.
		Assert.Equal(17, GameData.GetInstance.wallet._dia);
		string lobby = Run("show MainLobbyUI");
		Assert.Contains("User_Dia_txt \"17\"", lobby);
		Assert.Contains("PostCnt_txt \"2\"", lobby);
		// Fetching diamonds again from the server opens no dialog.
		Assert.DoesNotContain("UIPopup_Cast", Run("tap ManagerGroup/RefreashDia RequestDiaGet", "wait 1", "show DialogParent"));
		lock (Store.Lock)
		{
			Assert.Equal(17, hero.dia);
			// Emptying the server mailbox while the client still lists the two gold mails makes
			// the next claim fail on the server.
			hero.mail.Clear();
		}
		Run("tap " + Mail + " OnButtonDown_Detail", "wait 1", "tap PopUp_Post(Clone)/_detailPopup OnButtonDown_ItemOpen", "wait 5");
		// After the failed claim, the row still shows the gold mail and the gold stays at the
		// starting 1000.
		Assert.Contains("gold for you", Run("show " + Mail));
		Assert.Equal(1000, GameData.GetInstance.wallet._gold);
	}

	[Fact]
	public void Rankings_weekly_and_total_follow_the_points()
	{
		Account hero = Lobby("Rk");
		Account other;
		lock (Store.Lock)
		{
			// Points of every account in the shared store are zeroed so that only the two values
			// set here can lead a ranking.
			foreach (Account a in Store.Accounts.Values)
				a.weekPoint = a.gradePoint = 0;
			hero.weekPoint = 9;
			// First throws if the store holds no account besides the hero.
			other = Store.Accounts.Values.First(a => a != hero);
			other.gradePoint = 9;
		}
		Run("tap MainLobbyUI/Button_Rank", "wait 3");
		// The row with the "00" prefix is the top of the list. The weekly ranking puts the hero
		// first with 9, which also shows as the player's own score.
		Assert.Contains(hero.nick, Run("show PopUp_Ranking(Clone)/pScrollView/pWrapContent/00Messageitem_Rank(Clone)"));
		Assert.Equal("9", Text("PopUp_Ranking(Clone)/_userScore"));
		Run("tap PopUp_Ranking(Clone) OnButtonDown_RequestTotalRank", "wait 3");
		// The total ranking follows gradePoint, so the other account, with 9, comes first.
		Assert.Contains(other.nick, Run("show PopUp_Ranking(Clone)/pScrollView/pWrapContent/00Messageitem_Rank(Clone)"));
		lock (Store.Lock)
			hero.weekPoint = other.gradePoint = 0;
	}

	[Fact]
	public void Mission_given_up_shows_passed_and_the_server_drops_it()
	{
		Account hero = Lobby("Ms");
		// Gives up the first mission box and confirms; the box then shows the pass image.
		Run("tap MainLobbyUI/Button_Mission", "wait 3", "tap Popup_Mission(Clone)/_missionItemsPanel/missionBox OnButtonDown_CancelMission", "wait 1", Yes, "wait 3");
		Assert.Contains("img_Pass", Run("show Popup_Mission(Clone)/_missionItemsPanel/missionBox"));
		lock (Store.Lock)
			Assert.Equal(2, hero.missions.Single(m => m.no == MissionManager.GetInstance.MissionList[0].MissionIdx).state);
	}

	[Fact]
	public void Daily_gift_roulette_gives_the_server_amount_once_a_day()
	{
		// The entry popups are kept open because the daily gift popup that opens at lobby entry is
		// the one spun here.
		Account hero = Lobby("Dg", true);
		// The other two popups are closed first, and the wait of 12 lets the roulette finish its
		// spin and the server grant the prize.
		Run("tap MainLobbyUI/Popup_Notice(Clone) OnButtonDown_Close", "wait 2", "tap MainLobbyUI/Popup_Mission(Clone) OnButtonDown_Close", "wait 2",
			"tap MainLobbyUI/Popup_DailyGift(Clone) OnButtonDown_Start", "wait 12");
		lock (Store.Lock)
			Assert.True(hero.dia > 10);
		// The shown amount is the server's gain over the starting 10. For example, a server total
		// of 15 must show " x5!!".
		Assert.Contains(" x" + (hero.dia - 10) + "!!", Run("show Popup_DailyGift(Clone)/comment_txt"));
		Run("tap MainLobbyUI/Popup_DailyGift(Clone) OnButtonDown_Close", "wait 2");
		Assert.Equal(hero.dia, GameData.GetInstance.wallet._dia);
		// A second spin on the same day, started from the lobby button, gets a message dialog
		// instead of a prize, and the wallet stays at the server's total.
		Run("tap MainLobbyUI/Button_DailyGift", "wait 2", "tap MainLobbyUI/Popup_DailyGift(Clone) OnButtonDown_Start", "wait 2");
		Assert.Contains("_msg", Run("show DialogParent"));
		Run("tap DialogParent/UIPopup_Cast(Clone)/ButtonWidget/UIPopup_Button(Clone)", "wait 1");
		Assert.Equal(hero.dia, GameData.GetInstance.wallet._dia);
	}

	[Fact]
	public void Settings_save_options_push_coupon_and_language_restart()
	{
		Account hero = Lobby("St");
		// Tapping the BGM and PUSH options switches both off. The client flag and the server's
		// push setting are both checked.
		Run("tap MainLobbyUI/Button_Setting", "wait 1", "tap _settingPanel/01_BGM", "tap _settingPanel/04_PUSH", "wait 1");
		Assert.False(GameData.GetInstance.on_off_BGM);
		string dialog = Run("show MainLobbyUI/_settingDialog");
		Assert.DoesNotContain("BGM_Checkmark", dialog);
		Assert.DoesNotContain("Button_Record", dialog);
		lock (Store.Lock)
			Assert.False(hero.push);

		// Entering the coupon code adds a mail to the server mailbox with item number 3 and count
		// 50.
		Run("tap _settingDialog OnButtonDown_ShowCodeInputPanel", "type CodeInput_Panel/CodeInput DIAMOND", "tap _settingDialog OnButtonDown_InputCode", "wait 2");
		lock (Store.Lock)
			Assert.Contains(hero.mail, m => m.isn == 3 && m.cnt == 50);
		// The first tap dismisses the coupon's message dialog. The prologue then opens under
		// DialogParent and is closed with the back key before the exchange popup opens.
		Run("tap DialogParent/UIPopup_Cast(Clone)/ButtonWidget/UIPopup_Button(Clone)", "tap _settingDialog OnButtonDown_Prologue", "wait 1");
		Assert.Contains("Prologue(Clone)", Run("show DialogParent"));
		Run(Back, "wait 1", "tap _settingDialog OnButtonDown_ExchangeInstrument", "wait 1");
		Assert.Contains("Popup_exInstrument(Clone)", Run("show DialogParent"));

		// Switching to Korean saves the choice in PlayerPrefs and sends the client back to the
		// login scene. The wait of 10 covers that reload.
		Run("tap _settingPanel/languageButton_kor", "wait 10");
		Assert.Equal("Korean", PlayerPrefs.GetString("DeviceLanguage"));
		Assert.Equal("3Login", Application.loadedLevelName);
		Restart();
		// After a full restart BGM is still off, so the option was saved and reloaded, not only
		// set in memory.
		Assert.False(GameData.GetInstance.on_off_BGM);
	}

	[Fact]
	public void Chat_sends_receives_switches_channel_and_adds_a_friend_from_a_line()
	{
		Account hero = Lobby("Ch");
		using (Pal pal = new Pal())
		using (WebSocket chat = new WebSocket("ws://127.0.0.1:" + ServerFixture.Port + "/chat"))
		{
			chat.Connect();
			// The raw chat socket joins channel 1, so it shares a channel with the player's chat.
			chat.Send(GameServer.ChatService.Frame("join", new Dictionary<string, object> { { "channel", 1 } }));
			// The player's own line comes back into the chat table after it is sent.
			Run("tap MainLobbyUI/Button_Chatting", "wait 1", "type Chatting(Clone)/_Input hello all", "tap Chatting(Clone) InputMessage", "wait 3");
			Assert.Contains("hello all", Run("show Chatting(Clone)/chatTable"));
			// The frame carries the Pal's nick and its usn as a string, so the line is tied to the
			// Pal's account. That lets the add-friend button on the line send a request to the
			// Pal.
			chat.Send(GameServer.ChatService.Frame("msg", new Dictionary<string, object> { { "type", "global" }, { "msg", "hi hero" }, { "nickname", pal.Nick }, { "userno", pal.Usn.ToString() } }));
			Run("wait 3");
			// The Pal's line is the chat item at index [2] of the table.
			Assert.Contains("hi hero", Run("show Chatting(Clone)/chatTable/ChattingLabelItem(Clone)[2]"));
			Run("tap Chatting(Clone)/chatTable/ChattingLabelItem(Clone)[2]/buttonGroup/Button_addfriend", "wait 2");
			lock (Store.Lock)
				Assert.True(Store.Find(pal.Usn).requestsFrom.ContainsKey(hero.usn));

			// Dismisses the request dialog, moves to channel 7 through the channel panel, and
			// sends a line there. The channel label must read the localized channel word followed
			// by "7".
			Run("tap DialogParent/UIPopup_Cast(Clone)/ButtonWidget/UIPopup_Button(Clone)", "tap Chatting(Clone) OnButtonDown_ShowChannelPanel", "type Chatting(Clone)/channelPopup/_Input_Channel 7",
				"tap Chatting(Clone)/channelPopup/Button_OK", "wait 2", "type Chatting(Clone)/_Input on seven", "tap Chatting(Clone) InputMessage", "wait 3");
			Assert.Contains("on seven", Run("show Chatting(Clone)/chatTable"));
			Assert.Contains(LocalizationManager.GetInstance.GetLanguageValue("ChatChannel") + "7", Run("show Chatting(Clone)/_ChannelLabel"));
		}
	}

	[Fact]
	public void Video_balloon_shows_and_stays_since_ads_are_never_ready()
	{
		Account hero = Lobby("Ad");
		Run("wait 1");
		// The balloon shows in the lobby after a one-second wait.
		Assert.Contains("balloon", Run("show AdBalloon"));
		// Touching the balloon does not remove it, and the server counts no ad view.
		Run("touch balloon ScreenDrag", "wait 2");
		Assert.Contains("balloon", Run("show AdBalloon"));
		lock (Store.Lock)
			Assert.Equal(0, hero.adViews);
	}

	[Fact]
	public void Notices_season_end_class_ladder_and_grade_badge()
	{
		// The entry popups are kept open because the notice popup's text is read first.
		Account hero = Lobby("Nt", true);
		Assert.Contains("Test server", Run("show MainLobbyUI/Popup_Notice(Clone)"));
		Run("tap MainLobbyUI/Popup_Notice(Clone) OnButtonDown_Close", "wait 2", "tap MainLobbyUI/Popup_Mission(Clone) OnButtonDown_Close", "wait 2",
			"tap MainLobbyUI/Popup_DailyGift(Clone) OnButtonDown_Close", "wait 2", "tap MainLobbyUI/Button_MyProfile", "wait 3");
		string profile = Run("show MainLobbyUI/_myProfilePopup");
		// A new account's profile shows the grade 0 badge and the localized current-grade label.
		Assert.Contains("<grade_0>", profile);
		Assert.Contains("userWindcnt \"" + LocalizationManager.GetInstance.GetLanguageValue("Text_CurGrade") + "\"", profile);
		Run(Back, "wait 1");

		lock (Store.Lock)
		{
			// With a season value and 4 grade points set on the server, the next start opens the
			// season-end popup. The badge there shows grade 1 with point_1_bg and without
			// point_2_bg.
			hero.season = "200001";
			hero.gradePoint = 4;
		}
		Restart();
		Run("wait 2");
		string badge = Run("show DialogParent/UserGradeInfo_Item(Clone)");
		Assert.Contains("<grade_1>", badge);
		Assert.Contains("point_1_bg", badge);
		Assert.DoesNotContain("point_2_bg", badge);
		Assert.Equal(SceneControlManager.en_Lobby_status.openSeasonOffPopup, SceneControlManager.GetInstance.lobbyStatus);
	}

	[Fact]
	public void Back_key_closes_each_lobby_screen()
	{
		Lobby("Bk");
		// Each pair is a lobby button and the screen it opens. Every screen must be visible after
		// the tap, gone after the back key, and leave lobbyStatus at main.
		foreach (string[] screen in new[]
		{
			new[] { "MainLobbyUI/Button_Friend", "PopUp_Social(Clone)" }, new[] { "MainLobbyUI/Button_Post", "PopUp_Post(Clone)" },
			new[] { "MainLobbyUI/Button_Rank", "PopUp_Ranking(Clone)" }, new[] { "MainLobbyUI/Button_Mission", "Popup_Mission(Clone)" },
			new[] { "MainLobbyUI/Button_Setting", "MainLobbyUI/_settingDialog" }, new[] { "MainLobbyUI/Button_MyProfile", "MainLobbyUI/_myProfilePopup" },
		})
		{
			Run("tap " + screen[0], "wait 3");
			Assert.DoesNotContain("no active object", Run("show " + screen[1]));
			Run(Back, "wait 2");
			Assert.Contains("no active object", Run("show " + screen[1]));
			Assert.Equal(SceneControlManager.en_Lobby_status.main, SceneControlManager.GetInstance.lobbyStatus);
		}
		// The chat button is tapped twice, after which lobbyStatus is openChatting; the back key
		// then returns it to main.
		Run("tap MainLobbyUI/Button_Chatting", "wait 1", "tap MainLobbyUI/Button_Chatting", "wait 1");
		Assert.Equal(SceneControlManager.en_Lobby_status.openChatting, SceneControlManager.GetInstance.lobbyStatus);
		Run(Back, "wait 1");
		Assert.Equal(SceneControlManager.en_Lobby_status.main, SceneControlManager.GetInstance.lobbyStatus);
		// With the help tip open over the settings, the back key closes only the tip, and
		// lobbyStatus stays at opensetting.
		Run("tap MainLobbyUI/Button_Setting", "wait 1", "tap _settingDialog OnButtonDown_help", "wait 1", Back, "wait 1");
		Assert.Contains("no active object", Run("show _settingDialog/tipPanel"));
		Assert.Equal(SceneControlManager.en_Lobby_status.opensetting, SceneControlManager.GetInstance.lobbyStatus);
	}
}
