/*
 * Builds and tears down the horizontal list of battle-setting entries (decks or tamer skills) and
 * handles the selection, purchase and notice requests the entries send back. SetScrollitem starts
 * the flow: it shows the loading dialog, reloads the entry prefab, clears the grid, then adds
 * entries one at a time through CreateItem, which lays them out in two rows. BackToOrigin animates
 * the entries out and, after a delay scaled by the child count, BackToOrigin2 resets the lobby
 * status and destroys them. The isClick flag blocks re-entry across these steps, and bPuchase
 * blocks entry taps while a purchase is pending.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class Control_BattleSetSroll : MonoBehaviour {


    /// <summary>
    /// Set in Initialize only when BattleSettingScene exists; SelectItem uses it unconditionally.
    /// </summary>
    private Control_PopUp_CardBattleSetting pCardBattleSetting;

	public	GameObject	ScrollObj;
	public	GameObject	pGrid;
	public  GameObject	dragArea;

	public      GameObject      _popup_Purchase;

	public	UILabel	        notice_txt;

	/// <summary>
	/// Holds every created entry until RemoveItems destroys them and clears the list.
	/// </summary>
	List<Control_BattleSetScrollItem>	ItemList = new List<Control_BattleSetScrollItem>();	


	GameObject				_itemPrefab;
	en_ItemTab				Scrolltype;	

	/// <summary>
	/// Set by ShowPurchasePopup; cleared by Initialize, ReceiveBuyItemPacket and ClosePopup.
	/// </summary>
	public bool bPuchase;
	/// <summary>
	/// Set by SetScrollitem and SelectItem, which both return at once while it is set; cleared at
	/// the end of PrepareScrollItems and in RemoveItems.
	/// </summary>
	bool isClick;
	bool isCreateBasicDeck;

	/// <summary>
	/// anitime counts the entries placed since the last reset; the first anilimit (4) slide in,
	/// later ones are placed directly.
	/// </summary>
	int				anilimit = 4;
	int				anitime = 0;
	UITweener.Method method;
	UITweener.Method bounceInMethod = UITweener.Method.BounceIn;



	/// <summary>
	/// Scrolltype must be assigned before PrepareScrollItems runs, because that coroutine branches
	/// on it.
	/// </summary>
	public void SetScrollitem(en_ItemTab _type)
	{
		if(isClick)
			return;

		isClick = true;


		Singleton<DialogManager>.GetInstance.EnabledLoadingDialog(0);

		Initialize ();
		Scrolltype = _type;
		StartCoroutine(PrepareScrollItems());
	}

	void Initialize()
	{
		_itemPrefab = Resources.Load("Prefabs/BattleSetting/Custom_item") as GameObject;
		bPuchase = false;


		isCreateBasicDeck = false;

		if(Singleton<BattleSetSceneAniMnager>.GetInstance.BattleSettingScene != null)
		{
			pCardBattleSetting = Singleton<BattleSetSceneAniMnager>.GetInstance.BattleSettingScene.GetComponent<Control_PopUp_CardBattleSetting>();

		}

	}

	/// <summary>
	/// 스크롤 정보 리셋 
	/// </summary>
	IEnumerator PrepareScrollItems()
	{
		pGrid.GetComponent<UIGrid>().GetChildList();

		ScrollObj.GetComponent<UIScrollView>().ResetPosition();


		ScrollObj.transform.localPosition = new Vector3 (-480, -30,0);
        ScrollObj.GetComponent<UIPanel>().clipOffset = new Vector2(480, 0);

		dragArea.SetActive(true);

		
		if(pGrid.transform.childCount > 0)
		{	
			// Destroys children last to first; Unity removes destroyed objects only at the end of
			// the frame, and the wait below lets them go before new entries arrive.
			for(int i = pGrid.transform.childCount-1; i>= 0; i--)
			{
				if(pGrid.transform.GetChild(i) != null)
				{
					GameObject.DestroyObject(pGrid.transform.GetChild(i).gameObject);
				}
			}
		}

		yield return new WaitForSeconds(0.2f);


		anitime = 0;
		anilimit = 4;


		// The fill coroutine is started but not awaited, so the grid reposition and the isClick
		// reset run after one frame while entries are still being added.
		if(Scrolltype == en_ItemTab.SelectDeck)
		{
			StartCoroutine(SetSelectDeckScroll());
		}
		else if(Scrolltype == en_ItemTab.Tamer_Skill)
		{
			StartCoroutine(SetSelectTamerSkillScroll());
		}






		pGrid.GetComponent<UIGrid>().repositionNow = true;
		ScrollObj.GetComponent<UIScrollView>().ResetPosition();

		yield return null;

		isClick = false;
	}
	


	IEnumerator SetPlayMatScroll()
	{
		yield return null;
	}

	
	IEnumerator SetSelectDeckScroll()
	{

		bool bUseNow=false;
		int _deckCount = 0;
		_deckCount = Singleton<GameData>.GetInstance.characterList[(int)Singleton<GameData>.GetInstance.tamerIndex].deckList.Count;

		//내가 보유한 덱, 만큼 돌림

		if(!isCreateBasicDeck)
		{
			isCreateBasicDeck = true;


			if(Singleton<GameData>.GetInstance.characterList[(int)Singleton<GameData>.GetInstance.tamerIndex].GetDeckIndex() ==-1){
				bUseNow = true;
			}
			
			ItemInfo _ItemInfo = new ItemInfo();
			
			_ItemInfo._Name 		= Singleton<LocalizationManager>.GetInstance.GetLanguageValue("StarterDeck");
			
			_ItemInfo._SSN 		= -1;
			
			_ItemInfo._Tab 		= (int)en_ItemTab.defaultDeck;
			
			yield return new WaitForSeconds(0.15f);
			yield return StartCoroutine(CreateItem(_ItemInfo, true, bUseNow));

			bUseNow = false;

		}


		for(int i=0; i<_deckCount; i++)
		{
			bool benable = false;
			bUseNow=false;

			ItemInfo _ItemInfo = new ItemInfo();



			_ItemInfo._Name 		= Singleton<GameData>.GetInstance.characterList[(int)Singleton<GameData>.GetInstance.tamerIndex].deckList[i].name;

			_ItemInfo._SSN 		= i;

			// A deck is enabled only when its card string splits into exactly 30 comma-separated
			// parts; "1,2,3" gives 3, so the entry is disabled and a tap brings up the
			// incomplete-deck prompt.
			if(Singleton<GameData>.GetInstance.characterList[(int)Singleton<GameData>.GetInstance.tamerIndex].deckList[i].card.Split (',').Length == 30)
			{
				benable = true;
			}

			_ItemInfo._Tab 		= (int)en_ItemTab.defaultDeck;
			if(i ==Singleton<GameData>.GetInstance.characterList[(int)Singleton<GameData>.GetInstance.tamerIndex].GetDeckIndex()){
				bUseNow = true;
			}
			
			yield return new WaitForSeconds(0.05f);
			yield return StartCoroutine(CreateItem(_ItemInfo, benable, bUseNow));
		}
		
		// BackToOrigin sets bAniScalePopup; it is cleared here once the deck list is complete.
		yield return new WaitForSeconds(0.1f);
		Singleton<BattleSetSceneAniMnager>.GetInstance._button_Back.SetActive(true);


		Singleton<DialogManager>.GetInstance.DisabledLoadingDialog (); 
		Singleton<SceneControlManager>.GetInstance.bAniScalePopup = false;
	}


	IEnumerator SetSelectTamerSkillScroll()
	{
		
		bool bUseNow=false;

		// Skills are read by integer keys 0 to Count-1; each value is a string row indexed by
		// en_tamerSkillTable, and its skill_seq column is the key into _skillDictionary for the
		// comment text.
		int _allSkillCount = Singleton<AssetManager>.GetInstance._tamerSkillDictionary.Count;
		
		for(int i=0; i<_allSkillCount; i++)
		{
			
			bool benable = false;
			bUseNow=false;
			
			string[] skillInfo;
			Singleton<AssetManager>.GetInstance._tamerSkillDictionary.TryGetValue(i, out skillInfo);


			ItemInfo _ItemInfo = new ItemInfo();
			
			

			_ItemInfo._Name 		= skillInfo[(int)CardElements.en_tamerSkillTable.skill_name];
			
			_ItemInfo._SSN 			= i;
			_ItemInfo.limit_Level 	= Convert.ToInt32(skillInfo[(int)CardElements.en_tamerSkillTable.level]);
			_ItemInfo._Mana = Convert.ToInt32((Singleton<AssetManager>.GetInstance._tamerSkillDictionary[i][(int)CardElements.en_tamerSkillTable.mana]).ToString());



			int skill_idx = Convert.ToInt32((Singleton<AssetManager>.GetInstance._tamerSkillDictionary[i][(int)CardElements.en_tamerSkillTable.skill_seq]).ToString());

			_ItemInfo._Comment		= (Singleton<AssetManager>.GetInstance._skillDictionary[skill_idx][(int)SkillElements.en_skillTable.comment]).ToString();







			_ItemInfo._Image2D 		= skillInfo[(int)CardElements.en_tamerSkillTable.image];


			// Every skill entry is enabled; the level lock is handled inside the entry. The entry
			// whose index equals tamerIndex is marked in use.
			benable = true;

			_ItemInfo._Tab 			= (int)en_ItemTab.Tamer_Skill;


			if(i ==(int)Singleton<GameData>.GetInstance.tamerIndex){
				bUseNow = true;
			}
			
			yield return new WaitForSeconds(0.05f);
			yield return StartCoroutine(CreateItem(_ItemInfo, benable, bUseNow));
		}
		

		yield return new WaitForSeconds(0.1f);
		Singleton<BattleSetSceneAniMnager>.GetInstance._button_Back.SetActive(true);
		
		
		Singleton<DialogManager>.GetInstance.DisabledLoadingDialog (); 
	}

	IEnumerator CreateItem(ItemInfo	_iteminfo, bool _bEnable, bool _bUseNow)
	{
		GameObject	item =  Instantiate(_itemPrefab,Vector3.zero,Quaternion.identity) as GameObject;
		
		item.transform.parent = pGrid.transform;
		item.transform.localScale = pGrid.transform.localScale;
		// Parks the entry at x 2000 while its content loads, before it moves to its slot.
		item.transform.localPosition = new Vector3 (2000, 0,0);	//별것없고 처음에 쌩뚱 맞은곳에 두는거임
		
		ItemList.Add(item.GetComponent<Control_BattleSetScrollItem>());
		yield return StartCoroutine(item.GetComponent<Control_BattleSetScrollItem>().SetItemInfo(_iteminfo, _bEnable, _bUseNow));
		
		// Even anitime uses the top row (y 155), odd the bottom (y -155); x is 320*(anitime/2)+180
		// with integer division, so counts 0,1,2,5 give (180,155), (180,-155), (500,155),
		// (820,-155).
		int vec_y = 0;
		if(anitime%2 == 0)
		{
			vec_y = 155;
		}else if(anitime % 2 == 1)
		{
			vec_y = -155;
		}
		


		if(anitime<anilimit)
		{
			
			TweenPosition tweenPosit;

			tweenPosit = TweenPosition.Begin(item , 0.1f , new Vector3(320*(anitime/2)+180, vec_y, item.transform.localPosition.z)); 

			tweenPosit.method = method; 
			tweenPosit.eventReceiver = item.gameObject;
			tweenPosit.callWhenFinished = "MoveAni";  
			tweenPosit.delay = 0.01f;
			
			
			
			anitime += 1;
		}
		else
		{
			
			
			item.transform.localPosition = new Vector3(320*(anitime/2)+180, vec_y, item.transform.localPosition.z);
			anitime +=1;
			
		}
		
		// Moves the entry and everything under it, including loaded models and effects, to the UI
		// layer.
		GameUtiles.ChangeLayersRecursively(item.transform, GameUtiles.en_layer.UI.ToString());
		
		
	}

	
	/// <summary>
	/// Only a SelectDeck list changes the main deck, where _PID -1 is the starter deck; isClick
	/// stays set until RemoveItems runs after the exit animation.
	/// </summary>
	public void SelectItem(int _PID)
	{	
		if(isClick)
			return;
		
		isClick = true;




		if(Scrolltype == en_ItemTab.SelectDeck)
		{
			pCardBattleSetting._usedDeckIdx = _PID;
			Singleton<GameData>.GetInstance.characterList[(int)Singleton<GameData>.GetInstance.tamerIndex].SetMainDeck(_PID);
	
		}

		StartCoroutine(pCardBattleSetting.RefreshUI());


	}

	
	void RemoveItems()
	{
		
		for (int i=0; i<ItemList.Count; i++)
		{
			GameObject.DestroyObject(ItemList[i].gameObject);
		}
		
		ItemList.Clear();
		isClick = false;
	}
	
	
	
	/// <summary>
	/// BackToOrigin2 is scheduled childCount*0.1 s ahead, e.g. 0.6 s for 6 entries, while ItemsMove
	/// starts their tweens 0.05 s apart.
	/// </summary>
	public void BackToOrigin()
	{
		Singleton<SceneControlManager>.GetInstance.bAniScalePopup = true;
		Singleton<DialogManager>.GetInstance.EnabledLoadingDialog (0);

		StartCoroutine(ItemsMove());
		Invoke("BackToOrigin2",pGrid.transform.childCount *0.1f);
	}
	
	IEnumerator ItemsMove()
	{

		// Last to first, each entry scales up to 1.05 and then calls its own EscapeAni.
		for(int i = pGrid.transform.childCount-1; i>= 0; i--)
		{
			TweenScale tweenSize; 
			tweenSize = TweenScale.Begin(pGrid.transform.GetChild(i).gameObject, 0.1f, new Vector3(1.05f,1.05f,1.0f)); 
			
			tweenSize.method = method;

			tweenSize.eventReceiver = pGrid.transform.GetChild(i).gameObject;
			tweenSize.callWhenFinished = "EscapeAni"; 
			
			yield return new WaitForSeconds(0.05f);
			
		}

		dragArea.SetActive(false);
		
	}
	
	
	public	void GotoShop()
	{
		Singleton<GameData>.GetInstance.bGoToMoneyTabinShop = true;
		
		StartCoroutine(Singleton<SceneControlManager>.GetInstance.LoadSceneLevel(GameElements.en_scene.Shop));
	}
	
	/// <summary>
	/// Reads "param" from the JSON, and from it "pt" as the packet type and "balance"; gold or dia
	/// is updated for the two buy types, and every type clears bPuchase and hides the loading
	/// dialog.
	/// </summary>
	public void ReceiveBuyItemPacket(string data)
	{
		
		var data_dic = MiniJSON.Json.Deserialize(data) as Dictionary<string, object>;
		var packet = data_dic["param"] as Dictionary<string, object>;
		
		int n_PacketType = int.Parse(packet["pt"].ToString());
		
		
		if(n_PacketType == (int)ProtocolID.SHOP_BUY_GOLD)
		{
			Singleton<GameData>.GetInstance.wallet._gold = int.Parse(packet["balance"].ToString());
		}
		else if(n_PacketType == (int)ProtocolID.SHOP_BUY_DIA)
		{
			Singleton<GameData>.GetInstance.wallet._dia = int.Parse(packet["balance"].ToString());
		}
		
		bPuchase = false;

		
		Singleton<DialogManager>.GetInstance.DisabledLoadingDialog ();
	}
	
	
	public void ShowPurchasePopup(ItemInfo _iteminfo)
	{

		bPuchase = true;

		_popup_Purchase.GetComponent<Control_Popup_Purchase>().Initialize(_iteminfo);

		_popup_Purchase.SetActive(true);
		_popup_Purchase.transform.localScale = new Vector3(1.0f,1.0f,1.0f);

	}
	
	public void ClosePopup()
	{
		DisappearBlockBG();
		
	}

	void DisappearBlockBG()
	{
		bPuchase = false;
	}

	void BackToOrigin2()
	{
		Singleton<SceneControlManager>.GetInstance.lobbyStatus = SceneControlManager.en_Lobby_status.battleSet_main;
		
		StartCoroutine(Singleton<BattleSetSceneAniMnager>.GetInstance.SceneEnterAni());

		RemoveItems();


	}

	/// <summary>
	/// Resets the label to opaque white, then fades it to transparent over 0.5 s after a 1 s delay;
	/// each call starts the fade again.
	/// </summary>
	public void ShowNoticeComment(int _lv)
	{
		notice_txt.text = "계정 레벨" + _lv + " 에 해제됩니다.";
		notice_txt.color = new Color32(255, 255, 255, 255);


		TweenAlpha tweenAlpha = TweenAlpha.Begin(notice_txt.gameObject, 0.5f,0); 
		
		tweenAlpha.eventReceiver = gameObject; 
		tweenAlpha.method = UITweener.Method.Linear; 
		tweenAlpha.delay = 1.0f; 

	}

}
