/*
 * Fills one entry of the battle-setting scroll list from an ItemInfo and sends taps on it to the
 * Control_BattleSetSroll component on "07_item_scroll". The list runs SetItemInfo as a coroutine
 * when it creates the entry. SetItemInfo stores the item, enabled and in-use flags that
 * OnButtonDown later reads, then tints the entry and builds visuals for the item's tab: a loaded
 * 3D model, a card-deck effect posed under this transform, or a tamer-skill icon with mana and a
 * level lock. A tap on the entry selects it, asks to edit an incomplete deck, opens the purchase
 * popup, or shows the unlock-level notice.
 */
using UnityEngine;
using System.Collections;

public class Control_BattleSetScrollItem : MonoBehaviour {


	public UILabel	item_name;

	public	UISprite		item_bg;
	public	UISprite		slot_bg;
	public UISprite		item_Selectimg;
	public UISprite		item_SelectimgFrame;
	public GameObject	item_Lockimg;
	public GameObject	item_levelLockimg;
	public UILabel		lockLevel_txt;

	public	UILabel			skillExplain;
	public	UILabel			skillMana;
	public  UISprite			skill_ManaBG;
	public	UISprite			skill_img;
	public	GameObject		skillGroup;

	public GameObject setting_button;

	private GameObject Obj3D;

	bool bUse;
	bool bEneable;
	int ItemBox;
	float _delta;

	public ItemInfo		iteminfo;

	/// <summary>
	/// Must finish before any tap is handled, because OnButtonDown reads iteminfo and bEneable; it
	/// returns IEnumerator so the list can wait for the 3D model load.
	/// </summary>
	public IEnumerator SetItemInfo(ItemInfo _itemInfo, bool _isEnable , bool _bUsedItem)
	{
		iteminfo = _itemInfo;
		bUse = _bUsedItem;
		bEneable = _isEnable;
		item_name.text = iteminfo._Name;

		if(_isEnable)
			item_name.color = new Color32(195, 255, 255, 255);
		else
			item_name.color = new Color32(144, 144, 144, 255);



		item_Lockimg.SetActive(!_isEnable);
		item_Selectimg.gameObject.SetActive(bUse);


		// The skill group stays visible only for Tamer_Skill entries.
		if(iteminfo._Tab != (int)en_ItemTab.Tamer_Skill)
		{
			skillGroup.SetActive(false);
		}

		//선택모드일때
		if(bUse)
			item_SelectimgFrame.color =  (Color)new Color32(129,255,130,255);
		else
			item_SelectimgFrame.color =  (Color)new Color32(202,202,202,255);


		if(iteminfo._Tab == (int)en_ItemTab.SelectDeck) 
		{
			yield return StartCoroutine(SetItem3DObj(iteminfo._Tab,	iteminfo._Image3D,	new Vector3(0, -50, -50), new Vector3(-70,180,45),new Vector3(80,80,80)));
		}
		else if(iteminfo._Tab == (int)en_ItemTab.defaultDeck) 
		{
			// The effect name appends the attribute whose value is tamerIndex + 1, so tamerIndex 0
			// selects the attribute with value 1.
			string name = "Carddeck_Basic_" + ((CardElements.en_attribute)((int)Singleton<GameData>.GetInstance.tamerIndex + 1));

			Singleton<AssetManager>.GetInstance.LoadEffect(name,transform,new Vector3(0,-80, -50),false,false,true,GameUtiles.en_layer.none);

			// Finds the just-loaded effect by its "(Clone)" name and renames it, so a later load
			// with the same name won't match this child again; only the first match is posed.
			for(int i=0; i<transform.childCount; i++)
			{
				if(transform.GetChild(i).name == (name+"(Clone)"))
				{
					GameObject _protector = transform.GetChild(i).gameObject;
					_protector.name = "protectorObj"+iteminfo._Name;
					_protector.transform.localScale = Vector3.one*170;
					_protector.transform.localEulerAngles = new Vector3(10, -154, 5);
					break;
				}
			}
		}
		else if(iteminfo._Tab == (int)en_ItemTab.Tamer_Skill) 
		{
			string _spriteName = iteminfo._Image2D.ToString().Trim();

			item_bg.color =  (Color)new Color32(82,82,82,255);
			item_bg.color =  (Color)new Color32(159,159,159,255);

			slot_bg.color =  (Color)new Color32(159,159,159,255);
			setting_button.SetActive(false);

			skillExplain.text = iteminfo._Comment;
			skillMana.text = iteminfo._Mana.ToString();
			skill_ManaBG.spriteName = "icon_mana2";

			// Below the required level the lock overlay shows that level, and the icon and mana
			// background switch to gray variants; e.g. limit 5 at user level 3 shows "5" and
			// sprite "<image>_gray".
			if(Singleton<GameData>.GetInstance.user.level < iteminfo.limit_Level)
			{
				item_levelLockimg.SetActive(true);
				lockLevel_txt.text = iteminfo.limit_Level.ToString();

				_spriteName +="_gray";

				skill_ManaBG.spriteName = "icon_mana3";
			}

			skill_img.spriteName = _spriteName;
		}
	}


