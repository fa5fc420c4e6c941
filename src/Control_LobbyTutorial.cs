/*
 * Runs a step-by-step lobby tutorial. Each press of the skip button advances _tutorialStep, hides
 * the element highlighted in the previous step, shows the next one, and moves the comment box and
 * pointer arrow beside it. The text for each step comes from _tutorialComment at the same index.
 * _bwait blocks further presses until CheckWaitTime re-enables them half a second later. After the
 * last message, one more press shrinks the tutorial and sends SetDoneTutorial to this object when
 * the tween finishes.
 */
using UnityEngine;

public class Control_LobbyTutorial : MonoBehaviour 
{
	public	GameObject			_userProfile;
	
	public	GameObject			_rankingButton;
	public	GameObject			_postButton;
	public	GameObject			_socialButton;
	
	public	GameObject			_shopButton;		
	public	GameObject			_cardBookbutton;	
	public	GameObject			_characterbutton;	
	public	GameObject			_bettlebutton;
	
	public	GameObject			_uiMoney;
	public	GameObject			_settingbutton;	
	
	
	public	GameObject			_commentPocketObj;				
	public	GameObject			_commentEnter;				
	public	GameObject			_pocketArrow;
	public	GameObject			_pocketArrow_side;
	
	public UILabel				_commentTxt;
	public UILabel				_userName;
	
	private int					_tutorialStep;
	private bool				_bwait;
	private bool				_bFinish;
	
	/// <summary>
	/// Holds one message per step, from 0 to 11; step 12 reads none, because the finish flag stops
	/// RefreshComment.
	/// </summary>
	private string[] _tutorialComment = new string[]
	{
		"로비에 있는 기능에 대해서 살펴보도록 해요.",
		"캐릭터에 대한 정보를 표시합니다.",
		"유저의 다이아, 골드 정보, 누르면 상점으로 이동합니다.",
		"상점은 카드, 카드 프로텍터, 톡콘 등의 상품이 있는 곳입니다.",
		"카드의 정보 및 덱을 편성할 수 있습니다.",
		"캐릭터에 관련된 설정을 할 수 있습니다.",
		"일반전, 등급전, AI모드 등의 게임을 즐길 수 있습니다.",
		"게임 랭킹을 확인할 수 있습니다.",
		"우편에 관련된 시스템을 이용할 수 있습니다.",
		"친구에 관련된 시스템을 이용할 수 있습니다.",
		"게임 설정에 관련된 부분을 이용할 수 있습니다.",
		"튜토리얼을 모두 수행하셨습니다. 게임하세요. 당장 now"
	};
	
	void Start()
	{			
		_bwait = false;
		_bFinish = false;
		_tutorialStep = 0;
		
		_userName.text = Singleton<GameData>.GetInstance.user.nickname;
		
		// Step 0 only shows the opening message; no element is highlighted until the first press.
		_commentTxt.text = _tutorialComment[_tutorialStep];
	}
	
