/*
 * Shows one post message in a list. RefreshUI binds a ReceiveInfo only when it is new or has a
 * different _index, fills the sender, title, item icon, count and text through MsgTypeSetting,
 * then picks a row background by position. A tap, told apart from a drag by OnDrag and OnPress,
 * opens the message's detail in the post popup.
 */
using UnityEngine;
using System.Collections;

public class Control_MessageBoxPost : Control_MessageBox {

	public UISprite		_ItemImg;
	public UILabel		_itemCount_txt;
	public UISprite		_listbg;
	public UILabel		MsgShort_txt;
	
	public int			_item_Seq;
	bool isDrag;
	
    /// <summary>
    /// A separate coroutine with its own parameters rather than an override of the base RefreshUI,
    /// so callers must start it with StartCoroutine.
    /// </summary>
    public IEnumerator RefreshUI(ReceiveInfo _messageInfo, int _itemnumber)
    {	
        bLoadPicture = true;
        if (pMessageInfo != null)
        {
            if (pMessageInfo._index != _messageInfo._index)
            {
                // 다시 Refresh
                pMessageInfo = _messageInfo;
                MsgTypeSetting();
				yield return null;
				
            }
        }
        else
        {
            pMessageInfo = _messageInfo;	
            MsgTypeSetting();
        }

		RefreshBG(_itemnumber);
    }
	
	public void RefreshBG(int _itemnumber)
	{
		_number = _itemnumber;
		
        // Alternates backgrounds by row: item 0 gives 3 % 2 = 1 and list1, and item 1 gives list2;
        // when _number+3 is negative and odd the remainder is -1, and the sprite is left
        // unchanged.
        if ((_number+3) % 2 == 0)
        {
            _listbg.spriteName = "list2";
        }
        else if ((_number+3) % 2 == 1)
        {
            _listbg.spriteName = "list1";
        }
	}

    private void MsgTypeSetting()
    {
        string tempmsg = string.Empty;
		string tempmsg2 = string.Empty;
		
        index = pMessageInfo._index;
        
        NickName_txt.text = pMessageInfo._Name + "  -  " + pMessageInfo._Title;
		_item_Seq = pMessageInfo._Item_SeqNum;

		_itemCount_txt.text = "x" + pMessageInfo._Count.ToString();
		
		// Column 4 of the item's info row holds the icon sprite name; the dictionary lookup throws
		// if the sequence number has no entry.
		string[] str_Itemtxt = Singleton<AssetManager>.GetInstance._itemInfoDictionary[pMessageInfo._Item_SeqNum];
		
		_ItemImg.spriteName = str_Itemtxt[4].ToString().Trim();
		
		MsgShort_txt.text = pMessageInfo._Message.ToString();
    }

	/// <summary>
	/// Declared without override, so it runs when called through this type or from OnPress, not
	/// through a Control_MessageBox reference.
	/// </summary>
	public void OnButtonDown_Detail()
	{
		if(Singleton<TutorialManager>.GetInstance.tutoUtilCpmpo.VaildationTutorial(205))
		{
			Singleton<TutorialManager>.GetInstance.ShowArrowTutorial(205);
		}
		
		if(GameObject.Find ("PopUp_Post(Clone)") != null)
		{
			StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button",0.001f,1.0f));
			// Messages with no item (sequence -1) open no detail.
			if (pMessageInfo._Item_SeqNum != -1)
			{
				GameObject.Find ("PopUp_Post(Clone)").GetComponent<Control_Popup_Post>().ShowMessageDetail(pMessageInfo._index);
			}
		}
	}
	
	void OnDrag()
	{
		isDrag = true;
	}
	
	void OnPress(bool isPress)
	{
		// A release counts as a tap only if no drag happened since the press; the flag resets on
		// every press and release.
		if(isPress == false && isDrag == false)
		{
			OnButtonDown_Detail();
		}
		
		isDrag = false;
	}
}
