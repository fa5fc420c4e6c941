/*
 * Sets up one notice slot from a NoticeInfo. It lays the slot out as a title row, a text banner or
 * an image, downloads an optional image, and opens the notice's link when a tap ends without a
 * drag in between.
 */
using System.Collections;
using UnityEngine;

public class Control_Notice_Slot : MonoBehaviour
{    
	// SET
	public UITexture 		_uiTexture;    
	public UILabel 			_uiLabel;    
	public GameObject  		_uiNew;    
	public GameObject		_uiBannerBG;    
	public GameObject		_recommentBG;    

	NoticeInfo pNoticeInfo;    

	// CHECK CLICK!!!!   
	private bool isDrag = false;    
	
	/// <summary>
	/// With _biconSlot true, the label and layout setup is skipped and only the image loads.
	/// Otherwise a title slot and a banner with text both get an 920x85 collider and no texture,
	/// and a slot with no title hides its label.
	/// </summary>
	public IEnumerator InitializeUI(NoticeInfo _noticeinfo, bool _biconSlot)	  
	{        
		pNoticeInfo = _noticeinfo;   	
		
		if(!_biconSlot)   	
		{       	
			if(_noticeinfo._Title != null)  		
			{     			
				_uiLabel.text   = _noticeinfo._Title.ToString();    		
			}                    			
			if(pNoticeInfo._bNew == 1)   		
			{       			
				_uiNew.SetActive(true);    		
			} 		
			
			if(pNoticeInfo._bTitleSlot)		
			{		
				GetComponent<BoxCollider>().size = new Vector3(920f, 85f, 0f); 					
				_uiTexture.gameObject.SetActive(false);	
				_uiLabel.color = new Color32(255, 237, 146, 255); 			
			}		
			else if(!string.IsNullOrEmpty(pNoticeInfo._Title))		
			{		
				GetComponent<BoxCollider>().size = new Vector3(920f, 85f, 0f);			
				_uiBannerBG.SetActive(true);	
				_uiTexture.gameObject.SetActive(false);							
				_uiLabel.fontSize = 28;	
				_uiLabel.color = new Color32(255, 255, 255, 255);        			
				_uiLabel.effectStyle = UILabel.Effect.None;		
			}		
			else		
			{		
				_uiLabel.gameObject.SetActive(false);	
			}		
		}   	
		
		if(!string.IsNullOrEmpty(_noticeinfo._img_Url))  		
		{      			
			yield return StartCoroutine(GameObject.Find("AssetManager").GetComponent<AssetProfileImage>().LoadProfileImage(pNoticeInfo._img_Url, _uiTexture));    		
		} 	
	}	

	public void ShowOutLine()	  
	{        
		_recommentBG.SetActive(true);    
	}	
	
	/// <summary>
	/// NGUI sends OnPress on both press and release. The link opens only on release with no OnDrag
	/// since the last press event, because isDrag is reset on every press event.
	/// </summary>
	void OnPress(bool isPress) 	
	{        
		if(!isPress && !isDrag) 		
		{            
			Singleton<NativeManager>.GetInstance.OpenUrl(pNoticeInfo._connect_Url);        	
		}        
		isDrag = false;    	
	}    
	
	void OnDrag() 	
	{        
		isDrag = true;    	
	}	
	
	public void OnButtonDownEscape()	   
	{        
		// Slides the slot to y 520 over 0.1 s.
		TweenPosition _position = TweenPosition.Begin(gameObject, 0.1f, new Vector3(0, 520, 0)); 
				
		_position.method = UITweener.Method.Linear;   	
	}
}
