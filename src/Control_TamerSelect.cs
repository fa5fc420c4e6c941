/*
 * Drives a tamer picker in the card deck scene: a scrollable column of slot objects that slides
 * and scales in and out, plus a header that shows the chosen tamer's name, element icon and
 * banner. Opening runs as a chain of NGUI tween callbacks, from OnButtonDown_ShowTamer to ShowAni
 * to ShowSlot. Closing runs as coroutines, from HideTamerSlots to HideAni, and in the default book
 * mode on to AniFinish. _isAniNow is set when a chain starts and cleared when it ends, so
 * OnButtonDown_ShowTamer ignores presses while a transition runs. _selectTameridx starts from
 * GameData and is passed to CardDeckSetScene.SetEditTamer when the panel closes.
 */
using UnityEngine;
using System.Collections;

public class Control_TamerSelect : MonoBehaviour {

	public GameObject curTamerInfoObj;
	public UISprite	_bg;
	public UISprite	_tamer_element;
	public UISprite	_tamer_elementBG;
	public UILabel	_tamerName;

	public UIScrollView _scroll;
	public GameObject	block;
	public GameObject	_dragArea;
	private GameObject[] _slotTamer;

	/// <summary>
	/// True while a show or hide chain runs. It is cleared by ShowSlot, by HideAni in DISASSEMBLE
	/// and MANUFACTURE modes, or by AniFinish.
	/// </summary>
	public bool		_isAniNow;
	private bool	_isShow;
	private bool	isFinish;
	private int		_selectTameridx;

	/// <summary>
	/// Local y targets for _dragArea: 200 when hidden, -550 when the slot list is open.
	/// </summary>
	private int		_hideHeight;
	private int		_showHeight;

	/// <summary>
	/// X targets for the deck info group and for this panel, scaled by screen rate in Awake.
	/// </summary>
	private float posit_x;
	private float tamerPanel_x;

	// Use this for initialization
	void Awake () {
		_isShow = false;
		_isAniNow = false;
		_hideHeight = 200;
		_showHeight = -550;

		float screenRate = 1.0f;
		float extraVal = 0.1f;

		// At a rate of 0.99 or more, the rate is used unchanged. Below that, a small negative
		// offset is added. For example, a rate of 0.8 falls in the second band, so extraVal is
		// -0.025, posit_x is 470*0.775 = 364.25 and tamerPanel_x is 450*0.775 = 348.75.
		if(Singleton<GameUtiles>.GetInstance.GetScreenRate() >= 0.99f)
		{
			screenRate = Singleton<GameUtiles>.GetInstance.GetScreenRate();
			extraVal = 0;
		}
		else
		{
			screenRate = Singleton<GameUtiles>.GetInstance.GetScreenRate();
			float tmp_screenRate = Singleton<GameUtiles>.GetInstance.GetScreenRate();
			if(Singleton<GameUtiles>.GetInstance.GetScreenRate() > 0.85f)
			{
				extraVal = -0.05f;
			}
			else if(Singleton<GameUtiles>.GetInstance.GetScreenRate() > 0.75f)
			{
				extraVal = -0.025f;
			}
			else
			{
				extraVal = -0.1f;
			}
		}

		posit_x = 470*(screenRate+extraVal);
		tamerPanel_x = 450*(screenRate+extraVal);

		GameObject _slot		= Resources.Load("Prefabs/CardDeck/Slot_Tamer") as GameObject;
		_selectTameridx			= (int)Singleton<GameData>.GetInstance.tamerIndex;

		// One slot per characterList entry, and each slot's index is its tamer index.
		_slotTamer					= new GameObject[Singleton<GameData>.GetInstance.characterList.Count];
		_tamer_element.spriteName	= "icon_ele_"+Singleton<GameData>.GetInstance.txt_TamerElement[_selectTameridx];
		_tamer_elementBG.spriteName	= "character"+(_selectTameridx+1)+"_banner";

		_dragArea.transform.localPosition		= new Vector3(6,175,0);
		block.SetActive(false);
		for(int i=0; i<_slotTamer.Length; i++)
		{
			GameObject _slotTamerClone			= NGUITools.AddChild(_scroll.gameObject, _slot);
			// Slots are stacked 130 apart from y 300, so slot 2 sits at 40. They start at zero
			// scale and stay invisible until ShowSlot.
			_slotTamerClone.transform.localPosition		= new Vector3(0,  300- (i*130), 0);
			_slotTamerClone.transform.localScale		= Vector3.zero;		//벤치시 초기만 세팅
			_slotTamerClone.transform.name	= i+"_"+_slotTamerClone.name;
			_slotTamer[i] = _slotTamerClone;
			_slotTamer[i].GetComponent<Control_SelectTamerSlot>().InitializeUI(i);
		}
		_tamerName.text = Singleton<GameData>.GetInstance.txt_tamerName[_selectTameridx];
		// Y 170 is the header's resting position, and HideAni returns it there.
		TweenPosition tPosit			= TweenPosition.Begin(curTamerInfoObj, 0.1f, new Vector3(6,170,0));
		tPosit.method					= UITweener.Method.Linear;
		tPosit.delay					= 1f;
	}
	public void OnButtonDown_ShowTamer()
	{
		// Only the editTamer and main statuses toggle the panel. Any other status pushes the deck
		// info group up and closes the slots.
		if(Singleton<SceneControlManager>.GetInstance.cardbook_status == SceneControlManager.en_cardbook_status.editTamer ||
		   Singleton<SceneControlManager>.GetInstance.cardbook_status == SceneControlManager.en_cardbook_status.main)
		{
			if(_isAniNow)	return;
			_isAniNow										= true;
			_isShow											= !_isShow;
			
			// 버튼사운드
			StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1.0f));
			
