/*
 * Runs the daily gift roulette. A start tap sends a cdg request, and ReceiveDailyGift takes the
 * granted diamond count. ChangeGift then steps a highlight around the reward lights with growing
 * delays until it stops on the slot whose gift_value equals that count. Closing adds the count to
 * the wallet's diamonds, shrinks the panel and destroys the popup through Remove. bClick blocks
 * repeat requests until ReceiveDailyGiftFail clears it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class Control_Popup_DailyGift : MonoBehaviour
{
    public UILabel comment_txt;
    public GameObject _closeButton;
    public GameObject _openButton;
    public GameObject giftPanelObj;
    public GameObject[] rewardLight;

    /// <summary>
    /// Diamond amounts by slot. Index i matches rewardLight[i], so rewardLight needs at least six
    /// entries.
    /// </summary>
    int[] gift_value = { 1, 2, 3, 5, 15, 30 };

    int _receiveCnt;
    /// <summary>
    /// _rotateCnt is the step at which the spin stops and _rotateCurrent the current step; the lit
    /// slot is _rotateCurrent modulo six.
    /// </summary>
    int _rotateCnt;
    int _rotateCurrent;

    GameObject effect_Receive;

    bool bClick;

    void Awake()
    {
        effect_Receive = Singleton<AssetManager>.GetInstance.LoadEffect("37_UI_attend_gift_dia", null, Vector3.zero, false, false, true, GameUtiles.en_layer.LowDialogLayer);
        effect_Receive.transform.localScale = Vector3.one;
        effect_Receive.SetActive(false);
        _closeButton.SetActive(false);
        giftPanelObj.transform.localScale = Vector3.zero;
        comment_txt.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("DailyGift_Commnet_1");
        bClick = false;
    }

    public void InitializeUI()
    {
        TweenScale ts = TweenScale.Begin(giftPanelObj, 0.1f, Vector3.one);
        ts.eventReceiver = gameObject;
        ts.method = UITweener.Method.Linear;
        ts.delay = 0.2f;
    }

    IEnumerator ChangeGift()
    {
        // Each step waits 0.01 s until 20 steps remain, then current/600 s, then current/300 s for
        // the last four steps and current/100 s for the final one. With _rotateCnt 93, step 73
        // waits about 0.12 s, steps 89 to 91 about 0.3 s, and step 92 waits 0.92 s.
        if (_rotateCurrent < _rotateCnt - 20)
        {
            yield return new WaitForSeconds(0.01f);
        }
        else
        {
            float _time = 0f;

            if (_rotateCurrent > _rotateCnt - 5)
            {
                if (_rotateCurrent == _rotateCnt - 1)
                {
                    _time = _rotateCurrent / 100f;
                }
                else
                {
                    _time = _rotateCurrent / 300f;
                }
                yield return new WaitForSeconds(_time);
            }
            else
            {
                _time = _rotateCurrent / 600f;
                yield return new WaitForSeconds(_time);
            }
        }

        // Turns off the current slot and lights the next one; the coroutine restarts itself until
        // the stop step is reached.
        rewardLight[_rotateCurrent % gift_value.Length].SetActive(false);
        _rotateCurrent++;
        rewardLight[_rotateCurrent % gift_value.Length].SetActive(true);

        StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("frying_pan", .001f, 1f));

        if (_rotateCurrent >= _rotateCnt)
        {
            yield return new WaitForSeconds(0.5f);
            effect_Receive.SetActive(true);

            // The Korean and non-Korean texts put the diamond count and the localized parts in
            // different orders.
            if (Singleton<GameData>.GetInstance._language.Equals(GameElements.en_language.Korean.ToString()))
            {
                comment_txt.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("DailyGift_Commnet_3") + "  " + Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Diamond") + " " + _receiveCnt + Singleton<LocalizationManager>.GetInstance.GetLanguageValue("DailyGift_Commnet_4");
            }
            else
            {
                //영어는 상황에 따라 이처럼 "이/가" 가 달라져서 그냥 강제로 넣을 수밖에 없음
                comment_txt.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("DailyGift_Commnet_3") + Singleton<LocalizationManager>.GetInstance.GetLanguageValue("DailyGift_Commnet_4") + Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Diamond") + _receiveCnt + "!!";
            }
           
            StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("attend_gift", .001f, 1f));

            _closeButton.SetActive(true);
        }
        else
        {
            StartCoroutine(ChangeGift());
        }
    }

    void ShowReceiveButton()
    {
        _closeButton.SetActive(true);
    }

    public void OnButtonDown_Close()
    {
        // When the gift was already taken, _receiveCnt is still 0, so nothing is added.
        Singleton<GameData>.GetInstance.wallet._dia += _receiveCnt;
        StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", .001f, 1f));

        if (effect_Receive != null)
        {
            Destroy(effect_Receive);
        }
        TweenScale ts = TweenScale.Begin(giftPanelObj, 0.1f, Vector3.zero);
        ts.eventReceiver = gameObject;
        ts.method = UITweener.Method.Linear;
        // Remove runs when the shrink tween ends and destroys this popup.
        ts.callWhenFinished = "Remove";
        Singleton<LobbySceneManager>.GetInstance.StartCoroutine(Singleton<LobbySceneManager>.GetInstance.ClosePopup());
    }

    void Remove()
    {
        if (effect_Receive != null)
        {
            Destroy(effect_Receive);
        }
        if (gameObject != null)
        {
            Destroy(gameObject);
        }
    }

    public void OnButtonDown_Start()
    {
        // Ignores repeat taps once a request has been sent.
        if (bClick)
        {
            return;
        }

        bClick = true;

        StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", .001f, 1f));

        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("cmd", "cdg");

        Singleton<NetworkManager>.GetInstance.compo_Lobby.Send(Json.Serialize(data).ToString());
    }

    public void ReceiveDailyGift(int _cnt)
    {
        // A count of 0 means the gift was already received. bClick stays true so no new request
        // can be sent, and confirming the dialog closes the popup.
        if (_cnt == 0)
        {
            CustomDialog alert = Singleton<DialogManager>.GetInstance.CreateDialog(
                Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"),
                "이미 오늘의 보상을 받으셨습니다.",
                false);
            alert.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(OnButtonDown_Close), ButtonColorType.GRAY);
            bClick = true;

            return;
        }
        else
        {
            _receiveCnt = _cnt;
            _openButton.SetActive(false);
            comment_txt.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("DailyGift_Commnet_2");

            int _startNum = 0;

            // Finds the slot holding the granted amount and moves the receive effect onto it. An
            // amount not in the table leaves the slot at 0 and the effect where it was.
            for (int i = 0; i < gift_value.Length; i++)
            {
                if (gift_value[i] == _cnt)
                {
                    _startNum = i;

                    effect_Receive.transform.parent = rewardLight[i].transform;
                    effect_Receive.transform.localPosition = Vector3.zero;
                    effect_Receive.transform.localScale = Vector3.one;
                    break;
                }
            }

            // Integer Random.Range excludes 18, giving 14 to 17 laps of six (84 to 102 steps) plus
            // the slot index, so the spin ends on that slot. For example, amount 5 is slot 3, and
            // 15 laps give 93, which is 3 modulo 6.
            _rotateCnt = UnityEngine.Random.Range(14, 18) * 6 + _startNum;
            // Starting at six makes the first step clear slot 0 and light slot 1.
            _rotateCurrent = gift_value.Length;

            StartCoroutine(ChangeGift());
        }
    }

    public void ReceiveDailyGiftFail()
    {
        // Lets the start button send a new request.
        bClick = false;

    }

}
