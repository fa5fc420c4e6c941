/*
 * Runs the persistent chat panel: it survives scene loads, joins the chat service with the
 * player's number, nickname and language, and posts a localized notice as the first line. A
 * coroutine polls ChattingManager's receive queue and turns each entry into a line through
 * DisplayMessage, which colors it with NGUI markup and hands it to ChattingTable; outgoing text
 * goes through InputMessage. The panel slides between two x positions in a two-stage tween, and a
 * popup moves the player to another numbered channel, clearing the table.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using System.Collections.Generic;
using MiniJSON;

public class ChattingControl : MonoBehaviour
{

    /// <summary>
    /// Shows the most recent system, notice or global message outside the table.
    /// </summary>
    public UILabel cattLabelUI;
    public UIInput _Input;
    public UIInput _Input_Channel;
    public UILabel _ChannelLabel;

    public GameObject noti_newChat;

    public UISprite leftBG;
    public GameObject chatTable;
    public GameObject channelPopup;

    public GameObject channelPopupPanel;

    public Queue<string> ReviceMsg;

    /// <summary>
    /// True while the panel counts as shown; flipped only when the second stage of the slide
    /// starts, in AppearAni.
    /// </summary>
    public bool bAppear;
    UITweener.Method method;
    StringBuilder noticeMessage;

    float appearPosit;
    float disappearPosit;

    bool isApplicationQuitting = false;

    void Awake()
    {
        // Keeps this panel and its chat setup alive across scene changes.
        DontDestroyOnLoad(gameObject);

        noti_newChat.SetActive(false);
        channelPopup.SetActive(false);

        string message1;
        string message2;
        string message3;

        // A missing key leaves the message null, and StringBuilder appends nothing for a null
        // string.
        LocalizationManager._UILocalizationDictionary.TryGetValue("Test9", out message1);
        LocalizationManager._UILocalizationDictionary.TryGetValue("Test10", out message2);
        LocalizationManager._UILocalizationDictionary.TryGetValue("Test11", out message3);


        // The notice wraps the first text in angle brackets and ends color spans with NGUI's [-];
        // underscores in the localized texts become line breaks and vertical bars become commas.
        noticeMessage = new StringBuilder();
        noticeMessage.Append("<");
        noticeMessage.Append(message1);
        noticeMessage.Append(">[-]\n");
        noticeMessage.Append(string.Empty);
        noticeMessage.Append(message2);
        noticeMessage.Append(message3);
        noticeMessage.Append("[-]");
        noticeMessage.Replace("_", "\n");
        noticeMessage.Replace("|", ",");


        Dictionary<string, string> dicForChannel = new Dictionary<string, string>();
        dicForChannel.Add("userno", GameData.GetInstance.user.usn.ToString());
        dicForChannel.Add("nickname", GameData.GetInstance.user.nickname);
        dicForChannel.Add("lang", GameData.GetInstance._language);
        // Joins chat once, when this object wakes, sending the keys userno, nickname and lang.
        ChattingManager.GetInstance.joinChat(dicForChannel);

        bAppear = true;

        _Input.label.maxLineCount = 1;
        _Input.value = string.Empty;
        // Closed and open x positions of the panel; the slide first overshoots each by 15 units.
        disappearPosit = -185f;
        appearPosit = 197f;

        channelPopupPanel.transform.localScale = Vector3.one * GameUtiles.GetInstance.GetScreenRate();
    }


    public void InputMessage()
    {
        // While the socket is closed a press only starts a reconnect; the typed text stays in the
        // field and is not sent.
        if (ChattingManager.socketIO.ReadyState.Equals(WebSocketSharp.WebSocketState.Closed))
        {
            ChattingManager.socketIO.Connect();
            return;
        }

        // Empty input is ignored; anything else goes out as a global message and the field is
        // cleared.
        if (_Input.value != string.Empty)
        {
            ChattingManager.GetInstance.SendPacket(ChattingManager.chatType.global, _Input.value);
            _Input.value = string.Empty;
        }
    }

    void Start()
    {
        StartCoroutine(MsgUpdate());
        // The notice uses usn -1, so ChattingLabelItem treats it as having no sender and opens no
        // menu for it.
        StartCoroutine(chatTable.GetComponent<ChattingTable>().CreatChattingLabel(-1, string.Empty, noticeMessage.ToString()));
    }



    /// <summary>
    /// Handles at most one queued packet per tick. The delay chosen before dequeuing applies to the
    /// next tick: 0.1 s when more than two are queued, otherwise 1 s. Example: with five queued,
    /// the first shows after the initial 1 s wait, the next three 0.1 s apart, and the last two 1 s
    /// apart.
    /// </summary>
    public IEnumerator MsgUpdate()
    {
        float waitTime = 1f;
        while (true)
        {
            yield return new WaitForSeconds(waitTime);
            if (ChattingManager.GetInstance.getRecviedData().Count > 0)
            {
                if (ChattingManager.GetInstance.getRecviedData().Count > 2)
                {
                    waitTime = 0.1f;
                }
                else
                {
                    waitTime = 1f;
                }

                var json = ChattingManager.GetInstance.getRecviedData().Dequeue();

                string name = json.name;
                string nickName = string.Empty;
                string args = json.args[0].ToString();

                int userNum = -1;

                // The first argument of each packet is itself a JSON object string, decoded with
                // MiniJSON into a key-value map.
                Dictionary<string, object> dict = MiniJSON.Json.Deserialize(args) as Dictionary<string, object>;

                ChattingManager.chatType typeF = ChattingManager.chatType.global;
                string msg = string.Empty;

                // "msg" packets need type, msg and nickname keys; userno is optional and userNum
                // stays -1 without it.
                if (name.CompareTo("msg") == 0)
                {
                    string type = dict["type"].ToString();
                    typeF = ChattingManager.GetInstance.ChattingType(type);
                    msg = dict["msg"].ToString();

                    nickName = dict["nickname"].ToString();

                    if (dict.ContainsKey("userno"))
                    {
                        userNum = int.Parse(dict["userno"].ToString());
                    }
                    DisplayMessage(typeF, nickName, msg, userNum);
                }
                else if (name.CompareTo("err") == 0)
                {
                    // "err" packets are shown as system lines. DISCONNECT, CHANNEL_MAX, NO_USER
                    // and BLOCK each get a fixed Korean text, BLOCK including the seconds from its
                    // time key; any other type leaves the text empty.
                    string type = dict["type"].ToString();
                    typeF = ChattingManager.GetInstance.ChattingType(type);
                    ChattingManager.chatType cType = ChattingManager.chatType.system;
                    if (type.CompareTo("DISCONNECT") == 0)
                    {
                        msg = "채팅 접속 에러 입니다.";
                    }

                    if (type.CompareTo("CHANNEL_MAX") == 0)
                    {
                        msg = "해당 채널은 인원이 많아 접속 불가 합니다.";
                    }

                    if (type.CompareTo("NO_USER") == 0)
                    {
                        msg = "해당 유저는 접속중이지 않습니다.";
                    }

                    if (type.CompareTo("BLOCK") == 0)
                    {
                        string time = dict["time"].ToString();
                        msg = string.Format("도배로 인해 {0} 초간 채팅이 금지 됩니다.", time);
                    }

                    DisplayMessage(cType, nickName, msg, -1);
                }

            }
        }
    }
    /// <summary>
    /// Builds the line for one message by type and adds it to the chat table when the text is
    /// non-empty. Only global, whisper and friendBattle pass the sender's usn on; other lines get
    /// -1 and no per-line menu.
    /// </summary>
    public void DisplayMessage(ChattingManager.chatType type, string nickName, string message, int _usn)
    {
        StringBuilder msgToChat = new StringBuilder();
        int usn = -1;
        switch (type)
        {
            case ChattingManager.chatType.system:

                // In the battle scene, whose loaded name is the enum's numeric value followed by
                // its name, system and notice texts also appear as red on-screen messages.
                if (Application.loadedLevelName.Equals((int)GameElements.en_scene.Battle + GameElements.en_scene.Battle.ToString()))
                {
                    LabelMessage.GetInstance.AddLabelMessage("[FF3333]" + message);
                }


                // Tags such as [7FFF00] and [-] are NGUI color markup that start and end a colored
                // span.
                msgToChat.Append("[7FFF00][");
                msgToChat.Append(LocalizationManager.GetInstance.GetLanguageValue("Chat_System"));
                msgToChat.Append("] ");
                msgToChat.Append(message);
                msgToChat.Append("[-]");

                cattLabelUI.text = msgToChat.ToString();
                cattLabelUI.gameObject.SetActive(true);
                break;
            // Item lines go to the table only; the last-message label is left as it is.
            case ChattingManager.chatType.item:
                msgToChat.Append("[33FF00]");
                msgToChat.Append(message);
                msgToChat.Append("[-]");
                break;
            case ChattingManager.chatType.notice:

                if (Application.loadedLevelName.Equals((int)GameElements.en_scene.Battle + GameElements.en_scene.Battle.ToString()))
                {
                    LabelMessage.GetInstance.AddLabelMessage("[FF3333]" + message);
                }

                msgToChat.Append("[FFFFA0][");
                msgToChat.Append(LocalizationManager.GetInstance.GetLanguageValue("Notice"));
                msgToChat.Append("] ");
                msgToChat.Append(message);
                msgToChat.Append("[-]");


                cattLabelUI.text = msgToChat.ToString();
                cattLabelUI.gameObject.SetActive(true);

                break;
            case ChattingManager.chatType.global:
                // A line whose usn equals the local player's gets a different nickname color from
                // everyone else's.
                if (_usn == GameData.GetInstance.user.usn)
                {
                    msgToChat.Append("[FFB90F][");        //내꺼
                }
                else
                {
                    msgToChat.Append("[D2B48C][");        //남의꺼
                }
                msgToChat.Append(nickName);
                msgToChat.Append("][-] ");
                msgToChat.Append(message);
                usn = _usn;

                cattLabelUI.text = msgToChat.ToString();
                cattLabelUI.gameObject.SetActive(true);
                break;
            // Whisper lines are added to the table but do not update the last-message label.
            case ChattingManager.chatType.whisper:
                msgToChat.Append("[00CCCC][->");
                msgToChat.Append(nickName);
                msgToChat.Append("][-] ");
                msgToChat.Append(message);
                usn = _usn;
                break;
            // friendBattle builds no text, so nothing is added to the table for it.
            case ChattingManager.chatType.friendBattle:
                usn = _usn;
                break;

        }

        if (!string.IsNullOrEmpty(msgToChat.ToString()))
        {
            StartCoroutine(chatTable.GetComponent<ChattingTable>().CreatChattingLabel(usn, nickName, msgToChat.ToString()));

            // When the panel is hidden, a new line lights the new-chat marker, which
            // OnButtonDown_Appear clears on opening.
            if (!bAppear)
            {
                noti_newChat.SetActive(true);
            }

        }
    }

    IEnumerator DeActivateCattLabel()
    {
        yield return new WaitForSeconds(5f);
        cattLabelUI.gameObject.SetActive(false);
    }



    public void OnButtonDown_ShowChannelPanel()
    {
        StartCoroutine(AudioManager.GetInstance.SetAudioClip("Button"));

        channelPopup.SetActive(true);
    }

    public void OnButtonDown_ExchangeChannelCancel()
    {
        StartCoroutine(AudioManager.GetInstance.SetAudioClip("Button"));

        channelPopup.SetActive(false);
    }
    /// <summary>
    /// Takes the channel number as text. On a valid integer the table is cleared before the switch,
    /// so old lines do not mix with the new channel's.
    /// </summary>
    public void OnButtonDown_ExchangeChannel(string value)
    {
        StartCoroutine(AudioManager.GetInstance.SetAudioClip("Button"));

        int channelNum = 0;

        if (int.TryParse(value, out channelNum))
        {
            chatTable.GetComponent<ChattingTable>().RemoveChattingList();

            _ChannelLabel.text = LocalizationManager.GetInstance.GetLanguageValue("ChatChannel") + channelNum;
            ChattingManager.GetInstance.ChangeChannel(channelNum);
            channelPopup.SetActive(false);
        }
        else
        {
            // On bad input the field jumps to 1.2 scale and settles to 1 over a second along a
            // curve that dips and overshoots (1, 0.3, 1.2, 0.6, 1 at quarter steps), and a Korean
            // prompt replaces the text.
            AnimationCurve curve = new AnimationCurve(new Keyframe(0f, 1f, 0f, 1f), new Keyframe(0.25f, 0.3f, 0f, 1f), new Keyframe(0.5f, 1.2f, 0f, 1f), new Keyframe(0.75f, 0.6f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));


            _Input_Channel.gameObject.transform.localScale = Vector3.one * 1.2f;
            TweenScale tScale = TweenScale.Begin(_Input_Channel.gameObject, 1f, Vector3.one);
            tScale.method = UITweener.Method.Linear;
            tScale.animationCurve = curve;
            tScale.eventReceiver = gameObject;
            _Input_Channel.text = "숫자만 입력 가능합니다.";
        }

    }



    /// <summary>
    /// Toggles the panel and is ignored while the tutorial step is below 5. The first 0.1 s tween
    /// moves 15 units past the target end (to -200 when hidden, 212 when shown), and its finish
    /// callback AppearAni runs the real slide; bAppear is not changed yet, so a press during this
    /// stage sees the old state.
    /// </summary>
    public void OnButtonDown_Appear()
    {

        if (GameData.GetInstance.user.tutorial < 5)
        {
            return;
        }

        StartCoroutine(AudioManager.GetInstance.SetAudioClip("Button"));

        if (!bAppear) //사라져있는 상태
        {
            cattLabelUI.gameObject.SetActive(true);
            noti_newChat.SetActive(false);
            TweenPosition tPosition = TweenPosition.Begin(gameObject, 0.1f, new Vector3(disappearPosit - 15f, 0, 0));
            tPosition.method = method;
            tPosition.eventReceiver = gameObject;
            // The callback is looked up by this method name, so renaming AppearAni breaks the
            // second stage.
            tPosition.callWhenFinished = "AppearAni";
            tPosition.delay = 0.01f;

            SceneControlManager.GetInstance.lobbyStatus = SceneControlManager.en_Lobby_status.openChatting;

        }
        else if (bAppear)
        {
            cattLabelUI.gameObject.SetActive(false);
            TweenPosition tPosition = TweenPosition.Begin(gameObject, 0.1f, new Vector3(appearPosit + 15f, 0, 0));
            tPosition.method = method;
            tPosition.eventReceiver = gameObject;
            tPosition.callWhenFinished = "AppearAni";
            tPosition.delay = 0.01f;

            // On closing, the lobby status becomes battleSet_main only when a battle setting scene
            // exists and its lobby flag is off; otherwise it becomes main.
            if (BattleSetSceneAniMnager.GetInstance.BattleSettingScene != null)
            {
                if (!BattleSetSceneAniMnager.GetInstance.bLobbyScene)
                {
                    SceneControlManager.GetInstance.lobbyStatus = SceneControlManager.en_Lobby_status.battleSet_main;
                }
                else
                {
                    SceneControlManager.GetInstance.lobbyStatus = SceneControlManager.en_Lobby_status.main;
                }
            }
            else
            {
                SceneControlManager.GetInstance.lobbyStatus = SceneControlManager.en_Lobby_status.main;
            }
        }
    }

    /// <summary>
    /// Second stage of the slide: moves to 197 when opening or -185 when closing, flips bAppear,
    /// and on closing also shuts the channel popup.
    /// </summary>
    void AppearAni()
    {
        if (!bAppear) //사라져있는 상태
        {
            TweenPosition tPosition = TweenPosition.Begin(gameObject, 0.1f, new Vector3(appearPosit, 0, 0));
            tPosition.method = method;
            tPosition.eventReceiver = gameObject;
            tPosition.delay = 0.01f;
            bAppear = true;
        }
        else if (bAppear)
        {
            TweenPosition tPosition = TweenPosition.Begin(gameObject, 0.1f, new Vector3(disappearPosit, 0, 0));
            tPosition.method = method;
            tPosition.eventReceiver = gameObject;
            tPosition.delay = 0.01f;
            bAppear = false;

            OnButtonDown_ExchangeChannelCancel();
        }
    }

    void OnDisable()
    {
        if (isApplicationQuitting)
        {
            return;
        }
    }

    public void OnApplicationQuit()
    {
        // Set so OnDisable can tell an application quit apart from an ordinary disable.
        isApplicationQuitting = true;
    }
}
