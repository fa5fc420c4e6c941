/*
 * Keeps track of which screen or popup is open in each scene, runs scene and lobby sub-scene
 * changes, and maps the device back button to the close action of whatever is on screen. The scene
 * overload of LoadSceneLevel clears the dialog list and, when leaving for a non-lobby scene, moves
 * shared objects under the ResourceManager. It then loads a level named from the enum's integer
 * value followed by its name. The sub-scene overload switches between the lobby and the battle
 * setup behind a black zoom mask and sets bAniScalePopup. CheckSceneStatus reads the loaded level
 * name and hands off to one per-scene Check method, which acts on the matching status field.
 */
using UnityEngine;
using System.Collections;
using System.Text;

public class SceneControlManager : Singleton<SceneControlManager>
{
    /// <summary>
    /// Lobby screen states; CheckLobby switches on the current value to pick which popup the back
    /// button closes.
    /// </summary>
    public enum en_Lobby_status {
        main,
        myProfile,
        openRank,
        openFriend,
        openDailyGift,
        openMission,
        opensetting,
        opensettingPrologue,
        opensettingHelp,
        opensettingCoupon,
        openpost,
        openpostGet,
        openChatting,
        battleSet_main,
        selectDeck,
        battleReady,
        openSeasonOffPopup,
    };


    /// <summary>
    /// Card book screen states read by CheckCardbook.
    /// </summary>
    public enum en_cardbook_status {
        main,
        editdeck,
        editdeckset,
        editName,
        editTamer,
        disassemble,
        assemble,
    };

    /// <summary>
    /// Shop screen states read by CheckShop; packOpenNow makes the back button do nothing.
    /// </summary>
    public enum en_shop_status {
        main,
        purchase,
        packOpenNow,
        packOpenFinish,
    };

    /// <summary>
    /// Battle screen states read by CheckBattle; waitBattle, giveupPopup and resultPopup make the
    /// back button do nothing.
    /// </summary>
    public enum en_battle_status {
        main,
        waitBattle,
        openMenu,
        openHistory,
        giveupPopup,
        resultPopup,
    };

    public enum en_story_status
    {
        main,
        openStateInfo,
    };

    //진행중인 화면 정보
    public en_Lobby_status lobbyStatus = en_Lobby_status.main;
    /// <summary>
    /// Apart from the lobbyStatus writes in LoadSceneLevel and CheckLobby, this class only reads
    /// these fields, so the back button acts on whatever value other code last stored in them.
    /// </summary>
    public en_cardbook_status cardbook_status = en_cardbook_status.main;
    public en_shop_status shop_status = en_shop_status.main;
    public en_battle_status battle_status = en_battle_status.main;
    /// <summary>
    /// This field has the type en_story_status even though it is named for the adventure scene;
    /// CheckAdventure reads it.
    /// </summary>
    public en_story_status adventure_status = en_story_status.main;

    /// <summary>
    /// Set to true by the sub-scene overload of LoadSceneLevel; while it is true, CheckSceneStatus
    /// ignores the back button unless a dialog is open.
    /// </summary>
    public bool bAniScalePopup = false;
	
