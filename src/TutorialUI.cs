/*
 * Holds the tutorial visuals and gives TutorialManager show and hide operations for them:
 * background, character sprite, speech balloon, message box with two pointers, the arrow pointer
 * and a finger animation. NGUI tweens and iTween animate them. InitTutoriaUI returns everything to
 * hidden and clears the manager's _isTutorialPlay flag.
 */
using UnityEngine;
using System.Collections;

public class TutorialUI : MonoBehaviour {

    public UISprite _bg;

    public GameObject _screenButton;
    public UISprite _mc;
    public UILabel _tutorialMessage;
    public GameObject _balloon;
    public GameObject _boxTutorial;
    public UILabel _boxMessage;

    public UISprite _arrowPointerTop, _arrowPointerBottom;

    // arrow point
    public GameObject arrowParent;
    public UISprite arrowPoint;

    public GameObject button_skip;

	public GameObject finger;
    public GameObject finger2;
	public TweenAlpha fingerAlpha;
	public TweenScale finngerScale;
	public TweenPosition fingerPosition;
	/// <summary>
	/// Loop condition for FingerIndicater; TutorialManager clears it to stop the swipe.
	/// </summary>
	public bool fingerVisible;

    // reset.
    public void InitTutoriaUI()
    {
        // The tweens are rewound so that the next PlayForward starts from the beginning.
        _bg.GetComponent<TweenAlpha>().ResetToBeginning();
        _bg.gameObject.SetActive(false);
        _balloon.transform.localScale = Vector3.zero;
        _mc.alpha = 0;
        _mc.GetComponent<TweenAlpha>().ResetToBeginning();

        _tutorialMessage.text = string.Empty;
        _screenButton.SetActive(false);
        Singleton<TutorialManager>.GetInstance._isTutorialPlay = false;

        _arrowPointerTop.gameObject.SetActive(false);
        _arrowPointerBottom.gameObject.SetActive(false);
		finger.SetActive (false);
        button_skip.SetActive(false);
        this.ShowArrowPoint(false);
        SetVisibleAllUI(false);
    }

    // visiblity on mc ui
    public void SetVisibleAllUI(bool visible)
    {
        _bg.gameObject.SetActive(visible);
        _mc.gameObject.SetActive(visible);
        _boxTutorial.SetActive(visible);
    }

    // fade in bg
    public void StartBackgroundFadeIn()
    {
        _bg.gameObject.SetActive(true);
        _bg.GetComponent<TweenAlpha>().PlayForward();
    }

    // show mc immediately
    public void ShowMc()
    {
        _mc.alpha = 1;
    }

    //Tutorial UI FadeOut interaction with "Do Not Play Again"
    public void FadeOutMc()
    {
        _mc.GetComponent<TweenAlpha>().PlayForward();
    }

    // show speech balloon
    public void ShowBubble(string message)
    {
        _tutorialMessage.text = message;

        // Scales the balloon from the zero scale set in InitTutoriaUI up to 1 over 0.3 s. The
        // tween ignores the time scale, so it still plays when the game is paused.
        iTween.ScaleTo(_balloon, iTween.Hash("x", 1, "y", 1, "time", 0.3f, "ignoretimescale", true));
    }

    // set boxui's visibility
    public void SetVisibleBoxUI(bool visible)
    {
        // The box's second child only takes clicks while the box is shown.
        _boxTutorial.transform.GetChild(1).GetComponent<BoxCollider>().enabled = visible;
        if (visible)
        {
            _boxTutorial.GetComponent<TweenScale>().ResetToBeginning();
            _boxTutorial.GetComponent<TweenScale>().PlayForward();
        }
        else
        {
            _boxTutorial.transform.localScale = Vector3.zero;
        }
    }
	/// <summary>
	/// Each cycle takes 2 s: a 1.5 s fade, scale and move from start to end, a snap to the end,
	/// then a 0.5 s reverse before hiding. fingerVisible is checked only between cycles. For step 9
	/// a clone of finger also runs, moving from (0,-300) to (0,-150).
	/// </summary>
	public IEnumerator FingerIndicater(Vector3 startPosition, Vector3 endPosition){
        // This local is separate from the field of the same name.
        GameObject finger2 = null;
        if (Singleton<TutorialManager>.GetInstance.currentTuto_index == 9)
        {
            finger2 = Instantiate(finger) as GameObject;
            finger2.transform.parent = finger.transform.parent;
        }

		fingerVisible = true;
		while(fingerVisible){
			finger.SetActive(true);

			fingerAlpha.PlayForward();
			finngerScale.PlayForward();
			fingerPosition.ResetToBeginning();
			fingerPosition.from = startPosition;
			fingerPosition.to = endPosition;
			fingerPosition.PlayForward();
            if (finger2 != null)
            {
                finger2.SetActive(true);
                finger2.GetComponent<TweenAlpha>().PlayForward();
                finger2.GetComponent<TweenScale>().PlayForward();
                finger2.GetComponent<TweenPosition>().ResetToBeginning();
                finger2.GetComponent<TweenPosition>().from = Vector3.down * 300;
                finger2.GetComponent<TweenPosition>().to = Vector3.down * 150;
                finger2.GetComponent<TweenPosition>().PlayForward();
            }
			yield return new WaitForSeconds(1.5f);
			finger.transform.localPosition = endPosition;
			fingerAlpha.PlayReverse();
			finngerScale.PlayReverse();
            if (finger2 != null)
            {
                finger2.transform.localPosition = Vector3.down * 150;
                finger2.GetComponent<TweenAlpha>().PlayReverse();
                finger2.GetComponent<TweenScale>().PlayReverse();
            }
			yield return new WaitForSeconds(0.5f);
			finger.SetActive(false);
            if (finger2 != null)
            {
                finger2.SetActive(false);
            }
        }
	}

    // show arrow point ui
    public void ShowArrowPoint(bool _bActive)
    {
        // The arrow's position tween runs only while the arrow is shown.
        arrowParent.SetActive(_bActive);

        arrowPoint.GetComponent<TweenPosition>().enabled = _bActive;
    }

    public void SetHighlightPanel(float _width, float _height, Vector2 vec)//맥락
    {
    }
}
