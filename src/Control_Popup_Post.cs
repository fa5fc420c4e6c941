/*
 * Runs the lobby mailbox popup. It scales the panel in, sends a post-list request through the
 * lobby network component, turns each post in a JSON reply into a ReceiveInfo, and shows them
 * through a wrap-content list that reuses at most ten item objects. GetItempointer and
 * CheckScrollLocation are the public position logic: they decide which message index a recycled
 * item shows and where the panel springs. _itemPointer, _minPointer, _firstLine, _finishLine and
 * _linebottom carry that shared state. Removing a message slides its item away and then rebinds
 * the visible items to the shortened list. Initialize must run before EnterAni.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Control_Popup_Post : MonoBehaviour
{
	public int testintager;
	public GameObject _dragArea;
	public GameObject _detailPopup;
	public GameObject button_Close;
	public GameObject button_modal;
	public GameObject _noneMsgLebel;
	public UIScrollView pScrollView;
	public UIWrapContent_Custom pWrapContent;
	public GameObject _postPanel;
	/// <summary>
	/// Posts in display order, each keyed by its server seq in _index. SetMailinfo drops any seq
	/// already present.
	/// </summary>
	public List<ReceiveInfo> MessageList = new List<ReceiveInfo>();
	private Vector3 _springTargetVec;
	private UITweener.Method method;
	private GameObject post_prefab;
	private GameObject _deleteObj;
	private GameElements.en_recievetype ms_Type = GameElements.en_recievetype.None;
	/// <summary>
	/// True while a request or a rebind is in progress; RefreshReuseValue clears it one frame
	/// later.
	/// </summary>
	public bool _bLoadingNow;
	public bool _finishLine;
	public bool _firstLine;
	private bool _bFirst;
	/// <summary>
	/// Guards OnButtonDown_Close against running twice.
	/// </summary>
	private bool _bClick;
	/// <summary>
	/// Holds the removed message's list index, then serves as the running message index while
	/// RefreshScrollAfterRemove rebinds items.
	/// </summary>
	private int _minPointer;
	/// <summary>
	/// MessageList index of the message bound to the lowest wrap item; GetItempointer moves it as
	/// items recycle.
	/// </summary>
	private int _itemPointer;
	/// <summary>
	/// -1 while the list end is unknown; otherwise the message count, which marks how far paging
	/// down can reach.
	/// </summary>
	private int _linebottom;

	private void Awake()
	{
		this._noneMsgLebel.SetActive(false);
		// The panel is hidden at zero scale until EnterAni tweens it in.
		this._postPanel.transform.localScale = Vector3.zero;
	}

	public void Initialize(GameElements.en_recievetype _type)
	{
		Singleton<DialogManager>.GetInstance.EnabledLoadingDialog(0);
		this.ms_Type = _type;
		// Resets the paging state and flags before any data arrives.
		this._linebottom = -1;
		this._bLoadingNow = false;
		this._bClick = false;
		this._itemPointer = 0;
		this._bFirst = true;
		this._firstLine = true;
		this._finishLine = false;
		this.post_prefab = (Resources.Load("Prefabs/Lobby/Messageitem_Post") as GameObject);
	}

	public void EnterAni()
	{
		TweenScale tweenScale = TweenScale.Begin(this._postPanel, 0.1f, new Vector3(1f, 1f, 0f));
		tweenScale.method = this.method;
		tweenScale.eventReceiver = base.gameObject;
		// LoadMessageData is called by name when the scale tween ends, so a rename would not be
		// caught by the compiler.
		tweenScale.callWhenFinished = "LoadMessageData";
		tweenScale.delay = 0.1f;
		// During the tutorial the close and modal colliders are disabled, so the popup cannot be
		// dismissed.
		if (Singleton<TutorialManager>.GetInstance._isTutorialPlay)
		{
			this.button_Close.GetComponent<BoxCollider>().enabled = false;
			this.button_modal.GetComponent<BoxCollider>().enabled = false;
		}
	}

	protected void LoadMessageData()
	{
		this._bLoadingNow = true;
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary.Add("cmd", "post");
		// The request body is {"cmd":"post"}.
		Singleton<NetworkManager>.GetInstance.compo_Lobby.Send(MiniJSON.Json.Serialize(dictionary).ToString());
	}

	public void CreatePopupItemList(string data)
	{
		Dictionary<string, object> dictionary = MiniJSON.Json.Deserialize(data) as Dictionary<string, object>;
		int num = 0;
		// A missing "rs" counts as 0, meaning success. Any other value shows the empty label and
		// closes the loading dialog.
		if (dictionary.ContainsKey("rs"))
		{
			num = Convert.ToInt32(dictionary["rs"]);
		}
		if (num == 0)
		{
			// "param" and "posts" are read without key checks, so a success reply must contain
			// both.
			Dictionary<string, object> dictionary2 = dictionary["param"] as Dictionary<string, object>;
			List<object> list = dictionary2["posts"] as List<object>;
			if (this.MessageList.Count > 0)
			{
				this._noneMsgLebel.SetActive(false);
			}
			if (list.Count == 0)
			{
				this._noneMsgLebel.SetActive(true);
				this._finishLine = true;
				base.StartCoroutine(this.RefreshReuseValue());
			}
			else
			{
				foreach (Dictionary<string, object> current in list)
				{
					this.SetMailinfo(current);
				}
				// Fewer than ten messages fit inside the item pool, so the bottom is fixed now.
				// Example: 7 posts give _linebottom 7 and _finishLine true.
				if (this.MessageList.Count < 10)
				{
					this._linebottom = this.MessageList.Count;
					this._finishLine = true;
				}
				base.StartCoroutine(this.CreateItem());
			}
		}
		else
		{
			base.StartCoroutine(this.RefreshReuseValue());
			this._noneMsgLebel.SetActive(true);
			Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();
		}
	}

	private IEnumerator CreateItem()
	{
		// No more than ten item objects are created, even for longer lists; later messages are
		// shown by rebinding these items.
		int _count = this.MessageList.Count;
		if (_count > 10)
		{
			_count = 10;
		}
		for (int i = 0; i < _count; i++)
		{
			GameObject item_Obj = UnityEngine.Object.Instantiate(this.post_prefab, Vector3.zero, Quaternion.identity) as GameObject;
			item_Obj.transform.parent = this.pWrapContent.transform;
			item_Obj.transform.localScale = this.pWrapContent.transform.localScale;
			// Items sit 100 units apart from y=220: item 0 at 220, item 9 at -680.
			item_Obj.transform.localPosition = new Vector3(0f, (float)(-(float)(i * 100) + 220), 0f);
			// Each item finishes RefreshUI, then one frame passes before the next item is created.
			yield return base.StartCoroutine(item_Obj.GetComponent<Control_MessageBoxPost>().RefreshUI(this.MessageList[i], i));
			if (Singleton<TutorialManager>.GetInstance._isTutorialPlay && item_Obj.GetComponent<UIDragScrollView_Custom>() != null)
			{
				item_Obj.GetComponent<UIDragScrollView_Custom>().enabled = false;
			}
			item_Obj = null;
			yield return null;
		}
		this.pWrapContent.GetChildItems();
		// After creation the pointer is the last item's index, for example 9 for ten items.
		this._itemPointer = this.pWrapContent.transform.childCount - 1;
		// The wrap content is enabled only now, so it starts recycling items only after they all
		// exist.
		this.pWrapContent.enabled = true;
		this._bFirst = false;
		Singleton<TutorialManager>.GetInstance.tutoUICpmpo.InitTutoriaUI();
		// When tutorial 203 applies, dragging is switched off before that tutorial is shown.
		if (Singleton<TutorialManager>.GetInstance.tutoUtilCpmpo.VaildationTutorial(203))
		{
			if (this._dragArea.GetComponent<UIDragScrollView_Custom>() != null)
			{
				this._dragArea.GetComponent<UIDragScrollView_Custom>().enabled = false;
			}
			base.StartCoroutine(Singleton<TutorialManager>.GetInstance.ShowMcTutorial(203));
		}
		Singleton<SceneControlManager>.GetInstance.bAniScalePopup = false;
		base.StartCoroutine(this.RefreshReuseValue());
		yield break;
	}

	private IEnumerator RefreshReuseValue()
	{
		// Waits one frame before clearing the loading flags and closing the dialog.
		yield return null;
		this._bLoadingNow = false;
		Singleton<SceneControlManager>.GetInstance.bAniScalePopup = false;
		Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();
		yield break;
	}

	public void SetMailinfo(Dictionary<string, object> dict_item)
	{
		if (dict_item == null)
		{
			return;
		}
		ReceiveInfo receiveInfo = new ReceiveInfo();
		if (dict_item.ContainsKey("seq"))
		{
			receiveInfo._index = Convert.ToInt32(dict_item["seq"].ToString());
		}
		// A post whose seq is already in MessageList is skipped, so a repeated reply adds no
		// duplicates.
		if (this.SearchIndex(receiveInfo._index) == -1)
		{
			if (dict_item.ContainsKey("nn"))
			{
				receiveInfo._Name = dict_item["nn"].ToString();
			}
			if (dict_item.ContainsKey("title"))
			{
				receiveInfo._Title = dict_item["title"].ToString();
			}
			if (dict_item.ContainsKey("msg"))
			{
				receiveInfo._Message = dict_item["msg"].ToString();
			}
			if (dict_item.ContainsKey("cnt"))
			{
				receiveInfo._Count = Convert.ToInt32(dict_item["cnt"].ToString());
			}
			if (dict_item.ContainsKey("iname"))
			{
				receiveInfo._ItemName = dict_item["iname"].ToString();
			}
			if (dict_item.ContainsKey("isn"))
			{
				// The literal text "null" becomes -1.
				if (dict_item["isn"].ToString() == "null")
				{
					receiveInfo._Item_SeqNum = -1;
				}
				else
				{
					receiveInfo._Item_SeqNum = Convert.ToInt32(dict_item["isn"].ToString());
				}
			}
			// While user.tutorial is below 5, a post is kept only if its item seq is 13 and the
			// list is still empty, and that 13 is rewritten to 1. After that point, every new post
			// is kept, with 13 still mapped to 1.
			if (Singleton<GameData>.GetInstance.user.tutorial < 5)
			{
				if (receiveInfo._Item_SeqNum == 13 && this.MessageList.Count == 0)
				{
					receiveInfo._Item_SeqNum = 1;
					this.MessageList.Add(receiveInfo);
				}
			}
			else
			{
				if (receiveInfo._Item_SeqNum == 13)
				{
					receiveInfo._Item_SeqNum = 1;
				}
				this.MessageList.Add(receiveInfo);
			}
		}
	}

	public IEnumerator Remove_Slot_one(int _idx)
	{
		// Finds both the list position and the child position of the message. The removal and the
		// lobby's post count are updated before the slide animation starts.
		int _removeindex = this.SearchIndex(_idx);
		int _removeSlotNum = this.SearchIndexInTrans(_idx);
		this._deleteObj = this.pWrapContent.transform.GetChild(_removeSlotNum).gameObject;
		// Keeping the removed index lets RefreshScrollAfterRemove detect whether the first
		// message, index 0, was removed.
		this._minPointer = _removeindex;
		this.MessageList.RemoveAt(_removeindex);
		Singleton<LobbySceneManager>.GetInstance._postcnt = this.MessageList.Count;
		Singleton<LobbySceneManager>.GetInstance.PostCnt_txt.text = this.MessageList.Count.ToString();
		yield return base.StartCoroutine(this.RemoveSlotAni(this._deleteObj));
		yield break;
	}

	private IEnumerator RefreshScrollAfterRemove()
	{
		this._bLoadingNow = true;
		this.pWrapContent.GetChildItems();
		if (this.MessageList.Count > 0 && this.pWrapContent.transform.childCount > 0)
		{
			// With fewer than ten messages the pool shrinks: the removed item is unparented and
			// destroyed. With ten or more, that item is reused.
			if (this.MessageList.Count < 10 && this._deleteObj != null)
			{
				this._deleteObj.transform.parent = null;
				UnityEngine.Object.DestroyObject(this._deleteObj);
				this.pWrapContent.GetChildItems();
			}
			// count is the last child index to rebind, capped at 9. Example: 12 messages drop to
			// 11, giving count 9 (ten items). 9 drop to 8, giving count 7 (eight items).
			int count = 0;
			count = this.MessageList.Count;
			if (this.MessageList.Count < 10)
			{
				count--;
			}
			if (count > 9)
			{
				count = 9;
			}
			// After a removal other than index 0, binding starts nine before the (clamped)
			// pointer. Example: _itemPointer 11 with 11 messages left becomes 10, so items 0–9
			// show messages 1–10.
			if (this._minPointer != 0)
			{
				if (this._itemPointer == this.MessageList.Count)
				{
					this._itemPointer--;
				}
				this._minPointer = this._itemPointer - count;
				if (this._minPointer < 0 || this.MessageList.Count < 10)
				{
					this._minPointer = 0;
				}
			}
			for (int i = 0; i <= count; i++)
			{
				// When the running index passes the list end, the item is moved 1000 units right,
				// out of view, instead of being bound.
				if (this._minPointer >= this.MessageList.Count)
				{
					float x = this.pWrapContent.transform.GetChild(i).transform.localPosition.x;
					this.pWrapContent.transform.GetChild(i).transform.localPosition = new Vector3(x + 1000f, (float)(-(float)(this._minPointer * 100) + 220), 0f);
				}
				else
				{
					// Uses the same y layout as CreateItem: 220 - 100 × message index.
					this.pWrapContent.transform.GetChild(i).transform.localPosition = new Vector3(0f, (float)(-(float)(this._minPointer * 100) + 220), 0f);
					yield return base.StartCoroutine(this.pWrapContent.transform.GetChild(i).gameObject.GetComponent<Control_MessageBoxPost>().RefreshUI(this.MessageList[this._minPointer], this._minPointer));
				}
				this.pWrapContent.gameObject.SetActive(true);
				this._minPointer++;
			}
		}
		// Leaves the pointer on the last message index that was bound.
		this._itemPointer = this._minPointer - 1;
		if (this.MessageList.Count == 0)
		{
			this._noneMsgLebel.SetActive(true);
		}
		yield return base.StartCoroutine(this.RefreshReuseValue());
		yield break;
	}

	private IEnumerator RemoveSlotAni(GameObject _obj)
	{
		_obj.SetActive(true);
		Vector3 _vec = _obj.transform.localPosition;
		// Slides the item 1000 units right over 0.3 s, waits the same time, then rebinds the list.
		TweenPosition tweenPosit = TweenPosition.Begin(_obj, 0.3f, new Vector3(_vec.x + 1000f, _vec.y, 0f));
		tweenPosit.method = UITweener.Method.Linear;
		tweenPosit.eventReceiver = base.gameObject;
		yield return new WaitForSeconds(0.3f);
		yield return base.StartCoroutine(this.RefreshScrollAfterRemove());
		Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();
		yield break;
	}

	public void OnButtonDown_Close()
	{
		if (this._bClick)
		{
			return;
		}
		this._bClick = true;
		// Each item removes itself before the out animation plays.
		for (int i = this.pWrapContent.transform.childCount - 1; i >= 0; i--)
		{
			if (this.pWrapContent.transform.GetChild(i).gameObject != null)
			{
				this.pWrapContent.transform.GetChild(i).GetComponent<Control_MessageBoxPost>().RemoveObj();
			}
		}
		base.StartCoroutine(this.OutAni());
	}

	private IEnumerator OutAni()
	{
		base.StartCoroutine(Singleton<LobbySceneManager>.GetInstance.ClosePopup());
		this.RemoveItems();
		yield return null;
		yield break;
	}

	private void RemoveItems()
	{
		// Shrinks the panel to 0.001 and calls RemoveObj by name when the tween ends.
		TweenScale tweenScale = TweenScale.Begin(this._postPanel.gameObject, 0.1f, new Vector3(0.001f, 0.001f, 0f));
		tweenScale.method = UITweener.Method.Linear;
		tweenScale.eventReceiver = base.gameObject;
		tweenScale.callWhenFinished = "RemoveObj";
	}

	public void RemoveObj()
	{
		// Closing the mailbox before tutorial step 5 clears the tutorial-play flag. Tutorial 301
		// is then shown if it applies.
		if (Singleton<GameData>.GetInstance.user.tutorial < 5)
		{
			Singleton<TutorialManager>.GetInstance._isTutorialPlay = false;
		}
		if (Singleton<TutorialManager>.GetInstance.tutoUtilCpmpo.VaildationTutorial(301))
		{
			Singleton<TutorialManager>.GetInstance.tutoUICpmpo.InitTutoriaUI();
			Singleton<LobbySceneManager>.GetInstance.StartCoroutine(Singleton<TutorialManager>.GetInstance.ShowMcTutorial(301));
		}
		if (this != null)
		{
			UnityEngine.Object.DestroyObject(base.gameObject);
		}
	}

	public void ShowMessageDetail(int _idx)
	{
		// The detail panel is shown at full scale even when the index is not found.
		this._detailPopup.transform.localScale = Vector3.one;
		int num = this.SearchIndex(_idx);
		if (num != -1)
		{
			this._detailPopup.GetComponent<Control_Popup_MsgDetail>().InitializeUI(this.MessageList[num]);
		}
	}

	/// <summary>
	/// Linear search of MessageList by seq. Returns the first match, or -1 if there is none.
	/// </summary>
	public int SearchIndex(int _itemIndex)
	{
		int result = -1;
		for (int i = 0; i < this.MessageList.Count; i++)
		{
			if (this.MessageList[i]._index == _itemIndex)
			{
				result = i;
				break;
			}
		}
		return result;
	}

	public int SearchIndexInTrans(int _ItemIndex)
	{
		int result = -1;
		for (int i = 0; i < this.pWrapContent.transform.childCount; i++)
		{
			if (this.pWrapContent.transform.GetChild(i).GetComponent<Control_MessageBoxPost>().pMessageInfo._index == _ItemIndex)
			{
				result = i;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Same search as SearchIndexInTrans: finds a child item by the seq of its bound message.
	/// </summary>
	public int SearchIndexInGrid(int _ItemIndex)
	{
		int result = -1;
		for (int i = 0; i < this.pWrapContent.transform.childCount; i++)
		{
			if (this.pWrapContent.transform.GetChild(i).GetComponent<Control_MessageBoxPost>().pMessageInfo._index == _ItemIndex)
			{
				result = i;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Going down, returns the next message index for a recycled item, or -1 at the end. Going up,
	/// returns the index for the new top item. Example: ten items, _itemPointer 9 and 15 messages:
	/// down gives 10; from 10, up gives 9 - 9 = 0.
	/// </summary>
	public int GetItempointer(bool _isMovetoDown)
	{
		if (_isMovetoDown)
		{
			if (this._finishLine)
			{
				return -1;
			}
			if (this._firstLine)
			{
				this.pScrollView.gameObject.GetComponent<SpringPanel>().enabled = false;
			}
			if (this._linebottom != -1 && this._itemPointer + 1 >= this._linebottom)
			{
				this._finishLine = true;
			}
			// The end of the list is reached: the bottom is pinned to the message count and no
			// index is returned.
			if (this.MessageList.Count <= this._itemPointer + 1)
			{
				this._linebottom = this.MessageList.Count;
				this._itemPointer = this._linebottom - 1;
				this._finishLine = true;
				return -1;
			}
			// The pointer is raised to at least the last child index before it advances.
			if (this._itemPointer < this.pWrapContent.transform.childCount - 1)
			{
				this._itemPointer = this.pWrapContent.transform.childCount - 1;
			}
			this._itemPointer++;
			return this._itemPointer;
		}
		else
		{
			if (this._finishLine)
			{
				this.pScrollView.gameObject.GetComponent<SpringPanel>().enabled = false;
			}
			// Until CreateItem finishes, paging up never returns an index.
			if (!this._bFirst)
			{
				if (0 >= this._itemPointer)
				{
					this._itemPointer = this.pWrapContent.transform.childCount - 1;
					return -1;
				}
				this._finishLine = false;
				this._itemPointer--;
				return this._itemPointer - 9;
			}
			return -1;
		}
	}

	/// <summary>
	/// Chooses the spring target for the panel. With fewer than six items it springs back to the
	/// top (0). Otherwise the bottom target is (_itemPointer - 4) × 100 - 60; for example,
	/// _itemPointer 14 gives 940 and 6 gives 140.
	/// </summary>
	public void CheckScrollLocation()
	{
		if (this.pWrapContent.transform.childCount < 6)
		{
			this._springTargetVec = new Vector3(0f, 0f, 0f);
			this.pScrollView.gameObject.GetComponent<SpringPanel>().enabled = true;
			this.pScrollView.gameObject.GetComponent<SpringPanel>().target = this._springTargetVec;
			return;
		}
		if (this._finishLine)
		{
			// A panel already below the bottom target has its spring switched off. Otherwise it
			// springs to the target, and the pointer is set to the last message.
			if (this.pScrollView.transform.localPosition.y < (float)((this._itemPointer - 4) * 100 - 60))
			{
				this.pScrollView.gameObject.GetComponent<SpringPanel>().enabled = false;
				return;
			}
			this._springTargetVec = new Vector3(0f, (float)((this._itemPointer - 4) * 100 - 60), 0f);
			this._itemPointer = this.MessageList.Count - 1;
			this.pScrollView.gameObject.GetComponent<SpringPanel>().enabled = true;
			this.pScrollView.gameObject.GetComponent<SpringPanel>().target = this._springTargetVec;
			return;
		}
		else
		{
			// Away from the end, a panel pulled above the top springs back to 0, and a short list
			// of 6–9 items is also held to the bottom target.
			if (this.pScrollView.transform.localPosition.y < 0f)
			{
				this._springTargetVec = new Vector3(0f, 0f, 0f);
				this.pScrollView.gameObject.GetComponent<SpringPanel>().enabled = true;
				this.pScrollView.gameObject.GetComponent<SpringPanel>().target = this._springTargetVec;
			}
			else if (this.pScrollView.transform.localPosition.y > 0f)
			{
				this.pScrollView.gameObject.GetComponent<SpringPanel>().enabled = false;
			}
			if (this.pWrapContent.transform.childCount >= 6 && this.pWrapContent.transform.childCount < 10 && this.pScrollView.transform.localPosition.y > (float)((this._itemPointer - 4) * 100 - 60))
			{
				this._springTargetVec = new Vector3(0f, (float)((this._itemPointer - 4) * 100 - 60), 0f);
				this.pScrollView.gameObject.GetComponent<SpringPanel>().enabled = true;
				this.pScrollView.gameObject.GetComponent<SpringPanel>().target = this._springTargetVec;
				return;
			}
			return;
		}
	}
}
