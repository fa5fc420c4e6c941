/*
 * Runs one card battle from scene load to result. Awake resets global battle state, restarts the
 * packet and timer coroutines and allocates the event tables. Start waits for opponent data; in
 * practice mode StartRFD fills that data locally. ReadyforDuel then builds tamers, board, decks,
 * the opening selection and the HUD, and sends the ready message. During play, UseCard,
 * UseTamerSkill, AttackCard and ReturnCard animate actions, ExtinctionProc removes anything
 * destroyed, and GenerateEvent runs skill handlers stored in tables indexed by timing and owner.
 * EndGame empties those tables and reports the result, while the pause handling and GameSpeedUp
 * change Time.timeScale.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// 인게임에서 가장 큰 역할을 하는 클래스.
/// 게임의 시작부터 끝을 연출하며, 끝내는데 필요한 값을 저장한다.
/// 여기서 Start되는 코루틴들을 Stop시킴으로써 게임을 종료할 수 있다.
/// </summary>

public class BattleManager : Singleton<BattleManager>
{
    public enum en_damageType {
        physicalDamage,
        magicDamage,
        wideDamage,
    }
    public enum en_tag {
        tamer,
        card,
        tamer_front,
        card_front,
    }

    public enum en_iconType {
        conditon,
        deathTrace,
    }

    /// <summary>
    /// none is -1, so all, myTamer and opponentTamer take the values 0, 1 and 2, which matches the
    /// 0/1/2 note on DrawCard.
    /// </summary>
    public enum en_tamer {
        none = -1,
        all,
        myTamer,
        opponentTamer,
    }

    public IArtificialIntelligence _AI;

    public TurnManager turnManagerCompo;
    public CardUtils cardUtilsCompo;
    public CreatureUtils creatureUtilsCompo;

    public GameObject uiManager;
    public DrawHighlight drawHighlight;
    public DeckZoneAnimation deckZoneAnimation;
    public UICardSort uiCardSort;
    public CopyCardGroup copyGroupCompo;
    public BattleResultAction resultActionCompo;

    public GameObject tamer_my;
    public Tamer myTamerCompo;

    public GameObject tamer_op;
    public Tamer opTamerCompo;
    public GameObject dragCard;
    public GameObject topUI;
    public GameObject bottomUI;
    public UISprite spritel_evolution;

    public GameObject tamerSkillButton;
    /// <summary>
    /// Set to true by SelectSkillTarget when cancelQueue ends a target wait. It is cleared at the
    /// start of each selection and in PracticeBattleDataInit.
    /// </summary>
    public bool _isUseCardCancel;
    
    /// <summary>
    /// True when no target selection is pending. SelectSkillTarget sets it to false and keeps
    /// looping until it becomes true again.
    /// </summary>
    public bool _isSelectDone = true;

    public int _isSelectCount;
    /// <summary>
    /// These deck-count labels hold plain integer text. DrawCard, ReturnCard and CountDownAnimation
    /// parse it with Convert.ToInt32, so any non-numeric text there throws FormatException.
    /// </summary>
    public UILabel _myDeckCardCountLabel2;
    public UILabel _opDeckCardCountLabel;
    public List<GameObject> targetCardList;
    /// <summary>
    /// Sentinel for "absent". UseCard treats a target index of NONE as "no target", and
    /// ReadyforDuel treats a seed of NONE as "no server seed".
    /// </summary>
    static public readonly int NONE = -1;
    /// <summary>
    /// Guards StartRFD so that its body runs only once per battle. TimeOutRFD reads this flag after
    /// its wait to decide whether the setup ever began.
    /// </summary>
    bool isStartRFD = false;
    /// <summary>
    /// SelectSkillTarget polls this flag once per frame, and while it is true any pending selection
    /// ends as cancelled. Nothing in this class resets it.
    /// </summary>
    public bool cancelQueue = false;
    public bool _isDontAnimation;
    public bool isDragonFighting;

    // 유저가 움직일 수 없게 블록 처리해줌.
    public GameObject blackScreen;

    public bool bShowResult = false;
    public bool bMyForgive = false;
    public bool bOpForgive = false;

    // sound
    bool isFewCardVoicePlayed = false;
    /// <summary>
    /// One-shot flags, with the few-card flag above this one. They let the "few cards" and "empty
    /// deck" voice lines play at most once for each BattleManager instance, however many draws
    /// follow.
    /// </summary>
    bool isEmptyCardVoicePlayed = false;

    /// <summary>
    /// Static fields outlive a scene reload, so Awake sets this back to true at the start of every
    /// battle.
    /// </summary>
    static public bool _validationFlag = true;


    /// <summary>
    /// Also static, so Awake sets it back to false when each battle scene starts.
    /// </summary>
    public static bool isDisconnectServer = false;

    /// <summary>
    /// AINickName and the three arrays below are parallel tables, read with the same random index
    /// in PracticeBattleDataInit. Each must have at least as many entries as AINickName has, which
    /// is four.
    /// </summary>
    private string[] AINickName;
    int[] tamerSeq = {0, 1, 2, 3};
    int[] tamerLv = {1, 1, 1, 1 };
    int[] tamerskill = { 0, 1, 2, 3 };

    /// <summary>
    /// Loop condition of ExtinctionProc. It becomes false once a tamer has been removed, and from
    /// then on this and every later ExtinctionProc call finish without looping.
    /// </summary>
    bool isExtinctionProcRunning = true;

    // 게임 일시 정지 팝업
    CustomDialog pause_popup;

    /// <summary>
    /// Handle of the running GameSpeedUp coroutine, or null when none runs. OnApplicationPause uses
    /// it to start at most one speed-up at a time.
    /// </summary>
    Coroutine gameSpeedRoutine;
    /// <summary>
    /// Handler lists indexed as [(int)timing, (int)owner], sized from the enum name counts, with
    /// each cell created on first subscribe. The casts assume every non-none enum value lies
    /// between 0 and its count minus one.
    /// </summary>
    public List<BattleEventDelegate>[,] _checkTimingList;
    /// <summary>
    /// The same layout as above, but indexed by evolution condition and owner, and used by the
    /// evolution subscribe and generate methods.
    /// </summary>
    public List<EvolutionEventDelegate>[,] _checkEvolutionList;
    #region Awake, OnDestroy===============================================================

    /// <summary>
    /// 인게임 전역에서 상용할 값들을 할당해주는 함수. BattleRoom 정보를 통해서 게임 룰을 설정해준다.
    /// flag를 세워 서버로 보낼 데이터가 있거나 받아야할 데이터가 있는 씬을 멈추고
    /// 멀티 코루틴을 연속 호출하지 않도록 코루틴 실행부에서 중지해준다.
    /// </summary>
    private void Awake()
    {
        // 리소스 매니져의 패킷 카운트를 초기화, 씬 컨트롤 매니져에서 팝업창의 생성 과 파괴 시 결과 팝업창을 죽이지 않도록 한다.
        NetworkManager.GetInstance.packetCount = 0;
        // Stays true during setup and is cleared at the end of ReadyforDuel, as battle_status
        // stays waitBattle until ReadyforDuel sets it to main.
        SceneControlManager.GetInstance.bAniScalePopup = true;
        SceneControlManager.GetInstance.battle_status = SceneControlManager.en_battle_status.waitBattle;
        GameData.GetInstance.user.status = GameElements.en_userStatus.battle;

        _validationFlag = true;
        // The battle runs at the configured speed. OnDestroy puts the time scale back to 1 and
        // ResumeBattme restores this value.
        Time.timeScale = ConfigGame.battleSpeed;

        // Any packet loop or timer left over from an earlier battle is stopped first, so that two
        // copies never run at the same time.
        if (NetworkManager.GetInstance.compo_Game.battleCoroutine != null){ StopCoroutine(NetworkManager.GetInstance.compo_Game.battleCoroutine); }
        if (NetworkManager.GetInstance.compo_Game.battleTimer != null){ StopCoroutine(NetworkManager.GetInstance.compo_Game.battleTimer);}
        
        isDisconnectServer = false;
        // New iterator instances are stored on the game network component but started on this
        // MonoBehaviour. Unity therefore stops them when this object is destroyed.
        NetworkManager.GetInstance.compo_Game.battleCoroutine = NetworkManager.GetInstance.compo_Game.ProcBattlePacket();
        NetworkManager.GetInstance.compo_Game.battleTimer = NetworkManager.GetInstance.compo_Game.ProcBattleTimer();
        StartCoroutine(NetworkManager.GetInstance.compo_Game.battleCoroutine);
        StartCoroutine(NetworkManager.GetInstance.compo_Game.battleTimer);
        
        // The tables must exist before any SubscribeEvents call, because subscribing indexes
        // straight into these arrays.
        BattleEventMaker();
        _isDontAnimation = false;
        targetCardList = new List<GameObject>();

        // Camera occupation stays on through the whole setup, and ReadyforDuel clears it just
        // before play begins.
        creatureUtilsCompo.isCameraOccupy = true;

        // 남은 사운드 제거
        AudioManager.GetInstance.RemoveAllSound();

        isDragonFighting = false;
        bMyForgive = false;
        uiManager.GetComponent<DialogMessages>().SetDialogMessages();

        // 시작하는 언어에 맞춰져서 시작해도 상관 없지만, 스크린 비율에 맞춰 줘야 할 필요가 있어서 하단을 실행한다.
        // 비율에 따라 강제로 시야각을 변경한다.
        // 시작시엔 16:9 비율로 시작이 되지만, 레터박스 처리 형태가 아니고, 변화할 수 있기 때문에 Awake때 한번에 하지 않고 중간에 가변 처리 한다.
        const float baseRatio = 16f / 9f;
        float scrrenRatio = (float)Screen.width / (float)Screen.height;
        // The field of view is widened on screens narrower than 16:9. For a 4:3 screen the ratio
        // is 1.333, so (1.778 - 1.333) * 20 gives about +8.9 degrees. A 2:1 screen gives (1.778 -
        // 2.0) * 20, about -4.4 degrees.
        float ratioOffset = (baseRatio - scrrenRatio) * 20;

        Camera.main.fieldOfView += ratioOffset;
    }

    /// <summary>
    /// 서버로부터 받은 데이터 중, 게임에서 사용할 정보를 저장하여, TamerSpawnManager에게 전해준 후
    /// 카드 deck 생성, 이미지 로딩, AI의 설정까지 마무리 해준다.
    /// </summary>
    IEnumerator Start ()
    {
        // 배틀 시작 후 팝업창의 재사용을 방지. (직접 호출 했을 경우에만 해당)
        DialogManager.GetInstance.DisabledLoadingDialog();

        // The result view flag is reset before the setup starts.
        bShowResult = false;

        // The timeout watcher starts before anything else. In modes other than practice StartRFD
        // is not called here, and if it has not begun within the timeout the battle is abandoned.
        StartCoroutine(TimeOutRFD());
        DialogManager.GetInstance.EnabledLoadingDialog(1);
        // 연습모드는 이때 정보 세팅을 하고 ReadyforDuel을 시작한다. (배틀 서버 접속 대기는 없다.)
        if (GameData.GameMode == GameElements.en_mode.practice)
        {
            // Practice mode has no battle server to wait for, so setup starts at once and Start
            // waits for all of it.
            yield return StartCoroutine(StartRFD());
        }
    }

    IEnumerator TimeOutRFD()
    {
        // WaitForSeconds counts scaled time, so with Time.timeScale set to battleSpeed the real
        // wait is 6 divided by that speed.
        yield return new WaitForSeconds(6f);

        // Only if StartRFD never began does this branch close the socket and show a notice whose
        // confirm button goes to the lobby.
        if (isStartRFD == false)
        {
            NetworkManager.GetInstance.StartCoroutine(NetworkManager.GetInstance.compo_Game.SocketClose());
            // beforeScene is set before the dialog appears, so the lobby transition knows which
            // sub-scene the player came from.
            GameUtiles.GetInstance.beforeScene = GameElements.en_subScene.BattleSet;
            CustomDialog custom = DialogManager.GetInstance.CreateDialog(LocalizationManager.GetInstance.GetLanguageValue("NoticeTitle"), LocalizationManager.GetInstance.GetLanguageValue("TimeOutRFD"), false);
            custom.AddButton(LocalizationManager.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(MoveToLobby), ButtonColorType.GREEN);
        }
    }
    
    /// <summary>
    /// 실시간 모드에서는 상대 유저에 대한 데이터가 응답으로 오기를 기다리며, 오면 encoding 처리 하는 부분이다.
    /// 상대 유저에 대한 정보가 오기 전에 중지 하고 있다. 
    /// </summary>
    public IEnumerator StartRFD()
    {
        if (isStartRFD == false)
        {
            // The flag is set before the first yield, so a second caller arriving while setup runs
            // returns at once.
            isStartRFD = true;

            // Online modes already hold the server's data and go straight to ReadyforDuel.
            // Practice mode first fills BattleData itself.
            if(GameData.GameMode != GameElements.en_mode.practice)
            {
                yield return StartCoroutine(ReadyforDuel());
            }
            else
            {
                yield return StartCoroutine(PracticeBattleDataInit());
            }
        }
    }

    /// <summary>
    /// 연습 모드에서는 만들어진 RoomInfo에 임시 데이터를 채워 거짓 통신처럼 쓰이게 한다.
    /// </summary>
    IEnumerator PracticeBattleDataInit()
    {
        AINickName = new[] { LocalizationManager.GetInstance.GetLanguageValue("TamerEllun"), 
                             LocalizationManager.GetInstance.GetLanguageValue("TamerRuby"), 
                             LocalizationManager.GetInstance.GetLanguageValue("TamerStony"), 
                             LocalizationManager.GetInstance.GetLanguageValue("TamerKir")};

        // 서버에서 보내는 데이터를 대신한다.
        BattleData.GetInstance._battleRandomSeed = UnityEngine.Random.Range(0, 99999999);

        // 서버에서 보내는 데이터를 대신한다.
        BattleData.GetInstance._myNickName = GameData.GetInstance.user.nickname;
        // The seed assigned just above comes from Random.Range(0, 99999999), whose upper bound is
        // exclusive. It can never equal NONE, so practice battles always get a seeded generator in
        // ReadyforDuel.
        BattleData.GetInstance._myCsn = GameData.GetInstance.tamerIndex;
        // The tamer skill sequence reuses the tamer index as an int.
        BattleData.GetInstance._myTamerSkillSeq = (int)GameData.GetInstance.tamerIndex;
        
        // One index picks the AI's nickname, character, level and skill from the parallel arrays.
        // For example, index 2 gives the TamerStony name, character 2, level 1 and skill 2. This
        // pick uses GameData.random as it stands, because the seeded generator is only created
        // later in ReadyforDuel.
        int randomIdx = GameData.random.Next(0, AINickName.Length);
        BattleData.GetInstance._opNickName = AINickName[randomIdx];
        BattleData.GetInstance._opCsn = (GameElements.en_character)tamerSeq[randomIdx];
    

        BattleData.GetInstance._opC_lv = tamerLv[randomIdx];
        BattleData.GetInstance._opTamerSkillSeq = tamerskill[randomIdx];

        _isUseCardCancel = false;
        _isSelectDone = true;

        if (GameData.GameMode == GameElements.en_mode.practice)
        {
            // setTurn decides the value of _battleTurn; here that is only ever done for practice
            // mode.
            BattleData.GetInstance._battleTurn = setTurn();
            yield return StartCoroutine(ReadyforDuel());
        }
        yield return null;
    }

    bool setTurn()
    {
        // 튜토리얼 중에는 내가 선 플레이어가 되게 한다.
        if (GameData.GetInstance.user.tutorial < 5)
        {
            // Per the comment above, false is the value that makes the user move first, so every
            // battle before tutorial step 5 starts with the user's turn.
            return false;            
        }
        else
        {
            // 그 이외에는 50%의 확률이 선 공, 후 공이 정해진다.
            if(GameData.random.Next(0, 2) == 0)
            {
                // Next(0, 2) returns 0 or 1 with equal odds, so true and false each come up about
                // half the time.
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    #endregion===========================================================================

    #region BattleInit

    /// <summary>
    /// Tamer 생성 및 Layout 생성 후 각각의 Deck를 생성하며 이미지 로딩, AI의 설정까지 하며,
    /// 네트워크 매니저는 코루틴 통신용으로 남겨 두고 이벤트는 발생하지 않도록 한다.
    /// </summary>
    public IEnumerator ReadyforDuel()
    {
        // 서버에서 보내 준 random Seed 값을 셋팅한다.
        if (BattleData.GetInstance._battleRandomSeed != NONE)
        {
            // With the server or practice seed, every later GameData.random call in this battle
            // follows the same sequence for the same seed.
            GameData.random = new System.Random(BattleData.GetInstance._battleRandomSeed);
        }
        else
        {
            // With no seed the generator is seeded from the clock, so its sequence cannot be
            // repeated.
            GameData.random = new System.Random();
        }

        // 실시간으로 변경이 생길 수 있는 요소의 경우에는 battleManager의 Start(네트워크 처리하기 전)에 나누어서 작업해 줘야 한다.
        yield return StartCoroutine(BattleUtils.GetInstance.MakeTamer());
        // Each yield return StartCoroutine below waits for that step to finish before the next
        // begins. The tamer skill UI is set only after MakeTamer has finished.
        TamerSkillButton.GetInstance.tamerSkillUICompo.SetTamerSKillUI();

        // The Talkcon UI setup is started without waiting, so it runs alongside the board creation
        // that follows.
        StartCoroutine(GameObject.Find("Talkon").GetComponent<TalkconUI>().InitTalkconUI());
        
        // 겹치는 부분이 있기 때문에 다시 한 번 호출 한다. (필수 로딩)
        yield return StartCoroutine(BattleUtils.GetInstance.MakeGameBoard());

        // 필드 라인 생성, BGM 플레이
        yield return StartCoroutine(BattleUtils.GetInstance.CreateBattleStage());		

		// card deck 생성
        if(GameData.GameMode == GameElements.en_mode.practice)
        {
            // Practice decks are built locally, while online decks come from the card lists
            // received in BattleData.
            yield return StartCoroutine(BattleUtils.GetInstance.MakeDeckCards());
        }
        else
        {
            yield return StartCoroutine(BattleUtils.GetInstance.MakeCards(BattleData.GetInstance._myCardDeck,
                BattleData.GetInstance._opCardDeck));
        }

        // MakeTutoTamer is called only after both decks have been built.
        BattleUtils.GetInstance.MakeTutoTamer();

        // 로딩창 끝내겠습니다.
        GameObject.Find("Popup_Loading").GetComponent<TweenAlpha>().PlayForward();

        // The BGM clip load is awaited; the object named after the clip is then moved to a fixed
        // depth, if it exists.
        yield return StartCoroutine(AudioManager.GetInstance.SetAudioClipBGM("TCG_BATTLE_01"));

        if (GameObject.Find("TCG_BATTLE_01") != null)
        {
            GameObject.Find("TCG_BATTLE_01").transform.position = Vector3.forward * 7;
        }

        // VS 카드 연출
        yield return StartCoroutine(GameObject.Find("VSPanel").GetComponent<VSAnimation>().VSAnimationSequence());
        // The loading dialog is turned off only after the VS animation has finished.
        DialogManager.GetInstance.DisabledLoadingDialog();

        // 비율이 16:9가 아닐때 손패 UI의 처리
        const float baseRatio = 16f / 9f;
        float scrrenRatio = (float)Screen.width / (float)Screen.height;
        // The hand zone is shifted down on narrow screens. For 4:3 the shift is (1.778 - 1.333) *
        // 0.2, about 0.089 units down; for 21:9 (2.333) it is about -0.111, which moves the hand
        // up.
        float y_offset = (baseRatio - scrrenRatio) * 0.2f;

        iTween.MoveTo(BattleBoard._myHandZone.gameObject, iTween.Hash("position", BattleBoard._myHandZone.transform.position + Vector3.down * y_offset));
        
        // The opening draw gives 5 cards to each side with highlight off. It is not awaited, so
        // the selection panel starts while the hands are still being sorted.
        StartCoroutine(DrawCard(en_tamer.all, 5, 0, false));
        // The opening card selection is awaited before the deck zones move and the HUD appears.
        yield return StartCoroutine(GameObject.Find("SelectionPanel").GetComponent<CardSelection>().SelectionProccess());

        deckZoneAnimation.DeckZoneRePosition(en_tamer.myTamer);
        deckZoneAnimation.DeckZoneRePosition(en_tamer.opponentTamer);

        GameObject.Find("MyDeck").GetComponent<UIAnchor>().enabled = true;
        GameObject.Find("03_ButtonAndTime").GetComponent<UIAnchor>().enabled = true;

        // 비율에 맞춰서 하단바 HUD 가변 처리
        float offset = 1f - ((baseRatio - scrrenRatio) * 0.5f);
        // The HUD scale is 1 - 0.5 * (1.778 - ratio), clamped to [0.75, 1]. A 4:3 screen gives
        // 0.778; a square screen gives 0.611, raised to 0.75; anything wider than 16:9 goes above
        // 1 and is held at 1.
        offset = Mathf.Clamp(offset, 0.75f, 1f);
        GameObject.Find("MyDeck").transform.localScale = new Vector3(offset, offset , 1f);
        GameObject.Find("03_ButtonAndTime").transform.localScale = new Vector3(offset, offset , 1f);

        // BattleBoard UI 보여주가
        yield return StartCoroutine(BattleUIAnimation());
        // The tomb zone position is set after the top and bottom bars have finished sliding in.
        cardUtilsCompo.SetTombZonePosition();
        
        BattleHistoryControl.GetInstance.summeryCompo.summeryGrid.GetComponent<UIAnchor>().enabled = true;
        GameObject.Find("HistoryItemGroup").GetComponent<UIAnchor>().enabled = true;

        BattleBoard._opponentHandZone.gameObject.SetActive(true);
        BattleBoard._opponentHandZone.GetComponent<UIAnchor>().enabled = true;
        GameObject.Find("OpDeck").GetComponent<UIAnchor>().enabled = true;
        
        // One frame passes after the opponent hand and its anchors are enabled, and only then is
        // that hand sorted.
        yield return null;
        StartCoroutine(uiCardSort.SortHandZoneCard(BattleBoard.en_zoneIndex.ZoneOpHand));

        // 손패 UI 비율에 맞춰서 처리
        float y_offset2 = (baseRatio - scrrenRatio) * 0.3f;
        // The second ratio shift uses a factor of 0.3; for 4:3 that is about 0.133 units down for
        // the deck HUD and the button/time group.
        iTween.MoveTo(GameObject.Find("MyDeck"), iTween.Hash("position", GameObject.Find("MyDeck").transform.position + Vector3.down * y_offset2));
        iTween.MoveTo(GameObject.Find("03_ButtonAndTime"), iTween.Hash("position", GameObject.Find("03_ButtonAndTime").transform.position + Vector3.down * y_offset2));

        // 카드 덱 UI가 보일때, 위치가 어긋나지 않도록 처리
        StartCoroutine(BattleUtils.GetInstance.SetDeckPosition());

        // HP UI 보이게 처리
        GameObject.Find("OpHpGage").transform.GetChild(0).gameObject.SetActive(true);
        GameObject.Find("MyHpGage").transform.GetChild(0).gameObject.SetActive(true);
        GameObject.Find("Sky").SetActive(false);

        // 게임 준비 끝
        Dictionary<string, object> req_msg = new Dictionary<string, object>();
        // The ready message is sent over the game connection in every mode, practice included.
        req_msg.Add("cmd", "df");
        NetworkManager.GetInstance.compo_Game.Send(MiniJSON.Json.Serialize(req_msg as object).ToString());

        // 연습 모드에서는 여기서 턴 시작 처리
        if (GameData.GameMode == GameElements.en_mode.practice)
        {
            // Only practice mode starts the turn flow here. TurnManager.StartPhaseFlow is not
            // called for the other modes anywhere in this class.
            StartCoroutine(TurnManager.GetInstance.StartPhaseFlow());
        }
        // The player's tamer collider is turned on only now, so it cannot be touched during setup.
        GameObject.Find("Tamer_my").transform.GetChild(0).GetComponent<BoxCollider>().enabled = true;

        // 다른 카드 보거나 움직이기 못하도록 처리 및 드래곤 컷신 플레이 시킴.
        creatureUtilsCompo.isCameraOccupy = false;

        // From here on the scene counts as being in play: popups scale normally and battle_status
        // is main.
        isDragonFighting = true;
        SceneControlManager.GetInstance.bAniScalePopup = false;
        SceneControlManager.GetInstance.battle_status = SceneControlManager.en_battle_status.main;
    }

    #endregion

    #region Card Animation ===============================================================

    // 하단에 코루틴을 실행을 해도 실행을 해도 되고.
    // 밖에서 실행을 해서 StartCoroutine을 하지 않아도 된다. (필요에 따라서 결정 하면 된다.)
    /// <summary>
    /// 0 = both, 1 = my, 2 = op
    /// </summary>
    public IEnumerator DrawCard(en_tamer who, int numberOf, int deckIndex = 0, bool highLight = true)
    {
        // Maps to the enum values as the summary notes: all is 0, myTamer is 1, opponentTamer is
        // 2. A value of none moves nothing, but the counters and highlight below still run.
        switch (who)
        {
            case en_tamer.all:
                // Each pass moves one card from each deck, mine first, so numberOf 5 means 10
                // MoveCard calls. Both hands are sorted afterwards even when numberOf is 0.
                for (int i = 0; i < numberOf; i++)
                {
                    // The same deckIndex is passed on every iteration; the default of 0 is used
                    // for ordinary draws.
                    BattleBoard.GetInstance.MoveCard(BattleBoard.en_zoneIndex.ZoneMyDeck, deckIndex,
                        BattleBoard.en_zoneIndex.ZoneMyHand);
                    BattleBoard.GetInstance.MoveCard(BattleBoard.en_zoneIndex.ZoneOpDeck, deckIndex,
                        BattleBoard.en_zoneIndex.ZoneOpHand);
                }
                yield return StartCoroutine(uiCardSort.SortHandZoneCard(BattleBoard.en_zoneIndex.ZoneMyHand));
                yield return StartCoroutine(uiCardSort.SortHandZoneCard(BattleBoard.en_zoneIndex.ZoneOpHand));
                break;

            case en_tamer.myTamer:
                for (int i = 0; i < numberOf; i++)
                {
                    BattleBoard.GetInstance.MoveCard(BattleBoard.en_zoneIndex.ZoneMyDeck, deckIndex,
                        BattleBoard.en_zoneIndex.ZoneMyHand);
                }
                // For a single side, sorting is skipped when nothing was drawn.
                if (numberOf > 0)
                {
                    yield return StartCoroutine(uiCardSort.SortHandZoneCard(BattleBoard.en_zoneIndex.ZoneMyHand));
                }
                break;

            case en_tamer.opponentTamer:
                for (int i = 0; i < numberOf; i++)
                {
                    BattleBoard.GetInstance.MoveCard(BattleBoard.en_zoneIndex.ZoneOpDeck, deckIndex,
                        BattleBoard.en_zoneIndex.ZoneOpHand);
                }
                if (numberOf > 0)
                {
                    yield return StartCoroutine(uiCardSort.SortHandZoneCard(BattleBoard.en_zoneIndex.ZoneOpHand));
                }
                            
                break;
        }

        // The counter animates only when the label text differs from the actual deck count. The
        // animation is started but not awaited.
        if (Convert.ToInt32(_myDeckCardCountLabel2.text) != BattleBoard._myDeckZone.Count)
        {
            StartCoroutine(CountDownAnimation(_myDeckCardCountLabel2, BattleBoard._myDeckZone.Count));

            // The voice key is built from _myCsn + 1 as an int. For example, _myCsn 0 gives
            // "char1_fewcard". It plays the first time the deck is at 5 or fewer.
            if (BattleBoard._myDeckZone.Count <= 5 && !isFewCardVoicePlayed)
            {
                Talkcon.GetInstance.StartVoiceTalkcon("char" + Convert.ToInt32((GameElements.en_character)((int)BattleData.GetInstance._myCsn + 1)) + "_fewcard");
                isFewCardVoicePlayed = true;
            }

            // When the deck is empty, both checks can fire in the same call: a draw that takes the
            // deck straight to 0 plays both voice lines.
            if (BattleBoard._myDeckZone.Count <= 0 && !isEmptyCardVoicePlayed)
            {
                Talkcon.GetInstance.StartVoiceTalkcon("char" + Convert.ToInt32((GameElements.en_character)((int)BattleData.GetInstance._myCsn + 1)) + "_cardempty");
                isEmptyCardVoicePlayed = true;
            }

        }
        // The opponent counter is animated the same way but has no voice lines.
        if (Convert.ToInt32(_opDeckCardCountLabel.text) != BattleBoard._opponentDeckZone.Count)
        {
            StartCoroutine(CountDownAnimation(_opDeckCardCountLabel, BattleBoard._opponentDeckZone.Count));
        }


        // The drawn cards in the hand are highlighted only when highLight is true; the opening
        // draw passes false.
        if (highLight)
        {
            // 뽑은 패 하이라이트
            BattleManager.GetInstance.drawHighlight.HandZoneHighLight();
        }
        yield return null;
    }

    public IEnumerator CountDownAnimation(UILabel label, int endCount)
    {
        // The label grows to 3x over 0.6 s while it counts, and shrinks back to 1x at the end.
        iTween.ScaleTo(label.gameObject, iTween.Hash("x", 3, "y", 3, "time", 0.6f));
        // The start value comes from the label itself, so the label must show the old count when
        // this starts.
        int startNum = Convert.ToInt32(label.text);

        // The loop shows the values between start and end. For a start of 10 and an end of 7, it
        // shows 9 and 8 at 0.2 s steps, then 7 after one more 0.2 s. When the end is at or above
        // the start, as after a return to the deck, the loop is skipped and the label jumps to the
        // end value.
        for (int i = 1; i < startNum - endCount; i++)
        {
            yield return new WaitForSeconds(0.2f);
            label.text = (startNum - i).ToString();
        }

        yield return new WaitForSeconds(0.2f);

        label.text = endCount.ToString();
        iTween.ScaleTo(label.gameObject, iTween.Hash("x", 1, "y", 1, "time", 0.6f));

    }

    #endregion

    IEnumerator BattleUIAnimation()
    {
        // 튜토 1차 ~ 3차에서는 버튼을 이상한 곳으로 이동한다.
        if (GameData.GetInstance.user.tutorial < 5)
        {
            // While the tutorial is below step 5, the tamer skill button is placed at a fixed
            // local position before the bars slide in.
            GameObject.Find("TamerSKillButton").transform.localPosition = new Vector3(-250f, -470f, 0f);
        }

        // Both bars slide to local y 0; the 1 s wait below covers the default tween time.
        iTween.MoveTo(topUI, iTween.Hash("y", 0, "islocal", true));
        iTween.MoveTo(bottomUI, iTween.Hash("y", 0, "islocal", true));

        yield return new WaitForSeconds(1.0f);
    }

    #region Battle Event Management

    // 테이머가 스킬을 사용했을 때 처리 코루틴.
    public IEnumerator UseTamerSkill(string who)
    {
        Tamer tamerCompo = null;
        // The acting tamer is found by comparing who with the two nicknames from BattleData.
        if (who.Equals(BattleData.GetInstance._myNickName))
        {
            tamerCompo = myTamerCompo;
        }
        
        else if (who.Equals(BattleData.GetInstance._opNickName))
        {
            tamerCompo = opTamerCompo;
        }

        // Mana is spent before the skill runs, then dead units are removed, and only after that is
        // the turn manager told the action is done.
        tamerCompo.UseThisTurnMana(tamerCompo.tamerSkill.tamerSkillInfo.mana);

        yield return StartCoroutine(tamerCompo.tamerSkill.ActiveSkill());        
        yield return StartCoroutine(ExtinctionProc(tamerCompo.gameObject));

        turnManagerCompo.IsDoneActive();
    }

    // 카드 사용했을 때 코루틴.
    public IEnumerator UseCard(BattleBoard.en_zoneIndex selectZone, int selectCardIndex,
        BattleBoard.en_zoneIndex targetZone, int targetCardIndex)
    {
        // The card object is resolved from its zone and index before anything moves it, since
        // later steps change its zone.
        GameObject selectCardObj = BattleBoard.FindZone(selectZone)._zone[selectCardIndex];
        Card selectCard = selectCardObj.GetComponent<Card>();

        // A target index of NONE leaves communicationTargetCard as it was; any other value stores
        // the target object for the card's effect.
        if (targetCardIndex != NONE)
        {
            GameObject target_card = BattleBoard.FindZone(targetZone)._zone[targetCardIndex];
            BattleData.communicationTargetCard = target_card;
        }

        // 드래그됐던 카드의 카피본을 삭제해준다.
        copyGroupCompo.DisableCopyCard(selectCardObj);

        // Set to true as each card is used; ReturnCard also sets it to true.
        turnManagerCompo.isSatisfiesMinimumActive = true;

        // Mana equal to currentCost is paid and one active point is spent before the animation,
        // and the stats UI is refreshed to show both.
        PayForUseCard(selectCard);
        selectCard.currentActivepoint--;
        selectCard.RefreshStatsUI();
        yield return StartCoroutine(UseCardAnimation(selectCard));

        bool isActiveTrap = false;
        if (!isActiveTrap)
        {
            selectCard.isUsed = true;
            yield return StartCoroutine(selectCard.Active());
            selectCard.RefreshStatsUI();
        }
        else
        {
            selectCard.isUsed = true;
            yield return StartCoroutine(selectCard.ExtinctionAnimation(selectCard.zone_index));
        }

        // Units killed by the card's own effect are removed first. The use-card events follow, and
        // a second pass removes anything the event handlers killed.
        yield return StartCoroutine(ExtinctionProc(selectCardObj));
        // The owner-specific event fires first (myTamer maps to oneself, opponentTamer to
        // opponent), and the both event fires after it.
        if (selectCard.owner == en_tamer.myTamer)
        {
            yield return StartCoroutine(GenerateEvent(selectCardObj, SkillElements.en_timing.useCard, SkillElements.en_owner.oneself));
        }

        else if (selectCard.owner == en_tamer.opponentTamer)
        {
            yield return StartCoroutine(GenerateEvent(selectCardObj, SkillElements.en_timing.useCard, SkillElements.en_owner.opponent));
        }

        yield return StartCoroutine(GenerateEvent(selectCardObj, SkillElements.en_timing.useCard, SkillElements.en_owner.both));
        yield return StartCoroutine(ExtinctionProc(selectCardObj));
        // The timer is resumed only after every effect and event has finished.
        turnManagerCompo._isTimerPause = false;
        turnManagerCompo.IsDoneActive();
    }

    public IEnumerator ExtinctionProc(GameObject selectCard)
    {
        // Each pass checks the tamers and both battle zones, removes whatever is queued in
        // preExtinctionList, then checks again. Removals can therefore cascade until a pass finds
        // nothing, or until a tamer has been removed.
        while (isExtinctionProcRunning)
        {
            Card selectCardCompo;
            // The tag decides the component. Storing a Tamer in a Card variable compiles only
            // because Tamer derives from Card.
            if (selectCard.CompareTag(en_tag.card.ToString()))
            {
                selectCardCompo = selectCard.GetComponent<Card>();
            }

            else if (selectCard.CompareTag(en_tag.tamer.ToString()))
            {
                selectCardCompo = selectCard.GetComponent<Tamer>();
            }

            else
            {
                selectCardCompo = null;
            }

            // The tamers are checked only when the sender is a card or a tamer; for any other tag
            // only the battle zones are checked.
            if (selectCardCompo != null)
            {
                BattleUtils.GetInstance.CheckExtinction(tamer_my);
                BattleUtils.GetInstance.CheckExtinction(tamer_op);
            }

            if (selectCardCompo != null)
            {
                // The sender owner's battle zone is checked first, then the other side's. This
                // order sets the order of entries in preExtinctionList.
                if (selectCardCompo.owner == en_tamer.opponentTamer)
                {
                    for (int i = 0; i < BattleBoard._opponentBattleZone.Count; i++)
                    {
                        BattleUtils.GetInstance.CheckExtinction(BattleBoard._opponentBattleZone._zone[i]);
                    }
                    for (int i = 0; i < BattleBoard._myBattleZone.Count; i++)
                    {
                        BattleUtils.GetInstance.CheckExtinction(BattleBoard._myBattleZone._zone[i]);
                    }
                }
                else
                {
                    for (int i = 0; i < BattleBoard._myBattleZone.Count; i++)
                    {
                        BattleUtils.GetInstance.CheckExtinction(BattleBoard._myBattleZone._zone[i]);
                    }
                    for (int i = 0; i < BattleBoard._opponentBattleZone.Count; i++)
                    {
                        BattleUtils.GetInstance.CheckExtinction(BattleBoard._opponentBattleZone._zone[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < BattleBoard._myBattleZone.Count; i++)
                {
                    BattleUtils.GetInstance.CheckExtinction(BattleBoard._myBattleZone._zone[i]);
                }
                for (int i = 0; i < BattleBoard._opponentBattleZone.Count; i++)
                {
                    BattleUtils.GetInstance.CheckExtinction(BattleBoard._opponentBattleZone._zone[i]);
                }
            }

            // preExtinctionList is filled by the CheckExtinction calls above; when it is empty the
            // loop ends.
            if (BattleData.preExtinctionList.Count > 0)
            {
                bool isNeedAniDelay = false;
                for (int i = 0; i < BattleData.preExtinctionList.Count; i++)
                {
                    if (BattleData.preExtinctionList[i].CompareTag(en_tag.card.ToString()))
                    {
                        Card card = BattleData.preExtinctionList[i].GetComponent<Card>();
                        // Once one card with an activeExtinction skill is found, the skill scan is
                        // skipped for the remaining cards.
                        if (isNeedAniDelay == false)
                        {
                            for (int j = 0; j < card.skillList.Count; j++)
                            {
                                if (card.skillList[j]._skill.type == SkillElements.en_type_Skill.activeExtinction)
                                {
                                    isNeedAniDelay = true;
                                }
                            }
                        }
                        // The death animations are started together without waiting, so they
                        // overlap.
                        StartCoroutine(card.ExtinctionAnimation(card.zone_index));
                    }
                }
                
                // The 1.5 s pause happens only when some dying card has an activeExtinction skill.
                if (isNeedAniDelay) { 
                    yield return new WaitForSeconds(1.5f);
                }

                // A copy of the list is iterated, so changes to preExtinctionList while Extinction
                // runs do not disturb this loop.
                List<GameObject> extinctionList = new List<GameObject>(BattleData.preExtinctionList);
                for (int i = 0; i < extinctionList.Count; i++)
                {
                    if (extinctionList[i].CompareTag(en_tag.card.ToString()))
                    {
                        // Cards are removed one at a time, each awaited, in list order.
                        yield return StartCoroutine(extinctionList[i].GetComponent<Card>().Extinction());
                    }
                    else if (extinctionList[i].CompareTag(en_tag.tamer.ToString()))
                    {
                        // A tamer's removal waits 0.8 s, then stops all further processing; any
                        // entries after the tamer in the copy are not removed.
                        yield return new WaitForSeconds(0.8f);
                        yield return StartCoroutine(extinctionList[i].GetComponent<Tamer>().Extinction());
                        isExtinctionProcRunning = false;
                        break;
                    }
                }
            }
            else
            {
                break;
            }
        }
    }

    public IEnumerator UseCardAnimation(Card card)
    {
        // UI에 패널이 없으면, UI레어별 색 표현이 안되게 되는데 그거 처리
        if (card.gameObject.GetComponent<UIPanel>() == null)
        {
            // A card without its own UIPanel is given one, so that the depth and render queue
            // settings below can take effect.
            card.gameObject.AddComponent<UIPanel>();
        }

        // 손패 Weigth 컨트롤
        card.gameObject.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.StartAt;
        // A starting render queue of 3100 and depth 1 put the card in use above the hand and board
        // while it is shown.
        card.gameObject.GetComponent<UIPanel>().startingRenderQueue = 3100;
        card.gameObject.GetComponent<UIPanel>().depth = 1;

        // 연출하는 카드는 커진다.
        card.transform.localScale = Vector3.one;

        // front 카드는 사용할 수 있는 카드로.
        card.transform.FindChild("02_Card_Front/00_Card_Waiting").gameObject.SetActive(false);
        // Both waiting frames on the front are hidden.
        card.transform.FindChild("02_Card_Front/01_Card_wating_Active").gameObject.SetActive(false);

        // 스킬 툴팁을 생성
        if (card.skillList.Count > 0)
        {
            // The skill tooltip appears only for cards that have skills, but the tooltip table is
            // repositioned either way.
            card.Card_Tooltip.SetActive(true);
            card.Card_Tooltip.transform.localPosition = new Vector3(200f, 180f, 0f);
            iTween.ScaleTo(card.Card_Tooltip, iTween.Hash("x", 0.6f, "y", 0.6f, "time", 0.8f));
        }
        card.transform.FindChild("05_skill_tooltip/Table").GetComponent<UITable>().repositionNow = true;

        if (card.owner == en_tamer.myTamer)
        {
            // 자기 자신의 소유권
            iTween.ScaleTo(card.Card_Front, iTween.Hash("x", 0.6f, "y", 0.6f, "time", 0.8f));
            // The player's own card moves to world x 15, y 0.2 and its front scales to 0.6; the
            // method waits 1 s for both tweens.
            iTween.MoveTo(card.gameObject, iTween.Hash("x", 15, "y", 0.2f, "time", 0.8f));
            yield return new WaitForSeconds(1.0f);
        }
        else if (card.owner == en_tamer.opponentTamer)
        {
            // 자기 자신의 소유권
            card.transform.localScale = Vector3.one * 0.37f;
            // The opponent's card is flipped: the back shrinks to zero width in 0.3 s, then the
            // front starts at zero width and grows to 0.6, which reads as a turn-over.
            iTween.ScaleTo(card.Card_Back, iTween.Hash("x", 0, "time", 0.3f, "easetype", "linear"));

            iTween.MoveTo(card.gameObject,
                iTween.Hash("x", 15, "y", 0.2f, "time", 0.8f, "easetype", "linear"));

            yield return new WaitForSeconds(0.3f);
            // The front starts at x scale 0 so that the ScaleTo below grows it out from edge-on.
            card.Card_Front.transform.localScale = new Vector3(0f, 0.37f, 1f);
            card.SetCardViewState(CardElements.en_cardview.card_front);

            card.transform.localScale = Vector3.one;
            iTween.ScaleTo(card.Card_Front, iTween.Hash("x", 0.6f, "y", 0.6f, "time", 0.3f, "easetype", "linear"));
            yield return new WaitForSeconds(0.7f);
        }

        // 카드 사용 사운드
        AudioManager.GetInstance.StartCoroutine(AudioManager.GetInstance.SetAudioClip("battlezone_usingcard"));

        // For either owner the front then pops to 0.85 with an elastic ease.
        iTween.ScaleTo(card.Card_Front, iTween.Hash("x", 0.85f, "y", 0.85f, "time", 0.8f, "easetype", iTween.EaseType.easeOutElastic));

        // One card-use particle object is made on first use and kept in GameData. Later uses
        // reactivate that same object.
        if (GameData.GetInstance.cardUseEffect == null)
        {
            GameData.GetInstance.cardUseEffect =
            Instantiate(Resources.Load("particles/Card_Effects/03_Card_Use") as GameObject) as GameObject;
        }
        else
        {
            GameData.GetInstance.cardUseEffect.SetActive(true);
        }

        // Invoke counts scaled time, so the effect hides after 2.5 s divided by the current time
        // scale.
        Invoke("HideCardUseEffect", 2.5f);
    }

    void HideCardUseEffect()
    {
        GameData.GetInstance.cardUseEffect.SetActive(false);
    }

    #endregion

    #region Cost Management

    private void PayForUseCard(Card card)
    {
        // Only myTamer charges the player's tamer; any other owner value charges the opponent's
        // tamer.
        if (card.owner == en_tamer.myTamer)
        {
            myTamerCompo.UseThisTurnMana(card.currentCost);
        }
        else
        {
            opTamerCompo.UseThisTurnMana(card.currentCost); 
        }
    }
    #endregion

    #region Return Management

    public IEnumerator ReturnCard(BattleBoard.en_zoneIndex selectZone, int selectCardIndex)
    {
        // The object is resolved before it moves, because later code still uses it after MoveCard.
        GameObject selectCard = BattleBoard.FindZone(selectZone)._zone[selectCardIndex].gameObject;
        BattleBoard.en_zoneIndex targetZone = BattleBoard.en_zoneIndex.ZoneMyDeck;

        // 드래그됐던 카드의 카피본을 삭제해준다.
        copyGroupCompo.DisableCopyCard(selectCard);

        #region 실제 효과 처리 (return)
        // What a return does depends on the phase mode. In normal mode a hand card goes back to
        // its deck; in wave2 it goes to the tomb; wave3 and any other mode do nothing.
        switch (TurnManager.GetInstance._phaseMode)
        {
            #region [ normal ]
            case TurnManager.en_phase_mode.normal:
                if (selectZone == BattleBoard.en_zoneIndex.ZoneMyHand)
                {
                    targetZone = BattleBoard.en_zoneIndex.ZoneMyDeck;

                    LabelMessage.GetInstance.AddLabelMessage(DialogMessages.message_return);
                    // The card moves to the deck first, then that deck is shuffled by passing 5 to
                    // Shuffle, and a deck history entry is recorded.
                    BattleBoard.GetInstance.MoveCard(selectZone, selectCardIndex, targetZone);
                    
                    BattleUtils.GetInstance.Shuffle<GameObject>(BattleBoard.FindZone(targetZone)._zone, 5);
                    BattleHistoryControl.GetInstance.CreateHistorySeq(selectCard.transform, null, BattleHistoryControl.en_HistoryType.deck, SkillElements.en_action.none);


                    // At turn count 0, during the opening selection, the card is moved without
                    // animation and stays active. From turn 1 on it plays the animation and is
                    // then hidden.
                    if (TurnManager.GetInstance._turnCount > 0) { // 애니메이션 처리
                        if (selectCard.GetComponent<UIPanel>() == null)
                        {
                            selectCard.AddComponent<UIPanel>();
                        }
                        // The returned card is shown face up on its own panel at depth 1 while it
                        // flies out.
                        selectCard.GetComponent<Card>().SetCardViewState(CardElements.en_cardview.card_front);
                        selectCard.GetComponent<UIPanel>().depth = 1;

                        iTween.ScaleTo(selectCard, iTween.Hash("x", 0, "time", 0.3f, "easetype", iTween.EaseType.linear));
                        // The card rises 0.6 units above the deck position, tilted -20 degrees,
                        // while its width collapses. It then regrows with the flip-back callback
                        // and settles into the deck at hand size.
                        iTween.MoveTo(selectCard, iTween.Hash("position", BattleUtils.GetInstance._myDeckPosition + Vector3.up* 0.6f, "time", 0.6f));
                        iTween.RotateTo(selectCard, Vector3.forward * -20f, 0.6f);
                        yield return new WaitForSeconds(0.3f);

                        iTween.ScaleTo(selectCard, iTween.Hash("x", 1, "y", 1, "time", 0.3f, "onstart", "OnStartFlipBack", "onstarttarget", selectCard, "easetype", iTween.EaseType.linear));
                        yield return new WaitForSeconds(0.6f);
                        AudioManager.GetInstance.StartCoroutine(AudioManager.GetInstance.SetAudioClip("Effect_Battle_CardSpendCancel"));

                        selectCard.GetComponent<UIPanel>().depth = 0;
                        // The hand card size's x is used for both axes.
                        iTween.ScaleTo(selectCard, iTween.Hash("x", BattleManager.GetInstance.uiCardSort.myHandZoneCardSize.x, "y", BattleManager.GetInstance.uiCardSort.myHandZoneCardSize.x, "time", 0.4f));
                        iTween.MoveTo(selectCard, iTween.Hash("position", BattleUtils.GetInstance._myDeckPosition, "time", 0.4f));
                        iTween.RotateTo(selectCard, iTween.Hash("rotation", Vector3.zero, "time", 0.2f));

                        yield return new WaitForSeconds(0.4f);

                        // The temporary UIPanel is destroyed once the animation ends.
                        Destroy(selectCard.GetComponent<UIPanel>());
                    }
                                        
                    if (TurnManager.GetInstance._turnCount > 0) { selectCard.SetActive(false); }	// 애니메이션 처리
                }
                else if (selectZone == BattleBoard.en_zoneIndex.ZoneOpHand)
                {
                    targetZone = BattleBoard.en_zoneIndex.ZoneOpDeck;

                    LabelMessage.GetInstance.AddLabelMessage(DialogMessages.message_return);
					BattleBoard.GetInstance.MoveCard(selectZone, selectCardIndex, targetZone);
                    BattleUtils.GetInstance.Shuffle<GameObject>(BattleBoard.FindZone(targetZone)._zone, 5);
                    BattleHistoryControl.GetInstance.CreateHistorySeq(selectCard.transform, null, BattleHistoryControl.en_HistoryType.deck, SkillElements.en_action.none);
                    if (TurnManager.GetInstance._turnCount > 0)
                    { // 애니메이션 처리
                        Card card = selectCard.GetComponent<Card>();
                        
                        // The opponent's card flips the same way as in UseCardAnimation and is
                        // shown at 2x. It then flips back to its back and moves to local (600,
                        // 278) before being hidden.
                        iTween.ScaleTo(card.Card_Back, iTween.Hash("x", 0, "time", 0.25f, "easetype", "linear"));
                        iTween.MoveTo(selectCard, iTween.Hash("x", 400, "y", 43, "isLocal", true, "time", 0.55f, "easetype", "linear"));
                        yield return new WaitForSeconds(0.3f);

                        card.Card_Front.transform.localScale = new Vector3(0f, 0.37f, 1f);
                        card.SetCardViewState(CardElements.en_cardview.card_front);

                        iTween.ScaleTo(card.Card_Front, iTween.Hash("x", 2, "y", 2, "time", 0.25f, "easetype", "linear"));
                        yield return new WaitForSeconds(0.6f);

                        iTween.ScaleTo(card.Card_Front, iTween.Hash("x", 0, "y", 0.37f, "time", 0.25f, "easetype", "linear"));
                        iTween.MoveTo(selectCard, iTween.Hash("x", 600, "y", 278, "isLocal", true, "time", 0.55f, "easetype", "linear"));
                        yield return new WaitForSeconds(0.3f);

                        card.SetCardViewState(CardElements.en_cardview.card_back);
                        iTween.ScaleTo(card.Card_Back, iTween.Hash("x", 0.37f, "y", 0.37f, "time", 0.25f, "easetype", "linear"));
                        yield return new WaitForSeconds(0.4f);

                        
                        // The remaining tweens on the card and both faces are stopped, so none
                        // keep running on an object that is about to be deactivated.
                        iTween.Stop(card.Card_Back);
                        iTween.Stop(selectCard);
                        iTween.Stop(card.Card_Front);

                    }
                    
                    if (TurnManager.GetInstance._turnCount > 0) { selectCard.SetActive(false); }
                }
                break;
            #endregion

            #region [ wave2 ]
            case TurnManager.en_phase_mode.wave2:
                if (selectZone == BattleBoard.en_zoneIndex.ZoneMyHand) {
                    targetZone = BattleBoard.en_zoneIndex.ZoneMyTomb;
                    // In wave2 a returned card goes to its owner's tomb at index -1. The litter
                    // animation is not awaited, so this coroutine ends while the animation plays.
                    BattleBoard.GetInstance.MoveCard(selectCard, BattleBoard.en_zoneIndex.ZoneMyTomb, -1);
                    if (selectCard.GetComponent<UIPanel>() != null) {
                        // The depth is raised only when the card already has a UIPanel; for the
                        // opponent's card it is not changed.
                        selectCard.GetComponent<UIPanel>().depth = 2;
                    }
                    StartCoroutine(AnimationManager.GetInstance.CardLitterAnimation(selectCard));

                } else if (selectZone == BattleBoard.en_zoneIndex.ZoneOpHand) {
                    targetZone = BattleBoard.en_zoneIndex.ZoneOpTomb;
                    BattleBoard.GetInstance.MoveCard(selectCard, BattleBoard.en_zoneIndex.ZoneOpTomb, -1);
                    StartCoroutine(AnimationManager.GetInstance.CardLitterAnimation(selectCard));
                }

                // A trash history entry is recorded even when selectZone was neither hand, and
                // then the card itself has not moved.
                BattleHistoryControl.GetInstance.CreateHistorySeq(selectCard.transform, null, BattleHistoryControl.en_HistoryType.trash, SkillElements.en_action.none);
                break;
            #endregion

            #region [ wave3 ]
            case TurnManager.en_phase_mode.wave3:
                break;
            #endregion

            default:
                break;
        }
        #endregion

        // The deck counters are refreshed after any return, since the normal mode changes the deck
        // counts.
        if (Convert.ToInt32(_myDeckCardCountLabel2.text) != BattleBoard._myDeckZone.Count)
        {
            StartCoroutine(CountDownAnimation(_myDeckCardCountLabel2, BattleBoard._myDeckZone.Count));
        }
        if (Convert.ToInt32(_opDeckCardCountLabel.text) != BattleBoard._opponentDeckZone.Count)
        {
            StartCoroutine(CountDownAnimation(_opDeckCardCountLabel, BattleBoard._opponentDeckZone.Count));
        }
        turnManagerCompo.isSatisfiesMinimumActive = true;
    }

    public void CheckUseSkill(GameObject card)
    {
    }

    #endregion

    #region Attack Management

    public IEnumerator AttackCard(GameObject selectCard, GameObject targetCard)
    {
        // The turn timer is paused for the whole attack and resumed at the end, after both sides'
        // stats are refreshed.
        turnManagerCompo._isTimerPause = true; // 타이머정지.

        Card selectCard_Component = selectCard.GetComponent<Card>();
        // One active point is spent before the attack animation runs.
        selectCard_Component.currentActivepoint--;

        yield return StartCoroutine(selectCard_Component.PhysicalAttack(targetCard));

        // Stats are refreshed only for targets tagged tamer or card; any other target gets no
        // refresh.
        if (targetCard.CompareTag("tamer"))
        {
            Tamer cardCompo = targetCard.GetComponent<Tamer>();
            selectCard_Component.RefreshStatsUI();
            cardCompo.RefreshStatsUI();
        }
        else if (targetCard.CompareTag("card"))
        {
            Card cardCompo = targetCard.GetComponent<Card>();
            selectCard_Component.RefreshStatsUI();
            cardCompo.RefreshStatsUI();
        }

        turnManagerCompo._isTimerPause = false;
    }
    #endregion

    #region EndGame

    // winner가 외부로부터 입력된다.
    public IEnumerator EndGame(en_tamer winner)
    {
        // Both event tables are replaced with fresh empty arrays. Every existing subscription is
        // dropped, and any later GenerateEvent finds only null cells.
        _checkTimingList = new List<BattleEventDelegate>[Enum.GetNames(typeof(SkillElements.en_timing)).Length, Enum.GetNames(typeof(SkillElements.en_owner)).Length];
        _checkEvolutionList = new List<EvolutionEventDelegate>[Enum.GetNames(typeof(EvolutionTable.en_condition)).Length, Enum.GetNames(typeof(SkillElements.en_owner)).Length];

        BattleManager.GetInstance.turnManagerCompo._isRunTimer = false;
        // Only an opponentTamer winner counts as a loss, and only that case plays the tamer death
        // sound; all and none both count as a win.
        bool isWin = true;

        if (winner == en_tamer.opponentTamer)
        {
            isWin = false;
            AudioManager.GetInstance.StartCoroutine(AudioManager.GetInstance.SetAudioClip("Effect_Battle_DeathTamer"));
        }

        // 싱글모드에서는 누가 지든 튜토 0단계라면 튜토리얼로 시작
        // 인터넷 통신이 끊어졌을 경우에도 테이머가 죽지 않았어도 튜토리얼 중, 배틀 끝나고 나눠서 잘 처리해주자.
        if (GameData.GameMode == GameElements.en_mode.practice)
        {
            // 서버에게 튜토리얼 0단계 끝났다는 패킷 보내기
            if (GameData.GetInstance.user.tutorial == 0)
            {
                // At tutorial step 0 the local step becomes 1, and a "ts" command with st 1 is
                // sent over the lobby connection, not the game one.
                Dictionary<string, object> param_tuto = new Dictionary<string, object>();
                param_tuto.Add("st", 1);
                Dictionary<string, object> req_tuto_msg = new Dictionary<string, object>();
                req_tuto_msg.Add("cmd", "ts");
                req_tuto_msg.Add("param", param_tuto);
                GameData.GetInstance.user.tutorial = 1;
                NetworkManager.GetInstance.compo_Lobby.Send(MiniJSON.Json.Serialize(req_tuto_msg as object).ToString());
            }
            // In practice mode the AI component on the opponent tamer has all its coroutines
            // stopped, so it takes no further actions.
            IArtificialIntelligence aiCompo = (IArtificialIntelligence)BattleManager.GetInstance.tamer_op.GetComponent(typeof(IArtificialIntelligence));
            aiCompo.StopAllCoroutines();
        }

        // Missions are checked against the win flag before the end-game message is sent.
        MissionManager.GetInstance.CheckBattleResultMission(isWin);

        NetworkManager.GetInstance.SendEndGame(winner);

        yield return null;
    }

	#endregion

	#region [ Skill Select ]

	public IEnumerator SelectSkillTarget(string skill_text)
	{
		_isUseCardCancel = false;
		// A selection is now pending. The loop below keeps the battle processing packets until it
		// is settled.
		_isSelectDone = false;

		// The select prompt and the skill text are shown only on the player's own turn.
		if (TurnManager.GetInstance._turnPlayer == en_tamer.myTamer)
		{
			LabelMessage.GetInstance.AddLabelMessage(DialogMessages.message_selectCard);

			LabelMessage.GetInstance.ShowSkillMessage(GameUtiles.GetInstance.EditSpell(skill_text));
		}

		while (_isSelectDone == false)
		{
			// At most one received message is handled per frame. Its handler is looked up by
			// "subcmd", or by "cmd" when there is no subcmd.
			if (NetworkManager.GetInstance.compo_Game.q_Receive.Count > 0)
			{
				string getData = NetworkManager.GetInstance.compo_Game.q_Receive.Dequeue();
				Delegate dg;
				// The handler is called with the raw message and must return an IEnumerator, which
				// is awaited. A message whose command has no handler is dequeued and dropped.
				if (BattleCommandLib.dic_BattleCommand.TryGetValue(
					NetworkManager.GetInstance.compo_Game.GetValueFromJson(getData, "subcmd") ?? NetworkManager.GetInstance.compo_Game.GetValueFromJson(getData, "cmd"), out dg))
					yield return StartCoroutine((IEnumerator)dg.DynamicInvoke(getData));
			}
			yield return null;

			// Checked after each frame: a raised cancelQueue ends the wait as a cancelled
			// selection.
			if (BattleManager.GetInstance.cancelQueue)
			{
				BattleManager.GetInstance._isUseCardCancel = true;
				BattleManager.GetInstance._isSelectDone = true;
			}
		}
	}

	public void ShowSpellLabel()
	{
	}

	public void CheckSkillTarget(GameObject card)
	{
		// Only objects currently highlighted as valid creature targets are sent. Anything else
		// shows the need-target error.
		if (drawHighlight._creatureHighlight.Contains(card))
		{
			BattleBoard.en_zoneIndex selectZone = BattleBoard.en_zoneIndex.ZoneMyDeck;

			int selectCardIndex = 0;

			if (card.CompareTag("card"))
			{
				selectZone = card.GetComponent<Card>().zone_index;
				// For a card, the zone comes from the card itself and the index is its position in
				// that zone's list. A card not in that list gives -1.
				selectCardIndex = BattleBoard.FindZone(selectZone)._zone.IndexOf(card);
			}
			else if (card.CompareTag("tamer"))
			{
				// Tamers are sent as index 0 of their tamer zone. A tamer whose _sequence is
				// neither side keeps the default ZoneMyDeck.
				if (card.GetComponent<Tamer>()._sequence == en_tamer.myTamer)
				{
					selectZone = BattleBoard.en_zoneIndex.ZoneMyTamer;
				}
				else if (card.GetComponent<Tamer>()._sequence == en_tamer.opponentTamer)
				{
					selectZone = BattleBoard.en_zoneIndex.ZoneOpTamer;
				}
				selectCardIndex = 0;
			}
			NetworkManager.GetInstance.SendSelectCard(selectZone, selectCardIndex);
		}
		else
		{
			LabelMessage.GetInstance.AddLabelMessage(DialogMessages.errorMessage_needSelectTarget);
		}
	}

	#endregion

	#region Etc.
	public void SetBlockTouch(bool bolckON)
	{
        // 처리 코루틴 끝난 후 배경 자연스럽게 없애는 연출 필요 없으므로 에니메이션에 문제가 생기면 처리 하도록 한다.
        if (blackScreen != null)
        {
            // The black screen is optional and is toggled only when assigned; the touch block on
            // creatureUtilsCompo is set either way.
            blackScreen.SetActive(bolckON);
        }

		creatureUtilsCompo.isBlockTouch = bolckON;
	}
#endregion

    #region 배틀 스피드 처리

    IEnumerator GameSpeedUp()
    {
        // Runs the battle at 20x and blocks touch while received messages are queued, checking
        // once per frame.
        while (true)
        {
            Time.timeScale = 20f;
            SetBlockTouch(true);
            if (NetworkManager.GetInstance.compo_Game.q_Receive.Count > 0)
            {
                yield return null;
            }
            else
            {
                // The queue is empty, so the speed-up ends. WaitForSeconds uses scaled time, so at
                // 20x this 2 s wait lasts about 0.1 real seconds.
                yield return new WaitForSeconds(2f);
                Time.timeScale = ConfigGame.battleSpeed;

                // The handle is cleared, so the next resume can start a new speed-up.
                gameSpeedRoutine = null;

                SetBlockTouch(false);
                break;
            }
        }
    }

    public void ResumeBattme()
    {
        // This is the button callback of the practice pause dialog. It restores the battle speed
        // and clears the dialog reference, so a later pause can open a new one.
        Time.timeScale = ConfigGame.battleSpeed;
        pause_popup = null;
    }

    #endregion

    #region onDestroy

    void OnDestroy()
    {
        // The time scale goes back to 1 when the battle object goes away, so the next scene is
        // neither frozen nor sped up.
        Time.timeScale = 1.0f;        
    }
    
    public void MoveToLobby()
    {
        StartCoroutine(SceneControlManager.GetInstance.LoadSceneLevel(GameElements.en_scene.Lobby));
    }

    public void ResultErrorRestartGame()
    {
        // The tutorial state is reset before the game restarts.
        TutorialManager.GetInstance.tutoUtilCpmpo.ResetTutorial();
        GameUtiles.GetInstance.RestartGame();
    }

	/// <summary>
	/// 외부로부터 변화 됐을 경우 배틀 멈추도록 한다. (자기 자신이 원하는 창을 생성할 일은 없다)
	/// </summary>
	/// <param name="pauseStatus"></param>
	void OnApplicationPause(bool pauseStatus)
    {
        // Practice mode shows one pause dialog and freezes time; a pause while the dialog is open
        // does nothing more. Multiplayer modes report the client as inactive. Other modes do
        // nothing.
        if (pauseStatus)
        {
            // 싱글과 멀티 모드에 따라 다르게 작동
            // 연습 모드에서만 창을 띄운 후에 matching까지 수행한다.
            // 싱글이면, 게임의 속도를 멈추고 다시 재개 할 수 있는 창을 생성한다.
            if (GameData.GameMode == GameElements.en_mode.practice && pause_popup == null)
            {
                // Multi 모드가 아닌 싱글 모드에서는 배틀을 멈춘다.
                // 배틀 재개 버튼 클릭 시 시간을 다시 되돌린다.
                pause_popup = DialogManager.GetInstance.CreateDialog(
                    LocalizationManager.GetInstance.GetLanguageValue("PauseBattle"),
                    LocalizationManager.GetInstance.GetLanguageValue("ResumeBattle"),
                    false);

                pause_popup.AddButton(
                    LocalizationManager.GetInstance.GetLanguageValue("BtnConfirm"),
                    new EventDelegate(ResumeBattme),
                    ButtonColorType.GRAY);
                // With a time scale of 0 the battle stays frozen even after the app resumes, until
                // the dialog's button calls ResumeBattme.
                Time.timeScale = 0;
            }
            // 멀티 이면, 서버에게 이 기기의 연결 끊어진 상태를 알린다.
            else if (GameData.GameMode == GameElements.en_mode.multiPlay_friend || GameData.GameMode == GameElements.en_mode.multiPlay_normal|| GameData.GameMode == GameElements.en_mode.multiPlay_rank)
            {           
                NetworkManager.GetInstance.SendClientStatus(false);
            }
        }
        else
        {
            // 싱글 모드에서 배틀 시작 시 생성되는 결과창에서 pasue 외부 영향에 대한 case1 = 홈 버튼 / case2 = 다시하기(현재 배틀씬 재시작)
            if (GameData.GameMode == GameElements.en_mode.practice && pause_popup == null)
            {
                // Resuming practice with no dialog open needs nothing. With a dialog open, time
                // stays frozen until its button is pressed.
                return;
            }
            else if (GameData.GameMode == GameElements.en_mode.multiPlay_friend || GameData.GameMode == GameElements.en_mode.multiPlay_normal || GameData.GameMode == GameElements.en_mode.multiPlay_rank)
            {
                // On resume in multiplayer the client reports itself active again, then plays
                // catch-up at 20x on whatever messages arrived during the pause.
                NetworkManager.GetInstance.SendClientStatus(true);
                if (gameSpeedRoutine == null)
                {
                    gameSpeedRoutine = StartCoroutine(GameSpeedUp());
                }
            }
        }
    }

    #endregion

    #region 나누어 놓을 부분.
    /// <summary>
    /// Handlers are coroutines that take the object that raised the event, so GenerateEvent can
    /// await each one in turn.
    /// </summary>
    public delegate IEnumerator BattleEventDelegate(GameObject sender);

    public delegate IEnumerator EvolutionEventDelegate(GameObject sender);

    /// <summary>
    /// Allocates both tables with every cell null; lists are created only when something
    /// subscribes.
    /// </summary>
    public void BattleEventMaker()
    {
        _checkTimingList = new List<BattleEventDelegate>[Enum.GetNames(typeof(SkillElements.en_timing)).Length, Enum.GetNames(typeof(SkillElements.en_owner)).Length];
        _checkEvolutionList = new List<EvolutionEventDelegate>[Enum.GetNames(typeof(EvolutionTable.en_condition)).Length, Enum.GetNames(typeof(SkillElements.en_owner)).Length];
    }

    // 스킬에서 호출하는 이벤트 발생 함수
    public IEnumerator GenerateEvent(GameObject sender, SkillElements.en_timing eventTiming, SkillElements.en_owner eventWho)
    {
        // A timing or owner of none makes the call a no-op, as does a cell that nothing has
        // subscribed to.
        if (eventTiming != SkillElements.en_timing.none && eventWho != SkillElements.en_owner.none)
        {
            if (_checkTimingList[(int)eventTiming, (int)eventWho] != null)
            {
                // The non-null handlers are copied first, so handlers that subscribe or
                // unsubscribe while running do not change this pass.
                List<BattleEventDelegate> tempEvent = new List<BattleEventDelegate>();
                for (int i = 0; i < _checkTimingList[(int)eventTiming, (int)eventWho].Count; i++)
                {
                    if (_checkTimingList[(int)eventTiming, (int)eventWho][i] !=null)
                    {
                        tempEvent.Add(_checkTimingList[(int)eventTiming, (int)eventWho][i]);
                    }
                }

                for (int i = 0; i < tempEvent.Count; i++)
                {
                    // Handlers run in subscription order, each awaited before the next. A handler
                    // added twice runs twice.
                    yield return StartCoroutine(tempEvent[i](sender));
                }

                tempEvent.Clear();
            }
        }
    }

    public IEnumerator GenerateEvolutionEvent(GameObject sender, EvolutionTable.en_condition condition, SkillElements.en_owner eventWho)
    {
        // Works like GenerateEvent, but only the condition is checked against none before the
        // table is indexed.
        if (condition != EvolutionTable.en_condition.none)
        {
            if (_checkEvolutionList[(int)condition, (int)eventWho] != null)
            {
                List<EvolutionEventDelegate> tempEvolutionList = new List<EvolutionEventDelegate>();
                for (int i = 0; i < _checkEvolutionList[(int)condition, (int)eventWho].Count; i++)
                {
                    if (_checkEvolutionList[(int)condition, (int)eventWho][i] != null)
                    {
                        tempEvolutionList.Add(_checkEvolutionList[(int)condition, (int)eventWho][i]);
                    }
                }

                for (int i = 0; i < tempEvolutionList.Count; i++)
                {
                    yield return StartCoroutine(tempEvolutionList[i](sender));
                }

                tempEvolutionList.Clear();
            }
        }
    }

    // 이벤트 발생 시 발생할 메서드 함수의 리턴을 추가
    public void SubscribeEvents_Evolution(EvolutionEventDelegate battleEventDelegate, EvolutionTable.en_condition condition, SkillElements.en_owner eventWho)
    {
        // Creates the list on first use and appends. There is no duplicate check, so the same
        // handler subscribed twice fires twice.
        if (condition != EvolutionTable.en_condition.none && eventWho != SkillElements.en_owner.none)
        {
            if (_checkEvolutionList[(int)condition, (int)eventWho] == null)
            {
                _checkEvolutionList[(int)condition, (int)eventWho] = new List<EvolutionEventDelegate>();
            }
            _checkEvolutionList[(int)condition, (int)eventWho].Add(battleEventDelegate);
        }
    }

    // 이벤트 발생 시 발생할 메서드 함수 제거
    public void UnsubscribeEvents_Evolution(EvolutionEventDelegate battleEventDelegate, EvolutionTable.en_condition condition, SkillElements.en_owner eventWho)
    {
        if (condition != EvolutionTable.en_condition.none)
        {
            if (_checkEvolutionList[(int)condition, (int)eventWho] != null)
            {
                // List.Remove removes only the first matching delegate, so a handler subscribed
                // twice must be unsubscribed twice.
                _checkEvolutionList[(int)condition, (int)eventWho].Remove(battleEventDelegate);
            }
        }
    }

    // 이벤트 발생 시 발생할 메서드 함수의 리턴을 추가
    public void SubscribeEvents(BattleEventDelegate battleEventDelegate, SkillElements.en_timing eventTiming, SkillElements.en_owner eventWho = SkillElements.en_owner.none)
    {
        // eventWho defaults to none, so a call that leaves out the owner is silently ignored.
        if (eventTiming != SkillElements.en_timing.none && eventWho != SkillElements.en_owner.none)
        {
            if (_checkTimingList[(int)eventTiming, (int)eventWho] == null)
            {
                _checkTimingList[(int)eventTiming, (int)eventWho] = new List<BattleEventDelegate>();
            }
            _checkTimingList[(int)eventTiming, (int)eventWho].Add(battleEventDelegate);
        }
    }

    // 이벤트 발생 시 발생할 메서드 함수 제거
    public void UnsubscribeEvents(BattleEventDelegate battleEventDelegate, SkillElements.en_timing eventTiming, SkillElements.en_owner eventWho = SkillElements.en_owner.none)
    {
        if (eventTiming != SkillElements.en_timing.none && eventWho != SkillElements.en_owner.none)
        {
            if (_checkTimingList[(int)eventTiming, (int)eventWho] != null)
            {
                // Removes one matching delegate; an unknown handler or an empty cell leaves the
                // table as it was.
                _checkTimingList[(int)eventTiming, (int)eventWho].Remove(battleEventDelegate);
            }
        }
    }
    #endregion
}
