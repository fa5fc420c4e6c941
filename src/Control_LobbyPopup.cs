/*
 * Base behaviour for a lobby popup that shows a scrolling list of received messages through a
 * draggable view camera and a recycled item table. Initialize resets the flags, binds the camera
 * viewport to the screen anchors, finds the table and calls LoadMessageData, which subclasses
 * extend. Each frame, Update compares the camera height with two limit lines taken from the table
 * children by CheckLimitLine and calls RefreshItems when the list must shift. Closing sorts the
 * table, fades the blocking background, removes every item, asks the lobby to close the popup,
 * unbinds the viewport and finally shrinks and destroys this object.
 */
using UnityEngine;
using System.Collections.Generic;

public class Control_LobbyPopup : MonoBehaviour {

	/// <summary>
	/// Easing for the close and background tweens; it is never assigned in this class, so the
	/// enum's default value is used.
	/// </summary>
	protected UITweener.Method method;  
	protected GameObject post_prefab;
	public GameObject moveCamera;
	public GameObject Block;

	protected Table_Custom pTable;

	/// <summary>
	/// Kind of messages this popup lists, set by Initialize.
	/// </summary>
	protected GameElements.en_recievetype ms_Type = GameElements.en_recievetype.None;

	protected List<ReceiveInfo> MessageList = new List<ReceiveInfo>();
	protected List<Transform> tableChildren = new List<Transform>();

	//---value---------
	protected bool bRefreshItem = false;
	/// <summary>
	/// isWholeCheck, isReLoad, checkCount and WholeItemCount are only reset or declared here.
	/// </summary>
	protected bool isWholeCheck = false;
	protected bool isReLoad = false;
	protected bool isMoveToTop = false;
	protected int checkCount = 0;
	protected int WholeItemCount = 0;
	/// <summary>
	/// Set to 10 by Initialize.
	/// </summary>
	protected int showlimit;
	/// <summary>
	/// Index into MessageList of the recycled window; RefreshItems moves it by one when the scroll
	/// direction flips.
	/// </summary>
	protected int itempointer = 0;
	protected int _deleteCnt = 0;
	/// <summary>
	/// Camera heights that trigger a refresh: above top_limit_y scrolls back, below bottom_limit_y
	/// loads further; both stay 0 until CheckLimitLine sees more than five children.
	/// </summary>
	protected float top_limit_y;
	protected float bottom_limit_y;
	/// <summary>
	/// When true, Update checks the limit lines even without a drag; CheckLimitLine clears it.
	/// </summary>
	protected bool isMoveToShow = false;

	//-------------

	public UITexture image_Picture; // prefab : Panel_Messsage 이미지
	private bool bLoadPicture = false;

	//============================================
	// Initialize
	//============================================
	public virtual void Initialize( GameElements.en_recievetype _type){
		Singleton<DialogManager>.GetInstance.EnabledLoadingDialog(0);
		ms_Type = _type;
		Block.SetActive(false);
		// Flag Init
		bRefreshItem = true;
		isWholeCheck = false;
		// Starting as true means the first downward refresh advances itempointer by one.
		isMoveToTop = true;
		isReLoad = false;
		isMoveToShow = false;
		showlimit = 10;
		// camera default setting
		moveCamera = GameObject.Find("ViewCamera");
		moveCamera.GetComponent<UIViewport>().topLeft = GameObject.Find("Anchor_TopLeft").transform;
		moveCamera.GetComponent<UIViewport>().bottomRight = GameObject.Find("Anchor_BottomRight").transform;

		// GameObject Setting
		pTable = GameObject.Find("Offset_Message").GetComponent<Table_Custom>();
		LoadMessageData();
	}

