/*
 * Drives the running game client end to end against a fixture server, using scripted taps, drags,
 * touches and waits, and checks the battle setting, practice battles, card play, skill targeting,
 * evolution, shapeshifting and giving up. BattleSetting, Practice and PracticeTurn chain together,
 * taking a fresh player from sign-up into battle and then to the player's first turn, and each
 * test starts from one of them. ToHand, InHand and Play move cards directly in the board data so a
 * test does not depend on a lucky draw. PathOf builds the quoted scene paths that drag commands
 * need. Server state is read through the Account that BattleSetting returns, always under
 * Store.Lock, and the "engine" collection keeps these tests from running in parallel.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static PlayerDriver;
using Account = GameServer.Account;
using Store = GameServer.Store;

[Collection("engine")]
public class BattleJobTests : IClassFixture<ServerFixture>
{
	/// <summary>
	/// Both buttons share one name inside the cast popup, so the "[1]" index picks the second
	/// same-named sibling, the same indexing that PathOf produces.
	/// </summary>
	const string Cancel = "tap \"DialogParent/UIPopup_Cast(Clone)/ButtonWidget/UIPopup_Button(Clone)\"";
	const string GiveUp = "tap \"DialogParent/UIPopup_Cast(Clone)/ButtonWidget/UIPopup_Button(Clone)[1]\"";

	/// <summary>
	/// Assertions compare against the localized value of a key, so they hold whatever language the
	/// manager has loaded.
	/// </summary>
	static string Lang(string key) { return LocalizationManager.GetInstance.GetLanguageValue(key); }

	// A new player past the tutorial (its skip) in the battle setting; returns the server's account.
	static Account BattleSetting()
	{
		string nick = PlayerDriver.NewPlayer("Battler");
		// The skip is invoked as a method on the TutorialManager object, and the battle button is
		// then tapped in the lobby. The waits give each scene load time before the next step.
		Run("tap ManagerGroup/TutorialManager OnButtonDown_Skip", "wait 1", "tap MainLobbyUI/Button_Battle", "wait 3");
		return PlayerDriver.Account(nick);
	}

	// From the battle setting in practice mode into the battle, past the start hand.
	static void Practice()
	{
		// Entering in practice mode loads the battle scene, which is why the wait is long.
		// Confirming the selection panel accepts the start hand. The asserts check that the scene
		// is the battle and that the selection has finished.
		Run("tap BattleSettingScene/04_EnterBattle", "wait 25", "tap SelectionPanel/_ConfirmButton", "wait 8");
		Assert.Equal("6Battle", Application.loadedLevelName);
		Assert.True(BattleManager.GetInstance._isSelectDone);
	}

	// Into a practice battle up to the player's first turn.
	static void PracticeTurn()
	{
		BattleSetting();
		Practice();
		// This fails the test if the player's turn does not arrive within the pump limit of 30.
		Assert.True(ServerFixture.Pump(MyTurn, 30));
		Run("wait 2");
	}

	/// <summary>
	/// The result popup appears in the scene only once a battle has ended, so its presence is the
	/// end-of-battle test.
	/// </summary>
	static bool ResultShown() { return GameObject.Find("Popup_ResultGame(Clone)") != null; }

	[Fact]
	public void Battle_setting_changes_mode_seeks_and_cancels_a_match_chooses_the_deck_and_enters_practice()
	{
		BattleSetting();
		Assert.Equal(Lang("PraticeBattle"), Text("BattleSettingScene/BattleModetxt"));
		// Two right taps move the mode from practice to rank. The chosen mode is also persisted
		// under the "BattleMode" PlayerPrefs key as its enum value.
		Run("tap BattleSettingScene/rightButton", "wait 1", "tap BattleSettingScene/rightButton", "wait 1");
		Assert.Equal(GameElements.en_mode.multiPlay_rank, GameData.GameMode);
		Assert.Equal(Lang("RankBattle"), Text("BattleSettingScene/BattleModetxt"));
		Assert.Equal((int)GameElements.en_mode.multiPlay_rank, PlayerPrefs.GetInt("BattleMode"));

		// Entering in rank mode starts a match search, so the button text turns into the cancel
		// label. Tapping it again stops the search, restores the start label and leaves the lobby
		// status on the battle-setting main screen.
		Run("tap BattleSettingScene/04_EnterBattle", "wait 7");
		Assert.Equal(Lang("BtnCancel"), Text("BattleSettingScene/Button_readytxt"));
		Run("tap BattleSettingScene/04_EnterBattle", "wait 2");
		Assert.Equal(Lang("startBattle"), Text("BattleSettingScene/Button_readytxt"));
		Assert.Equal(SceneControlManager.en_Lobby_status.battleSet_main, SceneControlManager.GetInstance.lobbyStatus);

		// A third right tap from the start comes back round to practice, which shows that the mode
		// list wraps.
		Run("tap BattleSettingScene/rightButton", "wait 1", "tap BattleSettingScene/02_TamerSkillBox", "wait 1");
		Assert.Equal(GameElements.en_mode.practice, GameData.GameMode);
		Assert.Equal(AssetManager.GetInstance._tamerSkillDictionary[(int)GameData.GetInstance.tamerIndex][3], Text("02_TamerSkillBox/skillNameTxt"));
		Run("tap BattleSettingScene/02_DeckselectBox", "wait 3", "tap \"07_item_scroll/pGrid/Custom_item(Clone)\"", "wait 3");
		Assert.Equal(Lang("StarterDeck"), Text("02_DeckselectBox/DeckNameTxt"));
		// Picking the starter deck stores -1 as the tamer's deck index.
		Assert.Equal(-1, GameData.GetInstance.characterList[(int)GameData.GetInstance.tamerIndex].GetDeckIndex());
		Practice();
		// A practice battle uses an Episode_02 AI as the opponent.
		Assert.IsType<Episode_02>(BattleManager.GetInstance._AI);
	}

	[Fact]
	public void Practice_battle_runs_to_its_end_with_the_AI_taking_its_turns_the_result_is_sent_and_the_lobby_returns()
	{
		Account acc = BattleSetting();
		Practice();
		Tamer me = BattleManager.GetInstance.myTamerCompo, op = BattleManager.GetInstance.opTamerCompo;
		// opLowest records the lowest opponent health seen after each skill cast, so damage dealt
		// during the battle is counted even when the final health differs.
		int aiTurns = 0, opStart = op.currentHealthPoint, opLowest = opStart;
		// Each pass casts the tamer skill, ends the turn, counts an AI turn if the opponent takes
		// over within 5, then waits up to 20 for either the result or the player's next turn. The
		// loop stops when neither arrives, or after 30 passes.
		for (int i = 0; i < 30 && !ResultShown(); i++)
		{
			Run("wait 3", "tap TamerSkillButtonObj", "wait 6");
			opLowest = Math.Min(opLowest, op.currentHealthPoint);
			Run("tap TurnManager/_turnButton");
			if (ServerFixture.Pump(() => TurnManager.GetInstance._turnPlayer == BattleManager.en_tamer.opponentTamer, 5))
				aiTurns++;
			if (!ServerFixture.Pump(() => ResultShown() || MyTurn(), 20))
				break;
		}
		Assert.True(ServerFixture.Pump(ResultShown, 20));
		Assert.True(aiTurns > 3);
		// Casting the tamer skill over the whole battle must have taken at least 2 health from the
		// opponent at some point.
		Assert.True(opLowest <= opStart - 2);
		// The outcome is read from health: the player won if the opponent is at zero or below.
		// Otherwise the player's own health must be at zero or below.
		bool won = op.currentHealthPoint <= 0;
		Assert.True(won || me.currentHealthPoint <= 0);
		// The show output carries the sprite name between the first '<' and '>'. For example,
		// "img<banner_victory_bg>" splits into "img", "banner_victory_bg" and "", so index 1 is
		// the name.
		Assert.Equal(won ? "banner_victory_bg" : "banner_defeat_bg", Run("show \"Popup_ResultGame(Clone)/_title_backImg\"").Split('<', '>')[1]);
		// The server records a win as exactly one entry added to wins, and a loss adds nothing
		// there.
		lock (Store.Lock)
			Assert.Equal(won ? 1 : 0, acc.wins.Sum());
		Assert.True(ServerFixture.Pump(() => GameObject.Find("Popup_ResultGame(Clone)/_commitButton") != null, 20));
		// Committing the result takes the client back to the lobby scene.
		Run("tap \"Popup_ResultGame(Clone)/_commitButton\"", "wait 3");
		Assert.Equal("5Lobby", Application.loadedLevelName);
	}

	/// <summary>
	/// _isWaitDone must also be set, so the turn counts as the player's only after its start-up
	/// wait is over.
	/// </summary>
	static bool MyTurn() { return TurnManager.GetInstance._turnPlayer == BattleManager.en_tamer.myTamer && TurnManager.GetInstance._isWaitDone; }

	// The player's path of a card on the board: its zone, then its name, indexed among same-named active siblings.
	static string PathOf(GameObject card, string under = "")
	{
		Transform zone = card.transform.parent;
		int k = 0;
		// This counts the earlier siblings that are active and share the card's name. For example,
		// with siblings A, B, an inactive A, then the card A, k is 1 and the path ends "A[1]".
		// When k is 0 the index is omitted.
		for (int i = 0; zone.GetChild(i) != card.transform; i++)
			if (zone.GetChild(i).gameObject.activeSelf && zone.GetChild(i).name == card.name)
				k++;
		// The optional under suffix reaches a child of the card, such as "/04_Card_Creature" for a
		// creature's body on the board.
		return "\"3D_GameBoard/" + zone.name + "/" + card.name + (k > 0 ? "[" + k + "]" : "") + under + "\"";
	}

	/// <summary>
	/// This is true when any skill effect on the card has the given kind, and false for an empty
	/// effect list.
	/// </summary>
	static bool Has(GameObject card, SkillElements.en_SkillEffect effect) { return card.GetComponent<Card>().skillEffectList.Any(e => e.effect == effect); }

	[Fact]
	public void The_player_drags_creatures_from_its_hand_onto_the_board_and_attacks_with_one_the_guardian_or_else_the_enemy_tamer()
	{
		BattleSetting();
		Practice();
		Tamer me = BattleManager.GetInstance.myTamerCompo, op = BattleManager.GetInstance.opTamerCompo;
		const string Enemy = "Tamer_op/04_Card_Creature";
		bool played = false, attacked = false;
		// The loop allows at most 10 turns and stops as soon as an attack has been made. Each turn
		// it waits up to 30 for the player's turn or the result, and it stops if the battle has
		// ended.
		for (int turn = 0; turn < 10 && !attacked && ServerFixture.Pump(() => MyTurn() || ResultShown(), 30) && !ResultShown(); turn++)
		{
			Run("wait 2");
			// A creature the turn's mana pays for, drawn from the deck, so the game never hangs on a hand of spells.
			Card drawn = BattleBoard._myDeckZone._zone.Select(g => g.GetComponent<Card>()).FirstOrDefault(c => c.GetIsCreature() && c.currentCost <= int.Parse(me._thisTurn_Mana));
			if (drawn != null)
			{
				ToHand(drawn);
				BattleManager.GetInstance.drawHighlight.HandZoneHighLight();
			}
			Card card;
			// The hand is searched again after every drag, and only creatures the highlighter lit
			// are picked. Each drag must move its card to the board, as the asserts check, or the
			// same card would be chosen again.
			while ((card = BattleBoard._myHandZone._zone.Select(g => g.GetComponent<Card>()).FirstOrDefault(c => c.GetIsCreature() && BattleManager.GetInstance.drawHighlight._handzoneHighLight.Contains(c.gameObject))) != null)
			{
				int mana = int.Parse(me._thisTurn_Mana), hand = BattleBoard._myHandZone.Count;
				// A creature is summoned by dropping it on the board, and the enemy tamer's body
				// serves as the drop point.
				Run("drag " + PathOf(card.gameObject) + " " + Enemy, "wait 4");
				Assert.Equal(hand - 1, BattleBoard._myHandZone.Count);
				Assert.Contains(card.gameObject, BattleBoard._myBattleZone._zone);
				// Summoning spends exactly the card's cost. For example, 5 mana with a cost of 3
				// leaves 2.
				Assert.Equal(mana - card.currentCost, int.Parse(me._thisTurn_Mana));
				played = true;
			}
			// An attacker needs an action point left and must not carry LockActive.
			Card attacker = BattleBoard._myBattleZone._zone.Select(g => g.GetComponent<Card>()).FirstOrDefault(c => c.currentActivepoint > 0 && !Has(c.gameObject, SkillElements.en_SkillEffect.LockActive));
			if (attacker != null)
			{
				// If the enemy has any guardian, the attack goes to the first one. hp is captured
				// from whichever target is chosen.
				GameObject guard = BattleBoard._opponentBattleZone._zone.FirstOrDefault(g => Has(g, SkillElements.en_SkillEffect.Guardian));
				int hp = guard != null ? guard.GetComponent<Card>().currentHealthPoint : op.currentHealthPoint, ap = attacker.currentActivepoint;
				Run("drag " + PathOf(attacker.gameObject, "/04_Card_Creature") + " " + (guard != null ? PathOf(guard, "/04_Card_Creature") : Enemy), "wait 4");
				Assert.Equal(ap - 1, attacker.currentActivepoint);
				if (guard == null)
					Assert.Equal(hp - attacker.currentAttackPoint, op.currentHealthPoint);
				else
					Assert.True(guard.GetComponent<Card>().currentHealthPoint < hp || !BattleBoard._opponentBattleZone._zone.Contains(guard));
				attacked = true;
			}
			Run("tap TurnManager/_turnButton");
			// The result of this call is ignored, because the loop condition waits for the next
			// turn anyway.
			ServerFixture.Pump(() => !MyTurn(), 5);
		}
		Assert.True(played && attacked);
	}

	[Fact]
	public void A_one_target_spell_asks_for_its_target_it_goes_back_to_the_hand_dropped_on_the_board_and_hits_the_enemy_tamer_dropped_on_it()
	{
		PracticeTurn();
		// Fire Bolt is found by the name printed on the card face. First throws if the deck holds
		// no such card, so the test needs one.
		Func<GameObject, bool> bolt = g => g.GetComponent<Card>().front_Card_Name_txt.text == "Fire Bolt";
		GameObject card = BattleBoard._myHandZone._zone.FirstOrDefault(bolt);
		if (card == null)
		{
			card = BattleBoard._myDeckZone._zone.First(bolt);
			ToHand(card.GetComponent<Card>());
			BattleManager.GetInstance.drawHighlight.HandZoneHighLight();
		}
		Tamer me = BattleManager.GetInstance.myTamerCompo, op = BattleManager.GetInstance.opTamerCompo;
		int mana = int.Parse(me._thisTurn_Mana), hp = op.currentHealthPoint;
		// Dropping the one-target spell on the empty board does not cast it. The card stays in the
		// hand and no mana is spent.
		Run("drag " + PathOf(card) + " 3D_GameBoard/TCG_BATTLE_01", "wait 3");
		Assert.Contains(card, BattleBoard._myHandZone._zone);
		Assert.Equal(mana, int.Parse(me._thisTurn_Mana));
		// Dropping the spell on the enemy tamer casts it, costing 1 mana and dealing 2 damage.
		Run("drag " + PathOf(card) + " Tamer_op/04_Card_Creature", "wait 4");
		Assert.DoesNotContain(card, BattleBoard._myHandZone._zone);
		Assert.Equal(mana - 1, int.Parse(me._thisTurn_Mana));
		Assert.Equal(hp - 2, op.currentHealthPoint);
	}

	[Fact]
	public void A_skill_target_prompt_is_answered_by_a_touch_on_a_lit_target_with_stc_and_refuses_one_not_lit()
	{
		PracticeTurn();
		BattleManager bm = BattleManager.GetInstance;
		// Only the enemy tamer is lit as a valid target before the prompt coroutine starts.
		bm.drawHighlight.EnableHighlightCreature(bm.tamer_my, new System.Collections.Generic.List<GameObject> { bm.tamer_op }, true);
		bm.StartCoroutine(bm.SelectSkillTarget("Deal 2 damage to an enemy."));
		// Touching the player's own tamer, which is not lit, leaves the selection open and shows
		// the need-target error.
		Run("wait 1", "touch Tamer_my/04_Card_Creature", "wait 1");
		Assert.False(bm._isSelectDone);
		Assert.Contains(DialogMessages.errorMessage_needSelectTarget, Run("show LabelMessageObj"));
		// Touching the lit enemy completes the selection and stores it in
		// BattleData.communicationTargetCard.
		Run("touch Tamer_op/04_Card_Creature", "wait 1");
		Assert.True(bm._isSelectDone);
		Assert.Same(bm.tamer_op, BattleData.communicationTargetCard);
	}

	[Fact]
	public void Emote_history_pause_and_give_up_in_a_practice_battle_which_counts_as_a_loss_and_a_practice_mission()
	{
		Account acc = BattleSetting();
		lock (Store.Lock)
		{
			// Any mission 0 is removed first, so the Single check later finds exactly one. The
			// entry at the head of the list is then set to mission 0 with progress 2, already
			// seen.
			acc.missions.RemoveAll(m => m.no == 0);
			acc.missions[0] = new GameServer.Mission { no = 0, prog = 2, seen = true };
		}
		// Clearing the client list before the request makes the pump below wait for fresh data
		// from the server.
		MissionManager.GetInstance.MissionList.Clear();
		Run("tap ManagerGroup/MissionManager RequestMission");
		Assert.True(ServerFixture.Pump(() => MissionManager.GetInstance.MissionList.Any(m => m.MissionIdx == 0 && m.CurCnt == 2)));
		Practice();
		// Tapping the tamer opens the emote menu, and the first sub-bubble sends the line that is
		// shown in the player's main bubble.
		Run("tap TalkconObj OnclickTamer", "wait 1", "tap Talkon/_subTalkonGroup/bubble1/background", "wait 1");
		Assert.Equal(TalkconUI.FindObjectOfType<TalkconData>().talkonText[1], Text("Talkon/_myMainBubble/text"));

		// Ending the turn and waiting lets the AI play, which adds a summary entry to the battle
		// history.
		Run("tap TurnManager/_turnButton", "wait 15");
		Assert.Contains("summeryPrefab(Clone)", Run("show BattleHistory/summeryGrid"));

		Run("tap TurnManager/_battleExitButton", "wait 1");
		// The give-up prompt pauses the game by setting timeScale to 0, and cancelling it restores
		// the configured battle speed.
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(Lang("WantGiveUP"), Text("DialogParent/UIPopup_Cast(Clone)/_msg"));
		Run(Cancel, "wait 1");
		Assert.Equal(ConfigGame.battleSpeed, Time.timeScale);

		Run("tap TurnManager/_battleExitButton", "wait 1", GiveUp);
		Assert.True(ServerFixture.Pump(ResultShown, 20));
		// Giving up is stored on the server as one loss, and the practice mission's state is set
		// to 1.
		Assert.True(ServerFixture.Pump(() => { lock (Store.Lock) return acc.losses.Sum() == 1 && acc.missions.Single(m => m.no == 0).state == 1; }, 5));
		Run("wait 30 DialogParent/Popup_ResultGame(Clone)/_commitButton", "tap DialogParent/Popup_ResultGame(Clone)/_commitButton",
			"wait 30 DialogParent/Popup_ResultGame(Clone)/quitButton", "tap DialogParent/Popup_ResultGame(Clone)/quitButton", "wait 8");
		Assert.Equal("5Lobby", Application.loadedLevelName);
		// After the result, the client's experience for the current tamer must match what the
		// server stored.
		int csn = (int)GameData.GetInstance.tamerIndex;
		lock (Store.Lock)
			Assert.Equal(GameData.GetInstance.characterList[csn].exp, acc.charExp[csn]);
	}

	// A card from the deck into the hand, face up, as a draw leaves it.
	static void ToHand(Card card)
	{
		BattleBoard.GetInstance.MoveCard(card.gameObject, BattleBoard.en_zoneIndex.ZoneMyHand);
		card.SetCardViewState(CardElements.en_cardview.card_front);
		// The card is placed at the hand zone's origin, and that spot is recorded through
		// setPreviousPosition.
		card.transform.localPosition = Vector3.zero;
		card.setPreviousPosition();
	}

	// The first card of the hand or the deck that which picks, in the hand with the mana to play it.
	static Card InHand(Func<Card, bool> which)
	{
		// The hand is searched before the deck because of the order of Concat. First throws if
		// neither zone has a matching card.
		Card card = BattleBoard._myHandZone._zone.Concat(BattleBoard._myDeckZone._zone).Select(g => g.GetComponent<Card>()).First(which);
		if (!BattleBoard._myHandZone._zone.Contains(card.gameObject))
			ToHand(card);
		// Forcing mana to 10 keeps a card's cost from blocking its play. The highlight is
		// recomputed afterwards so the card is lit as playable.
		BattleManager.GetInstance.myTamerCompo._thisTurn_Mana = "10";
		BattleManager.GetInstance.drawHighlight.HandZoneHighLight();
		return card;
	}

	/// <summary>
	/// The chosen card is put into the hand through InHand, then dropped on the enemy tamer to
	/// summon it, and it must end up in the battle zone.
	/// </summary>
	static Card Play(Func<Card, bool> which)
	{
		Card card = InHand(which);
		Run("drag " + PathOf(card.gameObject) + " Tamer_op/04_Card_Creature", "wait 4");
		Assert.Contains(card.gameObject, BattleBoard._myBattleZone._zone);
		return card;
	}

	[Fact]
	public void A_monster_with_an_evolution_condition_gets_it_on_summon_and_evolves_to_its_next_stage_when_it_is_met()
	{
		PracticeTurn();
		// The monster must have at least two stages, which gives the evolution an index 1 to
		// reach.
		Card monster = Play(c => c.information.Length > 1 && c.information[0].type == CardElements.en_type.monster);
		Assert.NotNull(monster._evolutionCondition);
		// The expected stats keep any changes already made and add the difference between stage 1
		// and stage 0. For example, a current attack of 3 with a stage 0 of 2 and a stage 1 of 5
		// gives 6.
		int attack = monster.currentAttackPoint + monster.information[1].attackPoint - monster.information[0].attackPoint;
		int hp = monster.currentHealthPoint + monster.information[1].healthPoint - monster.information[0].healthPoint;
		for (int i = 0; i < 2; i++)
		{
			Assert.Equal(0, monster.evolutionPhase);
			// Two plain creatures (skills "-1") are summoned one after the other, and the monster
			// must still be at phase 0 before each. The condition is therefore met by the second
			// summon.
			Play(c => c != monster && c.GetIsCreature() && c.information[0].skills == "-1" && !BattleBoard._myBattleZone._zone.Contains(c.gameObject));
		}
		Assert.True(ServerFixture.Pump(() => !monster.isEvolutionShowing, 10));
		Assert.Equal(1, monster.evolutionPhase);
		// Evolving switches the displayed model from the stage 0 object to the stage 1 object.
		Assert.True(monster.creature3D[1].activeSelf && !monster.creature3D[0].activeSelf);
		Assert.Equal(attack + " " + hp, monster.currentAttackPoint + " " + monster.currentHealthPoint);
		// The labels on the creature must show the same new stats as its fields.
		Assert.Equal(attack + " " + hp, monster.creature_attack_point_UILabel.text + " " + monster.creature_health_point_UILabel.text);
	}

	static Skill Cast(int skill, GameObject caster, Card target)
	{
		// A skill object is built for the caster from the skill dictionary entry. Its first action
		// is run as a coroutine on the skill itself, and the skill is returned so a caller can
		// keep it.
		Skill s = BattleUtils.GetInstance.MakeSkillObject(caster, AssetManager.GetInstance._skillDictionary[skill]);
		s.StartCoroutine(s.Action(s._skill.action[0], target.gameObject));
		return s;
	}

	[Fact]
	public void Awaken_evolves_a_dragon_with_no_evolution_condition_and_leaves_one_at_its_last_stage_as_it_is()
	{
		PracticeTurn();
		Card dragon = Play(c => c.information.Length > 1 && c.information[0].type == CardElements.en_type.dragon);
		Assert.Null(dragon._evolutionCondition);
		int last = dragon.information.Length - 1;
		// Each cast of skill 23 must advance the dragon exactly one phase. After the first cast
		// the dragon must also have gained an evolution condition.
		for (int phase = 1; phase <= last; phase++)
		{
			Cast(23, BattleManager.GetInstance.tamer_my, dragon);
			Assert.True(ServerFixture.Pump(() => dragon.evolutionPhase == phase && !dragon.isEvolutionShowing && (phase > 1 || dragon._evolutionCondition != null), 10));
		}
		int skills = dragon.skillList.Count;
		// At the last stage, one more cast must leave the phase and the skill count unchanged,
		// with no evolution animation running.
		Cast(23, BattleManager.GetInstance.tamer_my, dragon);
		Run("wait 5");
		Assert.Equal(last + " " + skills + " False", dragon.evolutionPhase + " " + dragon.skillList.Count + " " + dragon.isEvolutionShowing);
	}

	[Fact]
	public void Shapeshift_makes_its_creature_a_copy_of_the_target_with_the_copy_s_models()
	{
		PracticeTurn();
		// The shifter has a single stage but does have skills. The target has several stages and
		// is not already on the board.
		Card shifter = Play(c => c.GetIsCreature() && c.information.Length == 1 && c.information[0].skills != "-1");
		Card target = Play(c => c.GetIsCreature() && c.information.Length > 1 && !BattleBoard._myBattleZone._zone.Contains(c.gameObject));
		shifter.skillList.Add(Cast(24, shifter.gameObject, target));
		// The copy is complete once the shifter has one non-null model per stage of the target.
		Assert.True(ServerFixture.Pump(() => shifter.creature3D.Length == target.information.Length && shifter.creature3D.All(m => m != null), 10));
		Assert.Equal(target.information[0].seq, shifter.GetSequence());
		Assert.Equal(target.skillTextTable.transform.childCount, shifter.skillTextTable.transform.childCount);
	}

	[Fact]
	public void A_one_target_spell_held_and_let_go_without_a_drag_shows_its_face_in_the_hand_again()
	{
		PracticeTurn();
		Card spell = InHand(c => c.information[0].type == CardElements.en_type.magic && BattleManager.GetInstance.cardUtilsCompo.HasSKillOneTarget(c) != null);
		// The spell is held for 2 without moving, and the card front must then be active again in
		// the hand.
		Run("press " + PathOf(spell.gameObject) + " 2", "wait 1");
		Assert.True(spell.transform.Find("02_Card_Front").gameObject.activeSelf);
	}
}
