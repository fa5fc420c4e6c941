/*
 * Maps the short command strings exchanged with the lobby server to coroutine handlers that a
 * concrete subclass supplies. Each command string is kept in a readonly field, and the constructor
 * pairs each one with a delegate bound to the matching abstract CMDF_ method. The pairs go into a
 * static dictionary, so code elsewhere can find a handler from the command text alone without a
 * reference to the instance. A subclass implements every abstract method, and the dictionary then
 * routes to those overrides.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Being abstract, this class is never attached directly; only a derived component that overrides
/// every CMDF_ method can be instantiated, and that instance becomes the target of the registered
/// delegates.
/// </summary>
public abstract class LobbyCommandLib : MonoBehaviour
{
    /// <summary>
    /// Keyed with the default string comparer, so lookups are case-sensitive and must match the
    /// command text exactly, for example "VideoAd" and not "videoad". Values are typed as Delegate,
    /// so a caller must cast each entry to cmdDelegate, or invoke it dynamically, before passing
    /// the payload string.
    /// </summary>
    public static Dictionary<string, Delegate> dic_LobbyCommand;

    /// <summary>
    /// Every handler takes the raw payload text and returns an IEnumerator, which is the form
    /// Unity's StartCoroutine accepts, so a handler can yield across frames while it processes a
    /// response.
    /// </summary>
    public delegate IEnumerator cmdDelegate(string data);
    /// <summary>
    /// These keys are the wire text of each command; changing one changes which incoming or
    /// outgoing command reaches its handler. Field initializers run before the constructor body, so
    /// every key is already set when the constructor reads it.
    /// </summary>
    private readonly string _cmd_CallMethod = "cm";
    private readonly string _cmd_HeartBeat = "pong";
    private readonly string _cmd_Login = "login";
    private readonly string _cmd_RegistrationProfile = "rp";
    private readonly string _cmd_UniqueToken = "rut";
    private readonly string _cmd_Disconnect = "disconnect";
    private readonly string _cmd_JoinColosseum = "jc";
    private readonly string _cmd_ReceiveApplicationDuel = "rad";
    private readonly string _cmd_AccomplishedDuel = "ad";
    private readonly string _cmd_SuccessMakeRoom = "smr";
    private readonly string _cmd_SaveDeck = "sd";
    private readonly string _cmd_BuyDeck = "bd";
    private readonly string _cmd_DecompositionCard = "decc";
    private readonly string _cmd_ManufactureCard = "manc";
    private readonly string _cmd_ConfirmDailyGift = "cdg";
    private readonly string _cmd_TotalRanking = "tr";
    private readonly string _cmd_NewPostCount = "npc";
    private readonly string _cmd_Post = "post";
    private readonly string _cmd_RecievePost = "r_post";
    private readonly string _cmd_ParticipateBattle = "pb";
    private readonly string _cmd_CancelParticipateBattle = "cpb";
    private readonly string _cmd_TogglePush = "tp";
    private readonly string _cmd_CouponCode = "cc";
    private readonly string _cmd_SNSFaceBook = "sns_f";
    private readonly string _cmd_Notification = "noti";
    private readonly string _cmd_TutorialStatus = "ts";
    /// <summary>
    /// Unlike the other keys, this one uses mixed case, which matters because dictionary lookups
    /// are case-sensitive.
    /// </summary>
    private readonly string _cmd_VideoAdStatus = "VideoAd";

    /// <summary>
    /// The friend commands follow; keys starting with req_ and rec_ have separate handlers, so a
    /// request and its matching receive are dispatched independently.
    /// </summary>
    private readonly string _cmd_NewReceiveFriendCount = "nrfc";
    private readonly string _cmd_FindFriend = "find_f";
    private readonly string _cmd_CallMyFriendsList = "cmfl";
    private readonly string _cmd_RecommendFriendList = "rfl";
    private readonly string _cmd_RequestFriend = "req_f";
    private readonly string _cmd_ReceiveCallFriendsList = "rec_cfl";
    private readonly string _cmd_AcceptFriend = "acc_f";
    private readonly string _cmd_RejectedFriend = "rej_f";
    private readonly string _cmd_RejectedFriendAll = "rej_fa";
    private readonly string _cmd_FriendGift = "f_gift";
    private readonly string _cmd_DeleteFriend = "del_f";

    /// <summary>
    /// The friend-match keys come in request/receive pairs; a ready request pairs with "fmb" rather
    /// than a rec_ key.
    /// </summary>
    private readonly string _cmd_RequestFriendMatch = "req_fm";
    private readonly string _cmd_ReceiveFriendMatch = "rec_fm";

    private readonly string _cmd_RequestFriendMatchStatus = "req_fms";
    private readonly string _cmd_ReceiveFriendMatchStatus = "rec_fms";

    private readonly string _cmd_RequestFriendMatchCancel = "req_fmc";
    private readonly string _cmd_ReceiveFriendMatchCancel = "rec_fmc";

    private readonly string _cmd_RequestFriendMatchReady = "req_fmr";
    private readonly string _cmd_ReceiveFriendMatchBattle = "fmb";

    private readonly string _cmd_ReceiveFriendStatus = "rec_fs";

    /// <summary>
    /// Shop and purchase commands, registered together in the constructor just after the colosseum
    /// and duel group.
    /// </summary>
    private readonly string _cmd_ShopList = "shop";
    private readonly string _cmd_BuyItem = "bi";
    private readonly string _cmd_Payload = "pl";
    private readonly string _cmd_BuyCash = "bc";

    private readonly string _cmd_DailyMissionList = "dml";
    private readonly string _cmd_DailyMissionAbort = "dma";
    private readonly string _cmd_DailyMissionRefresh = "dmr";

    private readonly string _cmd_GameResult = "gr";
    private readonly string _cmd_AdventureInfo = "ai";

    private readonly string _cmd_Wallet = "wallet";


    /// <summary>
    /// Each construction builds a fresh dictionary and replaces the static reference. The delegates
    /// from the most recently constructed instance are therefore the ones every lookup reaches, and
    /// handlers on earlier instances stop being reachable through this map.
    /// </summary>
    public LobbyCommandLib()
    {
        // Creating the dictionary before the Add calls gives a clean table on each construction;
        // otherwise a second instance would hit existing keys.
        dic_LobbyCommand = new Dictionary<string, Delegate>();

        // Dictionary.Add throws ArgumentException on a key already present. Every command string
        // here must therefore stay distinct, and a new command that reuses an existing key would
        // make construction fail.
        dic_LobbyCommand.Add(_cmd_CallMethod, new cmdDelegate(CMDF_CallMethod));
        // The "pong" key is dispatched to the heartbeat handler, so the reply text and the handler
        // name differ.
        dic_LobbyCommand.Add(_cmd_HeartBeat, new cmdDelegate(CMDF_HeartBeat));
        dic_LobbyCommand.Add(_cmd_Login, new cmdDelegate(CMDF_Login));
        dic_LobbyCommand.Add(_cmd_RegistrationProfile, new cmdDelegate(CMDF_RegistrationProfile));
        dic_LobbyCommand.Add(_cmd_UniqueToken, new cmdDelegate(CMDF_UniqueToken));
        dic_LobbyCommand.Add(_cmd_Disconnect, new cmdDelegate(CMDF_Disconnect));

        dic_LobbyCommand.Add(_cmd_JoinColosseum, new cmdDelegate(CMDF_JoinColosseum));
        dic_LobbyCommand.Add(_cmd_SuccessMakeRoom, new cmdDelegate(CMDF_SuccessMakeRoom));
        dic_LobbyCommand.Add(_cmd_AccomplishedDuel, new cmdDelegate(CMDF_AccomplishedDuel));
        dic_LobbyCommand.Add(_cmd_ReceiveApplicationDuel, new cmdDelegate(CMDF_ReceiveApplicationDuel));

        dic_LobbyCommand.Add(_cmd_ShopList, new cmdDelegate(CMDF_ShopList));
        dic_LobbyCommand.Add(_cmd_BuyItem, new cmdDelegate(CMDF_BuyItem));
        dic_LobbyCommand.Add(_cmd_Payload, new cmdDelegate(CMDF_Payload));
        dic_LobbyCommand.Add(_cmd_BuyCash, new cmdDelegate(CMDF_BuyCash));

        dic_LobbyCommand.Add(_cmd_SaveDeck, new cmdDelegate(CMDF_SaveDeck));
        dic_LobbyCommand.Add(_cmd_BuyDeck, new cmdDelegate(CMDF_BuyDeck));

        // The "decc" key, held in the DecompositionCard field, is routed to CMDF_DisassembleCard;
        // the field name and the handler name differ but refer to the same entry.
        dic_LobbyCommand.Add(_cmd_DecompositionCard, new cmdDelegate(CMDF_DisassembleCard));
        dic_LobbyCommand.Add(_cmd_ManufactureCard, new cmdDelegate(CMDF_ManufactureCard));

        dic_LobbyCommand.Add(_cmd_ConfirmDailyGift, new cmdDelegate(CMDF_ConfirmDailyGift));
        dic_LobbyCommand.Add(_cmd_TotalRanking, new cmdDelegate(CMDF_TotalRanking));

        dic_LobbyCommand.Add(_cmd_NewPostCount, new cmdDelegate(CMDF_NewPostCount));
        dic_LobbyCommand.Add(_cmd_Post, new cmdDelegate(CMDF_Post));
        dic_LobbyCommand.Add(_cmd_RecievePost, new cmdDelegate(CMDF_RecievePost));

        dic_LobbyCommand.Add(_cmd_TogglePush, new cmdDelegate(CMDF_TogglePush));
        dic_LobbyCommand.Add(_cmd_CouponCode, new cmdDelegate(CMDF_CouponCode));
        dic_LobbyCommand.Add(_cmd_SNSFaceBook, new cmdDelegate(CMDF_SNSFaceBook));

        dic_LobbyCommand.Add(_cmd_Notification, new cmdDelegate(CMDF_Notification));
        dic_LobbyCommand.Add(_cmd_TutorialStatus, new cmdDelegate(CMDF_TutorialStatus));
        dic_LobbyCommand.Add(_cmd_VideoAdStatus, new cmdDelegate(CMDF_VideoAdStatus));

        dic_LobbyCommand.Add(_cmd_ParticipateBattle, new cmdDelegate(CMDF_ParticipateBattle));
        dic_LobbyCommand.Add(_cmd_CancelParticipateBattle, new cmdDelegate(CMDF_CancelParticipateBattle));

        dic_LobbyCommand.Add(_cmd_DailyMissionList, new cmdDelegate(CMDF_DailyMissionList));
        dic_LobbyCommand.Add(_cmd_DailyMissionAbort, new cmdDelegate(CMDF_DailyMissionAbort));
        dic_LobbyCommand.Add(_cmd_DailyMissionRefresh, new cmdDelegate(CMDF_DailyMissionRefresh));

        dic_LobbyCommand.Add(_cmd_GameResult, new cmdDelegate(CMDF_GameResult));
        dic_LobbyCommand.Add(_cmd_AdventureInfo, new cmdDelegate(CMDF_AdventureInfo));

        dic_LobbyCommand.Add(_cmd_NewReceiveFriendCount, new cmdDelegate(CMDF_NewReceiveFriendCount));
        dic_LobbyCommand.Add(_cmd_FindFriend, new cmdDelegate(CMDF_FindFriend));
        dic_LobbyCommand.Add(_cmd_CallMyFriendsList, new cmdDelegate(CMDF_CallMyFriendsList));
        dic_LobbyCommand.Add(_cmd_RecommendFriendList, new cmdDelegate(CMDF_RecommendFriendList));
        dic_LobbyCommand.Add(_cmd_RequestFriend, new cmdDelegate(CMDF_RequestFriend));
        dic_LobbyCommand.Add(_cmd_ReceiveCallFriendsList, new cmdDelegate(CMDF_ReceiveCallFriendsList));
        dic_LobbyCommand.Add(_cmd_AcceptFriend, new cmdDelegate(CMDF_AcceptFriend));
        dic_LobbyCommand.Add(_cmd_RejectedFriend, new cmdDelegate(CMDF_RejectedFriend));
        dic_LobbyCommand.Add(_cmd_RejectedFriendAll, new cmdDelegate(CMDF_RejectedFriendAll));
        dic_LobbyCommand.Add(_cmd_FriendGift, new cmdDelegate(CMDF_FriendGift));
        dic_LobbyCommand.Add(_cmd_DeleteFriend, new cmdDelegate(CMDF_DeleteFriend));
        dic_LobbyCommand.Add(_cmd_RequestFriendMatch, new cmdDelegate(CMDF_RequestFriendMatch));
        dic_LobbyCommand.Add(_cmd_ReceiveFriendMatch, new cmdDelegate(CMDF_ReceiveFriendMatch));
        dic_LobbyCommand.Add(_cmd_RequestFriendMatchStatus, new cmdDelegate(CMDF_RequestFriendMatchStatus));
        dic_LobbyCommand.Add(_cmd_ReceiveFriendMatchStatus, new cmdDelegate(CMDF_ReceiveFriendMatchStatus));
        dic_LobbyCommand.Add(_cmd_RequestFriendMatchCancel, new cmdDelegate(CMDF_RequestFriendMatchCancel));
        dic_LobbyCommand.Add(_cmd_ReceiveFriendMatchCancel, new cmdDelegate(CMDF_ReceiveFriendMatchCancel));
        dic_LobbyCommand.Add(_cmd_RequestFriendMatchReady, new cmdDelegate(CMDF_RequestFriendMatchReady));
        dic_LobbyCommand.Add(_cmd_ReceiveFriendMatchBattle, new cmdDelegate(CMDF_ReceiveFriendMatchBattle));
        dic_LobbyCommand.Add(_cmd_ReceiveFriendStatus, new cmdDelegate(CMDF_ReceiveFriendStatus));

        // The wallet entry is registered last and on its own; its handler's parameter is named
        // wallet but receives the same raw payload string as every other handler.
        dic_LobbyCommand.Add(_cmd_Wallet, new cmdDelegate(CMDF_Wallet));
    }

    /// <summary>
    /// Each abstract handler below receives the payload that arrived with its command. Because it
    /// returns an IEnumerator, its body runs step by step only as the returned enumerator is
    /// advanced, not at the moment the delegate is invoked.
    /// </summary>
    protected abstract IEnumerator CMDF_CallMethod(string data);
    protected abstract IEnumerator CMDF_HeartBeat(string data);
    protected abstract IEnumerator CMDF_Login(string data);
    protected abstract IEnumerator CMDF_RegistrationProfile(string data);
    protected abstract IEnumerator CMDF_UniqueToken(string data);
    protected abstract IEnumerator CMDF_Disconnect(string data);
    protected abstract IEnumerator CMDF_JoinColosseum(string data);
    protected abstract IEnumerator CMDF_ReceiveApplicationDuel(string data);
    protected abstract IEnumerator CMDF_AccomplishedDuel(string data);
    protected abstract IEnumerator CMDF_SuccessMakeRoom(string data);
    protected abstract IEnumerator CMDF_SaveDeck(string data);
    protected abstract IEnumerator CMDF_BuyDeck(string data);
    /// <summary>
    /// This is the target of the "decc" registration above, even though its name does not follow
    /// the DecompositionCard field that supplies the key.
    /// </summary>
    protected abstract IEnumerator CMDF_DisassembleCard(string data);
    protected abstract IEnumerator CMDF_ManufactureCard(string data);
    protected abstract IEnumerator CMDF_ConfirmDailyGift(string data);
    protected abstract IEnumerator CMDF_TotalRanking(string data);
    protected abstract IEnumerator CMDF_NewPostCount(string data);
    protected abstract IEnumerator CMDF_Post(string data);
    protected abstract IEnumerator CMDF_RecievePost(string data);
    protected abstract IEnumerator CMDF_ParticipateBattle(string data);
    protected abstract IEnumerator CMDF_CancelParticipateBattle(string data);
    protected abstract IEnumerator CMDF_TogglePush(string data);
    protected abstract IEnumerator CMDF_CouponCode(string data);

    protected abstract IEnumerator CMDF_SNSFaceBook(string data);

    protected abstract IEnumerator CMDF_Notification(string data);
    protected abstract IEnumerator CMDF_TutorialStatus(string data);
    protected abstract IEnumerator CMDF_VideoAdStatus(string data);


    protected abstract IEnumerator CMDF_NewReceiveFriendCount(string data);
    protected abstract IEnumerator CMDF_FindFriend(string data);
    protected abstract IEnumerator CMDF_CallMyFriendsList(string data);
    protected abstract IEnumerator CMDF_RecommendFriendList(string data);
    protected abstract IEnumerator CMDF_RequestFriend(string data);
    protected abstract IEnumerator CMDF_ReceiveCallFriendsList(string data);
    protected abstract IEnumerator CMDF_AcceptFriend(string data);
    protected abstract IEnumerator CMDF_RejectedFriend(string data);
    protected abstract IEnumerator CMDF_RejectedFriendAll(string data);
    protected abstract IEnumerator CMDF_FriendGift(string data);
    protected abstract IEnumerator CMDF_DeleteFriend(string data);

    protected abstract IEnumerator CMDF_RequestFriendMatch(string data);
    protected abstract IEnumerator CMDF_ReceiveFriendMatch(string data);
    protected abstract IEnumerator CMDF_RequestFriendMatchStatus(string data);
    protected abstract IEnumerator CMDF_ReceiveFriendMatchStatus(string data);
    protected abstract IEnumerator CMDF_RequestFriendMatchCancel(string data);
    protected abstract IEnumerator CMDF_ReceiveFriendMatchCancel(string data);
    protected abstract IEnumerator CMDF_RequestFriendMatchReady(string data);
    protected abstract IEnumerator CMDF_ReceiveFriendMatchBattle(string data);

    protected abstract IEnumerator CMDF_ReceiveFriendStatus(string data);

    protected abstract IEnumerator CMDF_ShopList(string data);
    protected abstract IEnumerator CMDF_BuyItem(string data);
    protected abstract IEnumerator CMDF_Payload(string data);
    protected abstract IEnumerator CMDF_BuyCash(string data);

    protected abstract IEnumerator CMDF_DailyMissionList(string data);
    protected abstract IEnumerator CMDF_DailyMissionAbort(string data);
    protected abstract IEnumerator CMDF_DailyMissionRefresh(string data);

    protected abstract IEnumerator CMDF_GameResult(string data);
    protected abstract IEnumerator CMDF_AdventureInfo(string data);

    /// <summary>
    /// Same signature as the other handlers, so it fits cmdDelegate; only the parameter name
    /// differs.
    /// </summary>
    protected abstract IEnumerator CMDF_Wallet(string wallet);
}