	public void OnButtonDown_Skip()
	{
		// Presses are ignored while a step is still settling, and for good once the finishing
		// tween has started, because _bwait is never cleared after step 12.
		if(_bwait)
			return;
		
		_bwait = true;
		// The continue prompt stays hidden until CheckWaitTime shows it again.
		_commentEnter.SetActive(false);
		
		_tutorialStep++;
		// Each case hides the element the previous step enabled before enabling its own, so the
		// earlier highlight never lingers.
		switch(_tutorialStep)
		{
		case 1:
			_commentPocketObj.transform.localPosition = new Vector3(-360.0f,105.0f,0.0f);
			
			_pocketArrow.SetActive(true);
			_pocketArrow.transform.localPosition = new Vector3(-128.0f, 81.5f,0.0f);
			break;
		case 2:
			_userProfile.SetActive(false);
			
			_uiMoney.SetActive(true);
			_commentPocketObj.transform.localPosition = new Vector3(360.0f,150.0f,0.0f);
			
			_pocketArrow.transform.localPosition = new Vector3(0.0f, 81.5f,0.0f);
			_pocketArrow.transform.localRotation = new Quaternion(0.0f,0.0f,180.0f,0.0f);
			break;
		case 3:
			_uiMoney.SetActive(false);
			
			_shopButton.SetActive(true);
			_commentPocketObj.transform.localPosition = new Vector3(-410.0f,-85.0f,0.0f);
			
			_pocketArrow.transform.localPosition = new Vector3(-115.0f, -77.5f,0.0f);
			// The identity rotation puts the arrow back to its step 1 facing.
			_pocketArrow.transform.localRotation = Quaternion.identity;
			break;
		case 4:
			_shopButton.SetActive(false);
			
			_cardBookbutton.SetActive(true);
			_commentPocketObj.transform.localPosition = new Vector3(-410.0f,-85.0f,0.0f);
			
			_pocketArrow.transform.localPosition = new Vector3(15.0f,-77.5f,0.0f);
			break;
		case 5:
			_cardBookbutton.SetActive(false);
			
			_characterbutton.SetActive(true);
			_commentPocketObj.transform.localPosition = new Vector3(-410.0f,-85.0f,0.0f);
			
			_pocketArrow.transform.localPosition = new Vector3(140.0f,-77.5f,0.0f);
			break;
		case 6:
			_characterbutton.SetActive(false);
			
			_bettlebutton.SetActive(true);
			_commentPocketObj.transform.localPosition = new Vector3(410.0f,-85.0f,0.0f);
			
			_pocketArrow.transform.localPosition = new Vector3(65.0f,-77.5f,0.0f);
			_pocketArrow.transform.localRotation = new Quaternion(0.0f,-180.0f,0.0f,0.0f);
			break;
		case 7:
			_bettlebutton.SetActive(false);
			
			_rankingButton.SetActive(true);
			_pocketArrow.SetActive(false);
			// Steps 7 to 9 point at the side buttons with the side arrow, moving the comment box
			// down 100 units per step (225, 125, 25).
			_pocketArrow_side.SetActive(true);
			_commentPocketObj.transform.localPosition = new Vector3(-265.0f,225.0f,0.0f);
			break;
		case 8:
			_rankingButton.SetActive(false);
			
			_postButton.SetActive(true);
			_commentPocketObj.transform.localPosition = new Vector3(-265.0f,125.0f,0.0f);
			break;
		case 9:
			_postButton.SetActive(false);
			
			_socialButton.SetActive(true);
			_commentPocketObj.transform.localPosition = new Vector3(-265.0f,25.0f,0.0f);
			break;
		case 10:
			_socialButton.SetActive(false);
			
			_settingbutton.SetActive(true);
			_pocketArrow_side.SetActive(false);
			// Step 10 switches back to the main arrow for the settings button.
			_pocketArrow.SetActive(true);
			
			_commentPocketObj.transform.localPosition = new Vector3(410.0f,150.0f,0.0f);
			
			_pocketArrow.transform.localPosition = new Vector3(135.0f, 81.5f,0.0f);
			_pocketArrow.transform.localRotation = new Quaternion(0.0f,0.0f,-180.0f,0.0f);
			break;
		case 11:
			_settingbutton.SetActive(false);
			
			_commentPocketObj.transform.localPosition = new Vector3(0.0f,0.0f,0.0f);
			_pocketArrow.SetActive(false);
			
			// Step 11 allows the next press immediately instead of after the half-second wait,
			// though the continue prompt still appears only after that wait.
			_bwait = false;
			break;
		case 12:
			_bFinish = true;
			
			// Shrinks the tutorial panel to near zero over 0.1 seconds after a 0.01 second delay,
			// then the tween calls SetDoneTutorial by name on this object.
			TweenScale tween = TweenScale.Begin(gameObject,0.1f, new Vector3(0.001f,0.001f,0.0f));
			tween.method = UITweener.Method.Linear;
			tween.eventReceiver	= gameObject;
			tween.callWhenFinished = "SetDoneTutorial";
			tween.delay = 0.01f;
			break;
		}
		
		if(!_bFinish)
			RefreshComment();
	}
	
	void RefreshComment()
	{
		_commentTxt.text = _tutorialComment[_tutorialStep];
		// Invoke calls by method name, so renaming CheckWaitTime would silently stop the unlock.
		Invoke("CheckWaitTime", 0.5f);
	}
	
	void CheckWaitTime()
	{
		_commentEnter.SetActive(true);
		_bwait = false;
	}
}
