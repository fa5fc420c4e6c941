/*
 * Drives the end-of-season ranked popup as a chain of steps. InitializeUI reads the reward from
 * the season-off JSON and fills the grade badge and result text. ShowFinishSeasonObj reveals the
 * badge and the check-gift button, and each later button press scales one panel out and the next
 * one in. Tween completions call the next step by method name through callWhenFinished, so
 * ShowSeasonGiftObj, ShowSeasonGiftObj2, ShowNewSeasonPopup, FinishShowAni and RemovePopup must
 * keep their names. The bClick flag blocks repeated presses while a transition runs. InitializeUI
 * has to run before ShowSeasonGiftObj, which reads the gift list and the adjusted grade that
 * InitializeUI stores.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using System.Text;
using Debug = UnityEngine.Debug;

public class Control_Popup_RankGameSeasonResult : MonoBehaviour {

    public GameObject AnnounceFinishSeason;

    public GameObject AnnounceSeasonGift;
    public GameObject AnnounceNewSeason;

    public GameObject popup_bg;

    public GameObject SeasonOffGift_Prefab;
    public GameObject Gift_Parent;

    public GameObject PostImg;

    public GameObject Button_checkGift;
    public GameObject Button_GiftCommit;
    public GameObject Button_Close;

    /// <summary>
    /// Effect spawned in ShowPostEffect and destroyed by the same coroutine 2.5 seconds later.
    /// </summary>
    private GameObject medal_effect;

    public UILabel finishSeasonLabel;
    public UILabel finishSeasonGiftLabel;

    /// <summary>
    /// Badge instance created in Awake under DialogParent rather than under this popup, so it is
    /// not a child of this object.
    /// </summary>
    private GameObject UserGradeInfo_Item;

    /// <summary>
    /// Set by each button handler on entry and cleared by InitClick once the next button appears;
    /// the close press leaves it set because the popup is then removed.
    /// </summary>
    private bool bClick;
    int grade;
    int gradePoint;

    /// <summary>
    /// Gift entries stored as "itemSeq,count" strings and split apart again in ShowSeasonGiftObj.
    /// </summary>
    List<string> dic_gift = new List<string>();


    void Awake()
    {
        bClick = false;
        AnnounceFinishSeason.SetActive(false);
        // The gift and new-season panels start at zero scale and are grown in later by TweenScale
        // instead of being toggled active.
        AnnounceSeasonGift.transform.localScale = Vector3.zero;
        AnnounceNewSeason.transform.localScale = Vector3.zero;

        UserGradeInfo_Item = Instantiate(Resources.Load("Prefabs/Lobby/UserGradeInfo_Item"), Vector3.zero, Quaternion.identity) as GameObject;
        
        UserGradeInfo_Item.transform.parent = GameObject.Find("DialogParent").transform;
        UserGradeInfo_Item.transform.localPosition = new Vector3(0f, 70f, 0f);
        // The badge starts at zero scale, and the layer change moves its whole hierarchy onto the
        // dialog layer.
        UserGradeInfo_Item.transform.localScale = Vector3.zero;
        GameUtiles.ChangeLayersRecursively(UserGradeInfo_Item.transform, GameUtiles.en_layer.DialogLayer.ToString());

        PostImg.SetActive(false);
        Button_checkGift.SetActive(false);
        Button_GiftCommit.SetActive(false);
        Button_Close.SetActive(false);
    }

    public void InitializeUI(int _grade, int _gradePoint)
    {
        // get data
        int itemSeqNumber = 0;
        int itemGiftCnt = 0;

		// A missing key leaves the item sequence or the medal count at 0, and that value is still
		// stored as a gift entry.
		Dictionary<string, object> rewardDict = Singleton<GameData>.GetInstance.seasonOffJson["reward"] as Dictionary<string, object>;
		// 일단 하나만 와서 리스트 처리 하지 않음.
		if(rewardDict.ContainsKey("isn")) {
			itemSeqNumber = System.Convert.ToInt32(rewardDict["isn"].ToString());
		}
		if(rewardDict.ContainsKey("medal")) {
			itemGiftCnt = System.Convert.ToInt32(rewardDict["medal"].ToString());
		}

        grade = _grade;
        gradePoint = _gradePoint;

        // For example, isn 5 and medal 30 are stored as "5,30".
        string str = itemSeqNumber + "," + itemGiftCnt;
        dic_gift.Add(str);

        // If gradePoint reaches past the total of every row, no row matches and before_score stays
        // 0.
        int grade_score = 0;
        int before_score = 0;

        // The loop walks the grade table, adding column 1 of each row to a running total until
        // gradePoint falls inside a row. For example, with rows of 10 and 20 and gradePoint 25, it
        // stops on the second row with before_score 15, the points the badge shows.
        for (int i = 0; i < Singleton<AssetManager>.GetInstance._gradeDictionary.Count; i++) {
            string[] datas = Singleton<AssetManager>.GetInstance._gradeDictionary[i];
            int gold = System.Convert.ToInt32(datas[1].ToString());

            if (gradePoint < grade_score + gold)
            {
                before_score = gradePoint - grade_score;
                break;
            }
            else
            {
                grade_score = grade_score + gold;
                continue;
            }
        }

        AnnounceFinishSeason.SetActive(true);
        popup_bg.SetActive(true);

        // The badge receives the raw grade; grade is rewritten below only for the text labels.
        StartCoroutine(UserGradeInfo_Item.GetComponent<Control_UserGradeBadge>().InitializeUI(grade, before_score, false, 0.5f));

        // A grade below 16 is mirrored, so grade 3 becomes 12. Grade 16 or above is replaced by
        // gradePoint - 69, so gradePoint 75 gives 6. ShowSeasonGiftObj later prefixes this
        // overwritten field in Korean.
        if (grade < 16)
            grade = 15 - grade;
        else
            grade = gradePoint - 69;

        finishSeasonLabel.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("SeasonResult_1_1")
            + grade
            + Singleton<LocalizationManager>.GetInstance.GetLanguageValue("SeasonResult_1_2");
    }

    /// <summary>
    /// Waits 0.1 s before showing the badge and its shine, then another 0.1 s before showing the
    /// check-gift button.
    /// </summary>
    public IEnumerator ShowFinishSeasonObj()
    {
        yield return new WaitForSeconds(0.1f);

        UserGradeInfo_Item.SetActive(true);
        UserGradeInfo_Item.GetComponent<Control_UserGradeBadge>().VisibleShineEffect(true);

        AnnounceFinishSeason.SetActive(true);

        yield return new WaitForSeconds(0.1f);
        ShowCheckGiftButton();
    }


    public void ShowCheckGiftButton()
    {
        Button_checkGift.SetActive(true);
    }

	public void ShowSeasonGiftObj()
	{

		// The text is the SeasonResult_2_1 prefix, then one phrase per gift separated by commas,
		// closed by SeasonResult_2_2. Korean uses "name count" order and other languages use
		// "count name".
		System.Text.StringBuilder stb = new System.Text.StringBuilder();
		stb.Append (Singleton<LocalizationManager> .GetInstance.GetLanguageValue ("SeasonResult_2_1"));

		string[] itemDataInfo;

		// i counts down from the gift count so that the last gift, where i reaches 0, takes the
		// closing phrase. With two gifts, the first gets ", " and the second gets the suffix.
		int i = dic_gift.Count;

		for(int giftIndex = 0; giftIndex < dic_gift.Count; giftIndex++) {

			string[] giftData = dic_gift[giftIndex].Split(',');
			int itemSeq = System.Convert.ToInt32(giftData[0]);
			int giftCnt = System.Convert.ToInt32(giftData[1]);

			i--;

			// Item rows are read by column: 1 is the Korean name, 2 the other-language name and 4
			// the sprite name.
			Singleton<AssetManager>.GetInstance._itemInfoDictionary.TryGetValue(itemSeq, out itemDataInfo);

			string itemName = string.Empty;
			if(Singleton<GameData>.GetInstance._language.Equals(GameElements.en_language.Korean.ToString())) {
				itemName = itemDataInfo[1].ToString().Trim();
			} else {
				itemName = itemDataInfo[2].ToString().Trim();
			}

		    string ImgName = itemDataInfo[4].ToString().Trim();

			if(Singleton<GameData>.GetInstance._language.Equals(GameElements.en_language.Korean.ToString())) {
				stb.Append(" " + itemName + " " + giftCnt);
			} else {
				stb.Append(" " + giftCnt + " " + itemName);
			}

			if(i == 0)
				stb.Append (Singleton<LocalizationManager> .GetInstance.GetLanguageValue ("SeasonResult_2_2"));
			else
				stb.Append(", ");

            // One icon is added per gift under Gift_Parent; the UIGrid is repositioned after the
            // loop so all icons are laid out together.
            GameObject sogift = NGUITools.AddChild(Gift_Parent, SeasonOffGift_Prefab);

			sogift.SetActive (true);
            sogift.name = "giftimg" + Time.deltaTime;
			sogift.GetComponent<UISprite>().spriteName = ImgName;

			sogift.transform.Find("finishSeasonGiftCnt").GetComponent<UILabel>().text = "X" + giftCnt;
		}
		Gift_Parent.GetComponent<UIGrid>().repositionNow = true;
		if(Singleton<GameData>.GetInstance._language.Equals(GameElements.en_language.Korean.ToString())) {
			finishSeasonGiftLabel.text = grade + stb.ToString();
		} else {
			finishSeasonGiftLabel.text = stb.ToString();
		}

		// Scales the gift panel in after a 0.5 s delay; when it finishes, ShowSeasonGiftObj2 shows
		// the commit button and releases bClick.
		TweenScale tScale = TweenScale.Begin(AnnounceSeasonGift, 0.1f, Vector3.one);
		tScale.eventReceiver = this.gameObject;
		tScale.method           = UITweener.Method.Linear;
		tScale.callWhenFinished = "ShowSeasonGiftObj2";
		tScale.delay = 0.5f;
	}

    void ShowSeasonGiftObj2()
    {
        Button_GiftCommit.SetActive(true);
        InitClick();
    }

    void ShowNewSeasonPopup()
    {
        TweenScale tScale = TweenScale.Begin(AnnounceNewSeason, 0.1f, Vector3.one);
        tScale.eventReceiver = this.gameObject;
        tScale.method = UITweener.Method.Linear;
        tScale.callWhenFinished = "FinishShowAni";
    }

    void FinishShowAni()
    {
        Button_Close.SetActive(true);
        InitClick();
    }

    /// <summary>
    /// First step after the badge: hides the badge and this button and shrinks the finish
    /// announcement, and ShowSeasonGiftObj then runs from the tween callback.
    /// </summary>
    public void OnButtonDown_CheckGift()
    {
        if (bClick == true)
            return;
        bClick = true;
        
        StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1.0f));

        Button_checkGift.SetActive(false);
        UserGradeInfo_Item.SetActive(false);

        TweenScale tScale = TweenScale.Begin(AnnounceFinishSeason, 0.1f, Vector3.zero);
        tScale.eventReceiver = this.gameObject;
        tScale.method = UITweener.Method.Linear;
        tScale.callWhenFinished = "ShowSeasonGiftObj";
    }

    public void OnButtonDown_ShowNewSeason()
    {
        if (bClick == true)
            return;
        bClick = true;

        StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1.0f));

        Button_GiftCommit.SetActive(false);
        StartCoroutine(ShowPostEffect());
    }

    /// <summary>
    /// The medal effect and PostImg appear first, and PostImg's own TweenScale starts after 1 s.
    /// After 1.5 s more, both are removed and the gift panel shrinks, which chains to
    /// ShowNewSeasonPopup.
    /// </summary>
    IEnumerator ShowPostEffect()
    {
        medal_effect = Singleton<AssetManager>.GetInstance.LoadEffect("25_UI_Medalget", null,
                            new Vector3(0.13f, 0.06f, 0f),
                            false, false, true, GameUtiles.en_layer.LowDialogLayer);

        PostImg.SetActive(true);
        yield return new WaitForSeconds(1f);
        PostImg.GetComponent<TweenScale>().enabled = true;

        yield return new WaitForSeconds(1.5f);

        DestroyObject(medal_effect.gameObject);
        PostImg.SetActive(false);

        TweenScale tScale = TweenScale.Begin(AnnounceSeasonGift, 0.1f, Vector3.zero);
        tScale.eventReceiver = this.gameObject;
        tScale.method = UITweener.Method.Linear;
        tScale.callWhenFinished = "ShowNewSeasonPopup";

    }

	public void OnButtonDown_Close()
	{
		if (bClick == true)
			return;
		bClick = true;
		
		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1.0f));
		
		Button_Close.SetActive(false);
		PopupCloseAni();
	}

    void PopupCloseAni()
    {
        // Only the background tween carries the callback, and it waits 0.2 s, so RemovePopup runs
        // after it; the new-season panel shrinks at the same time without a callback.
        TweenScale tScale = TweenScale.Begin(popup_bg, 0.1f, Vector3.zero);
        tScale.eventReceiver = this.gameObject;
        tScale.method           = UITweener.Method.Linear;
        tScale.callWhenFinished = "RemovePopup";
        tScale.delay = 0.2f;

        TweenScale tScale2 = TweenScale.Begin(AnnounceNewSeason, 0.1f, Vector3.zero);
        tScale2.eventReceiver = this.gameObject;
        tScale2.method = UITweener.Method.Linear;
    }

	private void InitClick()
	{
		bClick = false;
	}

	private void RemovePopup()
	{
        // CheckOpenNotice is called before this popup destroys itself.
        Singleton<LobbySceneManager>.GetInstance.CheckOpenNotice();
        if (this.gameObject != null)
        {
            DestroyObject(this.gameObject);
        }
	}




}
