// Stands in for the Unity project's scenes and prefabs (see Scenes.cs): the deck part, the 7CardDeck scene (card book,
// deck editing, disassembly and manufacture, character choice) and its prefabs.
using UnityEngine;

public static partial class Scenes
{
	static void RegisterDeck()
	{
		Engine.RegisterScene("7CardDeck", Deck);
		Engine.RegisterPrefab("Prefabs/Battle/CardInfo", g =>
		{
			Control_BigCardInfo info = g.AddComponent<Control_BigCardInfo>();
			Button(info._screenClick.gameObject, info, "OnButtonClose");
			Child(Child(g, "01_Card_Creature"), "Creature");
			info._creatrueDrag = info._creaturePart.AddComponent<CreatureDrag>();
			info._levelUpCondition.transform.parent = Child(g, "LevelUpGroup").transform;
			for (int i = 1; i <= 3; i++)
				Child(info._levelButtons.gameObject, "ButtonLevel" + i).AddComponent<UISprite>().gameObject.AddComponent<UIButton>();
		});
		Engine.RegisterPrefab("Prefabs/CardDeck/Deck_Slot_item", g => g.AddComponent<Control_Deck_Slot_Item>());
		Engine.RegisterPrefab("Prefabs/CardDeck/Slot_Tamer", g => Button(g, g.AddComponent<Control_SelectTamerSlot>(), "OnButtonDown_SelectTamer"));
		Engine.RegisterPrefab("Prefabs/CardDeck/Popup_DetailSortSetting", g =>
		{
			Popup_DetailSortSetting p = g.AddComponent<Popup_DetailSortSetting>();
			foreach (string b in new[] { "Apply", "Cancel", "Origin" })
				Button(Child(g, "Button_" + b), p, "OnButtonDown_" + b);
		});
	}

	static void Deck()
	{
		GameObject ui = Child(UIRoot(), "2D UI");
		GameObject deckUi = Child(ui, "DeckUi");
		GameObject book = Child(deckUi, "CardBook");
		for (int i = 1; i <= 8; i++)
			Child(book, "CardItem_" + i).AddComponent<Control_CardItem>();
		CardDeckSetUtil util = deckUi.AddComponent<CardDeckSetUtil>();
		CardDeckSetScene scene = deckUi.AddComponent<CardDeckSetScene>();
		scene.pCardDeckSetUtil = util;
		scene.DummySlotItem.AddComponent<Control_Deck_Slot_Item>();
		scene.MyDeckpScroll.gameObject.AddComponent<UIPanel>();
		scene.pDeckGrid.transform.parent = scene.MyDeckpScroll.transform;
		scene.pmydeckCardSortList = deckUi.AddComponent<MydeckCardSortList>();

		CardDeckInfoGroup info = Child(ui, "CardDeckInfoGroup").AddComponent<CardDeckInfoGroup>();
		scene.pCardDeckInfoGroup = info;
		Control_Popup_ExDeckName rename = info.Popup_ChangeDeckName.AddComponent<Control_Popup_ExDeckName>();
		Button(Child(info.Popup_ChangeDeckName, "Button_Confirm"), rename, "OnButtonDown_Confirm");
		Button(Child(info.Popup_ChangeDeckName, "Button_Cancel"), rename, "OnButtonDown_Cancel");

		GameObject toggles = Child(ui, "ToggleButtons");
		Control_ToggleButtons tb = toggles.AddComponent<Control_ToggleButtons>();
		string[] filters = { "01_Toggle_Filter_Tamer1", "02_Toggle_Filter_Tamer2", "03_Toggle_Filter_Tamer3", "04_Toggle_Filter_Tamer4", "05_Toggle_Filter_Tamer5", "07_Toggle_Filter_All" };
		for (int i = 0; i < filters.Length; i++)
		{
			GameObject f = Child(toggles, filters[i]);
			ArgButton(f, scene, "OnButtonDown_FilterTamer");
			tb.ToggleButton_Filter[i] = f;
			tb.ToggleButton_Filter_Under[i] = Child(f, "Under");
			tb.ToggleButton_Label[i] = Child(f, "NewCount").AddComponent<UILabel>();
		}
		scene.pToggleButtons = tb;
		GameObject mana = Child(ui, "ManaFilter");
		for (int i = 1; i <= 7; i++)
		{
			GameObject m = Child(mana, "Button_Mana" + i);
			ArgButton(m, scene, "OnButtonDown_FilterMANA");
		}

		DeckUIAniManager ani = Child(ui, "DeckUIAniManager").AddComponent<DeckUIAniManager>();
		UnityEngine.Object.Destroy(ani.deckCaseObj);
		ani.deckCaseObj = null;
		ani.MybookCardCase.AddComponent<CardProtectorDrag>();
		Button(ani.button_DisassembleMode, scene, "OnButtonDown_DisassembleMode");
		Button(ani.button_AssembleMode, scene, "OnButtonDown_AssembleMode");

		Control_CardDestroy destroy = ani.disassembleCardObj.AddComponent<Control_CardDestroy>();
		scene.pCardDestroy = destroy;
		destroy.CardObj.AddComponent<Control_CardItem>();
		destroy.CardObj_manufacture.AddComponent<Control_CardItem>();
		Button(destroy.button_Disassemble, destroy, "OnButtonDown_Disassemble");
		Button(destroy.button_autoDisassemble, destroy, "OnButtonDown_AutoDisassemble");
		Button(destroy.button_Assemble, destroy, "OnButtonDown_Manufacture");
		Button(destroy.button_cardEmpty, destroy, "OnButtonDown_Cancel");

		Control_TamerSelect tamers = scene._tamerSelectObj.AddComponent<Control_TamerSelect>();
		tamers._scroll.gameObject.AddComponent<UIPanel>();
		Button(tamers.curTamerInfoObj, tamers, "OnButtonDown_ShowTamer");

		Button(scene._buttonClose, scene, "OnButtonDown_Close");
		Button(scene._buttonBack, scene, "OnButtonDown_Close");
		GameObject edit = Child(ui, "04_Button_EditDeck");
		edit.AddComponent<BoxCollider>();
		Button(edit, scene, "OnButtonDown_DeckEdit");
		scene.buttonRecommend.onClick.Add(new EventDelegate(scene, "OnButtonDown_RandomDeck"));
		GameObject buttons = scene.deckButtonGroup;
		Button(Child(buttons, "Button_Save"), scene, "OnButtonDown_Save");
		Button(Child(buttons, "Button_Empty"), scene, "OnButtonDown_RemoveAllSlot");
		Button(scene._editDeckNameImg, scene, "OnButtonDown_ChangeDeckName");
		Button(Child(ui, "Button_PreDeck"), scene, "OnButtonDown_PreDeck");
		Button(Child(ui, "Button_NextDeck"), scene, "OnButtonDown_NextDeck");
		Button(Child(ui, "Button_PageLeft"), scene, "OnButtonDown_PageLeft");
		Button(Child(ui, "Button_PageRight"), scene, "OnButtonDown_PageRight");
		Button(Child(ui, "Button_Filter"), scene, "OnButtonDown_Filter");
		TutorialDeck();
	}
}
