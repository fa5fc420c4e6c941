/*
 * Displays a separate copy of a card's face. SetCopyCardData copies sprite names and label texts
 * from a Card and starts loading its artwork, SetPosition places it with the hand-zone card scale,
 * and visibility is toggled through the front object. CopyCardGroup uses originCard to find which
 * copy belongs to which card.
 */
using UnityEngine;

public class CopyCard : MonoBehaviour
{
	public GameObject originCard;
	
	[Header("CardTexture")]
	public GameObject _cardFront;
	public UITexture _cardImage;
	public UISprite _cardAttribute;
	public UISprite _cardGrade;
	public UILabel _cardName;
	public UILabel _cardType;
	public UILabel _cardCost;
	public UILabel _cardAP;
	public UILabel _cardHP;
	
	//------------------------------------------------------------------------------------
	public void SetCopyCardData(Card _card)
	{
		originCard = _card.gameObject;
		// The texture loads in a coroutine on this object, so the labels update at once and the
		// image may appear later.
		StartCoroutine(Singleton<AssetManager>.GetInstance.SetCardTexture(_card.GetCardFileName(),_card.GetSubSequence(),_cardImage));
		_cardAttribute.spriteName = _card.front_Card_Top_bar_img.spriteName;
		_cardGrade.spriteName = _card.front_Card_Grade_img.spriteName;
		_cardName.text = _card.front_Card_Name_txt.text;
		_cardType.text = _card.front_Card_Type_txt.text;
		_cardCost.text = _card.front_Card_Cost_txt.text;
		_cardAP.text = _card.front_Attack_Point_label.text;
		_cardHP.text = _card.front_Health_Point_label.text;
	}

	public void SetPosition(Vector3 _position)
	{
		transform.position = _position;
		transform.localScale = Singleton<BattleManager>.GetInstance.uiCardSort.myHandZoneCardSize;
	}

	public void SetVisibleCopyCard(bool visible)
	{
		_cardFront.SetActive(visible);
	}

	public bool GetVisibleCopyCard()
	{
		// activeInHierarchy is also false when a parent is inactive, so a copy under a hidden
		// parent counts as free.
		return _cardFront.activeInHierarchy;
	}
}
