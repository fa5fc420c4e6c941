/*
 * Shows an enlarged card with its stats, skill lines, evolution-level tabs and a rotatable 3D
 * creature model. The Setdata overload taking a card sequence fills one Struct_Card_Info per
 * evolution level from the asset dictionaries, then draws the chosen level through SetUI, its
 * texture and its model. The overload taking a Card runs that first and then adds the card's live
 * skill-effect lines. _cardInfo and _3Dcreature are parallel arrays indexed by level, and the
 * level tabs switch between them. The load flags keep OnButtonClose from running until loading
 * ends, and isShowCardInfo blocks a second Card-based open until a close resets it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Control_BigCardInfo : MonoBehaviour
{
	//==================================================================
	// Public Variables
	//==================================================================
	public UITexture _textureImg;
	public UILabel _explain_CardName;
	public UILabel _labelCardComment;
	public UILabel _labelCardMana;
	public UILabel _labelCardAttackPoint;
	public UILabel _labelCardHealthPoint;
	public UILabel _labelCardType;
	public UILabel _labelCardTypeFront;
	public UISprite bottomInfoBG;
	public UISprite _sprite_attribute;
	public UISprite _sprite_grade;
	public UISprite _creatureFrame;
	public UISprite _explainFrame;
	public UITable _skillTable;

	public GameObject _skillTextPrefab;
	public GameObject _skillTextPrefabBuff;
	public GameObject _skillTextPrefabDeBuff;

	public Transform _levelButtons;
	public UILabel _levelUpCondition;

	public GameObject _creaturePart;
	public BoxCollider _screenClick;
	public GameObject _bigInfoGroup;
	/// <summary>
	/// One entry per evolution level, rebuilt on each Setdata call; the sub_seq and tab indices
	/// select into it.
	/// </summary>
	public Struct_Card_Info[] _cardInfo;
	/// <summary>
	/// Parallel to _cardInfo: the model for level i sits at index i once LoadCreature has filled
	/// it.
	/// </summary>
	public GameObject[] _3Dcreature;

	public CreatureDrag _creatrueDrag;
	public UIScrollView scrollView;

	/// <summary>
	/// Set on a Card-based open and cleared only by OnButtonClose, so later Card-based opens are
	/// ignored while the panel is shown.
	/// </summary>
	public bool isShowCardInfo = false;
	public bool isLoadDoneImage = false;
	public bool isLoadDoneModel = false;

	public GameObject button_meta01;
	//==================================================================
	// Public Functions.
	//==================================================================
	public IEnumerator Setdata(Card card, int sub_seq)
	{
		// Guards against re-entry: while a card is shown, this call does nothing.
		if (isShowCardInfo == false)
		{
			isShowCardInfo = true;
			isLoadDoneImage = false;
			isLoadDoneModel = false;
			this.gameObject.SetActive(true);
			// The base setup must finish before this point, because SetUI clears the skill table;
			// effect lines added earlier would be destroyed.
			yield return StartCoroutine(Setdata(card.GetSequence(), sub_seq));
			for (int i = 0; i < card.skillEffectList.Count; i++)
			{
				// Effects whose action type is none add no line here.
				if (card.skillEffectList[i].actionType != SkillElements.en_type_Action.none)
				{
					string comment = card.skillEffectList[i].effectInfo.comment;
					for (int j = 0; j < card.skillEffectList[i].valueSign.Length; j++)
					{
						System.Text.StringBuilder valueTXT = new System.Text.StringBuilder("");
						// The sign becomes the value's prefix, so addition with value 3 turns
						// "#v1" in the comment into "+3". The none sign uses a fixed word plus a
						// space instead of a symbol.
						switch (card.skillEffectList[i].valueSign[j])
						{
							case SkillElements.en_valueSign.none:
								valueTXT.Append("변화 ");
								break;
							case SkillElements.en_valueSign.addition:
								valueTXT.Append("+");
								break;
							case SkillElements.en_valueSign.subtraction:
								valueTXT.Append("-");
								break;
							case SkillElements.en_valueSign.multiplication:
								valueTXT.Append("x");
								break;
							case SkillElements.en_valueSign.division:
								valueTXT.Append("/");
								break;
						}
						valueTXT.Append(card.skillEffectList[i].value[j].ToString());
						// Placeholders are numbered from 1, so value index j fills "#v(j+1)".
						comment = comment.Replace("#v" + (j + 1), valueTXT.ToString());
					}
					SetSkillText(comment, card.skillEffectList[i].effectInfo.type, string.Empty);
				}
			}
		}
	}
	public IEnumerator Setdata(int card_seq, int sub_seq)
	{
		// Screen clicks stay off until the texture and model have loaded.
		this._screenClick.enabled = false;
		this.gameObject.SetActive(true);

		StartCoroutine (Singleton<AudioManager>.GetInstance.SetAudioClip ("Effect_CardZoomIn", 0.001f));
		// Each row is one evolution level of the card, and columns 0 to 22 map by position onto
		// the Struct_Card_Info constructor arguments.
		List<string[]> cardInfoList = Singleton<AssetManager>.GetInstance._cardDictionary[card_seq];
		_cardInfo = new Struct_Card_Info[cardInfoList.Count];
		_3Dcreature = new GameObject[cardInfoList.Count];
		for (int i = 0; i < cardInfoList.Count; i++)
		{
			_cardInfo[i] = new Struct_Card_Info(
				Convert.ToInt32(cardInfoList[i][0]),
				Convert.ToInt32(cardInfoList[i][1]),
				Convert.ToInt32(cardInfoList[i][2]),
				Convert.ToInt32(cardInfoList[i][3]),
				cardInfoList[i][4],
				GameUtiles.ParseEnum<CardElements.en_type>(cardInfoList[i][5]),
				GameUtiles.ParseEnum<CardElements.en_attribute>(cardInfoList[i][6]),
				GameUtiles.ParseEnum<CardElements.en_grade>(cardInfoList[i][7]),
				Convert.ToBoolean(Convert.ToInt32(cardInfoList[i][8])),
				Convert.ToBoolean(Convert.ToInt32(cardInfoList[i][9])), 
				Convert.ToInt32(cardInfoList[i][10]),
				Convert.ToInt32(cardInfoList[i][11]),
				Convert.ToInt32(cardInfoList[i][12]),
				Convert.ToInt32(cardInfoList[i][13]),
				Convert.ToInt32(cardInfoList[i][14]),
				Convert.ToInt32(cardInfoList[i][15]),
				cardInfoList[i][16],
				Convert.ToInt32(cardInfoList[i][17])==1?true:false,
				cardInfoList[i][18],
				cardInfoList[i][19],
				cardInfoList[i][20],
				cardInfoList[i][21],
				cardInfoList[i][22]
			);
		}

		// Level tabs and the level-up condition appear only for cards with several levels, and the
		// chosen sub_seq tab is lit. sub_seq must be below the row count.
		if (cardInfoList.Count > 1)
		{
			SetButtonColorInit();
			_levelUpCondition.transform.parent.gameObject.SetActive(true);
			button_meta01.SetActive(true);
			HighlightButton(sub_seq);
		}
		else
		{
			_levelButtons.gameObject.SetActive(false);
			_levelUpCondition.transform.parent.gameObject.SetActive(false);
			button_meta01.SetActive(false);
		}

		SetUI(_cardInfo[sub_seq]);

		// The old texture is cleared so the previous card does not show while the new one loads.
		_textureImg.mainTexture = null;

		//1.7777778f => iphone 5 z스케일
		//1 / 1.7f => 기본 500/850 = 0.588235f값임 내림.
		float baseRatio = 1.7777778f; //16:9 = 1.7777778f
		float scrrenRatio = (float)Screen.width / (float)Screen.height;
		// Scales the group by screen shape relative to 16:9. At 16:9 the offset is 1. At 4:3
		// (1.3333) it is 1 - 0.4444 * 0.6, about 0.733. At 2:1 it is about 1.133.
		float offset = 1 - ((baseRatio - scrrenRatio) * 0.6f);
		_bigInfoGroup.transform.localScale = Vector3.one * offset;

		//UI SCale 고려. 안할경우 한칸 밀림.
		ShowCardInfoPanel();
		yield return StartCoroutine(Singleton<AssetManager>.GetInstance.SetCardTexture(_cardInfo[sub_seq].image, _cardInfo[sub_seq].subSeq, _textureImg));
		yield return StartCoroutine(LoadCreature(cardInfoList, sub_seq));
		// Both flags are set together only after the texture and model coroutines finish;
		// OnButtonClose needs both to be set.
		isLoadDoneImage = true;
		isLoadDoneModel = true;
		this._screenClick.enabled = true;
	}

	/// <summary>
	/// Redraws the panel for one level: clears old skill lines, fills stats and frames, then adds
	/// one line per skill and the evolution condition.
	/// </summary>
	void SetUI(Struct_Card_Info cardInfo)
	{
		//Clear Skill Table
		foreach (Transform child in _skillTable.transform)
		{
			// Destroy takes effect at the end of the frame; ResetScrollTable waits a frame so the
			// table no longer counts these children.
			Destroy(child.gameObject);
		}

		// Set Card Info
		_explain_CardName.text = cardInfo.cardName;
		if (cardInfo.isSummon == true)
		{
			_creaturePart.SetActive(true);
			_creatureFrame.spriteName = CardElements.GetCardTypeFrameName(cardInfo.type);
		}
		else
		{
			_creaturePart.SetActive(false);
		}
		_explainFrame.spriteName = CardElements.GetCardTypeFrameName(cardInfo.type);
		_labelCardType.text = CardElements.GetCardTypeText(cardInfo.type);
		_labelCardTypeFront.text = CardElements.GetCardTypeText(cardInfo.type);
		_sprite_attribute.spriteName = CardElements.GetCardAttributeText(cardInfo.attribute);
		_sprite_grade.spriteName = CardElements.GetCardGradeText(cardInfo.grade);
		_labelCardHealthPoint.text = cardInfo.healthPoint.ToString();
		_labelCardAttackPoint.text = cardInfo.attackPoint.ToString();
		_labelCardMana.text = cardInfo.cost.ToString();
		bottomInfoBG.spriteName = "card_frame_bottom";
		// Magic cards have no attack or health values, so both labels are blanked and the bottom
		// frame turns gray.
		if (cardInfo.type == CardElements.en_type.magic)
		{
			_labelCardAttackPoint.text = string.Empty;
			_labelCardHealthPoint.text = string.Empty;
			bottomInfoBG.spriteName = "card_frame_bottom_gray";
		}

		//Set Skill
		string[] skills = cardInfo.skills.Split(';');
		for (int i = 0; i < skills.Length; i++)
		{
			if (Int32.Parse(skills[i]) != -1)
			{
				string iconName = string.Empty;
				// Skill row: column 2 is the display text, column 3 the skill type, and column 5
				// the semicolon-separated action ids. Only the first action id is used.
				string[] skill = Singleton<AssetManager>.GetInstance._skillDictionary[Int32.Parse(skills[i])];
				SkillElements.en_type_Skill skillType = GameUtiles.ParseEnum<SkillElements.en_type_Skill>(skill[3]);
				
				string[] actionType = skill[5].Split(';');
				List<SkillElements.en_SkillEffect> skillEffect = new List<SkillElements.en_SkillEffect>();
				string[] actionTypes_0 = Singleton<AssetManager>.GetInstance._skillActionDictionary[Int32.Parse(actionType[0])];
				int actionType_effectSeq_0 = Convert.ToInt32(actionTypes_0[3]);
				SkillElements.en_type_Action actionType_0 = GameUtiles.ParseEnum<SkillElements.en_type_Action>(actionTypes_0[1]);
				string[] effectType_0 = Singleton<AssetManager>.GetInstance._skillEffectDictionary[actionType_effectSeq_0];
				GameUtiles.ParseEnum<SkillElements.en_SkillEffect>(effectType_0[0]);
				skillEffect.Add(GameUtiles.ParseEnum<SkillElements.en_SkillEffect>(effectType_0[0]));
				// A first action of type none marks a passive keyword, and its icon comes from the
				// effect. Otherwise the icon comes from the skill type. Unmatched cases leave the
				// icon name empty.
				if (actionType_0 == SkillElements.en_type_Action.none)
				{
					for (int j = 0; j < skillEffect.Count; j++)
					{
						if (skillEffect[j] == SkillElements.en_SkillEffect.Guardian)
						{
							iconName = "icon_guardian1";
						}
						else if (skillEffect[j] == SkillElements.en_SkillEffect.doubleAttack)
						{
							iconName = "icon_doubleattack";
						}
						else if (skillEffect[j] == SkillElements.en_SkillEffect.quickAttack)
						{
							iconName = "icon_swiftattack";
						}
						else if (skillEffect[j] == SkillElements.en_SkillEffect.SmokeScreen)
						{
							iconName = "icon_conceal";
						}
					}
				}
				else
				{
					switch (skillType)
					{
						case SkillElements.en_type_Skill.activeCondition:
							iconName = "icon_condition";
							break;
						case SkillElements.en_type_Skill.activeExtinction:
							iconName = "icon_deathtrace";
							break;
						case SkillElements.en_type_Skill.activeSummon:
							iconName = "icon_roar";
							break;
					}
				}
				
				// Static skill lines always use the none effect type, so they get the plain prefab
				// with an icon.
				SetSkillText(skill[2], SkillElements.en_type_Effect.none, iconName);
			}
		}
		// An evolution of -1 means the level has no level-up condition text.
		if (cardInfo.evolution != -1)
		{
			string[] evolutionString = Singleton<AssetManager>.GetInstance._evolutionDictionary[cardInfo.evolution];
			_levelUpCondition.text = evolutionString[1];
		}
		else
		{
			_levelUpCondition.text = string.Empty;
		}
	}

	/// <summary>
	/// Builds one skill line from a prefab chosen by effect type. Only the none prefab gets the
	/// icon name, and an empty name hides the icon background.
	/// </summary>
	void SetSkillText(string spell, SkillElements.en_type_Effect effectType, string iconName)
	{
		//Make SkillObj
		GameObject skillObj = null;
		switch (effectType)
		{
			case SkillElements.en_type_Effect.none:
				skillObj = Instantiate(_skillTextPrefab) as GameObject;
				skillObj.transform.FindChild("Sprite_icon").GetComponent<UISprite>().spriteName = iconName;
				if (iconName.Equals(string.Empty))
					skillObj.transform.FindChild("Sprite_icon/Sprite_bg").GetComponent<UISprite>().enabled = false;
				break;
			case SkillElements.en_type_Effect.buff:
				skillObj = Instantiate(_skillTextPrefabBuff) as GameObject;
				break;
			case SkillElements.en_type_Effect.deBuff:
				skillObj = Instantiate(_skillTextPrefabDeBuff) as GameObject;
				break;
		}

		//Set Text
		UILabel label_spell = skillObj.transform.FindChild("Label_spell").GetComponent<UILabel>();
		// The spell text goes through EditSpell before display.
		label_spell.text = Singleton<GameUtiles>.GetInstance.EditSpell(spell);

		int T_Size = 52;
		// Labels taller than 52 make the icon anchor to TopAnchorPoint. The offsets give a 50 by
		// 50 box, from -25 to 25 across and from -50 to 0 down, hanging below the anchor.
		if (label_spell.height > T_Size)
		{
			//SkillObject
			UISprite sprite_icon = skillObj.transform.FindChild("Sprite_icon").GetComponent<UISprite>();
			UISprite TopAnchorPoint = skillObj.transform.FindChild("TopAnchorPoint").GetComponent<UISprite>();

			//앵커 탑으로 이동
			sprite_icon.SetAnchor(TopAnchorPoint.transform);
			//각변수 절대 위치 값수정;
			sprite_icon.leftAnchor.absolute = -25;
			sprite_icon.rightAnchor.absolute = 25;

			sprite_icon.bottomAnchor.absolute = -50;
			sprite_icon.topAnchor.absolute = 0;
		}
		// After reparenting, the local position and scale are reset so the table controls the
		// layout.
		skillObj.transform.parent = _skillTable.transform;
		skillObj.transform.localPosition = Vector3.zero;
		skillObj.transform.localScale = Vector3.one;
		// Each added line starts its own reset coroutine, so the table is laid out again after the
		// last line.
		StartCoroutine(ResetScrollTable());
	}
	/// <summary>
	/// Waits a frame before repositioning so the new and destroyed children are settled, then waits
	/// another frame so the scroll view resets to the laid-out size.
	/// </summary>
	IEnumerator ResetScrollTable()
	{
		yield return null;
		_skillTable.repositionNow = true;
		yield return null;
		scrollView.ResetPosition();
	}

	public IEnumerator LoadCreature(List<string[]> cardInfoList, int subSeq)
	{
		// A model is loaded only if level 0 has a creature ("-1" means none) and no model is
		// already under the Creature node. Otherwise the existing models and the drag target stay
		// as they are.
		if (!_cardInfo[0].creature.Equals("-1") && (
			transform.FindChild("01_Card_Creature/Creature/Creature") == null))
		{
			yield return StartCoroutine(Singleton<AssetManager>.GetInstance.LoadModel(_cardInfo, _3Dcreature, GameObject.Find("01_Card_Creature/Creature").transform, subSeq, Vector3.zero, Vector3.up * 135f, Vector3.one * 650f));
			GameObject creature = GameObject.Find("01_Card_Creature/Creature");
			// Moves every loaded model onto DialogLayer, named by the enum's string form.
			GameUtiles.ChangeLayersRecursively(creature.transform, GameUtiles.en_layer.DialogLayer.ToString());
			_creatrueDrag._creature = _3Dcreature[subSeq];
			_creatrueDrag._cardInfo = _cardInfo[subSeq];
			// Scene names are built as the enum's integer value followed by its name. In battle,
			// the model follows the card node's x position.
			if (Application.loadedLevelName.Equals((int)GameElements.en_scene.Battle + GameElements.en_scene.Battle.ToString()))
			{
				creature.transform.position = new Vector3(GameObject.Find("01_Card_Creature").transform.position.x, -0.3f, -6.5f);
			}
			else
			{
				creature.transform.position = new Vector3(-1.1f, -0.3f, -1.5f);
			}
		}
	}	
	
	/// <summary>
	/// Places the panel for the current scene: a world position in battle, a local position
	/// elsewhere.
	/// </summary>
	public void ShowCardInfoPanel()
	{
		//CardInfo show char zoom func.
		if (Application.loadedLevelName.Equals((int)GameElements.en_scene.Battle + GameElements.en_scene.Battle.ToString()))
		{
			transform.position = new Vector3(15f, 0f, -5f);
		}
		else
		{
			transform.localPosition = new Vector3(0, 0, -280);
		}
		if(scrollView != null)scrollView.ResetPosition();
	}

	//==================================================================
	// Button CallBacks Functions & UI Action Functions
	//==================================================================
	public void OnButtonClose()
	{
		// Closing is ignored until Setdata has finished loading both the image and the model.
		if (isLoadDoneImage == false || isLoadDoneModel == false)
			return;
		
		Singleton<AudioManager>.GetInstance.StartCoroutine (Singleton<AudioManager>.GetInstance.SetAudioClip ("Effect_CardZoomOut", 0.001f));
		// Removes the loaded models, so the next LoadCreature finds no existing model and loads
		// again.
		if (GameObject.Find("01_Card_Creature/Creature") != null)
		{
			for (int i=0; i < GameObject.Find("01_Card_Creature/Creature").transform.childCount; i++)
			{
				DestroyObject(GameObject.Find("01_Card_Creature/Creature").transform.GetChild(i).gameObject);
			}
		}
		// In the shop scene, the booster-pack popup handles closing; elsewhere the group shrinks
		// to zero and the panel is deactivated.
		if (Application.loadedLevelName.Equals((int)GameElements.en_scene.Shop + GameElements.en_scene.Shop.ToString()))
		{
			GameObject.Find("Popup_BoosterPackEffectObj").GetComponent<Control_Popup_BoosterPackEffect>().CloseBigInfo();
		}
		else
		{
			_bigInfoGroup.transform.localScale = Vector3.zero;
			this.gameObject.SetActive(false);
		}
		// Cleared last so the next Card-based Setdata call can open the panel.
		isShowCardInfo = false;
	}


	/// <summary>
	/// objectName must be one of the three tab names; its index picks the level in _cardInfo and
	/// _3Dcreature.
	/// </summary>
	public void OnClickLevelButton(string objectName)
	{
		StartCoroutine (Singleton<AudioManager>.GetInstance.SetAudioClip ("Button", 0.001f));
		string[] buttonNames = {"ButtonLevel1", "ButtonLevel2", "ButtonLevel3"};
		int buttonNameIndex = Array.IndexOf(buttonNames, objectName);
		HighlightButton(buttonNameIndex);

		Quaternion prevRot = Quaternion.identity;
		// Hides the first active model and keeps its rotation, so the newly shown level faces the
		// way the user dragged the old one.
		for (int i=0; i < _3Dcreature.Length; i ++)
		{
			if (_3Dcreature[i].activeInHierarchy)
			{
				prevRot = _3Dcreature[i].transform.localRotation;
				_3Dcreature[i].SetActive(false);
				break;
			}
		}
		_3Dcreature[buttonNameIndex].SetActive(true);
		_3Dcreature[buttonNameIndex].transform.localRotation = prevRot;
		
		// The drag controller now rotates the new model and knows its card data.
		_creatrueDrag._creature = _3Dcreature[buttonNameIndex];
		_creatrueDrag._cardInfo = _cardInfo[buttonNameIndex];

		SetUI(_cardInfo[buttonNameIndex]);
		StartCoroutine(Singleton<AssetManager>.GetInstance.SetCardTexture(_cardInfo[buttonNameIndex].image, _cardInfo[buttonNameIndex].subSeq, _textureImg));
	}

	/// <summary>
	/// Shows the tabs and resets all three to their off sprites, no tween target and depth 0 before
	/// one is highlighted.
	/// </summary>
	void SetButtonColorInit()
	{
		_levelButtons.gameObject.SetActive(true);
		_levelButtons.GetChild(0).GetComponent<UISprite>().spriteName = "evolve_tab1_off";
		_levelButtons.GetChild(1).GetComponent<UISprite>().spriteName = "evolve_tab2_off";
		_levelButtons.GetChild(2).GetComponent<UISprite>().spriteName = "evolve_tab1_off";

		_levelButtons.GetChild(0).GetComponent<UIButton>().tweenTarget = null;
		_levelButtons.GetChild(1).GetComponent<UIButton>().tweenTarget = null;
		_levelButtons.GetChild(2).GetComponent<UIButton>().tweenTarget = null;

		_levelButtons.GetChild(0).GetComponent<UISprite>().depth = 0;
		_levelButtons.GetChild(1).GetComponent<UISprite>().depth = 0;
		_levelButtons.GetChild(2).GetComponent<UISprite>().depth = 0;
	}

	void HighlightButton(int buttonSeq)
	{
		SetButtonColorInit();
		// The middle tab uses the tab2 sprite set and the others use tab1. The chosen tab is
		// raised to depth 2 so it draws above the others at depth 0.
		if (buttonSeq == 1)
		{
			_levelButtons.GetChild(buttonSeq).GetComponent<UISprite>().spriteName = "evolve_tab2_on";
		}
		else
		{
			_levelButtons.GetChild(buttonSeq).GetComponent<UISprite>().spriteName = "evolve_tab1_on";
		}
		_levelButtons.GetChild(buttonSeq).GetComponent<UISprite>().depth = 2;
	}
}
