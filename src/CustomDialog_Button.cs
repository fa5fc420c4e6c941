/*
 * Enables the UIAnchor on this object at Start if it is off; the other methods have empty bodies.
 */
using UnityEngine;

public class CustomDialog_Button : MonoBehaviour {
    public CustomDialog pCustomDialog;

    public UILabel Button_txt;

	void Start()
	{
		if (GetComponent<UIAnchor>().enabled == false)
		{
			GetComponent<UIAnchor>().enabled = true;
		}
	}

    public void SetPosition(UIWidget.Pivot _side)
    {
    }

    public void OnButtonDown()
    {
    }

    void onPress(bool Pressed)
    {
    }
}
