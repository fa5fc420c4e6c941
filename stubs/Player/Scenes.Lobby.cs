// Stands in for the Unity project's scenes and prefabs (see Scenes.cs): the lobby part.
using System;
using UnityEngine;

public static partial class Scenes
{
	static void RegisterLobby()
	{
		Engine.RegisterPrefab("Prefabs/Lobby/PopUp_Social", g =>
		{
			Control_Popup_Social s = g.AddComponent<Control_Popup_Social>();
			Wrap(g, s.pScrollView, w => s.pWrapContent = w);
			s.SearchUser_txt.transform.parent = s.SearchUser_Input.transform;
		});
		Engine.RegisterPrefab("Prefabs/Lobby/PopUp_Post", g =>
		{
			Control_Popup_Post p = g.AddComponent<Control_Popup_Post>();
			Wrap(g, p.pScrollView, w => p.pWrapContent = w);
			p._detailPopup.AddComponent<Control_Popup_MsgDetail>();
			TutorialPost(p);
		});
		Engine.RegisterPrefab("Prefabs/Lobby/PopUp_Ranking", g => Wrap(g, g.AddComponent<Control_Popup_Ranking>().pScrollView, w => g.GetComponent<Control_Popup_Ranking>().pWrapContent = w));
		Engine.RegisterPrefab("Prefabs/Shop/Popup_BoosterPackEffectObj", g => BoosterEffect(g));
		Engine.RegisterPrefab("Prefabs/Lobby/Messageitem_Social", g => g.AddComponent<Control_MessageBoxSocial>());
		Engine.RegisterPrefab("Prefabs/Lobby/Messageitem_Post", g => { g.AddComponent<Control_MessageBoxPost>(); Child(g, "04_Title").AddComponent<UILabel>(); });
		Engine.RegisterPrefab("Prefabs/Lobby/Messageitem_Rank", g => g.AddComponent<Control_MessageBoxRank>());
		Engine.RegisterPrefab("Prefabs/Lobby/Popup_Mission", g =>
		{
			Control_Popup_Mission m = g.AddComponent<Control_Popup_Mission>();
			m._obj_missionBox = new GameObject[3];
			for (int i = 0; i < 3; i++)
			{
				m._obj_missionBox[i] = Child(m._missionItemsPanel, "missionBox");
				m._obj_missionBox[i].AddComponent<TweenPosition>();
				m._obj_missionBox[i].AddComponent<Control_MissionboxItem>();
			}
		});
		Engine.RegisterPrefab("Prefabs/Lobby/Popup_DailyGift", g =>
		{
			Control_Popup_DailyGift d = g.AddComponent<Control_Popup_DailyGift>();
			d.rewardLight = new GameObject[6];
			for (int i = 0; i < 6; i++)
				d.rewardLight[i] = Child(d.giftPanelObj, "rewardLight");
		});
		Engine.RegisterPrefab("Prefabs/Lobby/Popup_Notice", g => g.AddComponent<Control_Popup_Notice>());
		Engine.RegisterPrefab("Prefabs/Lobby/notice_slot", g => g.AddComponent<Control_Notice_Slot>());
		Engine.RegisterPrefab("Prefabs/Lobby/Popup_RankGameSeasonResult", g => g.AddComponent<Control_Popup_RankGameSeasonResult>());
		Engine.RegisterPrefab("Prefabs/Lobby/UserGradeInfo_Item", g => Badge(g.AddComponent<Control_UserGradeBadge>()));
		Engine.RegisterPrefab("Prefabs/Lobby/UserClassinfo_Item", g => g.AddComponent<Control_UserClassinfoItem>());
		Engine.RegisterPrefab("Prefabs/Lobby/Popup_exInstrument", g =>
		{
			Control_Popup_exInstrument x = g.AddComponent<Control_Popup_exInstrument>();
			Button(Child(x.In_OutButtonsObj, "Button_Output"), x, "OnButtonDown_OutputInfo");
			Button(Child(x.OutButtonsObj, "Button_OtherDevice"), x, "OnButtonDown_InputInfo_Other");
			x._reduceTime.transform.parent = x.OutButtonsObj_Other.transform;
			Button(Child(x.In_OutFailObj, "Button_Confirm"), x, "OnButtonDown_OutputInfo_Fail");
		});
		Engine.RegisterPrefab("Prefabs/Lobby/Chatting", g =>
		{
			ChattingControl c = g.AddComponent<ChattingControl>();
			c._Input_Channel.transform.parent = c.channelPopup.transform;
			EventDelegate ok = new EventDelegate(c, "OnButtonDown_ExchangeChannel");
			ok.parameters[0].obj = c._Input_Channel;
			ok.parameters[0].field = "value";
			Child(c.channelPopup, "Button_OK").AddComponent<UIButton>().onClick.Add(ok);
			UITable table = c.chatTable.AddComponent<UITable>();
			ChattingTable t = c.chatTable.AddComponent<ChattingTable>();
			UnityEngine.Object.DestroyImmediate(t.chattingTable.gameObject);
			UnityEngine.Object.DestroyImmediate(t.chattingPrefab);
			t.chattingTable = table;
			t.chattingPrefab = Resources.Load("Prefabs/Lobby/ChattingLabelItem") as GameObject;
		});
		Engine.RegisterPrefab("Prefabs/Lobby/ChattingLabelItem", g =>
		{
			ChattingLabelItem item = g.AddComponent<ChattingLabelItem>();
			ArgButton(Child(item.buttonGroup, "Button_addfriend"), item, "OnButtonDown");
		});
	}

