/*
 * Checks rules of the shop, lobby and card-deck screens. Each test builds bare GameObjects
 * carrying the component under test, fills the fields it reads either directly or by reflection,
 * runs one method or coroutine, and asserts on fields, labels, PlayerPrefs or the dialog list. The
 * constructor rebuilds the engine, asset manager, localization table and game data before every
 * test, and Dispose removes the PlayerPrefs keys the tests write. Inactive comes in from
 * BattleRuleTests through the static using.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using static BattleRuleTests;
using BookMode = DeckUIAniManager.BookMode;

/// <summary>
/// xUnit never runs classes of the same collection in parallel. This matters because the tests
/// share Engine, the Singleton instances and PlayerPrefs.
/// </summary>
[Collection("engine")]
public class LobbyDeckShopRuleTests : IDisposable
{
	/// <summary>
	/// xUnit calls Dispose after each test. These three keys are the ones the tests set, so
	/// deleting them keeps a value from one test out of the next.
	/// </summary>
	public void Dispose()
	{
		foreach (string key in new[] { "DeviceLanguage", "NewCardList", "Detailsort" })
			PlayerPrefs.DeleteKey(key);
	}

	/// <summary>
	/// xUnit makes a new instance for every test, so this setup runs before each one.
	/// </summary>
	public LobbyDeckShopRuleTests()
	{
		Engine.Reset();
		new GameObject("AssetManager").AddComponent<AssetManager>();
		// Gives the localization manager its UI text table from Resources, for screens that look
		// up labels when they are added.
		Singleton<LocalizationManager>.GetInstance._UILocalizationTextAsset = Resources.Load("csv/UILocalization") as TextAsset;
		GameData.GetInstance.user.tutorial = 5;
		GameData.GetInstance.cards = new Cards();
		GameData.GetInstance.wallet = new Wallet();
		new GameObject("DialogParent");
	}

	/// <summary>
	/// Finds only instance fields that the object's own runtime type declares or inherits. A
	/// private field of a base class is not found, and then GetValue throws NullReferenceException.
	/// </summary>
	static object Field(object o, string name)
	{
		return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
	}

	static void SetField(object o, string name, object value)
	{
		o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(o, value);
	}

	/// <summary>
	/// GetMethod throws AmbiguousMatchException if the name is overloaded. Invoke wraps anything
	/// the method throws in TargetInvocationException.
	/// </summary>
	static object Call(object o, string name, params object[] args)
	{
		return o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
	}

	// Shop

	[Theory]
	[InlineData(1L, "")]
	[InlineData(3L, "3")]
	public void BoosterMarksOnlyCardsNotOwnedAsNew(long card, string marked)
	{
		// Cards 1 and 2 are already owned. Drawing card 1 must leave NewCardList empty, while
		// drawing card 3 must write "3" there.
		new GameObject("LowDialogUIRoot");
		new GameObject("Camera").AddComponent<Camera>().transform.parent = GameObject.Find("LowDialogUIRoot").transform;
		Engine.RegisterPrefab("Prefabs/Shop/CardBoosterItem", g => g.AddComponent<Control_Boosterpack_Card>());
		GameData.GetInstance.cards._allCard = "1,2";
		PlayerPrefs.SetString("NewCardList", string.Empty);
		Control_Popup_BoosterPackEffect pack = new GameObject("Popup_BoosterPackEffectObj").AddComponent<Control_Popup_BoosterPackEffect>();
		pack.cardObj = new GameObject[0];

		// No frame is run before the assertion. So the marking must happen in the part of
		// InitializeUI that Unity runs inside StartCoroutine, before its first yield.
		pack.StartCoroutine(pack.InitializeUI(new List<object> { card }, true, false));

		Assert.Equal(marked, PlayerPrefs.GetString("NewCardList", string.Empty));
	}

	[Fact]
	public void RepurchaseShowsTheSalePriceItCharges()
	{
		ShopUI shop = Inactive<ShopUI>("02_ShopUI");
		// The item has _Price 100 and _Sale_Price 80 with _EventType 2. The label must read 80,
		// and 1000 gold covers either price.
		shop.purchaseItemInfo = new ItemInfo { _PayType = en_payType.gold, _Price = 100, _Sale_Price = 80, _EventType = 2 };
		GameData.GetInstance.wallet._gold = 1000;
		new GameObject("LowDialogUIRoot");
		new GameObject("Camera").AddComponent<Camera>().transform.parent = GameObject.Find("LowDialogUIRoot").transform;
		Control_Popup_BoosterPackEffect pack = new GameObject("Popup_BoosterPackEffectObj").AddComponent<Control_Popup_BoosterPackEffect>();
		SetField(pack, "isClick", false);

		// Invoke only schedules ShowButtons, even with zero delay, so one frame is run before the
		// label is read.
		pack.Invoke("ShowButtons", 0f);
		Engine.Frame();

		Assert.Equal("80", pack._rePurchasePrice.text);
	}

	[Fact]
	public void BoosterCardDriftsToBothSidesOfItsPlaceLeftOfCentre()
	{
		Control_Boosterpack_Card card = new GameObject("CardBoosterItem").AddComponent<Control_Boosterpack_Card>();
		// Each pass resets the position to -200. The tween target must stay within 10 units of it,
		// and over the forty passes it must land on both sides.
		SetField(card, "_screenRate", 1f);
		bool left = false, right = false;
		for (int i = 0; i < 40; i++)
		{
			card.transform.localPosition = new Vector3(-200f, 0f, 0f);
			card.SetPosition();
			float x = card.GetComponent<TweenPosition>().to.x;
			Assert.InRange(x, -210f, -190f);
			left |= x < -200f;
			right |= x > -200f;
		}
		Assert.True(left && right);
	}

	// Lobby

	[Theory]
	[InlineData("English", "?lang=EN")]
	[InlineData("Korean", "?lang=KO")]
	public void NoticeAsksForTheDeviceLanguage(string language, string query)
	{
		PlayerPrefs.SetString("DeviceLanguage", language);
		Control_Popup_Notice notice = new GameObject("Popup_Notice").AddComponent<Control_Popup_Notice>();
		// noticeUrl is read right after AddComponent, so the popup must build it when it is added,
		// from the DeviceLanguage pref. For example, English gives URL_NOTICE + "?lang=EN".
		Assert.Equal(ConfigGame.URL_NOTICE + query, (string)Field(notice, "noticeUrl"));
	}

	/// <summary>
	/// Sets the lobby's request badge to the given count. The popup object is named as an
	/// instantiated prefab would be, and it gets a wrap content for its list.
	/// </summary>
	static Control_Popup_Social Social(LobbySceneManager lobby, int requests)
	{
		lobby._requestcnt = requests;
		Control_Popup_Social social = new GameObject("PopUp_Social(Clone)").AddComponent<Control_Popup_Social>();
		social.pWrapContent = new GameObject("uiWrapContent").AddComponent<UIWrapContent_Custom>();
		return social;
	}

	[Theory]
	[InlineData(GameElements.en_recievetype.My_Friend, 2)]
	[InlineData(GameElements.en_recievetype.Friend_WhoWait, 1)]
	public void OnlyAnsweredRequestsLowerTheRequestBadge(GameElements.en_recievetype tab, int left)
	{
		// The badge starts at 2. After a removal on My_Friend it stays at 2; on Friend_WhoWait it
		// drops to 1.
		LobbySceneManager lobby = new GameObject("MainLobbyUI").AddComponent<LobbySceneManager>();
		Control_Popup_Social social = Social(lobby, 2);
		social.Initialize(tab);

		// RefreshScrollAfterRemove is called by reflection and cast to IEnumerator, because the
		// test reaches it only by name.
		social.StartCoroutine((IEnumerator)Call(social, "RefreshScrollAfterRemove"));

		Assert.Equal(left, lobby._requestcnt);
	}

	[Fact]
	public void RejectingAllRequestsClearsTheBadgeAndFreesTheButtons()
	{
		LobbySceneManager lobby = new GameObject("MainLobbyUI").AddComponent<LobbySceneManager>();
		Control_Popup_Social social = Social(lobby, 3);
		social.Initialize(GameElements.en_recievetype.Friend_WhoWait);
		// Marks a button press as in progress, so the test can check that the reply clears it.
		SetField(social, "isClick", true);

		// The reply has rs 0 and cnt 3. The badge must fall from 3 to 0.
		social.RejectFriendAll("{\"cmd\":\"rej_fa\",\"rs\":0,\"param\":{\"cnt\":3}}");

		Assert.Equal(0, lobby._requestcnt);
		Assert.False((bool)Field(social, "isClick"));
	}

	[Fact]
	public void SeasonBadgeShowsThePointsWithinTheGrade()
	{
		// Adding the popup creates its badge from this registered prefab.
		Engine.RegisterPrefab("Prefabs/Lobby/UserGradeInfo_Item", g => g.AddComponent<Control_UserGradeBadge>());
		GameData.GetInstance.seasonOffJson = new Dictionary<string, object> { { "reward", new Dictionary<string, object>() } };
		Control_Popup_RankGameSeasonResult season = new GameObject("Popup_SeasonOff").AddComponent<Control_Popup_RankGameSeasonResult>();
		Control_UserGradeBadge badge = ((GameObject)Field(season, "UserGradeInfo_Item")).GetComponent<Control_UserGradeBadge>();
		// Groups are named points3 to points6, and only the second one, points4, gets four points.
		// New objects start active, so points 3 and 4 reading false proves the badge switched them
		// off in that group.
		badge.pointParent = new GameObject[4];
		for (int i = 0; i < 4; i++)
			badge.pointParent[i] = new GameObject("points" + (i + 3));
		List<GameObject> points = new List<GameObject>();
		for (int i = 1; i <= 4; i++)
		{
			GameObject bg = new GameObject("point_" + i + "_bg");
			bg.transform.parent = badge.pointParent[1].transform;
			points.Add(new GameObject("point_" + i));
			points[i - 1].transform.parent = bg.transform;
		}

		// The second argument is 3 + 3 + 3 + 2 = 11. The test expects the remainder 2 after three
		// steps of 3, which means two of the four points lit.
		season.InitializeUI(3, 3 + 3 + 3 + 2);
		Engine.Wait(1f);

		Assert.Equal(new[] { true, true, false, false }, points.ConvertAll(p => p.activeSelf));
	}

	[Fact]
	public void AMailThatFailsToOpenStaysInTheList()
	{
		Dialogs();
		// The reply has seq 7, matching _index 7, but isn 99, while the mail holds _Item_SeqNum 3.
		// The mail must still be the only entry in MessageList after five seconds.
		ReceiveInfo mail = new ReceiveInfo { _index = 7, _Item_SeqNum = 3 };
		Control_Popup_Post post = new GameObject("PopUp_Post(Clone)").AddComponent<Control_Popup_Post>();
		post.pWrapContent = new GameObject("uiWrapContent").AddComponent<UIWrapContent_Custom>();
		GameObject row = new GameObject("Messageitem_Post");
		row.transform.parent = post.pWrapContent.transform;
		row.transform.SetSiblingIndex(0);
		row.AddComponent<Control_MessageBoxPost>().pMessageInfo = mail;
		post.MessageList.Add(mail);
		Control_Popup_MsgDetail detail = new GameObject("Popup_MessageDetail").AddComponent<Control_Popup_MsgDetail>();
		SetField(detail, "pMessageInfo", mail);

		detail.StartCoroutine(detail.RecieveOpenItemInfo("{\"cmd\":\"r_post\",\"rs\":0,\"param\":{\"seq\":7,\"cnt\":1,\"isn\":99}}"));
		Engine.Wait(5f);

		Assert.Single(post.MessageList);
	}

	[Theory]
	[InlineData("7", false)]
	[InlineData("seven", true)]
	public void ChannelHintFollowsOnlyABadChannel(string typed, bool hint)
	{
		GameObject go = new GameObject("Chatting");
		// The object is made inactive before AddComponent, so Unity does not run the chat's Awake
		// or OnEnable here.
		go.SetActive(false);
		ChattingControl chat = go.AddComponent<ChattingControl>();
		chat.chatTable = new GameObject("chatTable");
		chat.chatTable.AddComponent<ChattingTable>();
		chat._Input_Channel.text = typed;

		chat.OnButtonDown_ExchangeChannel(typed);

		// "7" must leave the input unchanged. "seven" must be replaced by a hint.
		Assert.Equal(hint, chat._Input_Channel.text != typed);
	}

	[Fact]
	public void SubSceneChangeDropsEveryListedDialog()
	{
		DialogManager dialogs = Singleton<DialogManager>.GetInstance;
		// One dialog is listed before the sub-scene change, and the assertion follows
		// StartCoroutine with no frame run. So the list must be emptied before LoadSceneLevel
		// first yields.
		dialogs._dialogList.Add(new Struct_Dialog(new GameObject("dialog"), new GameObject("modal")));
		GameUtiles.GetInstance.bMoveFriendBattle = true;

		SceneControlManager scenes = Singleton<SceneControlManager>.GetInstance;
		scenes.StartCoroutine(scenes.LoadSceneLevel(GameElements.en_subScene.CardDeck));

		Assert.Empty(dialogs._dialogList);
	}

	// Card deck

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void DetailSortKeepsEarthAndWindLeadersApart(bool cardBook)
	{
		PlayerPrefs.SetString("Detailsort", string.Empty);
		MydeckCardSortList sort = new GameObject("SortList").AddComponent<MydeckCardSortList>();
		// Runs twice, reaching the sort list once through a CardBookManager and once through an
		// inactive CardDeckSetScene. In both cases it sits on an object named DeckUi.
		if (cardBook)
			new GameObject("DeckUi").AddComponent<CardBookManager>().pmydeckCardSortList = sort;
		else
			Inactive<CardDeckSetScene>("DeckUi").pmydeckCardSortList = sort;
		sort._isTamer_earth = false;
		Popup_DetailSortSetting popup = new GameObject("Popup_DetailSortSetting").AddComponent<Popup_DetailSortSetting>();

		// With earth off in the sort list, the popup must show earth off and wind on. Apply must
		// then copy the swapped toggles back.
		popup.InitializeFilter();
		Assert.False(popup.btn_isTamer_earth.value);
		Assert.True(popup.btn_isTamer_wind.value);

		popup.btn_isTamer_earth.value = true;
		popup.btn_isTamer_wind.value = false;
		popup.OnButtonDown_Apply();
		Assert.True(sort._isTamer_earth);
		Assert.False(sort._isTamer_wind);
	}

	[Fact]
	public void DisassemblySparesCardsThatALaterDeckHolds()
	{
		Character_tamer tamer = new Character_tamer(new Dictionary<string, object> { { "csn", 0 }, { "deck", new List<object>() } });
		// Deck 1 lists card 1 twice ("1,1,2"). CardContainDeck with 0 and this card must answer
		// false when its last argument is 1 and true when it is 2.
		tamer.deckList.Add(new Deck(0, "empty", string.Empty));
		tamer.deckList.Add(new Deck(1, "fire", "1,1,2"));
		GameData.GetInstance.characterList = new List<Character_tamer> { tamer };
		Control_CardDestroy destroy = Inactive<Control_CardDestroy>("Disassemble");
		// SimpleCardInfo is looked up by name in the game's assembly and built through Activator
		// with (1, 1).
		object card = Activator.CreateInstance(typeof(Control_CardItem).Assembly.GetType("SimpleCardInfo"), 1, 1);

		Assert.False((bool)Call(destroy, "CardContainDeck", 0, card, 1));
		Assert.True((bool)Call(destroy, "CardContainDeck", 0, card, 2));
	}

	/// <summary>
	/// Registers the dialog, button and modal panel prefabs. Tests that open a dialog call this
	/// first.
	/// </summary>
	static void Dialogs()
	{
		Engine.RegisterPrefab("Prefabs/UIPopup_Cast", g => { g.AddComponent<UIPanel>(); g.AddComponent<CustomDialog>(); });
		Engine.RegisterPrefab("Prefabs/UIPopup_Button", g => { g.AddComponent<UIButton>(); g.AddComponent<CustomDialog_Button>(); });
		Engine.RegisterPrefab("Prefabs/ModalPanel", g => { g.AddComponent<UIPanel>(); g.AddComponent<ModalUtil>(); });
	}

	[Fact]
	public void AFailedDeckSaveOffersADialogThatUnlocksTheScreen()
	{
		Dialogs();
		CardDeckSetScene scene = Inactive<CardDeckSetScene>("DeckUi");

		// A save result of 1 must leave exactly one dialog listed.
		scene.DeckSaveResult(1);

		Assert.Single(Singleton<DialogManager>.GetInstance._dialogList);
	}

	[Fact]
	public void BigCardViewLoadsNoSecondModel()
	{
		// The model holder already contains one Creature child. LoadCreature must leave the count
		// at one rather than add a second model.
		Control_BigCardInfo info = new GameObject("CardInfo").AddComponent<Control_BigCardInfo>();
		GameObject holder = new GameObject("01_Card_Creature");
		holder.transform.parent = info.transform;
		GameObject models = new GameObject("Creature");
		models.transform.parent = holder.transform;
		new GameObject("Creature").transform.parent = models.transform;
		info._cardInfo = new[] { new Struct_Card_Info { creature = "Creature001_1" } };
		info._3Dcreature = new GameObject[1];

		info.StartCoroutine(info.LoadCreature(null, 0));

		Assert.Equal(1, models.transform.childCount);
	}

	/// <summary>
	/// Sets the book mode on DeckUIAniManager before building the scene. It also stores the scene
	/// in CardDeckSetScene.instance, so code that reaches the scene through that static finds this
	/// one.
	/// </summary>
	static CardDeckSetScene DeckScene(BookMode mode)
	{
		Engine.RegisterPrefab("Prefabs/CardDeck/Deck_Slot_item", g => g.AddComponent<Control_Deck_Slot_Item>());
		Engine.RegisterPrefab("Prefabs/Battle/CardInfo", g => g.AddComponent<Control_BigCardInfo>());
		Inactive<DeckUIAniManager>("DeckUIAniManager").bBookEditMode = mode;
		GameObject ui = new GameObject("DeckUi");
		CardDeckSetUtil util = ui.AddComponent<CardDeckSetUtil>();
		CardDeckSetScene scene = ui.AddComponent<CardDeckSetScene>();
		CardDeckSetScene.instance = scene;
		scene.pCardDeckSetUtil = util;
		scene.DummySlotItem.AddComponent<Control_Deck_Slot_Item>();
		scene.pDeckGrid.transform.parent = scene.MyDeckpScroll.transform;
		scene.pmydeckCardSortList = ui.AddComponent<MydeckCardSortList>();
		return scene;
	}

	/// <summary>
	/// Keeps two copies of the card: one goes into allcardList, the other into allcardFilterList.
	/// The item points at the filtered copy, and both copies carry the same count. The card data
	/// comes from the asset manager the constructor adds.
	/// </summary>
	static Control_CardItem BookCard(CardDeckSetScene scene, int seq, int count)
	{
		CardInfo info = new CardInfo();
		info.InitializeCardInfo(Singleton<AssetManager>.GetInstance._cardDictionary[seq][0]);
		info.Cnt = count;
		scene.allcardList.Add(info);
		CardInfo shown = new CardInfo();
		shown.InitializeCardInfo(info);
		shown.Cnt = count;
		((List<CardInfo>)Field(scene, "allcardFilterList")).Add(shown);
		Control_CardItem item = new GameObject("CardItem_1").AddComponent<Control_CardItem>();
		item.pCardinfo = shown;
		item._seq = seq;
		return item;
	}

	[Fact]
	public void ATappedCardInDeckEditOpensTheBigCardView()
	{
		CardDeckSetScene scene = DeckScene(BookMode.EDIT);
		Control_CardItem card = BookCard(scene, 1, 1);

		// With the mode set to EDIT, a click must open the big card view and must not put the card
		// into mycardList.
		UICamera.Notify(card.gameObject, "OnClick", null);

		Assert.True(scene.pCardDeckSetUtil.IsBigCardInfoActive());
		Assert.Empty((List<CardInfo>)Field(scene, "mycardList"));
	}

	[Fact]
	public void BackKeyInDeckEditLeavesTheEditInsteadOfAskingToQuit()
	{
		CardDeckSetScene scene = null;
		// scene stays null until LoadLevel runs this loader on the next Engine.Frame.
		Engine.RegisterScene("7CardDeck", () => scene = DeckScene(BookMode.EDIT));
		Application.LoadLevel("7CardDeck");
		Engine.Frame();
		GameData.GetInstance.user.tutorial = 5;
		SetField(scene, "_TryBackToOrigin", true);
		SceneControlManager scenes = Singleton<SceneControlManager>.GetInstance;
		scenes.cardbook_status = SceneControlManager.en_cardbook_status.editdeckset;
		scenes.bAniScalePopup = false;

		// With the status at editdeckset and _TryBackToOrigin set, the check must switch the book
		// mode back to BOOK.
		scenes.CheckSceneStatus();

		Assert.Equal(BookMode.BOOK, Singleton<DeckUIAniManager>.GetInstance.bBookEditMode);
	}
}
