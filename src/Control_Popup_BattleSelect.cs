/*
 * Animates the battle mode popup and stores the chosen mode in the static GameData.GameMode before
 * closing. Opening grows the panel to 1.1, then callWhenFinished settles it at 1. Closing grows it
 * to 1.1 again, after which OutAni collapses it and OutPopup deactivates the object.
 * callWhenFinished names methods by string, so renaming OpenAni2 or OutAni breaks the chain
 * without a compile error.
 */
using UnityEngine;
using System.Collections;
using MiniJSON;
using System.Collections.Generic;

public class Control_Popup_BattleSelect : MonoBehaviour
{
    public GameObject _selectBattlePanel;
    /// <summary>
    /// Never assigned here, so every tween uses the enum's default value.
    /// </summary>
    UITweener.Method method;

    void Awake()
    {
        // Starts at zero scale so EnterAni grows the panel from nothing.
        _selectBattlePanel.transform.localScale = Vector3.zero;
    }

    public void OpenSettingPopup()
    {
        gameObject.SetActive(true);
    }

    public void EnterAni()
    {
        TweenScale ts = TweenScale.Begin(_selectBattlePanel, 0.15f, new Vector3(1.1f, 1.1f, 1f));
        ts.method = method;
        ts.eventReceiver = gameObject;
        // When this tween ends, OpenAni2 brings the panel back to scale 1 after a 0.05 second
        // delay.
        ts.callWhenFinished = "OpenAni2";
    }

    void OpenAni2()
    {
        TweenScale ts = TweenScale.Begin(_selectBattlePanel, 0.1f, new Vector3(1f, 1f, 1f));
        ts.method = method;
        ts.eventReceiver = gameObject;
        ts.delay = 0.05f;
    }

    public void OnButtonDown_SelectBattle(GameObject obj)
    {
        // Ranked battle only shows a hard-coded notice and leaves GameMode unchanged; every case,
        // and any unknown name, still closes the popup.
        switch (obj.name)
        {
            case "01_Button_random_battle":
                GameData.GameMode = GameElements.en_mode.multiPlay_normal;
                break;

            case "02_Button_rank_battle":
                CustomDialog alert = Singleton<DialogManager>.GetInstance.CreateDialog(
                    Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"),
                    "곧 만나보실 수 있습니다.",
                    false);
                alert.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);
                break;

            case "03_Button_practice_battle":
                GameData.GameMode = GameElements.en_mode.practice;
                break;
        }

        OnButtonDown_Close();
    }

    void OutAni()
    {
        // The scale is set to zero at once, so the tween that follows has no visible effect.
        _selectBattlePanel.transform.localScale = Vector3.zero;
        TweenScale ts = TweenScale.Begin(_selectBattlePanel, 0.1f, new Vector3(0f, 0f, 0f));
        ts.method = method;
        ts.eventReceiver = gameObject;
        ts.delay = 0.05f;

        StartCoroutine(OutPopup());
    }

    IEnumerator OutPopup()
    {
        StartCoroutine(GameObject.Find("MainLobbyUI").GetComponent<LobbySceneManager>().ClosePopup());
        gameObject.SetActive(false);
        yield return null;
    }

    public void OnButtonDown_Close()
    {
        StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", .001f, 1f));

        TweenScale ts = TweenScale.Begin(_selectBattlePanel, 0.1f, new Vector3(1.1f, 1.1f, 1f));
        ts.method = method;
        ts.eventReceiver = gameObject;
        ts.callWhenFinished = "OutAni";
    }
}
