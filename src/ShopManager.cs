/*
 * Requests shop tab 0 from the lobby server on Awake and builds one item row per returned entry
 * under _grid_content1. When a buy reply arrives, it updates gold and diamonds, parses the
 * returned card indices and looks each one up in AssetManager's card dictionary. It then builds
 * those cards one at a time and flips them face up in sequence. The loading dialog shown by the
 * request is hidden after the list is built, and the buy path hides it before building cards.
 * OnClickHideGacha hides the gacha background and destroys the built cards.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShopManager : Singleton<ShopManager>
{
    enum en_tab
    {
        boosterpack,
        ready
    }

    public UIAtlas _atlas;
    public GameObject _itemPrefab;
    public GameObject _card_prefab;
    public GameObject _gachaBG;

    public Transform _gachaGrid;
    public Transform _grid_content1;
    public Transform _grid_content3;

    /// <summary>
    /// Indexed by each entry's "_ii" value, which must therefore be 0 to 2, or the lookup throws.
    /// </summary>
    string[] boxName = { "box_old", "box_silver", "box_gold" };

    void Awake()
    {
        RequestTabItems(0);
    }

    void RequestTabItems(int tabNumber)
    {
        Singleton<DialogManager>.GetInstance.EnabledLoadingDialog();

        Dictionary<string, object> sendData = new Dictionary<string, object>();
        sendData.Add("tab", tabNumber);

        Dictionary<string, object> send_data = new Dictionary<string, object>(); //Data=cmd, param
        send_data.Add("cmd", "js");
        send_data.Add("param", sendData);
        Singleton<NetworkManager>.GetInstance.compo_Lobby.Send(MiniJSON.Json.Serialize(send_data).ToString());
    }

    /// <summary>
    /// Each entry supplies _in (name), _ii (box image index), and _gp, _cp and _pp (gold, cash and
    /// point prices).
    /// </summary>
    public void ReceiveJointShopPacket(string data)
    {
        List<object> _item_list = Singleton<JsonParser>.GetInstance.GetListFromJsonParam(data);

        for (int i = 0; i < _item_list.Count; i++)
        {
            Dictionary<string, object> _item = _item_list[i] as Dictionary<string, object>;

            GameObject _go_item = Instantiate(_itemPrefab) as GameObject;
            _go_item.transform.FindChild("UILabel_Name").GetComponent<UILabel>().text = _item["_in"].ToString();
            _go_item.transform.FindChild("UISprite_Image").GetComponent<UISprite>().atlas = _atlas;
            _go_item.transform.FindChild("UISprite_Image").GetComponent<UISprite>().spriteName = boxName[Convert.ToInt32(_item["_ii"])];

            int _goldPrice = Convert.ToInt32(_item["_gp"].ToString());
            int _cashPrice = Convert.ToInt32(_item["_cp"].ToString());
            int _pointPrice = Convert.ToInt32(_item["_pp"].ToString());

            // A price equal to BattleManager.NONE is shown as a red dash. Other prices get
            // thousands separators, so 12000 shows as "12,000" in a culture that groups with
            // commas.
            if (_goldPrice == BattleManager.NONE)
            {
                _go_item.transform.FindChild("Button_GoldPrice/Label_PriceGold").GetComponent<UILabel>().text = "[ff0000]-[-]";
            }
            else
            {
                _go_item.transform.FindChild("Button_GoldPrice/Label_PriceGold").GetComponent<UILabel>().text = string.Format("{0:n0}", _goldPrice);
            }

            if (_cashPrice == BattleManager.NONE)
            {
                _go_item.transform.FindChild("Button_Cash/Label_PriceCash").GetComponent<UILabel>().text = "[ff0000]-[-]";
            }
            else
            {
                _go_item.transform.FindChild("Button_Cash/Label_PriceCash").GetComponent<UILabel>().text = string.Format("{0:n0}", _cashPrice);
            }

            if (_pointPrice == BattleManager.NONE)
            {
                _go_item.transform.FindChild("Button_PointPrice/Label_PricePoint").GetComponent<UILabel>().text = "[ff0000]-[-]";
            }
            else
            {
                _go_item.transform.FindChild("Button_PointPrice/Label_PricePoint").GetComponent<UILabel>().text = string.Format("{0:n0}", _pointPrice);
            }

            _go_item.transform.parent = _grid_content1;
            _go_item.transform.localScale = Vector3.one;
            // The grid is repositioned after every item is added, not once after the loop.
            _grid_content1.GetComponent<UIGrid>().Reposition();
        }
        Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();
    }

    public void ReceiveBuyItemPacket(string data)
    {
        // Gold is read from key "g" and diamonds from key "c" before the money UI is refreshed.
        Singleton<GameData>.GetInstance.wallet._gold = Convert.ToInt32(Singleton<JsonParser>.GetInstance.GetValueFromJsonParam(data, "g"));
        Singleton<GameData>.GetInstance.wallet._dia = Convert.ToInt32(Singleton<JsonParser>.GetInstance.GetValueFromJsonParam(data, "c"));
        Singleton<ShopUI>.GetInstance.RefreashMoneyUI();

        string _card_indexs = Singleton<JsonParser>.GetInstance.GetValueFromJsonParam(data, "rs");
        // The "rs" text is treated as a bracketed list: "[3,7,12]" becomes 3, 7 and 12. For "[]",
        // the split yields one empty string, and int.Parse throws a FormatException.
        string[] arrCardIndex = _card_indexs.Replace("[", string.Empty).Replace("]", string.Empty).Split(',');
        int[] array = new int[arrCardIndex.Length];

        for (int i = 0; i < arrCardIndex.Length; i++)
        {
            array[i] = int.Parse(arrCardIndex[i]);
        }

        List<List<string[]>> _card_list = new List<List<string[]>>();

        for (int i = 0; i < array.Length; i++)
        {
            // Every index must be a key in _cardDictionary; a missing one throws
            // KeyNotFoundException.
            List<string[]> temp_card = Singleton<AssetManager>.GetInstance._cardDictionary[array[i]];
            _card_list.Add(temp_card);
        }

        Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();

        StartCoroutine(MakeCards(_card_list));

    }

    public IEnumerator MakeCards(List<List<string[]>> card_list)
    {
        _gachaBG.SetActive(true);

        for (int i = 0; i < card_list.Count; i++)
        {
            //뽑기는 전투카드에서 생성안하기 때문에 전투카드 지워줌                        
            GameObject go_card = Instantiate(_card_prefab) as GameObject;
            Destroy(go_card.GetComponent<CardControl>());
            go_card.transform.position = Vector3.zero;
            // A panel depth of 4 sets the drawing order of this card's panel relative to other
            // UIPanels.
            go_card.GetComponent<UIPanel>().depth = 4;

            Card go_cardCompo = go_card.GetComponent<Card>();
            go_cardCompo.InitializeInformation(card_list[i], BattleManager.en_tamer.myTamer, null);
            go_cardCompo.InitCardUI();
            go_cardCompo.RefreshStatsUI();

            // Waiting for the image and the model before parenting means cards join the grid in
            // list order, each fully loaded.
            yield return StartCoroutine(go_card.GetComponent<Card>().SetCardImage());
            yield return StartCoroutine(go_card.GetComponent<Card>().SetModel());

            go_card.AddComponent<CardClickListener>();
            go_card.transform.parent = _gachaGrid;
            go_card.transform.localScale = Vector3.one * 1.5f;
            // Each card starts with its back visible so the flip animation can swap it for the
            // front.
            go_card.transform.FindChild("01_Card_Back").gameObject.SetActive(true);
        }

        _gachaGrid.GetComponent<UIGrid>().Reposition();

        // The flip animation starts only after every card is built and the grid is laid out.
        StartCoroutine(ShowBoughtCardAnimation());
    }

    IEnumerator ShowBoughtCardAnimation()
    {
        // For each card: wait 0.2 s, shrink x to 0 over 0.3 s, wait 0.3 s, swap back for front,
        // then grow x to 1.8 while y stays 1.5. Each flip therefore starts 0.5 s after the
        // previous one; for example, the fifth card begins at 2.2 s.
        for (int i = 0; i < _gachaGrid.childCount; i++)
        {
            yield return new WaitForSeconds(0.2f);
            _gachaGrid.GetChild(i).gameObject.SetActive(true);
            iTween.ScaleTo(_gachaGrid.GetChild(i).gameObject, iTween.Hash("x", 0, "time", 0.3f, "easetype", "linear"));
            yield return new WaitForSeconds(0.3f);
            _gachaGrid.GetChild(i).FindChild("01_Card_Back").gameObject.SetActive(false);
            _gachaGrid.GetChild(i).FindChild("02_Card_Front").gameObject.SetActive(true);
            iTween.ScaleTo(_gachaGrid.GetChild(i).gameObject, iTween.Hash("x", 1.8f, "time", 0.3f, "easetype", "linear"));
        }
    }

    public void OnClickHideGacha()
    {
        _gachaBG.SetActive(false);
        // Clearing the grid matters because the flip animation walks every child of _gachaGrid, so
        // leftover cards would be flipped again with the next purchase.
        foreach (Transform child in _gachaGrid)
            Destroy(child.gameObject);
    }
}
