/*
 * Holds the localized alert texts and the skill sprites, costs and texts for both tamers.
 * SetTamerSKillUI fills these from asset dictionaries keyed by each side's tamer skill sequence.
 * SetEnableTamerSkill marks my skill as used through the shared isTamerSkillUse flag on the
 * TamerSkillButton singleton and greys its sprite. ShowButtonVisible lights the button effect only
 * when it is my turn, the skill is unused and mana covers the cost. The cost is read back from
 * mySkillCost's text, so SetTamerSKillUI must run before ShowButtonVisible or any mana check.
 */
using UnityEngine;

public class TamerSKillUI : MonoBehaviour
{
    public string MESSAGE_NOT_MY_TYRN;					// 내 차례가 아닙니다
    public string MESSAGE_ONCE;							//한 번만 사용할 수 있습니다
    public string MESSAGE_NEED_MORE_MANA;				//		마나가 부족합니다	
    public string MESSAGE_SELECT_TARGET;				//		대상을 먼저 선택해주세요.	
    public string MESSAGE_DRAG_SELECT;					// 스킬을 사용할 대상을 드래그하여 선택해 주세요
    public string MESSAGE_GOOD_BOY;                     // 좋은 선택입니다~
    public string MESSAGE_CANCEL;                       //스킬 사용이 취소되었습니다.
    public string MESSAGE_FULL_BATTLE_ZONE;				//필드에 몬스터가 가득차서 소환할 수 없습니다.

    public UISprite mySkillSprite;
    public UISprite opSkillSprite;

    public UILabel mySkillCost;
    public UILabel opSkillCost;
    public UILabel mySkillText;
    public UILabel opSkillText;
    public UILabel labelAlert;


	void Start()
	{
		// These lookups replace whatever the inspector held, so alerts shown before Start use the
		// inspector strings.
		MESSAGE_NOT_MY_TYRN = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NotMyTurn");
		MESSAGE_ONCE = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("SkillOnce");
		MESSAGE_NEED_MORE_MANA = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NotEnoughMana");
		MESSAGE_SELECT_TARGET = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("SelectTargetFrist");
		MESSAGE_DRAG_SELECT = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("DragItTarget");
		MESSAGE_GOOD_BOY = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("AwesomeJob");
		MESSAGE_CANCEL = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("SkillCancelled");
		MESSAGE_FULL_BATTLE_ZONE = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("FullBattleField");
	}

    public void SetTamerSKillUI()
    {
        
        string[] values;


                 
        // In a tamer skill row, column 7 is the sprite name, column 5 the cost text and column 4
        // the sequence of the underlying skill.
        Singleton<AssetManager>.GetInstance._tamerSkillDictionary.TryGetValue(Singleton<BattleData>.GetInstance._myTamerSkillSeq, out values);
        mySkillSprite.spriteName = values[7].Trim();
        mySkillCost.text = values[5].Trim();

        Singleton<AssetManager>.GetInstance._tamerSkillDictionary.TryGetValue(Singleton<BattleData>.GetInstance._opTamerSkillSeq, out values);
        opSkillSprite.spriteName = values[7].Trim();
        opSkillCost.text = values[5].Trim();


        int mySkillSeq = (System.Convert.ToInt32(Singleton<AssetManager>.GetInstance._tamerSkillDictionary[Singleton<BattleData>.GetInstance._myTamerSkillSeq][4].ToString()));
        // Column 2 of the skill row gives the text, with every underscore removed, so "a_b"
        // displays as "ab".
        mySkillText.text = Singleton<AssetManager>.GetInstance._skillDictionary[mySkillSeq][2].ToString().Replace("_", string.Empty);

        int opSkillSeq = (System.Convert.ToInt32(Singleton<AssetManager>.GetInstance._tamerSkillDictionary[Singleton<BattleData>.GetInstance._opTamerSkillSeq][4].ToString()));
        opSkillText.text = Singleton<AssetManager>.GetInstance._skillDictionary[opSkillSeq][2].ToString().Replace("_", string.Empty);



    }

    public void SetEnableTamerSkill(bool enable)
    {
        // Disabling sets isTamerSkillUse to true, which makes TamerSkillUseVaildation and
        // ShowButtonVisible refuse the skill.
        Singleton<TamerSkillButton>.GetInstance.isTamerSkillUse = !enable;

        if (enable)
            mySkillSprite.spriteName = mySkillSprite.spriteName.Replace("_gray", string.Empty);
        else
        {
            mySkillSprite.spriteName = mySkillSprite.spriteName + "_gray";

            Singleton<TamerSkillButton>.GetInstance.buttonEffect.SetActive(false);
        }
    }

    public void UIalertSkillButtton(string message)
    {
        labelAlert.text = message;

        // Stopping running tweens first keeps the delayed shrink from an earlier alert from
        // cutting this one short.
        iTween.Stop(labelAlert.gameObject);
        // Pops to full size over 0.5 s with an elastic ease, then shrinks to zero over 0.5 s after
        // a 1.5 s delay, so the alert stays up about 2 s.
        iTween.ScaleTo(labelAlert.gameObject, iTween.Hash("x", 1, "y", 1, "time", 0.5f, "easetype", iTween.EaseType.easeOutElastic));
        iTween.ScaleTo(labelAlert.gameObject, iTween.Hash("x", 0, "y", 0, "time", 0.5f, "delay", 1.5f));
    }

    public void ShowButtonVisible()
    {
        // Hiding the effect first means every early return below leaves it off.
        Singleton<TamerSkillButton>.GetInstance.buttonEffect.SetActive(false);

        if (Singleton<TurnManager>.GetInstance._turnPlayer != BattleManager.en_tamer.myTamer) return;
        if (Singleton<TamerSkillButton>.GetInstance.isTamerSkillUse) return;

        // The mana is a string parsed on each call. For example, mana "3" against cost label "4"
        // returns with the effect hidden.
        if (int.Parse(Singleton<BattleManager>.GetInstance.tamer_my.GetComponent<Tamer>()._thisTurn_Mana) < System.Convert.ToInt32(mySkillCost.text)) return;

        Singleton<TamerSkillButton>.GetInstance.buttonEffect.SetActive(true);        
    }
}
