/*
 * Keeps a newest-first grid of history buttons, one per recorded card or tamer, capped at the
 * BattleHistoryControl limit. Clicking a button slides it out, marks its frame, restores the
 * previously clicked button, and asks BattleHistoryControl to show the history item at that index
 * and height. While the close button is inactive, the newest button is the only one shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleHistorySummery : MonoBehaviour{
	#region Properties
	/// <summary>
	/// Kept in creation order, oldest first, so a button's list index is what ShowHistoryItem
	/// receives. The grid shows them reversed because each new button takes sibling index 0.
	/// </summary>
	public List<GameObject> summeryList;

	public UIGrid summeryGrid;

	public GameObject summeryPrefab;

	/// <summary>
	/// Together with the sprite below, this records the slid-out button and its frame name before
	/// the "_2" suffix, so GoBackOriginState can undo both.
	/// </summary>
	private GameObject lastClickedSummery;
	private string lastClickedSummerySprite;
	#endregion

	void Awake(){
		summeryList = new List<GameObject>();
	}
	#region Public Methods
	public void CreateSummery(Card card){
		string imageName = string.Empty;
		// A card's icon name joins the image and subSeq of its current evolution phase, and a
		// tamer's icon is "character" plus the numeric csn. Any other tag leaves the name empty.
		if(card.gameObject.CompareTag("card")){
			int evo = card.evolutionPhase;
			imageName = card.information[evo].image + "_" + card.information[evo].subSeq;
		}else if(card.gameObject.CompareTag("tamer")){
			imageName = "character" + (int)(card.gameObject.GetComponent<Tamer>().csn);
		}

		GameObject obj = (GameObject)Instantiate(summeryPrefab);
		obj.transform.parent = summeryGrid.transform;
		obj.transform.SetSiblingIndex(0);
		obj.transform.localPosition = Vector3.one;
		obj.transform.localScale = Vector3.one;

		// Opponent buttons switch to another frame sprite, and your own buttons keep the prefab
		// frame.
		if(card.owner == BattleManager.en_tamer.opponentTamer){
			obj.transform.FindChild("AnimParent/Frame").GetComponent<UISprite>().spriteName = "box_history1";
		}
		obj.transform.FindChild("AnimParent/SummeryIcon").GetComponent<UISprite>().spriteName = imageName;

		obj.GetComponent<UIButton>().onClick = GetOnclickDelegateList(obj);

		summeryList.Add(obj);
		// Once the count passes the limit, the oldest button is destroyed. For example, with a
		// limit of 10, the eleventh add removes index 0 and the list stays at 10.
		if(summeryList.Count > Singleton<BattleHistoryControl>.GetInstance.LIMIT_HISTORY_COUNT){
			Destroy(summeryList[0]);
			summeryList.RemoveAt(0);
		}

		if(!Singleton<BattleHistoryControl>.GetInstance.closeButton.activeInHierarchy){
			SetVisibleSummery(false);
		}

		summeryGrid.repositionNow = true;
	}



	/// <summary>
	/// Finds the clicked button by reference, and only a click on the newest one opens the full
	/// list. The battle status becomes openHistory even when no entry matched.
	/// </summary>
	public void OnClickSummery(GameObject summeryItem){
		for(int i=0;i<summeryList.Count;i++){
			if(summeryList[i] == summeryItem){
				//check if the clicked summery is LAST summery of grid
				if(i == summeryList.Count - 1){
					SetVisibleSummery(true);
					//this line will reposition summery grid when closelist first show up
					if(!Singleton<BattleHistoryControl>.GetInstance.closeButton.activeInHierarchy){
						summeryGrid.repositionNow = true;
						Singleton<BattleHistoryControl>.GetInstance.closeButton.SetActive(true);
					}
				}

				AnimateSummeryButton(summeryList[i]);

				Singleton<BattleHistoryControl>.GetInstance.HideAllHistoryItem();
				Singleton<BattleHistoryControl>.GetInstance.ShowHistoryItem(i, summeryList[i].transform.position.y);
				
				break;
			}
		}
		Singleton<SceneControlManager>.GetInstance.battle_status = SceneControlManager.en_battle_status.openHistory;
	}

	#endregion
	//------------------------------------------------------------------------

	private List<EventDelegate> GetOnclickDelegateList(GameObject summeryObj){
		EventDelegate.Parameter parameter = new EventDelegate.Parameter();
		parameter.obj = summeryObj;
	
		// Binds OnClickSummery by name with its single parameter set to this button, so each
		// button passes itself when clicked.
		EventDelegate clickedDelegate = new EventDelegate(gameObject.GetComponent<BattleHistorySummery>(), "OnClickSummery");
		clickedDelegate.parameters[0] = parameter;
		
		List<EventDelegate> clickedDelegateList = new List<EventDelegate>();
		clickedDelegateList.Add(clickedDelegate);
		
		return clickedDelegateList;
	}

	/// <summary>
	/// Shows or hides every button, then forces the newest one on, so it stays visible even when
	/// visible is false.
	/// </summary>
	public void SetVisibleSummery(bool visible){
		for(int i=0;i<summeryList.Count;i++){
			summeryList[i].SetActive(visible);
		}
		summeryList[summeryList.Count - 1].SetActive(true);
	}

	public void HideAllSummery(){
		for(int i=0;i<summeryList.Count;i++){
			summeryList[i].SetActive(false);
		}
	}

	/// <summary>
	/// Restores the saved frame sprite and slides AnimParent back to local x 0 over half a second.
	/// </summary>
	public void GoBackOriginState(){
		if(lastClickedSummery != null){
			lastClickedSummery.transform.FindChild("AnimParent/Frame").GetComponent<UISprite>().spriteName = lastClickedSummerySprite;
			iTween.MoveTo(lastClickedSummery.transform.FindChild("AnimParent").gameObject
				, iTween.Hash("x", 0, "time", 0.5f, "islocal", true));
		}
	}

	void AnimateSummeryButton(GameObject summeryButton){
		// Restoring first keeps at most one button slid out. Because the sprite is read after the
		// restore, clicking the same button twice gives "_2" once, not "_2_2".
		GoBackOriginState();

		lastClickedSummerySprite = summeryButton.transform.FindChild("AnimParent/Frame").GetComponent<UISprite>().spriteName;
		summeryButton.transform.FindChild("AnimParent/Frame").GetComponent<UISprite>().spriteName = lastClickedSummerySprite + "_2";
		iTween.MoveTo(summeryButton.transform.FindChild("AnimParent").gameObject
			, iTween.Hash("x", 20, "time", 0.5f, "islocal", true));

		lastClickedSummery = summeryButton;
	}
}
