using UnityEngine;

/// <summary>
/// Deck rename popup. Confirm writes the name to CardDeckInfoGroup's deck name label, which the
/// deck save sends; both buttons close the popup and lift the deck scene's block.
/// </summary>
public class Control_Popup_ExDeckName : MonoBehaviour
{
	public UIInput InputDeckName;

	public void InitializeUI(string currentName)
	{
		InputDeckName.value = currentName;
	}

	public void OnButtonDown_Confirm()
	{
		string _name = InputDeckName.value.Trim();
		Singleton<CardDeckSetScene>.GetInstance.pCardDeckInfoGroup.TxtDeckName.text = _name;
		ClosePopup();
	}

	public void OnButtonDown_Cancel()
	{
		ClosePopup();
	}

	void ClosePopup()
	{
		Singleton<CardDeckSetScene>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));
		gameObject.SetActive(false);
		Singleton<SceneControlManager>.GetInstance.cardbook_status = SceneControlManager.en_cardbook_status.editdeck;
		Singleton<CardDeckSetScene>.GetInstance.HideBlock();
	}
}
