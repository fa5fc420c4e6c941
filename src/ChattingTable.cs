/*
 * Keeps chat lines in a UITable in arrival order, scrolls to the newest, and caps the count at 30
 * by destroying the oldest.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ChattingTable : MonoBehaviour
{

    private const int MINIMUMITEMS = 10;
    private const int MAXIMUMITEMS = 30;

    List<GameObject> chattingList = null;

    public UITable chattingTable;
    public UIScrollView chatScroll;
    public GameObject chattingPrefab;

    bool bScroll = false;

    void Awake()
    {
		bScroll = false;
        chattingList = new List<GameObject>();
    }


    /// <summary>
    /// Adds a line at the end of both the list and the sibling order, then waits one frame so the
    /// table can reposition before the collider is sized to the laid-out background.
    /// </summary>
    public IEnumerator CreatChattingLabel(int _usn, string _userName, string _msg)
    {

        GameObject chatlabel = Instantiate(chattingPrefab) as GameObject;
        chatlabel.transform.parent = chattingTable.transform;

        if(chattingList != null)
            chatlabel.transform.SetSiblingIndex(chattingList.Count);

        chatlabel.transform.localPosition = Vector3.one;
        chatlabel.transform.localScale = Vector3.one;

        chatlabel.GetComponent<ChattingLabelItem>().SetItem(_usn, _userName, _msg);


        chattingList.Add(chatlabel);
        chattingTable.repositionNow = true;
        yield return null;
        chatlabel.GetComponent<ChattingLabelItem>().ResizeBoxCollider();

        // Scrollbar value 1 moves the view to the newest line.
        chatScroll.verticalScrollBar.value = 1f;
        chatScroll.UpdatePosition();

        if (!bScroll)
        {
            // The scroll view is enabled once its y goes above 250 and then stays on, since
            // bScroll is not reset here.
            if (chatScroll.transform.localPosition.y > 250f)
            {
                bScroll = true;
                chatScroll.gameObject.GetComponent<UIScrollView>().enabled = true;
            }
        }
        // Each call adds one line, so going over 30 normally means 31 entries, and the loop then
        // removes the single oldest.
        if (chattingList.Count > MAXIMUMITEMS)
        {
            for (int i = MAXIMUMITEMS; i < chattingList.Count; i++)
            {
                GameObject obj = chattingList[0].gameObject;
                chattingList.RemoveAt(0);
                DestroyObject(obj.gameObject);
            }
        }


    }


    /// <summary>
    /// Used when changing channel; destroys every line and empties the list.
    /// </summary>
    public void RemoveChattingList()
    {

        for (int i = 0; i < chattingList.Count; i++)
        {
            if (chattingList[i] != null)
                DestroyObject(chattingList[i]);
        }

        chattingList.Clear();
    }

}