    /// <summary>
    /// Full scene change, run as a coroutine; only the lobby is loaded asynchronously.
    /// </summary>
    public IEnumerator LoadSceneLevel(GameElements.en_scene scene)
    {
        // 모든 팝업 리스트 지우기
        if (DialogManager.GetInstance._dialogList!=null)
            DialogManager.GetInstance._dialogList.Clear();

        // Level names are built as the enum's integer value followed by its name, so an enum value
        // 2 named Shop would match a level called "2Shop".
        if (Application.loadedLevelName.Equals((int)GameElements.en_scene.Lobby + GameElements.en_scene.Lobby.ToString()) )
        {
            // The lobby's owl is reset only when the scene being left is the lobby.
            LobbySceneManager.GetInstance.ResetOwl();
        }

        if (scene != GameElements.en_scene.Lobby)
        {
            // Move Objs in ResourceManager to ResourceManager's position
            AudioManager.GetInstance.RemoveAllSound();
            // Only reached for non-lobby targets, so inside MoveToResourceManager the objects are
            // always deactivated as well as moved.
            MoveToResourceManager(scene);
        }
        else
        {
            // Entering the lobby clears the game mode. The friend-battle flag and chat channel are
            // reset only if the previous sub-scene was neither CardDeck nor Shop, so a friend
            // battle survives a visit to those two scenes.
            GameData.GameMode = GameElements.en_mode.none;
            if(GameUtiles.GetInstance.bMoveFriendBattle)
                if (GameUtiles.GetInstance.beforeScene != GameElements.en_subScene.CardDeck &&
                    GameUtiles.GetInstance.beforeScene != GameElements.en_subScene.Shop){
                        GameUtiles.GetInstance.bMoveFriendBattle = false;
                        ChattingManager.GetInstance.ChangeChannel(-1);
                }
                    
            // The battle setup background starts hidden, because the lobby opens on its main
            // screen.
            ResourceManager.GetInstance.BattleSetBGObj.SetActive(false);
        }
        
        // Builds the same "<value><name>" level name that CheckSceneStatus compares against.
        StringBuilder strScene = new StringBuilder();
        strScene.Append((int)scene);
        strScene.Append(scene.ToString());
        // Audio is switched before the load starts.
        AudioManager.GetInstance.SceneChange(scene);

        if (scene != GameElements.en_scene.Lobby)
        {
            // Load Scene
            Application.LoadLevel(strScene.ToString());
        }
        else
        {
            // The loading dialog stays up from the start of the async load until the yield on the
            // operation resumes after loading completes.
            AsyncOperation async = Application.LoadLevelAsync(strScene.ToString());

            DialogManager.GetInstance.EnabledLoadingDialog();

            yield return async;

            DialogManager.GetInstance.DisabledLoadingDialog();
        }

        // Gives one more frame before the coroutine ends.
        yield return null;
    }

