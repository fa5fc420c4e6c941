/*
 * Deck-selection popup for the current tamer. Awake labels each named deck slot and highlights the
 * deck the character already has selected. Pressing a slot button highlights that slot and sets
 * the confirm caption to the enter text or the create-deck text, depending on whether that slot
 * holds a deck. Slots are matched by position, so buttonName and Deck_Set_img line up with
 * deckList indexes.
 */
using UnityEngine;
using System.Collections.Generic;
using Debug = UnityEngine.Debug;

public class Control_Popup_SelectDeck : MonoBehaviour {

    public UILabel[] buttonName;
    public UISprite[] Deck_Set_img;
    public GameObject Btn_Done;
    public UILabel CompltetButton;
    
    private string _btn_createCardDeck = "덱 생성";
    private string _btn_joinColosseum = "입  장";
    
    private Color _ColorDeselectDeck = new Color(255, 255, 255, 255);
    private Color _ColorSelectDeck = new Color(255, 255, 0, 255);
    private static Dictionary<string, int> ye;

    void Awake()
    {
        // Every label starts in the deselect colour before the selected one is recoloured below.
        for (int i = 0; i < buttonName.Length; i++)
        {
            buttonName[i].color = _ColorDeselectDeck;
            
            
        }
        // Index i is used for deckList, buttonName and Deck_Set_img alike, so both arrays need at
        // least as many entries as deckList. A slot with a name gets that name and has its
        // Deck_Set_img hidden; an unnamed slot keeps its label text.
        for (int i = 0; i < Singleton<GameData>.GetInstance.characterList[(int)Singleton<GameData>.GetInstance.tamerIndex].deckList.Count; i++)
        {
            if (Singleton<GameData>.GetInstance.characterList[(int)Singleton<GameData>.GetInstance.tamerIndex].deckList[i].name != null &&
                Singleton<GameData>.GetInstance.characterList[(int)Singleton<GameData>.GetInstance.tamerIndex].deckList[i].name != string.Empty )
            {
                buttonName[i].text = Singleton<GameData>.GetInstance.characterList[(int)Singleton<GameData>.GetInstance.tamerIndex].deckList[i].name;
                Deck_Set_img[i].gameObject.SetActive(false);
                
            }

        }
        
        // No label is highlighted when GetDeckIndex returns BattleManager.NONE.
        if (Singleton<GameData>.GetInstance.characterList[(int)Singleton<GameData>.GetInstance.tamerIndex].GetDeckIndex() != BattleManager.NONE)
            buttonName[Singleton<GameData>.GetInstance.characterList[(int)Singleton<GameData>.GetInstance.tamerIndex].GetDeckIndex()].color = _ColorSelectDeck;
    }


	void Start()
	{
        
    }
    /// <summary>
    /// Clears all highlights, then matches the pressed object's name. A name outside the three
    /// cases leaves every label deselected and the caption unchanged.
    /// </summary>
    public void OnButtonDown_Deck(GameObject obj)
    {
        for (int i = 0; i < buttonName.Length; i++)
        {

            buttonName[i].color = _ColorDeselectDeck;

        }
        switch (obj.name)
        {
            case "01_Deck_1":
                buttonName[0].color = _ColorSelectDeck;
                // The caption is "enter" when deckList already has at least as many entries
                // as the button's position, and "create deck" otherwise.
                if (Singleton<GameData>.GetInstance.characterList[(int)Singleton<GameData>.GetInstance.tamerIndex].deckList.Count >= 1)
                    CompltetButton.text = _btn_joinColosseum;
                else CompltetButton.text = _btn_createCardDeck;
                break;
            case "02_Deck_2":
                buttonName[1].color = _ColorSelectDeck;
                if (Singleton<GameData>.GetInstance.characterList[(int)Singleton<GameData>.GetInstance.tamerIndex].deckList.Count >= 2)
                    CompltetButton.text = _btn_joinColosseum;
                else CompltetButton.text = _btn_createCardDeck;
                break;
            case "03_Deck_3":
                buttonName[2].color = _ColorSelectDeck;
                if (Singleton<GameData>.GetInstance.characterList[(int)Singleton<GameData>.GetInstance.tamerIndex].deckList.Count >= 3)
                    CompltetButton.text = _btn_joinColosseum;
                else CompltetButton.text = _btn_createCardDeck;
                break;
        }
    }

    public void OnButtonDown_Done()
    {

    }

    private void PlayGameMode(bool needDeckMake)
    {

    }

    /// <summary>
    /// Only deactivates the popup object; it is not destroyed.
    /// </summary>
    public void OnButtonClickEvent()
    {
        this.gameObject.SetActive(false);
    }
}
