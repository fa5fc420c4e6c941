/*
 * Builds the lobby notice popup. It picks a language-specific notice URL, then either downloads
 * the scroll-type notice JSON or takes the big-image path. The downloaded "notice", "update" and
 * "event" arrays are flattened into one list of title rows and entry rows, and one slot prefab is
 * stacked per row inside a grid. The popup stays at zero scale until the JSON yields at least one
 * section, and it destroys itself when there is nothing to show or when the user closes it. Awake
 * builds the URL and loads the prefab that InitializeUI and the later steps rely on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Control_Popup_Notice : MonoBehaviour
{
	public GameObject scroll_notice;
	public GameObject bigimage_notice;
	public UIGrid pGrid;
	public UIScrollView pScrollview;
	public UIToggle togglebtn;
	public UIGrid pGrid_otherGames;
	private GameObject bannerPrefab;
	private string noticeUrl;
	private string _bingInfoURL;
	/// <summary>
	/// Section title rows followed by their entries, in display order. CreateSlots reads it by
	/// index, and the parser clears it first so a repeated parse adds no duplicate rows.
	/// </summary>
	private List<NoticeInfo> noticeList = new List<NoticeInfo>();
	private List<NoticeInfo> iconList = new List<NoticeInfo>();
	/// <summary>
	/// Set by InitializeUI: true selects the downloaded scroll list, false selects the big-image
	/// path using the URL passed in.
	/// </summary>
	private bool bScrollNotice;

	private void Awake()
	{
		// Zero scale keeps the popup invisible until parsing finds content;
		// GetNoticeJsonScrollType sets it back to one.
		base.transform.localScale = Vector3.zero;
		this.noticeUrl = ConfigGame.URL_NOTICE;
		// Any language other than English or Korean keeps the URL without a query.
		if (PlayerPrefs.GetString("DeviceLanguage", "Korean").Trim() == "English")
		{
			this.noticeUrl = ConfigGame.URL_NOTICE + "?lang=EN";
		}
		if (PlayerPrefs.GetString("DeviceLanguage", "Korean").Trim() == "Korean")
		{
			this.noticeUrl = ConfigGame.URL_NOTICE + "?lang=KO";
		}
		// Loaded once here and cloned for every row in CreateSlots.
		this.bannerPrefab = (Resources.Load("Prefabs/Lobby/notice_slot") as GameObject);
		this.scroll_notice.SetActive(false);
		this.bigimage_notice.SetActive(false);
	}

	public void InitializeUI(bool _bScrollNotice, string _url)
	{
		this.bScrollNotice = _bScrollNotice;
		this._bingInfoURL = _url;
		// This loading dialog is closed by CreateSlots once the slots exist, or by the parser's
		// empty-result branches.
		Singleton<DialogManager>.GetInstance.EnabledLoadingDialog(0);
		if (!Singleton<GameData>.GetInstance._dailyNoticeShow)
		{
			this.togglebtn.gameObject.SetActive(true);
		}
		// Starting unchecked means OnButtonDown_Close stores "False" under DailyScrollNotice
		// unless the user ticks the toggle.
		this.togglebtn.value = false;
		if (this.bScrollNotice)
		{
			this.scroll_notice.SetActive(true);
			base.StartCoroutine(this.GetNoticeInfo());
		}
		else
		{
			this.bigimage_notice.SetActive(true);
			this.GetNoticeJsonBigImageType(this._bingInfoURL);
		}
	}

	/// <summary>
	/// Waits for the download to finish before handing the text to the parser, then disposes the
	/// request.
	/// </summary>
	private IEnumerator GetNoticeInfo()
	{
		WWW www = new WWW(this.noticeUrl);
		yield return www;
		if (www.text != null)
		{
			this.GetNoticeJsonScrollType(www.text);
		}
		www.Dispose();
		yield break;
	}

	private void GetNoticeJsonScrollType(string _notice_json)
	{
		// A response whose top level is not a JSON object leaves dictionary null because of the
		// as-cast, and that takes the early-exit branch: the lobby flow resumes, the loading
		// dialog closes and the popup is destroyed.
		Dictionary<string, object> dictionary = MiniJSON.Json.Deserialize(_notice_json) as Dictionary<string, object>;
		List<object> list = null;
		List<object> list2 = null;
		List<object> list3 = null;
		this.noticeList.Clear();
		this.iconList.Clear();
		if (dictionary != null)
		{
			// Each key is optional, and because of the as-casts a value that is not an array
			// counts as absent.
			if (dictionary.ContainsKey("notice"))
			{
				list = (dictionary["notice"] as List<object>);
			}
			if (dictionary.ContainsKey("update"))
			{
				list2 = (dictionary["update"] as List<object>);
			}
			if (dictionary.ContainsKey("event"))
			{
				list3 = (dictionary["event"] as List<object>);
			}
		}
		else
		{
			Singleton<LobbySceneManager>.GetInstance.CheckShowDailyMission();
			Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();
			this.RemoveObj();
			return;
		}
		// All three sections missing is handled the same way as unparseable JSON.
		if (list == null && list2 == null && list3 == null)
		{
			Singleton<LobbySceneManager>.GetInstance.CheckShowDailyMission();
			Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();
			this.RemoveObj();
		}
		else
		{
			base.transform.localScale = Vector3.one;
			if (list != null)
			{
				// Each section opens with a title row (_bTitleSlot true) so CreateSlots can space
				// headers differently from entries. The first header uses localized text; the
				// other two use fixed strings.
				NoticeInfo noticeInfo = new NoticeInfo();
				noticeInfo._Title = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle");
				noticeInfo._bTitleSlot = true;
				this.noticeList.Add(noticeInfo);
				for (int i = 0; i < list.Count; i++)
				{
					Dictionary<string, object> dictionary2 = list[i] as Dictionary<string, object>;
					string title = string.Empty;
					string link = string.Empty;
					byte b = 0;
					NoticeInfo noticeInfo2 = new NoticeInfo();
					if (dictionary2.ContainsKey("title"))
					{
						title = dictionary2["title"].ToString();
					}
					if (dictionary2.ContainsKey("link"))
					{
						link = dictionary2["link"].ToString();
					}
					if (dictionary2.ContainsKey("new"))
					{
						// "new" is parsed from its text into a byte, so a non-numeric value or one
						// outside 0–255 throws here.
						b = Convert.ToByte(dictionary2["new"].ToString());
					}
					noticeInfo2._Title = title;
					noticeInfo2._connect_Url = link;
					noticeInfo2._bNew = b;
					noticeInfo2._bTitleSlot = false;
					this.noticeList.Add(noticeInfo2);
				}
			}
			if (list2 != null)
			{
				NoticeInfo noticeInfo3 = new NoticeInfo();
				noticeInfo3._Title = "업데이트";
				noticeInfo3._bTitleSlot = true;
				this.noticeList.Add(noticeInfo3);
				for (int j = 0; j < list2.Count; j++)
				{
					Dictionary<string, object> dictionary3 = list2[j] as Dictionary<string, object>;
					string title2 = string.Empty;
					string link2 = string.Empty;
					byte b2 = 0;
					NoticeInfo noticeInfo4 = new NoticeInfo();
					if (dictionary3.ContainsKey("title"))
					{
						title2 = dictionary3["title"].ToString();
					}
					if (dictionary3.ContainsKey("link"))
					{
						link2 = dictionary3["link"].ToString();
					}
					if (dictionary3.ContainsKey("new"))
					{
						b2 = Convert.ToByte(dictionary3["new"].ToString());
					}
					noticeInfo4._Title = title2;
					noticeInfo4._connect_Url = link2;
					noticeInfo4._bNew = b2;
					noticeInfo4._bTitleSlot = false;
					this.noticeList.Add(noticeInfo4);
				}
			}
			if (list3 != null)
			{
				NoticeInfo noticeInfo5 = new NoticeInfo();
				noticeInfo5._Title = "베너";
				noticeInfo5._bTitleSlot = true;
				this.noticeList.Add(noticeInfo5);
				for (int k = 0; k < list3.Count; k++)
				{
					Dictionary<string, object> dictionary4 = list3[k] as Dictionary<string, object>;
					// Event rows carry an image URL and a link but no title, so CreateSlots gives
					// them the taller spacing used for untitled rows.
					string img_Url = string.Empty;
					string connect_Url = string.Empty;
					NoticeInfo noticeInfo6 = new NoticeInfo();
					if (dictionary4.ContainsKey("img"))
					{
						img_Url = dictionary4["img"].ToString();
					}
					if (dictionary4.ContainsKey("link"))
					{
						connect_Url = dictionary4["link"].ToString();
					}
					noticeInfo6._img_Url = img_Url;
					noticeInfo6._connect_Url = connect_Url;
					noticeInfo6._bTitleSlot = false;
					this.noticeList.Add(noticeInfo6);
				}
			}
			// The slots are built half a second later through Invoke by method name, so a rename
			// of CreateSlots would not be caught by the compiler.
			base.Invoke("CreateSlots", 0.5f);
		}
	}

	private void GetNoticeJsonBigImageType(string _url)
	{
		// Only a null URL does anything here: it moves straight on to the next queued notice.
		if (_url == null)
		{
			this.CheckNextNotice();
			return;
		}
	}

	private void CreateSlots()
	{
		// num is the y position of the current slot. It starts at 335 and drops by a gap that
		// depends on the row type and the row before it. Example for the rows title, titled entry,
		// untitled entry, title: 335-60=275, 275-60=215, 215-180=35, then the last title subtracts
		// 10 and 60 to land at -35.
		int num = 335;
		for (int i = 0; i < this.noticeList.Count; i++)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(this.bannerPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			gameObject.transform.parent = this.pGrid.transform;
			// Copying the grid's scale after parenting makes the clone match the grid.
			gameObject.transform.localScale = this.pGrid.transform.localScale;
			if (this.noticeList[i]._bTitleSlot)
			{
				if (i > 0 && !this.noticeList[i - 1]._bTitleSlot)
				{
					num -= 10;
				}
				num -= 60;
			}
			else
			{
				bool flag = false;
				if (i > 0 && this.noticeList[i - 1]._bTitleSlot)
				{
					flag = true;
				}
				if (string.IsNullOrEmpty(this.noticeList[i]._Title))
				{
					if (flag)
					{
						num -= 110;
					}
					else
					{
						num -= 180;
					}
				}
				else if (!string.IsNullOrEmpty(this.noticeList[i]._Title))
				{
					if (flag)
					{
						num -= 60;
					}
					else
					{
						num -= 85;
					}
				}
			}
			gameObject.transform.localPosition = new Vector3(0f, (float)num, 0f);
			// The index prefix gives each slot a distinct name ordered by list position.
			gameObject.name = string.Concat(new object[]
			{
				i,
				"_",
				gameObject.name
			});
			// Each slot initializes in a coroutine run on this popup, so Unity stops them if the
			// popup is destroyed.
			base.StartCoroutine(gameObject.GetComponent<Control_Notice_Slot>().InitializeUI(this.noticeList[i], false));
		}
		// Reset once, after every slot is placed, so the scroll view measures the full content.
		this.pScrollview.ResetPosition();
		Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();
	}

	public void OnButtonDown_Close()
	{
		Singleton<LobbySceneManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));
		// The toggle is saved as the text "True" or "False".
		PlayerPrefs.SetString("DailyScrollNotice", this.togglebtn.value.ToString());
		this.pGrid.GetChildList();
		// Walks the grid children from last to first and destroys each slot.
		for (int i = this.pGrid.transform.childCount - 1; i >= 0; i--)
		{
			if (this.pGrid.transform.GetChild(i) != null)
			{
				UnityEngine.Object.DestroyObject(this.pGrid.transform.GetChild(i).gameObject);
			}
		}
		// The next step in the lobby is chosen before the popup destroys itself.
		this.CheckNextNotice();
		this.RemoveObj();
	}

	private void CheckNextNotice()
	{
		// A queued big-image notice comes first: its first entry's link is passed to the lobby
		// manager's ReceiveNoticeInfo. Otherwise the daily mission is checked only when no mission
		// popup clone is in the scene; with one open, the lobby info is refreshed instead.
		if (Singleton<LobbySceneManager>.GetInstance.bigImage_NoticeList.Count > 0)
		{
			Singleton<LobbySceneManager>.GetInstance.ReceiveNoticeInfo(false, Singleton<LobbySceneManager>.GetInstance.bigImage_NoticeList[0]._connect_Url);
		}
		else if (GameObject.Find("Popup_Mission(Clone)") == null)
		{
			Singleton<LobbySceneManager>.GetInstance.CheckShowDailyMission();
		}
		else
		{
			Singleton<LobbySceneManager>.GetInstance.RefreshLobbyInfo();
		}
	}

	private void RemoveObj()
	{
		// Unity's overloaded equality makes an already destroyed component compare equal to null,
		// which skips a second destroy.
		if (this != null)
		{
			UnityEngine.Object.DestroyObject(base.gameObject);
		}
	}
}
