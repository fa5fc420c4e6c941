/*
 * Switches the screen between the lobby and the 2D battle-setting view, and plays UITweener
 * animations that slide the title bar and the side panels in and out. Link3DObj parents the
 * background objects held by ResourceManager under BackgroundParent before the switching
 * coroutines toggle them. SceneEnterAni hides the lobby objects and shows the battle-set objects.
 * It then runs the title, left and right slide-ins in parallel while it waits for the
 * battle-setting popup to initialise. Leaving goes through BattleSetSceneOutAni, and _screenRate
 * scales most horizontal tween targets.
 */
using UnityEngine;
using System.Collections;

//======================================================
// 2D 배틀 세팅창 과 로비화면과의 인터렉션
//======================================================
public class BattleSetSceneAniMnager : Singleton<BattleSetSceneAniMnager>
{
	/// <summary>
	/// True while the lobby is showing. Start, GotoLobbyScene and SceneOutBGAni set it, and
	/// SceneEnterAni clears it.
	/// </summary>
	public bool bLobbyScene;
	/// <summary>
	/// Chooses the exit path in BattleSetSceneOutAni. SceneEnterAni resets it to false.
	/// </summary>
	public bool bLoadScroll;

	public GameObject TitleBarObj;
	public GameObject LeftInfoObj;
	public GameObject RightInfoObj;

	public GameObject BackgroundParent;
	public GameObject LobbyBG;
	public GameObject BattleSetBG;
	
	public GameObject BattleSettingScene;
	public GameObject postObg;
	public GameObject ChattingObj;
    
    public GameObject LobbyUI;
    public GameObject BattleSetUI;

	public GameObject _button_Close;
	public GameObject _button_Back;
    
	/// <summary>
	/// Not assigned anywhere in this class, so every tween here uses the enum's default curve.
	/// </summary>
	UITweener.Method method;
	UITweener.Method bounceInMethod = UITweener.Method.BounceIn;
	
	/// <summary>
	/// Cached in Start and multiplied into horizontal targets. For example, a rate of 1.5 gives a
	/// first left-panel target of -435 * 1.5 = -652.5.
	/// </summary>
	public float _screenRate;

	/// <summary>
	/// Each slide has two stages, 0.2 s and then 0.1 s. Each stage coroutine waits its own
	/// duration, so the stages play back to back over 0.3 s.
	/// </summary>
	private float _anispeed = 0.2f;
	private float _anispeed2 = 0.1f;

	public void Link3DObj()
	{
		// Both backgrounds are placed at the local origin of BackgroundParent, but only the lobby
		// background is switched on here.
		BattleSetBG = Singleton<ResourceManager>.GetInstance.BattleSetBGObj;
		BattleSetBG.transform.parent = BackgroundParent.transform;
		BattleSetBG.transform.localPosition = Vector3.zero;
		
		LobbyBG = Singleton<ResourceManager>.GetInstance.LobbyBGObj;
		LobbyBG.transform.parent = BackgroundParent.transform;
		LobbyBG.transform.localPosition = Vector3.zero;
		LobbyBG.SetActive( true );

		// The chat object is relinked only when the chat manager's object differs from the cached
		// one, which avoids reparenting it again.
		if(ChattingObj != Singleton<ChattingManager>.GetInstance.Chattingobj)
            LinkChatObject();
	}

    public void LinkChatObject()
    {
        ChattingObj = Singleton<ChattingManager>.GetInstance.Chattingobj;
        // GameObject.Find needs an active object named ChattingParent. Otherwise Find returns null
        // and reading .transform throws.
        ChattingObj.transform.parent = GameObject.Find("ChattingParent").transform;

        // Setting transform.parent keeps the world transform, so the local position and scale are
        // set explicitly afterwards.
        float x = 197.0f;
		ChattingObj.transform.localPosition = new Vector3(x, 0.0f, 0.0f);
        ChattingObj.transform.localScale = Vector3.one;
    }

    private void Start()
    {
		bLobbyScene = true;

		bLoadScroll = false;
		
		BackgroundParent.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

		// Read once here. InAniObjects asks GameUtiles again for its own scale.
		_screenRate = Singleton<GameUtiles>.GetInstance.GetScreenRate();
    }
    