	// 데이터 로드
	protected virtual void LoadMessageData(){
		// Value Init
		moveCamera.transform.localPosition = new Vector3(-1395,120,0);
		itempointer = 0;
		MessageList.Clear();
	}
	// Create ============
	public virtual void CreateItem(){
		// override object
	}
	// Switch Button =========
	protected virtual void SwitchButton(){
		// override object
	}
	// Refresh(Department)
	public virtual void RefreshUI(){
		// override object
	}
	// Create Item Prefab
	public virtual void CreatePopupItemList(string data){
		// override object
	}
	// Delete Item
	public virtual void RemoveItems(){
		// Shrinks to a near-zero scale and, after the 0.2 s delay plus 0.2 s tween, calls
		// RemoveObj by name.
		TweenScale tScale = TweenScale.Begin(this.gameObject,0.2f,new Vector3(0.001f,0.001f,0));
		tScale.method = method;
		tScale.eventReceiver = base.gameObject;
		tScale.callWhenFinished="RemoveObj";
		tScale.delay = 0.2f;
	}
	// 삭제
	public virtual void RemoveObj(){
		// Unity's overloaded null test is true once the object is destroyed, so a late tween
		// callback does not destroy it twice.
		if(this != null){
			DestroyObject(this.gameObject);
		}
	}
	// ====================
	public virtual void Update(){
		if(bRefreshItem == true){
			return;
		}

		// Checks only run when a show is requested, or while the user holds the camera during a
		// smooth drag.
		if(isMoveToShow == true || (moveCamera.GetComponent<UIDraggableCamera_Custom>().smoothDragStart && moveCamera.GetComponent<UIDraggableCamera_Custom>().isPress())){
			if(moveCamera.transform.localPosition.y > top_limit_y){
				// Scrolls back only if the pointer is past the visible rows, e.g. 10 children and
				// itempointer 12 gives 12 - 9 = 3 > 0, while itempointer 9 gives 0 and does
				// nothing.
				if((itempointer - (pTable.children.Count-1))>0){
					bRefreshItem = true;
					RefreshItems(true);
				}
			}else if(moveCamera.transform.localPosition.y < bottom_limit_y){
				// Loads further only while messages remain beyond the pointer.
				if(itempointer < MessageList.Count){
					bRefreshItem = true;
					RefreshItems(false);
				}
			}
		}
	}

	// 원래는 Refresh 할 것을 recycle(eqiupItem&characterItem)---------------
	public virtual void RefreshItems(bool _isMoveToTop){
		// The pointer changes only on a direction flip: moving down then up decrements it, up then
		// down increments it, and the same direction twice leaves it as is.
		if(!isMoveToTop){
			if(_isMoveToTop)
				itempointer --;
		}else{
			if(!_isMoveToTop)
				itempointer ++;
		}
		isMoveToTop = _isMoveToTop;
	}

	public virtual void CheckLimitLine(){
		isMoveToShow = false;
		// Needs at least six rows; the lines sit at the 5th and 6th children's heights, otherwise
		// the previous limits stay.
		if(tableChildren.Count > 5){
			top_limit_y = tableChildren[4].transform.localPosition.y;
			bottom_limit_y = tableChildren[5].transform.localPosition.y;
		}
	}

	/// <summary>
	/// Linear search for the first message whose _index matches; returns -1 when none does or the
	/// list is empty.
	/// </summary>
	public virtual int SearchIndex(int _ItemIndex){
		int index = -1;
		for(int i = 0; i < MessageList.Count; i++){
			if(MessageList[i]._index == _ItemIndex){
				index = i;
				break;
			}
		}
		return index;
	}

	public virtual void OnButtonDown_Close(){
		// 사용자 물품 리스트 정렬
		pTable.SortByName();
		pTable.Reposition();
		ClosePopupBlockBG();
		// 우편함 팝업 삭제
		for(int i = (pTable.children.Count-1); i>=0; i--){
			if(pTable.children[i].gameObject != null){
				pTable.children[i].GetComponent<Control_MessageBoxPost>().RemoveObj();
			}
		}
		// 팝업기본 삭제
		StartCoroutine(GameObject.Find("MainLobbyUI").GetComponent<LobbySceneManager>().ClosePopup());
		moveCamera.GetComponent<UIViewport>().topLeft = null;
		moveCamera.GetComponent<UIViewport>().bottomRight = null;
		RemoveItems();
	}

	protected virtual void ClosePopupBlockBG(){
		// Fades the block to transparent in 0.1 s and then calls DisappearPopupBlockBG by name to
		// deactivate it.
		TweenAlpha tAlpha = TweenAlpha.Begin(Block, 0.1f, 0.0f);
		tAlpha.method = method; 
		tAlpha.eventReceiver = this.gameObject;
		tAlpha.callWhenFinished="DisappearPopupBlockBG";
		tAlpha.delay = 0.01f;
	}

	protected virtual void OpenPopupBlockBG(){
		// The block is activated first so its fade to 0.7 alpha is visible; no finish callback is
		// set.
		Block.SetActive(true);
		TweenAlpha tAlpha = TweenAlpha.Begin(Block, 0.2f, 0.7f);
		tAlpha.method = method; 
		tAlpha.eventReceiver = this.gameObject;
		tAlpha.delay = 0.01f;
	}
	
	/// <summary>
	/// Private but still reached, as the tween calls it by name when it finishes.
	/// </summary>
	private void DisappearPopupBlockBG(){
		Block.SetActive(false);
	}
}
