/*
 * Fills one mission card from a MissionInfo and animates it. initialize picks the layout from the
 * mission state. State 0 shows a progress bar, a reward icon and an optional close button. States
 * 1 and 2 show a done or pass stamp and hide the progress widgets. With bComplete set, it then
 * resets the card and plays the reward effect. SetPosition places the card and pops its scale
 * through the ScaleAni/ScaleAniEnd chain, and the cancel button opens a dialog whose confirm
 * button reaches TryToForgive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Control_MissionboxItem : MonoBehaviour
{
	/// <summary>
	/// Set only by initialize and read later by TryToForgive and SetPosition, so initialize must
	/// run before either of them.
	/// </summary>
	MissionInfo missioninfo;    
	
	public UITexture missionItemBG;                    
	public UISprite achieveValueimg;            public UISprite achieveValueimg_bg;            public GameObject _achieveType_1;            public GameObject _achieveType_2;            public GameObject _achieveType_3;            public GameObject _achieveType_4;            public GameObject _achieveType_5;        
	public UILabel _title_txt;                          public UILabel _achieveCnt_txt;                    public UILabel _achieveRate_txt;                    public UILabel _explain_txt;                       
	
	public GameObject _closeButton;                     
	public UISprite img_Done;                                    public UISprite img_Pass;    
	GameObject effect_CompleteMission;    
	
	//미션 상태    
	private int state;    
	/// <summary>
	/// initialize sets this to true for any stored DeviceLanguage other than "English", including
	/// the default "Korean". True selects the "2"-suffixed stamp sprites.
	/// </summary>
	private bool bKorean = false;   // 영어일 경우 표시되는 텍스트 크기가 달라 수정은 소스내 를 통해 분기처리해야함
		
	// Use this for initialization   
	public IEnumerator initialize(MissionInfo msinfo, bool bComplete = false)
	{      
		missioninfo = msinfo;        
		state = missioninfo.State;  
		
		// Trim lets a stored value with surrounding spaces still match "English".
		if(PlayerPrefs.GetString("DeviceLanguage", "Korean").Trim() == "English")
		{
			bKorean = false;
		}
		else
		{
			bKorean = true;   
		}
				
		_achieveCnt_txt.text = missioninfo.AchieveCnt.ToString();  
		
		if(state == 0) 
		{              
			if(missioninfo.isNew) 
			{                 
				// New missions start far off to the left, and SetPosition later moves them into
				// place.
				transform.localPosition = new Vector3(-2000, -100, 0);            
			}            
			
			// The give-up button is hidden for mission index 0 or when GameData.missionShow is
			// false.
			if(missioninfo.MissionIdx == 0 || !Singleton<GameData>.GetInstance.missionShow) 
			{                 
				_closeButton.SetActive( false );            
			} 
			else 
			{                 
				_closeButton.SetActive( true );            
			}                        

			_title_txt.text = missioninfo.Title.ToString(); 			
			
			// Underscores in the description become line breaks.
			string str_explain = missioninfo.Explain.Replace('_', '\n'); 
			
			_explain_txt.text = string.Empty + str_explain;            
			
			// All four reward icons are turned off before one is enabled. MoneyType 3 and 4 share
			// _achieveType_4 with different sprites, and any other MoneyType leaves every icon
			// hidden.
			_achieveType_1.SetActive( false );            
			_achieveType_2.SetActive( false );            
			_achieveType_3.SetActive( false );            
			_achieveType_4.SetActive( false );            
			
			if(missioninfo.MoneyType == 0) 
			{                 
				_achieveType_1.SetActive( true );                 
				_achieveType_1.GetComponent<UISprite>().spriteName = "UI_icon_coinbag1";            
			} 
			else if(missioninfo.MoneyType == 1) 
			{                 
				_achieveType_2.SetActive( true );                 
				_achieveType_2.GetComponent<UISprite>().spriteName = "icon_coinbag2";            
			} 
			else if(missioninfo.MoneyType == 2) 
			{                
				_achieveType_3.SetActive( true );                  
				_achieveType_3.GetComponent<UISprite>().spriteName = "icon_coinbag3";            
			} 
			else if(missioninfo.MoneyType == 3) 
			{                                
				_achieveType_4.SetActive( true );                 
				_achieveType_4.GetComponent<UISprite>().spriteName = "icon_card";
			}
			else if(missioninfo.MoneyType == 4)
			{
				_achieveType_4.SetActive( true );                 
				_achieveType_4.GetComponent<UISprite>().spriteName = "icon_medal";
			}
			
			// The ratio feeds the bar's fillAmount, which NGUI uses in the range 0 to 1.
			float _achieveRate = (float)missioninfo.CurCnt / (float)missioninfo.TotalCnt;            				
			achieveValueimg.fillAmount = _achieveRate;                 
			_achieveRate_txt.text = missioninfo.CurCnt.ToString() + " / " + missioninfo.TotalCnt.ToString();            
			missionItemBG.shader = Resources.Load("shader/Unlit - Transparent Colored") as Shader;            
			img_Done.gameObject.SetActive( false );            
			img_Pass.gameObject.SetActive( false );             
			
			// Waits one frame before any bComplete handling.
			yield return null;
		} 
		else 
		{             
			_closeButton.SetActive( false );            
			_title_txt.text = missioninfo.Title.ToString();                          
			string str_explain = string.Empty;        			
			
			if(state == 1) 
			{                
				img_Done.gameObject.SetActive( true );                
				img_Pass.gameObject.SetActive( false );                
				
				if(bKorean)
				{
					img_Done.GetComponent<UISprite>().spriteName = "text_complete2";   
				}
				else
				{
					img_Done.GetComponent<UISprite>().spriteName = "text_complete";   
				}

				_explain_txt.gameObject.SetActive( false );                
				missionItemBG.shader = Resources.Load("shader/Unlit - Transparent Colored") as Shader;            
			} 
			else if(state == 2) 
			{                
				img_Done.gameObject.SetActive( false );                
				img_Pass.gameObject.SetActive( true );   
				
				if(bKorean)
				{
					img_Pass.GetComponent<UISprite>().spriteName = "text_pass2";
				}
				else
				{
					img_Pass.GetComponent<UISprite>().spriteName = "text_pass";
				}

				_explain_txt.gameObject.SetActive( false );                
				// Passed missions are drawn with the grayScale shader, while state 1 uses the
				// normal transparent shader.
				missionItemBG.shader = Resources.Load("shader/grayScale") as Shader;            
			} 
			else
			{
				img_Done.gameObject.SetActive( false );      
				_explain_txt.gameObject.SetActive( true );
				_explain_txt.text = string.Empty + str_explain;			
			}                        
			_achieveType_1.SetActive( false );            
			_achieveType_2.SetActive( false );            
			_achieveType_3.SetActive( false );            
			_achieveType_4.SetActive( false );            

			// In state 1 the normal coin sprites are used and in state 2 the "_2" variants.
			// MoneyType 3 always shows the card, and other values, including 4, leave every icon
			// hidden here.
			if(missioninfo.MoneyType == 0) 
			{
				_achieveType_1.SetActive( true ); 	
				if(state == 1) 
				{
					_achieveType_1.GetComponent<UISprite>().spriteName = "UI_icon_coinbag1";			
				}
				else if(state == 2)
				{ 
					_achieveType_1.GetComponent<UISprite>().spriteName = "UI_icon_coinbag1_2";
				}
			} 
			else if(missioninfo.MoneyType == 1)
			{ 
				_achieveType_2.SetActive( true ); 				
				if(state == 1) 
				{
					_achieveType_2.GetComponent<UISprite>().spriteName = "icon_coinbag2";
				}
				else if(state == 2)
				{ 
					_achieveType_2.GetComponent<UISprite>().spriteName = "icon_coinbag2_2";
				}
			} 
			else if(missioninfo.MoneyType == 2) 
			{
				_achieveType_3.SetActive( true ); 
				
				if(state == 1) 
				{
					_achieveType_3.GetComponent<UISprite>().spriteName = "icon_coinbag3";
				}
				else if(state == 2)
				{ 
					_achieveType_3.GetComponent<UISprite>().spriteName = "icon_coinbag3_2";
				}
			} 
			else if(missioninfo.MoneyType == 3) 
			{
				_achieveType_4.SetActive( true ); 
				_achieveType_4.GetComponent<UISprite>().spriteName = "icon_card";            
			}

			// Finished missions never show progress, whatever their counts.
			achieveValueimg.gameObject.SetActive( false );            
			achieveValueimg_bg.gameObject.SetActive( false );            
			_achieveRate_txt.gameObject.SetActive( false );          
			
			yield return null;
		}                
		// Completion view: stops the position tween, puts the card at the origin and shows the
		// full description again. It hides progress, stamps and the close button before the reward
		// animation and scale pop start.
		if(bComplete)
		{         
			gameObject.GetComponent<TweenPosition>().enabled = false;            
			gameObject.transform.localPosition = Vector3.zero;            
			_explain_txt.gameObject.SetActive( true );            
			achieveValueimg.gameObject.SetActive( false );            
			achieveValueimg_bg.gameObject.SetActive( false );            
			_achieveRate_txt.gameObject.SetActive( false );            
			img_Done.gameObject.SetActive( false );            
			img_Pass.gameObject.SetActive( false );            
			_closeButton.SetActive( false );                             
			_explain_txt.text = missioninfo.Explain.Replace('_', '\n');	       

			
			StartCoroutine(ShowCompleteAni());            
			ScaleAni();        
		}        
	}    
	
	
	/// <summary>
	/// Builds a confirm dialog: the red button only closes it, and the green "Pass" button calls
	/// TryToForgive.
	/// </summary>
	public void OnButtonDown_CancelMission()	   
	{                
		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1.0f));         
		CustomDialog _dialog = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"), Singleton<LocalizationManager>.GetInstance.GetLanguageValue("GiveupMission"), false);                    
		_dialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnCancel"), ButtonColorType.RED);                    
		_dialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Pass"), new EventDelegate(TryToForgive), ButtonColorType.GREEN);        
	}        
	void TryToForgive()	    
	{        
		// A loading dialog is shown while MissionManager handles the give-up request for this
		// mission index.
		Singleton<DialogManager>.GetInstance.EnabledLoadingDialog(0);        
		Singleton<MissionManager>.GetInstance.TryToForgiveMission(missioninfo.MissionIdx);
	}
	
	/// <summary>
	/// posit is the card's x position. The scale starts at zero and ScaleAni grows it. The tween
	/// endpoints at y -44 and -56 share that x, while the card is first placed at y -68.
	/// </summary>
	public IEnumerator SetPosition(int posit)	   
	{        
		gameObject.transform.localScale = Vector3.zero;            
		gameObject.transform.localPosition = new Vector3((float)posit, -68, 0);        
		GetComponent<TweenPosition>().@from.Set((float)posit, -44, 0 );        
		GetComponent<TweenPosition>().to.Set((float)posit, -56, 0 );        
		ScaleAni();        
		yield return new WaitForSeconds(0.2f);        
		// After 0.2 s, the isNew flag is cleared on MissionManager's entry for this mission, so a
		// later initialize no longer pushes the card off-screen.
		if(missioninfo.isNew) 
		{                 
			Singleton<MissionManager>.GetInstance.CheckContain_IDX_Mission(missioninfo.MissionIdx).isNew = false;            
		}        
	}
	
	/// <summary>
	/// Grows the card to 1.1 over 0.1 s after a 0.1 s delay. NGUI then calls ScaleAniEnd by its
	/// string name, so renaming that method silently breaks the settle back to 1.
	/// </summary>
	void ScaleAni()	   
	{                
		TweenScale _scale = TweenScale.Begin(gameObject, 0.1f, Vector3.one * 1.1f);        
		_scale.method = UITweener.Method.Linear;        
		_scale.eventReceiver = gameObject;        
		_scale.callWhenFinished = "ScaleAniEnd";        
		_scale.delay = 0.1f;   	
	}    
	
	void ScaleAniEnd() 	
	{        
		// Returns the scale to exactly 1 over 0.1 s, with no further callback.
		TweenScale _scale = TweenScale.Begin(gameObject, 0.1f, Vector3.one);        
		_scale.method = UITweener.Method.Linear;  		
		_scale.eventReceiver = this.gameObject;    	
	}    
	
	/// <summary>
	/// Runs only while the result-game popup exists. It waits 0.5 s, attaches the gold effect
	/// tilted by -5 degrees and triggers the popup's own effect. The description then shrinks to
	/// zero after 0.5 s, while the done stamp grows from zero after 1 s and takes its place.
	/// </summary>
	IEnumerator ShowCompleteAni()	   
	{        
		// 보상획득일때만 붙는 이펙트 및 애니메이션 
		if(GameObject.Find("Popup_ResultGame(Clone)") != null)
		{
			yield return new WaitForSeconds(0.5f);		// 0.5 delay
			Singleton<AssetManager>.GetInstance.LoadEffect( "25_UI_Goldget", transform, new Vector3(-15f,65f,0f), false, true, true, GameUtiles.en_layer.none);        		
			if(transform.Find("25_UI_Goldget") != null)
			{
				transform.Find("25_UI_Goldget").transform.localEulerAngles = new Vector3(0,0,-5);
			}			
			GameObject.Find("Popup_ResultGame(Clone)").GetComponent<Control_Popup_ResultGame>().ShowCompleteEffect();
			
			img_Done.gameObject.SetActive( true );         
			img_Done.gameObject.transform.localScale = Vector3.zero;      
			
			TweenScale _descScale = TweenScale.Begin(_explain_txt.gameObject, 0.1f, Vector3.zero);              			
			_descScale.eventReceiver = gameObject;              			
			_descScale.method = UITweener.Method.Linear;   		
			_descScale.delay = 0.5f;      
			
			TweenScale _scale = TweenScale.Begin(img_Done.gameObject, 0.2f, Vector3.one);                              			
			_scale.eventReceiver = gameObject;             				
			_scale.method = UITweener.Method.Linear;      			
			_scale.delay = 1.0f;       	       	       
		}
	}
}
