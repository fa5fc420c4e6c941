// Stands in for the Unity project's scenes and prefabs: for each scene and each Resources prefab, the named
// objects and project components that the code finds there, with the Inspector links between them. No art, no layout.
using System;
using UnityEngine;

public static partial class Scenes
{
	static readonly Type[] managers =
	{
		typeof(GameData), typeof(LocalizationManager), typeof(NetworkManager), typeof(AssetManager), typeof(AudioManager),
		typeof(DialogManager), typeof(SceneControlManager), typeof(NativeManager), typeof(ResourceManager), typeof(GameUtiles),
		typeof(ChattingManager), typeof(MissionManager), typeof(DisplayControl), typeof(RefreashDia),
	};

	public static void Register()
	{
		Engine.RegisterScene("1Splash", Splash);
		Engine.RegisterScene("2Intro", () => Child(UIRoot(), "Intro").AddComponent<Intro>());
		Engine.RegisterScene("3Login", Login);
		Engine.RegisterScene("5Lobby", Lobby);
		RegisterLobby();
		RegisterBattle();
		RegisterDeck();
		RegisterShop();
		RegisterOnline();

		Engine.RegisterPrefab("Prefabs/UIPopup_Cast", g => { g.AddComponent<UIPanel>(); g.AddComponent<CustomDialog>(); });
		Engine.RegisterPrefab("Prefabs/UIPopup_Button", g => { g.AddComponent<UIButton>(); g.AddComponent<CustomDialog_Button>(); });
		Engine.RegisterPrefab("Prefabs/ModalPanel", g => { g.AddComponent<UIPanel>(); g.AddComponent<ModalUtil>(); });
		Engine.RegisterPrefab("Prefabs/Intro/Prologue", g => Prologue(g));
	}

	static void Splash()
	{
		if (GameObject.Find("ManagerGroup") == null)
		{
			GameObject group = new GameObject("ManagerGroup", typeof(ManagerGroup));
			foreach (Type t in managers)
				Child(group, t.Name).AddComponent(t);
			GameObject net = GameObject.Find("ManagerGroup/NetworkManager");
			NetworkManager nm = net.GetComponent<NetworkManager>();
			nm.compo_Lobby = net.AddComponent<NetworkManager_Lobby>();
			nm.compo_Game = net.AddComponent<NetworkManager_Game>();
			GameObject.Find("ManagerGroup/AssetManager").AddComponent<AssetProfileImage>();
			UnityEngine.Object.DestroyImmediate(Singleton<ChattingManager>.GetInstance.Chattingobj);
			Singleton<ChattingManager>.GetInstance.Chattingobj = null;
			GameObject tmo = Child(group, "TutorialManager");
			tmo.SetActive(false);
			TutorialManager tm = tmo.AddComponent<TutorialManager>();
			tm.tutoUtilCpmpo = tmo.AddComponent<TutorialUtil>();
			tm.tutoUICpmpo = Child(tmo, "TutorialUI").AddComponent<TutorialUI>();
			Button(tm.tutoUICpmpo._screenButton, tm, "OnClickScreenButton");
			Tutorial(tm);
			tmo.SetActive(true);
			Singleton<LocalizationManager>.GetInstance._UILocalizationTextAsset = Resources.Load("csv/UILocalization") as TextAsset;
		}
		Application.LoadLevel("2Intro");
	}

	static void Login()
	{
		GameObject ui = UIRoot();
		Control_Prologue prologue = Prologue(Child(ui, "Prologue"));
		Child(ui, "buildDate").AddComponent<UILabel>();
		LoginManager login = Child(ui, "LoginManager").AddComponent<LoginManager>();
		login.pControl_Prologue = prologue;
		login.updateGameCompo = Child(ui, "UpdateGame").AddComponent<UpdateGame>();
		login.Label_NickName.transform.parent = login.profilePanel.transform;
		login.ProfileImgTexture.transform.parent = login.profilePanel.transform;
		Button(Child(login.profilePanel, "Button_Register"), login, "OnClickProfileRegister");
		Button(login.loginButton, login, "OnClickLoginButton");
		Button(Child(ui, "TouchToStart"), login, "OnClickTouchToStart");
		login.labelTouchToStart.AddComponent<UILabel>().text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("TouchScreen");
		foreach (GameObject g in new[] { login.profilePanel, login.labelTouchToStart, login.panel_useguide, login.loginButton, login.effect_dragon_eyes,
			login.panel_illust_effect, login.effect_illust_logo, login.effect_illust_card, login.panel_illust_dragon_effect })
			g.SetActive(false);
	}

	static Control_Prologue Prologue(GameObject g)
	{
		g.AddComponent<UIPanel>();
		Control_Prologue p = g.AddComponent<Control_Prologue>();
		Button(Child(g, "Button_Skip"), p, "OnButtonDown_Close");
		return p;
	}

	static GameObject UIRoot()
	{
		GameObject root = new GameObject("UI Root (2D)", typeof(UIRoot));
		Child(root, "Camera").AddComponent<UICamera>().gameObject.AddComponent<Camera>();
		Child(root, "DialogParent");
		Child(root, "LowDialogParent");
		return root;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject g = new GameObject(name);
		g.transform.parent = parent.transform;
		return g;
	}

	static void Button(GameObject g, MonoBehaviour target, string method)
	{
		g.AddComponent<UIButton>().onClick.Add(new EventDelegate(target, method));
	}
}
