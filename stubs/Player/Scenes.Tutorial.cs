// Stands in for the Unity project's scenes and prefabs (see Scenes.cs): the tutorial part. The tutorial's widgets
// on the first scene's TutorialManager, and the objects that the tutorial finds by name in the other areas' scenes
// and prefabs, which those areas' builders add.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	// The mail popup's buttons, under the names the tutorial finds them by.
	static void TutorialPost(Control_Popup_Post post)
	{
		post.button_Close.name = "Button_Close";
		Button(post.button_Close, post, "OnButtonDown_Close");
		Control_Popup_MsgDetail detail = post._detailPopup.GetComponent<Control_Popup_MsgDetail>();
		detail.btn_open.name = "08_Button_Open";
		Button(detail.btn_open, detail, "OnButtonDown_ItemOpen");
		Button(detail.btn_recieve, detail, "OnButtonDown_ItemRecieve");
	}

	// The tutorial UI under the first scene's TutorialManager.
	static void Tutorial(TutorialManager tm)
	{
		TutorialUI ui = tm.tutoUICpmpo;
		Button(ui.button_skip, tm, "OnButtonDown_Skip");
		ui._tutorialMessage.transform.parent = ui._balloon.transform;
		ui._boxMessage.transform.parent = ui._boxTutorial.transform;
		Child(ui._boxTutorial, "BoxCollider").AddComponent<BoxCollider>();
		ui.arrowPoint.transform.parent = ui.arrowParent.transform;
	}

	// The lobby buttons that the tutorial points at, and the LobbyTutorialManager that locks the others.
	static void TutorialLobby()
	{
		GameObject main = GameObject.Find("MainLobbyUI");
		LobbySceneManager lobby = main.GetComponent<LobbySceneManager>();
		TutorialButton(main, "04_Battle_Button", "Background", () => lobby.OnButtonDown_Battle());
		TutorialButton(main, "03_CardBookButton", "5_Background", () => lobby.OnButtonDown_CardBook());
		TutorialButton(main, "01_ShopButton", "Background", () => lobby.OnButtonDown_Shop());
		TutorialButton(main, "MissionButton", "Background", () => lobby.OnButtonDown_Mission());
		Child(GameObject.Find("3D_GameBoard"), "Next_Button");
		Locks(main, "LobbyTutorialManager");
	}

	// The card book's buttons that the tutorial points at, beside those that the deck jobs use.
	static void TutorialDeck()
	{
		CardDeckSetScene scene = UnityEngine.Object.FindObjectOfType<CardDeckSetScene>();
		GameObject edit = GameObject.Find("04_Button_EditDeck");
		Child(edit, "Background").AddComponent<UISprite>();
		GameObject ui = edit.transform.parent.gameObject;
		TutorialButton(ui, "05_Button_Save", "Background", () => scene.OnButtonDown_Save());
		Locks(ui, "CardBookTutorialManager");
		TutorialButton(ui, "02_Button_close", "Background", () => scene.OnButtonDown_Close());
		TutorialButton(ui, "04_Button_Recommend", "Background", () => scene.OnButtonDown_RandomDeck());
	}

	// The shop's tab and return buttons, locked during the shop steps; the pack slots and the purchase stay open.
	static void TutorialShop()
	{
		GameObject ui = GameObject.Find("Button_ReturnToLobby").transform.parent.gameObject;
		Locks(ui, "ShopTutorialManager", new[] { "Button_ReturnToLobby", "Button_PackTab", "Button_GemGold" });
	}

	// The object whose LobbyTutorialManager locks and unlocks the scene's buttons during the tutorial.
	static void Locks(GameObject ui, string name, string[] only = null)
	{
		List<GameObject> buttons = new List<GameObject>();
		foreach (UIButton b in ui.GetComponentsInChildren<UIButton>())
			if (only == null || Array.IndexOf(only, b.name) >= 0)
			{
				if (b.GetComponent<BoxCollider>() == null)
					b.gameObject.AddComponent<BoxCollider>();
				buttons.Add(b.gameObject);
			}
		Child(ui, name).AddComponent<LobbyTutorialManager>().lobbyButtons = buttons.ToArray();
	}

	static void TutorialButton(GameObject parent, string name, string background, EventDelegate.Callback click)
	{
		GameObject b = Child(parent, name);
		b.AddComponent<BoxCollider>();
		b.AddComponent<UIButton>().onClick.Add(new EventDelegate(click));
		Child(b, background).AddComponent<UISprite>();
	}
}
