/*
 * Drives the deck info panel: it shows the edited deck's name and its card count out of 30, opens
 * the rename popup, and checks a name's trimmed length. RefreshDeckPage reads the tamer and deck
 * indices from CardDeckSetScene and counts the comma-separated card string for that deck in
 * GameData. Outside disassemble and manufacture modes, and when not sorting, it also plays a
 * change effect and grows the deck case from zero. It ends with CardDeckSetScene.HideBlock, which
 * is also what the name-length dialog's confirm button calls.
 */
using UnityEngine;

public class CardDeckInfoGroup : MonoBehaviour {
    public UILabel TxtDeckName;
    public UILabel TxtDeckCount;

    public GameObject Popup_ChangeDeckName;

    /// <summary>
    /// The rename popup starts hidden; only TryToChangeDeckName shows it.
    /// </summary>
    void Awake() {
        this.Popup_ChangeDeckName.SetActive(false);
    }

    public void TryToChangeDeckName() {
		StartCoroutine(AudioManager.GetInstance.SetAudioClip("Button", 0.001f, 1.0f));
        this.Popup_ChangeDeckName.SetActive(true);
        // The popup receives the current name so it opens already filled in.
        this.Popup_ChangeDeckName.GetComponent<Control_Popup_ExDeckName>().InitializeUI(this.TxtDeckName.text.ToString());
		SceneControlManager.GetInstance.bAniScalePopup = false;
    }

    public void RefreshDeckPage(bool _bSortToggleTamer) {

		// The effect and tween run only when a deck case exists, the mode is neither disassemble
		// nor manufacture, and the call is not from the sort toggle.
		if (DeckUIAniManager.GetInstance.bBookEditMode != BookMode.DISASSEMBLE &&
			DeckUIAniManager.GetInstance.bBookEditMode != BookMode.MANUFACTURE &&
			DeckUIAniManager.GetInstance.deckCaseObj != null &&
			!_bSortToggleTamer) {
			AssetManager.GetInstance.LoadEffect("30_Robi_Character_change", GameObject.Find("2D UI").transform,
			                                    new Vector3(DeckUIAniManager.GetInstance.rightPanel_x, -150f, -200f), false,
			                                    true, true, GameUtiles.en_layer.DialogLayer);
			// The clone is renamed at once, so a later Find for the default clone name returns a
			// new effect, not this one.
			GameObject _go = GameObject.Find ("30_Robi_Character_change(Clone)");
			_go.name = "effect_"+Time.deltaTime.ToString();
			_go.transform.localScale = Vector3.one * 300f;
			
			// The scale is set to zero first so the case grows from nothing to 305 over 0.1
			// seconds.
			DeckUIAniManager.GetInstance.deckCaseObj.transform.localScale = Vector3.zero;
			TweenScale _tweenscale = TweenScale.Begin(DeckUIAniManager.GetInstance.deckCaseObj, 0.1f, Vector3.one * 305f);
			_tweenscale.eventReceiver = this.gameObject;
			_tweenscale.method = UITweener.Method.Linear;
		}
		
		int _iEdit_Tamer = CardDeckSetScene.GetInstance.GetEditTamerIndex();
		int _iEdit_Deck = CardDeckSetScene.GetInstance.GetEditDeckIndex();
		string[] splitCard = GameData.GetInstance.characterList[_iEdit_Tamer].deckList[_iEdit_Deck].card.Trim().Split(','); 

		int count = splitCard.Length;
		// Splitting an empty string yields one empty element, so "" counts as 0 cards while
		// "12,15" counts as 2.
		if((splitCard.Length==1) && (splitCard[0]== string.Empty)) {
			count = 0;
		}
		
		this.TxtDeckName.text = GameData.GetInstance.characterList[_iEdit_Tamer].deckList[_iEdit_Deck].name;
		this.TxtDeckCount.text = count + " / 30";
		
		CardDeckSetScene.GetInstance.HideBlock();
    }
    public bool CheckEnableDeckName() {
        // A name is accepted only at 1 to 14 characters after trimming. A blank name fails, shows
        // a notice dialog, and returns false.
        if (this.TxtDeckName.text.Trim().Length < 1 || this.TxtDeckName.text.Trim().Length > 14) {
            CustomDialog _Dialog = DialogManager.GetInstance.CreateDialog(
				LocalizationManager.GetInstance.GetLanguageValue("NoticeTitle"),LocalizationManager.GetInstance.GetLanguageValue("Maximum8"),false);
            _Dialog.AddButton(LocalizationManager.GetInstance.GetLanguageValue("BtnConfirm"), 
                              new EventDelegate(CardDeckSetScene.GetInstance.HideBlock), ButtonColorType.GRAY);
            return false;
        }
        return true;
    }

    public void SetDeckCount(int cnt)
    {
        this.TxtDeckCount.text = cnt + " / 30";
    }
}
