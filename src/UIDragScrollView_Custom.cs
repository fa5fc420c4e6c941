using UnityEngine;

/// <summary>
/// Attaching this script to a child of a UIDraggablePanel will make it so all drag events will be sent to the draggable panel,
/// allowing you to use box, sphere, or capsule colliders instead of UIDragPanelContents. It's more flexible, but requires more
/// work to set up (you have to manually attach these scripts to every child).
/// </summary>

public class UIDragScrollView_Custom : MonoBehaviour
{
	/// <summary>
	/// The scroll view that will be dragged by the mouse.
	/// </summary>
	public UIScrollView scrollView;

	[HideInInspector][SerializeField] UIScrollView draggablePanel;
	Transform mTrans;
	UIScrollView mScroll;
	bool mAutoFind = false;
	bool mStarted = false;
	GameObject popupObj;

	/// <summary>
	/// Automatically find the scroll view if possible.
	/// </summary>

	void OnEnable() { mTrans = transform;
		
		// A value still held in the old serialized field is moved into scrollView once, so later
		// enables do not overwrite a scroll view set in the inspector.
		if (scrollView == null && draggablePanel != null)
		{
			scrollView = draggablePanel;
			draggablePanel = null;
		}

		// Only re-search after Start has run, since mTrans and the hierarchy are not settled
		// before then.
		if (mStarted && (mAutoFind || mScroll == null))
			FindScrollView();
	}

	/// <summary>
	/// Find the scroll view.
	/// </summary>

	void Start ()
	{
		mStarted = true;
		FindScrollView();


	}

	void FindScrollView ()
	{
		// First try to find the scroll view normally
		UIScrollView sv = NGUITools.FindInParents<UIScrollView>(mTrans);

		// mAutoFind marks that the scroll view came from the parent search, so it may be searched
		// again when the object is reparented.
		if (scrollView == null)
		{
			scrollView = sv;
			mAutoFind = true;
		}
		else if (scrollView == sv)
		{
			mAutoFind = true;
		}
		mScroll = scrollView;

		// popupObj is kept only when the wrap content belongs to a user class info popup; other
		// popups are found by name on release.
		if(mScroll.transform.Find("uiWrapContent")){
			if(mScroll.transform.Find("uiWrapContent").GetComponent<UIWrapContent_Custom>().pControl_Popup!=null){
				if(mScroll.transform.Find ("uiWrapContent").GetComponent<UIWrapContent_Custom> ().pControl_Popup.GetComponent<Control_Popup_UserClassInfo> () != null){
					popupObj=mScroll.transform.Find ("uiWrapContent").GetComponent<UIWrapContent_Custom> ().pControl_Popup;

				}
			}
		}
	}

	/// <summary>
	/// Notify the drag scroll view that the mouse has been pressed or released.
	/// </summary>

	void OnPress (bool pressed)
	{
		// A scroll view changed from outside while auto-found stops being auto-found.
		if (mAutoFind && mScroll != scrollView)
		{
			mScroll = scrollView;
			mAutoFind = false;
		}

		if (scrollView && enabled && NGUITools.GetActive(gameObject))
		{
			scrollView.Press(pressed);

			// Searching again on release lets an item that was moved to another list drag that
			// list next time.
			if (!pressed && mAutoFind)
			{
				scrollView = NGUITools.FindInParents<UIScrollView>(mTrans);
				mScroll = scrollView;
			}
		}
		// On release each open list popup checks its scroll position; several popups can be
		// notified in one release.
		if (!pressed) {

			//controll mailbox
			if(GameObject.Find("PopUp_Post(Clone)")!=null){
				GameObject.Find ("PopUp_Post(Clone)").GetComponent<Control_Popup_Post> ().CheckScrollLocation ();
			}

			//controll ranking
			if(GameObject.Find("PopUp_Ranking(Clone)")!=null){
				GameObject.Find ("PopUp_Ranking(Clone)").GetComponent<Control_Popup_Ranking> ().CheckScrollLocation ();
			}

			//controll Social
			if(GameObject.Find("PopUp_Social(Clone)")!=null){
				GameObject.Find ("PopUp_Social(Clone)").GetComponent<Control_Popup_Social> ().CheckScrollLocation ();
			}

			//controll user class info
			if(popupObj!=null){
				if(popupObj.GetComponent<Control_Popup_UserClassInfo>()!=null){
					popupObj.GetComponent<Control_Popup_UserClassInfo> ().CheckScrollLocation ();
				}
			}

			// The card deck scene name is the digit 7 followed by the enum name.
			if (Application.loadedLevelName.Equals ("" + 7 + GameElements.en_scene.CardDeck.ToString ())) {
				CardDeckSetScene.GetInstance.SetScrollBarValueLow ();
			}


		} else {
			// Stopping the spring on press keeps it from pulling the list while the finger drags
			// it; only the first open popup found has its finish flag cleared.
			if(scrollView.GetComponent<SpringPanel>()!=null){
				scrollView.GetComponent<SpringPanel> ().enabled = false;
				if(GameObject.Find("PopUp_Post(Clone)")!=null){
					GameObject.Find ("PopUp_Post(Clone)").GetComponent<Control_Popup_Post> ()._finishLine = false;
				}
				else if(GameObject.Find("PopUp_Ranking(Clone)")!=null){
					GameObject.Find ("PopUp_Ranking(Clone)").GetComponent<Control_Popup_Ranking> ()._finishLine = false;
				}
				else if(GameObject.Find("PopUp_Social(Clone)")!=null){
					GameObject.Find ("PopUp_Social(Clone)").GetComponent<Control_Popup_Social> ()._finishLine = false;
				}
				else if(popupObj!=null){

					if(popupObj.GetComponent<Control_Popup_UserClassInfo>()!=null){
						popupObj.GetComponent<Control_Popup_UserClassInfo> ().finishLine=false;
					}
				}
			}
		}

	}


	/// <summary>
	/// Notify the drag scroll view that the mouse has been dragged.
	/// </summary>

	void OnDrag (Vector2 delta)
	{

		if (scrollView && NGUITools.GetActive(this)) scrollView.Drag();
	}

	/// <summary>
	/// Notify the drag scroll view that the mouse has been scrolled.
	/// </summary>

	void OnScroll (float delta)
	{
		if (scrollView && NGUITools.GetActive(this)) scrollView.Scroll(delta);
	}
}
