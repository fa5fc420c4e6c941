// Stands in for the Unity project's scenes and prefabs (see Scenes.cs): the battle part.
using System;
using UnityEngine;

public static partial class Scenes
{
	static void RegisterBattle()
	{
		Engine.RegisterScene("6Battle", Battle);
		Engine.RegisterPrefab("Prefabs/Popup_Loading", g => { g.AddComponent<Control_Loading>(); g.AddComponent<TweenAlpha>(); });
		Engine.RegisterPrefab("Prefabs/Battle/TamerPrefab", g =>
		{
			g.AddComponent<Tamer>();
			g.tag = "tamer";
			g.transform.Find("04_Card_Creature/DamagelHp/bg");
			g.transform.Find("04_Card_Creature").tag = "tamer_creature";
		});
		Engine.RegisterPrefab("Prefabs/Battle/Popup_ResultGame", g =>
		{
			Control_Popup_ResultGame r = g.AddComponent<Control_Popup_ResultGame>();
			Button(r._commitButton, r, "OnButtonDown_Yes");
			Button(r.quitButton, r, "MoveToLobboy");
			Control_ClassResult c = r.classResultObj.AddComponent<Control_ClassResult>();
			Button(c.CommitButton, c, "OnButtonDown_Commit");
			Badge(c.userGradeObj.AddComponent<Control_UserGradeBadge>());
			r.missionItem.AddComponent<Control_MissionboxItem>();
			r.GetCard.AddComponent<Control_CardItem>();
		});
		Engine.RegisterPrefab("Prefabs/Battle/Card", g =>
		{
			g.tag = "card";
			Card c = g.AddComponent<Card>();
			g.AddComponent<CardControl>();
			g.AddComponent<BoxCollider>();
			c.skillTextPrefab.transform.Find("icon/child");
			g.transform.Find("DamagelHp/bg");
			GameObject creature = Child(g, "04_Card_Creature");
			creature.tag = "creature";
			foreach (string n in new[] { "PointGroup", "activate", "targetHighlight", "DamagelHp", "LabelHp", "02_status" })
				g.transform.Find(n).parent = creature.transform;
			c.Card_Creature = creature;
			c.front_attack_point_LabelAnimation = Points(c.front_Attack_Point_label);
			c.front_health_point_LabelAnimation = Points(c.front_Health_Point_label);
			c.front_mana_point_LabelAnimation = Points(c.front_Card_Cost_txt);
			c.creature_attack_point_LabelAnimation = Points(c.creature_attack_point_UILabel);
			c.creature_health_point_LabelAnimation = Points(c.creature_health_point_UILabel);
			for (int i = 0; i < 5; i++)
				c.creature_evolutionGage.transform.Find("g" + i);
		});
		Engine.RegisterPrefab("Prefabs/BattleSetting/Custom_item", g =>
		{
			Control_BattleSetScrollItem item = g.AddComponent<Control_BattleSetScrollItem>();
			g.AddComponent<BoxCollider>();
			ArgButton(g, item, "OnButtonDown");
		});
	}

	// The battle-setting sub-scene's objects, built inside 5Lobby.
	static void BattleSet(GameObject ui)
	{
		BattleSetSceneAniMnager ani = Child(ui, "BattleSetSceneAniMnager").AddComponent<BattleSetSceneAniMnager>();
		ani.BattleSetUI.SetActive(false);
		UnityEngine.Object.DestroyImmediate(ani.BattleSettingScene);
		GameObject scene = Child(ani.BattleSetUI, "BattleSettingScene");
		Control_PopUp_CardBattleSetting set = scene.AddComponent<Control_PopUp_CardBattleSetting>();
		ani.BattleSettingScene = scene;
		Badge(set.Emblemimg_Multirank.AddComponent<Control_UserGradeBadge>());
		Child(set._blockBG, "grey").AddComponent<TweenAlpha>();
		set.Button_EnterGame.name = "04_EnterBattle";
		Button(set.Button_EnterGame, set, "OnButtonDown_EnterGame");
		Button(set.rightButton, set, "OnButtonDown_BattleMode_Right");
		Button(set.leftButton, set, "OnButtonDown_BattleMode_Left");
		Button(Child(scene, "Button_Close"), set, "OnButtonDown_Close");
		GameObject deckBox = Child(scene, "02_DeckselectBox");
		ArgButton(deckBox, set, "OnButtonDown");
		set.DeckNameTxt.transform.parent = deckBox.transform;
		GameObject skillBox = Child(scene, "02_TamerSkillBox");
		ArgButton(skillBox, set, "OnButtonDown");
		foreach (Component c in new Component[] { set.tamerSkill_img, set.skillNameTxt, set.skillManaTxt, set.skillExplainTxt })
			c.transform.parent = skillBox.transform;
		GameObject scroll = Child(ani.BattleSetUI, "07_item_scroll");
		scroll.SetActive(false);
		Control_BattleSetSroll list = scroll.AddComponent<Control_BattleSetSroll>();
		list.pGrid.AddComponent<UIGrid>();
		list.ScrollObj.AddComponent<UIScrollView>();
		list.ScrollObj.AddComponent<UIPanel>();
		UnityEngine.Object.DestroyImmediate(set.PopupScroll);
		set.PopupScroll = scroll;
		Button(ani._button_Back, set, "OnButtonDown_Back");
		ani._button_Back.SetActive(false);
	}

