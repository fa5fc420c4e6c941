/*
 * Walks the tutorial stage by stage, including its battle, and its skip. Each test starts a new
 * player. For stages above 0, the stage is written on the server's account and the game is
 * restarted so the client picks it up. Each step is advanced by tapping the full-screen button and
 * checked by its index and bubble text. Lobby-side steps are numbered (stage + 1) × 100 + n, so
 * stage 2 runs 301 to 312, while battle steps run 2 to 9. Checks also cover which buttons the step
 * leaves enabled and when the server's stage moves on.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static PlayerDriver;
using Account = GameServer.Account;
using Store = GameServer.Store;

[Collection("engine")]
public class TutorialJobTests : IClassFixture<ServerFixture>
{
	/// <summary>
	/// Tapping the full-screen tutorial button advances one host step.
	/// </summary>
	const string Screen = "tap TutorialUI/_screenButton";
	/// <summary>
	/// Accepts the confirmation dialog that the deck's recommend and save buttons open.
	/// </summary>
	const string Confirm = "tap DialogParent/UIPopup_Cast(Clone)/ButtonWidget/UIPopup_Button(Clone)";

	static TutorialManager Tuto { get { return TutorialManager.GetInstance; } }

	static int Stage(Account acc)
	{
		// Read under Store.Lock because the server thread writes the stage.
		lock (Store.Lock)
			return acc.tutorial;
	}

	// A new player in the lobby at the start of the given tutorial stage (the server holds the stage).
	static Account AtStage(int stage)
	{
		Account acc = PlayerDriver.Account(PlayerDriver.NewPlayer("Pupil"));
		// Stage 0 is where NewPlayer already leaves a player; any other stage needs the server
		// value changed and a restart, since the client only learns it when it signs in.
		if (stage > 0)
		{
			lock (Store.Lock)
				acc.tutorial = stage;
			Restart();
		}
		Assert.Equal("5Lobby", Application.loadedLevelName);
		return acc;
	}

	// The host's step on screen: its index and its bubble's text.
	static void Host(int step, string text)
	{
		Assert.Equal(step, Tuto.currentTuto_index);
		Assert.True(Tuto.tutoUICpmpo._screenButton.activeInHierarchy);
		Assert.Equal(text, Tuto.tutoUICpmpo._tutorialMessage.text);
	}

	/// <summary>
	/// The tutorial locks a button by disabling its BoxCollider; a path that is not found throws
	/// instead of returning false.
	/// </summary>
	static bool Unlocked(string path) { return GameObject.Find(path).GetComponent<BoxCollider>().enabled; }

	[Fact]
	public void Stage0_lobby_steps_lock_the_lobby_and_lead_to_the_battle_setting()
	{
		AtStage(0);
		Assert.True(Tuto.tutoUICpmpo.button_skip.activeInHierarchy);
		Host(101, "Welcome to the lobby!");
		GameObject battle = GameObject.Find("MainLobbyUI/04_Battle_Button");
		// The battle button is moved to a known spot so the arrow's placement can be checked: it
		// should sit 0.3 units above the button, at y = -1.7.
		battle.transform.position = new Vector3(5f, -2f, 0f);
		Run(Screen, "wait 1");
		Host(102, "From here you can battle\nbuild decks and visit the shop.");
		Run(Screen, "wait 1");
		Host(103, "Let's start with a battle.");
		Run(Screen, "wait 3");
		Assert.Equal(104, Tuto.currentTuto_index);
		Assert.Equal(new Vector3(5f, -1.7f, 0f), Tuto.tutoUICpmpo.arrowParent.transform.position);
		Assert.True(Unlocked("MainLobbyUI/04_Battle_Button"));
		Assert.False(Unlocked("MainLobbyUI/Button_Friend"));
		Assert.False(Unlocked("MainLobbyUI/03_CardBookButton"));
		// The Friend button is locked, so tapping it must not open the social popup.
		Run("tap MainLobbyUI/Button_Friend", "wait 2");
		Assert.Null(GameObject.Find("PopUp_Social(Clone)"));
		Run("tap MainLobbyUI/04_Battle_Button", "wait 3");
		Host(105, "Choose a deck and enter the battle.");
		Run(Screen, "wait 3");
		Assert.Equal(106, Tuto.currentTuto_index);
		Assert.True(Tuto.tutoUICpmpo.arrowParent.activeInHierarchy);
		Assert.Equal(GameElements.en_mode.practice, GameData.GameMode);
	}

	[Fact]
	public void Stage0_battle_shows_its_boxes_and_its_end_win_or_lose_is_stage_1()
	{
		Account acc = AtStage(0);
		// Replays lobby steps 101 to 105 to reach step 106 on the battle setting.
		Run(Screen, "wait 1", Screen, "wait 1", Screen, "wait 3", "tap MainLobbyUI/04_Battle_Button", "wait 3", Screen, "wait 3");
		TutorialUI ui = Tuto.tutoUICpmpo;
		// Known pointer positions, so the battle check can tell the bottom pointer is shown at the
		// position set here.
		ui._arrowPointerTop.transform.localPosition = new Vector3(0f, 200f, 0f);
		ui._arrowPointerBottom.transform.localPosition = new Vector3(0f, -200f, 0f);
		Run("tap BattleSettingScene/04_EnterBattle", "wait 25");
		Assert.Equal("6Battle", Application.loadedLevelName);
		Assert.Equal(2, Tuto.currentTuto_index);
		Assert.Equal("Pick the cards you want to swap\nthen press the button.", ui._boxMessage.text);
		Assert.True(ui._arrowPointerBottom.gameObject.activeSelf);
		Assert.Equal(-200f, ui._arrowPointerBottom.transform.localPosition.y);
		Run(Screen, "wait 2");
		Assert.Equal(3, Tuto.currentTuto_index);
		Run(Screen, "wait 2", "tap SelectionPanel/_ConfirmButton");
		// Confirming the swap is followed by the opponent side, so the test pumps frames until
		// step 4 shows with its button and the turn is the player's.
		Assert.True(ServerFixture.Pump(() => Tuto.currentTuto_index == 4 && ui._screenButton.activeSelf, 10));
		Assert.Equal(BattleManager.en_tamer.myTamer, TurnManager.GetInstance._turnPlayer);
		for (int step = 4; step <= 9; step++)
		{
			Assert.Equal(step, Tuto.currentTuto_index);
			Run(Screen, "wait 2");
		}
		// Going through all battle steps does not raise the stage; only the end of the battle
		// does.
		Assert.Equal(0, Stage(acc));
		// Setting the player's health to 1 and ending the turn brings up the result popup, after
		// which the stage reaches 1 on the server and then on the client.
		BattleManager.GetInstance.myTamerCompo.currentHealthPoint = 1;
		Run("tap TurnManager/_turnButton");
		Assert.True(ServerFixture.Pump(() => GameObject.Find("Popup_ResultGame(Clone)") != null, 10));
		Assert.True(ServerFixture.Pump(() => Stage(acc) == 1, 5));
		Assert.Equal(1, GameData.GetInstance.user.tutorial);
	}

	[Fact]
	public void Stage1_mail_gift_is_opened_received_and_is_stage_2()
	{
		Account acc = AtStage(1);
		Host(201, "You have new mail.");
		Run(Screen, "wait 2");
		Assert.Equal(202, Tuto.currentTuto_index);
		Assert.True(Unlocked("robi_mailbox"));
		Run("touch robi_mailbox ScreenDrag", "wait 3");
		Host(203, "Gifts arrive in your mailbox.");
		Run(Screen, "wait 2");
		Assert.Equal(204, Tuto.currentTuto_index);
		Run("tap \"PopUp_Post(Clone)/pScrollView/pWrapContent/Messageitem_Post(Clone)\" OnButtonDown_Detail", "wait 2");
		// Opening the mail detail skips index 205 and moves straight from 204 to 206.
		Assert.Equal(206, Tuto.currentTuto_index);
		Run("tap PopUp_Post(Clone)/_detailPopup/08_Button_Open", "wait 10");
		Host(207, "You received new cards!");
		// The stage is already 2, and the mail gone, as soon as the gift is opened, before its
		// cards are revealed.
		Assert.Equal(2, Stage(acc));
		lock (Store.Lock)
			Assert.Empty(acc.mail);
		Run(Screen, "wait 2");
		Run(Enumerable.Range(0, 5).Select(i => "touch Popup_BoosterPackEffectObj(Clone)/CardBoosterItem(Clone)" + i).ToArray());
		Run("wait 3", "tap Popup_BoosterPackEffectObj(Clone)/02_Button_Recieve", "wait 3");
		Assert.Equal(208, Tuto.currentTuto_index);
		Run("tap PopUp_Post(Clone)/Button_Close", "wait 3");
		// Closing the mailbox goes straight on to stage 2's first step without a restart.
		Host(301, "Let's build a deck with your new cards.");
	}

	[Fact]
	public void Stage2_card_book_fills_and_saves_a_deck_and_is_stage_3()
	{
		Account acc = AtStage(2);
		Host(301, "Let's build a deck with your new cards.");
		Run(Screen, "wait 2");
		Assert.Equal(302, Tuto.currentTuto_index);
		Assert.True(Unlocked("MainLobbyUI/03_CardBookButton"));
		Assert.False(Unlocked("MainLobbyUI/04_Battle_Button"));
		Run("tap MainLobbyUI/03_CardBookButton", "wait 8");
		Assert.Equal("7CardDeck", Application.loadedLevelName);
		Host(303, "Here you can see all your cards.");
		Run(Screen, "wait 2");
		Host(304, "You can also make and break cards here.");
		Run(Screen, "wait 2");
		Assert.Equal(305, Tuto.currentTuto_index);
		Assert.True(Unlocked("04_Button_EditDeck"));
		Assert.False(Unlocked("Button_PageRight"));
		Run("tap 04_Button_EditDeck", "wait 9");
		Host(306, "A deck holds 30 cards.");
		Run(Screen, "wait 2");
		Assert.Equal(307, Tuto.currentTuto_index);
		// Recommend fills the deck, and after confirming, the step jumps from 307 to 309.
		Run("tap 04_Button_Recommend", "wait 1", Confirm, "wait 5");
		Host(309, "Your deck is ready.");
		Run(Screen, "wait 3");
		Assert.Equal(310, Tuto.currentTuto_index);
		Assert.True(Unlocked("05_Button_Save"));
		Run("tap 05_Button_Save", "wait 3", Confirm, "wait 3");
		Assert.Equal(312, Tuto.currentTuto_index);
		Assert.Equal(3, Stage(acc));
		lock (Store.Lock)
			Assert.Equal(30, acc.decks[0][0].card.Split(',').Length);
		Run("tap 02_Button_close", "wait 8");
		Host(401, "Let's visit the shop.");
	}

	[Fact]
	public void Stage3_shop_buys_and_opens_a_pack_and_is_stage_4()
	{
		Account acc = AtStage(3);
		Host(401, "Let's visit the shop.");
		Run(Screen, "wait 2");
		Host(402, "You can buy card packs with gold.");
		Run(Screen, "wait 3");
		Assert.Equal(403, Tuto.currentTuto_index);
		Assert.True(Unlocked("MainLobbyUI/01_ShopButton"));
		Run("tap MainLobbyUI/01_ShopButton", "wait 5");
		Assert.Equal("8Shop", Application.loadedLevelName);
		Host(404, "Card packs hold new cards.");
		// During this step the gold pack slot 1001 stays locked; the tutorial only lets slot 1002
		// be bought.
		Assert.False(Unlocked("02_ShopUI/pGrid/1001_ShopItemSlot(Clone)"));
		Run(Screen, "wait 2");
		Host(405, "Let's buy one.");
		Run(Screen, "wait 2");
		Assert.Equal(406, Tuto.currentTuto_index);
		Run("tap 02_ShopUI/pGrid/1002_ShopItemSlot(Clone)", "wait 2");
		Assert.Equal(407, Tuto.currentTuto_index);
		Run("tap _popup_Purchase/03_Button_purchase", "wait 5");
		Host(408, "Open your card pack.");
		// Stage 4 is recorded once the purchase completes, before the pack is opened.
		Assert.Equal(4, Stage(acc));
		Run(Screen, "wait 1");
		Run(Enumerable.Range(0, 5).Select(i => "touch Popup_BoosterPackEffectObj/CardBoosterItem(Clone)" + i).ToArray());
		Run("wait 5");
		Host(409, "Great cards!");
		Run(Screen, "wait 2");
		Host(410, "They are added to your collection.");
		Run(Screen, "wait 2");
		Assert.Equal(411, Tuto.currentTuto_index);
		Run("tap Popup_BoosterPackEffectObj/02_Button_Recieve", "wait 3");
		Assert.Equal(412, Tuto.currentTuto_index);
		Assert.True(Unlocked("Button_ReturnToLobby"));
		Run("tap Button_ReturnToLobby", "wait 5");
		Host(501, "Missions give you rewards.");
	}

	[Fact]
	public void Stage4_missions_end_the_tutorial_at_stage_5_and_unlock_the_lobby()
	{
		Account acc = AtStage(4);
		Host(501, "Missions give you rewards.");
		Run(Screen, "wait 2");
		Assert.Equal(502, Tuto.currentTuto_index);
		Assert.True(Unlocked("MainLobbyUI/MissionButton"));
		Assert.False(Unlocked("MainLobbyUI/Button_Friend"));
		Run("tap MainLobbyUI/MissionButton", "wait 3");
		Host(503, "Clear missions to earn gold.");
		Run(Screen, "wait 2");
		Host(504, "Good luck tamer!");
		Run(Screen, "wait 3");
		// The last screen tap ends the tutorial; stage 5 marks it finished on both sides, and the
		// lobby's other buttons are unlocked again.
		Assert.Equal(5, Stage(acc));
		Assert.Equal(5, GameData.GetInstance.user.tutorial);
		Assert.False(Tuto._isTutorialPlay);
		Assert.True(Unlocked("MainLobbyUI/Button_Friend"));
	}

	[Fact]
	public void Skip_ends_the_tutorial_from_the_lobby_or_midway_and_a_finished_account_gets_none()
	{
		Account acc = AtStage(0);
		Host(101, "Welcome to the lobby!");
		Run("tap TutorialUI/button_skip", "wait 2");
		// The skip reaches the server asynchronously, so frames are pumped until the stage reads
		// 5; the notice popup then opens.
		Assert.True(ServerFixture.Pump(() => Stage(acc) == 5, 5));
		Assert.False(Tuto._isTutorialPlay);
		Assert.False(Tuto.tutoUICpmpo._screenButton.activeSelf);
		Assert.False(Tuto.tutoUICpmpo.button_skip.activeSelf);
		Assert.True(Unlocked("MainLobbyUI/Button_Friend"));
		Assert.NotNull(GameObject.Find("Popup_Notice(Clone)"));

		// A restart with the finished account must not start the tutorial again, and shows the
		// notice instead.
		Restart();
		Assert.Equal("5Lobby", Application.loadedLevelName);
		Assert.False(Tuto._isTutorialPlay);
		Assert.False(Tuto.tutoUICpmpo._screenButton.activeSelf);
		Assert.NotNull(GameObject.Find("Popup_Notice(Clone)"));

		// A second player skips midway, at step 305 where Button_PageRight is locked; the skip
		// must unlock it and hide the arrow.
		acc = AtStage(2);
		Run(Screen, "wait 2", "tap MainLobbyUI/03_CardBookButton", "wait 8", Screen, "wait 2", Screen, "wait 2");
		Assert.Equal(305, Tuto.currentTuto_index);
		Assert.False(Unlocked("Button_PageRight"));
		Run("tap ManagerGroup/TutorialManager OnButtonDown_Skip", "wait 2");
		Assert.True(ServerFixture.Pump(() => Stage(acc) == 5, 5));
		Assert.True(Unlocked("Button_PageRight"));
		Assert.False(Tuto.tutoUICpmpo.arrowParent.activeSelf);
	}
}
