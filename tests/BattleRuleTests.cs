/*
 * Checks battle rules by calling game code directly on a minimal scene built by hand, instead of
 * running the client. The constructor resets the engine and clears the static extinction lists,
 * then creates the managers, one WrapperList per board zone, the UI labels the code looks up, and
 * both tamers, so every test starts from the same bare board. Managers are created on inactive
 * objects and registered as singletons first. The tests then exercise mana, attack validation,
 * attack targets, highlights, skills, the result popup and talkcons. Attack validation is observed
 * through the network receive queue and _validationFlag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class BattleRuleTests
{
	/// <summary>
	/// These handles point at the managers the constructor creates, and every test uses them.
	/// </summary>
	readonly BattleManager battle;
	readonly TurnManager turn;
	readonly CardUtils cardUtils;
	readonly NetworkManager_Game game;

	// A manager on an inactive object, set as its singleton before it wakes.
	internal static T Inactive<T>(string name) where T : MonoBehaviour
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		T t = go.AddComponent<T>();
		Singleton<T>.instance = t;
		return t;
	}

	public BattleRuleTests()
	{
		// The engine reset and the cleared static lists keep objects and extinction entries from
		// an earlier test out of this one.
		Engine.Reset();
		BattleData.preExtinctionList.Clear();
		BattleData.finishExtinctionList.Clear();
		new GameObject("AssetManager").AddComponent<AssetManager>();
		GameObject text = new GameObject("LocalizationManager");
		// The manager is created inactive so its text asset is assigned before it wakes and loads.
		text.SetActive(false);
		text.AddComponent<LocalizationManager>()._UILocalizationTextAsset = Resources.Load("csv/UILocalization") as TextAsset;
		text.SetActive(true);
		new GameObject("LabelMessage").AddComponent<UIGrid>().gameObject.AddComponent<LabelMessage>();
		// 5 is the tutorial value that a skipped tutorial leaves, as EnterDeck checks, so the
		// tutorial-only branches stay off.
		GameData.GetInstance.user.tutorial = 5;
		// Each zone except none gets an object named after its enum value, holding an empty list.
		// These exist before BattleBoard is added.
		foreach (BattleBoard.en_zoneIndex z in Enum.GetValues(typeof(BattleBoard.en_zoneIndex)))
			if (z != BattleBoard.en_zoneIndex.none)
				new GameObject(z.ToString()).AddComponent<WrapperList>()._zone = new List<GameObject>();
		new GameObject("BattleBoard").AddComponent<BattleBoard>();
		foreach (string n in new[] { "3D_GameBoard", "MyDeckBase", "OpDeckBase" })
			new GameObject(n);
		foreach (string n in new[] { "MyMana", "OpMana", "MyHpGage", "OpHpGage" })
			new GameObject(n).AddComponent<UISprite>();
		// Child builds the slash paths here, reusing the gauge objects created just above as
		// parents.
		foreach (string n in new[] { "MyHpCount", "OpHpCount", "MyHpGage/Bar", "MyHpGage/Glow", "OpHpGage/Bar", "OpHpGage/Glow" })
			Child(n).AddComponent<UILabel>();

		battle = Inactive<BattleManager>("BattleManager");
		turn = Inactive<TurnManager>("TurnManager");
		turn._turnCount = 1;
		NetworkManager net = Inactive<NetworkManager>("NetworkManager");
		// The game network component's send and receive queues are what the tests inspect.
		game = net.compo_Game = new GameObject("Game").AddComponent<NetworkManager_Game>();

		GameObject utils = new GameObject("Utils");
		cardUtils = battle.cardUtilsCompo = utils.AddComponent<CardUtils>();
		battle.creatureUtilsCompo = utils.AddComponent<CreatureUtils>();
		battle.creatureUtilsCompo._arrowLineCompo = new GameObject("Spline").AddComponent<DrawArrowLine>();
		battle.drawHighlight = new GameObject("Highlight").AddComponent<DrawHighlight>();
		battle.myTamerCompo = Tamer("MyTamer", BattleManager.en_tamer.myTamer, true);
		battle.opTamerCompo = Tamer("OpTamer", BattleManager.en_tamer.opponentTamer, false);
	}

	static GameObject Child(string path)
	{
		// The last slash splits the leaf name from its parent path. For example, "MyHpGage/Bar"
		// becomes "Bar" under the existing "MyHpGage". For "A/B/C" with nothing existing, A, B and
		// C are created in a chain. A path with no slash gets no parent.
		int slash = path.LastIndexOf('/');
		GameObject go = new GameObject(path.Substring(slash + 1));
		if (slash > 0)
			go.transform.parent = (GameObject.Find(path.Substring(0, slash)) ?? Child(path.Substring(0, slash))).transform;
		return go;
	}

	static Tamer Tamer(string name, BattleManager.en_tamer side, bool first)
	{
		GameObject go = new GameObject(name);
		// The tamer object gets the "tamer" tag and a damage label under its "04_Card_Creature"
		// body. owner and _sequence are both set to the side, and it is registered in its side's
		// tamer zone.
		go.tag = "tamer";
		Tamer t = go.AddComponent<Tamer>();
		new GameObject("DamagelHp").AddComponent<UILabel>().transform.parent = Child(name + "/04_Card_Creature").transform;
		t.owner = t._sequence = side;
		t._firstPlay = first;
		t.zone_index = side == BattleManager.en_tamer.myTamer ? BattleBoard.en_zoneIndex.ZoneMyTamer : BattleBoard.en_zoneIndex.ZoneOpTamer;
		BattleBoard.FindZone(t.zone_index).Add(go);
		t.tamerModel = new GameObject(name + "Model").transform;
		// The model carries an Animation component, so received talkcons have somewhere to play
		// gestures.
		t.tamerModel.gameObject.AddComponent<Animation>();
		return t;
	}

	static Card Creature(WrapperList zone, int attack, int activePoint)
	{
		// A minimal card tagged "card" with a creature body and the targetHighlight and activate
		// children that the highlight code looks for. Only attack and active points are set.
		GameObject go = new GameObject("Creature");
		go.tag = "card";
		Card c = go.AddComponent<Card>();
		GameObject body = new GameObject("04_Card_Creature");
		body.transform.parent = go.transform;
		new GameObject("targetHighlight").transform.parent = body.transform;
		new GameObject("activate").transform.parent = body.transform;
		c.currentAttackPoint = attack;
		c.currentActivepoint = activePoint;
		zone.Add(go);
		return c;
	}

	bool Attack(Card attacker, Card target)
	{
		// The flag is reset and the queue cleared, then drop validation runs. Exactly one of the
		// two outcomes must follow: the flag is set on a refusal, or a single packet is queued on
		// an acceptance.
		BattleManager._validationFlag = false;
		game.q_Receive.Clear();
		cardUtils.StartCoroutine(cardUtils.CardDropValidation(attacker.gameObject, target.gameObject, CardUtils.en_threshold.battleZone));
		Assert.NotEqual(BattleManager._validationFlag, game.q_Receive.Count == 1);
		// An attack counts as accepted only when the one queued packet's JSON carries subcmd "ac".
		return game.q_Receive.Count == 1 && game.q_Receive.Peek().Contains("\"subcmd\":\"ac\"");
	}

	[Fact]
	public void Mana_grows_by_one_a_turn_to_the_cap_and_the_second_player_keeps_one_extra_point_there()
	{
		turn._turnPlayer = BattleManager.en_tamer.none;
		List<string> first = new List<string>(), second = new List<string>();
		// Each round adds mana, records it, and resets for the next turn. The first player goes 1
		// to 10 and stays there; the second goes 2 to 11, keeping its extra point at the cap.
		for (int i = 0; i < 13; i++)
		{
			battle.myTamerCompo.AddMana();
			battle.opTamerCompo.AddMana();
			first.Add(battle.myTamerCompo._thisTurn_Mana);
			second.Add(battle.opTamerCompo._thisTurn_Mana);
			battle.myTamerCompo.ResetMana();
			battle.opTamerCompo.ResetMana();
		}
		Assert.Equal("1 2 3 4 5 6 7 8 9 10 10 10 10", string.Join(" ", first));
		Assert.Equal("2 3 4 5 6 7 8 9 10 11 11 11 11", string.Join(" ", second));
	}

	[Fact]
	public void A_creature_attacks_only_an_enemy_on_its_own_turn_with_activity_left()
	{
		Card mine = Creature(BattleBoard._myBattleZone, 2, 1);
		Card friend = Creature(BattleBoard._myBattleZone, 2, 1);
		Card enemy = Creature(BattleBoard._opponentBattleZone, 2, 1);

		turn._turnPlayer = BattleManager.en_tamer.opponentTamer;
		// During the opponent's turn, even an attack on an enemy is refused.
		Assert.False(Attack(mine, enemy));

		turn._turnPlayer = BattleManager.en_tamer.myTamer;
		// On the player's own turn, a friendly target is refused, while both an enemy creature and
		// the enemy tamer are accepted.
		Assert.False(Attack(mine, friend));
		Assert.True(Attack(mine, enemy));
		Assert.True(Attack(mine, battle.opTamerCompo));

		// With no active points left, the same attack is refused.
		mine.currentActivepoint = 0;
		Assert.False(Attack(mine, enemy));
	}

	[Fact]
	public void While_the_enemy_has_a_visible_guardian_only_its_guardians_can_be_attacked()
	{
		// The guardian list that targeting consults lives on this DrawShieldMark, which sits on an
		// object named UIManager.
		DrawShieldMark shields = new GameObject("UIManager").AddComponent<DrawShieldMark>();
		Card mine = Creature(BattleBoard._myBattleZone, 2, 1), guard = Creature(BattleBoard._opponentBattleZone, 1, 1), other = Creature(BattleBoard._opponentBattleZone, 1, 1);
		mine.owner = BattleManager.en_tamer.myTamer;
		mine.zone_index = BattleBoard.en_zoneIndex.ZoneMyBattle;
		guard.zone_index = other.zone_index = BattleBoard.en_zoneIndex.ZoneOpBattle;
		BattleBoard._allCard.AddRange(new[] { mine.gameObject, guard.gameObject, other.gameObject });
		List<GameObject> targets = new List<GameObject>();

		SkillValidation.GetInstance.MakeAttackTargetList(ref targets, mine.gameObject);
		// With no guardian listed, the targets are the enemy tamer followed by the enemy creatures
		// in the order they were added.
		Assert.Equal(new[] { battle.opTamerCompo.gameObject, guard.gameObject, other.gameObject }, targets);

		// Once a guardian is listed, it is the only target left.
		shields._guardianList.Add(guard.gameObject);
		SkillValidation.GetInstance.MakeAttackTargetList(ref targets, mine.gameObject);
		Assert.Equal(new[] { guard.gameObject }, targets);
	}

	[Fact]
	public void Hiding_a_highlight_puts_creatures_back_on_the_default_layer()
	{
		Card a = Creature(BattleBoard._opponentBattleZone, 1, 1), b = Creature(BattleBoard._opponentBattleZone, 1, 1);
		int highlight = LayerMask.NameToLayer("HighLightLayer"), normal = LayerMask.NameToLayer("Default");
		List<GameObject> targets = new List<GameObject> { a.gameObject };

		// The list overload and the single-object overload both move objects to HighLightLayer and
		// back to Default. The single-object one must also leave targetHighlight inactive when
		// switched off.
		battle.drawHighlight.EnableHighlightCreature(null, targets, true);
		Assert.Equal(highlight, a.gameObject.layer);
		battle.drawHighlight.EnableHighlightCreature(null, targets, false);
		Assert.Equal(normal, a.gameObject.layer);

		battle.drawHighlight.EnableHighlightCreature(b.gameObject, true);
		Assert.Equal(highlight, b.gameObject.layer);
		battle.drawHighlight.EnableHighlightCreature(b.gameObject, false);
		Assert.Equal(normal, b.gameObject.layer);
		Assert.False(b.transform.Find("04_Card_Creature/targetHighlight").gameObject.activeSelf);
	}

	[Fact]
	public void An_effect_cast_by_a_tamer_belongs_to_that_tamer()
	{
		Card target = Creature(BattleBoard._myBattleZone, 1, 1);
		GameObject caster = battle.myTamerCompo.gameObject;
		Skill guardian = BattleUtils.GetInstance.MakeSkillObject(caster, AssetManager.GetInstance._skillDictionary[0]);

		guardian.StartCoroutine(guardian.Action(guardian._skill.action[0], target.gameObject));
		// The wait lets the skill coroutine finish before the effect list is read.
		Engine.Wait(3f);

		SkillEffect effect = Assert.Single(target.skillEffectList);
		Assert.Equal(SkillElements.en_SkillEffect.Guardian, effect.effect);
		// The effect's proprietor is the casting tamer's object, not the target.
		Assert.Same(caster, effect.proprietor);
	}

	[Fact]
	public void A_tamer_brought_to_zero_by_a_skill_leaves_the_board()
	{
		Card caster = Creature(BattleBoard._myBattleZone, 5, 1);
		Skill charge = BattleUtils.GetInstance.MakeSkillObject(caster.gameObject, AssetManager.GetInstance._skillDictionary[9]);
		Tamer op = battle.opTamerCompo;
		// At 3 health, the tamer is hit by ShiftDamage from a caster with 5 attack.
		op.currentHealthPoint = 3;

		charge.StartCoroutine(charge.ShiftDamage(charge._skill.action[0], op.gameObject));
		Engine.Wait(5f);

		Assert.True(op.currentHealthPoint <= 0);
		// A tamer at zero or below is queued in finishExtinctionList to leave the board.
		Assert.Contains(op.gameObject, BattleData.finishExtinctionList);
	}

	[Fact]
	public void In_the_tutorial_the_enemy_tamer_is_lit_without_the_tutorial_creature_on_the_board()
	{
		// Tutorial value 4 is inside the tutorial, and there the enemy tamer must be lit on its
		// own.
		GameData.GetInstance.user.tutorial = 4;
		List<GameObject> lit = new List<GameObject> { battle.tamer_op };
		BattleBoard.GetInstance.ChangeMainLight(true, lit);
		Assert.Equal(LayerMask.NameToLayer("HighLightLayer"), battle.tamer_op.layer);
		Assert.Equal(new[] { battle.tamer_op }, lit);
	}

	Control_Popup_ResultGame ResultOf(int level, int exp, int award)
	{
		GameData data = GameData.GetInstance;
		// A single tamer at the given level and experience becomes the current one.
		data.characterList = new List<Character_tamer> { new Character_tamer(new Dictionary<string, object> {
			{ "csn", 0 }, { "level", level }, { "exp", exp }, { "deck", new List<object>() } }) };
		data.tamerIndex = 0;
		Control_Popup_ResultGame popup = new GameObject("PopUp_ResultGame").AddComponent<Control_Popup_ResultGame>();
		// The popup is given the award, and the 15-second wait lets its count-up run to the end.
		popup.SetData(true, award, 0, 0, 0, false);
		Engine.Wait(15f);
		return popup;
	}

	[Fact]
	public void The_result_counts_up_exactly_the_awarded_experience()
	{
		// At level 5 with 0 experience, an award of 12 ends at exactly 12 with no level change.
		ResultOf(5, 0, 12);
		Assert.Equal(12f, GameData.GetInstance.characterList[0].exp, 3);
		Assert.Equal(5, GameData.GetInstance.characterList[0].level);
	}

	[Fact]
	public void At_the_top_level_the_result_adds_no_experience_and_shows_no_level_up()
	{
		// At level 20, the experience stays 44 and the label shows 20.
		Control_Popup_ResultGame popup = ResultOf(20, 44, 12);
		Assert.Equal("20", popup.tamerLv_txt.text);
		Assert.Equal(44f, GameData.GetInstance.characterList[0].exp);
	}

	Talkcon Talkcon()
	{
		Talkcon t = new GameObject("Talkcon").AddComponent<Talkcon>();
		// The data and UI components are wired to each other, and each main bubble gets the Text
		// and Icon children the UI fills before being hidden. One frame lets the components start.
		t.talkconDataCompo = t.gameObject.AddComponent<TalkconData>();
		t.talkconUICompo = t.gameObject.AddComponent<TalkconUI>();
		t.talkconUICompo.talkconCompo = t;
		t.talkconUICompo.talkconDataCompo = t.talkconDataCompo;
		foreach (GameObject bubble in new[] { t.talkconUICompo._myMainBubble, t.talkconUICompo._opMainBubble })
		{
			new GameObject("Text").AddComponent<UILabel>().transform.parent = bubble.transform;
			new GameObject("Icon").AddComponent<UISprite>().transform.parent = bubble.transform;
			bubble.SetActive(false);
		}
		Engine.Frame();
		return t;
	}

	[Fact]
	public void A_received_talkcon_plays_the_gesture_the_sender_played()
	{
		Talkcon talkcon = Talkcon();
		Animation op = battle.opTamerCompo.tamerModel.GetComponent<Animation>();

		// The received gesture name decides the clip the opponent's model plays, and the
		// opponent's bubble is shown.
		talkcon.ReceivePacket("Hi", "ch1_4", "char1_tockon_4", 3);
		Assert.True(op.IsPlaying("tockon04"));
		Assert.True(talkcon.talkconUICompo._opMainBubble.activeSelf);

		talkcon.ReceivePacket("Few cards", "ch1_6", "char1_fewcard", 9);
		Assert.True(op.IsPlaying("tockon02"));
	}

	[Fact]
	public void A_talkcon_text_that_is_not_in_the_table_is_ignored()
	{
		Talkcon talkcon = Talkcon();
		// A line missing from the talkcon table shows no bubble and queues nothing to send.
		talkcon.OnClickSubBubble("no such line");
		Assert.False(talkcon.talkconUICompo._myMainBubble.activeSelf);
		Assert.Empty(game.q_Send);
	}
}
