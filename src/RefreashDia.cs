/*
 * Asks the lobby server for the player's wallet whenever the Lobby or Shop scene loads, and again
 * when the app resumes from pause in one of those scenes. On a successful reply with a nonzero
 * addDia, it stores the new wallet in GameData and refreshes the current scene's money display. It
 * then plays a purchase sound and shows a notice giving the number of diamonds granted. A failed
 * reply triggers a single resend, tracked by _retried.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class RefreashDia : Singleton<RefreashDia>
{
    private bool _retried;

    void OnLevelWasLoaded(int level)
    {
        // Scene names are matched as the enum's numeric value followed by its name, so a Lobby
        // value of 1 would match a scene named "1Lobby".
        if (Application.loadedLevelName.Equals((int)GameElements.en_scene.Lobby + GameElements.en_scene.Lobby.ToString()))//메인로비
        {
            RequestDiaGet();
        }
        else if (Application.loadedLevelName.Equals((int)GameElements.en_scene.Shop + GameElements.en_scene.Shop.ToString()))//상점
        {
            RequestDiaGet();
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Runs only on resume, when pauseStatus is false, not when the app goes to the background.
        if (!pauseStatus)
        {
            if (Application.loadedLevelName.Equals((int)GameElements.en_scene.Lobby + GameElements.en_scene.Lobby.ToString()))//메인로비
            {
                RequestDiaGet();
            }
            else if (Application.loadedLevelName.Equals((int)GameElements.en_scene.Shop + GameElements.en_scene.Shop.ToString()))//상점
            {
                RequestDiaGet();
            }
        }
    }



    public void RequestDiaGet()
    {

        // The wallet request carries only the command and no param object.
        Dictionary<string, object> send_data = new Dictionary<string, object>(); //Data=cmd, param
        send_data.Add("cmd", "wallet");
        Singleton<NetworkManager>.GetInstance.compo_Lobby.Send(MiniJSON.Json.Serialize(send_data).ToString());

    }

    public void ResponseDiaGet(string data_json)
    {
        Dictionary<string, object> data = MiniJSON.Json.Deserialize(data_json) as Dictionary<string, object>;

        int rs = Convert.ToInt32(data["rs"]);

        // A nonzero result resends the request once; a second failure in a row stops until the next request.
        if (rs != 0)
        {
            if (!_retried)
            {
                _retried = true;
                RequestDiaGet();
            }
            else
            {
                _retried = false;
            }
            return;
        }
        // A success clears the retry flag, so a later failure gets its own single resend.
        _retried = false;

        Dictionary<string, object> param = data["param"] as Dictionary<string, object>;

        int _addDia = Convert.ToInt32(param["addDia"]);
        // An addDia of 0 means nothing was granted. The wallet, UI, sound and notice are all left
        // untouched in that case.
        if (_addDia != 0)
        {

            Dictionary<string, object> wallet = param["wallet"] as Dictionary<string, object>;
            Singleton<GameData>.GetInstance.wallet.SetWallet(wallet);
            if (Application.loadedLevelName.Equals((int)GameElements.en_scene.Lobby + GameElements.en_scene.Lobby.ToString()))
            {
                Singleton<LobbySceneManager>.GetInstance.RefreshUI();
            }
            else if (Application.loadedLevelName.Equals((int)GameElements.en_scene.Shop + GameElements.en_scene.Shop.ToString()))
            {
                Singleton<ShopUI>.GetInstance.RefreashMoneyUI();
            }


            StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Effect_Store_BuyDiamond", 0.001f, 1f));
            CustomDialog dialog = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"), "무료 충전소를 통해 " + _addDia + "다이아를 얻었습니다.", false);
            dialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GREEN);
        }


    }
}
