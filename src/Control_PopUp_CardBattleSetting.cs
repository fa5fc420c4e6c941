/*
 * Runs the pre-battle setup popup: it shows the current battle mode, the current tamer's deck and
 * skill, and starts or cancels matchmaking. A caller starts InitializeUI, which forces friend mode
 * when GameUtiles.bMoveFriendBattle is set, then SetBattleInfo styles the screen for
 * GameData.GameMode while RefreshUI loads the deck case object and skill text. The arrow buttons
 * rotate GameData.GameMode through practice, normal and rank, save it to PlayerPrefs and rerun
 * SetBattleInfo. The enter button checks the deck, then PlayGameMode either loads the battle scene
 * for practice or sends a JSON request over the lobby connection and sets bWaitconnectEnemy until
 * HideModal clears it. The bClick flag guards several handlers against repeated presses and is
 * cleared in SetBattleInfo, HideModal, MoveToLobby, InitClick and SendPlayBattlePacket.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class Control_PopUp_CardBattleSetting : MonoBehaviour {

	/// <summary>
	/// SetScrollbyType activates this scroll and passes it scrollType; OnButtonDown_Back returns it
	/// with BackToOrigin.
	/// </summary>
	public GameObject PopupScroll;
	
	public GameObject PlayMatObj;

	public GameObject DeckSelectObj;

	public GameObject Emblemimg_Practice;

	public GameObject Emblemimg_Multirandom;

	public GameObject Emblemimg_Multirank;
	
	public GameObject	rightButton;
	public GameObject	leftButton;
	
	/// <summary>
	/// Its first child holds a TweenAlpha that StartMultiPlay and WaitFriendMatch rewind and
	/// replay; HideModal hides the whole object again.
	/// </summary>
	public GameObject	_blockBG;		// 배틀 시작하면 뜨는 회색막으로 가리고, 매치 안 되면 이벤트 막혀야 하는 버튼 계열 넣어주자.
	/// <summary>
	/// RefreshChooseDeck shows this only when a custom deck's CheckEnable returns false; it stays
	/// hidden for the starter deck (index -1).
	/// </summary>
	public GameObject	disableimg;
	public UILabel		Flagtxt;

	public UISprite		tamerSkill_img;
	
	public UILabel		skillNameTxt;
	public UILabel		skillManaTxt;
	public UILabel		skillExplainTxt;

	public GameObject	Button_EnterGame;
	public UISprite		PlayMatImg;
	
	public UISprite		Button_readyBG;			// 바탈서기 영어 제목 글자수 대문에 버튼넓이 조정해주기 위해 붙임.

	public UILabel		PlayMatTxt;
	public UILabel		DeckNameTxt;
	public UILabel		Button_readytxt;
	public UILabel		BattleModetxt;
	public UILabel		BattleModeExplaintxt;
	
	public GameObject	FriendTamerParent;

	// Deck Protector
	private GameObject	deckProtectorObj;

	/// <summary>
	/// Cached in Start from battleFlag; SetBattleInfo stops it and replays "flag_ui01" on every
	/// mode change.
	/// </summary>
	private Animation flagAni;
	public GameObject battleFlag;
	public GameObject flagTexture;

	public UITexture _friendRenderTexture;
	public Camera _friendCamera;

	/// <summary>
	/// Double-press guard: the arrow, close and enter handlers return at once while it is true.
	/// </summary>
	private bool bClick;

	// while waiting enemy
	private bool bWaitconnectEnemy = false;

	/// <summary>
	/// -1 means the starter deck; any other value indexes the tamer's deckList, which
	/// CheckDeckEnable and RefreshChooseDeck rely on.
	/// </summary>
	public int _usedDeckIdx = 0;

	/// <summary>
	/// Set by OnButtonDown_Close while cancelling a pending normal or rank match; HideModal then
	/// calls OnButtonDown_Close again, which, with bWaitconnectEnemy now false, falls through to
	/// MoveToLobby.
	/// </summary>
	bool _outScene = false;

	private UITweener.Method method;

	/// <summary>
	/// Flag textures loaded in Start by resource name; SetBattleInfo puts one of them on the flag
	/// material per mode.
	/// </summary>
	private Texture2D practiceTexture;
	private Texture2D normalTexture;
	private Texture2D friendTexture;
	private Texture2D rankTexture;

	public List<ItemInfo> ItemInfoListEmotion = new List<ItemInfo>();
	public List<ItemInfo> ItemInfoListPlayMat = new List<ItemInfo>();

	/// <summary>
	/// Starts as None; the deck box sets it to SelectDeck before SetScrollbyType hands it to the
	/// scroll.
	/// </summary>
	private en_ItemTab scrollType = en_ItemTab.None;

	// Use this for initialization
	private void Awake(){
		// With matchSuc false, SendPlayBattlePacket shows the enter button again after its wait.
		matchSuc = false;

		bClick = false;
		// Initial deck index for the current tamer; RefreshChooseDeck reads it again so a deck
		// changed elsewhere is picked up.
		_usedDeckIdx = Singleton<GameData>.GetInstance.characterList[(int)(Singleton<GameData>.GetInstance.tamerIndex)].GetDeckIndex();
	}

	// Use this for initialization
	void Start () {
		practiceTexture = Resources.Load("flag2") as Texture2D;
		normalTexture = Resources.Load("flag") as Texture2D;
		friendTexture = Resources.Load("flag3") as Texture2D;
		rankTexture = Resources.Load("flag4") as Texture2D;

		flagAni = battleFlag.GetComponent<Animation>();
	}

	/// <summary>
	/// Order matters: the friend flag is applied before SetBattleInfo reads GameData.GameMode.
	/// SetBattleInfo is started without waiting, RefreshUI is awaited, and one more frame passes
	/// before tutorial 105 is checked.
	/// </summary>
	public IEnumerator InitializeUI () {
		int model_id = (int)Singleton<GameData>.GetInstance.characterList[0].csn + 1;

		// Friend mode is entered only through this shared flag; the arrow handlers only move among
		// practice, normal and rank.
		if (Singleton<GameUtiles>.GetInstance.bMoveFriendBattle == true)
		{
			GameData.GameMode = GameElements.en_mode.multiPlay_friend;
		}

		Emblemimg_Multirank.GetComponent<Control_UserGradeBadge>().InitializeUI(0.25f);

		// Not awaited, so it runs alongside RefreshUI below.
		StartCoroutine(SetBattleInfo());

		yield return StartCoroutine(RefreshUI());

		yield return null;

		// Tutorial 105 starts only when VaildationTutorial approves it, with tuto_scene set to
		// battleSet first.
		if (Singleton<TutorialManager>.GetInstance.tutoUtilCpmpo.VaildationTutorial(105))
		{
			Singleton<TutorialManager>.GetInstance.tutoUtilCpmpo.tuto_scene = TutorialUtil.en_tuto_scene.battleSet;
			StartCoroutine(Singleton<TutorialManager>.GetInstance.ShowMcTutorial(105));
		}
	}



	/// <summary>
	/// Wraps the restyle in a loading dialog, then branches on GameData.GameMode to set the ready
	/// label, emblems, arrows, title, flag texture and explanation. A mode outside the five
	/// branches leaves all widgets as they were.
	/// </summary>
	IEnumerator SetBattleInfo()
	{
		Singleton<DialogManager>.GetInstance.EnabledLoadingDialog(0);

		if (GameData.GameMode == GameElements.en_mode.multiPlay_normal)
		{
			Button_readytxt.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("startBattle");
			Button_readyBG.spriteName = "button_play2_3";
			
			Emblemimg_Multirandom.SetActive(true);
			Emblemimg_Practice.SetActive(false);
			Emblemimg_Multirank.SetActive(false);
			
			rightButton.SetActive(true);
			leftButton.SetActive(true);
			
			BattleModetxt.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NormalBattle");
			
			// Setting sharedMaterial's texture changes the material asset itself, so every
			// renderer sharing it shows the new flag.
			flagTexture.GetComponent<SkinnedMeshRenderer>().sharedMaterial.mainTexture = normalTexture;


			BattleModeExplaintxt.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("flagMsg1");
		}
		else if (GameData.GameMode == GameElements.en_mode.multiPlay_friend)
		{
			Button_readytxt.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("ReadyToBattle");
			Button_readyBG.spriteName = "button_play2_3";
			
			Emblemimg_Multirandom.SetActive(true);
			Emblemimg_Practice.SetActive(false);
			Emblemimg_Multirank.SetActive(false);
			
			// Arrows are hidden in friend mode; the rotation handlers have no friend case, so the
			// mode would not change anyway.
			rightButton.SetActive(false);
			leftButton.SetActive(false);
			
			BattleModetxt.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("FriendDuel");

			BattleModeExplaintxt.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("flagMsg2");
			

			flagTexture.GetComponent<SkinnedMeshRenderer>().sharedMaterial.mainTexture = friendTexture;
			
			// Only this branch yields a frame, so in friend mode the closing steps below run one
			// frame later.
			yield return null;

		}
		else if (GameData.GameMode == GameElements.en_mode.practice)
		{
			Button_readytxt.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("startBattle");
			Button_readyBG.spriteName = "button_play2_3";
			
			Emblemimg_Multirandom.SetActive(false);
			Emblemimg_Practice.SetActive(true);
			Emblemimg_Multirank.SetActive(false);
			
			rightButton.SetActive(true);
			leftButton.SetActive(true);
			
			BattleModetxt.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("PraticeBattle");
			
			flagTexture.GetComponent<SkinnedMeshRenderer>().sharedMaterial.mainTexture = practiceTexture;
			
			BattleModeExplaintxt.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("flagMsg3");
		}
		else if (GameData.GameMode == GameElements.en_mode.none)
		{
			Button_readytxt.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("startBattle");
			
			Emblemimg_Multirandom.SetActive(false);
			Emblemimg_Practice.SetActive(true);
			
			rightButton.SetActive(true);
			leftButton.SetActive(true);
			
			BattleModetxt.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("SingleBattle");

			Button_readyBG.spriteName = "button_play2_3";
		}
		else if (GameData.GameMode == GameElements.en_mode.multiPlay_rank) // 랭크전인 경우 
		{
			Button_readytxt.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("startBattle");
			Button_readyBG.spriteName = "button_play2_3";
			
			Emblemimg_Multirandom.SetActive(false);
			Emblemimg_Practice.SetActive(false);
			Emblemimg_Multirank.SetActive(true);
			
			rightButton.SetActive(true);
			leftButton.SetActive(true);
			
			BattleModetxt.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("RankBattle");

			flagTexture.GetComponent<SkinnedMeshRenderer>().sharedMaterial.mainTexture = rankTexture;
			
			BattleModeExplaintxt.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("flagMsg4");
		}
		
		// Releases the guard that the arrow handlers set, once the new mode has been drawn.
		bClick = false;
		
		Singleton<GameUtiles>.GetInstance.beforeScene = GameElements.en_subScene.Lobby;

		flagAni.Stop();
		flagAni.Play("flag_ui01");

		Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();
	}
	

	/// <summary>
	/// Dispatches on the pressed object's name; any other name only plays the sound and sets
	/// bLoadScroll.
	/// </summary>
	public void OnButtonDown (GameObject obj)
	{
		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1.0f));

		// Set for every press, including the tamer skill box.
		Singleton<BattleSetSceneAniMnager>.GetInstance.bLoadScroll = true;
		
		switch(obj.name)
		{
		case "02_DeckselectBox":
			Singleton<SceneControlManager>.GetInstance.bAniScalePopup = true;
			scrollType = en_ItemTab.SelectDeck;
			Singleton<SceneControlManager>.GetInstance.lobbyStatus = SceneControlManager.en_Lobby_status.selectDeck;
			SetScrollbyType();
			break;
		case "02_TamerSkillBox":
			ShowSkillExplain();
			break;
		}
	}


	/// <summary>
	/// Fades the explanation in over 0.2s after a 0.1s delay; callWhenFinished names
	/// HideSkillExplain, which tweens it back out. Example: pressed at t=0, full at t=0.3, fade-out
	/// runs from t=1.3 to t=1.5.
	/// </summary>
	void ShowSkillExplain()
	{
		TweenAlpha tweenAni =	TweenAlpha.Begin(skillExplainTxt.gameObject, 0.2f, 1.0f); 
		tweenAni.eventReceiver = gameObject;
		tweenAni.method = UITweener.Method.Linear;
		tweenAni.delay = 0.1f;
		tweenAni.callWhenFinished = "HideSkillExplain";
	}

	/// <summary>
	/// Sets no callback, so the show/hide chain ends here; RefreshTamerSkill also calls it to fade
	/// out any visible text.
	/// </summary>
	void HideSkillExplain()
	{
		TweenAlpha tweenAni = TweenAlpha.Begin(skillExplainTxt.gameObject, 0.2f, 0); 
		tweenAni.eventReceiver = gameObject;
		tweenAni.method = UITweener.Method.Linear;
		tweenAni.delay = 1f;
	}
	
	/// <summary>
	/// Rotates practice → normal → rank → practice. Example: normal becomes rank. Friend and none
	/// match no branch and stay unchanged.
	/// </summary>
	public void OnButtonDown_BattleMode_Right()
	{
		if (bWaitconnectEnemy == true)
		{
			return;
		}
		
		if(bClick)
			return;
		bClick = true;
		
		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("SelectMode", 0.001f, 1.0f));
		
		if (GameData.GameMode == GameElements.en_mode.practice){
			GameData.GameMode = GameElements.en_mode.multiPlay_normal;
		}
		else if (GameData.GameMode == GameElements.en_mode.multiPlay_normal){
			GameData.GameMode = GameElements.en_mode.multiPlay_rank;
		}
		else if (GameData.GameMode == GameElements.en_mode.multiPlay_rank){
			GameData.GameMode = GameElements.en_mode.practice;
		}

		// Friend mode is never saved, so the stored "BattleMode" value only ever comes from the
		// other modes.
		if (GameData.GameMode != GameElements.en_mode.multiPlay_friend)
		{
			PlayerPrefs.SetInt("BattleMode", (int)GameData.GameMode);
		}
		
		StartCoroutine(SetBattleInfo());
	}
	
	
	/// <summary>
	/// Reverse of the right button: practice → rank → normal → practice. Example: rank becomes
	/// normal.
	/// </summary>
	public void OnButtonDown_BattleMode_Left()
	{
		if( bWaitconnectEnemy == true)
		{
			return;
		}
		
		if(bClick)
			return;
		bClick = true;
		
		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("SelectMode", 0.001f, 1.0f));
		
		if (GameData.GameMode == GameElements.en_mode.practice){
			GameData.GameMode = GameElements.en_mode.multiPlay_rank;
		}
		else if (GameData.GameMode == GameElements.en_mode.multiPlay_rank){
			GameData.GameMode = GameElements.en_mode.multiPlay_normal;
		}else if (GameData.GameMode == GameElements.en_mode.multiPlay_normal){
			GameData.GameMode = GameElements.en_mode.practice;
		}

		if (GameData.GameMode != GameElements.en_mode.multiPlay_friend)
		{
			PlayerPrefs.SetInt("BattleMode", (int)GameData.GameMode);
		}

		StartCoroutine(SetBattleInfo());
	}


	/// <summary>
	/// scrollType must be set before this call, since the scroll builds its items from it.
	/// </summary>
	private void SetScrollbyType()
	{
		// 플레이 매트, 이모션메트, 덱 셀렉할때 스크롤 올라오는거
		Singleton<BattleSetSceneAniMnager>.GetInstance.OnButtonDown_ShowScroll();
		PopupScroll.SetActive(true);
		PopupScroll.GetComponent<Control_BattleSetSroll>().SetScrollitem(scrollType);
	}
	#region 리프레새입니다.
	
	/// <summary>
	/// The deck is awaited first; the skill refresh runs after, in the same frame the deck
	/// coroutine ends.
	/// </summary>
	public IEnumerator RefreshUI () {
		yield return StartCoroutine(RefreshChooseDeck());
		RefreshTamerSkill();
	}

	/// <summary>
	/// One case object from ResourceManager.BaseCaseObj is borrowed per tamer: the previous one is
	/// hidden and returned under "ResourceManager", then the current tamer's entry is reparented
	/// under DeckSelectObj.
	/// </summary>
	IEnumerator RefreshChooseDeck() {
		if(deckProtectorObj != null) {
			deckProtectorObj.SetActive(false);
			deckProtectorObj.transform.parent = GameObject.Find("ResourceManager").transform;
		}

		deckProtectorObj = Singleton<ResourceManager>.GetInstance.BaseCaseObj[(int)Singleton<GameData>.GetInstance.tamerIndex];
		deckProtectorObj.transform.parent = DeckSelectObj.transform;
		deckProtectorObj.transform.localPosition = new Vector3(8f, -60f, 0);
		deckProtectorObj.transform.localEulerAngles = new Vector3(0, -180f, 0);
		// Moved to the layer named UI, children included, so it renders with the rest of this
		// popup.
		GameUtiles.ChangeLayersRecursively(deckProtectorObj.transform, GameUtiles.en_layer.UI.ToString());
		deckProtectorObj.SetActive(true);
		deckProtectorObj.transform.localScale = Vector3.one*120f;
		
		// Waits one frame before reading the deck index and name.
		yield return null;
		
		int _tameridx = (int)Singleton<GameData>.GetInstance.tamerIndex;
		
		_usedDeckIdx = Singleton<GameData>.GetInstance.characterList[_tameridx].GetDeckIndex();
		
		string _deckName = string.Empty;
		// Starter deck: localized name, and no disabled mark since it is never checked.
		if(_usedDeckIdx == -1) {
			_deckName = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("StarterDeck");
			disableimg.SetActive(false);
		} else { 
			
			_deckName = Singleton<GameData>.GetInstance.characterList[_tameridx].deckList[_usedDeckIdx].name;
			if(Singleton<GameData>.GetInstance.characterList[_tameridx].deckList[_usedDeckIdx].CheckEnable()) {
				disableimg.SetActive(false);
			} else {
				disableimg.SetActive(true);
			}
		}
		DeckNameTxt.text = _deckName;
	}

	/// <summary>
	/// Reads the tamer's row in _tamerSkillDictionary: column 3 becomes the name, 7 (trimmed) the
	/// sprite, 5 the mana text, and 4 is parsed as the key into _skillDictionary, whose column 2
	/// gives the explanation. Convert.ToInt32 throws if column 4 is not numeric.
	/// </summary>
	private void RefreshTamerSkill()
	{
		HideSkillExplain();

		int tameridx = (int)Singleton<GameData>.GetInstance.tamerIndex;

		skillNameTxt.text = Singleton<AssetManager>.GetInstance._tamerSkillDictionary[tameridx][3];
		tamerSkill_img.spriteName = Singleton<AssetManager>.GetInstance._tamerSkillDictionary[tameridx][7].Trim();
		skillManaTxt.text = Singleton<AssetManager>.GetInstance._tamerSkillDictionary[tameridx][5].ToString();
		int skillcsn = System.Convert.ToInt32(Singleton<AssetManager>.GetInstance._tamerSkillDictionary[tameridx][4].ToString());
		skillExplainTxt.text = Singleton<AssetManager>.GetInstance._skillDictionary[skillcsn][2].ToString();

		// The lobby tamer panel is refreshed only when that object exists in the scene.
		if(GameObject.Find("04_LobbyTamerInfo") != null)
		{
			GameObject.Find("04_LobbyTamerInfo").GetComponent<Control_LobbyTamer>().RefreshTamerInfo();
		}
	}

	#endregion

	#region 버튼 이벤트 처리입니다.

	/// <summary>
	/// StartCoroutine cannot run on an inactive GameObject, so the sound and scene load happen only
	/// while this popup is active; bClick is cleared either way.
	/// </summary>
	public void MoveToLobby()
	{
		if (gameObject.activeInHierarchy)
		{
			StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));
			if(deckProtectorObj != null) {
				deckProtectorObj.SetActive(false);
			}

			deckProtectorObj.transform.parent = GameObject.Find("ResourceManager").transform;

			// Cleared so the next InitializeUI does not force friend mode again.
			Singleton<GameUtiles>.GetInstance.bMoveFriendBattle = false;


			// Records this screen as the previous scene before the lobby loads.
			Singleton<GameUtiles>.GetInstance.beforeScene = GameElements.en_subScene.BattleSet;
			StartCoroutine(Singleton<SceneControlManager>.GetInstance.LoadSceneLevel(GameElements.en_subScene.Lobby));		// 로비신 이동
		}

		bClick = false;
	}
	
	public void MoveToShop()
	{
		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));
		StartCoroutine(Singleton<SceneControlManager>.GetInstance.LoadSceneLevel(GameElements.en_scene.Shop));
	}
	

	/// <summary>
	/// Invoke calls MoveToEditDeckScene2 by name after 0.5s, loading the card deck scene.
	/// </summary>
	public void MoveToEditDeckScene() {
		Invoke("MoveToEditDeckScene2", 0.5f);
	}

	private void MoveToEditDeckScene2() {
		StartCoroutine(Singleton<SceneControlManager>.GetInstance.LoadSceneLevel(GameElements.en_scene.CardDeck));
	}

	#endregion
	
	#region 대전전 저장처리 관련입니다.
	/// <summary>
	/// Three cases: friend mode asks for confirmation before BreakRoom; a pending normal or rank
	/// match is cancelled and _outScene marks the exit for HideModal; otherwise it goes straight to
	/// the lobby.
	/// </summary>
	public void OnButtonDown_Close()		// 처음 배틀 준비 화면으로 돌아감
	{
		//우선 더블 클릭 방지
		if(bClick)
			return;
		bClick = true;

		if(GameData.GameMode == GameElements.en_mode.multiPlay_friend)		// 친구 간의 대전이면
		{
			CustomDialog dialog = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"),Singleton<LocalizationManager>.GetInstance.GetLanguageValue("FriendBattleBreak"), false);
                                                                      dialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnCancel"), ButtonColorType.GRAY);  	// 이렇게 버튼을 2개로 만들 수 있습니다.
			dialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(new EventDelegate.Callback(BreakRoom)), ButtonColorType.GRAY);
			// Released at once because the dialog buttons handle what comes next.
			bClick = false;
		}
		else if (bWaitconnectEnemy == true)		// 친구 이외의 대전에서는 배틀시작한지(상대 기다리고 있는 상황) 아닌지(상대기다리는 모드 아님) 보고 행동한다.
		{
			if ((GameData.GameMode == GameElements.en_mode.multiPlay_normal) || (GameData.GameMode == GameElements.en_mode.multiPlay_rank))	// 일반대전과 랭크전은 전투 완료 시점 이후에만 취소 가능하다.
			{
				// While the cancel is pending bClick stays true; HideModal clears it and then
				// reruns this method through _outScene.
				int _battletype = (int)GameData.GameMode;
				
				_outScene = true;

				Singleton<NetworkManager>.GetInstance.SendCancelPartialBattle(_battletype);
			}
		}
		else		// 친구 이외의 대전이며, 대전 시작전의 상황으로 화면 이동 가능하다.
		{
			MoveToLobby();
		}
	}

	/// <summary>
	/// Called from the confirm button of the friend-break dialog; sends req_fmr with si 3 and the
	/// friend's f_usn, then leaves via MoveToLobby.
	/// </summary>
	private void	BreakRoom()
	{
		Dictionary<string, object> param = new Dictionary<string, object>();
		
		// isStart
		param.Add("si", 3);			// 방어측인 대화 상대자에게는 3미션을 전송한다.
		param.Add("f_usn", Singleton<GameUtiles>.GetInstance.friend_usn);

		Dictionary<string, object> req_msg = new Dictionary<string, object>();		
		req_msg.Add("cmd", "req_fmr");
		req_msg.Add("param", param);
		
		Singleton<NetworkManager>.GetInstance.compo_Lobby.Send(Json.Serialize(req_msg).ToString());

		MoveToLobby();
	}

	
	/// <summary>
	/// Reruns RefreshUI so a deck chosen in the scroll shows up, then sends the scroll back.
	/// </summary>
	public void OnButtonDown_Back() {
		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));
		StartCoroutine(RefreshUI());
		PopupScroll.GetComponent<Control_BattleSetSroll>().BackToOrigin();
	}

	/// <summary>
	/// Read by SendPlayBattlePacket after its wait; while true the enter button stays hidden.
	/// </summary>
	public bool matchSuc;

	/// <summary>
	/// Checks run in order: the mission 0 block for normal battles, then deck completeness for
	/// custom decks, then either cancelling a pending match (the button reads BtnCancel while
	/// waiting) or starting one.
	/// </summary>
	public void OnButtonDown_EnterGame()
	{
		if(bClick) {// 더블 방지
			return;
		}

		bClick = true;
		
		{
			StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));

			/// 행운 경로 (일반 대전 처음 출전 1회 과 연습전은 제외됩니다.)
			if(Singleton<MissionManager>.GetInstance.CheckContain_IDX_Mission(0) != null && GameData.GameMode == GameElements.en_mode.multiPlay_normal)
			{
				CustomDialog dialog = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"),Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Practice5"), false);
				dialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);
				bWaitconnectEnemy = false;
				bClick = false;
				return;
			}

			// The starter deck (-1) skips the 30-card check.
			if(_usedDeckIdx != -1)
			{
                if (CheckDeckEnable() == false) 
				{
					if(GameData.GameMode == GameElements.en_mode.multiPlay_friend){
						CustomDialog dialog = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"),Singleton<LocalizationManager>.GetInstance.GetLanguageValue("F_IncompleteBattleSet"), false);
						dialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GREEN);
						bClick = false;
					} else{
						// Outside friend mode the dialog offers Cancel, which calls HideModal and
						// resets bClick, or Confirm, which goes to deck editing.
						CustomDialog dialog = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"),Singleton<LocalizationManager>.GetInstance.GetLanguageValue("incompleteDeck"), false);
						dialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnCancel"), new EventDelegate(new EventDelegate.Callback(HideModal)), ButtonColorType.RED);
						dialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(new EventDelegate.Callback(MoveToEditDeckScene)), ButtonColorType.GREEN);

					}
					return;
				}
			}
			
			if(bWaitconnectEnemy == true)
			{
				TryToCancelEnterBattle();
			}
			else
			{
				if (GameData.GameMode == GameElements.en_mode.practice)
				{
					int _battletype = (int)GameData.GameMode;
				
					Dictionary<string, object> param = new Dictionary<string, object>();
					param.Add("bt", _battletype);
					Dictionary<string, object> req_msg = new Dictionary<string, object>();
					req_msg.Add("cmd", "cpb");
					req_msg.Add("param", param);
				}
				PlayGameMode(false);
			}
		}
	}

	/// <summary>
	/// A deck counts as complete only with exactly 30 comma-separated entries. For example,
	/// "1,2,3" gives 3 and fails. An empty string still splits into one entry, so it fails as well.
	/// </summary>
	bool CheckDeckEnable()
	{
		int _tameridx = (int)Singleton<GameData>.GetInstance.tamerIndex;
		// Trim removes only outer whitespace, so a trailing comma counts: "1,...,30," splits into
		// 31 entries and fails.
		var _deckcard = (Singleton<GameData>.GetInstance.characterList[_tameridx].deckList[_usedDeckIdx].card ?? string.Empty).Trim().Split(','); 
		
		if(_deckcard.Length != 30)
		{
			return false;
		}
		return true;
	}

	public void OnButtonDown_TamerSetting()
	{
		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));
		StartCoroutine(Singleton<BattleSetSceneAniMnager>.GetInstance.ShowTamerSetting());
	}

	
	/// <summary>
	/// Creates the tamer setting prefab from Resources, parents it under this popup with the same
	/// local scale, and initializes it with 0.
	/// </summary>
	public void AppearTamerSetting()
	{
		GameObject tamerSetting = Instantiate(Resources.Load("Prefabs/BattleSetting/Popup_TamerSetting"), Vector3.zero, Quaternion.identity) as GameObject;
		tamerSetting.transform.parent = transform;
		tamerSetting.transform.localScale = transform.localScale;
		tamerSetting.GetComponent<TamerSetSceneManager>().Initialized(0);
	}
	#endregion

	#region 전투 관련 부분입니다.
	/// <summary>
	/// Practice loads the battle scene, normal and rank start matchmaking, friend waits for the
	/// partner; none and other modes start nothing. The tutorial UI is reset in every case while a
	/// tutorial is playing.
	/// </summary>
	void PlayGameMode(bool needDeckMake)
	{
		switch(GameData.GameMode)
		{
		case GameElements.en_mode.practice:	// 연습전
			Singleton<SceneControlManager>.GetInstance.bAniScalePopup = true;
			StartCoroutine(StartSinglePlay());
			break;
		case GameElements.en_mode.multiPlay_normal:
			StartMultiPlay();
			break;
		case GameElements.en_mode.multiPlay_friend:
			WaitFriendMatch();
			break;
		case GameElements.en_mode.multiPlay_rank:
			StartMultiPlay();
			break;
		default:
			break;
		}


		if(Singleton<TutorialManager>.GetInstance._isTutorialPlay)
		{
			Singleton<TutorialManager>.GetInstance.tutoUICpmpo.InitTutoriaUI();
		}
	}

	/// <summary>
	/// Played forward by StartSinglePlay before the battle scene loads.
	/// </summary>
	public TweenAlpha balckBGCompo;

	/// <summary>
	/// Shows the loading dialog and plays the fade, waits 1.5s, then loads the battle scene.
	/// </summary>
	IEnumerator StartSinglePlay()
	{
		Singleton<DialogManager>.GetInstance.EnabledLoadingDialog(0);
		balckBGCompo.PlayForward();
		yield return new WaitForSeconds(1.5f);
		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));

		StartCoroutine(Singleton<SceneControlManager>.GetInstance.LoadSceneLevel(GameElements.en_scene.Battle));


	}

	/// <summary>
	/// Rewinds the block tween so repeated starts fade again. Only normal and rank turn the enter
	/// button into a cancel button here.
	/// </summary>
	void StartMultiPlay()
	{
		_blockBG.SetActive(true);
		_blockBG.transform.GetChild(0).GetComponent<TweenAlpha>().ResetToBeginning();
		_blockBG.transform.GetChild(0).GetComponent<TweenAlpha>().PlayForward();
		
		
		if(bWaitconnectEnemy == false)
		{
			if ((GameData.GameMode == GameElements.en_mode.multiPlay_normal) || (GameData.GameMode == GameElements.en_mode.multiPlay_rank))
			{
				bWaitconnectEnemy = true;
				
				Button_readytxt.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnCancel");
				Button_readyBG.spriteName = "button_play2_4";
			}
		}
		
		Singleton<SceneControlManager>.GetInstance.lobbyStatus = SceneControlManager.en_Lobby_status.battleReady;
		
		// Started by name, the form that StopCoroutine(string) can stop.
		StartCoroutine("SendPlayBattlePacket");
	}
	
	/// <summary>
	/// Sends a single req_fmr request with si 1; unlike StartMultiPlay no packet coroutine runs,
	/// and the enter button stays visible so it can cancel through TryToCancelEnterBattle.
	/// </summary>
	void WaitFriendMatch()
	{
		_blockBG.SetActive(true);
		_blockBG.transform.GetChild(0).GetComponent<TweenAlpha>().ResetToBeginning();
		_blockBG.transform.GetChild(0).GetComponent<TweenAlpha>().PlayForward();
		
		
		if(bWaitconnectEnemy == false)
		{
			bWaitconnectEnemy = true;


			Dictionary<string, object> param = new Dictionary<string, object>();
			
			// isStart
			param.Add("si", 1);			// 공격측인 주최자에게는 1미션을 전송한다.
			param.Add("f_usn", Singleton<GameUtiles>.GetInstance.friend_usn);
			
			Dictionary<string, object> req_msg = new Dictionary<string, object>();		
			req_msg.Add("cmd", "req_fmr");
			req_msg.Add("param", param);
			
			Singleton<NetworkManager>.GetInstance.compo_Lobby.Send(Json.Serialize(req_msg).ToString());




			bWaitconnectEnemy = true;
			Button_readytxt.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnCancel");
			Button_readyBG.spriteName = "button_play2_4";
		}
	}

	/// <summary>
	/// Timeline: the enter button hides at t=0, the "pb" request goes out at t=1 with bt as the
	/// mode number and sr 0, and at t=6 the guard is released and the button returns unless
	/// matchSuc is true.
	/// </summary>
	IEnumerator SendPlayBattlePacket()
	{
		Button_EnterGame.SetActive(false);

		yield return new WaitForSeconds(1f);

		int _battleType = (int)GameData.GameMode;
		int searchRange = 0;

		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("bt", _battleType);
		param.Add("sr", searchRange);

		Dictionary<string, object> req_msg = new Dictionary<string, object>();
		req_msg.Add("cmd", "pb");
		req_msg.Add("param", param);

		Singleton<NetworkManager>.GetInstance.compo_Lobby.Send(Json.Serialize(req_msg).ToString());

		yield return new WaitForSeconds(5f);

		bClick = false;

		if (matchSuc == false)
		{
			Button_EnterGame.SetActive(true);
		}
	}

	/// <summary>
	/// Loads nothing when the trimmed name is "-1"; for example " -1 " is skipped.
	/// </summary>
	IEnumerator SetTamer3DObj(string name, Transform _parent, Vector3 _position, Vector3 _angle, Vector3 _scale, string _setName = "")
	{
		name = name.Trim();

		if (!name.Equals("-1"))
		{
			yield return StartCoroutine(Singleton<AssetManager>.GetInstance.LoadTamer3DModelAsset(name, null, _parent, _position, _angle, _scale));
		}
	}

	/// <summary>
	/// Same "-1" rule as SetTamer3DObj, passing the item tab and target object on to the asset
	/// loader.
	/// </summary>
	IEnumerator SetItem3DObj(int _tab, string name, GameObject _parent, Vector3 _position, Vector3 _angle, Vector3 _scale, GameObject _obj3D)
	{
		name = name.Trim();

		if (!name.Equals("-1"))
		{
			yield return StartCoroutine(Singleton<AssetManager>.GetInstance.LoadShopItem3DModelAsset(_tab, name, _parent.transform, _position, _angle, _scale, _obj3D));
		}
	}

	/// <summary>
	/// Returns the screen to idle: hides the block background, clears both flags and restores the
	/// ready button. Practice and none keep their current label.
	/// </summary>
	public void HideModal()
	{
		_blockBG.SetActive(false);

		bClick = false;
		bWaitconnectEnemy = false;

		Button_readyBG.spriteName = "button_play2_3";

		if ((GameData.GameMode == GameElements.en_mode.multiPlay_normal) || (GameData.GameMode == GameElements.en_mode.multiPlay_rank))
		{
			Button_readytxt.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("startBattle");
		}
		else if (GameData.GameMode == GameElements.en_mode.multiPlay_friend)
		{
			Button_readytxt.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("ReadyToBattle");
		}

		// Completes an exit requested during a pending cancel; see _outScene.
		if (_outScene == true)
		{
			OnButtonDown_Close();
		}

		Singleton<SceneControlManager>.GetInstance.lobbyStatus = SceneControlManager.en_Lobby_status.battleSet_main;
	}

	/// <summary>
	/// Offers Cancel, which returns to idle through HideModal, or retry, which calls
	/// TryToCancelEnterBattle again.
	/// </summary>
	public void FailToBattleCancel()
	{
		CustomDialog dialog = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"), "배틀 참가 취소를 실패했습니다.", false);
		dialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnCancel"), new EventDelegate(new EventDelegate.Callback(HideModal)), ButtonColorType.RED);
		dialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("reTry"), new EventDelegate(new EventDelegate.Callback(TryToCancelEnterBattle)), ButtonColorType.GRAY);
	}

	/// <summary>
	/// Normal and rank cancel through SendCancelPartialBattle; friend mode sends req_fmr instead.
	/// Practice and none send nothing.
	/// </summary>
	void TryToCancelEnterBattle()
	{
		int _battletype = (int)GameData.GameMode;

		if ((GameData.GameMode == GameElements.en_mode.multiPlay_normal) || (GameData.GameMode == GameElements.en_mode.multiPlay_rank))
		{
			Singleton<NetworkManager>.GetInstance.SendCancelPartialBattle(_battletype);
		}
		else if (GameData.GameMode == GameElements.en_mode.multiPlay_friend)
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			// Here si carries the numeric game mode, unlike WaitFriendMatch and BreakRoom.
			param.Add("si", _battletype);
			param.Add("f_usn", Singleton<GameUtiles>.GetInstance.friend_usn);

			Dictionary<string, object> req_msg = new Dictionary<string, object>();
			req_msg.Add("cmd", "req_fmr");
			req_msg.Add("param", param);

			Singleton<NetworkManager>.GetInstance.compo_Lobby.Send(Json.Serialize(req_msg).ToString());
		}
	}

	/// <summary>
	/// Lets other code see whether a match request is pending.
	/// </summary>
	public bool isWaitEnemy()
	{
		return bWaitconnectEnemy;
	}

	/// <summary>
	/// Releases the double-press guard from outside this class.
	/// </summary>
	public void InitClick()
	{
		bClick = false;
	}
	#endregion
}