			if(_isShow)
			{
				// With no deck case object, the toggle is undone and the busy flag is cleared, so
				// a later press can try again.
				if(Singleton<DeckUIAniManager>.GetInstance.deckCaseObj == null)
				{
				    _isShow	= !_isShow;
				    _isAniNow = false;
				    return;
				}
				Singleton<DeckUIAniManager>.GetInstance.deckCaseObj.SetActive(false);

				Singleton<CardDeckSetScene>.GetInstance.DeckInfoObj.SetActive(false);

				TweenPosition tPosit2							= TweenPosition.Begin(Singleton<CardDeckSetScene>.GetInstance.pCardDeckInfoGroup.gameObject, 0.1f, new Vector3(posit_x,460,0));
				tPosit2.eventReceiver							= gameObject;
				tPosit2.method									= UITweener.Method.Linear;
				
				// When this tween ends, it fires ShowAni through callWhenFinished, which continues
				// the opening chain.
				TweenPosition tPosit							= TweenPosition.Begin(curTamerInfoObj, 0.1f, new Vector3(6,160,0));
				tPosit.method									= UITweener.Method.Linear;
				tPosit.eventReceiver							= gameObject;
				tPosit.callWhenFinished							= "ShowAni";
				tPosit.delay									= 0.1f;
			}
			else
			{
				StartCoroutine(HideTamerSlots());
			}
		}
		else
		{
			TweenPosition tPosit2							= TweenPosition.Begin(Singleton<CardDeckSetScene>.GetInstance.pCardDeckInfoGroup.gameObject, 0.1f, new Vector3(posit_x,460,0));
			tPosit2.eventReceiver							= gameObject;
			tPosit2.method									= UITweener.Method.Linear;
			StartCoroutine(HideTamerSlots());
		}
	}
	/// <summary>
	/// Marks the book as in tamer editing, lifts the header to y 300 and drops _dragArea to
	/// _showHeight. When the drop finishes, it calls ShowSlot.
	/// </summary>
	private void ShowAni()
	{
		//slot show
		Singleton<SceneControlManager>.GetInstance.bAniScalePopup						= true;
		Singleton<SceneControlManager>.GetInstance.cardbook_status						= SceneControlManager.en_cardbook_status.editTamer;

		TweenPosition tPosit3							= TweenPosition.Begin(curTamerInfoObj, 0.1f, new Vector3(6,300,0));
		tPosit3.method									= UITweener.Method.Linear;
		tPosit3.delay									= 0.2f;

		TweenPosition tPosit							= TweenPosition.Begin(_dragArea, 0.1f, new Vector3(0,_showHeight,0));
		tPosit.method									= UITweener.Method.Linear;
		tPosit.eventReceiver							= gameObject;
		tPosit.delay									= 0.5f;
		tPosit.callWhenFinished							= "ShowSlot";
	}
	/// <summary>
	/// Clears _isAniNow as soon as the scale tweens are started, without waiting for them to end.
	/// </summary>
	private void ShowSlot()
	{
		for(int i=0; i<_slotTamer.Length; i++)
		{
			TweenScale tScale						= TweenScale.Begin(_slotTamer[i], 0.1f, Vector3.one);
			tScale.method							= UITweener.Method.BounceIn;
			tScale.delay							= 0.1f;
		}
		_isAniNow										= false;

		Singleton<SceneControlManager>.GetInstance.bAniScalePopup						= false;
	}
	/// <summary>
	/// Both tweens take a 0.1 s delay plus 0.1 s, so the 0.3 s wait lets them finish before HideAni
	/// starts.
	/// </summary>
	private IEnumerator HideTamerSlots()
	{
		for(int i=0; i<_slotTamer.Length; i++)
		{
			TweenScale tScale						= TweenScale.Begin(_slotTamer[i], 0.1f, Vector3.zero);
			tScale.eventReceiver					= gameObject;
			tScale.method							= UITweener.Method.BounceIn;
			tScale.delay							= 0.1f;
		}
		TweenPosition tPosit							= TweenPosition.Begin(_dragArea, 0.1f, new Vector3(0,_hideHeight,0));
		tPosit.method									= UITweener.Method.Linear;
		tPosit.eventReceiver							= gameObject;
		tPosit.delay									= 0.1f;

		yield return new WaitForSeconds(0.3f);

		StartCoroutine(HideAni());
	}
	private IEnumerator HideAni()
	{
		Singleton<CardDeckSetScene>.GetInstance.DeckInfoObj.SetActive(true);

		if(Singleton<DeckUIAniManager>.GetInstance.deckCaseObj != null)
		{
			// The header waits for SetEditTamer to finish. This step is skipped when there is no
			// deck case object.
			yield return StartCoroutine(Singleton<CardDeckSetScene>.GetInstance.SetEditTamer(_selectTameridx));
		}

		TweenPosition tPosit						= TweenPosition.Begin(curTamerInfoObj, 0.1f, new Vector3(6,170,0));
		tPosit.method									= UITweener.Method.Linear;
		tPosit.delay									= 0.4f;
		
		yield return new WaitForSeconds(0.5f);

		// DISASSEMBLE and MANUFACTURE end the chain here. Any other mode slides the deck info
		// group back, to y 150 and then to 160 in AniFinish.
		if(Singleton<DeckUIAniManager>.GetInstance.bBookEditMode == BookMode.DISASSEMBLE)
		{
			Singleton<CardDeckSetScene>.GetInstance.InitializeCardDeck();
			_isAniNow									= false;
		}
		else if(Singleton<DeckUIAniManager>.GetInstance.bBookEditMode == BookMode.MANUFACTURE)
		{
			Singleton<CardDeckSetScene>.GetInstance.pmydeckCardSortList.SetIncludeAllExceptStarterCardList();
			_isAniNow									= false;
		}
		else
		{
			TweenPosition tPosit2						= TweenPosition.Begin(Singleton<CardDeckSetScene>.GetInstance.pCardDeckInfoGroup.gameObject, 0.1f, new Vector3(posit_x,150,0));
			tPosit2.method									= UITweener.Method.Linear;
			tPosit2.eventReceiver						= gameObject;
			tPosit2.callWhenFinished					= "AniFinish";
			tPosit2.delay								= 0.6f;
		}
	}
	/// <summary>
	/// Ends the default-mode close: returns the card book status to main and allows the next press.
	/// </summary>
	private void AniFinish()
	{
		TweenPosition tPosit						= TweenPosition.Begin(Singleton<CardDeckSetScene>.GetInstance.pCardDeckInfoGroup.gameObject, 0.1f, new Vector3(posit_x,160,0));
		tPosit.method								= UITweener.Method.Linear;
		tPosit.eventReceiver						= gameObject;
		tPosit.delay								= 0.01f;
		
		Singleton<SceneControlManager>.GetInstance.bAniScalePopup						= false;	
		Singleton<SceneControlManager>.GetInstance.cardbook_status						= SceneControlManager.en_cardbook_status.main;
		_isAniNow									= false;
	}

	/// <summary>
	/// Called with a slot index. Picking the current tamer only closes the list. Otherwise the
	/// header is updated first, and HideAni passes the new index to SetEditTamer.
	/// </summary>
	public void SelectTamer(int _tameridx)
	{
		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1.0f));
		#region // 같으면 그냥 닫기
		_isShow										= false;
		_isAniNow									= true;
		if(_tameridx == _selectTameridx)
		{
			StartCoroutine(HideTamerSlots());
			return;
		}
		#endregion

		_selectTameridx								= _tameridx;
		_tamerName.text								= Singleton<GameData>.GetInstance.txt_tamerName[_selectTameridx];
		_tamer_element.spriteName					= "icon_ele_"+Singleton<GameData>.GetInstance.txt_TamerElement[_tameridx];
		_tamer_elementBG.spriteName					= "character"+(_selectTameridx+1)+"_banner";
		StartCoroutine(HideTamerSlots());
	}

	/// <summary>
	/// EDIT, EDITSET, DISASSEMBLE and MANUFACTURE place the panel at y 360, and every other mode at
	/// y 180. The latter two modes also show the back button.
	/// </summary>
	public void InitMode(BookMode _bookMode, float _delay = 0)
	{
		Vector3 posit;
		posit									= new Vector3();

		if(_bookMode == BookMode.EDIT || _bookMode == BookMode.EDITSET)
		{
			posit									= new Vector3(tamerPanel_x, 360, 0);
		}
		else if(_bookMode == BookMode.DISASSEMBLE)
		{
			Singleton<CardDeckSetScene>.GetInstance._buttonBack.SetActive(true);
			posit									= new Vector3(tamerPanel_x, 360, 0);
		}
		else if(_bookMode == BookMode.MANUFACTURE)
		{
			Singleton<CardDeckSetScene>.GetInstance._buttonBack.SetActive(true);
			posit									= new Vector3(tamerPanel_x, 360, 0);
		}
		else
		{
			posit									= new Vector3(tamerPanel_x, 180, 0);
		}
		
		TweenPosition tPosit						= TweenPosition.Begin(gameObject, 0.2f, posit);
		tPosit.method								= UITweener.Method.Linear;
		tPosit.delay								= _delay;
	}
	
	/// <summary>
	/// Closes the list without the button sound.
	/// </summary>
	public void HideSelectScroll()
	{
		isFinish									= true;
		_isShow                                     = false;
		StartCoroutine(HideTamerSlots());
	}

	public bool IsShowNow()
	{
		if(_isShow)	return true;
		return false;
	}
}