    /// <summary>
    /// Switches between the lobby and battle setup without loading a new Unity scene.
    /// </summary>
    public IEnumerator LoadSceneLevel(GameElements.en_subScene scene)
    {
        // Empties the open-dialog list, as the scene overload does.
        if (DialogManager.GetInstance._dialogList != null)
        {
            for (int i = DialogManager.GetInstance._dialogList.Count - 1; i >= 0; i--)
                DialogManager.GetInstance._dialogList.Clear();
        }

        if (!GameUtiles.GetInstance.bMoveFriendBattle)
        {
            // The zoom-in mask is skipped when moving into a friend battle; otherwise this waits
            // for the mask to finish before changing anything.
            yield return StartCoroutine(ChangeSceneManager.GetInstance.SetBlackZoomMask(true));
        }
        // Blocks the back button's child-screen handling while the transition runs.
        SceneControlManager.GetInstance.bAniScalePopup = true ;


        float posit_x = 840.0f;
        switch (scene)
        {
            case GameElements.en_subScene.BattleSet:

                // 배틀했었다면 상점 가는 배너 광고 중지
                if(AdsManager.GetInstance.co_CheckChestAd != null){
                    // Only stopped if the chest ad check coroutine is running.
                    AdsManager.GetInstance.StopCheckAd();
                }

                SceneControlManager.GetInstance.lobbyStatus = SceneControlManager.en_Lobby_status.battleSet_main;
                // The chat object is taken from ChattingManager the first time battle setup is
                // entered and reused after that.
                if (BattleSetSceneAniMnager.GetInstance.ChattingObj == null)
                {
                    BattleSetSceneAniMnager.GetInstance.ChattingObj = ChattingManager.GetInstance.Chattingobj;
                }

			    // With no mode chosen, the last mode saved under the "BattleMode" key is restored,
			    // defaulting to the integer 1 cast to en_mode.
			    if(GameData.GameMode == GameElements.en_mode.none)
				{
				    GameData.GameMode = (GameElements.en_mode)PlayerPrefs.GetInt("BattleMode", 1);
				}

                // The chat panel is shown at x 197 only for a friend match or friend-battle move;
                // otherwise it is pushed to x -5000, off screen.
                if (GameData.GameMode == GameElements.en_mode.multiPlay_friend || GameUtiles.GetInstance.bMoveFriendBattle)
                { // 친구랑 대전 모드

                    // Screen.width / 2 is integer division, so a width of 1281 and a rate of 1.0
                    // give 640 + 200 = 840.
                    posit_x = Screen.width / 2 + 200 * GameUtiles.GetInstance.GetScreenRate();
                    BattleSetSceneAniMnager.GetInstance.ChattingObj.transform.localPosition = new Vector3(197, 0, 0);
                }
                else
                { // 다른 모드면 숨긴다.
                    BattleSetSceneAniMnager.GetInstance.ChattingObj.transform.localPosition = new Vector3(-5000, 0, 0);
                }
                BattleSetSceneAniMnager.GetInstance.BattleSceneEnterBGAni();
                
                break;
            case GameElements.en_subScene.Lobby:

                // Restarts the chest ad check only if it is not already running, so two checks
                // never run at once.
                if(AdsManager.GetInstance.co_CheckChestAd == null){
                    AdsManager.GetInstance.StartCheckChestAd();
                }

                // Stops every coroutine on the lobby manager before the return animation starts.
                LobbySceneManager.GetInstance.StopAllCoroutines();

                // Unlike the scene overload, returning from battle setup to the lobby always ends
                // a friend battle and leaves the chat channel by passing -1.
                if(GameUtiles.GetInstance.bMoveFriendBattle){
                    GameUtiles.GetInstance.bMoveFriendBattle = false;
                    ChattingManager.GetInstance.ChangeChannel(-1);
                }

                GameData.GameMode = GameElements.en_mode.none;
                SceneControlManager.GetInstance.lobbyStatus = SceneControlManager.en_Lobby_status.main;
                
                // Not yielded, so the return animation runs alongside the mask fade-out below.
                StartCoroutine(BattleSetSceneAniMnager.GetInstance.GotoLobbyScene());
                
                posit_x = Screen.width / 2 + 200 * GameUtiles.GetInstance.GetScreenRate();
                // The chat panel is put back on screen in the lobby.
                BattleSetSceneAniMnager.GetInstance.ChattingObj.transform.localPosition = new Vector3(197, 0, 0);
                break;
        }

        AudioManager.GetInstance.SceneChange(scene);

        // Waits for the mask to clear before the coroutine ends.
        yield return StartCoroutine(ChangeSceneManager.GetInstance.SetBlackZoomMask(false));
    }


    
    /// <summary>
    /// Moves the shared 3D tamers, backgrounds, base cases and their effects under the
    /// ResourceManager transform, and the chat object under ChattingManager. The three loops index
    /// their arrays up to _wholeIndex, so each array must have at least that many entries.
    /// </summary>
    private void MoveToResourceManager(GameElements.en_scene scene)
    {
        ResourceManager resourceManager = ResourceManager.GetInstance;

        // Tamer3D
        for(int i=0; i<resourceManager._wholeIndex; i++)
        {
            resourceManager.Tamer3DObj[i].transform.parent = resourceManager.transform;
            if(scene!=GameElements.en_scene.Lobby)
                resourceManager.Tamer3DObj[i].SetActive(false);
        }

        // BattleSetBg
        if(resourceManager.BattleSetBGObj!=null)
        {
            resourceManager.BattleSetBGObj.transform.parent = resourceManager.transform;
            if (scene != GameElements.en_scene.Lobby)
                resourceManager.BattleSetBGObj.SetActive(false);
        }

        // LobbyBg
        if(resourceManager.LobbyBGObj!=null)
        {
            resourceManager.LobbyBGObj.transform.parent = resourceManager.transform;
            if (scene != GameElements.en_scene.Lobby)
                resourceManager.LobbyBGObj.SetActive(false);
        }

        // BaseCase
        for(int i=0; i<resourceManager._wholeIndex; i++)
        {
            resourceManager.BaseCaseObj[i].transform.parent = resourceManager.transform;
            if (scene != GameElements.en_scene.Lobby)
                resourceManager.BaseCaseObj[i].SetActive(false);
        }

        // BaseCaseEffect
        for(int i=0; i<resourceManager._wholeIndex; i++)
        {
            resourceManager.BaseCaseEffectObj[i].transform.parent = resourceManager.transform;
            if (scene != GameElements.en_scene.Lobby)
                resourceManager.BaseCaseEffectObj[i].SetActive(false);
        }

        // The chat object is moved back under its manager and off screen at x -5000.
        if (ChattingManager.GetInstance.Chattingobj != null)
        {
            ChattingManager.GetInstance.Chattingobj.transform.parent = ChattingManager.GetInstance.transform;
            ChattingManager.GetInstance.Chattingobj.transform.localPosition = new Vector3(-5000, 0, 0);
        }
    }

