/*
 * Base for list entries built from a ReceiveInfo. It keeps the bound message and its row number,
 * and loads the sender's profile picture either from the WWWCache disk copy or by download. While
 * bLoadPicture is false and a message is bound, Update keeps checking the cache and starting
 * downloads.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class Control_MessageBox : MonoBehaviour {

    public UILabel      NickName_txt;
	public UILabel		Active_txt;
	public UITexture	image_Picture;
	public ReceiveInfo  pMessageInfo;
	public int          index;
	public int			_number;
    
	protected bool	bLoadPicture;

	private WWWCache cache = new WWWCache();

    // Use this for initialization
    void Awake()
    {
        // -1 marks an entry with no message bound yet.
        index = -1;
    }

    public virtual void RefreshUI(ReceiveInfo _messageInfo, int _wholemsgcnt, int _itemnumber)
    {	
		bLoadPicture = true;
		
		pMessageInfo = _messageInfo;
        index = pMessageInfo._index;
		 
		_number = _itemnumber;
    }
	
    public virtual void OnButtonDown_Detail()
    {
    }

	public virtual void RemoveObj()
	{
		// Unity's overloaded null check is false once this component is destroyed, so a repeated
		// call does not destroy again.
		if (this != null)
		{
			UnityEngine.Object.DestroyObject(gameObject);
		}
	}
	
	protected void DownLoad_FBPicture(string url)
	{
		string path = cache.CacheUrl(url);

		// A null or empty URL shows GameData's default image and stops here.
		if (string.IsNullOrEmpty(url))
		{
			image_Picture.mainTexture = Singleton<GameData>.GetInstance.defaultImg;
			return;
		}
		
		if (path != string.Empty)
		{
			byte[] bytes;
			Texture2D tex2D = null;
			bytes = File.ReadAllBytes(path);
			tex2D = new Texture2D(2, 2);
			// LoadImage resizes the 2x2 placeholder texture to the stored image's size.
			tex2D.LoadImage(bytes);
			image_Picture.mainTexture = tex2D;
		}
		else
		{
			// Clearing the flag lets Update keep polling the cache and retrying while the download
			// is pending.
			bLoadPicture = false;
			StartCoroutine(DownLoad_FBPictureURL(url));
		}
	}
	
	protected IEnumerator DownLoad_FBPictureURL(string url)
	{		
		WWW www = new WWW(url);
		yield return www;
		
		// Marked loaded as soon as the request ends, even on error or for a GIF URL, so Update
		// stops retrying.
		bLoadPicture = true;
		
		if (www.error != null)
		{
		}
		else if (www.texture != null && url.Substring(url.Length-3, 3) != "gif")
		{
			image_Picture.mainTexture = www.texture;
			image_Picture.gameObject.SetActive (true);
			cache.WriteCache(www);
			
			// If the cache write left no file, the default image replaces the downloaded one.
			if (File.Exists(cache.CacheUrl(url)))
			{
				bLoadPicture = true;
			}
			else
			{
				image_Picture.mainTexture = Singleton<GameData>.GetInstance.defaultImg;
			}
		}
		www.Dispose();
		www = null;
	}

	void Update ()
	{
		if(!bLoadPicture && pMessageInfo != null)
		{
			string url = pMessageInfo._Friend_Pic_ID;
			
			if (File.Exists(cache.CacheUrl(url)))
			{
				bLoadPicture = true;
			}
			else
			{
				StartCoroutine(DownLoad_FBPictureURL(url));
			}
		}
	}
}
