/*
 * Slides two black bars to mirrored heights with iTween.
 */
using UnityEngine;

public class UIBlackBG : MonoBehaviour {
    public UISprite _blackTop;
    public UISprite _blackBottom;

	public void ControlBlackSprite(bool isOverlap)
    {
        SetVisibleUI(true);

        int number = 0;

        // Overlap moves the bars to local y 460 and -460, otherwise to 540 and -540, over 1.5
        // seconds.
        if (isOverlap)
            number = 460;
        else
            number = 540;

        iTween.MoveTo(_blackTop.gameObject, iTween.Hash("y", number, "islocal", true, "easetype", iTween.EaseType.easeInOutCirc, "time", 1.5f));
        // On completion iTween calls SetVisibleUI with isOverlap as its argument.
        iTween.MoveTo(_blackBottom.gameObject, iTween.Hash("y", -number, "islocal", true, "easetype", iTween.EaseType.easeInOutCirc, "time", 1.5f, "oncompletetarget", this.gameObject, "oncomplete", "SetVisibleUI", "oncompleteparams", isOverlap));
    }
	
	public void SetVisibleUI(bool visible)
	{
        // Every anchor of both bars is cleared whatever value is passed.
        _blackTop.topAnchor = null;
        _blackTop.bottomAnchor = null;
        _blackTop.leftAnchor = null;
        _blackTop.rightAnchor = null;
        _blackBottom.topAnchor = null;
        _blackBottom.bottomAnchor = null;
        _blackBottom.leftAnchor = null;
        _blackBottom.rightAnchor = null;
	}
}
