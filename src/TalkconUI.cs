/*
 * Drives three kinds of talk bubble: the local player's main bubble, the opponent's main bubble
 * and a group of sub bubbles. InitTalkconUI fills the sub bubbles from TalkconData and shows them
 * briefly, then shrinks every bubble to zero scale and hides it, so later show calls grow bubbles
 * from nothing with an elastic iTween scale. Each show method schedules its own hide two seconds
 * later through Invoke by method name. Hiding shrinks a bubble before OnCompleteHide deactivates
 * it, and it also turns off Talkcon's close collider.
 */
using UnityEngine;
using System.Collections;

public class TalkconUI : MonoBehaviour
{
    public Talkcon talkconCompo;
    public TalkconData talkconDataCompo;
    
    public GameObject _myMainBubble;
    public GameObject _opMainBubble;
    
    public Transform _subTalkonGroup;
    
    #region SubTalkonの初期化アニメーション

    /// <summary>
    /// 吹き出しUIの初期化
    /// </summary>
    /// <returns></returns>
    public IEnumerator InitTalkconUI()
    {
        // Child i takes shared text i and the local character's sprite for slot i. This needs
        // TalkconData.Start to have already filled talkonText.
        for (int i = 0; i < _subTalkonGroup.childCount; i++)
        {
            _subTalkonGroup.GetChild(i).GetChild(talkconDataCompo.TALKCON_TEXT).GetComponent<UILabel>().text = talkconDataCompo.talkonText[i];
            _subTalkonGroup.GetChild(i).GetChild(talkconDataCompo.TALKCON_ICON).GetComponent<UISprite>().spriteName = talkconDataCompo.GetIconName(BattleData.GetInstance._myCsn, i);
            // Switching the child off and then on makes Unity run OnDisable and OnEnable on it
            // even if it was already active.
            _subTalkonGroup.GetChild(i).gameObject.SetActive(false);       
            _subTalkonGroup.GetChild(i).gameObject.SetActive(true);                    
        }

        yield return new WaitForSeconds(1.0f);

        for (int i = 0; i < _subTalkonGroup.childCount; i++)
        {
            // Zero scale is the starting point that ShowMySubBubbleAni's tween grows from.
            _subTalkonGroup.GetChild(i).transform.localScale = Vector2.zero;
            _subTalkonGroup.GetChild(i).gameObject.SetActive(false);

        }
        _myMainBubble.transform.localScale = Vector2.zero;
        _opMainBubble.transform.localScale = Vector2.zero;

        _myMainBubble.SetActive(false);
        _opMainBubble.SetActive(false);
    }

    #endregion

    #region Mainドコモンの演出

    public void ShowMyMainBubbleAni(string text, string icon_name, string voiceName, AnimationManager.en_tamerAction action)
    {
        _myMainBubble.SetActive(true);

        _myMainBubble.GetComponent<UIAnchor>().enabled = true;

        _myMainBubble.transform.GetChild(talkconDataCompo.TALKCON_TEXT).GetComponent<UILabel>().text = text;
        _myMainBubble.transform.GetChild(talkconDataCompo.TALKCON_ICON).GetComponent<UISprite>().spriteName = icon_name;

        StartCoroutine(AudioManager.GetInstance.SetAudioClipOneShot(voiceName, false, true, 0.001f));

        // Grows from the zero scale left by init or a previous hide up to full size in 0.7 s.
        iTween.ScaleTo(_myMainBubble, iTween.Hash("x", 1, "y", 1, "time", 0.7f, "easetype", iTween.EaseType.easeOutElastic));

        StartCoroutine(AnimationManager.GetInstance.TamerAction(BattleManager.GetInstance.myTamerCompo.tamerModel, action));

        // Invoke calls the method by its name, so renaming HideMyMainTalkcon would break this
        // without an error.
        Invoke("HideMyMainTalkcon", 2.0f);
    }

