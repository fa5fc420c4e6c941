/*
 * Recycles a fixed set of child rows in a scrolling list for the ranking, post, social and user
 * class popups. A row is moved to a new slot once it drifts more than half the list's length from
 * the panel centre. Awake finds the popup by its clone name, or Initialize sets it. GetChildItems
 * must then fill pChildren. OnMove sets bPossibleMove only when the popup has at least ten entries
 * and is not loading, and WrapContent does nothing without that flag. The popup's GetItempointer
 * supplies each new list index. The row is then placed by that index and refreshed from the
 * matching list entry.
 */
using UnityEngine;
using System.Collections;

public class UIWrapContent_Custom : UIWrapContent
{

	public GameObject pControl_Popup;
	Transform pTrans;
	UIPanel pPanel;
	bool pHorizontal;
	/// <summary>
	/// Filled only by GetChildItems; while it is empty WrapContent has no rows to move.
	/// </summary>
	public BetterList<Transform> pChildren = new BetterList<Transform>();
	/// <summary>
	/// Gate between OnMove and WrapContent, so scroll events from the base class cannot recycle
	/// rows until OnMove's checks have passed.
	/// </summary>
	bool bPossibleMove;

	void Awake(){

		// Checked in this order, so if several popups are open the ranking popup wins, then post,
		// then social.
		if (GameObject.Find("PopUp_Ranking(Clone)") != null) {
			pControl_Popup = GameObject.Find ("PopUp_Ranking(Clone)");
		} else if(GameObject.Find("PopUp_Post(Clone)") != null) {
			pControl_Popup = GameObject.Find ("PopUp_Post(Clone)");
		} else if(GameObject.Find("PopUp_Social(Clone)") != null) {
			pControl_Popup = GameObject.Find ("PopUp_Social(Clone)");
		}

		pTrans = transform;
		pPanel = NGUITools.FindInParents<UIPanel> (gameObject);
		bPossibleMove = false;
	}

	public void Initialize(GameObject obj, bool isHorizon = false){

		pControl_Popup = obj;
		pHorizontal = isHorizon;
	}

	public void GetChildItems(){

		pChildren.Clear ();

		for(int i = 0; i < pTrans.childCount; i++){
			pChildren.Add (pTrans.GetChild(i));
		}
	}

	public void MoveScroll(){
		// Clearing the flag first means that if OnMove returns early, wrapping stays off until a
		// later OnMove passes its checks.
		bPossibleMove = false;
		OnMove (mScroll.panel);
	}

	protected override void OnMove (UIPanel panel)
	{
		if (GameObject.Find ("PopUp_Ranking(Clone)") != null) {
			// A list with fewer than ten entries is not wrapped, because it is assumed to fit the
			// existing rows.
			if (pControl_Popup.GetComponent<Control_Popup_Ranking> ().RankingList.Count < 10){
				return;
			}
		} else if(GameObject.Find("PopUp_Post(Clone)") != null) {
			if(GameObject.Find("PopUp_Post(Clone)").GetComponent<Control_Popup_Post>()._bLoadingNow)
				return;
			if (pControl_Popup.GetComponent<Control_Popup_Post> ().MessageList.Count < 10)
				return;
		}else if(GameObject.Find("PopUp_Social(Clone)") != null) {
			if(GameObject.Find("PopUp_Social(Clone)").GetComponent<Control_Popup_Social>()._bLoadingNow)
				return;
			if (pControl_Popup.GetComponent<Control_Popup_Social> ().MyFriendList.Count < 10)
				return;
		} else if (pControl_Popup.GetComponent<Control_Popup_UserClassInfo> () != null) {
			if (pControl_Popup != null)
				if(pControl_Popup.GetComponent<Control_Popup_UserClassInfo>().bLoadingNow)
					return;
		}

		bPossibleMove = true;
		WrapContent ();
	}

