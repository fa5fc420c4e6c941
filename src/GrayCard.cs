/*
 * Shows one hand card as a grayscale preview. It registers itself with its CardSelection in Awake.
 * SetUI fills the labels, then CardLoad fetches the texture and applies the grayScale shader.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GrayCard : MonoBehaviour 
{
    public CardSelection cardslection;

    public UILabel _powerBall;
    public UILabel _cardName;
    public UILabel _attackPoint;
    public UILabel _healthPoint;
    public UILabel _cardType;
    public UITexture _cardImage;
    

    private void Awake()
    {
        cardslection._grayCardList.Add(this.gameObject);
    }

    public IEnumerator SetUI(Struct_Card_Info cardInfo)
    {
        _powerBall.text = cardInfo.cost.ToString();
        _cardName.text = cardInfo.cardName;
        _cardType.text = CardElements.GetCardTypeText(cardInfo.type);

        // Magic cards leave the attack and health labels as they were.
        if (cardInfo.type != CardElements.en_type.magic)
        {
            _attackPoint.text = cardInfo.attackPoint.ToString();
            _healthPoint.text = cardInfo.healthPoint.ToString();
        }

        yield return StartCoroutine(CardLoad(cardInfo.image, cardInfo.subSeq));
    }

    private IEnumerator CardLoad(string cardName, int subSeq)
    {
        yield return StartCoroutine(Singleton<AssetManager>.GetInstance.SetCardTexture(cardName, subSeq, _cardImage));
        if (_cardImage.mainTexture == null)
        {
            // Tries the load again, with no limit, until a texture is assigned. The shader is set
            // once each nested attempt returns.
            yield return StartCoroutine(CardLoad(cardName, subSeq));
        }

        _cardImage.shader = Resources.Load("shader/grayScale") as Shader;
    }
}
