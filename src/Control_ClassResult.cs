/*
 * Plays the post-game grade result: it scales the panel in, places the grade badge at the user's
 * progress within the current grade, and after one second shows the points gained or lost. The
 * commit button then closes the panel and either checks completed missions or returns to the
 * lobby.
 */
using UnityEngine;
using System;
using System.Collections;

public class Control_ClassResult : MonoBehaviour {
	public GameObject classResultObj;
	public GameObject userGradeObj;
	public GameObject CommitButton;
	public UILabel CommitButton_txt;
	
	int grade;
	int gradepoint;

	void Awake()
	{
		classResultObj.transform.localScale = Vector3.zero;
		CommitButton.SetActive(false);
	}

	public IEnumerator InitializeUI(int _grade, int _gradepoint){
		//move graph
		grade = _grade;
		gradepoint = _gradepoint;
		yield return new WaitForSeconds(0.3f);

		// The tween takes 0.2 seconds, and the wait matches it so the badge starts after the panel
		// is full size.
		TweenScale tScale = TweenScale.Begin(classResultObj,0.2f,Vector3.one);
		tScale.eventReceiver = this.gameObject;
		tScale.method = UITweener.Method.Linear;
		yield return new WaitForSeconds(0.2f);

		//first position
		int point =0;
		int _temppoint =0;
		// Grade thresholds add up in order from key 0. With counts 100 and 200 and 150 user
		// points, key 0 fails (150 < 100 is false), then key 1 matches (150 < 300), giving 50
		// points into that grade. Points past every threshold leave the value at 0.
		for(int i=0; i< Singleton<AssetManager>.GetInstance._gradeDictionary.Count;i++){
			string[] str = Singleton<AssetManager>.GetInstance._gradeDictionary[i];
			int pCount = Convert.ToInt32(str[1].ToString());
			if(Singleton<GameData>.GetInstance.user.gradePoint < point + pCount){
			//인덱스로
				_temppoint = Singleton<GameData>.GetInstance.user.gradePoint - point;
				//start 포지션
				break;
			}
			point += pCount;
		}
		
		StartCoroutine(userGradeObj.GetComponent<Control_UserGradeBadge>().InitializeUI(Singleton<GameData>.GetInstance.user.grade, _temppoint,false,0.7f));
		// ShowGainPoint runs one second later, after the badge has started its animation.
		Invoke("ShowGainPoint",1.0f);
	}

	void ShowGainPoint(){
		//show gainpoint
		if(gradepoint - Singleton<GameData>.GetInstance.user.gradePoint != 0){
			userGradeObj.GetComponent<Control_UserGradeBadge>().ShowAddSubPoint(gradepoint - Singleton<GameData>.GetInstance.user.gradePoint);
		}
		ShowCommitButton();
	}

	public void ShowCommitButton(){
		// Pending completed missions change the button text to confirm and, in AfterCloseAni,
		// route to the mission check instead of the lobby.
		if (Singleton<MissionManager>.GetInstance.CompleteMissionSeqList.Count > 0)
		{
			CommitButton_txt.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm");
		}
		else
		{
			CommitButton_txt.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("TouchScreen");
		}
		CommitButton.SetActive(true);
	}

	public void OnButtonDown_Commit(){
		TweenScale tScale = TweenScale.Begin(classResultObj,0.1f,Vector3.zero);
		tScale.eventReceiver = this.gameObject;
		tScale.method = UITweener.Method.Linear;
		// AfterCloseAni runs once the 0.1-second shrink finishes.
		tScale.callWhenFinished = "AfterCloseAni";
	}

	void AfterCloseAni(){
		if(Singleton<MissionManager>.GetInstance.CompleteMissionSeqList.Count >0){
			GameObject.Find("Popup_ResultGame(Clone)").GetComponent<Control_Popup_ResultGame>().CheckCompleteMission();
		}else{
			StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f));
			GameObject.Find("Popup_ResultGame(Clone)").GetComponent<Control_Popup_ResultGame>().MoveToLobboy();
		}
	}
}