	static void Wrap(GameObject popup, UIScrollView view, Action<UIWrapContent_Custom> link)
	{
		view.gameObject.AddComponent<UIPanel>();
		UIWrapContent_Custom w = Child(view.gameObject, "pWrapContent").AddComponent<UIWrapContent_Custom>();
		UnityEngine.Object.DestroyImmediate(w.pControl_Popup);
		w.pControl_Popup = popup;
		link(w);
	}

	static void ArgButton(GameObject g, MonoBehaviour target, string method)
	{
		EventDelegate d = new EventDelegate(target, method);
		d.parameters[0].obj = g;
		g.AddComponent<UIButton>().onClick.Add(d);
	}

	static void Badge(Control_UserGradeBadge b)
	{
		b.number_img = new UISprite[3];
		for (int i = 0; i < 3; i++)
			b.number_img[i] = Child(b.gameObject, "number_img").AddComponent<UISprite>();
		b.pointParent = new GameObject[4];
		for (int r = 0; r < 4; r++)
		{
			b.pointParent[r] = Child(b.gameObject, "points" + (r + 3));
			for (int i = 1; i <= r + 3; i++)
				Child(Child(b.pointParent[r], "point_" + i + "_bg"), "point_" + i).AddComponent<UISprite>();
		}
	}

	static void Lobby()
	{
		GameObject ui = UIRoot();
		GameObject main = Child(ui, "MainLobbyUI");
		LobbySceneManager lobby = main.AddComponent<LobbySceneManager>();
		Control_PopUp_Setting setting = lobby._settingDialog.AddComponent<Control_PopUp_Setting>();
		foreach (string n in new[] { "01_BGM", "02_SOUND", "03_VIBRATE", "04_PUSH" })
			ArgButton(Child(setting._settingPanel, n), setting, "OnButtonDown");
		foreach (string n in new[] { "languageButton_kor", "languageButton_eng" })
			ArgButton(Child(setting._settingPanel, n), setting, "SelectLanguage");
		foreach (GameObject mark in new[] { setting.BGM_Checkmark, setting.SOUND_Checkmark, setting.VIBRATE_Checkmark, setting.PUSH_Checkmark, setting._lang_kor_BG, setting._lang_eng_BG })
			mark.AddComponent<UISprite>().spriteName = "check";
		GameObject record = Child(setting._settingPanel, "Button_Record");
		Button(record, setting, "OnOff_Record");
		setting.recordLable.transform.parent = record.transform;
		setting.redrodDot.transform.parent = record.transform;
		GameObject code = Child(setting.CodeInput_Panel, "CodeInput");
		code.AddComponent<UIInput>().label = setting.Input_code;
		setting.Input_code.transform.parent = code.transform;
		setting.tipPanel.SetActive(false);
		TipControl tip = setting.tipPanel.AddComponent<TipControl>();
		tip.textureTipArr = new UITexture[8];
		for (int i = 0; i < 8; i++)
			tip.textureTipArr[i] = Child(setting.tipPanel, "tip" + i).AddComponent<UITexture>();
		lobby._settingDialog.SetActive(false);
		MyInfos infos = lobby._myProfilePopup.AddComponent<MyInfos>();
		Badge(infos._gradeBadge.AddComponent<Control_UserGradeBadge>());
		Control_Popup_UserClassInfo ladder = infos._classInfoPopup.AddComponent<Control_Popup_UserClassInfo>();
		Wrap(ladder.gameObject, ladder.pScroll, w => ladder.pWrapContent = w);
		lobby._myProfilePopup.SetActive(false);
		foreach (string b in new[] { "MyProfile", "Friend", "Rank", "Post", "Mission", "DailyGift", "Setting", "Chatting", "Battle" })
			Button(Child(main, "Button_" + b), lobby, "OnButtonDown_" + b);
		GameObject profile = Child(main, "01_ProfileUI");
		lobby.User_NickName_txt.transform.parent = profile.transform;
		lobby.User_Level_txt.transform.parent = profile.transform;
		Child(new GameObject("LowDialogUIRoot"), "Camera").AddComponent<Camera>();
		lobby.pSceneChangeManager = Child(ui, "SceneChangeManager").AddComponent<SceneChangeManager>();
		Child(ui, "ChattingParent");
		Child(ui, "ScreenDrag").AddComponent<UIWidget>();
		GameObject camera = new GameObject("MainCamera", typeof(Camera));
		camera.tag = "MainCamera";
		GameObject board = new GameObject("3D_GameBoard");
		Child(board, "TamerParent").AddComponent<TamerClickListener>();
		foreach (string n in new[] { "floor", "Tree", "robi_buong", "robi_mailbox" })
			Child(board, n).AddComponent<BoxCollider>().gameObject.AddComponent<Animation>();
		GameObject ads = Child(ui, "AdsManager");
		GameObject balloon = Child(board, "AdBalloon");
		Child(balloon, "balloon").AddComponent<SphereCollider>().gameObject.AddComponent<UISprite>().spriteName = "balloon";
		balloon.AddComponent<AdBalloonManager>();
		ads.AddComponent<AdsManager>().AdBalloon = balloon;
		Control_LobbyTamer tamer = Child(main, "04_LobbyTamerInfo").AddComponent<Control_LobbyTamer>();
		Button(Child(tamer.gameObject, "Button_Pre"), tamer, "OnButtonDown_Pre");
		Button(Child(tamer.gameObject, "Button_Next"), tamer, "OnButtonDown_Next");
		lobby.pControl_LobbyTamer = tamer;
		BattleSet(ui);
		TutorialLobby();
	}
}