    //기기 뒤로가기 버튼(Back) 클릭시 이 함수를 호출합니다.
    public void CheckSceneStatus()
    {
        // Until the tutorial counter reaches 5, the back button only offers to quit.
        if(GameData.GetInstance.user.tutorial < 5){
            ShowExitPopup();
            return;
        }

        // 부모창
        if (!DialogManager.GetInstance.IsDialogueListEmpty())
        {
            // An open dialog takes priority. In friend mode on the battle setup or ready screen
            // the back press is swallowed, so the dialog stays open; otherwise the modal touch
            // handler dismisses it.
            if ((lobbyStatus==en_Lobby_status.battleSet_main || lobbyStatus == en_Lobby_status.battleReady) && GameData.GameMode==GameElements.en_mode.multiPlay_friend)
            {
            }
            else
            {
                DialogManager.GetInstance.OnModalTouch();
            }
            return;
        }
        // Ignored while the sub-scene transition flag is set.
        if (Singleton<SceneControlManager>.GetInstance.bAniScalePopup)
            return ;

        // 자식 창
        if (Application.loadedLevelName.Equals((int)GameElements.en_scene.Lobby + GameElements.en_scene.Lobby.ToString()))
        {
            // Each branch compares the loaded level name with the "<value><name>" form used when
            // the level was loaded.
            CheckLobby();
        }
        else if (Application.loadedLevelName.Equals((int)GameElements.en_scene.Shop + GameElements.en_scene.Shop.ToString()))
        {
            CheckShop();
        }
        else if (Application.loadedLevelName.Equals((int)GameElements.en_scene.Battle + GameElements.en_scene.Battle.ToString()))
        {
            CheckBattle();
        }
        else if (Application.loadedLevelName.Equals((int)GameElements.en_scene.CardDeck + GameElements.en_scene.CardDeck.ToString()))
        {
            CheckCardbook();
        }
        else if(Application.loadedLevelName.Equals((int)GameElements.en_scene.Adventure + GameElements.en_scene.Adventure.ToString()))
        {
            CheckAdventure();
        }
        else
        {
            // Any scene not listed falls back to the quit prompt.
            ShowExitPopup();
        }
    }


