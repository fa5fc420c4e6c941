/*
 * Shows an alert label once, popping it in with an elastic scale, then after two seconds shrinking
 * it over 0.3 s and deactivating it. isShowingOnce is never reset here, so later ShowLabel calls
 * are ignored.
 */
using UnityEngine;

public class UIMyDeck : MonoBehaviour {
	
	public UILabel alramLabel;
	
	bool isShowingOnce = false;
	
	void Awake()
	{
		HideLabel();
	}
	
	public void ShowLabel(string message)
	{
		if(isShowingOnce)
			return;
		
		alramLabel.gameObject.SetActive(true);
		isShowingOnce = true;
		alramLabel.text = message;
		// Stopping running tweens first keeps an earlier scale tween from fighting the pop-in.
		iTween.Stop(alramLabel.gameObject);
		
		iTween.ScaleTo(alramLabel.gameObject, iTween.Hash("x", 1, "y", 1, "time", 0.6f, "easetype", iTween.EaseType.easeOutElastic));
		
		Invoke("HideLabelAni",2f);
	}

	public void HideLabelAni()
	{
		iTween.Stop(alramLabel.gameObject);		
		
		iTween.ScaleTo(alramLabel.gameObject, iTween.Hash("x", 0, "y", 0, "time", 0.3f, "easetype", iTween.EaseType.linear));
			
		Invoke("HideLabel",0.3f);
	}
	
	void HideLabel()
	{
		alramLabel.gameObject.SetActive(false);		
	}
	
	
	
}
