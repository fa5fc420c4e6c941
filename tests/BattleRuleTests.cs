using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class BattleRuleTests
{
	readonly BattleManager battle;
	readonly TurnManager turn;
	readonly CardUtils cardUtils;
	readonly NetworkManager_Game game;

	static T Inactive<T>(string name) where T : MonoBehaviour
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		T t = go.AddComponent<T>();
		Singleton<T>.instance = t;
		return t;
	}

	public BattleRuleTests()
	{
		Engine.Reset();
		BattleData.preExtinctionList.Clear();
		BattleData.finishExtinctionList.Clear();
		new GameObject("AssetManager").AddComponent<AssetManager>();
		GameObject text = new GameObject("LocalizationManager");
		text.SetActive(false);
		text.AddComponent<LocalizationManager>()._UILocalizationTextAsset = Resources.Load("csv/UILocalization") as TextAsset;
		text.SetActive(true);
		new GameObject("LabelMessage").AddComponent<UIGrid>().gameObject.AddComponent<LabelMessage>();
		GameData.GetInstance.user.tutorial = 5;
		foreach (BattleBoard.en_zoneIndex z in Enum.GetValues(typeof(BattleBoard.en_zoneIndex)))
			if (z != BattleBoard.en_zoneIndex.none)
				new GameObject(z.ToString()).AddComponent<WrapperList>()._zone = new List<GameObject>();
		new GameObject("BattleBoard").AddComponent<BattleBoard>();
		foreach (string n in new[] { "MyMana", "OpMana", "MyHpGage", "OpHpGage" })
			new GameObject(n).AddComponent<UISprite>();

		battle = Inactive<BattleManager>("BattleManager");
		turn = Inactive<TurnManager>("TurnManager");
		turn._turnCount = 1;
		NetworkManager net = Inactive<NetworkManager>("NetworkManager");
		game = net.compo_Game = new GameObject("Game").AddComponent<NetworkManager_Game>();

		GameObject utils = new GameObject("Utils");
		cardUtils = battle.cardUtilsCompo = utils.AddComponent<CardUtils>();
		battle.creatureUtilsCompo = utils.AddComponent<CreatureUtils>();
		battle.creatureUtilsCompo._arrowLineCompo = new GameObject("Spline").AddComponent<DrawArrowLine>();
		battle.drawHighlight = new GameObject("Highlight").AddComponent<DrawHighlight>();
		battle.myTamerCompo = Tamer("MyTamer", BattleManager.en_tamer.myTamer, true);
		battle.opTamerCompo = Tamer("OpTamer", BattleManager.en_tamer.opponentTamer, false);
	}

	static Tamer Tamer(string name, BattleManager.en_tamer side, bool first)
	{
		GameObject go = new GameObject(name);
		go.tag = "tamer";
		Tamer t = go.AddComponent<Tamer>();
		t.owner = t._sequence = side;
		t._firstPlay = first;
		t.zone_index = first ? BattleBoard.en_zoneIndex.ZoneMyTamer : BattleBoard.en_zoneIndex.ZoneOpTamer;
		BattleBoard.FindZone(t.zone_index).Add(go);
		t.tamerModel = new GameObject(name + "Model").transform;
		t.tamerModel.gameObject.AddComponent<Animation>();
		return t;
	}

	static Card Creature(WrapperList zone, int attack, int activePoint)
	{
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
		BattleManager._validationFlag = false;
		game.q_Receive.Clear();
		cardUtils.StartCoroutine(cardUtils.CardDropValidation(attacker.gameObject, target.gameObject, CardUtils.en_threshold.battleZone));
		Assert.NotEqual(BattleManager._validationFlag, game.q_Receive.Count == 1);
		return game.q_Receive.Count == 1 && game.q_Receive.Peek().Contains("\"subcmd\":\"ac\"");
	}

	[Fact]
	public void Mana_grows_by_one_a_turn_to_the_cap_and_the_second_player_keeps_one_extra_point_there()
	{
		turn._turnPlayer = BattleManager.en_tamer.none;
		List<string> first = new List<string>(), second = new List<string>();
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
		Assert.False(Attack(mine, enemy));

		turn._turnPlayer = BattleManager.en_tamer.myTamer;
		Assert.False(Attack(mine, friend));
		Assert.True(Attack(mine, enemy));
		Assert.True(Attack(mine, battle.opTamerCompo));

		mine.currentActivepoint = 0;
		Assert.False(Attack(mine, enemy));
	}

	[Fact]
	public void Hiding_a_highlight_puts_creatures_back_on_the_default_layer()
	{
		Card a = Creature(BattleBoard._opponentBattleZone, 1, 1), b = Creature(BattleBoard._opponentBattleZone, 1, 1);
		int highlight = LayerMask.NameToLayer("HighLightLayer"), normal = LayerMask.NameToLayer("Default");
		List<GameObject> targets = new List<GameObject> { a.gameObject };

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

	Talkcon Talkcon()
	{
		Talkcon t = new GameObject("Talkcon").AddComponent<Talkcon>();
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

		talkcon.ReceivePacket("Hi", "ch1_4", "char1_tockon_4", 3);
		Assert.True(op.IsPlaying("tockon04"));
		Assert.True(talkcon.talkconUICompo._opMainBubble.activeSelf);

		foreach (int voiceLine in new[] { 9, 10, 11 })
		{
			talkcon.ReceivePacket("Few cards", "ch1_6", "char1_fewcard", voiceLine);
			Assert.True(op.IsPlaying("tockon02"), "voice line " + voiceLine);
		}
	}

	[Fact]
	public void A_talkcon_text_that_is_not_in_the_table_is_ignored()
	{
		Talkcon talkcon = Talkcon();
		talkcon.OnClickSubBubble("no such line");
		Assert.False(talkcon.talkconUICompo._myMainBubble.activeSelf);
		Assert.Empty(game.q_Send);
	}
}
