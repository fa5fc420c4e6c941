/*
 * Shows a purchase confirmation popup for one shop item and, when the player confirms, checks
 * funds through ShopUI and sends a buy request using the item's SSN. Initialize must run before
 * OnButtonDown_Purchase, because piteminfo is set only in Initialize. Both buttons end in
 * OnButtonDown_Close, which hides the popup. It calls ShopUI.ResetShopStatus unless a buy request
 * was actually sent. During a tutorial the close button and the background click are disabled, so
 * confirming the purchase is the only way to leave the popup.
 */
using UnityEngine;

public class Control_Popup_Purchase : MonoBehaviour
{
    public UILabel _comment_txt;
    public UILabel _price_txt;
    public UISprite _money_type;
    public GameObject _gameObj;

    public GameObject closeButton; // 닫기버튼
    public GameObject blockBG;     // 판매처닫기 BG

    private ItemInfo piteminfo;
    /// <summary>
    /// Holds the won amount shown for cash items. It is written only in the cash branch and read
    /// nowhere else in this class.
    /// </summary>
    private float _price;

    public void Initialize(ItemInfo _iteminfo)
    {
        this.gameObject.SetActive(true);
        piteminfo = _iteminfo;

        _comment_txt.text = "\"" + piteminfo._Name + "\"  " + Singleton<LocalizationManager>.GetInstance.GetLanguageValue("AreYouPurchase");


        // A cash item shows its price multiplied by 1100 with a won suffix, so a price of 3 shows
        // "3300 원", and the currency icon is hidden. Other pay types show the raw number next to
        // an icon. In both branches, an event type of 2 selects the sale price instead of the
        // regular price.
        if (piteminfo._PayType == en_payType.cash)
        {
            if (piteminfo._EventType == 2)
            {
                _price = piteminfo._Sale_Price * 1100;
            }
            else
            {
                _price = piteminfo._Price * 1100;
            }
            _price_txt.text = _price.ToString() + " 원";

            _money_type.gameObject.SetActive(false);
        }
        else
        {
            _money_type.gameObject.SetActive(true);
            if (piteminfo._EventType == 2)
            {
                _price_txt.text = piteminfo._Sale_Price.ToString();
            }
            else
            {
                _price_txt.text = piteminfo._Price.ToString();
            }

        }

        // Every branch plays the same button sound; only the icon sprite differs. The cash case
        // sets no sprite because the icon was hidden above. Any pay type not matched here,
        // including unlisted ones, keeps whatever sprite name the icon already had.
        switch (piteminfo._PayType)
        {
            case en_payType.gold:
                StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));
                _money_type.spriteName = "icon_coin";
                break;

            case en_payType.diamond:
                StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));
                _money_type.spriteName = "icon_gem";
                break;

            case en_payType.cash:
                StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));
                break;

            default:
                StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));
                if (_iteminfo._PayType == en_payType.spirite_earth)
                {
                    _money_type.spriteName = "card_rank_yellow";
                }
                else if (_iteminfo._PayType == en_payType.spirite_water)
                {
                    _money_type.spriteName = "card_rank_blue";
                }
                else if (_iteminfo._PayType == en_payType.spirite_fire)
                {
                    _money_type.spriteName = "card_rank_red";
                }
                else if (_iteminfo._PayType == en_payType.spirite_wind)
                {
                    _money_type.spriteName = "card_rank_green";
                }
                else if (_iteminfo._PayType == en_payType.spirite_light)
                {
                    _money_type.spriteName = "card_rank_white";
                }
                else if (_iteminfo._PayType == en_payType.spirite_dark)
                {
                    _money_type.spriteName = "card_rank_purple";
                }
                break;
        }

        // In tutorial mode both ways of closing are switched off, leaving the purchase button as
        // the only exit; outside tutorial mode both are restored.
        if (Singleton<TutorialManager>.GetInstance._isTutorialPlay)
        {
            closeButton.SetActive(false);
            blockBG.GetComponent<UIButton>().enabled = false;
        }
        else
        {
            closeButton.SetActive(true);
            blockBG.GetComponent<UIButton>().enabled = true;
        }
    }

    /// <summary>
    /// The loading dialog is shown before the funds check. Only the failure branch hides it again;
    /// on success this method leaves it visible.
    /// </summary>
    public void OnButtonDown_Purchase()
    {
        bool _activeSelf = false;

        Singleton<DialogManager>.GetInstance.EnabledLoadingDialog();

        if (Singleton<ShopUI>.GetInstance.checkEnoughMoney(piteminfo))
        {
            // The item is registered on ShopUI before the request is sent, so ShopUI already knows
            // which item the server's reply belongs to.
            Singleton<ShopUI>.GetInstance.SetPurchaseItem(piteminfo);
            _activeSelf = true;
            Singleton<NetworkManager>.GetInstance.SendBuyItem(piteminfo._SSN);
        }
        else
        {
            Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();
            Singleton<ShopUI>.GetInstance.ResetShopStatus();
        }
        // Passing true after a request was sent makes the close step skip ResetShopStatus. On
        // failure the shop status has already been reset above, and closing with false resets it a
        // second time.
        OnButtonDown_Close(_activeSelf);

    }
    public void OnButtonDown_Close(bool bPurchase = false)
    {
        // The sound coroutine runs on ShopUI rather than on this object, because this popup
        // deactivates itself at the end of the method and Unity stops coroutines on inactive
        // objects.
        Singleton<ShopUI>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));
        if (Singleton<TutorialManager>.GetInstance._isTutorialPlay)
        {
            Singleton<TutorialManager>.GetInstance.tutoUICpmpo.InitTutoriaUI();
        }

        // ShopUI.ClosePopup is called only when a GameObject named "02_ShopUI" exists in the
        // scene.
        if (GameObject.Find("02_ShopUI") != null)
        {
            Singleton<ShopUI>.GetInstance.ClosePopup(false);
        }
        if (!bPurchase)
        {
            Singleton<ShopUI>.GetInstance.ResetShopStatus();
        }

        this.gameObject.SetActive(false);

    }

    /// <summary>
    /// Sends the player to the gem/gold tab. If the shop UI is present it goes to that tab
    /// directly; otherwise, in the battle-setting scene, it goes through the item scroll's
    /// GotoShop.
    /// </summary>
    private void GotoGemGoldTab()
    {
        if (GameObject.Find("02_ShopUI") != null)
        {
            Singleton<ShopUI>.GetInstance.GotoGemGoldTab();
        }
        else if (Singleton<BattleSetSceneAniMnager>.GetInstance.BattleSettingScene != null)
        {
            GameObject.Find("07_item_scroll").GetComponent<Control_BattleSetSroll>().GotoShop();
        }
    }


}
