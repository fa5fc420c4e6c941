using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// The shop scene ("02_ShopUI"): lists the server's items by tab in Control_ItemSlot rows, buys
/// packs with gold or diamonds ("bi") and opens them, and buys diamonds through the store billing
/// ("pl", native billing, "bc").
/// </summary>
public class ShopUI : Singleton<ShopUI>
{
	const int PACK_TAB = 0;
	const int GEMGOLD_TAB = 2;
	const int PACK_CARD_COUNT = 5;
	const float PAYLOAD_TIMEOUT = 10f;

	public GameObject pGrid;
	public UIScrollView _scrollView;
	public UILabel _gold_txt;
	public UILabel _dia_txt;
	public GameObject _popup_Purchase;
	public GameObject _popup_BoosterPackOpen;

	public ItemInfo purchaseItemInfo;
	public bool bPurchase;

	// Filled by the "pl" reply and by NativeManager's billing callbacks.
	public string payload;
	public bool flag_payload_response;
	public string resultJson;
	public bool flag_native_billing;
	public bool isCancel;

	List<ItemInfo> _itemList = new List<ItemInfo>();
	List<object> _buyCardList = new List<object>();
	int _buyCardIndex;
	bool _bPackReady;
	GameObject boosterPackEffect;

	void Awake()
	{
		instance = this;
		bPurchase = false;
		_popup_Purchase.SetActive(false);
		_popup_BoosterPackOpen.SetActive(false);
	}

	void Start()
	{
		// An instance made on first use outside the shop scene only serves its callers.
		if (gameObject.name != "02_ShopUI")
		{
			return;
		}
		Singleton<SceneControlManager>.GetInstance.shop_status = SceneControlManager.en_shop_status.main;
		RefreashMoneyUI();

		Singleton<DialogManager>.GetInstance.EnabledLoadingDialog();
		Dictionary<string, object> send_data = new Dictionary<string, object>();
		send_data.Add("cmd", "shop");
		Singleton<NetworkManager>.GetInstance.compo_Lobby.Send(Json.Serialize(send_data));

		if (Singleton<GameData>.GetInstance.user.tutorial == 3)
		{
			Singleton<TutorialManager>.GetInstance.tutoUtilCpmpo.tuto_scene = TutorialUtil.en_tuto_scene.shop;
			Singleton<TutorialManager>.GetInstance.tutoUICpmpo.InitTutoriaUI();
			if (Singleton<TutorialManager>.GetInstance.tutoUtilCpmpo.VaildationTutorial(404))
			{
				StartCoroutine(Singleton<TutorialManager>.GetInstance.ShowMcTutorial(404));
			}
		}
	}

	#region 상품 목록

	public void ReceiveShopEventInfo(string data)
	{
		_itemList.Clear();
		List<object> _items = Singleton<JsonParser>.GetInstance.GetListFromJsonParam(data, "items");

		if (_items != null)
		{
			for (int i = 0; i < _items.Count; i++)
			{
				_itemList.Add(MakeItemInfo(_items[i] as Dictionary<string, object>));
			}
		}

		Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();

		if (Singleton<GameData>.GetInstance.bGoToMoneyTabinShop)
		{
			Singleton<GameData>.GetInstance.bGoToMoneyTabinShop = false;
			ShowTab(GEMGOLD_TAB);
		}
		else
		{
			ShowTab(PACK_TAB);
		}
	}

	/// <summary>
	/// The reply names the item; its picture and comment come from the item table (card pack or
	/// diamond row).
	/// </summary>
	ItemInfo MakeItemInfo(Dictionary<string, object> _dic)
	{
		ItemInfo _item = new ItemInfo();
		_item._SSN = Convert.ToInt32(_dic["ssn"]);
		_item._Aid = _item._SSN.ToString();
		_item._PID = _item._Aid;
		_item._TID = _item._Aid;
		_item._Tab = Convert.ToByte(_dic["tab"]);
		_item._Name = _dic["name"].ToString();
		_item._Price = Convert.ToInt32(_dic["price"]);
		_item._Amount = Convert.ToInt32(_dic.ContainsKey("amount") ? _dic["amount"] : _dic["packs"]);
		_item._PayType = (en_payType)Convert.ToInt32(_dic["payType"]);

		string[] _row = Singleton<AssetManager>.GetInstance._itemInfoDictionary[_item._PayType == en_payType.cash ? 3 : 2];
		_item._Image3D = _row[4];
		_item._Comment = Singleton<GameData>.GetInstance._language.Equals(GameElements.en_language.Korean.ToString()) ? _row[1] : _row[2];
		return _item;
	}

