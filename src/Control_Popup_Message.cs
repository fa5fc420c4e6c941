/*
 * Message popup built on PopupManager: SetMsg fills the label, and the OK handler clears it before
 * closing.
 */
using UnityEngine;

public class Control_Popup_Message : PopupManager
{
    public UILabel MsgText;

    // Use this for initialization
    public override void Start()
    {
        base.Start();

    }

    public void SetMsg(string Msg)
    {
        MsgText.text = Msg;
    }

    public void onClickDialogOk()
    {
        MsgText.text = string.Empty;
        Close();
    }

}