    //화면별 백버튼 처리
    void CheckLobby()
    {
        // Most cases call the open popup's own close handler and leave the status change to that
        // handler.
        switch (lobbyStatus)
        {
            case en_Lobby_status.main:
                ShowExitPopup();
                break;
			// Closes the profile through its MyInfos component.
			case en_Lobby_status.myProfile:
                LobbySceneManager.GetInstance._myProfilePopup.GetComponent<MyInfos>().HideMyProfile();
                break;
            case en_Lobby_status.openChatting:
                if(ChattingManager.GetInstance.Chattingobj!=null){
                    ChattingManager.GetInstance.Chattingobj.GetComponent<ChattingControl>().OnButtonDown_Appear();
                }
                break;
            case en_Lobby_status.openFriend:
                // Popups are found by their instantiated clone names; if none is found, nothing
                // happens.
                if (GameObject.Find("PopUp_Social(Clone)") != null)
                {
                    GameObject.Find("PopUp_Social(Clone)").GetComponent<Control_Popup_Social>().OnButtonDown_Close();
                }
                break;
            case en_Lobby_status.openMission:
                if (GameObject.Find("Popup_Mission(Clone)") != null)
                {
                    GameObject.Find("Popup_Mission(Clone)").GetComponent<Control_Popup_Mission>().OnButtonDown_Close();
                }
                break;
            case en_Lobby_status.openpost:
                if (GameObject.Find("PopUp_Post(Clone)") != null)
                {
                    GameObject.Find("PopUp_Post(Clone)").GetComponent<Control_Popup_Post>().OnButtonDown_Close();
                }
                break;
            // Back does nothing while post rewards are being received.
            case en_Lobby_status.openpostGet:
                break;
            case en_Lobby_status.openRank:
                if (GameObject.Find("PopUp_Ranking(Clone)") != null)
                {
                    GameObject.Find("PopUp_Ranking(Clone)").GetComponent<Control_Popup_Ranking>().OnButtonDown_Close();
                }
                break;
            case en_Lobby_status.opensetting:
                LobbySceneManager.GetInstance._settingDialog.GetComponent<Control_PopUp_Setting>().OnClickButtonEvent();
                break;
            case en_Lobby_status.opensettingPrologue:
                LobbySceneManager.GetInstance._settingDialog.GetComponent<Control_PopUp_Setting>().prologuePopup.GetComponent<Control_Prologue>().OnButtonDown_Close();
                break;
            // Closing help explicitly returns the status to the settings screen, so the next back
            // press closes settings.
            case en_Lobby_status.opensettingHelp:
                LobbySceneManager.GetInstance._settingDialog.GetComponent<Control_PopUp_Setting>().tipPanel.GetComponent<TipControl>().OnClickCloseButton();
                lobbyStatus = en_Lobby_status.opensetting;
                break;
            case en_Lobby_status.opensettingCoupon:
                LobbySceneManager.GetInstance._settingDialog.GetComponent<Control_PopUp_Setting>().OnButtonDown_HideCodePanel();
                break;
            // In friend mode back closes the battle setting popup; in other modes it goes straight
            // to the lobby.
            case en_Lobby_status.battleSet_main:
                if (GameData.GameMode == GameElements.en_mode.multiPlay_friend)
                    BattleSetSceneAniMnager.GetInstance.BattleSettingScene.GetComponent<Control_PopUp_CardBattleSetting>().OnButtonDown_Close();
                else
                    BattleSetSceneAniMnager.GetInstance.BattleSettingScene.GetComponent<Control_PopUp_CardBattleSetting>().MoveToLobby();
                break;
            case en_Lobby_status.selectDeck:
                BattleSetSceneAniMnager.GetInstance.BattleSettingScene.GetComponent<Control_PopUp_CardBattleSetting>().OnButtonDown_Back();
                break;
            // In friend mode back closes the popup; in other modes back on the ready screen enters
            // the game.
            case en_Lobby_status.battleReady:
                if (GameData.GameMode == GameElements.en_mode.multiPlay_friend)
                    BattleSetSceneAniMnager.GetInstance.BattleSettingScene.GetComponent<Control_PopUp_CardBattleSetting>().OnButtonDown_Close();
                else
                    BattleSetSceneAniMnager.GetInstance.BattleSettingScene.GetComponent<Control_PopUp_CardBattleSetting>().OnButtonDown_EnterGame();
                break;
            // Any other lobby state offers to quit.
            default:
                ShowExitPopup();
                break;
        }
    }
    /// <summary>
    /// Back button handling for the card book scene.
    /// </summary>
    void CheckCardbook()
    {
        // A large card info view is closed first, and that press does nothing else.
        if (CardDeckSetScene.GetInstance.pCardDeckSetUtil.IsBigCardInfoActive())
        {
            CardDeckSetScene.GetInstance.pCardDeckSetUtil.CloseBigInfo();
            return ;
        }
        switch (cardbook_status)
        {
            case en_cardbook_status.main:
                CardDeckSetScene.GetInstance.OnButtonDown_Close();
                break;
            // Both deck editing states close the card deck scene, the same as main.
            case en_cardbook_status.editdeckset:
            case en_cardbook_status.editdeck:
                CardDeckSetScene.GetInstance.OnButtonDown_Close();
                break;
            case en_cardbook_status.editName:
                // Cancels the deck rename popup.
                CardDeckSetScene.GetInstance.pCardDeckInfoGroup.Popup_ChangeDeckName.GetComponent<Control_Popup_ExDeckName>().OnButtonDown_Cancel();
                break;
            case en_cardbook_status.editTamer:
                // Returns from tamer selection through its show-tamer handler.
                CardDeckSetScene.GetInstance._tamerSelectObj.GetComponent<Control_TamerSelect>().OnButtonDown_ShowTamer();
                break;
            // Disassemble and assemble also close the card deck scene.
            case en_cardbook_status.disassemble:
                CardDeckSetScene.GetInstance.OnButtonDown_Close();
                break;
            case en_cardbook_status.assemble:
                CardDeckSetScene.GetInstance.OnButtonDown_Close();
                break;
            default:
                ShowExitPopup();
                break;
        }
    }
    /// <summary>
    /// Back button handling for the shop scene.
    /// </summary>
    void CheckShop()
    {
        switch(shop_status){
        case en_shop_status.main:
                ShopUI.GetInstance.OnButtonDown_Close();
            break;
        case en_shop_status.purchase:
                ShopUI.GetInstance._popup_Purchase.GetComponent<Control_Popup_Purchase>().OnButtonDown_Close();
            break;
        // After a pack has opened, back acts as the Done button of the pack popup.
        case en_shop_status.packOpenFinish:
                ShopUI.GetInstance._popup_BoosterPackOpen.GetComponent<Control_Popup_BoosterPackEffect>().OnButtonDown_Done();
            break;
        // Back does nothing while a pack is opening.
        case en_shop_status.packOpenNow:
            break;
        default:
            ShowExitPopup();
            break;
        }
    }
    /// <summary>
    /// Back button handling for the battle scene.
    /// </summary>
    void CheckBattle()
    {
        // An active large card info panel is closed first and ends the handling of that press.
        if(BattleBoard.CardInfo!=null && BattleBoard.CardInfo.activeInHierarchy){
			BattleBoard.CardInfo.GetComponent<Control_BigCardInfo>().OnButtonClose();
        return ;
    }
		
    switch(battle_status)
    {
    // On the main battle screen, back goes to the exit prompt of the turn manager.
    case en_battle_status.main:
            TurnManager.GetInstance.OnButtonDown_isExit(); 
        break;
    case en_battle_status.waitBattle:
        break;
    // With the menu open, back calls the setting click handler.
    case en_battle_status.openMenu:
            DualSetting.GetInstance.OnClickSetting();
        break;
    // Closes the battle history panel.
    case en_battle_status.openHistory:
            BattleHistoryControl.GetInstance.OnClickColseButton();
        break;
    case en_battle_status.giveupPopup:
        break;
    case en_battle_status.resultPopup:
        break;
    }
    
}
    /// <summary>
    /// Back button handling for the adventure scene: back to the lobby from main, or close the
    /// state info panel.
    /// </summary>
    void CheckAdventure()
    {
        switch(adventure_status)
        {
        case en_story_status.main:
            AdventureManager.GetInstance.OnButtonDown_BackToLobby();
            break;
        case en_story_status.openStateInfo:
            AdventureManager.GetInstance.AdventureInfoPanel.OnButtonDown_ClosePopup();
            break;
        }
    }

    /// <summary>
    /// Every fallback path ends here; it passes "openFinish" and "string" to
    /// NativeManager.OpenHighbrow.
    /// </summary>
    void ShowExitPopup()
    {
	 	NativeManager.GetInstance.OpenHighbrow("openFinish", "string");
    }

}