    public void ShowOpMainBubbleAni(string talkText, string icon_name, string voiceName, AnimationManager.en_tamerAction action, bool mute = false)
    {
        _opMainBubble.SetActive(true);

        _opMainBubble.GetComponent<UIAnchor>().enabled = true;

        _opMainBubble.transform.GetChild(talkconDataCompo.TALKCON_TEXT).GetComponent<UILabel>().text = talkText;
        _opMainBubble.transform.GetChild(talkconDataCompo.TALKCON_ICON).GetComponent<UISprite>().spriteName = icon_name;

        iTween.ScaleTo(_opMainBubble, iTween.Hash("x", 1, "y", 1, "time", 0.7f, "easetype", iTween.EaseType.easeOutElastic));

        Invoke("HideOpMainTalkcon", 2.0f);

        // mute skips only the voice and the tamer animation; the bubble still shows and is still
        // hidden after two seconds.
        if (mute == false)
        {
            StartCoroutine(AudioManager.GetInstance.SetAudioClipOneShot(voiceName, false, true, 0.001f));

            StartCoroutine(AnimationManager.GetInstance.TamerAction(BattleManager.GetInstance.opTamerCompo.tamerModel, action));
        }
    }

    #endregion

    #region Subドコモンの演出

    public void ShowMySubBubbleAni()
    {
        _subTalkonGroup.GetComponent<UIAnchor>().enabled = true;

        for (int i = 0; i < _subTalkonGroup.childCount; i++)
        {
            _subTalkonGroup.GetChild(i).gameObject.gameObject.SetActive(true);

            // Cancels any running tween on the bubble, such as a 0.3 s hide still in progress,
            // before growing it to 0.6 scale.
            iTween.Stop(_subTalkonGroup.GetChild(i).gameObject);

            iTween.ScaleTo(_subTalkonGroup.GetChild(i).gameObject, iTween.Hash("x", 0.6f, "y", 0.6f, "time", 0.7f, "easetype", iTween.EaseType.easeOutElastic));

            // The background collider stays enabled only while the bubbles are shown;
            // HideSubBubbles disables it again.
            _subTalkonGroup.GetChild(i).FindChild("background").GetComponent<BoxCollider>().enabled = true;
        }

        Invoke("HideSubBubbles", 2.0f);
    }
    #endregion

    #region 吹き出しを非表示にするときの演出

    /// <summary>
    /// 自分のMainドコモンの吹き出しを非表示
    /// </summary>
    void HideMyMainTalkcon()
    {
        HideBubbleAni(_myMainBubble);
        talkconCompo._closeCollider.enabled = false;
    }

    /// <summary>
    /// 相手のMainドコモンの吹き出しを非表示
    /// </summary>
    public void HideOpMainTalkcon()
    {
        HideBubbleAni(_opMainBubble);
        talkconCompo._closeCollider.enabled = false;

        talkconCompo.isClickOpTamer = false;
    }

    /// <summary>
    /// 全てのSubドコモンの吹き出しを非表示
    /// </summary>
    public void HideSubBubbles()
    {
        for (int i = 0; i < _subTalkonGroup.childCount; i++)
        {
            _subTalkonGroup.GetChild(i).FindChild("background").GetComponent<BoxCollider>().enabled = false;

            HideBubbleAni(_subTalkonGroup.GetChild(i).gameObject);
        }

        // When isClickOpTamer is set, the opponent's main bubble is hidden along with the sub
        // bubbles, and that call also clears the flag.
        if (talkconCompo.isClickOpTamer == true)
        {
            HideOpMainTalkcon();
        }

        talkconCompo._closeCollider.enabled = false;
    }

    /// <summary>
    /// 吹き出しを非表示にする演出
    /// </summary>
    /// <param name="bubble"></param>
    public void HideBubbleAni(GameObject bubble)
    {
        // After the 0.3 s linear shrink, iTween calls OnCompleteHide by name on this object and
        // passes the bubble as its argument.
        iTween.ScaleTo(bubble, iTween.Hash("x", 0, "y", 0, "time", 0.3f, "easetype", iTween.EaseType.linear,
            "oncompletetarget", this.gameObject, "oncomplete", "OnCompleteHide", "oncompleteparams", bubble));
    }

    public void OnCompleteHide(GameObject bubble)
    {
        // Deactivating only after the shrink keeps the hide animation visible to the end.
        bubble.SetActive(false);
    }

    #endregion
}