    #region my_buttonAni
    public void OnButtonDown_ShowScroll()
	{
		// The close button is hidden before the exit runs. SceneEnterAni shows it again.
		_button_Close.SetActive( false );
		StartCoroutine( BattleSetSceneOutAni() );
	}
	
	public IEnumerator ShowTamerSetting()
	{
		// BattleSetSceneOutAni only waits 0.1 s before starting its sub-coroutines without
		// awaiting them. The tamer setting therefore appears while those animations are still
		// running.
		yield return StartCoroutine( BattleSetSceneOutAni() );
		
		if(Singleton<BattleSetSceneAniMnager>.GetInstance.BattleSettingScene != null)
		{
			Singleton<BattleSetSceneAniMnager>.GetInstance.BattleSettingScene.GetComponent<Control_PopUp_CardBattleSetting>().AppearTamerSetting();
		}
		yield return null;
	}

    #endregion

    public void BattleSceneEnterBGAni()
	{
		// Hidden on entry and shown again only by GotoLobbyScene.
		postObg.SetActive(false);
		
		StartCoroutine(SceneEnterAni());
	}

	public IEnumerator SceneEnterAni()
	{
        bLobbyScene = false;

		// LobbyBG is dereferenced on the next line, so this call must leave it assigned.
		if(LobbyBG == null)
			Singleton<LobbySceneManager>.GetInstance.pControl_LobbyTamer.Link3DObj();

        LobbyBG.SetActive(false);
        LobbyUI.SetActive(false);
		BattleSetBG.SetActive(true);
        BattleSetUI.SetActive(true);

        // Buttons and tweens start 0.1 s after the objects are swapped.
        yield return new WaitForSeconds(0.1f);
		
		_button_Close.SetActive( true );
		_button_Back.SetActive( false );
		if( bLoadScroll )
			bLoadScroll = false;

		// The three slides are started without waiting and run in parallel. Only InAniObjects is
		// awaited, so this coroutine can finish before the slides end.
		StartCoroutine(InTitleAni());
		StartCoroutine(InLeftAni());
		StartCoroutine(InRightAni());
        yield return StartCoroutine(InAniObjects());
	}

	public IEnumerator GotoLobbyScene()
	{
		// Differs from SceneOutBGAni only in showing postObg again and calling EnterAniFinished
		// instead of ResetOwl(true).
		postObg.SetActive(true);
		
		bLobbyScene = true;

        LobbyBG.SetActive(true);
        LobbyUI.SetActive(true);
        BattleSetBG.SetActive(false);
        BattleSetUI.SetActive(false);

        Singleton<LobbySceneManager>.GetInstance.RefreshLobbyInfo();
        Singleton<LobbySceneManager>.GetInstance.EnterAniFinished();
        // The lobby is refreshed first, and the scene-change manager is called 0.5 s later.
        yield return new WaitForSeconds(0.5f);
        Singleton<LobbySceneManager>.GetInstance.pSceneChangeManager.NoneAniEnterSceneAni();
	}

	public IEnumerator BattleSetSceneOutAni()
	{
		// When bLoadScroll is false, the screen returns fully to the lobby. When it is true, only
		// the side panels slide out, and the title and battle-set objects stay active.
		yield return new WaitForSeconds(0.1f);
		
		if(!bLoadScroll)
			StartCoroutine(SceneOutBGAni());
		else
		{
			StartCoroutine(OutLeftAni());
			StartCoroutine(OutRightAni());
		}
	}

	public IEnumerator SceneOutBGAni()
	{
		bLobbyScene = true;

        LobbyBG.SetActive(true);
        LobbyUI.SetActive(true);
        BattleSetBG.SetActive(false);
        BattleSetUI.SetActive(false);

		Singleton<LobbySceneManager>.GetInstance.RefreshLobbyInfo();
		Singleton<LobbySceneManager>.GetInstance.ResetOwl(true);
        yield return new WaitForSeconds(0.5f);
        Singleton<LobbySceneManager>.GetInstance.pSceneChangeManager.NoneAniEnterSceneAni();
	}

