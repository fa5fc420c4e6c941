/*
 * Login tests drive the client's first start, checking three cases. An offline start must show a
 * network notice. A first online start goes through the prologue and nickname registration, where
 * bad names are refused and the token saved in PlayerPrefs matches the server account; the next
 * start then logs straight in. A platform account number taken from the UNITY_ACCOUNT environment
 * variable must survive a logout and a login again.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Store = GameServer.Store;

// The start, the prologue, the version and token checks, a new player's registration and a
// returning player's login, driven through the player against the server stand-in.
[Collection("engine")]
public class LoginJobTests : IClassFixture<ServerFixture>
{
	[Fact]
	public void Offline_start_shows_the_notice_whose_button_goes_to_Splash()
	{
		// Reachability is set to offline before the start and restored in the finally block, so
		// later tests in the same collection run online even if an assert fails.
		Application.internetReachability = NetworkReachability.NotReachable;
		try
		{
			PlayerDriver.Start(true);
			string screen = PlayerDriver.Run("wait 1", "show DialogParent");
			Assert.Equal("2Intro", Application.loadedLevelName);
			Assert.Contains(LocalizationManager.GetInstance.GetLanguageValue("Check3GWifi"), screen);
			// The Run output reports a scene load as "== scene" followed by the scene name.
			Assert.Contains("== scene 1Splash", PlayerDriver.Run("tap DialogParent/UIPopup_Cast(Clone)/ButtonWidget/UIPopup_Button(Clone)", "wait 1"));
		}
		finally
		{
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}
		// The device language is saved in PlayerPrefs even on an offline start.
		Assert.False(string.IsNullOrEmpty(PlayerPrefs.GetString("DeviceLanguage")));
	}

	[Fact]
	public void New_player_registers_a_nickname_then_logs_straight_in_on_the_next_start()
	{
		PlayerDriver.Start(true);
		Assert.Contains("Button_Skip", PlayerDriver.Run("wait 3", "show Prologue"));
		PlayerDriver.Run("tap Prologue/Button_Skip", "wait 5");
		Assert.True(LoginManager.GetInstance.profilePanel.activeInHierarchy);

		// A one-letter name and a name with a space must each get a message dialog, and the server
		// must create no account with that name.
		foreach (string bad in new[] { "A", "a b" })
		{
			string refused = PlayerDriver.Run("type profilePanel/Label_NickName " + bad, "tap profilePanel/Button_Register", "wait 1", "show DialogParent");
			Assert.Contains("_msg", refused);
			PlayerDriver.Run("tap DialogParent/UIPopup_Cast(Clone)/ButtonWidget/UIPopup_Button(Clone)", "wait 1");
			Assert.Equal(0, Store.Accounts.Values.Count(a => a.nick == bad));
		}

		// The tick count makes the nick differ between runs, since the store keeps earlier
		// accounts.
		string nick = "Login" + Environment.TickCount % 100000;
		PlayerDriver.Run("type profilePanel/Label_NickName " + nick, "tap profilePanel/Button_Register", "wait 8");
		// Registration saves the server's token under the client's token key, so the next start
		// can log in without the profile panel.
		string token = PlayerPrefs.GetString(GameData.GetInstance._tokenKey);
		Assert.Equal(token, PlayerDriver.Account(nick).token);
		Assert.Contains("== scene 5Lobby", PlayerDriver.Run("tap TouchToStart", "wait 3"));
		Assert.Equal(nick, GameData.GetInstance.user.nickname);
		GameServer.Account acc = PlayerDriver.Account(nick);
		User user = GameData.GetInstance.user;
		Deck deck = GameData.GetInstance.characterList[2].deckList[0];
		// The values are compared as one array, so a failure shows every field of account, user,
		// default cards and first deck together.
		Assert.Equal(new object[] { acc.usn, acc.level, acc.tutorial, acc.userClass, acc.Grade, Store.DefaultCards, acc.decks[2][0].no, acc.decks[2][0].card },
			new object[] { user.usn, user.level, user.tutorial, user.userClass, user.grade, GameData.GetInstance.cards._defaultCard, deck.deckNo, deck.card });

		// Start(false) restarts with the saved token. The profile panel stays hidden and the same
		// nick is loaded.
		PlayerDriver.Start(false);
		PlayerDriver.Run("wait 8");
		Assert.False(LoginManager.GetInstance.profilePanel.activeInHierarchy);
		Assert.Equal(nick, GameData.GetInstance.user.nickname);
		Assert.Contains("== scene 5Lobby", PlayerDriver.Run("tap TouchToStart", "wait 3"));
	}

	[Fact]
	public void Platform_account_logs_in_logs_out_in_the_settings_and_logs_in_again()
	{
		// A six-digit account number that differs between runs, between 100000 and 199999 while
		// TickCount is not negative.
		string an = (100000 + Environment.TickCount % 100000).ToString();
		Environment.SetEnvironmentVariable("UNITY_ACCOUNT", an);
		try
		{
			string nick = PlayerDriver.NewPlayer("Acct");
			Assert.Equal(int.Parse(an), GameData.GetInstance.user.accountNO);
			// The settings' logout is confirmed with the dialog's button [1], which clears the
			// saved token at once.
			PlayerDriver.Run("tap ManagerGroup/TutorialManager OnButtonDown_Skip", "wait 1", "tap MainLobbyUI/Button_Setting", "wait 1",
				"tap _settingDialog OnButtonDown_ConnectHighbrow", "tap DialogParent/UIPopup_Cast(Clone)/ButtonWidget/UIPopup_Button(Clone)[1]");
			Assert.Equal("", PlayerPrefs.GetString(GameData.GetInstance._tokenKey));
			// After the wait, the client has logged in again with the same account number and
			// saved that account's token.
			PlayerDriver.Run("wait 9");
			Assert.Equal(PlayerDriver.Account(nick).token, PlayerPrefs.GetString(GameData.GetInstance._tokenKey));
			Assert.Contains("== scene 5Lobby", PlayerDriver.Run("tap TouchToStart", "wait 3"));
			Assert.Equal(nick, GameData.GetInstance.user.nickname);
		}
		finally
		{
			// Cleared in finally so that later tests register without an account number.
			Environment.SetEnvironmentVariable("UNITY_ACCOUNT", null);
		}
	}
}
