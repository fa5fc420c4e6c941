using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Account = GameServer.Account;
using Store = GameServer.Store;

[Collection("engine")]
public class BattleJobTests : IClassFixture<ServerFixture>
{
	const string Cancel = "tap \"DialogParent/UIPopup_Cast(Clone)/ButtonWidget/UIPopup_Button(Clone)\"";
	const string GiveUp = "tap \"DialogParent/UIPopup_Cast(Clone)/ButtonWidget/UIPopup_Button(Clone)[1]\"";

	static string Run(params string[] lines) { return PlayerDriver.Run(lines); }

	static string Text(string path) { return Run("show " + path).Split('"')[1]; }

	static string Lang(string key) { return LocalizationManager.GetInstance.GetLanguageValue(key); }

	// A new player past the tutorial (its skip) in the battle setting; returns the server's account.
	static Account BattleSetting()
	{
		string nick = PlayerDriver.NewPlayer("Battler");
		Run("tap ManagerGroup/TutorialManager OnButtonDown_Skip", "wait 1", "tap MainLobbyUI/Button_Battle", "wait 3");
		lock (Store.Lock)
			return Store.Accounts.Values.Single(a => a.nick == nick);
	}

	// From the battle setting in practice mode into the battle, past the start hand.
	static void Practice()
	{
		Run("tap BattleSettingScene/04_EnterBattle", "wait 25", "tap SelectionPanel/_ConfirmButton", "wait 8");
		Assert.Equal("6Battle", Application.loadedLevelName);
		Assert.True(BattleManager.GetInstance._isSelectDone);
	}

	static bool ResultShown() { return GameObject.Find("Popup_ResultGame(Clone)") != null; }

	[Fact]
	public void Battle_setting_changes_mode_seeks_and_cancels_a_match_chooses_the_deck_and_enters_practice()
	{
		BattleSetting();
		Assert.Equal(Lang("PraticeBattle"), Text("BattleSettingScene/BattleModetxt"));
		Run("tap BattleSettingScene/rightButton", "wait 1", "tap BattleSettingScene/rightButton", "wait 1");
		Assert.Equal(GameElements.en_mode.multiPlay_rank, GameData.GameMode);
		Assert.Equal(Lang("RankBattle"), Text("BattleSettingScene/BattleModetxt"));
		Assert.Equal((int)GameElements.en_mode.multiPlay_rank, PlayerPrefs.GetInt("BattleMode"));

		Run("tap BattleSettingScene/04_EnterBattle", "wait 7");
		Assert.Equal(Lang("BtnCancel"), Text("BattleSettingScene/Button_readytxt"));
		Run("tap BattleSettingScene/04_EnterBattle", "wait 2");
		Assert.Equal(Lang("startBattle"), Text("BattleSettingScene/Button_readytxt"));
		Assert.Equal(SceneControlManager.en_Lobby_status.battleSet_main, SceneControlManager.GetInstance.lobbyStatus);

		Run("tap BattleSettingScene/rightButton", "wait 1", "tap BattleSettingScene/02_TamerSkillBox", "wait 1");
		Assert.Equal(GameElements.en_mode.practice, GameData.GameMode);
		Assert.Equal(AssetManager.GetInstance._tamerSkillDictionary[(int)GameData.GetInstance.tamerIndex][3], Text("02_TamerSkillBox/skillNameTxt"));
		Run("tap BattleSettingScene/02_DeckselectBox", "wait 3", "tap \"07_item_scroll/pGrid/Custom_item(Clone)\"", "wait 3");
		Assert.Equal(Lang("StarterDeck"), Text("02_DeckselectBox/DeckNameTxt"));
		Assert.Equal(-1, GameData.GetInstance.characterList[(int)GameData.GetInstance.tamerIndex].GetDeckIndex());
		Practice();
		Assert.IsType<Episode_02>(BattleManager.GetInstance._AI);
	}

	[Fact]
	public void Practice_battle_runs_to_its_end_with_the_AI_taking_its_turns_the_result_is_sent_and_the_lobby_returns()
	{
		Account acc = BattleSetting();
		Practice();
		Tamer me = BattleManager.GetInstance.myTamerCompo, op = BattleManager.GetInstance.opTamerCompo;
		int aiTurns = 0, opStart = op.currentHealthPoint, opLowest = opStart;
		for (int i = 0; i < 30 && !ResultShown(); i++)
		{
			Run("wait 3", "tap TamerSkillButtonObj", "wait 6");
			opLowest = Math.Min(opLowest, op.currentHealthPoint);
			Run("tap TurnManager/_turnButton");
			if (ServerFixture.Pump(() => TurnManager.GetInstance._turnPlayer == BattleManager.en_tamer.opponentTamer, 5))
				aiTurns++;
			ServerFixture.Pump(() => ResultShown() || TurnManager.GetInstance._turnPlayer == BattleManager.en_tamer.myTamer && TurnManager.GetInstance._isWaitDone, 20);
		}
		Assert.True(ServerFixture.Pump(ResultShown, 20));
		Assert.True(aiTurns > 3);
		Assert.True(opLowest <= opStart - 2);
		bool won = op.currentHealthPoint <= 0;
		Assert.True(won || me.currentHealthPoint <= 0);
		Assert.Equal(won ? "banner_victory_bg" : "banner_defeat_bg", Run("show \"Popup_ResultGame(Clone)/_title_backImg\"").Split('<', '>')[1]);
		lock (Store.Lock)
			Assert.Equal(won ? 1 : 0, acc.wins.Sum());
		Assert.True(ServerFixture.Pump(() => GameObject.Find("Popup_ResultGame(Clone)/_commitButton") != null, 20));
		Run("tap \"Popup_ResultGame(Clone)/_commitButton\"", "wait 3");
		Assert.Equal("5Lobby", Application.loadedLevelName);
	}

	[Fact]
	public void Emote_history_pause_and_give_up_in_a_practice_battle_which_counts_as_a_loss_and_a_practice_mission()
	{
		Account acc = BattleSetting();
		lock (Store.Lock)
		{
			acc.missions.RemoveAll(m => m.no == 0);
			acc.missions.Insert(0, new GameServer.Mission { no = 0 });
		}
		Run("tap ManagerGroup/MissionManager RequestMission", "wait 2");
		Practice();
		Run("tap TalkconObj OnclickTamer", "wait 1", "tap Talkon/_subTalkonGroup/bubble1/background", "wait 1");
		Assert.Equal(TalkconUI.FindObjectOfType<TalkconData>().talkonText[1], Text("Talkon/_myMainBubble/text"));

		Run("tap TurnManager/_turnButton", "wait 15");
		Assert.Contains("summeryPrefab(Clone)", Run("show BattleHistory/summeryGrid"));

		Run("tap TurnManager/_battleExitButton", "wait 1");
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(Lang("WantGiveUP"), Text("DialogParent/UIPopup_Cast(Clone)/_msg"));
		Run(Cancel, "wait 1");
		Assert.Equal(ConfigGame.battleSpeed, Time.timeScale);

		Run("tap TurnManager/_battleExitButton", "wait 1", GiveUp);
		Assert.True(ServerFixture.Pump(ResultShown, 20));
		lock (Store.Lock)
		{
			Assert.Equal(1, acc.losses.Sum());
			Assert.Equal(1, acc.missions.Single(m => m.no == 0).prog);
		}
	}
}