    //////////////////////////////////////////////////////////////////////////
    // 위로 열리는 Ani =>
	//////////////////////////////////////////////////////////////////////////
	IEnumerator InTitleAni()
	{
		// The title moves to y 300 over 0.2 s and then to y 320 over 0.1 s.
		yield return StartCoroutine ( InTitleAniObjMove() );
		yield return StartCoroutine ( InTitleAniObjMove2() );
	}
	
	IEnumerator InTitleAniObjMove()
	{
		TweenPosition tweenPosition = TweenPosition.Begin(TitleBarObj,
		                                                  _anispeed,
		                                                  new Vector3(0,300,0));
        tweenPosition.method = method;
        tweenPosition.eventReceiver = gameObject;
		yield return new WaitForSeconds(_anispeed);
	}
	
	IEnumerator InTitleAniObjMove2()
	{
		TweenPosition tweenPosition = TweenPosition.Begin(TitleBarObj,
		                                                  _anispeed2,
		                                                  new Vector3(0,320,0));
        tweenPosition.method = method;
        tweenPosition.eventReceiver = gameObject;
		yield return new WaitForSeconds(_anispeed2);
    }
	
    // 좌측
	IEnumerator InLeftAni()
	{
		yield return StartCoroutine ( InLeftAniObjMove() );
		yield return StartCoroutine ( InLeftAniObjMove2() );
	}
	IEnumerator InLeftAniObjMove()
	{
		// The left panel moves to -435 * _screenRate and then to -500 * _screenRate.
		TweenPosition tweenPosition = TweenPosition.Begin(LeftInfoObj,
		                                                  _anispeed,
		                                                  new Vector3(-435 * _screenRate, 0,0));
        tweenPosition.method = method;
        tweenPosition.eventReceiver = gameObject;
		yield return new WaitForSeconds(_anispeed);
	}
	IEnumerator InLeftAniObjMove2()
	{
		TweenPosition tweenPosition = TweenPosition.Begin(LeftInfoObj,
		                                                  _anispeed2,
		                                                  new Vector3(-500 * _screenRate, 0,0));
        tweenPosition.method = method;
        tweenPosition.eventReceiver = gameObject;
		yield return new WaitForSeconds(_anispeed2);
	}
	
	// 우측
	IEnumerator InRightAni()
	{
		yield return StartCoroutine ( InRightAniObjMove() );
		yield return StartCoroutine ( InRightAniObjMove2() );
	}
	IEnumerator InRightAniObjMove()
	{
		// The right panel moves to 300 * _screenRate and then to 320 * _screenRate.
		TweenPosition tweenPosition = TweenPosition.Begin(RightInfoObj,
		                                                  _anispeed,
		                                                  new Vector3( 300 * _screenRate, 0,0));
        tweenPosition.method = method;
        tweenPosition.eventReceiver = gameObject;
		yield return new WaitForSeconds(_anispeed);
	}
	IEnumerator InRightAniObjMove2()
	{
		TweenPosition tweenPosition = TweenPosition.Begin(RightInfoObj,
		                                                  _anispeed2,
		                                                  new Vector3(320 * _screenRate, 0,0));
        tweenPosition.method = method;
        tweenPosition.eventReceiver = gameObject;
		yield return new WaitForSeconds(_anispeed2);
	}
	
	/////////////////////////////////////////
	
	// 배틀셋팅창
	IEnumerator InAniObjects()
	{
		// The popup is set active before its InitializeUI coroutine is started on this manager and
		// awaited.
		if(BattleSettingScene != null)
		{
			if(!BattleSettingScene.activeInHierarchy)
				BattleSettingScene.SetActive(true);

			yield return StartCoroutine(BattleSettingScene.GetComponent<Control_PopUp_CardBattleSetting>().InitializeUI());
		}
		
		// The tamer info object is looked up by name and scaled to the screen rate over 0.05 s
		// after a 0.01 s delay. For example, a rate of 1.2 gives a scale of (1.2, 1.2, 1.2).
		TweenScale tweenScale = TweenScale.Begin(GameObject.Find("04_LobbyTamerInfo"),
		                                         0.05f,
		                                         Vector3.one * Singleton<GameUtiles>.GetInstance.GetScreenRate());
        tweenScale.method = method;
        tweenScale.eventReceiver = gameObject;
		tweenScale.delay = 0.01f;

        // The popup-scale flag is cleared and the loading dialog is closed only after the popup
        // has initialised.
        Singleton<SceneControlManager>.GetInstance.bAniScalePopup = false;

	    Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();
	}

