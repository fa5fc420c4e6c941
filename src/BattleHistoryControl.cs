/*
 * Keeps a rolling log of recent battle actions as history items, each built from cloned card
 * fronts. CreateHistorySeq is the entry point. It drops calls that should leave no record, asks
 * the summary component for a summary entry at once, and starts a coroutine that clones the cards,
 * lets BattleHistoryItem.SetContent lay them out, then hides the finished item. ShowHistoryItem
 * later reveals one item beside its summary row, and OnClickColseButton hides everything and
 * returns the battle to its main status. historyItemList is shared by all of these, oldest first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleHistoryControl  : Singleton<BattleHistoryControl>
{
    /// <summary>
    /// Holds finished and in-progress history items in creation order. Index 0 is the oldest and is
    /// trimmed first, and ShowHistoryItem indexes into this list directly.
    /// </summary>
    public List<GameObject> historyItemList;

    public GameObject hitoryItemGroup;
    
    public GameObject historyItemPrefab;
    public BattleHistorySummery summeryCompo;

    public GameObject closeButton;
    public GameObject damagePrefab;

    /// <summary>
    /// When true, CreateHistorySeq records nothing, neither an item nor a summary.
    /// </summary>
    public bool stopCreateHistory;

    /// <summary>
    /// Upper bound on kept items, checked each time an item finishes building.
    /// </summary>
    public readonly int LIMIT_HISTORY_COUNT = 8;


    /// <summary>
    /// Passed through to BattleHistoryItem.SetContent; attack also forces a damage label on every
    /// effect card, even when its appliedDamage is zero.
    /// </summary>
    public enum en_HistoryType
    {
        summon,
        attack,   
        spell,
        deck,
        trash,
        evolution
    }



    void Awake()
    {
        // Assigning here replaces anything the inspector may have serialized into the public list.
        historyItemList = new List<GameObject>();
    }
    

    /// <summary>
    /// CreateHistoryItem 과 Create Summery 동작을 하는 루틴
    /// </summary>
    public void CreateHistorySeq(Transform primaryCard, List<Transform> effectCards, en_HistoryType logType, SkillElements.en_action actionType = SkillElements.en_action.none )
    {
        if (primaryCard == null)
            return;

        // No history is recorded while the result popup is up.
        if(SceneControlManager.GetInstance.battle_status == SceneControlManager.en_battle_status.resultPopup)
            return;

        if(stopCreateHistory)
            return;

        // The item is built over several frames but the summary is created immediately, so the
        // summary entry can exist before its item is ready.
        StartCoroutine(CreateHitoryItem(primaryCard, effectCards, logType, actionType));
        summeryCompo.CreateSummery(primaryCard.GetComponent<Card>());
    }



    /// <summary>
    /// Hisotry를 만드는 루틴
    /// 카드가 효과를 주고받는 그림을 보여주는 히스토리 카드를 만든다.
    /// </summary>
    IEnumerator CreateHitoryItem(Transform primaryCard, List<Transform> effectCards, en_HistoryType logType, SkillElements.en_action actionType)
    {

        // Works on a copy of the card's front face so the live card is untouched; the drag-tilt
        // component is stripped from the copy so it does not react like a playable card.
        Transform copyPrimaryCard = Instantiate(primaryCard.FindChild("02_Card_Front")) as Transform;
        copyPrimaryCard.gameObject.SetActive(true);
        copyPrimaryCard.localRotation = Quaternion.identity;
        Destroy(copyPrimaryCard.GetComponent<WindowDragTilt>());

        // The waiting-state children are optional on the primary card; when present, both are
        // hidden on the copy.
        if (copyPrimaryCard.FindChild("00_Card_Waiting") != null)
        {
            copyPrimaryCard.FindChild("00_Card_Waiting").gameObject.SetActive(false);
            copyPrimaryCard.FindChild("01_Card_wating_Active").gameObject.SetActive(false);
        }


        Card primaryCardCompo = primaryCard.GetComponent<Card>();

        Transform[] copyEffectCard = null;
        Card[] effectCardCompo = null;

        if(effectCards != null)
        {
            effectCardCompo = new Card[effectCards.Count];
            copyEffectCard = new Transform[effectCards.Count];

            for(int i = 0 ; i < effectCards.Count;  i ++)
            {
                copyEffectCard[i] = Instantiate(effectCards[i].FindChild("02_Card_Front")) as Transform;
                copyEffectCard[i].gameObject.SetActive(true);
                copyEffectCard[i].localRotation = Quaternion.identity;

				Destroy(copyEffectCard[i].GetComponent<WindowDragTilt>());


                // Only objects tagged as cards have the waiting-state children to hide.
                if(effectCards[i].tag == BattleManager.en_tag.card.ToString())
                {
                    
                    copyEffectCard[i].FindChild("00_Card_Waiting").gameObject.SetActive(false);
                    copyEffectCard[i].FindChild("01_Card_wating_Active").gameObject.SetActive(false);
                }

                // A label is added for any attack, or for a positive appliedDamage unless the
                // action is recovery. Example: a spell with appliedDamage 3 and action none shows
                // "-3"; the same numbers with action recovery show no label.
                if(logType == en_HistoryType.attack || (effectCards[i].GetComponent<Card>().appliedDamage > 0 && actionType != SkillElements.en_action.recovery ))
                {
                    GameObject damageLabel = Instantiate(damagePrefab) as GameObject;
                    damageLabel.transform.parent = copyEffectCard[i].transform;
                    damageLabel.transform.localScale = Vector3.one * 4f;
                    damageLabel.transform.localPosition = Vector3.zero;
                    damageLabel.GetComponent<UILabel>().text = "-" + effectCards[i].GetComponent<Card>().appliedDamage;

                    // 생물 카드가 데미지를 다 입고 죽으면 배경 화면 채색
                    if(effectCards[i].tag.Equals("card") && effectCards[i].GetComponent<Card>().GetIsCreature() 
                            && effectCards[i].GetComponent<Card>().currentHealthPoint <= 0   )
                    {
                        // Only the copy is grayed; the live card keeps its look.
                        MarkeCardGray(copyEffectCard[i]);
                    }
                }

                effectCardCompo[i] = effectCards[i].GetComponent<Card>();
            }

        }

        Transform copyTooltip = null;
        // Only a primary object tagged card gets a tooltip copy, shown only when its Table has at
        // least one child; otherwise copyTooltip stays null for SetContent.
        if(primaryCard.CompareTag("card"))
        {
            copyTooltip = Instantiate(primaryCard.FindChild("05_skill_tooltip")) as Transform;
            if(copyTooltip.FindChild("Table").childCount > 0)
            {
                copyTooltip.gameObject.SetActive(true);
            }
        }

        GameObject historyItem = Instantiate(historyItemPrefab) as GameObject;
        historyItem.transform.parent = hitoryItemGroup.transform;
        // The new item sits at local y 800 while SetContent fills it, and returns to the origin
        // and is hidden once that finishes.
        historyItem.transform.localPosition = Vector3.up * 800;
        historyItem.transform.localScale = Vector3.one;
        // Added before SetContent completes, so list order follows the start of each run, not its
        // end.
        historyItemList.Add(historyItem);



        // Waits for SetContent to finish so the layout work is complete before the item is
        // positioned and hidden.
        yield return StartCoroutine(historyItem.GetComponent<BattleHistoryItem>().
            SetContent(copyPrimaryCard, primaryCardCompo, copyEffectCard, effectCardCompo, copyTooltip, logType, actionType));


        historyItem.transform.localPosition = Vector3.zero;
        historyItem.SetActive(false);

        // Each finished run removes at most one entry, the oldest; with one item added per run the
        // list settles back at 8.
        if(historyItemList.Count > LIMIT_HISTORY_COUNT)
        {
            Destroy(historyItemList[0]);
            historyItemList.RemoveAt(0);
        }

    }

    public void OnClickColseButton()
    {
        // Reverses what ShowHistoryItem and the summary displayed, and sets the battle status back
        // to main.
        HideAllHistoryItem();
        summeryCompo.GoBackOriginState();
        summeryCompo.SetVisibleSummery(false);
        closeButton.SetActive(false);
        SceneControlManager.GetInstance.battle_status = SceneControlManager.en_battle_status.main;
    }


    void MarkeCardGray(Transform cardFront)
    {

        // 이미지를 회색으로
        cardFront.FindChild("01_image").GetComponent<UITexture>().shader = Resources.Load("shader/grayScale") as Shader;

        cardFront.FindChild("02_card_attribute").GetComponent<UISprite>().spriteName = "card_frame_top_etc";


        //마나바 (하단 테두리) 이미지를 회색키퍼 이미지로 대체 03_ap_hp_bg
        cardFront.FindChild("03_ap_hp_bg").GetComponent<UISprite>().spriteName = "card_frame_bottom_gray";
		cardFront.FindChild("02_card_attribute/costBG").GetComponent<UISprite>().spriteName = "icon_mana_gray";
		cardFront.FindChild("03_ap_hp_bg/01_card_grade").GetComponent<UISprite>().spriteName = "card_rank_black";

	}


    public void HideAllHistoryItem()
    {
        for(int i = 0 ; i < historyItemList.Count; i ++)
        {
            historyItemList[i].SetActive(false);
        }
    }

    /// <summary>
    /// Shows one item next to a summary row; an index at or past the end of the list does nothing.
    /// Starting from the local origin, summeryPosY is clamped and added as a world-space height,
    /// then the item moves 350 local units right.
    /// </summary>
    public void ShowHistoryItem(int _index, float summeryPosY)
    {
        

        float offsetY1 = 0f;
        float offsetY2 = 0.1f;

        if(_index < historyItemList.Count)
        {
            historyItemList[_index].transform.localPosition = Vector3.zero;

            // effectCard가 없을 경우 
            if(historyItemList[_index].GetComponent<BattleHistoryItem>().effectCardCount == 0)
            {
                // Items without effect cards start 144 local units lower and get a wider clamp,
                // -0.8 to 0.5 instead of 0 to 0.1. Example: summeryPosY 0.3 is cut to 0.1 for an
                // item with effect cards but kept at 0.3 for one without.
                historyItemList[_index].transform.localPosition = Vector3.down * 144f;
                offsetY1 = -0.8f;
                offsetY2 = 0.5f;
            }

            

            Vector3 vec = historyItemList[_index].transform.position + 
                Vector3.up * Mathf.Clamp(summeryPosY, offsetY1, offsetY2);
            historyItemList[_index].transform.position = vec;

            historyItemList[_index].transform.localPosition += Vector3.right * 350;

            
            historyItemList[_index].SetActive(true);

        }

    }

}
