/*
 * Runs a mission popup. Awake shrinks the items panel to zero and hides the mission boxes.
 * EnterAni scales the panel in and calls InitializeUI, which starts each box's initialize
 * coroutine and then ResetPosition to place one to three boxes by mission count. Closing is a
 * chain of tween callbacks: OnButtonDown_Close enlarges the panel, OutAni slides the boxes to zero
 * and shrinks it, and OutPopup closes the popup in the lobby and destroys this object.
 */
using UnityEngine;

public class Control_Popup_Mission : MonoBehaviour {

	public GameObject[] _obj_missionBox;
	public GameObject _missionItemsPanel;

	int posit_3Missiion = 0;
	int posit_2Missiion = 0;

	bool bClick;

	void Awake() {
		this.bClick = false;

		float fRate = Singleton<GameUtiles>.GetInstance.GetScreenRate();

		// The three-mission offset scales with the screen rate and is truncated, so a rate of 1.5
		// gives 630.
		posit_3Missiion = (int)(420 * fRate);
		posit_2Missiion = 200;	

		// setting
		_missionItemsPanel.transform.localScale = new Vector3(0f, 0f, 0f);
		// This loop is bounded by the mission count, not the array length, so the list must not
		// hold more missions than _obj_missionBox has entries.
		for(int i = 0; i < Singleton<MissionManager>.GetInstance.MissionList.Count; i++) {
			_obj_missionBox[i].SetActive(false);
		}
	}



	public void InitializeUI() {

		int nCompletePoint = 0;

		if(Singleton<MissionManager>.GetInstance.MissionList.Count > 0) {
			for(int i = 0; i < _obj_missionBox.Length && i < Singleton<MissionManager>.GetInstance.MissionList.Count; i++) {
				if(Singleton<MissionManager>.GetInstance.MissionList[i].State == 1) {				
					nCompletePoint++;
				}
				StartCoroutine(_obj_missionBox[i].GetComponent<Control_MissionboxItem>().initialize(Singleton<MissionManager>.GetInstance.MissionList[i], false));
			}
		}


		ResetPosition();
	}

	public void ResetPosition() {
		// 미션 배치 애니
		_obj_missionBox[0].SetActive(false);
		_obj_missionBox[1].SetActive(false);
		_obj_missionBox[2].SetActive(false);



		for(int i = 0; i <Singleton<MissionManager>.GetInstance.MissionList.Count; i++) {
			_obj_missionBox[i].SetActive(true);
		}

		switch(Singleton<MissionManager>.GetInstance.MissionList.Count) {
		case 0:
			break;
		case 1:
			for(int i = 0; i < Singleton<MissionManager>.GetInstance.MissionList.Count; i++) {
				StartCoroutine(_obj_missionBox[i].GetComponent<Control_MissionboxItem>().SetPosition(0));
			}			
			break;
		case 2:
			for(int i = 0; i < Singleton<MissionManager>.GetInstance.MissionList.Count; i++) {
				// The sign flips before each use, so with 200 the first box gets -200 and the
				// second +200. After two flips the field is back at 200, so the next call lays
				// them out the same way.
				posit_2Missiion = posit_2Missiion * (-1);
				StartCoroutine(_obj_missionBox[i].GetComponent<Control_MissionboxItem>().SetPosition(posit_2Missiion));
			}
			break;
		case 3:
			// Three boxes sit at +offset, 0 and -offset.
			StartCoroutine(_obj_missionBox[0].GetComponent<Control_MissionboxItem>().SetPosition(posit_3Missiion));
			StartCoroutine(_obj_missionBox[1].GetComponent<Control_MissionboxItem>().SetPosition(0));
			StartCoroutine(_obj_missionBox[2].GetComponent<Control_MissionboxItem>().SetPosition(-posit_3Missiion));
			break;
		}

		// 튜토리얼 메시지
		if(Singleton<TutorialManager>.GetInstance._isTutorialPlay ) {
			Singleton<TutorialManager>.GetInstance.tutoUICpmpo.InitTutoriaUI();

			if( Singleton<TutorialManager>.GetInstance.tutoUtilCpmpo.VaildationTutorial(503)) {
				StartCoroutine(Singleton<TutorialManager>.GetInstance.ShowMcTutorial(503));
			}
		}
		Singleton<SceneControlManager>.GetInstance.bAniScalePopup = false;
		Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();

	}

	public void EnterAni() {

		Singleton<DialogManager>.GetInstance.EnabledLoadingDialog(0);
		// The panel grows from zero to full size over 0.1 s after a 0.05 s delay. InitializeUI
		// runs at once and does not wait for the tween.
		TweenScale tween = TweenScale.Begin(_missionItemsPanel, 0.1f, new Vector3(1,1,1));
		tween.method = UITweener.Method.Linear;
		tween.eventReceiver = gameObject;
		tween.delay = 0.05f;

		InitializeUI();
		Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();
	}



	public void OnButtonDown_Close() {
		// bClick is never reset, so the close sequence runs only once per popup instance.
		if(this.bClick) return;
		bClick = true;


		TweenScale tween = TweenScale.Begin(_missionItemsPanel, 0.1f, new Vector3(1.1f,1.1f,1));
		tween.method = UITweener.Method.Linear;
		tween.eventReceiver = gameObject;
		// NGUI calls the named method on eventReceiver when the tween ends, so renaming OutAni or
		// OutPopup breaks the chain.
		tween.callWhenFinished = "OutAni";
		tween.delay = 0.05f;		
	}

	void OutAni() {


		for(int i = 0; i < _obj_missionBox.Length; i++) {

			if(_obj_missionBox[i] != null) {
				// Empty slots are skipped.
				StartCoroutine(_obj_missionBox[i].GetComponent<Control_MissionboxItem>().SetPosition(0));
			}
		}

		TweenScale tween1 = TweenScale.Begin(_missionItemsPanel, 0.1f, new Vector3(0f,0f,0f));
		tween1.method = UITweener.Method.Linear;
		tween1.eventReceiver = gameObject;
		tween1.callWhenFinished = "OutPopup";
		tween1.delay = 0.01f;		
	}

	void OutPopup() {
		Singleton<LobbySceneManager>.GetInstance.StartCoroutine(Singleton<LobbySceneManager>.GetInstance.ClosePopup());

		if(!Singleton<GameData>.GetInstance.missionShow) {			
			System.DateTime compareDate = System.DateTime.Now;	
			// The current local time is stored as a tick count under "DailyMission".
			PlayerPrefs.SetString("DailyMission", compareDate.Ticks.ToString());
			Singleton<GameData>.GetInstance.missionShow = true;
			Singleton<LobbySceneManager>.GetInstance.CheckOpenNotice();
		}
		
		if(this != null) DestroyObject(this.gameObject);		
	}
}
