/*
 * Builds a horizontal strip of user class tiles spaced 200 units apart and scrolls it to the
 * player's current class. Initialize loads every class row from the asset dictionary into
 * userClassInfoList, spawns ten reusable tiles and calls ReInitialize. ReInitialize fills the
 * tiles with a ten-entry window ending at the current class. ResetPosit then blocks the strip
 * while MovoToDestination steps and tweens the view there. During drags, GetItempointer shifts the
 * window through itempointer, and CheckScrollLocation springs the view back inside its bounds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public struct structUserProfile
{
    public string _userName;
    public string _id;

    public structUserProfile(string _name, string id)
    {
        _userName = _name;
        _id = id;
    }
}

public class Control_Popup_UserClassInfo : MonoBehaviour
{
    /// <summary>
    /// Index i-1 holds dictionary key i, and each entry's class number is its first column minus
    /// one, so it is zero-based.
    /// </summary>
    public List<UserClassInfo> userClassInfoList;

    public GameObject blockRankingPanel;
    public UIScrollView pScroll;
    public UIWrapContent_Custom pWrapContent;
    private Vector3 springTargetVec;
    private float destpointer;
    /// <summary>
    /// Index into userClassInfoList of the last entry shown by the ten tiles; GetItempointer moves
    /// it as the window shifts.
    /// </summary>
    private int itempointer;
    private bool _bFirst;

    public bool everLoaded;
    public bool bLoadingNow;
    /// <summary>
    /// Latched when the last entry is reached; it stops further downward shifts and makes
    /// CheckScrollLocation bound the right end.
    /// </summary>
    public bool finishLine;

    void Awake()
    {
        destpointer = 0f;
        itempointer = 0;
        everLoaded = false;
        userClassInfoList = new List<UserClassInfo>();
        pScroll.gameObject.GetComponent<SpringPanel>().enabled = false;
        pWrapContent.Initialize(this.gameObject , true);
    }

    //초기 생성하기.
    public IEnumerator Initialize()
    {
        pScroll.transform.localPosition = new Vector3(0, -21, 0);
        pScroll.GetComponent<UIPanel>().clipOffset = Vector2.zero;

        userClassInfoList.Clear();
        pScroll.gameObject.GetComponent<SpringPanel>().enabled = false;
		
        yield return new WaitForSeconds(0.1f);

        // Keys are read from 1 up to the dictionary's count. Columns are 0 class number, 1 Korean
        // name, 2 other-language name and 3 the medal value. The Korean name is used when the
        // DeviceLanguage preference, which defaults to Korean, is Korean.
        for (int i = 1; i < Singleton<AssetManager>.GetInstance._userClassDictionary.Count+1; i++)
        {
            string[] str;
            Singleton<AssetManager>.GetInstance._userClassDictionary.TryGetValue(i, out str);
            UserClassInfo cinfo = new UserClassInfo();
            string name;
            if (PlayerPrefs.GetString("DeviceLanguage", "Korean").Trim() == "Korean")
                name = str[1];
            else
                name = str[2];

            int clsnum = System.Convert.ToInt32(str[0]) - 1;
            int win = System.Convert.ToInt32(str[3]) ;
            cinfo.Set(name, clsnum, win);
            userClassInfoList.Add(cinfo);

        }
        yield return new WaitForSeconds(0.1f);

        for (int i = 0; i < 10; i++)
        {
            // Ten tiles are reused for the whole list, and the 00_ to 09_ prefix keeps creation
            // order after SortAlphabetically. The -10 in ReInitialize and the -9 in GetItempointer
            // rely on this count of ten.
            GameObject child = Instantiate(Resources.Load("Prefabs/Lobby/UserClassinfo_Item")) as GameObject;
            child.transform.parent = pWrapContent.transform;
            child.transform.localScale = Vector3.one;
            child.name = "0" + i + "_" + child.name;
        }

        pWrapContent.SortAlphabetically();
        pWrapContent.GetChildItems();

        ReInitialize();
    }
    //초기화된 정보 다시 갱신하기.
    public void ReInitialize()
    {
        // The window starts ten entries before the current class, floored at 0. For userClass 25
        // the tiles show indices 15 to 24, the view sits at x -3000 and itempointer ends at 24.
        int i = Singleton<GameData>.GetInstance.user.userClass - 10;
        if (i < 0)
            i = 0;
        pScroll.transform.localPosition = new Vector3(-i * 200, -21f, 0);
        pScroll.GetComponent<UIPanel>().clipOffset = new Vector2(i * 200, 0);
        for (int j = 0; j < pWrapContent.transform.childCount; j++)
        {
            pWrapContent.transform.GetChild(j).GetComponent<Control_UserClassinfoItem>().RefreshUI(userClassInfoList[i]);
            i++;
        }
        itempointer = i - 1;
        // destpointer starts five past itempointer, e.g. 29 for 24; once the ten tiles exist it is
        // above 5, so ResetPosit runs.
        destpointer = itempointer + 5;
        if (destpointer > 5)
            ResetPosit();
    }

    void ResetPosit()
    {
        everLoaded = true;
        _bFirst = false;
        Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();
        blockRankingPanel.SetActive(true);
        StartCoroutine(MovoToDestination());
    }


    IEnumerator MovoToDestination()
    {
        yield return new WaitForSeconds(0.005f);

        // Jumps in 140-unit steps until the view is no longer right of x -(userClass*200). For
        // class 25 it goes -4060, -4200 … -5040, then stops, since -5040 is not above -5000.
        if (pScroll.transform.localPosition.x > -(Singleton<GameData>.GetInstance.user.userClass * 200))
        {
            pScroll.transform.localPosition = new Vector3(-destpointer * 140f, -21, 0);
            pScroll.GetComponent<UIPanel>().clipOffset = new Vector3(destpointer * 140f, 0, 0);
            destpointer++;
            yield return StartCoroutine(MovoToDestination());
        }
        else
        {
            // Eases over 0.1 seconds to x -(userClass-1)*200, where the current tile sits at the
            // panel origin, e.g. -4800 for class 25.
            TweenPosition scrollTween = TweenPosition.Begin(pScroll.gameObject, 0.1f, new Vector3(-((Singleton<GameData>.GetInstance.user.userClass-1) * 200), -21, 0));
            scrollTween.eventReceiver = this.gameObject;
            scrollTween.method = UITweener.Method.Linear;
            scrollTween.callWhenFinished = "SetScrollAfterMove";
        }    
    }

    void SetScrollAfterMove()
    {
        pScroll.GetComponent<UIPanel>().clipOffset = new Vector3((Singleton<GameData>.GetInstance.user.userClass-1) * 200, 0, 0);
        blockRankingPanel.SetActive(false);
    }

    //스크롤의 드래그 위치에 따른 위치 반환.
    public int GetItempointer(bool _isMovetoDown)
    {
        if (_isMovetoDown)
        {
            if (finishLine)
                return -1;

            if (userClassInfoList.Count <= itempointer+1)
            {
                itempointer = userClassInfoList.Count - 1;
                finishLine = true;
                return -1;
            }
            else if (itempointer < pWrapContent.transform.childCount - 1)
            {
                itempointer = pWrapContent.transform.childCount - 1;
                return -1;
            }
			else if(userClassInfoList.Count <= itempointer+1)
			{
				return -1;
			}
			itempointer++;
			return itempointer;

        }
        else
        {
            if (_bFirst)
            { 
                return -1;
            }

            if (0 > itempointer)
            {
                itempointer = -1;
                return -1;
            }

            // Moving up clears finishLine and returns the new leftmost index, itempointer - 9.
            // Going up from 24 gives 23 and returns 14; below 9 the result is -1.
            finishLine = false;
            itempointer--;
            if (itempointer < pWrapContent.transform.childCount - 1)
                return -1;
            else
                return itempointer - 9;

        }
    }


    //스크롤이 화면 밖을 벗어났을시 내부 정보칸 스크롤 재 조정.
    public void CheckScrollLocation()
    {
        if (finishLine)
        {
            // Past the end, the right bound is x -((itempointer - 2) * 200) + 70, which is -9330
            // for itempointer 49; the spring runs only once the view reaches or passes it.
            if (pScroll.transform.localPosition.x > -((itempointer - 2) * 200) + 70)
            {
                pScroll.gameObject.GetComponent<SpringPanel>().enabled = false;
                return;
            }
            else
            {
                springTargetVec = new Vector3(-((itempointer - 2) * 200) + 70, -21, 0);
                itempointer = userClassInfoList.Count - 1;
                pScroll.gameObject.GetComponent<SpringPanel>().target = springTargetVec;
                pScroll.gameObject.GetComponent<SpringPanel>().enabled = true;
            }
        }

        else if (pScroll.transform.localPosition.x > -(470))
        {
            springTargetVec = new Vector3(-470, -21, 0);
            pScroll.gameObject.GetComponent<SpringPanel>().target = springTargetVec;
            pScroll.gameObject.GetComponent<SpringPanel>().enabled = true;
        }
        else
        {
            pScroll.gameObject.GetComponent<SpringPanel>().enabled = false;
        }
    }
}

/// <summary>
/// Read-only class entry that Set fills in one call; userClassNum is zero-based.
/// </summary>
public struct UserClassInfo
{

    private string userClassname;

    private int userClassnum;

    private int userClassmedal;
public string userClassName
{
    get
    {
        return this.userClassname;
    }
}
public int userClassNum
{
    get
    {
        return this.userClassnum;
    }
}
public int userClassMedal
{
    get
    {
        return this.userClassmedal;
    }
}

    public void Set(string _name, int _num, int _win)
    {

        userClassname = _name;
        userClassnum = _num;
        userClassmedal = _win;
    }
}
