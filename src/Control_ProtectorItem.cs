/*
 * Shows one protector card in the grid, with its image, a use-button state, and an explanation
 * face that flips into view. InitializeInfo and RefreshUI set the button label and tint from the
 * used flag, and always show number 0 as available; InitializeInfo also picks a sprite for numbers
 * 0 to 5. The use button does nothing while the item is marked. Otherwise it finds the scene
 * object named ProtectorObj(Clone) and passes this number to SetProtectoridx, which refreshes
 * every item. The info button and an image tap each start a half-second rotation whose end calls
 * setExplain to show or restore widgets.
 */
using UnityEngine; 
public class Control_ProtectorItem : MonoBehaviour 
{
	public UISprite ProtectorImg;
	public UISprite ProtectorButtonImg;
	public UISprite explain_BG;

	public UILabel name_Txt;
	public UILabel explain_Txt;
	public UILabel btn_Use_Txt;
	public GameObject button_Info;

	bool bshowExplain;
	/// <summary>
	/// Both flip tweens share this easing.
	/// </summary>
	UITweener.Method method = UITweener.Method.EaseOut;
	public int ProtectorNumber;
	/// <summary>
	/// True while the item is marked in use; it blocks the use button.
	/// </summary>
	bool isEnable;


	void Start() {


	}

	public void InitializeInfo(int _num , bool _isused , int _thisdeckprotector) {
		ProtectorNumber = _num;
		isEnable = _isused;

		// A marked item gets a grey tint and an in-use label, but number 0 is reset to white and
		// available.
		if (isEnable) {
						btn_Use_Txt.text = "착용중";
						ProtectorButtonImg.color = new Color32 (100, 100, 100, 255);
			if (ProtectorNumber == 0) {
				btn_Use_Txt.text = "사용 가능";
				ProtectorButtonImg.color = new Color32 (255, 255, 255, 255);
			}
		}
		else {
			btn_Use_Txt.text = "사용 가능";
			ProtectorButtonImg.color = new Color32 (255, 255, 255, 255);
		}

		 
		// Numbers outside 0 to 5, such as 3001, keep whatever sprite the image already has.
		if (ProtectorNumber == 0) {
			ProtectorImg.spriteName = "card_dummy2";
		}
		else if (ProtectorNumber == 1)
						ProtectorImg.spriteName = "card_bg";
				else if (ProtectorNumber == 2)
						ProtectorImg.spriteName = "popup1";
				else if (ProtectorNumber == 3)
						ProtectorImg.spriteName = "cardbook_bg";
				else if (ProtectorNumber == 4)
						ProtectorImg.spriteName = "list_bg";
				else if (ProtectorNumber == 5)
						ProtectorImg.spriteName = "list_deck";

		explain_Txt.text = _num + " 번째 프로텍터 설명";
	
	}

	public void OnButtonDown_Use() {
		// Ignoring taps on a marked item stops a protector already in use from being chosen again.
		if (isEnable == true)
						return;
		// If no object named ProtectorObj(Clone) exists, Find returns null and GetComponent throws
		// NullReferenceException.
		if (!GameObject.Find ("ProtectorObj(Clone)").GetComponent<Control_ProtectScene> ().isEnableDeck ()) {
			CustomDialog _Dialog = DialogManager.GetInstance.CreateDialog(
				LocalizationManager.GetInstance.GetLanguageValue("NoticeTitle"),LocalizationManager.GetInstance.GetLanguageValue("unpurchasedDeck"),false);
			_Dialog.AddButton(LocalizationManager.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);

			return;

		}
		GameObject.Find ("ProtectorObj(Clone)").GetComponent<Control_ProtectScene> ().SetProtectoridx (ProtectorNumber);
	}

	public void RefreshUI(bool _isused , int _thisdeckprotector) {
		isEnable = _isused;
		// Applies the same marking rules as InitializeInfo, with a different in-use label.
		if (isEnable) {
						btn_Use_Txt.text = "사용중";
						ProtectorButtonImg.color = new Color32 (100, 100, 100, 255);
			if (ProtectorNumber == 0) {
				btn_Use_Txt.text = "사용 가능";
				ProtectorButtonImg.color = new Color32 (255, 255, 255, 255);
			}
		}
		else {
			btn_Use_Txt.text = "사용 가능";
			ProtectorButtonImg.color = new Color32 (255, 255, 255, 255);
			}

	}

	public void OnButtonDown_ShowInfo() {

		// The info button hides and the background shows at once; the name and text appear only
		// when the rotation ends.
		bshowExplain = true;

		button_Info.SetActive(!bshowExplain);
		explain_BG.gameObject.SetActive(bshowExplain);

			Quaternion tmpRot;

		tmpRot = new Quaternion(0, 180f, 0, 0);

		TweenRotation rot = TweenRotation.Begin(ProtectorImg.gameObject, 0.5f, tmpRot);
		rot.method = method;
		rot.eventReceiver = this.gameObject;
		rot.callWhenFinished = "setExplain";
		rot.delay = 0.05f;

	}
	/// <summary>
	/// The tween calls this by name through callWhenFinished. When showing, it reveals the name and
	/// explanation; when hiding, it brings back the info button.
	/// </summary>
	void setExplain() {
		if (bshowExplain) {
			name_Txt.gameObject.SetActive(bshowExplain);
			explain_Txt.gameObject.SetActive(bshowExplain);
		}
		else {
			button_Info.SetActive(!bshowExplain);
		}
	}
	public void OnButtonDown_ProtectorImg() {
		// The explanation widgets hide before the flip back, and the info button returns only in
		// setExplain.
		bshowExplain = false;
		
		name_Txt.gameObject.SetActive(bshowExplain);
		explain_Txt.gameObject.SetActive(bshowExplain);
		explain_BG.gameObject.SetActive(bshowExplain);
		
		Quaternion tmpRot;
		
		tmpRot = new Quaternion(0, 0, 0, 0);
		
		TweenRotation rot = TweenRotation.Begin(ProtectorImg.gameObject, 0.5f, tmpRot);
		rot.method = method;
		rot.eventReceiver = this.gameObject;
		rot.callWhenFinished = "setExplain";
		rot.delay = 0.05f;
	}



}
