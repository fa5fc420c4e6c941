/*
 * Popup that shows the fourteen card filter flags as toggles and writes changes back to a
 * MydeckCardSortList. On Start it copies the flags from the card book manager's sort list when a
 * CardBookManager is in the scene, otherwise from the deck scene's, and scales the popup in. Apply
 * joins the toggle values into the semicolon string that list parses and hands it to ApplySetting,
 * then closes the popup the way Cancel does: a scale-down tween whose end calls MoveToBottom,
 * which has the owner remove the filter object. The remaining buttons play a click sound, and one
 * also sets the sort-type label.
 */
using UnityEngine;

public class Popup_DetailSortSetting : MonoBehaviour 
{
	/// <summary>
	/// Looked up once in Awake; null means the popup serves the deck scene, and every later branch
	/// keys on it.
	/// </summary>
	private CardBookManager pCardBookManager;	
	public GameObject AscendingTypeGroup;
	public GameObject AscendingGroup;
	public GameObject AscendingButton;
	public GameObject GuideImg;
	public GameObject imgtypeToward;
	public UILabel AscendingtypeTxt;
	public GameObject imgToward;
	
	public UIToggle btn_isTamer_fire;
	public UIToggle btn_isTamer_water;
	public UIToggle btn_isTamer_wind;
	public UIToggle btn_isTamer_earth;
	public UIToggle btn_isearth;
	public UIToggle btn_iswind;
	public UIToggle btn_iswater;
	public UIToggle btn_isfire;
	public UIToggle btn_islight;
	public UIToggle btn_isdark;
	public UIToggle btn_isdragon;
	public UIToggle btn_ismonster;
	public UIToggle btn_ismagic;
	public UIToggle btn_istrap;

	bool isTypeShow;
	bool isShow;
	
	void Awake()
	{
		pCardBookManager = FindObjectOfType(typeof(CardBookManager)) as CardBookManager;
	}
	
	void Start()
	{
		isTypeShow = false;
		isShow = false;
		
		InitializeFilter();
	}

	public void InitializeFilter()
	{
		// Without a card book the deck scene's list is read.
		if(pCardBookManager == null)
		{
			btn_isTamer_fire.value = CardDeckSetScene.GetInstance.pmydeckCardSortList._isTamer_fire;
			btn_isTamer_water.value = CardDeckSetScene.GetInstance.pmydeckCardSortList._isTamer_water;
			btn_isTamer_earth.value = CardDeckSetScene.GetInstance.pmydeckCardSortList._isTamer_earth;
			btn_isTamer_wind.value = CardDeckSetScene.GetInstance.pmydeckCardSortList._isTamer_wind;
			btn_isfire.value = CardDeckSetScene.GetInstance.pmydeckCardSortList._isfire;
			btn_iswater.value = CardDeckSetScene.GetInstance.pmydeckCardSortList._iswater;
			btn_iswind.value = CardDeckSetScene.GetInstance.pmydeckCardSortList._iswind;
			btn_isearth.value = CardDeckSetScene.GetInstance.pmydeckCardSortList._isearth;
			btn_islight.value = CardDeckSetScene.GetInstance.pmydeckCardSortList._islight;
			btn_isdark.value = CardDeckSetScene.GetInstance.pmydeckCardSortList._isdark;
			btn_isdragon.value = CardDeckSetScene.GetInstance.pmydeckCardSortList._isdragon;
			btn_ismonster.value = CardDeckSetScene.GetInstance.pmydeckCardSortList._ismonster;
			btn_ismagic.value = CardDeckSetScene.GetInstance.pmydeckCardSortList._ismagic;
			btn_istrap.value = CardDeckSetScene.GetInstance.pmydeckCardSortList._istrap;
		}
		else if(pCardBookManager != null)
		{
			btn_isTamer_fire.value = pCardBookManager.pmydeckCardSortList._isTamer_fire;
			btn_isTamer_water.value = pCardBookManager.pmydeckCardSortList._isTamer_water;
			btn_isTamer_earth.value = pCardBookManager.pmydeckCardSortList._isTamer_earth;
			btn_isTamer_wind.value = pCardBookManager.pmydeckCardSortList._isTamer_wind;
			btn_isfire.value = pCardBookManager.pmydeckCardSortList._isfire;
			btn_iswater.value = pCardBookManager.pmydeckCardSortList._iswater;
			btn_iswind.value = pCardBookManager.pmydeckCardSortList._iswind;
			btn_isearth.value = pCardBookManager.pmydeckCardSortList._isearth;
			btn_islight.value = pCardBookManager.pmydeckCardSortList._islight;
			btn_isdark.value = pCardBookManager.pmydeckCardSortList._isdark;
			btn_isdragon.value = pCardBookManager.pmydeckCardSortList._isdragon;
			btn_ismonster.value = pCardBookManager.pmydeckCardSortList._ismonster;
			btn_ismagic.value = pCardBookManager.pmydeckCardSortList._ismagic;
			btn_istrap.value = pCardBookManager.pmydeckCardSortList._istrap;
		}

		// The popup is centred, then grown to full scale over 0.1 seconds after a 0.1 second
		// delay, starting from whatever scale the object has.
		transform.localPosition = Vector3.zero;

		UITweener.Method m_method1 = UITweener.Method.Linear;
		TweenScale m_ts = TweenScale.Begin(this.gameObject, 0.1f, new Vector3(1.0f, 1.0f, 1.0f));
            m_ts.method = m_method1;
            m_ts.eventReceiver = this.gameObject;
            m_ts.delay = 0.1f;
	}
	
