/*
 * Maps the short text command codes in server messages onto coroutine handlers, so an incoming
 * message can be dispatched by looking up its code. The constructor fills the static CommandDic
 * with one cmdDelegate per code. Each delegate is bound to an abstract CMDF_ method of the
 * instance being built, and a concrete subclass supplies the bodies. Every handler takes the
 * message payload as a single string and returns an IEnumerator, the form Unity runs as a
 * coroutine. The table is static and rebuilt by every constructor call, so lookups reach the
 * handlers of whichever instance was constructed most recently.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
//All of the commands to communicate with the server should be set up in this script.

public abstract class ClientCommandLib : MonoBehaviour
{
    /// <summary>
    /// Values are stored as System.Delegate, so a caller must cast to cmdDelegate, or use
    /// DynamicInvoke, before passing the payload string. Keys use the default string comparer,
    /// which is ordinal and case-sensitive. The field stays null until the first subclass instance
    /// runs the constructor.
    /// </summary>
    public static Dictionary<string, System.Delegate> CommandDic;

    /// <summary>
    /// Each code string below becomes a dictionary key in the constructor. Keys must be unique
    /// across the whole class, because Dictionary.Add throws ArgumentException on a repeated key
    /// and construction would stop partway. Editing a string changes which incoming code reaches
    /// its handler.
    /// </summary>
    private readonly string _cmd_CallMethod = "cm";
    /// <summary>
    /// The key text need not match the field or handler name: "pong" is routed to CMDF_HeartBeat.
    /// When tracing traffic, match on the string value rather than the name.
    /// </summary>
    private readonly string _cmd_HeartBeat = "pong";
    private readonly string _cmd_Login = "login";
    private readonly string _cmd_RegistrationProfile = "rp";
    private readonly string _cmd_UniqueToken = "rut";
    private readonly string _cmd_Disconnect = "disconnect";

    //ColosseumManager 에속하는 Command
    private readonly string _cmd_JoinColosseum = "jc";
    /// <summary>
    /// Colosseum codes are two or three letters, so a new code must be checked against every
    /// existing key in the file, not just this group.
    /// </summary>
    private readonly string _cmd_ReceiveApplicationDuel = "rad";
    private readonly string _cmd_AccomplishedDuel = "ad";
    private readonly string _cmd_SuccessMakeRoom = "smr";
    /// <summary>
    /// Declared with the colosseum codes but registered in the battle group of the constructor; the
    /// position has no effect on dispatch.
    /// </summary>
    private readonly string _cmd_ExitRoom = "er";

    //ColosseumBattleManger 과 관계된 Command
    private readonly string _cmd_DragonFighting = "df";
    private readonly string _cmd_UseCard = "uc";
    private readonly string _cmd_UseTamerSkill = "uts";
    private readonly string _cmd_MoveCard = "mc";
    private readonly string _cmd_StartCardReturnDeck = "scrd";
    private readonly string _cmd_ReturnDeckCard = "rdc";
    private readonly string _cmd_SelectTargetCard = "stc";
    private readonly string _cmd_AttackCard = "ac";
    private readonly string _cmd_GameResult = "gr";
    /// <summary>
    /// "oag" is distinct from the other keys only by exact match. The lookup does no prefix or
    /// partial matching, so a near-miss code finds no handler.
    /// </summary>
    private readonly string _cmd_OpAbstentionGame = "oag"; // op 가 중도 퇴장
    private readonly string _cmd_TimerTick = "tick"; // 서버에서 받은 시간
    private readonly string _cmd_YourTurn = "yt"; // 네가 턴하면 보내겠다는 메시지
    private readonly string _cmd_EndTurn = "et"; // 턴 종료
    /// <summary>
    /// The only mixed-case code here. Because lookup is case-sensitive, "timeover" or "TIMEOVER"
    /// would not reach CMDF_TimeOver.
    /// </summary>
    private readonly string _cmd_TimeOver = "timeOver"; // 턴 종료
   
    //CardManager에 속하는 Command
    private readonly string _cmd_SaveDeck = "sd"; //saveDeck 명령어 
    private readonly string _cmd_BuyDeck = "bd"; //BuyDeck 명령어
    /// <summary>
    /// This "decc" code is registered with CMDF_DisassembleCard, so the field name and the handler
    /// name differ for this one command.
    /// </summary>
    private readonly string _cmd_DecompositionCard = "decc"; //카드 분해 명령어
    private readonly string _cmd_ManufactureCard = "manc"; //카드 제작 명령어

    //RewardManager에 속하는 command
    private readonly string _cmd_ConfirmDailyGift = "cdg"; //일일보상

    //RankingManager에 속하는 command
    private readonly string _cmd_TotalRanking = "tr"; //토탈 랭킹 네트워크 커맨드

    //MessageManager에 속하는 command
    private readonly string _cmd_Emotion = "emo"; //이모션 네트워크 커맨드
    private readonly string _cmd_NewPostCount = "npc"; //새로 들어온 쪽지
    private readonly string _cmd_Post = "post"; //쪽지 확인
    /// <summary>
    /// "r_post" and "post" are unrelated keys despite the shared text; each is routed to its own
    /// handler, CMDF_RecievePost and CMDF_Post.
    /// </summary>
    private readonly string _cmd_RecievePost = "r_post"; //옛날 쪽지

    private readonly string _cmd_ParticipateBattle = "pb"; //우선 참여 방식
    /// <summary>
    /// "pb" and "cpb" go to two separate handlers, so a participation and its cancellation are
    /// handled independently.
    /// </summary>
    private readonly string _cmd_CancelParticipateBattle = "cpb";

    //LoginScene 에서 게임 진입
    private readonly string _cmd_LoginGame = "login_game";

    //설정페이지에서 온 패키지
    private readonly string _cmd_TogglePush = "tp";
    private readonly string _cmd_CouponCode = "cc";
    private readonly string _cmd_SNSFaceBook = "sns_f";
    private readonly string _cmd_Notification = "noti";

    //튜토리얼 튜토리얼 상태 체크
    private readonly string _cmd_TutorialStatus = "ts";

    /// <summary>
    /// The friend codes that follow use req_ and rec_ prefixes. The prefix is only part of the key
    /// text; dispatch treats every code as an opaque string.
    /// </summary>
    private readonly string _cmd_NewReceiveFriendCount = "nrfc"; //신규 받은 친구 신청

    private readonly string _cmd_FindFriend = "find_f"; //친구 찾기
    private readonly string _cmd_CallMyFriendsList = "cmfl"; //내 친구 리스트 요청
    private readonly string _cmd_RequestFriend = "req_f"; //친구 신청
    private readonly string _cmd_ReceiveCallFriendsList = "rec_cfl"; //요청한 내 친구 리스트 받기
    private readonly string _cmd_AcceptFriend = "acc_f"; //친구 승낙
    private readonly string _cmd_RejectedFriend = "rej_f"; // 친구 거절
    private readonly string _cmd_RejectedFriendAll = "rej_fa"; // 친구 일괄 거절
    private readonly string _cmd_FriendGift = "f_gift"; // 친구 선물하기
    private readonly string _cmd_DeleteFriend = "del_f"; // 친구 삭제
    /// <summary>
    /// Friend-match codes come in req_/rec_ pairs routed to separate Request… and Receive…
    /// handlers, so a request and the reply that answers it run in different methods.
    /// </summary>
    private readonly string _cmd_RequestFriendMatch = "req_fm"; //친구와의 매치요청
    private readonly string _cmd_ReceiveFriendMatch = "rec_fm"; //친구와의 매치 받았다
    private readonly string _cmd_RequestFriendMatchStatus = "req_fms"; //친구와의 매치 상태보기
    private readonly string _cmd_ReceiveFriendMatchStatus = "rec_fms"; //친구와의 매치 상태보기결과
    private readonly string _cmd_RequestFriendMatchCancel = "req_fmc"; //친구와의 매치 취소요청
    private readonly string _cmd_ReceiveFriendMatchCancel = "rec_fmc"; //친구와의 매치 취소
    private readonly string _cmd_RequestFriendMatchReady= "req_fmr"; //친구 매치 준비
    /// <summary>
    /// Unlike the other receive codes, "fmb" has no rec_ prefix, yet it is routed to
    /// CMDF_ReceiveFriendMatchBattle.
    /// </summary>
    private readonly string _cmd_ReceiveFriendMatchBattle = "fmb"; ////준비된 친구매칭에 들어가라!
    private readonly string _cmd_ReceiveFriendStatus = "rec_fs"; //친구 상태정보 다옴

    //Shop 관련커맨드
    private readonly string _cmd_ShopList = "shop"; //샵에 들어옴(아이템 리스트 다옴)
    private readonly string _cmd_BuyItem = "bi"; //인앱 골드 팩 구매 (웹의 request);
    private readonly string _cmd_Payload = "pl"; //페이로드 받아옴
    private readonly string _cmd_BuyCash = "bc"; // 보석 구매
    private readonly string _cmd_DailyMissionList = "dml";
    private readonly string _cmd_DailyMissionAbort = "dma"; 
    private readonly string _cmd_DailyMissionRefresh = "dmr"; 
    private readonly string _cmd_AdventureInfo = "ai";

    //월렛
    private readonly string _cmd_Wallet = "wallet"; //Wallet info 다옴

    /// <summary>
    /// Runs only through a concrete subclass, since the class is abstract. Each call allocates a
    /// fresh dictionary and replaces the static field, dropping any delegates bound to an earlier
    /// instance.
    /// </summary>
    public ClientCommandLib()
    {
        // The new dictionary is assigned before any entries are added. If an Add throws on a
        // duplicate key, the static field keeps only the entries added before the failure.
        CommandDic = new Dictionary<string, System.Delegate>();

        // A method group naming an abstract method binds to the runtime type's override on this
        // instance. Invoking the delegate therefore runs the subclass's handler with that object's
        // state.
        CommandDic.Add(_cmd_CallMethod, new cmdDelegate(CMDF_CallMethod));
        CommandDic.Add(_cmd_HeartBeat, new cmdDelegate(CMDF_HeartBeat));
        CommandDic.Add(_cmd_Login, new cmdDelegate(CMDF_Login));
        CommandDic.Add(_cmd_RegistrationProfile, new cmdDelegate(CMDF_RegistrationProfile));
        CommandDic.Add(_cmd_UniqueToken, new cmdDelegate(CMDF_UniqueToken));
        CommandDic.Add(_cmd_Disconnect, new cmdDelegate(CMDF_Disconnect));

        //ColosseumManager
        CommandDic.Add(_cmd_JoinColosseum, new cmdDelegate(CMDF_JoinColosseum));
        // Registration order does not affect lookup; these groups only sort the codes by feature.
        CommandDic.Add(_cmd_SuccessMakeRoom, new cmdDelegate(CMDF_SuccessMakeRoom));
        CommandDic.Add(_cmd_AccomplishedDuel, new cmdDelegate(CMDF_AccomplishedDuel));
        CommandDic.Add(_cmd_ReceiveApplicationDuel, new cmdDelegate(CMDF_ReceiveApplicationDuel));

        //ColosseumBattleManager
        CommandDic.Add(_cmd_DragonFighting, new cmdDelegate(CMDF_DragonFighting));
        // The exit-room code sits among the battle registrations even though its field is declared
        // with the colosseum codes.
        CommandDic.Add(_cmd_ExitRoom, new cmdDelegate(CMDF_ExitRoom));

        CommandDic.Add(_cmd_UseCard, new cmdDelegate(CMDF_UseCard));
        CommandDic.Add(_cmd_UseTamerSkill, new cmdDelegate(CMDF_UseTamerSkill));
        CommandDic.Add(_cmd_MoveCard, new cmdDelegate(CMDF_MoveCard));
        CommandDic.Add(_cmd_StartCardReturnDeck, new cmdDelegate(CMDF_StartCardReturnDeck));
        CommandDic.Add(_cmd_ReturnDeckCard, new cmdDelegate(CMDF_ReturnDeckCard));
        CommandDic.Add(_cmd_SelectTargetCard, new cmdDelegate(CMDF_SelectTargetCard));
        CommandDic.Add(_cmd_AttackCard, new cmdDelegate(CMDF_AttackCard));
        CommandDic.Add(_cmd_GameResult, new cmdDelegate(CMDF_GameResult));
        CommandDic.Add(_cmd_OpAbstentionGame, new cmdDelegate(CMDF_OpAbstentionGame));
        CommandDic.Add(_cmd_TimerTick, new cmdDelegate(CMDF_TimerTick));
        CommandDic.Add(_cmd_YourTurn, new cmdDelegate(CMDF_YourTurn));
        CommandDic.Add(_cmd_TimeOver, new cmdDelegate(CMDF_TimeOver));
        CommandDic.Add(_cmd_EndTurn, new cmdDelegate(CMDF_EndTurn));

        //ShopManager
        CommandDic.Add(_cmd_ShopList, new cmdDelegate(CMDF_ShopList));
        CommandDic.Add(_cmd_BuyItem, new cmdDelegate(CMDF_BuyItem));
        CommandDic.Add(_cmd_Payload, new cmdDelegate(CMDF_Payload));
        CommandDic.Add(_cmd_BuyCash, new cmdDelegate(CMDF_BuyCash));

        //CardManager
        CommandDic.Add(_cmd_SaveDeck, new cmdDelegate(CMDF_SaveDeck));
        CommandDic.Add(_cmd_BuyDeck, new cmdDelegate(CMDF_BuyDeck));
        // Links "decc" to CMDF_DisassembleCard; this is the one place where the decomposition code
        // and the disassemble handler are tied together.
        CommandDic.Add(_cmd_DecompositionCard, new cmdDelegate(CMDF_DisassembleCard));
        CommandDic.Add(_cmd_ManufactureCard, new cmdDelegate(CMDF_ManufactureCard));

        //rewardManager
        CommandDic.Add(_cmd_ConfirmDailyGift, new cmdDelegate(CMDF_ConfirmDailyGift));

        //RankingManager
        CommandDic.Add(_cmd_TotalRanking, new cmdDelegate(CMDF_TotalRanking));

        //MessageManager
        CommandDic.Add(_cmd_Emotion, new cmdDelegate(CMDF_Emotion));
        CommandDic.Add(_cmd_NewPostCount, new cmdDelegate(CMDF_NewPostCount));
        CommandDic.Add(_cmd_Post, new cmdDelegate(CMDF_Post));
        CommandDic.Add(_cmd_RecievePost, new cmdDelegate(CMDF_RecievePost));

		// The settings-menu codes start here and run through the notification entry.
		CommandDic.Add(_cmd_TogglePush, new cmdDelegate(CMDF_TogglePush));
        CommandDic.Add(_cmd_CouponCode, new cmdDelegate(CMDF_CouponCode));
        CommandDic.Add(_cmd_SNSFaceBook, new cmdDelegate(CMDF_SNSFaceBook));
        CommandDic.Add(_cmd_Notification, new cmdDelegate(CMDF_Notification));

        //튜토리얼 튜토리얼 상태
        CommandDic.Add(_cmd_TutorialStatus, new cmdDelegate(CMDF_TutorialStatus));

        //우선 참여
        CommandDic.Add(_cmd_ParticipateBattle, new cmdDelegate(CMDF_ParticipateBattle));
        CommandDic.Add(_cmd_CancelParticipateBattle, new cmdDelegate(CMDF_CancelParticipateBattle));
        // Registered beside the participation codes; the grouping is cosmetic.
        CommandDic.Add(_cmd_LoginGame, new cmdDelegate(CMDF_LoginGame));
        
        //데일리 미션
        CommandDic.Add(_cmd_DailyMissionList, new cmdDelegate(CMDF_DailyMissionList));
        CommandDic.Add(_cmd_DailyMissionAbort, new cmdDelegate(CMDF_DailyMissionAbort));
        CommandDic.Add(_cmd_DailyMissionRefresh, new cmdDelegate(CMDF_DailyMissionRefresh));
        // The adventure-info code is registered with the daily-mission group but has its own
        // handler.
        CommandDic.Add(_cmd_AdventureInfo, new cmdDelegate(CMDF_AdventureInfo));

        //친구커맨드
        CommandDic.Add(_cmd_NewReceiveFriendCount, new cmdDelegate(CMDF_NewReceiveFriendCount));
        CommandDic.Add(_cmd_FindFriend, new cmdDelegate(CMDF_FindFriend));
        CommandDic.Add(_cmd_CallMyFriendsList, new cmdDelegate(CMDF_CallMyFriendsList)); 
        CommandDic.Add(_cmd_RequestFriend, new cmdDelegate(CMDF_RequestFriend)); 
        CommandDic.Add(_cmd_ReceiveCallFriendsList, new cmdDelegate(CMDF_ReceiveCallFriendsList));
        CommandDic.Add(_cmd_AcceptFriend, new cmdDelegate(CMDF_AcceptFriend)); 
        CommandDic.Add(_cmd_RejectedFriend, new cmdDelegate(CMDF_RejectedFriend));
        CommandDic.Add(_cmd_RejectedFriendAll, new cmdDelegate(CMDF_RejectedFriendAll));
        CommandDic.Add(_cmd_FriendGift, new cmdDelegate(CMDF_FriendGift));
        CommandDic.Add(_cmd_DeleteFriend, new cmdDelegate(CMDF_DeleteFriend));

        CommandDic.Add(_cmd_RequestFriendMatch, new cmdDelegate(CMDF_RequestFriendMatch));
        CommandDic.Add(_cmd_ReceiveFriendMatch, new cmdDelegate(CMDF_ReceiveFriendMatch));

        CommandDic.Add(_cmd_RequestFriendMatchStatus, new cmdDelegate(CMDF_RequestFriendMatchStatus));
        CommandDic.Add(_cmd_ReceiveFriendMatchStatus, new cmdDelegate(CMDF_ReceiveFriendMatchStatus));

        CommandDic.Add(_cmd_RequestFriendMatchCancel, new cmdDelegate(CMDF_RequestFriendMatchCancel));
        CommandDic.Add(_cmd_ReceiveFriendMatchCancel, new cmdDelegate(CMDF_ReceiveFriendMatchCancel));
        CommandDic.Add(_cmd_RequestFriendMatchReady, new cmdDelegate(CMDF_RequestFriendMatchReady));
        CommandDic.Add(_cmd_ReceiveFriendMatchBattle, new cmdDelegate(CMDF_ReceiveFriendMatchBattle));
        // Friend status updates use their own key, separate from the friend-match status pair
        // above.
        CommandDic.Add(_cmd_ReceiveFriendStatus, new cmdDelegate(CMDF_ReceiveFriendStatus));

        //월렛
        CommandDic.Add(_cmd_Wallet, new cmdDelegate(CMDF_Wallet));
    }

    /// <summary>
    /// The signature every handler must match: one string payload in, an IEnumerator out. Only
    /// methods with this shape can be wrapped for CommandDic, so a new handler must keep it.
    /// </summary>
    public delegate IEnumerator cmdDelegate(string data);

    /// <summary>
    /// A concrete subclass must override every abstract handler below. Adding a command takes three
    /// edits: a code field, an Add line in the constructor, and an abstract method here.
    /// </summary>
    protected abstract IEnumerator CMDF_CallMethod(string data);
    protected abstract IEnumerator CMDF_HeartBeat(string data);
    protected abstract IEnumerator CMDF_Login(string data);
    protected abstract IEnumerator CMDF_RegistrationProfile(string data);
    protected abstract IEnumerator CMDF_UniqueToken(string data);
    /// <summary>
    /// Handled through the same table as every other command; the "disconnect" key gets no special
    /// treatment in the lookup.
    /// </summary>
    protected abstract IEnumerator CMDF_Disconnect(string data);

    //ColosseumManager
    protected abstract IEnumerator CMDF_JoinColosseum(string data);
    protected abstract IEnumerator CMDF_ReceiveApplicationDuel(string data);
    protected abstract IEnumerator CMDF_AccomplishedDuel(string data);
    protected abstract IEnumerator CMDF_SuccessMakeRoom(string data);
    /// <summary>
    /// Declared with the colosseum handlers, but its delegate is added in the battle group of the
    /// constructor.
    /// </summary>
    protected abstract IEnumerator CMDF_ExitRoom(string data);

    //ColosseumBattleManager
    protected abstract IEnumerator CMDF_DragonFighting(string data);
    protected abstract IEnumerator CMDF_UseCard(string data);
    protected abstract IEnumerator CMDF_UseTamerSkill(string data);
    protected abstract IEnumerator CMDF_MoveCard(string data);
    protected abstract IEnumerator CMDF_StartCardReturnDeck(string data);
    protected abstract IEnumerator CMDF_ReturnDeckCard(string data);
    protected abstract IEnumerator CMDF_SelectTargetCard(string data);
    protected abstract IEnumerator CMDF_AttackCard(string data);
    protected abstract IEnumerator CMDF_GameResult(string data);
    protected abstract IEnumerator CMDF_OpAbstentionGame(string data);
    /// <summary>
    /// Receives the "tick" payload as a raw string; any parsing of the time value is left to the
    /// override.
    /// </summary>
    protected abstract IEnumerator CMDF_TimerTick(string data);
    protected abstract IEnumerator CMDF_YourTurn(string data);
    protected abstract IEnumerator CMDF_EndTurn(string data);
    /// <summary>
    /// Reached only by the exact key "timeOver", with a capital O.
    /// </summary>
    protected abstract IEnumerator CMDF_TimeOver(string data);
    
    //CardManager
    protected abstract IEnumerator CMDF_SaveDeck(string data); //saveDeck 요청
    protected abstract IEnumerator CMDF_BuyDeck(string data);
    /// <summary>
    /// Its key is "decc", not a code derived from the method's name.
    /// </summary>
    protected abstract IEnumerator CMDF_DisassembleCard(string data); //카드 분해요청
    protected abstract IEnumerator CMDF_ManufactureCard(string data); // 카드 제작요청

    //RewardManager
    protected abstract IEnumerator CMDF_ConfirmDailyGift(string data); //일일보상

    //RankingManger
    protected abstract IEnumerator CMDF_TotalRanking(string data); //토탈 랭킹 요청 및 수신

    //MessageManager
    protected abstract IEnumerator CMDF_Emotion(string data); //이모션 요청 및 수신
    protected abstract IEnumerator CMDF_NewPostCount(string data); //새로온 쪽지 갯수
    protected abstract IEnumerator CMDF_Post(string data); //쪽지확인
    /// <summary>
    /// Paired with the "r_post" key; CMDF_Post handles "post".
    /// </summary>
    protected abstract IEnumerator CMDF_RecievePost(string data); //옛날 쪽지 다시받기

    //PartipateMatching
    protected abstract IEnumerator CMDF_ParticipateBattle(string data);
    protected abstract IEnumerator CMDF_CancelParticipateBattle(string data);
    /// <summary>
    /// Registered under "login_game", which differs from "login", the key for CMDF_Login.
    /// </summary>
    protected abstract IEnumerator CMDF_LoginGame(string data);

    //설정 메뉴에서 옴.
    protected abstract IEnumerator CMDF_TogglePush(string data);
    protected abstract IEnumerator CMDF_CouponCode(string data); //쿠폰코드
    protected abstract IEnumerator CMDF_SNSFaceBook(string data); //페이스북 연동
    protected abstract IEnumerator CMDF_Notification(string data); //누적공지

    //튜토리얼
    protected abstract IEnumerator CMDF_TutorialStatus(string data);

    //Friend
    protected abstract IEnumerator CMDF_NewReceiveFriendCount(string data); //보내온 친구신청
    protected abstract IEnumerator CMDF_FindFriend(string data); //친구찾기
    protected abstract IEnumerator CMDF_CallMyFriendsList(string data); //내친구리스트 요청
    protected abstract IEnumerator CMDF_RequestFriend(string data); //친구신청
    /// <summary>
    /// Reached by "rec_cfl"; the outgoing-looking "cmfl" goes to CMDF_CallMyFriendsList instead.
    /// </summary>
    protected abstract IEnumerator CMDF_ReceiveCallFriendsList(string data); //내친구리스트 요청받기
    protected abstract IEnumerator CMDF_AcceptFriend(string data); //친구승낙
    protected abstract IEnumerator CMDF_RejectedFriend(string data); //친구거절
    protected abstract IEnumerator CMDF_RejectedFriendAll(string data); //친구 일괄 거절
    protected abstract IEnumerator CMDF_FriendGift(string data); // 친구 선물하기
    protected abstract IEnumerator CMDF_DeleteFriend(string data); //친구삭제
    protected abstract IEnumerator CMDF_RequestFriendMatch(string data); //친구매치 요청하기
    protected abstract IEnumerator CMDF_ReceiveFriendMatch(string data); //친구매치 받기
    protected abstract IEnumerator CMDF_RequestFriendMatchStatus(string data); //친구매치 상태체크 요청하기
    protected abstract IEnumerator CMDF_ReceiveFriendMatchStatus(string data); //친구매치 상태체크 받기
    protected abstract IEnumerator CMDF_RequestFriendMatchCancel(string data); //친구매치 취소 요청하기
    protected abstract IEnumerator CMDF_ReceiveFriendMatchCancel(string data); //친구매치 취소 받기
    protected abstract IEnumerator CMDF_RequestFriendMatchReady(string data); //친구매치 준비 요청하기
    /// <summary>
    /// Reached by "fmb", the one receive code without a rec_ prefix.
    /// </summary>
    protected abstract IEnumerator CMDF_ReceiveFriendMatchBattle(string data); //친구매치 준비완료 받기
    protected abstract IEnumerator CMDF_ReceiveFriendStatus(string data); //친구 상태 받기

    //ShopManager
    protected abstract IEnumerator CMDF_ShopList(string data);
    protected abstract IEnumerator CMDF_BuyItem(string data);
    protected abstract IEnumerator CMDF_Payload(string data);
    /// <summary>
    /// "bc" is two letters and differs from "bi" by one character; exact matching keeps them apart.
    /// </summary>
    protected abstract IEnumerator CMDF_BuyCash(string data);

    //DailyMission
    protected abstract IEnumerator CMDF_DailyMissionList(string data);
    protected abstract IEnumerator CMDF_DailyMissionAbort(string data);
    protected abstract IEnumerator CMDF_DailyMissionRefresh(string data);
    /// <summary>
    /// Registered under "ai" alongside the daily-mission commands.
    /// </summary>
    protected abstract IEnumerator CMDF_AdventureInfo(string data);
    
    //Wallet
    protected abstract IEnumerator CMDF_Wallet(string wallet);

}