	public override void WrapContent (){

		if (!bPossibleMove)
			return;

		// Half the span covered by all rows: with itemSize 100 and 10 rows this is 500, so a row
		// more than 500 units from the centre is recycled.
		float extents = itemSize * pChildren.size * 0.5f;

		// The panel corners are converted into this transform's local space so they can be
		// compared with the rows' localPosition.
		Vector3[] corners = pPanel.worldCorners;

		for (int i = 0; i < 4; ++i)
		{
			Vector3 v = corners[i];
			v = pTrans.InverseTransformPoint(v);
			corners[i] = v;
		}

		// Corners 0 and 2 are opposite corners, so their midpoint is the visible centre.
		Vector3 center = Vector3.Lerp(corners[0], corners[2], 0.5f);

		if (pHorizontal)
		{
			float min_x = corners[0].x - itemSize;
			float max_x = corners[2].x + itemSize;
			// Set only from the user class popup; without that component it stays -1 and the
			// method returns at the first row that needs moving.
			int _tempidx = -1;

			for (int i = 0; i < pChildren.size; ++i)
			{
				Transform t = pChildren[i];
				float distance = t.localPosition.x - center.x;

				if (distance < -extents)
				{
					if (pControl_Popup.GetComponent<Control_Popup_UserClassInfo>() != null) {
						_tempidx = pControl_Popup.GetComponent<Control_Popup_UserClassInfo>().GetItempointer (true);
					}

					if(_tempidx <= -1)
						return;

					// Rows are 100 units apart starting at x = 100, so index 3 goes to x = 400.
					t.localPosition = new Vector3 (100 + (_tempidx*100), 0f, 0f);
					distance = t.localPosition.x - center.x;

					UpdateItem(t, _tempidx);
				}
				else if (distance > extents)
				{
					if (pControl_Popup.GetComponent<Control_Popup_UserClassInfo>() != null) {
						_tempidx = pControl_Popup.GetComponent<Control_Popup_UserClassInfo>().GetItempointer (false);
					}

					if(_tempidx <= -1)
						return;

					t.localPosition = new Vector3 (100 + (_tempidx*100), 0f, 0f);
					distance = t.localPosition.x - center.x;

					UpdateItem(t, _tempidx);
				}

				if (cullContent)
				{
					distance += pPanel.clipOffset.x - pTrans.localPosition.x;
				}
			}
		}
		else
		{
			float min_y = corners[0].y - itemSize;
			float max_y = corners[2].y + itemSize;
			int _tempidx = -1;

			for (int i = 0; i < pChildren.size; ++i)
			{
				Transform t = pChildren[i];

				if (t != null) {
					float distance = t.localPosition.y - center.y;

					// A row too far below asks for the pointer with false, and one too far above
					// asks with true.
					if (distance < -extents) {
						if (GameObject.Find ("PopUp_Ranking(Clone)") != null) {
							_tempidx = pControl_Popup.GetComponent<Control_Popup_Ranking> ().GetItempointer (false);
						} else if (GameObject.Find ("PopUp_Post(Clone)") != null) {
							_tempidx = pControl_Popup.GetComponent<Control_Popup_Post> ().GetItempointer (false);
						}else if (GameObject.Find ("PopUp_Social(Clone)") != null) {
							_tempidx = pControl_Popup.GetComponent<Control_Popup_Social> ().GetItempointer (false);
						}

						// A negative pointer means there is nothing more to show, and the whole
						// pass stops here instead of skipping to the next row.
						if(_tempidx <= -1)
							return;

						if (GameObject.Find ("PopUp_Ranking(Clone)") != null) {
							// Index 3 places a ranking or social row at y = 227 - 300 = -73; post
							// rows start at 220 instead.
							t.localPosition = new Vector3 (0f, 227 - (_tempidx*100), 0f);
						}
						else if(GameObject.Find("PopUp_Post(Clone)") != null) {
							t.localPosition = new Vector3 (0f, 220 - (_tempidx*100), 0f);
						}
						else if(GameObject.Find("PopUp_Social(Clone)") != null) {
							t.localPosition = new Vector3 (0f, 227 - (_tempidx*100), 0f);
						}

						distance = t.localPosition.y - center.y;
						
						// The refresh runs as its own coroutine, so the loop goes on to the next
						// row without waiting for it.
						StartCoroutine(UpdateItem_custom(t, i, _tempidx));
					}
					else if (distance > extents) {
						if (GameObject.Find ("PopUp_Ranking(Clone)") != null) {
							_tempidx = pControl_Popup.GetComponent<Control_Popup_Ranking> ().GetItempointer (true);
						} else if (GameObject.Find ("PopUp_Post(Clone)") != null) {
							_tempidx = pControl_Popup.GetComponent<Control_Popup_Post> ().GetItempointer (true);
						}else if (GameObject.Find ("PopUp_Social(Clone)") != null) {
							_tempidx = pControl_Popup.GetComponent<Control_Popup_Social> ().GetItempointer (true);
						}

						if(_tempidx <= -1)
							return;

						if (GameObject.Find ("PopUp_Ranking(Clone)") != null) {
							t.localPosition = new Vector3 (0f, 227 - (_tempidx*100), 0f);
						}
						else if(GameObject.Find("PopUp_Post(Clone)") != null) {
							t.localPosition = new Vector3 (0f, 220 - (_tempidx*100), 0f);
						}
						else if(GameObject.Find("PopUp_Social(Clone)") != null) {
							t.localPosition = new Vector3 (0f, 227 - (_tempidx*100), 0f);
						}

						distance = t.localPosition.y - center.y;
						
						StartCoroutine(UpdateItem_custom(t, i, _tempidx));
					}
				}
			}
		}
	}

