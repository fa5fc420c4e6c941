/*
 * Represents one line in the chat table: it stores the sender's usn and the preformatted text,
 * fits its collider to the background, and for lines with a sender can toggle a button group and
 * send a friend request.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChattingLabelItem : MonoBehaviour
{


    public GameObject buttonGroup;
    public UILabel userName;
    public UILabel message_txt;
    public UISprite BG;

    /// <summary>
    /// -1 means no sender; ShowMenu then skips the menu and only repositions the table.
    /// </summary>
    int usn = -1;

    bool isDrag = false;
    bool bMenuAppear = false;

    void Awake()
    {
        isDrag = false;
        bMenuAppear = false;
    }

    /// <summary>
    /// Only the usn and text are kept; the nickname is already part of the text formatted by
    /// ChattingControl.
    /// </summary>
    public void SetItem(int _usn, string _userName, string _msg)
    {
        usn = _usn;
        message_txt.text = _msg;
    }

    /// <summary>
    /// Called by ChattingTable a frame after creation. NGUI's localCorners run bottom-left,
    /// top-left, top-right, bottom-right, so corners 0 and 2 span the widget. Example: corners
    /// (-100,-20) and (100,20) give center (0,0) and size (200,40).
    /// </summary>
    public void ResizeBoxCollider()
    {
        BoxCollider bc = GetComponent<BoxCollider>();
        if (bc != null)
        {
            GameObject _gameObj = bc.gameObject;

            UIWidget widget = BG.GetComponent<UIWidget>();
            if (widget != null)
            {
                Vector3[] corners = widget.localCorners;
                bc.center = Vector3.Lerp(corners[0], corners[2], 0.5f);
                bc.size = corners[2] - corners[0];
            }
            else
            {
                Bounds b = NGUIMath.CalculateRelativeWidgetBounds(_gameObj.transform);
                bc.center = b.center;
                bc.size = new Vector3(b.size.x, b.size.y, 0);
            }
        }
    }

    /// <summary>
    /// Opens or closes the button group by tweening its y-scale to 1 or 0, then after 0.5 s
    /// re-enables and repositions the parent table so the changed height is laid out.
    /// </summary>
    IEnumerator ShowMenu()
    {
        if (usn != -1)
        {
            Vector3 vec = new Vector3();
            if (!bMenuAppear)
            {
                vec = new Vector3(1f, 1f, 1f);
            }
            else
            {
                vec = new Vector3(1f, 0f, 1f);
            }
            TweenScale tScale = TweenScale.Begin(buttonGroup, 0.1f, vec);
            tScale.eventReceiver = gameObject;
            tScale.method = UITweener.Method.Linear;
            bMenuAppear = !bMenuAppear;
        }
        yield return new WaitForSeconds(0.5f);
        this.transform.parent.GetComponent<ChattingTable>().chattingTable.enabled = true;
        this.transform.parent.GetComponent<ChattingTable>().chattingTable.repositionNow = true;

    }


    public void OnButtonDown(GameObject obj)
    {
        switch (obj.name)
        {
            case "Button_refuse":

                break;

            case "Button_addfriend":
                AddFriend();
                break;
            default:

                break;
        }
    }

    public void AddFriend()
    {
        StartCoroutine(AudioManager.GetInstance.SetAudioClip("Button"));

        // Sends a req_f command carrying the sender's usn as a quoted string.
        string data = "{\"cmd\":\"req_f\",\"param\":{\"t_usn\":\"" + usn + "\"}}";
        NetworkManager.GetInstance.compo_Lobby.Send(data);

    }


    void OnPress(bool isPress)
    {
        isDrag = false;
    }

    void OnDrag()
    {
        isDrag = true;
    }


}
