/*
 * Shows one row of a ranking list. RefreshUI fills the name, rank, win count, level and class
 * icon, then chooses one of two background objects by row parity and sizes it to the given width.
 * It anchors the medal background and rank label to that background. It then starts the profile
 * picture load through the base-class helper, with the default image shown until the load sets a
 * texture.
 */
using UnityEngine;
using System.Collections;

public class Control_MessageBoxRank : Control_MessageBox {

	public UISprite				classImg;
	public GameObject			_listbg;
	public GameObject			_listbg2;
	public UILabel				Front_Ranktxt;
	public UILabel				Behind_Ranktxt;
	public UISprite				medalInfoBG;
	public UILabel				user_lv;

    public IEnumerator RefreshUI(ReceiveInfo _messageInfo,int _wholemsgcnt, int _itempointer, float _width)
	{
        pMessageInfo = _messageInfo;
        index = pMessageInfo._index;
		
		NickName_txt.text = pMessageInfo._Name;
		Front_Ranktxt.text = pMessageInfo._User_Rank.ToString();
		Behind_Ranktxt.text = pMessageInfo._User_WinCount.ToString();
		user_lv.text = pMessageInfo._Level.ToString();
		
		classImg.spriteName = Singleton<GameUtiles>.GetInstance.GetRankSpriteName(pMessageInfo._Class);

		// Cleared so the base Update keeps polling for the picture until the cache check or a
		// finished download sets the flag.
		bLoadPicture = false;
		
		_number= _itempointer;
		
        // Even rows (0, 2, ...) use _listbg and odd rows use _listbg2; a negative odd sum gives -1
        // and keeps the previous background and anchor targets.
        if ((_number + 2) % 2 == 0)
        {
			_listbg.SetActive(true);
			_listbg2.SetActive(false);
			// Height is fixed at 100, while the width follows the caller's value.
			_listbg.GetComponent<UISprite>().SetDimensions((int)_width,100);			
			medalInfoBG.leftAnchor.target = _listbg.transform;
			medalInfoBG.rightAnchor.target = _listbg.transform;
			
			Front_Ranktxt.leftAnchor.target = _listbg.transform;
			Front_Ranktxt.rightAnchor.target = _listbg.transform;
        }
        else if ((_number + 2) % 2 == 1)
        {
			_listbg.SetActive(false);
			_listbg2.SetActive(true);
			_listbg2.GetComponent<UISprite>().SetDimensions((int)_width,100);
			medalInfoBG.leftAnchor.target = _listbg2.transform;
			medalInfoBG.rightAnchor.target = _listbg2.transform;
			
			Front_Ranktxt.leftAnchor.target = _listbg2.transform;
			Front_Ranktxt.rightAnchor.target = _listbg2.transform;	
        }
		// These fixed offsets from the chosen background apply in both parity cases; ResetAnchors
		// below makes the new targets and offsets take effect.
		medalInfoBG.leftAnchor.absolute = -190;
		medalInfoBG.rightAnchor.absolute = -30;
		
		Front_Ranktxt.leftAnchor.absolute = 35;
		Front_Ranktxt.rightAnchor.absolute = 76;
		
		medalInfoBG.ResetAnchors();
		Front_Ranktxt.ResetAnchors();
		
        // Sets the default image first, so the row shows a picture while the load is pending.
        image_Picture.mainTexture = Singleton<GameData>.GetInstance.defaultImg;

		StartCoroutine(LoadProfileImage(pMessageInfo._Friend_Pic_ID));
		yield return null;
	}
	
	private IEnumerator LoadProfileImage(string _picURL)
	{
		// Trims the ID before the cache lookup and download.
		DownLoad_FBPicture (_picURL.Trim ());
		
		// Falls back to the default image if the helper left no texture.
		if (image_Picture.mainTexture == null)
		{
			image_Picture.mainTexture = Singleton<GameData>.GetInstance.defaultImg;
		}
		
		yield return null;
	}
}