	/// <summary>
	/// Gives outside callers the result of the base class's protected CacheScrollView.
	/// </summary>
	public bool bCacheScrollView(){
		return CacheScrollView ();
	}

	/// <summary>
	/// Used only by the horizontal path; it refreshes the row from the user class popup's list at
	/// _list_idx.
	/// </summary>
	protected override void UpdateItem (Transform _item, int _list_idx){
		_item.gameObject.SetActive(true);

		if (pControl_Popup.GetComponent<Control_Popup_UserClassInfo> () != null) {
			_item.GetComponent<Control_UserClassinfoItem> ().RefreshUI (pControl_Popup.GetComponent<Control_Popup_UserClassInfo> ().userClassInfoList [_list_idx]);
		}
	}

	/// <summary>
	/// Reactivates the row and waits for the matching popup's RefreshUI. Ranking and social rows
	/// also get the scroll panel's view width.
	/// </summary>
	protected IEnumerator UpdateItem_custom (Transform _item, int _trans_index, int _list_idx)
	{
		_item.gameObject.SetActive(true);

		if (GameObject.Find ("PopUp_Ranking(Clone)") != null) {
			yield return StartCoroutine(_item.GetComponent<Control_MessageBoxRank> ().RefreshUI (pControl_Popup.GetComponent<Control_Popup_Ranking> ().RankingList [_list_idx], 0, _list_idx, mScroll.GetComponent<UIPanel> ().GetViewSize ().x));
		} else if(GameObject.Find ("PopUp_Post(Clone)") != null) {
			yield return StartCoroutine(_item.GetComponent<Control_MessageBoxPost> ().RefreshUI (pControl_Popup.GetComponent<Control_Popup_Post> ().MessageList [_list_idx], _list_idx));
		}else if(GameObject.Find ("PopUp_Social(Clone)") != null) {
			yield return StartCoroutine(_item.GetComponent<Control_MessageBoxSocial> ().RefreshUI (pControl_Popup.GetComponent<Control_Popup_Social> ().MyFriendList [_list_idx], _list_idx, mScroll.GetComponent<UIPanel> ().GetViewSize ().x));
		}
	}

}