	/// <summary>
	/// The popup is shrunk to 0.001 rather than disabled; callWhenFinished names MoveToBottom as a
	/// string, so renaming that method would leave the popup in place.
	/// </summary>
	public void OnButtonDown_Cancel()
	{
		isShow = true;
		isTypeShow = true;
		
		UITweener.Method m_method2 = UITweener.Method.Linear;
		TweenScale m_ts2 = TweenScale.Begin(this.gameObject, 0.1f, new Vector3(0.001f, 0.001f, 1.0f));
            m_ts2.method = m_method2;
            m_ts2.eventReceiver = this.gameObject;
            m_ts2.callWhenFinished = "MoveToBottom";
            m_ts2.delay = 0.1f;
	}
	
	/// <summary>
	/// On the card book path the object named DeckUi is looked up again instead of using
	/// pCardBookManager.
	/// </summary>
	void MoveToBottom()
	{
		if(pCardBookManager == null)
		{
			CardDeckSetScene.GetInstance.Remove_FilterObj();
		}
		else if(GameObject.Find("DeckUi").GetComponent<CardBookManager>() != null)
		{
			GameObject.Find("DeckUi").GetComponent<CardBookManager>().Remove_FilterObj();
		}
	}
	
	/// <summary>
	/// Only resets the toggles to all true; nothing is stored or applied until OnButtonDown_Apply.
	/// </summary>
	public void OnButtonDown_Origin()
	{
		StartCoroutine(AudioManager.GetInstance.SetAudioClip("Button", 0.001f, 1f));
		btn_isTamer_fire.value = true;
		btn_isTamer_water.value = true;
		btn_isTamer_wind.value = true;
		btn_isTamer_earth.value = true;
		btn_isfire.value = true;
		btn_iswater.value = true;
		btn_iswind.value = true;
		btn_isearth.value = true;
		btn_islight.value = true;
		btn_isdark.value = true;
		btn_isdragon.value = true;
		btn_ismonster.value = true;
		btn_ismagic.value = true;
		btn_istrap.value = true;
	}
	
	public void OnButtonDown_Apply()
	{
		StartCoroutine(AudioManager.GetInstance.SetAudioClip("Button", 0.001f, 1f));
		// The order must match SetFilterOption's positions: the tamer flags run fire, water,
		// earth, wind, but among attributes wind comes before earth. bool.ToString gives "True" or
		// "False", and SetFilterOption compares each field against "True".
		string str =	btn_isTamer_fire.value.ToString() + ";"
						+btn_isTamer_water.value.ToString() + ";"
						+btn_isTamer_earth.value.ToString() + ";"
						+btn_isTamer_wind.value.ToString() + ";"
						+btn_isfire.value.ToString() + ";"
						+btn_iswater.value.ToString() + ";"
						+btn_iswind.value.ToString() + ";"
						+btn_isearth.value.ToString() + ";"
						+btn_islight.value.ToString() + ";"
						+btn_isdark.value.ToString() + ";"
						+btn_isdragon.value.ToString() + ";"
						+btn_ismonster.value.ToString() + ";"
						+btn_ismagic.value.ToString() + ";"
						+btn_istrap.value.ToString();
		// The card-book manager's list is used when there is one, else the deck scene's.
		if(pCardBookManager == null) 	CardDeckSetScene.GetInstance.pmydeckCardSortList.ApplySetting(str);
		else if(pCardBookManager)					pCardBookManager.pmydeckCardSortList.ApplySetting(str);
		
		// Applying also closes the popup through the same shrink tween.
		OnButtonDown_Cancel();
	}
		
	public void OnButtonDown_CheckAscendingType(GameObject obj)//Popup Ascending Type
	{
		StartCoroutine(AudioManager.GetInstance.SetAudioClip("Button", 0.001f, 1f));
		#region
		// A toggle name not listed here leaves the label text unchanged.
		switch(obj.name)
		{
			case "01_numberToggle_lineup" : AscendingtypeTxt.text = "고유번호";break;
			case "02_manaToggle_lineup" : AscendingtypeTxt.text = "마나";break;
			case "03_gradeToggle_lineup" : AscendingtypeTxt.text = "등급";break;
			case "04_attackToggle_lineup" : AscendingtypeTxt.text = "공격력";break;
			case "05_energyToggle_lineup" : AscendingtypeTxt.text = "에너지";break;
		}
		#endregion
	}
	
	/// <summary>
	/// This and the two guide handlers only play the click sound.
	/// </summary>
	public void OnButtonDown_CheckAscending(GameObject obj)//Popup Ascending
	{
		StartCoroutine(AudioManager.GetInstance.SetAudioClip("Button", 0.001f, 1f));
	}
	
	public void OnButtonDown_ShowGuide()
	{
		StartCoroutine(AudioManager.GetInstance.SetAudioClip("Button", 0.001f, 1f));
    }
	
	public void OnButtonDown_HideGuide()
	{
		StartCoroutine(AudioManager.GetInstance.SetAudioClip("Button", 0.001f, 1f));
    }
	
	void ShowAscengButton()
	{
		AscendingButton.SetActive(true);
	}
}