	static LabelAnimation Points(UILabel label)
	{
		label.text = "0";
		return label.gameObject.AddComponent<LabelAnimation>();
	}

	// A scene object that, like the made-up ones, answers Find of a child it lacks with a new one.
	static GameObject Made(GameObject parent, string name)
	{
		GameObject g = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Scenes/6Battle/" + name));
		g.name = name;
		if (parent != null)
			g.transform.parent = parent.transform;
		return g;
	}

	static void Battle()
	{
		GameObject ui = UIRoot();
		GameObject board = Made(null, "3D_GameBoard");
		foreach (string z in Enum.GetNames(typeof(BattleBoard.en_zoneIndex)))
			if (z != "none")
				Made(board, z).AddComponent<WrapperList>()._zone = new System.Collections.Generic.List<GameObject>();
		GameObject hand = GameObject.Find("ZoneMyHand");
		hand.AddComponent<UIRoot>();
		hand.transform.position = Vector3.down * 200f;
		foreach (string n in new[] { "BlackBG", "03_ButtonAndTime", "VSPanel", "SelectionPanel", "OpNickname", "MyNickname", "OpHpGage", "MyHpGage",
			"OpDeckBase", "MyDeckBase", "OpDeck", "HistoryItemGroup", "TamerSKillButton", "Talkon", "DisplayControl", "ModalSprite", "DeckAlram",
			"MyMana", "OpMana", "MyHpCount", "OpHpCount", "MyDeck", "UIManager", "DualSetting" })
			Made(ui, n);
		GameObject.Find("BlackBG").AddComponent<UIBlackBG>();
		foreach (string n in new[] { "Sky", "FloorParticleGroup", "TCG_BATTLE_01" })
			Made(board, n);
		GameObject.Find("TCG_BATTLE_01").tag = "board";
		GameObject camera = Made(null, "Main Camera");
		camera.AddComponent<Camera>();
		camera.tag = "MainCamera";
		foreach (string n in new[] { "OpNickname", "MyNickname", "MyHpCount", "OpHpCount" })
			GameObject.Find(n).AddComponent<UILabel>();
		foreach (string n in new[] { "OpHpGage", "MyHpGage" })
		{
			GameObject gage = GameObject.Find(n);
			gage.AddComponent<UISprite>().width = 300;
			Child(gage, "bar");
		}
		foreach (string n in new[] { "MyMana", "OpMana" })
			for (int i = 1; i <= 15; i++)
				Child(Child(GameObject.Find(n), "Mana_" + i), "Label").AddComponent<UILabel>().transform.parent.gameObject.AddComponent<UISprite>();
		GameObject manager = GameObject.Find("UIManager");
		manager.AddComponent<DialogMessages>();
		manager.AddComponent<DrawShieldMark>();
		GameObject.Find("VSPanel").AddComponent<VSAnimation>();
		CardSelection selection = GameObject.Find("SelectionPanel").AddComponent<CardSelection>();
		selection._checkSelectCard = new UIToggle[5];
		for (int i = 0; i < 5; i++)
		{
			GameObject b = Child(selection._Buttons, "b" + i);
			selection._checkSelectCard[i] = b.AddComponent<UIToggle>();
		}
		Button(selection._ConfirmButton, selection, "OnClickConfirmButton");
		selection._ConfirmButton.AddComponent<BoxCollider>().enabled = false;
		TalkconUI talkUI = GameObject.Find("Talkon").AddComponent<TalkconUI>();
		talkUI.talkconDataCompo = talkUI.gameObject.AddComponent<TalkconData>();
		foreach (GameObject bubble in new[] { talkUI._myMainBubble, talkUI._opMainBubble })
		{
			Child(bubble, "text").AddComponent<UILabel>();
			Child(bubble, "icon").AddComponent<UISprite>();
		}
		GameObject.Find("DisplayControl").AddComponent<DisplayControl>();
		GameObject.Find("DeckAlram").AddComponent<UIMyDeck>();
		Child(Child(GameObject.Find("MyDeck"), "Grid_deck"), "slot0");

		GameObject spline = Made(board, "Spline");
		DrawArrowLine arrow = spline.AddComponent<DrawArrowLine>();
		arrow._bezierSpline.AddComponent<BezierSpline>();

		GameObject bmObj = Made(null, "BattleManager");
		BattleManager bm = bmObj.AddComponent<BattleManager>();
		bm.cardUtilsCompo = bmObj.AddComponent<CardUtils>();
		bm.creatureUtilsCompo = bmObj.AddComponent<CreatureUtils>();
		bm.creatureUtilsCompo._arrowLineCompo = arrow;
		bm.creatureUtilsCompo.dustParticle = new GameObject[0];
		bmObj.AddComponent<BattleUtils>()._card_prefab = Resources.Load("Prefabs/Battle/Card") as GameObject;
		bmObj.AddComponent<BattleBoard>();
		bm.drawHighlight = bmObj.AddComponent<DrawHighlight>();
		bm.deckZoneAnimation = bmObj.AddComponent<DeckZoneAnimation>();
		for (int i = 0; i < 30; i++)
			foreach (Transform group in new[] { bm.deckZoneAnimation._myBackCardGroup, bm.deckZoneAnimation._opBackCardGroup })
				Child(group.gameObject, "back").AddComponent<UISprite>();
		bm.uiCardSort = bmObj.AddComponent<UICardSort>();
		bm.copyGroupCompo = bmObj.AddComponent<CopyCardGroup>();
		bm.copyGroupCompo._copyGroup = new CopyCard[3];
		GameObject copies = Child(board, "CopyCardGroup");
		for (int i = 0; i < 3; i++)
		{
			CopyCard copy = bm.copyGroupCompo._copyGroup[i] = Child(copies, "CopyCard" + i).AddComponent<CopyCard>();
			copy._cardFront.SetActive(false);
		}
		bm.resultActionCompo = bmObj.AddComponent<BattleResultAction>();
		bm.uiManager = manager;
		bm._myDeckCardCountLabel2.text = "0";
		bm._opDeckCardCountLabel.text = "0";
		bm.turnManagerCompo = Made(null, "TurnManager").AddComponent<TurnManager>();
		Button(bm.turnManagerCompo._turnButton, bm.turnManagerCompo, "OnClickTurnButton");

		GameObject skillButton = Made(ui, "TamerSkillButtonObj");
		TamerSkillButton tsb = skillButton.AddComponent<TamerSkillButton>();
		tsb.cardControlHelperCompo = bm.creatureUtilsCompo;
		tsb._arrowLineCompo = arrow;
		tsb.tamerSkillUICompo = skillButton.AddComponent<TamerSKillUI>();
		Button(skillButton, tsb, "OnClickTamerSkillButton");
		bm.tamerSkillButton = skillButton;

		GameObject talk = Made(ui, "TalkconObj");
		Talkcon tc = talk.AddComponent<Talkcon>();
		tc.talkconUICompo = talkUI;
		tc.talkconDataCompo = talkUI.talkconDataCompo;
		talkUI.talkconCompo = tc;
		for (int i = 0; i < 6; i++)
		{
			GameObject bubble = Child(talkUI._subTalkonGroup.gameObject, "bubble" + i);
			UILabel text = Child(bubble, "text").AddComponent<UILabel>();
			Child(bubble, "icon").AddComponent<UISprite>();
			GameObject background = Child(bubble, "background");
			background.AddComponent<BoxCollider>();
			EventDelegate click = new EventDelegate(tc, "OnClickSubBubble");
			click.parameters[0].obj = text;
			click.parameters[0].field = "text";
			background.AddComponent<UIButton>().onClick.Add(click);
		}
		Button(bm.turnManagerCompo._battleExitButton, bm.turnManagerCompo, "OnButtonDown_isExit");

		GameObject messages = Made(ui, "LabelMessageObj");
		messages.AddComponent<UIGrid>();
		LabelMessage lm = messages.AddComponent<LabelMessage>();
		lm.label_message_prefab.AddComponent<UILabel>();
		lm.label_message_prefab.AddComponent<TweenAlpha>();
		GameObject history = Made(ui, "BattleHistory");
		BattleHistoryControl hc = history.AddComponent<BattleHistoryControl>();
		hc.historyItemPrefab.AddComponent<BattleHistoryItem>();
		hc.summeryCompo = history.AddComponent<BattleHistorySummery>();
		Button(hc.closeButton, hc, "OnClickColseButton");
		hc.closeButton.SetActive(false);

		bm.cardUtilsCompo._currentDragCard = null;
		bm.turnManagerCompo.currentMovingCard = null;
	}
}
