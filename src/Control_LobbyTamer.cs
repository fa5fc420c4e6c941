/*
 * Drives the lobby's character picker. Awake reads the saved selection and the character count.
 * Link3DObj moves the preloaded 3D character models under the TamerParent object and shows only
 * the selected one, and the previous and next buttons step the index with wrap-around. Each change
 * goes through ChangeTamer, which reports the choice to GameData and other screens, updates the
 * name, level, element and experience widgets, and ends in BackToPosition, which shows the new
 * model with a scale tween. The _isClick flag works as a lock: it stays set from a button press
 * until BackToPosition runs, so presses during a switch are ignored.
 */
using UnityEngine;

public class Control_LobbyTamer : MonoBehaviour 
{
	UITweener.Method		method;

    public UILabel			_tamerName_txt;
    public UILabel			_tamerLV_txt;
	public UISprite			_generic_img;
	public UISprite			_generic_BG;
	public UISprite			_tamerEXP;
	
	public GameObject[]		TamerObj;
	GameObject              MainTamerObj;

	GameObject				tamer_parent;
	Vector3					tamer_scale;
	
	private Camera          _mainCamera;
	private	int				_wholeIndex;
	private int				_tamer_idx;
    private bool			bChangeTamer;
	private bool			_isClick;
	
    void Awake ()
    {
		// PlayerPrefs returns 0 when the key is absent, so a first run starts on the first
		// character; the int is cast straight to the character enum and later used as a list
		// index.
		Singleton<GameData>.GetInstance.tamerIndex = (GameElements.en_character)PlayerPrefs.GetInt("UserTamerIndex");
		_tamer_idx = (int)Singleton<GameData>.GetInstance.tamerIndex;
		_wholeIndex = Singleton<GameData>.GetInstance.characterList.Count;

		TamerObj = new GameObject[_wholeIndex];
		tamer_scale = Vector3.one;
		
		bChangeTamer = false;
		// Starts locked, so the arrow buttons do nothing until Link3DObj has filled TamerObj and
		// cleared the flag.
		_isClick	 = true;
		_mainCamera = GameObject.Find("MainCamera").camera;
		
		tamer_parent = GameObject.Find("TamerParent");
    }

	public void Link3DObj()
	{		
		Singleton<BattleSetSceneAniMnager>.GetInstance.Link3DObj();
		
		for(int i = 0; i < TamerObj.Length; i++)
		{
			// Relies on ResourceManager holding at least as many models as characterList has
			// entries, since the array length came from that count.
			TamerObj[i] = Singleton<ResourceManager>.GetInstance.Tamer3DObj[i];
			TamerObj[i].transform.parent = tamer_parent.transform;
			TamerObj[i].transform.localPosition = new Vector3(0.0f,-0.7f,0.0f);
			TamerObj[i].transform.localEulerAngles = Vector3.down * 180.0f;
			TamerObj[i].GetComponent<BoxCollider>().enabled = true;
			

			// Only the selected model keeps its scale and stays active; the others are zero-scaled
			// and disabled until a button picks them.
			if( i == (int)Singleton<GameData>.GetInstance.tamerIndex)
			{
				TamerObj[i].transform.localScale = tamer_scale;
				MainTamerObj = TamerObj[i];
				TamerObj[i].SetActive(true);

				// bChangeTamer is still false here, so this refresh updates the widgets without
				// spawning the change effects.
				RefreshTamerInfo();
			}
			else 
			{
				TamerObj[i].transform.localScale = Vector3.zero;
				TamerObj[i].SetActive(false);
			}
		}
		transform.localScale = Vector3.one * Singleton<GameUtiles>.GetInstance.GetScreenRate();
		_isClick = false;

		BackToPosition();	
	}
	
    public void OnButtonDown_Pre()
	{	
		if(_isClick)
			return;
		
		_isClick = true;
		
		// Hides the outgoing model before the index moves; BackToPosition later shows the model at
		// the new index.
		MainTamerObj.transform.localScale = Vector3.zero;
		MainTamerObj.SetActive(false);
		
        _tamer_idx--;
        // Wraps below zero to the last character: with 4 characters, index 0 becomes -1 and then
        // 3.
        if (_tamer_idx == -1)
        {
            _tamer_idx = _wholeIndex -1;
        }

        // Set so that the following RefreshTamerInfo spawns the change effects once, after which
        // it clears the flag.
        bChangeTamer = true;
        ChangeTamer();
    }
	
	public void OnButtonDown_Next()
	{
		if(_isClick)
			return;
		
		_isClick = true;
		
		MainTamerObj.transform.localScale = Vector3.zero;
		MainTamerObj.SetActive(false);
		
		_tamer_idx++;
        // Wraps past the end to the first character: with 4 characters, index 3 becomes 4 and then
        // 0.
        if (_tamer_idx == _wholeIndex)
        {
            _tamer_idx = 0;
        }

        bChangeTamer = true;
        ChangeTamer();
    }