	void ShowTab(int _tab)
	{
		for (int i = pGrid.transform.childCount - 1; i >= 0; i--)
		{
			GameObject _old = pGrid.transform.GetChild(i).gameObject;
			_old.transform.parent = null;
			Destroy(_old);
		}

		for (int i = 0; i < _itemList.Count; i++)
		{
			if (_itemList[i]._Tab != _tab)
			{
				continue;
			}

			GameObject _slot = Instantiate(Resources.Load("Prefabs/Shop/ShopItemSlot")) as GameObject;
			_slot.transform.parent = pGrid.transform;
			_slot.transform.localScale = Vector3.one;
			Control_ItemSlot _compo = _slot.GetComponent<Control_ItemSlot>();
			_compo.StartCoroutine(_compo.InitializedInfo(_itemList[i]));
		}

		pGrid.GetComponent<UIGrid>().Reposition();
		_scrollView.ResetPosition();
	}

	public void OnButtonDown_PackTab()
	{
		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));
		ShowTab(PACK_TAB);
	}

	public void GotoGemGoldTab()
	{
		ShowTab(GEMGOLD_TAB);
	}

	/// <summary>
	/// A press or drag that lands on a slot moves the list as the scroll view's own would.
	/// </summary>
	public void ScrollMove()
	{
		_scrollView.Press(true);
		_scrollView.Drag();
	}

	/// <summary>
	/// Days left on the 30-day item; -1 when the player has none.
	/// </summary>
	public int GetMyThirtiethCardValue()
	{
		return -1;
	}

	public void RefreashMoneyUI()
	{
		_gold_txt.text = string.Format("{0:n0}", Singleton<GameData>.GetInstance.wallet._gold);
		_dia_txt.text = string.Format("{0:n0}", Singleton<GameData>.GetInstance.wallet._dia);
	}

	#endregion

	#region 골드, 다이아 구매

	public void TrytoPurchase(ItemInfo _item)
	{
		if (bPurchase)
		{
			return;
		}
		bPurchase = true;
		Singleton<SceneControlManager>.GetInstance.shop_status = SceneControlManager.en_shop_status.purchase;
		_popup_Purchase.GetComponent<Control_Popup_Purchase>().Initialize(_item);

		if (Singleton<GameData>.GetInstance.user.tutorial < 5 && Singleton<TutorialManager>.GetInstance.tutoUtilCpmpo.tuto_scene == TutorialUtil.en_tuto_scene.shop)
		{
			Singleton<TutorialManager>.GetInstance.tutoUICpmpo.InitTutoriaUI();
			Singleton<TutorialManager>.GetInstance.ShowArrowTutorial(407, 0f);
		}
	}

	public void SetPurchaseItem(ItemInfo _item)
	{
		purchaseItemInfo = _item;
	}

	/// <summary>
	/// Checks the sale price in a sale event, as the repurchase does; short money shows its dialog.
	/// </summary>
	public bool checkEnoughMoney(ItemInfo _item)
	{
		int _price = _item._EventType == 2 ? _item._Sale_Price : _item._Price;

		if ((_item._PayType == en_payType.gold && _price > Singleton<GameData>.GetInstance.wallet._gold)
			|| (_item._PayType == en_payType.diamond && _price > Singleton<GameData>.GetInstance.wallet._dia))
		{
			ShowNotEnoughMoney(_item._PayType);
			return false;
		}
		return true;
	}

	void ShowNotEnoughMoney(en_payType _payType)
	{
		if (_payType == en_payType.diamond)
		{
			CustomDialog _dialog = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"), Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NotEnoughDia"), false);
			_dialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnCancel"), ButtonColorType.RED);
			_dialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(GotoGemGoldTab), ButtonColorType.GREEN);
		}
		else
		{
			CustomDialog _dialog = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"), Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NotEnoughGold"), false);
			_dialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);
		}
	}

	/// <summary>
	/// A popup has closed; while a buy request is out the shop stays busy until its reply.
	/// </summary>
	public void ClosePopup(bool bNext)
	{
		if (bNext)
		{
			return;
		}
		Singleton<SceneControlManager>.GetInstance.shop_status = bPurchase ? SceneControlManager.en_shop_status.packOpenNow : SceneControlManager.en_shop_status.main;
	}

	public void ResetShopStatus()
	{
		bPurchase = false;
		Singleton<SceneControlManager>.GetInstance.shop_status = SceneControlManager.en_shop_status.main;
	}

	/// <summary>
	/// "bi" reply: 0 brings the wallet, the whole card list and the new cards, which open in packs
	/// of five; 2 is not enough money.
	/// </summary>
	public void ReceiveBuyItemPacket(string data)
	{
		Dictionary<string, object> _packet = Json.Deserialize(data) as Dictionary<string, object>;
		Dictionary<string, object> _param = _packet["param"] as Dictionary<string, object>;
		int _rs = Convert.ToInt32(_packet["rs"]);
		bPurchase = false;

		if (_rs != 0)
		{
			Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();
			_popup_BoosterPackOpen.SetActive(false);
			ResetShopStatus();

			if (_rs == 2)
			{
				ShowNotEnoughMoney(purchaseItemInfo._PayType);
			}
			else
			{
				CustomDialog _dialog = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"), Singleton<LocalizationManager>.GetInstance.GetLanguageValue("FailPurcase"), false);
				_dialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);
			}
			return;
		}

		// Shown before the card list changes: the popup's Awake reads the cards owned until now,
		// which is how it tells the new ones.
		_popup_BoosterPackOpen.SetActive(true);

		Singleton<GameData>.GetInstance.wallet.SetWallet(_param["wallet"] as Dictionary<string, object>);
		Singleton<GameData>.GetInstance.cards.SetUserCard(_param["card"] as Dictionary<string, object>);
		RefreashMoneyUI();

		// Tutorial stage 3 is the shop lesson; a bought pack completes it.
		if (Singleton<GameData>.GetInstance.user.tutorial == 3)
		{
			Dictionary<string, object> _tutoParam = new Dictionary<string, object>();
			_tutoParam.Add("st", 4);
			Dictionary<string, object> send_data = new Dictionary<string, object>();
			send_data.Add("cmd", "ts");
			send_data.Add("param", _tutoParam);
			Singleton<NetworkManager>.GetInstance.compo_Lobby.Send(Json.Serialize(send_data));
			Singleton<GameData>.GetInstance.user.tutorial = 4;
		}

		_buyCardList = _param["cards"] as List<object>;
		_buyCardIndex = 0;

		SendCardItemInfo();
		StartCoroutine(CreateBoosterObj());
	}

	/// <summary>
	/// Hands the next five bought cards to the pack opening popup.
	/// </summary>
	public void SendCardItemInfo()
	{
		Singleton<SceneControlManager>.GetInstance.shop_status = SceneControlManager.en_shop_status.packOpenNow;

		int _count = Mathf.Min(PACK_CARD_COUNT, _buyCardList.Count - _buyCardIndex);
		List<object> _pack = _buyCardList.GetRange(_buyCardIndex, _count);
		_buyCardIndex += _count;

		_bPackReady = false;
		StartCoroutine(PreparePack(_pack, _buyCardIndex < _buyCardList.Count));
	}

	IEnumerator PreparePack(List<object> _pack, bool _bAnySpareCard)
	{
		_popup_BoosterPackOpen.SetActive(true);
		yield return StartCoroutine(_popup_BoosterPackOpen.GetComponent<Control_Popup_BoosterPackEffect>().InitializeUI(_pack, false, _bAnySpareCard));
		_bPackReady = true;
	}

	/// <summary>
	/// Shows the pack and spreads its cards once the popup holds them. The first wait lets a
	/// SendCardItemInfo called right after this start the pack.
	/// </summary>
	public IEnumerator CreateBoosterObj()
	{
		string _effectName = purchaseItemInfo._PayType == en_payType.diamond ? "00_Booster_Gold" : "00_Booster_Silver";
		boosterPackEffect = Singleton<AssetManager>.GetInstance.LoadEffect(_effectName, null, new Vector3(0f, 0f, -0.5f), false);

		yield return null;
		while (!_bPackReady)
		{
			yield return null;
		}

		Control_Popup_BoosterPackEffect _popup = _popup_BoosterPackOpen.GetComponent<Control_Popup_BoosterPackEffect>();
		_popup.StartCoroutine(_popup.SpreadCards());
	}

	public IEnumerator RemoveBoosterPackEffect()
	{
		yield return new WaitForSeconds(2.0f);
		if (boosterPackEffect != null)
		{
			Destroy(boosterPackEffect);
		}
	}

	#endregion

	#region 다이아 결제

	/// <summary>
	/// Money purchase: the server's payload, then the store billing, then "bc" with the receipt.
	/// A cancel or error from the billing ends it; NativeManager has already said so.
	/// </summary>
	public IEnumerator BuyIDiamond(string _pid, int _price, int _amount)
	{
		if (bPurchase)
		{
			yield break;
		}
		bPurchase = true;
		Singleton<SceneControlManager>.GetInstance.shop_status = SceneControlManager.en_shop_status.packOpenNow;
		Singleton<DialogManager>.GetInstance.EnabledLoadingDialog();

		flag_payload_response = false;
		payload = string.Empty;
		Dictionary<string, object> _param = new Dictionary<string, object>();
		_param.Add("pid", _pid);
		_param.Add("price", _price);
		_param.Add("amount", _amount);
		Dictionary<string, object> send_data = new Dictionary<string, object>();
		send_data.Add("cmd", "pl");
		send_data.Add("param", _param);
		Singleton<NetworkManager>.GetInstance.compo_Lobby.Send(Json.Serialize(send_data));

		float _wait = 0f;
		while (!flag_payload_response && _wait < PAYLOAD_TIMEOUT)
		{
			_wait += Time.deltaTime;
			yield return null;
		}

		if (!flag_payload_response)
		{
			Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();
			ResetShopStatus();
			CustomDialog _dialog = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"), Singleton<LocalizationManager>.GetInstance.GetLanguageValue("FailPurcase"), false);
			_dialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);
			yield break;
		}

		flag_native_billing = false;
		isCancel = false;
		resultJson = string.Empty;
		Singleton<NativeManager>.GetInstance.StartInAppBilling("\"" + _pid + "\"", "\"" + payload + "\"");

		while (!flag_native_billing)
		{
			yield return null;
		}

		if (isCancel)
		{
			Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();
			ResetShopStatus();
			yield break;
		}

		_param = new Dictionary<string, object>();
		_param.Add("pid", _pid);
		_param.Add("payload", payload);
		_param.Add("receipt", resultJson);
		send_data = new Dictionary<string, object>();
		send_data.Add("cmd", "bc");
		send_data.Add("param", _param);
		Singleton<NetworkManager>.GetInstance.compo_Lobby.Send(Json.Serialize(send_data));
	}

	/// <summary>
	/// "bc" reply: 0 brings the wallet with the bought diamonds.
	/// </summary>
	public void RecieveBuyResult(string data)
	{
		Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();
		ResetShopStatus();

		Dictionary<string, object> _packet = Json.Deserialize(data) as Dictionary<string, object>;
		bool _bSuccess = Convert.ToInt32(_packet["rs"]) == 0;
		if (_bSuccess)
		{
			Singleton<GameData>.GetInstance.wallet.SetWallet((_packet["param"] as Dictionary<string, object>)["wallet"] as Dictionary<string, object>);
			RefreashMoneyUI();
			StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Effect_Store_BuyDiamond", 0.001f, 1f));
		}

		CustomDialog _dialog = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"), Singleton<LocalizationManager>.GetInstance.GetLanguageValue(_bSuccess ? "Success" : "FailPurcase"), false);
		_dialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);
	}

	#endregion

	/// <summary>
	/// Back to the lobby.
	/// </summary>
	public void OnButtonDown_Close()
	{
		if (bPurchase)
		{
			return;
		}
		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));

		if (Singleton<GameData>.GetInstance.user.tutorial < 5 && Singleton<TutorialManager>.GetInstance.tutoUtilCpmpo.tuto_scene == TutorialUtil.en_tuto_scene.shop)
		{
			Singleton<TutorialManager>.GetInstance.TurnOffTutorial();
		}

		Singleton<GameUtiles>.GetInstance.beforeScene = GameElements.en_subScene.Shop;
		Singleton<SceneControlManager>.GetInstance.StartCoroutine(Singleton<SceneControlManager>.GetInstance.LoadSceneLevel(GameElements.en_scene.Lobby));
	}
}
