/*
 * Fills one battle-history entry. It places a copied card under the primary anchor, writes the
 * card's labels and loads its image. It then sets an icon and a localized caption from the history
 * type and, for spells, from the action type. The tooltip copy and effect copies are placed next,
 * and the effect table shrinks as the effect count grows. SetContent is a coroutine, so each card
 * waits for its texture load before the next card starts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleHistoryItem : MonoBehaviour{
	#region Properties
	public GameObject skillTextPrefab;
	public GameObject buffTextPrefab;
	public GameObject debuffTextPrefab;

	public GameObject pramaryParent;
	public GameObject toolTipParent;

	public UITable effectTabel;
	public UISprite historyTypeIcon;
	public UILabel historyTypeText;

	public int effectCardCount;

	/// <summary>
	/// Set only by the getCard spell action. While it is true, each effect card filled afterwards
	/// is turned to show its back through SetHideCard.
	/// </summary>
	private bool isHideCard;

	#endregion
	//=====================================================

	public IEnumerator SetContent(Transform copyCard, Card parimaryCardCompo, Transform[] copyEffectCard, Card[] effectCardCompo
	, Transform copyTooltip, BattleHistoryControl.en_HistoryType historyType, SkillElements.en_action actionType){

		// Reparenting, then zeroing the local position and setting unit scale, puts the copy
		// exactly on the anchor wherever it came from in the scene.
		copyCard.parent = pramaryParent.transform;
		copyCard.transform.localPosition = Vector3.zero;
		copyCard.transform.localScale = Vector3.one;

		//setting card ui
		yield return StartCoroutine(SetCardUI(copyCard, parimaryCardCompo));

		// The caption is chosen after the card texture has loaded. Summon hides the icon instead
		// of naming a sprite, evolution clears the sprite name, and any other unlisted type leaves
		// the icon and text as they were.
		switch(historyType){
		case BattleHistoryControl.en_HistoryType.summon:
			historyTypeIcon.gameObject.SetActive(false);
			historyTypeText.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Summon");
			break;
		case BattleHistoryControl.en_HistoryType.attack:
			historyTypeIcon.spriteName = "icon_attack";
			historyTypeText.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("ATC");
			break;
		case BattleHistoryControl.en_HistoryType.spell:
			historyTypeIcon.spriteName = "icon_affect";

			
			// damage and attackOpponentTamer share the same caption key. Any action not listed
			// here falls back to the generic spell caption.
			switch(actionType){
			case SkillElements.en_action.damage:
				historyTypeText.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("SpellAttack");
				break;
			case SkillElements.en_action.extinction:
				historyTypeText.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("RemoveTarget");
				break;
			case SkillElements.en_action.addSkillEffect:
				historyTypeText.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("CastingMagic");
				break;
			case SkillElements.en_action.shiftDamage:
				historyTypeText.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("DamageBack");
				break;
			case SkillElements.en_action.drawCard:
				historyTypeText.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("CardDraw");
				break;
			case SkillElements.en_action.getCard:
				historyTypeText.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("TakingCard");
				// This is the only case that sets the flag, which the effect-card loop below
				// reads.
				isHideCard = true;
				break;
			case SkillElements.en_action.recovery:
				historyTypeText.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("RestoreHP");
				break;
			case SkillElements.en_action.transformation:
				historyTypeText.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Change");
				break;
			case SkillElements.en_action.attackOpponentTamer:
				historyTypeText.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("SpellAttack");
				break;
			case SkillElements.en_action.drainLife:
				historyTypeText.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("IncreasedAttack");
				break;
			case SkillElements.en_action.randomEnchantment:
				historyTypeText.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("ImbuingRandomMagic");
				break;
			case SkillElements.en_action.evolutionGageUP:
				historyTypeText.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("IncreaseEvolutionGage");
				break;
			case SkillElements.en_action.resurrection:
				historyTypeText.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Resurrection");
				break;
			case SkillElements.en_action.copyATK:                                          
				historyTypeText.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("CopyATK");
				break;
			case SkillElements.en_action.copyHP:                                          
				historyTypeText.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("CopyHP");
				break;
			case SkillElements.en_action.copyATK_HP:                                          
				historyTypeText.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("CopyATKHP");
				break;
			case SkillElements.en_action.IncreaseAP:                                          
				historyTypeText.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("IncreaseMobility");
				break;
				default :
				historyTypeText.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("UseSpell");
				break;
			}

			break;
		case BattleHistoryControl.en_HistoryType.deck:
			historyTypeIcon.spriteName = "icon_deck";
			historyTypeText.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("ReturnCard");
			break;
		case BattleHistoryControl.en_HistoryType.trash:
			historyTypeIcon.spriteName = "icon_trash";
			historyTypeText.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Remove");
			break;
		case BattleHistoryControl.en_HistoryType.evolution:
			historyTypeIcon.spriteName = string.Empty;
			historyTypeText.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Rvolution");
			break;
		default:
			break;
		}

		// The tooltip copy is optional. When present, it sits under its own anchor at half size.
		if(copyTooltip != null){
			copyTooltip.parent = toolTipParent.transform;
			copyTooltip.transform.localPosition = Vector3.zero;
			copyTooltip.transform.localScale = Vector3.one * 0.5f;
		}
		//setting effect card ui
		if(copyEffectCard != null){
			// The count is overwritten on each call with a non-null array, and it drives both the
			// scale switch and the placement loop.
			effectCardCount = copyEffectCard.Length;
			// More effect cards shrink the whole table. One to six cards use 0.45, seven use 0.4,
			// eight use 0.35, nine use 0.32, and ten or more use 0.3; for example, 8 cards give a
			// table at 0.35. An empty array falls to default, so it gets 0.3 and the loop does
			// nothing.
			switch (effectCardCount)
			{
			case 1: case 2: case 3: case 4: case 5: case 6:
				effectTabel.transform.localScale = Vector3.one * 0.45f;
				break;
			case 7:
				effectTabel.transform.localScale = Vector3.one * 0.4f;
				break;
			case 8:
				effectTabel.transform.localScale = Vector3.one * 0.35f;
				break;
			case 9:
				effectTabel.transform.localScale = Vector3.one * 0.32f;
				break;
			default:
				effectTabel.transform.localScale = Vector3.one * 0.3f;
				break;
			}

			for(int i=0;i<effectCardCount;i++){
				copyEffectCard[i].parent = effectTabel.transform;
				copyEffectCard[i].localPosition = Vector3.zero;
				copyEffectCard[i].localScale = Vector3.one;
				// effectCardCompo is indexed in step with copyEffectCard, so it must be at least
				// as long. Each card's labels and texture finish before the next card is placed.
				yield return StartCoroutine(SetCardUI(copyEffectCard[i], effectCardCompo[i]));
				// Hiding runs after SetCardUI, so the filled-in children are switched off and only
				// the back image remains.
				if(isHideCard)	SetHideCard(copyEffectCard[i]);
			}

				// Repositioning is requested once, after every effect card has been added.
				effectTabel.repositionNow = true;
		}

	}


	/// <summary>
	/// Reads the card's information entry at its current evolution phase and copies cost, name,
	/// attack and health into the named child labels. It then waits for AssetManager to load that
	/// entry's image and subSeq into the child texture. Nothing is written when the card is null,
	/// its phase is zero or below, or that entry's type is none, so such copies keep whatever the
	/// prefab showed.
	/// </summary>
	IEnumerator SetCardUI(Transform cardFront, Card cardCompo){
		if(cardCompo != null && cardCompo.evolutionPhase > 0){ 
			//card
			if(cardCompo.information[cardCompo.evolutionPhase].type != CardElements.en_type.none){
				cardFront.FindChild("02_card_attribute/02_cost").GetComponent<UILabel>().text = cardCompo.information[cardCompo.evolutionPhase].cost.ToString();
				cardFront.FindChild("02_card_attribute/01_card_name").GetComponent<UILabel>().text = cardCompo.information[cardCompo.evolutionPhase].cardName;

				cardFront.FindChild("03_ap_hp_bg/03_attack_point").GetComponent<UILabel>().text = cardCompo.information[cardCompo.evolutionPhase].attackPoint.ToString();
				cardFront.FindChild("03_ap_hp_bg/02_health_point").GetComponent<UILabel>().text = cardCompo.information[cardCompo.evolutionPhase].healthPoint.ToString();


				yield return StartCoroutine(AssetManager.GetInstance.SetCardTexture(cardCompo.information[cardCompo.evolutionPhase].image, cardCompo.information[cardCompo.evolutionPhase].subSeq
						, cardFront.FindChild("01_image").GetComponent<UITexture>()));
			}

		}
	}

	/// <summary>
	/// Deactivates every direct child, then reactivates card_back_img, so the card ends showing
	/// only its back. The order matters because the back image is one of the children that the loop
	/// switches off.
	/// </summary>
	void SetHideCard(Transform cardFront){
		for(int i=0;i<cardFront.childCount;i++){
			cardFront.GetChild(i).gameObject.SetActive(false);
		}

		cardFront.FindChild("card_back_img").gameObject.SetActive(true);
	}
}