    private void ChangeTamer()
    {
		if(GameObject.Find("TamerParent") != null)
		{
        	// Tells the TamerClickListener on TamerParent about the switch, only when that object
        	// exists.
        	GameObject.Find("TamerParent").GetComponent<TamerClickListener>().ChangeTamer();
		}

        Singleton<GameData>.GetInstance.SetMainTameridx((GameElements.en_character)_tamer_idx);
		// Outside the lobby scene, the battle-setting popup, if open, is refreshed here as a
		// coroutine; in the lobby, RefreshTamerInfo makes that call instead.
		if(!Singleton<BattleSetSceneAniMnager>.GetInstance.bLobbyScene)
		{
			if(Singleton<BattleSetSceneAniMnager>.GetInstance.BattleSettingScene != null)
				StartCoroutine( Singleton<BattleSetSceneAniMnager>.GetInstance.BattleSettingScene.GetComponent<Control_PopUp_CardBattleSetting>().RefreshUI() );
		}
        RefreshTamerInfo();
		
		StartCoroutine( Singleton<AudioManager>.GetInstance.SetAudioClip("Lobby_Character_Change",0.001f, 1.0f));
		// With missionShow set, the parent first shrinks to zero over 0.1 seconds and
		// BackToPosition runs from the tween's finish callback, so _isClick stays set until then;
		// otherwise BackToPosition runs at once.
		if(Singleton<GameData>.GetInstance.missionShow)
		{
			TweenScale tween = TweenScale.Begin(tamer_parent,0.1f, Vector3.zero);
			tween.method = method;
			tween.eventReceiver	= gameObject;
			tween.callWhenFinished = "BackToPosition";
		}
		else
		{
			BackToPosition();	
		}
    }
	
    public void RefreshTamerInfo()
	{
        if (bChangeTamer)
		{			
			// Each spawned effect is found by its clone name and renamed at once, so the next
			// change's GameObject.Find matches the new instance rather than an older one.
			Singleton<AssetManager>.GetInstance.LoadEffect("06_Ui_lobby_tinkleEffect_boom",
				GameObject.Find("UI Root (2D)").transform, Vector3.zero, false, true, true, GameUtiles.en_layer.none);
			GameObject effect1 = GameObject.Find("06_Ui_lobby_tinkleEffect_boom(Clone)");
			effect1.name = "effect_" + Time.deltaTime.ToString();
			effect1.transform.localScale = Vector3.one * 300.0f;

			Singleton<AssetManager>.GetInstance.LoadEffect("30_Robi_Character_change",
				GameObject.Find("3D_GameBoard").transform, Vector3.zero, false, true, true, GameUtiles.en_layer.none);
			GameObject effect2 = GameObject.Find("30_Robi_Character_change(Clone)");
			effect2.name = "effect_" + Time.deltaTime.ToString();
			effect2.transform.localPosition = new Vector3(0.0f, 0.135f, -1.8f);
		}
		
        bChangeTamer = false;
		
		// The element sprite, background and name come from GameData tables indexed by the same
		// _tamer_idx, so each table needs an entry per character.
		_generic_img.spriteName = "icon_ele_" + Singleton<GameData>.GetInstance.txt_TamerElement[_tamer_idx];
		_generic_BG.spriteName = "character_bg_" + Singleton<GameData>.GetInstance.txt_TamerElement[_tamer_idx];
        _tamerName_txt.text = Singleton<GameData>.GetInstance.txt_tamerName[_tamer_idx].ToString();
        _tamerLV_txt.text = Singleton<GameData>.GetInstance.characterList[_tamer_idx].level.ToString();
		// Experience is divided by level*2+4, which this bar treats as full; at level 3 that
		// divisor is 10.
		_tamerEXP.fillAmount = Singleton<GameData>.GetInstance.characterList[_tamer_idx].exp / (Singleton<GameData>.GetInstance.characterList[_tamer_idx].level*2 +4);
			
		if(Singleton<BattleSetSceneAniMnager>.GetInstance.bLobbyScene)
		{
			if(Singleton<BattleSetSceneAniMnager>.GetInstance.BattleSettingScene != null)
				Singleton<BattleSetSceneAniMnager>.GetInstance.BattleSettingScene.GetComponent<Control_PopUp_CardBattleSetting>().RefreshUI();
		}
    }
	
	void BackToPosition()
	{
		// Restores the chosen model's scale and collapses the parent to zero, so the tween below
		// grows the whole group from nothing to full size in 0.1 seconds.
		TamerObj[_tamer_idx].transform.localScale = tamer_scale;
		tamer_parent.transform.localScale = Vector3.zero;
		
		MainTamerObj = TamerObj[_tamer_idx];
		MainTamerObj.SetActive(true);
		PlayerPrefs.SetInt("TamerIndex", _tamer_idx);
				
		TweenScale tween = TweenScale.Begin(tamer_parent,0.1f, Vector3.one);
		tween.method = method;
		tween.eventReceiver	= gameObject;
		// Unlocking here ends the switch that a button press started.
		_isClick = false;
	}	
}
