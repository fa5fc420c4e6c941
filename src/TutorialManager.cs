/*
 * Runs a chain of numbered tutorial steps of three kinds: MC steps (a character with a speech
 * bubble, run as coroutines), box steps (a message box with an optional up or down arrow) and
 * arrow steps (a pointer shown after an optional delay). Each Show method first asks tutoUtilCpmpo
 * whether the index is valid, then records it in currentTuto_index and marks it cleared. A press
 * on the screen button, or a closed box, goes through CheckNextTutorial. That method looks at the
 * finished index to start the next step and calls ButtonCheck to unlock the scene button the
 * player must press next. Skipping, or reaching step 504, sends a "ts" command with st 5 to the
 * lobby connection and sets the user's tutorial value to 5.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class TutorialManager : Singleton<TutorialManager> {

    /// <summary>
    /// Awake dereferences this, so it must be assigned before the object wakes; every visual change
    /// in this class goes through it.
    /// </summary>
    public TutorialUI tutoUICpmpo;
    public TutorialUtil tutoUtilCpmpo;

    /// <summary>
    /// Set true by each Show method. It is cleared by TutorialUI.InitTutoriaUI and by
    /// CheckNextTutorial when the finished step links onward.
    /// </summary>
    public bool _isTutorialPlay;
    /// <summary>
    /// Index of the step now on screen; 0 means none, and OnClickScreenButton ignores presses while
    /// it is 0.
    /// </summary>
    public int currentTuto_index;

    //박스용 튜토리얼에서 고도화된 것들
    GameObject button_obj;
    /// <summary>
    /// Written only by ButtonCheck to size and place the highlight for the button it unlocks.
    /// </summary>
    Vector2 obj_position;

    //맥락
    public bool bClick;

    /// <summary>
    /// Reset to false in Awake and whenever a box step is closed.
    /// </summary>
    public bool isAiStop;

    void Awake()
    {
        bClick = false;
        isAiStop = false;
        // Starts with every tutorial visual hidden and _isTutorialPlay cleared, because
        // InitTutoriaUI clears that flag on this singleton.
        tutoUICpmpo.InitTutoriaUI();
    }

    /// <summary>
    /// Start and none links bring up the background and the character, play the voice, wait 0.6 s,
    /// show the bubble, then wait 0.4 s. Any other link type continues a chain, so it only swaps
    /// the voice and the bubble and keeps the background from the previous step.
    /// </summary>
    public IEnumerator ShowMcTutorial(int tuto_index)
    {
        if (tutoUtilCpmpo.VaildationTutorial(tuto_index))
        {
            _isTutorialPlay = true; // tutorial started playing!
            currentTuto_index = tuto_index;

            TutorialUtil.en_link linkType = tutoUtilCpmpo.GetLinkTutorial(currentTuto_index);

            if (linkType == TutorialUtil.en_link.start || linkType == TutorialUtil.en_link.none)
            {//시작/독립 타임일 경우에만 BG ON
                tutoUICpmpo.SetVisibleAllUI(true);
                tutoUICpmpo.StartBackgroundFadeIn();              
                tutoUICpmpo.ShowMc();
                tutoUtilCpmpo.PlayMcComment(tuto_index);
                yield return StartCoroutine(GameUtiles.GetInstance.WaitForRealSeconds(0.6f));
                tutoUICpmpo.ShowBubble(tutoUtilCpmpo.GetTutoMessage(tuto_index));
                yield return StartCoroutine(GameUtiles.GetInstance.WaitForRealSeconds(0.4f));
            }
            else
            {//else 홍보
                tutoUtilCpmpo.PlayMcComment(tuto_index);
                tutoUICpmpo.ShowBubble(tutoUtilCpmpo.GetTutoMessage(tuto_index));
            }
            // The screen button is enabled only after the waits, so a press cannot advance the
            // step before the bubble is shown.
            tutoUICpmpo._screenButton.SetActive(true);
            tutoUtilCpmpo.SetClearTutorial(tuto_index);
        }
        //+예외처리 줌같은 경우 사운드가 길이가 엿장수 쌀샆으로 길어서 워킹타임으로 스킵
        if (tuto_index == 1 || tuto_index == 2)
        {
            float len = GetSoundClipRunningTime();                                   
            Invoke("OnClickScreenButton", len);
        }
        // Clearing bClick here lets the next press be accepted. It happens after the waits, so
        // presses during the intro are ignored by the MC branch.
        bClick = false;
    }

    /// <summary>
    /// Returns the length in seconds of the clip on the AudioSource of the object named
    /// "VoiceManager", or 0 when it has no clip. A 0 delay makes Invoke fire on the next frame.
    /// </summary>
    float GetSoundClipRunningTime()
    {
        if (GameObject.Find("VoiceManager").GetComponent<AudioSource>().clip != null)
       {
           return GameObject.Find("VoiceManager").GetComponent<AudioSource>().clip.length;                    
       }
        return 0;
    }

    public void ShowBoxTutorial(int tuto_index)
    {
        // Zeroed before validation, so a rejected box index leaves no step current and later
        // screen presses are ignored.
        currentTuto_index = 0;
        if (!tutoUtilCpmpo.VaildationTutorial(tuto_index))
            return;   

        // Hides the character sprite, because SetVisibleAllUI below also activates the MC object.
        tutoUICpmpo._mc.alpha = 0;

        tutoUtilCpmpo.SetClearTutorial(tuto_index); // mark tutorial as viewed in one playthrough

        currentTuto_index = tuto_index;

        tutoUICpmpo.SetVisibleAllUI(true);
        _isTutorialPlay = true;

        tutoUICpmpo.ShowArrowPoint(false);
        tutoUICpmpo.SetVisibleBoxUI(true);//박스 튜토리얼만 보여주자
        tutoUtilCpmpo.SetBoxAnchor(tuto_index);
        tutoUICpmpo._boxMessage.text = tutoUtilCpmpo.GetTutoMessage(tuto_index);

        // process arrow direction, and set balloon ui position
        if (tutoUtilCpmpo.GetArrowDirection(tuto_index).Equals("-1"))
        {
            tutoUICpmpo._arrowPointerBottom.gameObject.SetActive(false);
            tutoUICpmpo._arrowPointerTop.gameObject.SetActive(false);
        }
        else if (tutoUtilCpmpo.GetArrowDirection(tuto_index).Equals("UP"))
        {
            tutoUICpmpo._arrowPointerBottom.gameObject.SetActive(false);
            tutoUICpmpo._arrowPointerTop.gameObject.SetActive(true);
            tutoUICpmpo._arrowPointerTop.transform.localPosition = new Vector2(tutoUtilCpmpo.GetArrowXPosition(tuto_index), tutoUICpmpo._arrowPointerTop.transform.localPosition.y);
        }
        else
        {
            tutoUICpmpo._arrowPointerTop.gameObject.SetActive(false);
            tutoUICpmpo._arrowPointerBottom.gameObject.SetActive(true);
            tutoUICpmpo._arrowPointerBottom.transform.localPosition = new Vector2(tutoUtilCpmpo.GetArrowXPosition(tuto_index), tutoUICpmpo._arrowPointerBottom.transform.localPosition.y);
        }

        tutoUICpmpo._screenButton.SetActive(true);
        // Step 14 also moves "TamerSKillButton" with iTween to local y -130.
        if (currentTuto_index == 14)
        {
            iTween.MoveTo(GameObject.Find("TamerSKillButton"),iTween.Hash("y",-130,"islocal",true));
        }
        bClick = false;
    }

    /// <summary>
    /// Unlike the other Show methods, this one does not enable the screen button. The step ends
    /// through whatever the unlocked scene button does.
    /// </summary>
    public void ShowArrowTutorial(int tuto_index,float waitTime = 0)    
    {
        if (!tutoUtilCpmpo.VaildationTutorial(tuto_index))
            return;

        tutoUICpmpo._mc.alpha = 0;

        _isTutorialPlay = true; // tutorial started playing!
        currentTuto_index = tuto_index;

        tutoUICpmpo._boxTutorial.SetActive(false);
        // Zero scale keeps the UI invisible until ShowArrow restores it after waitTime.
        tutoUICpmpo.transform.localScale = Vector3.zero;

        tutoUICpmpo.ShowArrowPoint(true);

        string[] tutoArrayTmp = AssetManager.GetInstance._tutorialDictionary[tuto_index];

        // Column 4 of the raw tutorial row decides the orientation. "UP" flips the arrow 180
        // degrees about X; any other value leaves it unrotated.
        if (tutoArrayTmp[4].Equals("UP"))
        {
            tutoUICpmpo.arrowPoint.transform.localEulerAngles = new Vector3(180,0,0);
        }
        else
        {
            tutoUICpmpo.arrowPoint.transform.localEulerAngles = Vector3.zero;
        }

        tutoUtilCpmpo.SetClearTutorial(tuto_index);

        StartCoroutine(ShowArrow(waitTime,tuto_index));        
    }

    /// <summary>
    /// The delay uses WaitForSeconds, so it runs in scaled time and follows Time.timeScale. After
    /// it, the arrow's parent is placed at the world position that GetBoxPosition gives for the
    /// step.
    /// </summary>
    IEnumerator ShowArrow(float _waitTime,int tuto_index)
    {
        yield return new WaitForSeconds(_waitTime);
        tutoUICpmpo.gameObject.SetActive(true);
        tutoUICpmpo.transform.localScale = Vector3.one;
        bClick = false;
        tutoUICpmpo.arrowParent.transform.position = tutoUtilCpmpo.GetBoxPosition(tuto_index);    
    }

    /*  ButtonDown Call function for Tutorial Screen Button
     * Any button which needs to be blocked while tutorial ui is active will contain a button callback funtion
     * to this function.
     */
    public void OnClickScreenButton()
    {
        // No step is current, for example after a rejected box index or before any step has
        // started.
        if (currentTuto_index == 0)
        {
            return;
        }

        // A box step closes on any press. An MC step takes only the first press, until the next
        // Show call clears bClick.
        if (tutoUtilCpmpo.GetutoType(currentTuto_index) == TutorialUtil.en_tutoType.BOX)
        {
            OnClickBoxTutorialClose();
        }
        else if (tutoUtilCpmpo.GetutoType(currentTuto_index) == TutorialUtil.en_tutoType.MC)
        {
            if (bClick) {return; }

            bClick = true;

            TutorialUtil.en_link linkType = tutoUtilCpmpo.GetLinkTutorial(currentTuto_index);
            // The background fades only when the chain ends; a start or middle link keeps it for
            // the next MC step.
            if (linkType == TutorialUtil.en_link.none || linkType == TutorialUtil.en_link.end)
            {//마지막에만 배경 사라짐
                tutoUICpmpo.FadeOutMc();
            }

            StartCoroutine(CheckNextTutorial());
        }
    }

    /// <summary>
    /// After stopping voices, an ending step waits 0.5 s and resets the whole UI, which also clears
    /// _isTutorialPlay. A linked step only clears the flag, and the next Show sets it again.
    /// </summary>
    IEnumerator CheckNextTutorial()
    {
        Singleton<AudioManager>.GetInstance.RemoveAllVoiceSnd();

        TutorialUtil.en_link linkType = tutoUtilCpmpo.GetLinkTutorial(currentTuto_index);

        if (linkType == TutorialUtil.en_link.none || linkType == TutorialUtil.en_link.end)
        {
            yield return StartCoroutine(GameUtiles.GetInstance.WaitForRealSeconds(0.5f));
            tutoUICpmpo.InitTutoriaUI();

            // stop playing tutorial.
        }
        else
        {
            _isTutorialPlay = false;
        }
        // The switch reads the finished index once, but the Show calls inside a case overwrite
        // currentTuto_index when their index is valid. So ButtonCheck(currentTuto_index) gets the
        // new step: finishing 103 shows arrow step 104, and ButtonCheck(104) unlocks the battle
        // button. An MC step sets the index before its first yield, so the same holds for
        // StartCoroutine(ShowMcTutorial(...)). Finished indices with no case start nothing.
        switch (currentTuto_index)
        {
            case 2:
                // After box 3 is shown, the card selection panel's tutorial indicator is also
                // turned on.
                ShowBoxTutorial(3);
                GameObject.Find("SelectionPanel").GetComponent<CardSelection>().SetvisibleTutoIndicate(true);

                break;
            case 4:
                ShowBoxTutorial(5);
                break;
            case 5:
                ShowBoxTutorial(6);
                break;
            case 6:
                ShowBoxTutorial(7);
                break;
            case 7:
                ShowBoxTutorial(8);
                break;
            case 8:
                ShowBoxTutorial(9);
                break;
            case 9:
                // Loops a finger swipe from (0,-282) to (-440,-282) until fingerVisible is cleared
                // by OnDragStart or a box close.
                StartCoroutine(tutoUICpmpo.FingerIndicater(new Vector3(0, -282, 0), new Vector3(-440, -282, 0)));
                break;
            case 11:
                // Box 13 follows only when the player's own battle zone has at least one entry;
                // otherwise the chain stops here.
                if (BattleBoard._myBattleZone._zone.Count > 0)
                {
                    Singleton<TutorialManager>.GetInstance.ShowBoxTutorial(13);
                }
                break;
            case 13:
                StartCoroutine(Singleton<TutorialManager>.GetInstance.tutoUICpmpo.FingerIndicater(new Vector3(-265, -78, 0), new Vector3(265, -78, 0)));
                break;
            case 101:
                StartCoroutine(ShowMcTutorial(currentTuto_index + 1));
                break;
            case 102:
                StartCoroutine(ShowMcTutorial(currentTuto_index + 1));
                break;
            case 103://홍보 온여부 코인
                ShowArrowTutorial(currentTuto_index + 1, 1);
                ButtonCheck(currentTuto_index);
                break;
            case 105://유니온새로 얻는 법
                ShowArrowTutorial(currentTuto_index + 1, 0);
                ButtonCheck(currentTuto_index);
                break;
            case 201://유니언탭설명
                ShowArrowTutorial(currentTuto_index + 1, 0);
                ButtonCheck(currentTuto_index);
                break;
            case 203: // Popup closed. show quests message on next one if active
                ShowArrowTutorial(currentTuto_index + 1, 0);
                tutoUICpmpo.SetHighlightPanel(700, 100, new Vector3(0, 220, 0));
                break;
            case 206://포인트 선물하기
                StartCoroutine(ShowMcTutorial(currentTuto_index + 1));
                // When the post popup is open, the highlight takes the close button's sprite size.
                // Its position is the button's local position plus its parent's, so it lines up in
                // the popup's parent space.
                if (GameObject.Find("PopUp_Post(Clone)"))
                {
                    GameObject button = GameObject.Find("PopUp_Post(Clone)").GetComponent<Control_Popup_Post>().button_Close;
                    Vector3 vec = button.transform.localPosition + button.transform.parent.localPosition;
                    tutoUICpmpo.SetHighlightPanel(button.GetComponent<UISprite>().width, button.GetComponent<UISprite>().height
                        , vec);
                }
                else
                {
                    tutoUICpmpo.SetHighlightPanel(100, 100, new Vector3(400, 220, 0));
                }
                break;
            case 301://월드설명
                ShowArrowTutorial(currentTuto_index + 1, 0);
                ButtonCheck(currentTuto_index);
                break;
            case 302://월드설명2
                StartCoroutine(ShowMcTutorial(currentTuto_index + 1));
                ButtonCheck(currentTuto_index);
                break;
            case 303://지역 설명
                StartCoroutine(ShowMcTutorial(currentTuto_index + 1));
                ButtonCheck(currentTuto_index);
                break;
            case 304://카드교환
                ShowArrowTutorial(currentTuto_index + 1, 0);
                ButtonCheck(currentTuto_index);
                break;
            case 306://덱설, 관리
                ShowArrowTutorial(currentTuto_index + 1, 0);
                ButtonCheck(currentTuto_index);
                break;
            case 307:
                ShowArrowTutorial(currentTuto_index + 1, 0);
                break;
            case 309://덱편집설명
                ShowArrowTutorial(currentTuto_index + 1, 0);
                ButtonCheck(currentTuto_index);
                break;
            case 401:
                StartCoroutine(ShowMcTutorial(currentTuto_index + 1));
                ButtonCheck(currentTuto_index);
                break;
            case 402:
                ShowArrowTutorial(currentTuto_index + 1, 1);
                ButtonCheck(currentTuto_index);
                break;
            case 404:
                StartCoroutine(ShowMcTutorial(currentTuto_index + 1));
                ButtonCheck(currentTuto_index);
                break;
            case 405:
                ShowArrowTutorial(currentTuto_index + 1, 0);
                break;
            case 409:
                StartCoroutine(ShowMcTutorial(currentTuto_index + 1));
                break;
            case 410:
                ShowArrowTutorial(currentTuto_index + 1, 0);
                break;
            case 411:
                ButtonCheck(currentTuto_index);
                break;
            case 501:
                ShowArrowTutorial(currentTuto_index + 1, 0);//박스미션
                ButtonCheck(currentTuto_index);
                break;
            case 503:
                StartCoroutine(ShowMcTutorial(currentTuto_index + 1));
                break;
            case 504:
                ButtonCheck(currentTuto_index);
                break;
            case 502:
                break;
        }
    }

    /// <summary>
    /// Gets the index of the step just shown, locks the lobby buttons where such a manager exists,
    /// and enables the collider on the one button that step points at. It then sizes the highlight
    /// to that button. Indices with no case do nothing.
    /// </summary>
    void ButtonCheck(int tuto_idx)
    {
        switch (tuto_idx)
        {
            case 104://전투시작
                if (GameObject.Find("LobbyTutorialManager") != null)
                {
                    GameObject.Find("LobbyTutorialManager").GetComponent<LobbyTutorialManager>().DisableAllButtons();
                }           
                GameObject.Find("SceneChangeManager").GetComponent<SceneChangeManager>().NoneAniEnterSceneAni();

                GameObject.Find("04_Battle_Button").GetComponent<BoxCollider>().enabled = true;
                button_obj = GameObject.Find("04_Battle_Button").transform.Find("Background").gameObject;
                // A fixed position is used for this highlight rather than the button's own
                // transform.
                obj_position = new Vector2(568, -280);
                tutoUICpmpo.SetHighlightPanel(button_obj.GetComponent<UISprite>().width, button_obj.GetComponent<UISprite>().height
                        , obj_position);
                break;
            case 106:    //batte 버튼 켜줌
                if (GameObject.Find("LobbyTutorialManager") != null)
                {
                    Singleton<LobbyTutorialManager>.GetInstance.DisableAllButtons();
                }
                GameObject.Find("04_EnterBattle").GetComponent<BoxCollider>().enabled = true;
                GameObject.Find("04_EnterBattle").GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
                button_obj = GameObject.Find("04_EnterBattle").transform.Find("button_readyBG").gameObject;
                obj_position = new Vector2(455, -275);
                tutoUICpmpo.SetHighlightPanel(button_obj.GetComponent<UISprite>().width, button_obj.GetComponent<UISprite>().height
                        , obj_position);
                break;
            case 202://월드 - 우편함
                if (GameObject.Find("LobbyTutorialManager") != null)
                {
                    Singleton<LobbyTutorialManager>.GetInstance.DisableAllButtons();
                }
                if (GameObject.Find("robi_mailbox") != null)
                {
                    GameObject.Find("robi_mailbox").GetComponent<BoxCollider>().enabled = true;
                }
                
                // 박스마다 사이즈조절 해줌.
                tutoUICpmpo.SetHighlightPanel(200, 120
                        , new Vector3(390, 0));
                break;
            case 302://카드장. 카드장 선택창
                if (GameObject.Find("LobbyTutorialManager") != null)
                {
                    Singleton<LobbyTutorialManager>.GetInstance.DisableAllButtons();
                }
                GameObject.Find("SceneChangeManager").GetComponent<SceneChangeManager>().NoneAniEnterSceneAni();
                GameObject.Find("03_CardBookButton").GetComponent<BoxCollider>().enabled = true;

                button_obj = GameObject.Find("03_CardBookButton").transform.Find("5_Background").gameObject;
                obj_position = new Vector2(-568, -280);
                tutoUICpmpo.SetHighlightPanel(button_obj.GetComponent<UISprite>().width, button_obj.GetComponent<UISprite>().height
                        , obj_position);
                break;
            case 304://카드장 편집
                if (GameObject.Find("CardBookTutorialManager") != null)
                {
                    // The card book's CardBookTutorialManager object holds a LobbyTutorialManager,
                    // the one the singleton finds in that scene.
                    Singleton<LobbyTutorialManager>.GetInstance.DisableAllButtons();
                }
                GameObject.Find("04_Button_EditDeck").GetComponent<BoxCollider>().enabled = true;

                button_obj = GameObject.Find("04_Button_EditDeck").transform.Find("Background").gameObject;
                // The highlight sits at the local position of the button's parent, which is the
                // object found by name.
                tutoUICpmpo.SetHighlightPanel(button_obj.GetComponent<UISprite>().width, button_obj.GetComponent<UISprite>().height
                        , button_obj.transform.parent.localPosition);
                break;
            case 307://카드장 편집
                GameObject.Find("04_Button_EditDeck").GetComponent<BoxCollider>().enabled = true;

                button_obj = GameObject.Find("04_Button_Recommend").transform.Find("Background").gameObject;
                tutoUICpmpo.SetHighlightPanel(button_obj.GetComponent<UISprite>().width, button_obj.GetComponent<UISprite>().height
                        , button_obj.transform.parent.localPosition);
                break;
            case 310:
                GameObject.Find("05_Button_Save").GetComponent<BoxCollider>().enabled = true;
                GameObject.Find("04_Button_EditDeck").GetComponent<BoxCollider>().enabled = true;
                break;
            case 401://상점-카드뽑기
                if (GameObject.Find("ShopTutorialManager") != null)
                {
                    Singleton<LobbyTutorialManager>.GetInstance.DisableAllButtons();
                }
                break;
            case 403://상점 -> 홈 ->미션버튼
                Singleton<LobbyTutorialManager>.GetInstance.DisableAllButtons();
                GameObject.Find("SceneChangeManager").GetComponent<SceneChangeManager>().NoneAniEnterSceneAni();
                GameObject.Find("01_ShopButton").GetComponent<BoxCollider>().enabled = true;
                break;
            case 404://상점-에디트
                if (GameObject.Find("ShopTutorialManager") != null)
                {
                    Singleton<LobbyTutorialManager>.GetInstance.DisableAllButtons();
                }
                break;
            case 502://미션진입
                if (GameObject.Find("LobbyTutorialManager") != null)
                {
                    Singleton<LobbyTutorialManager>.GetInstance.DisableAllButtons();
                }         
                GameObject.Find("SceneChangeManager").GetComponent<SceneChangeManager>().NoneAniEnterSceneAni();
                GameObject.Find("MissionButton").GetComponent<BoxCollider>().enabled = true;
                break;
            // This is the last step: lobby buttons are re-enabled and the server and the local
            // user data both record tutorial value 5. The same message is sent as in
            // OnButtonDown_Skip.
            case 504://미션 선택 창 종료
                if (GameObject.Find("LobbyTutorialManager") != null)
                {
                    Singleton<LobbyTutorialManager>.GetInstance.EableAllButtons();
                }

                //서버에 메시지 보내줌
                Dictionary<string, object> param = new Dictionary<string, object>();

                param.Add("st", 5);
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add("cmd", "ts");
                dict.Add("param", param);
                Singleton<NetworkManager>.GetInstance.compo_Lobby.Send(Json.Serialize(dict).ToString());
                Singleton<GameData>.GetInstance.user.tutorial = 5;

                TurnOffTutorial();
                break;
        }
    }

    /// <summary>
    /// Hides the box and its pointers and sets Time.timeScale back to ConfigGame.battleSpeed. It
    /// stops the finger loop by clearing fingerVisible, then runs the step checks below before
    /// choosing the next step.
    /// </summary>
    public void OnClickBoxTutorialClose()
    {
        tutoUICpmpo.SetVisibleBoxUI(false);       
        Time.timeScale = ConfigGame.battleSpeed;
        tutoUICpmpo.finger.SetActive(false);
        tutoUICpmpo.fingerVisible = false;
        tutoUICpmpo._arrowPointerTop.gameObject.SetActive(false);
        tutoUICpmpo._arrowPointerBottom.gameObject.SetActive(false);

        //senario check
        if (currentTuto_index == 15)
        {
            BattleHistorySummery summery = Singleton<BattleHistoryControl>.GetInstance.summeryCompo;
            // Opens the newest battle summary entry, so the summary list must not be empty at step
            // 15.
            summery.OnClickSummery(summery.summeryList[summery.summeryList.Count - 1]);
        }
        else if (currentTuto_index ==9)
        {
            // Step 9 hides the screen button before CheckNextTutorial starts the finger swipe for
            // that step.
            tutoUICpmpo._screenButton.SetActive(false);
        }
        StartCoroutine(CheckNextTutorial());
        isAiStop = false;
    }

    public void OnDragStart()
    {
        // Clearing fingerVisible ends the FingerIndicater loop, but only after its current
        // 2-second cycle finishes.
        if (tutoUICpmpo.fingerVisible == true)
        {
            tutoUICpmpo.fingerVisible = false;
            tutoUICpmpo.finger.SetActive(false);
        }
    }
    /// <summary>
    /// Closes a box step after 5 scaled seconds. It acts only if the same step is still current, so
    /// a step already closed or replaced is left alone.
    /// </summary>
    IEnumerator HideBoxTutorial(int tuto_index)
    {
        yield return new WaitForSeconds(5.0f);
        if (currentTuto_index == tuto_index)
        {
            tutoUICpmpo._arrowPointerTop.gameObject.SetActive(false);
            tutoUICpmpo._arrowPointerBottom.gameObject.SetActive(false);

            tutoUICpmpo.SetVisibleBoxUI(false);
            tutoUtilCpmpo.SetClearTutorial(tuto_index);
            StartCoroutine(CheckNextTutorial());
        }
    }

    public void OnButtonDown_Skip()
    {
        // The loop below marks indices 0 through 4 as done.
        int nTutorialIdxCount = 5;

        Dictionary<string, object> param = new Dictionary<string, object>();

        param.Add("st", 5);
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("cmd", "ts");
        dict.Add("param", param);
        Singleton<NetworkManager>.GetInstance.compo_Lobby.Send(Json.Serialize(dict).ToString());
        Singleton<GameData>.GetInstance.user.tutorial = 5;

        for (int i = 0; i < nTutorialIdxCount; i++)
        {
            tutoUtilCpmpo.MakeDoneTutorial(i);
        }
        // Lobby buttons are re-enabled only when the tutorial belongs to a scene. The lobby scene
        // also gets its own finish call.
        if (tutoUtilCpmpo.tuto_scene != TutorialUtil.en_tuto_scene.none)
        {
            if (tutoUtilCpmpo.tuto_scene == TutorialUtil.en_tuto_scene.lobby)
            {
                Singleton<LobbySceneManager>.GetInstance.TutorialModeFinishinLobby();
            }
            Singleton<LobbyTutorialManager>.GetInstance.EableAllButtons();
        }
        tutoUICpmpo.InitTutoriaUI();
        tutoUICpmpo.button_skip.SetActive(false);
        TurnOffTutorial();
    }

    /// <summary>
    /// Only stops voices and hides the screen button; the other visuals and _isTutorialPlay are
    /// left as they are.
    /// </summary>
    public void TurnOffTutorial()
    {
        Singleton<AudioManager>.GetInstance.RemoveAllVoiceSnd();
        tutoUICpmpo._screenButton.SetActive(false);            
    }
}
