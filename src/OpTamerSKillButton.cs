/*
 * Blinks while held: a press restarts the assigned alpha tween from its beginning, and a release
 * rewinds the tween and disables it.
 */
using UnityEngine;

public class OpTamerSKillButton : MonoBehaviour
{
    public TweenAlpha tweenCompo;

    #region 点滅アニメのふるまい

    void OnPress(bool isPressed)
    {
        if (isPressed == true)
        {
            tweenCompo.ResetToBeginning();
            tweenCompo.PlayForward();
        }
        else
        {
            tweenCompo.ResetToBeginning();
            tweenCompo.enabled = false;
        }
    }

    #endregion
}