	void EachInAniObjects(GameObject obj)
	{
		// Scales the given object to one over 0.1 s after a 0.01 s delay.
		TweenScale tween2 = TweenScale.Begin(obj,
		                                     0.1f,
		                                     new Vector3(1.0f, 1.0f, 1.0f));
        tween2.method = method;
        tween2.eventReceiver = gameObject;
		tween2.delay = 0.01f;
	}

    //////////////////////////////////////////////////////////////////////////
    // 밑으로 닫히는 Ani =>
	//////////////////////////////////////////////////////////////////////////
	IEnumerator OutTitleAni()
	{
		yield return StartCoroutine ( OutTitleAniObjMove() );
		yield return StartCoroutine ( OutTitleAniObjMove2() );
	}
	
	IEnumerator OutTitleAniObjMove()
	{
		// The title moves to y 300 and then up to y 450.
		TweenPosition tweenPosition = TweenPosition.Begin(TitleBarObj,
		                                                  _anispeed,
		                                                  new Vector3(0,300,0));
        tweenPosition.method = method;
        tweenPosition.eventReceiver = gameObject;
		yield return new WaitForSeconds(_anispeed);
	}
	
	IEnumerator OutTitleAniObjMove2()
	{
		TweenPosition tweenPosition = TweenPosition.Begin(TitleBarObj,
		                                                  _anispeed2,
		                                                  new Vector3(0,450,0));
        tweenPosition.method = method;
        tweenPosition.eventReceiver = gameObject;
		yield return new WaitForSeconds(_anispeed2);
	}
	
	// 좌측
	IEnumerator OutLeftAni()
	{
		yield return StartCoroutine ( OutLeftAniObjMove() );
		yield return StartCoroutine ( OutLeftAniObjMove2() );
	}
	IEnumerator OutLeftAniObjMove()
	{
		// The first stage is scaled by _screenRate, but the final -1200 is a fixed value.
		TweenPosition tweenPosition = TweenPosition.Begin(LeftInfoObj,
		                                                  _anispeed,
		                                                  new Vector3(-435 * _screenRate, 0,0));
        tweenPosition.method = method;
        tweenPosition.eventReceiver = gameObject;
		yield return new WaitForSeconds(_anispeed);
	}
	IEnumerator OutLeftAniObjMove2()
	{
		TweenPosition tweenPosition = TweenPosition.Begin(LeftInfoObj,
		                                                  _anispeed2,
		                                                  new Vector3(-1200,0,0));
        tweenPosition.method = method;
        tweenPosition.eventReceiver = gameObject;
		yield return new WaitForSeconds(_anispeed2);
	}
	
	// 우측
	IEnumerator OutRightAni()
	{
		yield return StartCoroutine ( OutRightAniObjMove() );
		yield return StartCoroutine ( OutRightAniObjMove2() );
	}
	
	IEnumerator OutRightAniObjMove()
	{
		// The first stage uses 285 * _screenRate, and the final 880 is not scaled.
		TweenPosition tweenPosition = TweenPosition.Begin(RightInfoObj,
		                                                  _anispeed,
		                                                  new Vector3(285 * _screenRate, 0,0));
        tweenPosition.method = method;
        tweenPosition.eventReceiver = gameObject;
		yield return new WaitForSeconds(_anispeed);
	}
	IEnumerator OutRightAniObjMove2()
	{
		TweenPosition tweenPosition = TweenPosition.Begin(RightInfoObj,
		                                                  _anispeed2,
		                                                  new Vector3( 880, 0,0));
        tweenPosition.method = method;
        tweenPosition.eventReceiver = gameObject;
		yield return new WaitForSeconds(_anispeed2);
	}
	
	/////////////////////////////////////////
	
	// 배틀셋팅창
	void EachOutAniObjects(GameObject obj)
	{
		// Shrinks the object to zero scale over 0.1 s, the reverse of EachInAniObjects.
		TweenScale tween2 = TweenScale.Begin(obj,
		                                     0.1f,
		                                     Vector3.zero);
        tween2.method = method;
        tween2.eventReceiver = gameObject;
		tween2.delay = 0.01f;
    }
}
