/*
 * Popup dialog whose buttons each close it after running their own callback. Buttons are built
 * from the "Prefabs/UIPopup_Button" resource under ButtonWidget and tracked in _buttonList. The
 * close button is part of the dialog and stays hidden until AddCloseButton shows it. Closing
 * restores the game time scale, plays the button sound and, a moment later, asks DialogManager to
 * remove this object, which survives scene loads until then.
 */
using UnityEngine;
using System.Collections.Generic;

public class CustomDialog : MonoBehaviour {
    public GameObject CloseButton;
    public UIWidget ButtonWidget;

    public UILabel _title;
    public UILabel _msg;

    public List<GameObject> _buttonList;

    void Awake()
    {
        CloseButton.SetActive(false);
        // Any list assigned in the Inspector is replaced with an empty one.
        _buttonList=new List<GameObject>();

        DontDestroyOnLoad(gameObject);
    }

    public void AddCloseButton(EventDelegate item = null)
    {
        CloseButton.SetActive(true);
        // The caller's callback is added before CloseDialog, so it runs before the dialog starts
        // closing.
        CloseButton.GetComponentInChildren<UIButton>().onClick.Add(item);
        CloseButton.GetComponentInChildren<UIButton>().onClick.Add(new EventDelegate(CloseDialog));
        _buttonList.Add(CloseButton);
    }

    public void AddButton(string text, EventDelegate item, ButtonColorType type=ButtonColorType.GRAY)
    {
        GameObject _goBtn = Instantiate(Resources.Load("Prefabs/UIPopup_Button"), Vector3.zero, Quaternion.identity) as GameObject;

        _goBtn.transform.parent = ButtonWidget.transform;
        _goBtn.transform.localScale = ButtonWidget.transform.localScale;
        _goBtn.transform.localPosition = Vector3.zero;

        _goBtn.GetComponentInChildren<UILabel>().text = text;
        _goBtn.GetComponentInChildren<UIButton>().onClick.Add(item);
        _goBtn.GetComponentInChildren<UIButton>().onClick.Add(new EventDelegate(CloseDialog));
        _buttonList.Add(_goBtn);

        ExChangeButtonColor(_goBtn, type);
    }

    public void AddButton(string text, ButtonColorType type = ButtonColorType.GRAY)
    {
        GameObject _goBtn = Instantiate(Resources.Load("Prefabs/UIPopup_Button"), Vector3.zero, Quaternion.identity) as GameObject;

        _goBtn.transform.parent = ButtonWidget.transform;
        _goBtn.transform.localScale = ButtonWidget.transform.localScale;
        _goBtn.transform.localPosition = Vector3.zero;

        _goBtn.GetComponentInChildren<UILabel>().text = text;
        // Without a callback this button only closes the dialog.
        _goBtn.GetComponentInChildren<UIButton>().onClick.Add(new EventDelegate(CloseDialog));
        _buttonList.Add(_goBtn);

        ExChangeButtonColor(_goBtn, type);
    }

	public void	CloseDialog()
	{
		// Invoke counts scaled time, so the time scale is restored first for the delayed removal
		// to fire.
		Time.timeScale = ConfigGame.battleSpeed;
		AudioManager.GetInstance.GetAudioClip("Sound/Button", false, true, SoundType.SFX).Play();
        Invoke("CloseDialog2", 0.01f);
	}

    void CloseDialog2()
    {
        DialogManager.GetInstance.RemoveDialog(gameObject);
    }


    void ExChangeButtonColor(GameObject obj, ButtonColorType type)
    {
        // Each colour picks a background sprite; any other value leaves the prefab's sprite as it
        // is.
        switch (type)
        {
            case ButtonColorType.RED:
                obj.transform.Find("Background").GetComponent<UISprite>().spriteName = "btn1";
                break;
            case ButtonColorType.GREEN:
                obj.transform.Find("Background").GetComponent<UISprite>().spriteName = "btn3";
                break;
            case ButtonColorType.BROWN:
                obj.transform.Find("Background").GetComponent<UISprite>().spriteName = "btn4";
                break;
            case ButtonColorType.GRAY:
                obj.transform.Find("Background").GetComponent<UISprite>().spriteName = "btn2";
                break;
        }      
    }
}