	/// <summary>
	/// 아이템 3D오브젝트 생성
	/// </summary>
	/// <param name="_tab">Tab.</param>
	/// <param name="name">Image name.</param>
	/// <param name="_position">Position.</param>
	/// <param name="_angle">Angle.</param>
	/// <param name="_scale">Scale.</param>
	IEnumerator SetItem3DObj(int _tab, string name, Vector3 _position, Vector3 _angle, Vector3 _scale)
	{
		// A trimmed name of "-1" means no model, so the coroutine ends without loading anything.
		name = name.Trim();
		
		if (!name.Equals("-1"))
		{
			yield return StartCoroutine(Singleton<AssetManager>.GetInstance.LoadShopItem3DModelAsset(_tab , name, transform, _position, _angle, _scale,Obj3D));
		}
	}

	/// <summary>
	/// The tapped collider is told apart by its GameObject name; entry taps are ignored while the
	/// list's bPuchase is set.
	/// </summary>
	public void OnButtonDown(GameObject obj) {

		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1.0f)); 

		if(obj.name == "Custom_item(Clone)"){

			if(!GameObject.Find("07_item_scroll").GetComponent<Control_BattleSetSroll>().bPuchase)
			{
				// For an enabled item, each of the three tabs passes _SSN to SelectItem; every
				// enabled item, whatever its tab, then triggers the list's exit animation.
				if(bEneable)
				{
				
				
					if(iteminfo._Tab ==  (int)en_ItemTab.SelectDeck) 
					{
						GameObject.Find("07_item_scroll").GetComponent<Control_BattleSetSroll>().SelectItem(iteminfo._SSN);
					}
					else if(iteminfo._Tab == (int)en_ItemTab.defaultDeck) 
					{
						GameObject.Find("07_item_scroll").GetComponent<Control_BattleSetSroll>().SelectItem(iteminfo._SSN);
					}
					else if(iteminfo._Tab ==  (int)en_ItemTab.Tamer_Skill) 
					{
						GameObject.Find("07_item_scroll").GetComponent<Control_BattleSetSroll>().SelectItem(iteminfo._SSN);
					}

					GameObject.Find("07_item_scroll").GetComponent<Control_BattleSetSroll>().BackToOrigin();
				}
				else if(iteminfo._Tab == (int)en_ItemTab.defaultDeck)
				{
					if(GameData.GameMode == GameElements.en_mode.multiPlay_friend)		//최근 친구대전 예외처리
					{
						CustomDialog did = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"),Singleton<LocalizationManager>.GetInstance.GetLanguageValue("F_IncompleteBattleSet"),false);

						did.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GREEN);

					}
					else
					{
						CustomDialog did = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"),Singleton<LocalizationManager>.GetInstance.GetLanguageValue("incompleteDeck"),false);
				
						did.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnCancel"), new EventDelegate(GameObject.Find("07_item_scroll").GetComponent<Control_BattleSetSroll>().BackToOrigin), ButtonColorType.RED); 	
						did.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(TryToEditDeck), ButtonColorType.GREEN); 

					}


				}
				else
				{

					GameObject.Find("07_item_scroll").GetComponent<Control_BattleSetSroll>().ShowPurchasePopup(iteminfo);

				}
			}
		}
		else if(obj.name == "levelLockBlockBG")
		{
			if(GameObject.Find("07_item_scroll") != null)
			{
				GameObject.Find("07_item_scroll").GetComponent<Control_BattleSetSroll>().ShowNoticeComment(iteminfo.limit_Level);
			}

		}

	}

	/// <summary>
	/// Same incomplete-deck prompt, but Cancel only closes the dialog.
	/// </summary>
	public void OnButtonDown_ModifyDeck() 
	{		
		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1.0f)); 

		CustomDialog did = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"),Singleton<LocalizationManager>.GetInstance.GetLanguageValue("incompleteDeck"),false);
		
		did.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnCancel"), ButtonColorType.RED); 	
		did.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(TryToEditDeck), ButtonColorType.GREEN); 	

	}

	/// <summary>
	/// Records which deck to edit and that the editor should return to BattleSet before switching
	/// scenes.
	/// </summary>
	void TryToEditDeck()
	{
		Singleton<GameData>.GetInstance.editdeckidx = iteminfo._SSN;	
		Singleton<GameUtiles>.GetInstance.beforeScene = GameElements.en_subScene.BattleSet;

		Singleton<BattleSetSceneAniMnager>.GetInstance.BattleSettingScene.GetComponent<Control_PopUp_CardBattleSetting>().MoveToEditDeckScene();
	}

	/// <summary>
	/// Called by name as the tween callback set in the list's ItemsMove; shrinks the entry to near
	/// zero over 0.05 s so it vanishes before the list destroys it.
	/// </summary>
	void EscapeAni()
	{
		UITweener.Method method = UITweener.Method.Linear; 
		TweenScale tweenSize= TweenScale.Begin(gameObject, 0.05f, new Vector3(0.001f,0.001f,1.0f)); 
		tweenSize.method = method;
		
		tweenSize.eventReceiver = gameObject;
		tweenSize.delay = 0.01f; 
	}
}
