/*
 * Displays one card item. For a card sequence, it looks up the card's rows in
 * AssetManager._cardDictionary and uses the first row to set the texture, attribute, name, type,
 * cost, attack, health and grade widgets. It shows an xN badge when _numberOfCard exceeds 1.
 * RefreshUI(int) stores a new sequence and skips the texture and labels that already match, while
 * RefreshUI() redraws the stored sequence unconditionally. A sequence equal to BattleManager.NONE
 * clears the item instead.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardInformation : MonoBehaviour {
    public UISprite      _attribute;
    public UILabel       _name;
    public UILabel       _type;
    public UILabel       _cost;
    public UILabel       _attackPoint;
    public UILabel       _healthPoint;
    public UISprite      _grade;
    public GameObject    _numberOfCardTip;
    public UILabel       _numberOfCardLabel;
    public GameObject    _bottomStatus;

    /// <summary>
    /// _index is the position of the shown entry in a CardDeckManager raw list and stays -1 until
    /// assigned. _numberOfCard must be set before a refresh for the badge to reflect it.
    /// </summary>
    public int _index       = -1;
    public int _sequence    = -1;
    public int _subSequence = -1;
    public int _numberOfCard = 1;

    public void RefreshUI(int cardSequence) {
        _sequence = cardSequence;
        if (_sequence != BattleManager.NONE) {
            List<string[]> csvCardList = null;
            // The sequence must be a key of _cardDictionary. Otherwise TryGetValue leaves
            // csvCardList null, and the [0] lookups below throw NullReferenceException.
            Singleton<AssetManager>.GetInstance._cardDictionary.TryGetValue(cardSequence, out csvCardList);

            // The texture load is skipped when the current texture's name already equals the
            // sprite name from column 18. This means refilling an item with the same card starts
            // no new load.
            if (GetComponent<UITexture>().mainTexture != null) {
                if (GetComponent<UITexture>().mainTexture.name.Equals(csvCardList[0][18]) == false) {
                    string spriteName = csvCardList[0][18];
                    // Column 1 is converted with Convert.ToInt32, which throws FormatException if
                    // it is not an integer.
                    int    materialId = System.Convert.ToInt32((csvCardList[0][1]));
                    StartCoroutine(
                        Singleton<AssetManager>.GetInstance.SetCardTexture(spriteName, materialId,
                            GetComponent<UITexture>()));
                }
            }
            else {
                string spriteName = csvCardList[0][18];
                int    materialId = System.Convert.ToInt32((csvCardList[0][1]));
                StartCoroutine(
                    Singleton<AssetManager>.GetInstance.SetCardTexture(spriteName, materialId,
                        GetComponent<UITexture>()));
            }

            if (_attribute.spriteName != null) {
                if (_attribute.spriteName != CardElements
                              .GetCardAttributeText(GameUtiles.ParseEnum<CardElements.en_attribute>(csvCardList[0][6]))) {
                    _attribute.spriteName = CardElements
                        .GetCardAttributeText(GameUtiles.ParseEnum<CardElements.en_attribute>(csvCardList[0][6]));
                }
            }

            if (_name.text != csvCardList[0][4]) {
                _name.text = csvCardList[0][4];
            }

            if (_type.text != CardElements.GetCardTypeText(GameUtiles.ParseEnum<CardElements.en_type>(csvCardList[0][5]))) {
                _type.text = CardElements.GetCardTypeText(GameUtiles.ParseEnum<CardElements.en_type>(csvCardList[0][5]));
            }

            if (_cost.text != csvCardList[0][10]) {
                _cost.text = csvCardList[0][10];
            }

            if (_attackPoint.text != csvCardList[0][11]) {
                _attackPoint.text = csvCardList[0][11];
            }

            if (_healthPoint.text != csvCardList[0][12]) {
                _healthPoint.text = csvCardList[0][12];
            }

            if (_grade.spriteName != CardElements
                                  .GetCardGradeText(GameUtiles.ParseEnum<CardElements.en_grade>(csvCardList[0][7]))) {
                _grade.spriteName = CardElements
                    .GetCardGradeText(GameUtiles.ParseEnum<CardElements.en_grade>(csvCardList[0][7]));
            }

            // Example: _numberOfCard 3 shows the badge with "x3"; 1 or less hides it.
            if (_numberOfCard > 1) {
                _numberOfCardTip.SetActive(true);
                _numberOfCardLabel.text = "x" + _numberOfCard.ToString();
            }
            else {
                _numberOfCardTip.SetActive(false);
            }

            _bottomStatus.SetActive(true);
        }
        else {
            // Clearing drops the texture and resets the count to 1. A later refresh without a new
            // _numberOfCard therefore shows no badge.
            GetComponent<UITexture>().mainTexture = null;

            _attribute.spriteName = null;
            _name.text            = string.Empty;
            _type.text = string.Empty;
            _cost.text = string.Empty;
            _attackPoint.text = string.Empty;
            _healthPoint.text = string.Empty;
            _grade.spriteName = null;

            _numberOfCard = 1;
            _numberOfCardTip.SetActive(false);

            _bottomStatus.SetActive(false);
        }
    }

    /// <summary>
    /// Unlike the overload, this always starts a texture load and assigns every widget, even when
    /// nothing changed, using the _sequence already stored.
    /// </summary>
    public void RefreshUI() {
        if (_sequence != BattleManager.NONE) {
            List<string[]> csvCardList = null;
            Singleton<AssetManager>.GetInstance._cardDictionary.TryGetValue(_sequence, out csvCardList);
            string spriteName = csvCardList[0][18];
            int    materialId = System.Convert.ToInt32((csvCardList[0][1]));
            StartCoroutine(Singleton<AssetManager>.GetInstance
                                                  .SetCardTexture(spriteName, materialId,
                                                      GetComponent<UITexture>()));
            _attribute.spriteName = CardElements
                .GetCardAttributeText(GameUtiles.ParseEnum<CardElements.en_attribute>(csvCardList[0][6]));
            _name.text = csvCardList[0][4];
            _type.text = CardElements.GetCardTypeText(GameUtiles.ParseEnum<CardElements.en_type>(csvCardList[0][5]));
            _cost.text = csvCardList[0][10];
            _attackPoint.text = csvCardList[0][11];
            _healthPoint.text = csvCardList[0][12];
            _grade.spriteName = CardElements
                .GetCardGradeText(GameUtiles.ParseEnum<CardElements.en_grade>(csvCardList[0][7]));

            if (_numberOfCard > 1) {
                _numberOfCardTip.SetActive(true);
                _numberOfCardLabel.text = "x" + _numberOfCard.ToString();
            }
            else {
                _numberOfCardTip.SetActive(false);
            }

            _bottomStatus.SetActive(true);
        }
        else {
            GetComponent<UITexture>().mainTexture = null;

            _attribute.spriteName = null;
            _name.text            = string.Empty;
            _type.text = string.Empty;
            _cost.text = string.Empty;
            _attackPoint.text = string.Empty;
            _healthPoint.text = string.Empty;
            _grade.spriteName = null;

            _numberOfCard = 1;
            _numberOfCardTip.SetActive(false);

            _bottomStatus.SetActive(false);
        }
    }
}
