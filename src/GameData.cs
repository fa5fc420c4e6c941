/*
 * Holds the game's app-wide data as a singleton. Awake resets runtime fields, reads language and
 * the sound, vibration and push options from PlayerPrefs, loads the default textures and assigns
 * the built-in deck lists; Start fills in the localized tamer names. SetOption writes the options
 * back under the same keys InitOption reads. CreateLoginObjects parses a login JSON packet into
 * new User, character, card, wallet and decomposition objects. It also requests missions on the
 * first login, keeps season and attendance data, and clears stored preferences while the tutorial
 * is unfinished. GameMode and random are static, so all instances share them.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameData : Singleton<GameData> {
	//변수선언 시 주의사항 :: 씬간의 교류가 일어나거나 , Update함수 내에서 변수 비교가 이루어지게 될 경우, 
	//반드시 Awake() 함수 내에서 변수선언을 해줄 것.
	public	string[]	txt_tamerName;
	/// <summary>
	/// Four entries, the same count as en_character.
	/// </summary>
	public  string[]	txt_TamerElement = new string[4]{"fire","water","earth","wind"};

	//class param

	public GameElements.en_language _languageEnum;

	#region App Setting

	private void Awake()
	{
		// Static GameMode and random are assigned here too, so each Awake resets them for the
		// whole program.
		user = new User();
		random = new System.Random();
		GameMode = GameElements.en_mode.none;
		// Turns off Unity's OnGUI layout pass for this behaviour.
		useGUILayout = false;
		
		_bGetDailyGift = false;
		
		editdeckidx = -1;

		modalAlphaVal = 0.7f;
		// Both read PlayerPrefs, so saved language and options apply from the first frame.
		InitLanguage();
		InitOption();
		defaultImg = Resources.Load("appicon") as Texture2D;
		// profileImg starts as the same default icon as defaultImg.
		profileImg = Resources.Load("appicon") as Texture2D;
		
		//tamer 0 status
		tamer0_deck0 = "1,1,29,29,33,33,36,36,39,39,40,40,42,42,43,43,46,46,50,50,61,61,66,66,75,75,76,76,83,83";
		tamer0_deck1 = "1,1,29,33,33,36,36,39,40,40,42,42,43,43,46,46,50,50,61,61,66,66,75,75,76,76,79,79,83,83";
		tamer0_deck2 = "1,1,4,4,29,33,33,36,36,39,40,40,42,43,46,46,50,50,61,61,66,66,75,75,76,76,79,79,83,83";
		tamer0_deck3 = "1,1,4,4,33,33,36,39,40,40,42,43,46,46,50,50,61,61,66,66,75,75,76,76,78,78,79,79,83,83";
		tamer0_deck4 = "1,1,4,4,33,33,36,39,40,40,42,43,46,46,50,50,61,61,66,66,75,75,76,76,78,78,79,79,83,83";
		
		//tamer 1 status
		tamer1_deck0 = "8,8,29,29,33,33,36,36,39,39,40,40,42,42,43,43,46,46,50,50,61,61,66,66,86,86,87,87,92,92";
		tamer1_deck1 = "8,8,29,33,33,36,36,39,40,40,42,42,43,43,46,46,50,50,61,61,66,66,86,86,87,87,90,90,92,92";
		tamer1_deck2 = "8,8,9,9,29,33,33,36,36,39,40,40,42,43,46,46,50,50,61,61,66,66,86,86,87,87,90,90,92,92";
		tamer1_deck3 = "8,8,9,9,33,33,36,39,40,40,42,43,46,46,50,50,61,61,66,66,86,86,87,87,90,90,92,92,94,94";
		tamer1_deck4 = "8,8,9,9,33,33,36,39,40,40,42,43,46,46,50,50,61,61,66,66,86,86,87,87,90,90,92,92,94,94";

		//tamer 2 status
		tamer2_deck0 = "15,15,29,29,33,33,36,36,39,39,40,40,42,42,43,43,46,46,50,50,61,61,66,66,96,96,99,99,101,101";
		tamer2_deck1 = "15,15,29,33,33,36,36,39,40,40,42,42,43,43,46,46,50,50,61,61,66,66,96,96,97,97,99,99,101,101";
		tamer2_deck2 = "15,15,17,17,29,33,33,36,36,39,40,40,42,43,46,46,50,50,61,61,66,66,96,96,97,97,99,99,101,101";
		tamer2_deck3 = "15,15,17,17,33,33,36,39,40,40,42,43,46,46,50,50,61,61,66,66,96,96,97,97,99,99,101,101,103,103";
		tamer2_deck4 = "15,15,17,17,33,33,36,39,40,40,42,43,46,46,50,50,61,61,66,66,96,96,97,97,99,99,101,101,103,103";
				
		//tamer 3 status
		tamer3_deck0 = "22,22,29,29,33,33,36,36,39,39,40,40,42,42,43,43,46,46,50,50,61,61,66,66,107,107,109,109,111,111";
		tamer3_deck1 = "22,22,29,33,33,36,36,39,40,40,42,42,43,43,46,46,50,50,61,61,66,66,107,107,109,109,111,111,112,112";
		tamer3_deck2 = "22,22,24,24,29,33,33,36,36,39,40,40,42,43,46,46,50,50,61,61,66,66,107,107,109,109,111,111,112,112";
		tamer3_deck3 = "22,22,24,24,33,33,36,39,40,40,42,43,46,46,50,50,61,61,66,66,107,107,109,109,111,111,112,112,114,114";
		tamer3_deck4 = "22,22,24,24,33,33,36,39,40,40,42,43,46,46,50,50,61,61,66,66,107,107,109,109,111,111,112,112,114,114";
	
		//AI
		AI_tamer0_deck0 = "1,1,29,29,32,32,36,36,39,39,40,40,42,42,47,47,52,52,50,50,61,61,66,66,75,75,76,76,83,83";
		AI_tamer1_deck0 = "8,8,29,29,32,32,36,36,39,39,40,40,42,42,47,47,52,52,50,50,61,61,66,66,35,35,56,56,92,92";
		AI_tamer2_deck0 = "15,15,29,29,32,32,36,36,39,39,40,40,42,42,47,47,52,52,50,50,61,61,66,66,96,96,99,99,101,101";
		AI_tamer3_deck0 = "22,22,29,29,32,32,36,36,39,39,40,40,42,42,47,47,52,52,50,50,61,61,66,66,115,115,109,109,117,117";
	}

	private void Start()
	{
		// Filled in Start, after every Awake, in the order of en_character: Ellun, Ruby, Stony,
		// Kir.
		txt_tamerName = new string[]
		{
			Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Ellun"),
			Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Ruby"),
			Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Stony"),
			Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Kir")
		};
	}
	
	/// <summary>
	/// 언어 세팅
	/// </summary>
	void InitLanguage()
	{
		// A missing key or any value other than the two enum names ends in Korean.
		if( PlayerPrefs.GetString("DeviceLanguage").Equals(GameElements.en_language.Korean.ToString()) )
		{
			_language = GameElements.en_language.Korean.ToString();
			_languageEnum = GameElements.en_language.Korean;

		}else if( PlayerPrefs.GetString("DeviceLanguage").Equals(GameElements.en_language.English.ToString()) )
		{
					
			_language = GameElements.en_language.English.ToString();
			_languageEnum = GameElements.en_language.English;

		}else
		{
			_language = GameElements.en_language.Korean.ToString();
			_languageEnum = GameElements.en_language.Korean;
		}
	}
	
	//옵션 셋팅
	void InitOption()
	{	
		// Defaults to 1 when the key is absent, so each option starts on; any positive stored
		// value means on.
		int opt = PlayerPrefs.GetInt("OnOffBGM", 1);
		on_off_BGM = opt > 0 ? true:false;
		opt = PlayerPrefs.GetInt("OnOffSnd", 1);
		on_off_Snd = opt > 0 ? true:false;
		opt = PlayerPrefs.GetInt("OnOffVib", 1);
		on_off_Vib = opt > 0 ? true:false;
		opt = PlayerPrefs.GetInt("OnOffPush", 1);
		on_off_Push = opt > 0 ? true:false;
	}
	
	public void SetOption()
	{
		// Convert.ToInt32 maps true/false to 1/0, which InitOption reads back as on/off.
		PlayerPrefs.SetInt("OnOffBGM", System.Convert.ToInt32(on_off_BGM));
		PlayerPrefs.SetInt("OnOffSnd", System.Convert.ToInt32(on_off_Snd));
		PlayerPrefs.SetInt("OnOffVib", System.Convert.ToInt32(on_off_Vib));
		PlayerPrefs.SetInt("OnOffPush", System.Convert.ToInt32(on_off_Push));
	}
	
	/// <summary>
	/// 캐릭터 세팅
	/// </summary>
	/// <param name="_tameridx"></param>
	public void SetMainTameridx( GameElements.en_character _tameridx )
	{
		tamerIndex = _tameridx;
		GameData.GetInstance.tamerIndex = tamerIndex;
		// Persisted as the enum's integer, e.g. Stony is stored as 2.
		PlayerPrefs.SetInt("UserTamerIndex", (int)tamerIndex);
	}
	
	#endregion
	#region Lobby 접속시 해야할 일
	//lobby에 접속하면 할일 모음
	//user, 소유 카드 정보, 지갑 정보 받아온다.
	public void CreateLoginObjects( string login_json ) 
	{
		// Fresh objects replace the earlier ones, so a second login drops all previous user data
		// instead of merging it.
		user = new User();
		characterList = new List<Character_tamer> ();
		cards = new Cards ();
		wallet = new Wallet ();
		decomposit = new List<DecompositionInfo>();

		Dictionary<string,object> 	data = MiniJSON.Json.Deserialize(login_json) as Dictionary<string,object>;
		// user, character, card, wallet and decomposition are read with the indexer, so a packet
		// missing any of them throws KeyNotFoundException. userGrade, gradeBattle and attendance
		// are optional.
		Dictionary<string,object> 	param = data["param"] as Dictionary<string,object>;
		Dictionary<string,object> 	_user = param["user"] as Dictionary<string,object>;
		List<object> 				_character = param["character"] as List<object>;
		Dictionary<string,object> 	_card = param["card"] as Dictionary<string,object>;
		Dictionary<string,object> 	_wallet = param["wallet"] as Dictionary<string,object>;
		List<object> 				_decomposition = param["decomposition"] as List<object>;
		Dictionary<string,object>	_gradeInfo = null;
		Dictionary<string,object>	_seasonInfo = null;

		if( param.ContainsKey("userGrade") )
		{
			_gradeInfo = param["userGrade"] as Dictionary<string,object>;
		}
		
		if( param.ContainsKey("gradeBattle") )
		{
			_seasonInfo = param["gradeBattle"] as Dictionary<string,object>;
		}

		//CreateUserObjects
		user.SetUser( _user );
		
		//랭크 모드 관련 추가시 수정 됨. - usn, level, General(명예 등급) 의 강제 변경이 이루어짐
		if( _gradeInfo != null )
			user.SetGradeInfo( _gradeInfo );

		
		//CreateCharacterObjects
		for( int i = 0 ; i < _character.Count ; i++ )
		{
			// Each character entry must be a JSON object; other elements make the cast throw.
			characterList.Add(new Character_tamer((Dictionary<string, object>)_character[i]));
		}
		
		//decomposition 정보 표시
		foreach( Dictionary<string,object> item in _decomposition )
		{
			decomposit.Add( new DecompositionInfo( item ) );
		}

		//CreateCardObjects
		cards.SetUserCard( _card );
		
		//CreateWalletObjects
		wallet.SetWallet( _wallet );

		//접속 시 서버에서 퀘스트 받아 오기 
		//한번만 받아 오기
		if( !Singleton<GameData>.GetInstance.bLogin )
		{
			Singleton<GameData>.GetInstance.bLogin = true;
			Singleton<MissionManager>.GetInstance.RequestMission();
		}
		
		if( _seasonInfo != null )
		{
			// With no gradeBattle key the earlier seasonOffJson is kept, not cleared.
			seasonOffJson = _seasonInfo;
		}
		
		
		//출석체크 여부 저장
		if( param.ContainsKey("attendance") )
		{
			// Goes through ToString, so "True"/"true" and "False"/"false" parse; any other text
			// throws FormatException.
			_bGetDailyGift = System.Convert.ToBoolean( param["attendance"].ToString() );
		}

		Singleton<GameUtiles>.GetInstance.beforeScene = GameElements.en_subScene.Lobby;

		//튜토리얼일 경우 기존 캐릭터 정보가 있으면 안됨
		if( user.tutorial < 5 )
		{
			PlayerPrefs.DeleteKey("BattleMode");
			PlayerPrefs.DeleteKey("UserTamerIndex");
			PlayerPrefs.DeleteKey("NewCardList");
			PlayerPrefs.DeleteKey("TamerIndex");
			PlayerPrefs.DeleteKey("ProfileImgUrl");
			for( int i = 0 ; i < 4 ; i++ )
			{
				PlayerPrefs.DeleteKey("UsedDeckIndex" + i );
			}
		}
	}
	#endregion

	public static T GetSafeComponent<T>( GameObject obj ) where T : MonoBehaviour
	{
		// Returns GetComponent's result, which is null when obj has no T.
		T component = obj.GetComponent<T>();
		return component;
	}
	
	/// <summary>
	/// Set to -1 in Awake.
	/// </summary>
	public int editdeckidx;

	public int userAddExp;
	public int userbeforeLv;

	public string _lobbyLoginPacket;
	public string _gameLoginPacket;

	/// <summary>
	/// Holds the last gradeBattle object received in CreateLoginObjects.
	/// </summary>
	public Dictionary<string,object> seasonOffJson;

	/// <summary>
	/// Reset to false in Awake; set from "attendance" when the login packet has it.
	/// </summary>
	public bool _bGetDailyGift;

	public string _tokenKey = "UniqueToken";
    public string _language { set; get; }
    public string _snsId { set; get; }
    public string _snsName { set; get; }
    public int _snsType { set; get; }

	public bool _dailyNoticeShow {set;get;}
	public bool missionShow {set;get;}
	
	/// <summary>
	/// Written by SetMainTameridx, which also saves it to PlayerPrefs.
	/// </summary>
	public GameElements.en_character tamerIndex {set;get;}
	
	/// <summary>
	/// Guards the one-time mission request in CreateLoginObjects.
	/// </summary>
	public bool bLogin {set;get;}

    public Texture2D profileImg;
    public Texture2D defaultImg;

	/// <summary>
	/// 상점에서 보유머니 누락되어 있을 경우
	/// </summary>
	public bool bGoToMoneyTabinShop = false;

	/// <summary>
	/// The same strings are assigned again in Awake, so these initializers and any inspector edits
	/// end up with Awake's values.
	/// </summary>
	public string tamer0_deck0 = "1,1,29,29,33,33,36,36,39,39,40,40,42,42,43,43,46,46,50,50,61,61,66,66,75,75,76,76,83,83";
    public string tamer0_deck1 = "1,1,29,33,33,36,36,39,40,40,42,42,43,43,46,46,50,50,61,61,66,66,75,75,76,76,79,79,83,83";
    public string tamer0_deck2 = "1,1,4,4,29,33,33,36,36,39,40,40,42,43,46,46,50,50,61,61,66,66,75,75,76,76,79,79,83,83";
    public string tamer0_deck3 = "1,1,4,4,33,33,36,39,40,40,42,43,46,46,50,50,61,61,66,66,75,75,76,76,78,78,79,79,83,83";
    public string tamer0_deck4 = "1,1,4,4,33,33,36,39,40,40,42,43,46,46,50,50,61,61,66,66,75,75,76,76,78,78,79,79,83,83";
    public string tamer1_deck0 = "8,8,29,29,33,33,36,36,39,39,40,40,42,42,43,43,46,46,50,50,61,61,66,66,86,86,87,87,92,92";
    public string tamer1_deck1 = "8,8,29,33,33,36,36,39,40,40,42,42,43,43,46,46,50,50,61,61,66,66,86,86,87,87,90,90,92,92";
    public string tamer1_deck2 = "8,8,9,9,29,33,33,36,36,39,40,40,42,43,46,46,50,50,61,61,66,66,86,86,87,87,90,90,92,92";
    public string tamer1_deck3 = "8,8,9,9,33,33,36,39,40,40,42,43,46,46,50,50,61,61,66,66,86,86,87,87,90,90,92,92,94,94";
    public string tamer1_deck4 = "8,8,9,9,33,33,36,39,40,40,42,43,46,46,50,50,61,61,66,66,86,86,87,87,90,90,92,92,94,94";
    public string tamer2_deck0 = "15,15,29,29,33,33,36,36,39,39,40,40,42,42,43,43,46,46,50,50,61,61,66,66,96,96,99,99,101,101";
    public string tamer2_deck1 = "15,15,29,33,33,36,36,39,40,40,42,42,43,43,46,46,50,50,61,61,66,66,96,96,97,97,99,99,101,101";
    public string tamer2_deck2 = "15,15,17,17,29,33,33,36,36,39,40,40,42,43,46,46,50,50,61,61,66,66,96,96,97,97,99,99,101,101";
    public string tamer2_deck3 = "15,15,17,17,33,33,36,39,40,40,42,43,46,46,50,50,61,61,66,66,96,96,97,97,99,99,101,101,103,103";
    public string tamer2_deck4 = "15,15,17,17,33,33,36,39,40,40,42,43,46,46,50,50,61,61,66,66,96,96,97,97,99,99,101,101,103,103";
    public string tamer3_deck0 = "22,22,29,29,33,33,36,36,39,39,40,40,42,42,43,43,46,46,50,50,61,61,66,66,107,107,109,109,111,111";
    public string tamer3_deck1 = "22,22,29,33,33,36,36,39,40,40,42,42,43,43,46,46,50,50,61,61,66,66,107,107,109,109,111,111,112,112";
    public string tamer3_deck2 = "22,22,24,24,29,33,33,36,36,39,40,40,42,43,46,46,50,50,61,61,66,66,107,107,109,109,111,111,112,112";
    public string tamer3_deck3 = "22,22,24,24,33,33,36,39,40,40,42,43,46,46,50,50,61,61,66,66,107,107,109,109,111,111,112,112,114,114";
    public string tamer3_deck4 = "22,22,24,24,33,33,36,39,40,40,42,43,46,46,50,50,61,61,66,66,107,107,109,109,111,111,112,112,114,114";
    public string AI_tamer0_deck0 = "1,1,29,29,32,32,36,36,39,39,40,40,42,42,47,47,52,52,50,50,61,61,66,66,75,75,76,76,83,83";
    public string AI_tamer1_deck0 = "8,8,29,29,32,32,36,36,39,39,40,40,42,42,47,47,52,52,50,50,61,61,66,66,35,35,56,56,92,92";
    public string AI_tamer2_deck0 = "15,15,29,29,32,32,36,36,39,39,40,40,42,42,47,47,52,52,50,50,61,61,66,66,96,96,99,99,101,101";
    public string AI_tamer3_deck0 = "22,22,29,29,32,32,36,36,39,39,40,40,42,42,47,47,52,52,50,50,61,61,66,66,115,115,109,109,117,117";

    /// <summary>
    /// Unlike the 30-entry decks above, this list has 20 entries and no fixed pairing.
    /// </summary>
    public string AI_tutorial_deck = "29,39,29,35,39,42,42,31,35,31,52,44,32,56,42,40,42,44,35,29";


	public string PurchaseProtectorList{ get; set; }

    public bool on_off_BGM { set; get; }
    public bool on_off_Snd { set; get; }
    public bool on_off_Vib { set; get; }
    public bool on_off_Push { set; get; }
	public bool on_off_Record { set; get; }
	public readonly int ZMEUNSEQ = 118;

    public GameObject cardUseEffect;
    public string floorTouchSound;

	//게임에서 사용되는 class들
	public User user;
	public List<Character_tamer> characterList;
	public Cards cards;
	public Wallet wallet;
	public List<DecompositionInfo> decomposit;
	
	public readonly int Max_UserClass = 50;

	/// <summary>
	/// Static, so it persists across scenes and instances. Awake resets it to none, and the
	/// friend-battle popup sets it to multiPlay_friend.
	/// </summary>
	public static GameElements.en_mode GameMode;
	/// <summary>
	/// Created in Awake; static, so every user shares the same generator.
	/// </summary>
	public static System.Random random;

	/// <summary>
	/// Set to the same 0.7 again in Awake, which overrides any inspector value.
	/// </summary>
	public float modalAlphaVal = 0.7f;
	public float chattXPos;
}
