/*
 * Releasing a press on this widget toggles the chat panel through
 * ChattingControl.OnButtonDown_Appear; presses are ignored before tutorial step 5.
 */
using UnityEngine;

public class Control_ButtonControl : MonoBehaviour
{

    bool bPress = false;
    float _delta_x;

    UITweener.Method method;

    GameObject ChattingObj;
    public UIToggle _checkMark;

    void Start()
    {
        _delta_x = 0;
        ChattingObj = ChattingManager.GetInstance.Chattingobj;
    }

    void OnPress(bool isPress)
    {
        if (GameData.GetInstance.user.tutorial < 5)
        {
            return;
        }

        if (isPress)
        {
            bPress = true;
        }
        else
        {
            // Release clears the pressed flag and the x offset before the toggle.
            bPress = false;
            _delta_x = 0;


            ChattingObj.GetComponent<ChattingControl>().OnButtonDown_Appear();
        }

    }

}
