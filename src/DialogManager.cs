/*
 * Stacks popups under the scene object named DialogParent and gives each popup its own modal
 * background one depth step beneath it. Each pair is recorded in _dialogList, whose count sets the
 * depth of the next pair, and RemoveDialog destroys both parts and drops the entry. Awake loads
 * the prefabs the other methods instantiate, so it must run first. Loading panels, the result
 * popup and the battle request popup are kept out of the list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class DialogManager : Singleton<DialogManager> {
    private Stack DialogueStack;
	/// <summary>
	/// Open popups in the order they were added; the last entry is the topmost one, the one
	/// OnModalTouch closes.
	/// </summary>
	public List<Struct_Dialog>	_dialogList;

	public enum en_loadingType
	{
		loadingPopup=0,
		loadingScene,
	}

	/// <summary>
	/// Loading dialog looks, as EnabledLoadingDialog numbers them.
	/// </summary>
	public static class en_loadingState
	{
		/// <summary>
		/// Equals 0, the type EnabledLoadingDialog treats as the small popup loading panel.
		/// </summary>
		public const int smallCircle = (int)en_loadingType.loadingPopup;
	}
    private GameObject _popup_Prefab;
	private GameObject _loading_Prefab;
	private GameObject _sceneLoading_Prefab;
	private GameObject _modalPanel_Prefab;
	public GameObject Popup_battle;

	private GameObject _loadingPanel;

	private string _popupPanelName = "UIPopup_Cast";
	private string _sceneLoadingPanelName = "Popup_Loading";
	private string _modalPanelName = "ModalPanel";

	/// <summary>
	/// The modal sits one depth below its popup, so it covers everything behind it but stays under
	/// its own dialog.
	/// </summary>
	private readonly int _modalDefaultDepth = 4001;
	private readonly int _dialogDefaultDepth = 4002;

    void Awake() {

        DialogueStack = new Stack();
		_dialogList = new List<Struct_Dialog>();

		_modalPanel_Prefab = Resources.Load("Prefabs/ModalPanel") as GameObject;

		_loading_Prefab = Resources.Load("Prefabs/UIPopup_Loading") as GameObject;

		_sceneLoading_Prefab = Resources.Load("Prefabs/Popup_Loading") as GameObject;

		_popup_Prefab = Resources.Load("Prefabs/UIPopup_Cast") as GameObject;
	}

	/// <summary>
	/// Dialog 추가하기
	/// dialog: 팝업 prefab
	/// </summary>
    public GameObject AddDialog(GameObject dialog)
    {
		GameObject rootDialog = GameObject.Find("DialogParent");

		//dialog 모달 생성
		GameObject modalbackground = NGUITools.AddChild(rootDialog, _modalPanel_Prefab);
		// Each open dialog uses two depth slots: with none open the new pair gets 4001 and 4002,
		// and with one open it gets 4003 and 4004, above every earlier pair.
		modalbackground.GetComponent<UIPanel>().depth = _modalDefaultDepth + _dialogList.Count*2;

		//dialog 팝업 생성
		dialog.transform.parent = rootDialog.transform;
		dialog.transform.localScale = rootDialog.transform.localScale;
		dialog.transform.localPosition = Vector3.zero;
		// Moves the popup and all its children to the dialog layer, and activates it if it came in
		// inactive.
		GameUtiles.ChangeLayersRecursively(dialog.transform, GameUtiles.en_layer.DialogLayer.ToString());
		dialog.GetComponent<UIPanel>().depth = _dialogDefaultDepth + _dialogList.Count*2;
		if(!dialog.activeInHierarchy) { dialog.SetActive(true); }

		//dialog 리스트 추가
		_dialogList.Add(new Struct_Dialog(dialog, modalbackground));

        return dialog;
    }

	/// <summary>
	/// Instantiates the cast popup, sets its title and message and registers it through AddDialog;
	/// callers add buttons on the returned component. With bChangeColor the message turns white
	/// before its text is set.
	/// </summary>
	public CustomDialog CreateDialog(string title, string msg, bool bChangeColor=false) {

		GameObject rootDialog = GameObject.Find("DialogParent");
		GameObject createdDialogObj = NGUITools.AddChild(rootDialog, _popup_Prefab);
		CustomDialog createdDialog = createdDialogObj.GetComponent<CustomDialog>();
		createdDialog._title.text = title;
		if (bChangeColor) {
			createdDialog._msg.color = Color.white;
		}
		createdDialog._msg.text = msg;
		AddDialog(createdDialogObj);
		return createdDialog;
	}

	/// <summary>
	/// 모달패널 터치시 현재 dialogueList에 있는 가장 상위Popup의 close버튼을 실행
	/// </summary>
	public void OnModalTouch() {

		if (_dialogList.Count > 0) {
			if ( _dialogList[_dialogList.Count-1].dialog_panel != null ) {
				_dialogList[_dialogList.Count-1].dialog_panel.GetComponent<CustomDialog>().ButtonWidget.transform.GetChild(0).GetComponent<UIButton>().onClick[0].Execute();	// <--- 이 줄을 빼면 팝업창의 모든 기능이 적용되지 않은 상태에서 팝업이 닫히게 됨. 버튼의 콜백속 Closed함수가 실행돼야 하기 때문
				_dialogList[_dialogList.Count-1].dialog_panel.GetComponent<CustomDialog>().CloseDialog();
			}
		}
	}

	/// <summary>
	/// Remove dialog target
	/// </summary>
	public void RemoveDialog(GameObject dialog){
		// Matches by reference and removes only the first match, destroying both the popup and its
		// modal; a dialog that is not in the list is ignored.
		for(int i=0; i < _dialogList.Count; i++){
			if(_dialogList[i].dialog_panel.Equals(dialog)){
				//modal & popup destory
				DestroyObject(_dialogList[i].dialog_panel);
				DestroyObject(_dialogList[i].modal_background);
				_dialogList.RemoveAt(i);
				break;
			}
		}
	}

	#region
	public void ShowGameResultDialog(bool isWin, int _addexp, int _grade, int _gradepoint, int _cardidx, bool bforgive)
	{
		// Gets no modal and no depth and is not added to _dialogList, so RemoveDialog and
		// OnModalTouch never see it.
		GameObject Popup_GameResult = Instantiate(Resources.Load("Prefabs/Battle/Popup_ResultGame"), Vector3.zero, Quaternion.identity) as GameObject;
		GameObject rootDialog = GameObject.Find("DialogParent");
		
		Popup_GameResult.transform.parent = rootDialog.transform;
		Popup_GameResult.transform.localScale = rootDialog.transform.localScale;
		Popup_GameResult.transform.localPosition = Vector3.zero;

		Popup_GameResult.SetActive(true);

		Popup_GameResult.GetComponent<Control_Popup_ResultGame> ().SetData(isWin, _addexp, _grade, _gradepoint, _cardidx, bforgive);


	}

	public void ShowBattleRequestPopup(int _usn, int _op_class, string _name)
	{
		float scale = GameUtiles.GetInstance.GetScreenRate();
		// Not placed under DialogParent; it starts at zero scale, at an offset scaled by the
		// screen rate, and the sender id is stored in GameUtiles before InitializeUI runs.
		Popup_battle = (GameObject)Instantiate(Resources.Load("Prefabs/Popup_ReceiveFriendBattle"), Vector3.zero, Quaternion.identity);
		Popup_battle.transform.localScale = Vector3.zero;
		Popup_battle.transform.localPosition = new Vector3(0.9722223f*scale, -0.43f*scale, 0f);
		GameUtiles.GetInstance.friend_usn = _usn;
		Popup_battle.GetComponent<Control_Popup_ReceiveFriendBattle>().InitializeUI(_name, _op_class);
	}

	#endregion

	#region LoadingDialog
	public void EnabledLoadingDialog(int type=0) {
		GameObject rootDialog = GameObject.Find("DialogParent");
		// Type 0 reuses the cached _loadingPanel and creates it only once; type 1 looks the scene
		// panel up by name and creates and names it when none is found. Other values do nothing.
		switch(type) {
			case 0:
				if (_loadingPanel != null) {
					_loadingPanel.SetActive(true);
				}
				else{
					_loadingPanel = NGUITools.AddChild(rootDialog, _loading_Prefab);
					_loadingPanel.SetActive(true);
				}
			break;
			case 1:
				if (GameObject.Find(_sceneLoadingPanelName) != null) {
					GameObject.Find(_sceneLoadingPanelName).SetActive(true);
				}
				else{
					GameObject _loadingPanel = NGUITools.AddChild(rootDialog, _sceneLoading_Prefab);
					_loadingPanel.name = _sceneLoadingPanelName;
					_loadingPanel.SetActive(true);

				}
			break;
		}
	}

	public void DisabledLoadingDialog() {
		if (_loadingPanel != null) {
			_loadingPanel.SetActive(false);
		}
		if (GameObject.Find(_sceneLoadingPanelName) != null) {
			GameObject.Find(_sceneLoadingPanelName).SetActive(false);
		}
	}

	#endregion

	#region helper
	/// <summary>
	/// 현재 DialogueList에 추가되어있는 Dialogue가 있는지 검사
	/// </summary>
	/// <returns><c>true</c>, if dialogue list empty was ised, <c>false</c> otherwise.</returns>
    public bool IsDialogueListEmpty()
    {
		if(_dialogList.Count == 0) {
            return true;
        }
        else {
            return false;
        }
    }
	#endregion
}
