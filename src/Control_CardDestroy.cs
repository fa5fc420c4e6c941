/*
 * Runs a card book panel with two modes read from DeckUIAniManager.bBookEditMode: disassembling
 * owned cards into four elemental resources, and manufacturing a chosen card by spending them.
 * Picked cards are queued in removeSeqList and the pending resource changes build up in _fireVal,
 * _waterVal, _earthVal and _windVal, which SetSpriteValue shows against the wallet. Button
 * handlers open confirmation dialogs whose confirm callbacks send a "decc" or "manc" command over
 * the lobby connection. The matching Receive...Result method applies the server's card, wallet and
 * character data and starts ShowEffect, which plays effects and ends in SuccessResult and
 * InitClick to reset the panel. _bClick blocks repeated presses until a callback or reset clears
 * it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Control_CardDestroy : MonoBehaviour {	
	public		UILabel			fireSpriteVal;
	public		UILabel			addFireSpriteVal;
	public		UILabel			waterSpriteVal;
	public		UILabel			addWaterSpriteVal;
	public		UILabel			earthSpriteVal;
	public		UILabel			addEarthSpriteVal;
	public		UILabel			windSpriteVal;
	public		UILabel			addWindSpriteVal;

	public		UILabel			title_label;

	public		GameObject		symbol_BothSideLight;
	public		GameObject		symbol_Center;

	public		GameObject		CardChoose;
	public		GameObject		CardObj;
	public		GameObject		CardObj_manufactureObj;
	public		GameObject		CardObj_manufacture;
	public		GameObject		button_Disassemble;
	public		GameObject		button_cardEmpty;
	public		GameObject		button_autoDisassemble;
	public		GameObject		button_Assemble;
	public		GameObject		autoDisassembleGroup;
	public		UILabel			grade_normalCnt;
	public		UILabel			grade_rareCnt;
	public		UILabel			grade_epicCnt;
	public		UILabel			grade_legendaryCnt;

	// 각 카드의 도트 이펙트들
	private		GameObject	effect_disassemble;
	private		GameObject	effect_manufacture;
	// 각 카드의 도트 이펙트들
	private		GameObject	effect_disassemble_fire;
	private		GameObject	effect_disassemble_water;
	private		GameObject	effect_disassemble_earth;
	private		GameObject	effect_disassemble_wind;

	private		GameObject	effect_manufacture_fire;
	private		GameObject	effect_manufacture_water;
	private		GameObject	effect_manufacture_earth;
	private		GameObject	effect_manufacture_wind;

	private		GameObject	effect_disassemble_loop;
	private		GameObject	effect_manufacture_loop;

	private		GameObject	effect_grade_normal;
	private		GameObject	effect_grade_rare;
	private		GameObject	effect_grade_epic;
	private		GameObject	effect_grade_legendary;


	/// <summary>
	/// Pending change to the fire resource for the current selection. It is positive when
	/// disassembling (decomposition points times copies) and negative when manufacturing (minus the
	/// manufacture cost). The other three element fields work the same way.
	/// </summary>
	private		int			_fireVal;
	private		int			_windVal;
	private		int			_waterVal;
	private		int			_earthVal;

	/// <summary>
	/// Number of copies of each grade queued for disassembly; RefreshDisassembleCards writes these
	/// four counts to the grade labels.
	/// </summary>
	private		int			_normal;
	private		int			_rare;
	private		int			_epic;
	private		int			_legendary;

	/// <summary>
	/// Set by the button handlers so a second press is ignored. It is cleared by InitClick,
	/// GotoCancelButton, CheckCardInfo and the empty-selection branches.
	/// </summary>
	private		bool		_bClick;
	/// <summary>
	/// True from SendDisassembleCard until the result is handled, either at the end of ShowEffect
	/// or in the failure branch. IsEableDisassemble exposes it to callers.
	/// </summary>
	private		bool		_disassembling;

	/// <summary>
	/// In disassemble mode this is the last picked card object itself. In manufacture mode it is a
	/// new CardInfo filled from the pick, so setting its Cnt does not change the picked object.
	/// </summary>
	public		CardInfo	cardinfo;
	/// <summary>
	/// One entry per card seq queued for disassembly, holding how many copies are queued.
	/// SendDisassembleCard expands it into a seq list, and ResetCard uses the counts to give the
	/// copies back.
	/// </summary>
	private		List<SimpleCardInfo> removeSeqList = new List<SimpleCardInfo>();

	void Awake()
	{
		_bClick			= false;
		// A null cardinfo means no card is selected; OnButtonDown_Manufacture, CheckCardInfo and
		// ShowLoopLightEffect all test for this.
		cardinfo		= null;

		autoDisassembleGroup.SetActive(false);

		CardObj_manufactureObj.SetActive(false);
		// The manufactured-card preview starts at zero scale; ShowManufactureAni later grows it to
		// full size and shrinks it back.
		CardObj_manufacture.transform.localScale = Vector3.zero;



		// Each effect is parented to this panel at a fixed local position, and the grade effects
		// to their count labels. All of them must be loaded before InitGradeEffect and
		// InitAllEffect run at the end of Awake. effect_disassemble is hidden right away because
		// InitAllEffect does not touch it.
		effect_disassemble				= Singleton<AssetManager>.GetInstance.LoadEffect("33_UI_cardbreak",			transform, new Vector3(12f, 82f, 0f),	false, false, true, GameUtiles.en_layer.UI);
		effect_disassemble.SetActive(false);
		// 속성별 분리 이펙트
		effect_disassemble_fire			= Singleton<AssetManager>.GetInstance.LoadEffect("33_UI_cardbreak_fire",	transform, new Vector3(-105, -148,0f),	false, false, true, GameUtiles.en_layer.UI);
		effect_disassemble_wind			= Singleton<AssetManager>.GetInstance.LoadEffect("33_UI_cardbreak_wind",	transform, new Vector3(43, -148,0f),	false, false, true, GameUtiles.en_layer.UI);
		effect_disassemble_water		= Singleton<AssetManager>.GetInstance.LoadEffect("33_UI_cardbreak_water",	transform, new Vector3(-105, -205,0f),	false, false, true, GameUtiles.en_layer.UI);
		effect_disassemble_earth		= Singleton<AssetManager>.GetInstance.LoadEffect("33_UI_cardbreak_earth",	transform, new Vector3(43, -205,0f),	false, false, true, GameUtiles.en_layer.UI);

		effect_manufacture				= Singleton<AssetManager>.GetInstance.LoadEffect("34_UI_cardmake",			transform, new Vector3(12f, 82f, 0f),	false, false, true, GameUtiles.en_layer.UI);
		// 속성별 제조 이펙트
		effect_manufacture_fire			= Singleton<AssetManager>.GetInstance.LoadEffect("34_UI_cardmake_fire",		transform, new Vector3(-100, -145,0f),	false, false, true, GameUtiles.en_layer.UI);
		effect_manufacture_wind			= Singleton<AssetManager>.GetInstance.LoadEffect("34_UI_cardmake_wind",		transform, new Vector3(45, -145,0f),	false, false, true, GameUtiles.en_layer.UI);
		effect_manufacture_water		= Singleton<AssetManager>.GetInstance.LoadEffect("34_UI_cardmake_water",	transform, new Vector3(-100, -220,0f),	false, false, true, GameUtiles.en_layer.UI);
		effect_manufacture_earth		= Singleton<AssetManager>.GetInstance.LoadEffect("34_UI_cardmake_earth",	transform, new Vector3(45, -200,0f),	false, false, true, GameUtiles.en_layer.UI);


		effect_disassemble_loop			= Singleton<AssetManager>.GetInstance.LoadEffect("33_UI_cardbreak_0_loop", transform, new Vector3(12.5f, 85f, 0f), false, false, true, GameUtiles.en_layer.UI);
		effect_manufacture_loop			= Singleton<AssetManager>.GetInstance.LoadEffect("34_UI_cardmake_0_loop",	transform, new Vector3(12.5f, 85f, 0f), false, false, true, GameUtiles.en_layer.UI);

		// 등급별 리스트 이펙트
		effect_grade_normal				= Singleton<AssetManager>.GetInstance.LoadEffect("33_UI_cardbreak_0_grade"	,				grade_normalCnt.transform,		Vector3.zero ,		        false, false, true, GameUtiles.en_layer.UI);
		effect_grade_rare				= Singleton<AssetManager>.GetInstance.LoadEffect("33_UI_cardbreak_0_grade"	,				grade_rareCnt.transform,		Vector3.zero ,		        false, false, true, GameUtiles.en_layer.UI);
		effect_grade_epic				= Singleton<AssetManager>.GetInstance.LoadEffect("33_UI_cardbreak_0_grade"	,				grade_epicCnt.transform,		Vector3.zero ,		        false, false, true, GameUtiles.en_layer.UI);
		effect_grade_legendary			= Singleton<AssetManager>.GetInstance.LoadEffect("33_UI_cardbreak_0_grade"	,				grade_legendaryCnt.transform,	Vector3.zero ,		        false, false, true, GameUtiles.en_layer.UI);

		InitGradeEffect();
		InitAllEffect();
	}

	/// <summary>
	/// Hides both loop lights, the per-element effects and effect_manufacture. effect_disassemble
	/// and the grade effects are handled elsewhere, by ShowEffect and InitGradeEffect.
	/// </summary>
	void InitAllEffect()
	{
		effect_disassemble_loop.SetActive(false);
		effect_manufacture_loop.SetActive(false);

		//분해 
		effect_disassemble_fire.SetActive(false);
		effect_disassemble_wind.SetActive(false);
		effect_disassemble_water.SetActive(false);
		effect_disassemble_earth.SetActive(false);

		// 제조
		effect_manufacture.SetActive(false);
		effect_manufacture_fire.SetActive(false);
		effect_manufacture_wind.SetActive(false);
		effect_manufacture_water.SetActive(false);
		effect_manufacture_earth.SetActive(false);
	}

	public void InitSetUI()
	{
		// Sets the title and buttons for the current mode. If the mode is neither MANUFACTURE nor
		// DISASSEMBLE, they keep their previous state.
		if(Singleton<DeckUIAniManager>.GetInstance.bBookEditMode == BookMode.MANUFACTURE)
		{
			title_label.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Card") + " " + Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Manufacture");
			button_Assemble.SetActive(true);
			button_autoDisassemble.SetActive(false);
			button_Disassemble.SetActive(false);
			button_cardEmpty.SetActive(true);
		}
		else if(Singleton<DeckUIAniManager>.GetInstance.bBookEditMode == BookMode.DISASSEMBLE)
		{
			title_label.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Card") + " " + Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Disassemble");
			button_Assemble.SetActive(false);
			button_autoDisassemble.SetActive(true);
			button_Disassemble.SetActive(true);
			button_cardEmpty.SetActive(true);
		}

		InitAllEffect();

		autoDisassembleGroup.SetActive(false);

		// This resets the selected card and resource preview but does not empty removeSeqList;
		// InitClick and ResetCard do that.
		InitDisassembleCardInfo();
	}

	/// <summary>
	/// Coroutine that handles a card picked from the list; only the manufacture branch yields,
	/// while the card item refreshes.
	/// </summary>
	public IEnumerator InputCardInfo(CardInfo _cardinfo, float _alpha)
	{
		int amount = 0;

		if(Singleton<DeckUIAniManager>.GetInstance.bBookEditMode == BookMode.DISASSEMBLE)
		{
			cardinfo = _cardinfo;
			amount = Singleton<GameData>.GetInstance.decomposit[(int)cardinfo._grade].decomposition; // 분해 횟수
			
			// 이미 등록된 카드를 선택했을때는 카운트만 초기화시켜주기.
			if(removeSeqList.Count==0)
			{
				InitSpriteValue();
				InitDisassembleCardGroup();

				autoDisassembleGroup.SetActive(true);
			}
			
			// Passing false queues exactly one copy and lights the grade effect for that card's
			// grade.
			CheckCardGrade(cardinfo, false);
			button_autoDisassemble.SetActive(false);

			SetSpriteValue();
		}
		else
		{
			// Manufacture mode keeps only one target: each pick resets the deltas and subtracts
			// the manufacture cost once. For example, a cost of 40 on a fire card sets _fireVal to
			// -40.
			cardinfo = new CardInfo();
			cardinfo.InitializeCardInfo( _cardinfo );

			InitSpriteValue();
			amount = Singleton<GameData>.GetInstance.decomposit[(int)cardinfo._grade].manufacture; // 제조 횟수
			SubEachSprite(cardinfo._attribute, amount);
			CardObj.GetComponent<Control_CardItem>().SetCardAlpha(_alpha);

			symbol_Center.SetActive(true);
			symbol_BothSideLight.SetActive(true);

			// 새로 설정되는 카드는 장수를 0으로 설정해줘서 보여주지 않는다.
			cardinfo.Cnt = 0;

			SetSpriteValue();
			yield return StartCoroutine(CardObj.GetComponent<Control_CardItem>().RefreshInfo(cardinfo, false));
		}
	}

	/// <summary>
	/// For each element, a zero delta shows the plain wallet amount and hides the change label.
	/// Otherwise it shows wallet plus delta, with a "+" prefix in disassemble mode and the signed
	/// number in manufacture mode, and switches colour when the total is negative. For example,
	/// wallet water 30 with delta -50 shows "-50" and a total of -20.
	/// </summary>
	void SetSpriteValue()
	{
		if(_fireVal == 0)
		{
			addFireSpriteVal.gameObject.SetActive(false);
			fireSpriteVal.color = new Color(255f,255f,255f,1f);
			fireSpriteVal.text = Singleton<GameData>.GetInstance.wallet._spiritFire.ToString();
		}
		else
		{
			addFireSpriteVal.gameObject.SetActive(true);
			if(Singleton<DeckUIAniManager>.GetInstance.bBookEditMode == BookMode.DISASSEMBLE)
			{
				addFireSpriteVal.text	= "+" + _fireVal.ToString();
			}
			if(Singleton<DeckUIAniManager>.GetInstance.bBookEditMode == BookMode.MANUFACTURE)
			{
				addFireSpriteVal.text	= _fireVal.ToString();
			}

			if(Singleton<GameData>.GetInstance.wallet._spiritFire + _fireVal < 0)
			{
				fireSpriteVal.color = new Color(255f,0f,0f,1f);
			}
			else
			{
				fireSpriteVal.color = new Color(188f,255f,0f,1f);
			}
			fireSpriteVal.text = (Singleton<GameData>.GetInstance.wallet._spiritFire + _fireVal).ToString();
		}

		if(_waterVal == 0)
		{
			addWaterSpriteVal.gameObject.SetActive(false);
			waterSpriteVal.color = new Color(255f,255f,255f,1f);
			waterSpriteVal.text = Singleton<GameData>.GetInstance.wallet._spiritWater.ToString();
		}
		else
		{
			addWaterSpriteVal.gameObject.SetActive(true);
			if(Singleton<DeckUIAniManager>.GetInstance.bBookEditMode == BookMode.DISASSEMBLE)
			{
				addWaterSpriteVal.text	= "+" + _waterVal.ToString();
			}
			if(Singleton<DeckUIAniManager>.GetInstance.bBookEditMode == BookMode.MANUFACTURE)
			{
				addWaterSpriteVal.text	= _waterVal.ToString();
			}

			if(Singleton<GameData>.GetInstance.wallet._spiritWater + _waterVal < 0)
			{
				waterSpriteVal.color = new Color(255f,0f,0f,1f);
			}
			else
			{
				waterSpriteVal.color = new Color(188f,255f,0f,1f);
			}
			waterSpriteVal.text = (Singleton<GameData>.GetInstance.wallet._spiritWater + _waterVal).ToString();
		}

		if(_earthVal == 0)
		{
			addEarthSpriteVal.gameObject.SetActive(false);
			earthSpriteVal.color = new Color(255f,255f,255f,1f);
			earthSpriteVal.text = Singleton<GameData>.GetInstance.wallet._spiritEarth.ToString();
		}
		else
		{
			addEarthSpriteVal.gameObject.SetActive(true);
			if(Singleton<DeckUIAniManager>.GetInstance.bBookEditMode == BookMode.DISASSEMBLE)
			{
				addEarthSpriteVal.text	= "+" + _earthVal.ToString();
			}
			if(Singleton<DeckUIAniManager>.GetInstance.bBookEditMode == BookMode.MANUFACTURE)
			{
				addEarthSpriteVal.text	= _earthVal.ToString();
			}

			if(Singleton<GameData>.GetInstance.wallet._spiritEarth + _earthVal < 0)
			{
				earthSpriteVal.color = new Color(255f,0f,0f,1f);
			}
			else
			{
				earthSpriteVal.color = new Color(188f,255f,0f,1f);
			}
			earthSpriteVal.text = (Singleton<GameData>.GetInstance.wallet._spiritEarth + _earthVal).ToString();
		}

		if(_windVal == 0)
		{
			addWindSpriteVal.gameObject.SetActive(false);
			windSpriteVal.color = new Color(255f,255f,255f,1f);
			windSpriteVal.text = Singleton<GameData>.GetInstance.wallet._spiritWind.ToString();
		}
		else
		{
			addWindSpriteVal.gameObject.SetActive(true);
			if(Singleton<DeckUIAniManager>.GetInstance.bBookEditMode == BookMode.DISASSEMBLE) {
				addWindSpriteVal.text	= "+" + _windVal.ToString();
			}
			if(Singleton<DeckUIAniManager>.GetInstance.bBookEditMode == BookMode.MANUFACTURE)
			{
				addWindSpriteVal.text = _windVal.ToString();
			}

			if(Singleton<GameData>.GetInstance.wallet._spiritWind + _windVal < 0)
			{
				windSpriteVal.color = new Color(255f,0f,0f,1f);
			}
			else
			{
				windSpriteVal.color = new Color(188f,255f,0f,1f);
			}
			windSpriteVal.text = (Singleton<GameData>.GetInstance.wallet._spiritWind + _windVal).ToString();
		}
	}

	/// <summary>
	/// Clears the grade counters and the queue only; the card counts taken by CheckCardGrade are
	/// restored by ResetCard, not here.
	/// </summary>
	void InitDisassembleCardGroup()
	{
		_normal		= 0;
		_rare		= 0;
		_epic		= 0;
		_legendary	= 0;

		removeSeqList.Clear();
	}

	void InitSpriteValue()
	{
		_fireVal		= 0;
		_windVal		= 0;
		_waterVal		= 0;
		_earthVal		= 0;
	}

	/// <summary>
	/// Returns the panel to having no card: deltas are zeroed and redrawn, the card item is made
	/// transparent, detached, moved back to (12, 74) and made unclickable, and the loading dialog
	/// is closed.
	/// </summary>
	public void InitDisassembleCardInfo()
	{
		InitSpriteValue();
		SetSpriteValue();
		cardinfo = null;

		CardObj.GetComponent<Control_CardItem>().SetCardAlpha(0f);
		CardObj.GetComponent<Control_CardItem>().pCardinfo = null;
		CardObj.transform.localPosition = new Vector3(12f, 74f, 0f);

		symbol_Center.SetActive(false);
		symbol_BothSideLight.SetActive(false);
		CardObj.GetComponent<BoxCollider>().enabled = false;

		if(Singleton<DeckUIAniManager>.GetInstance.bBookEditMode == BookMode.DISASSEMBLE)
		{
			button_autoDisassemble.SetActive(true);
			autoDisassembleGroup.SetActive(false);
		}
	
		Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();
	}

	// 분해 완료후 카드 위치정보 초기화
	public void InitDisassembleCardPos()
	{
		// The collider stays off during the 0.1-second tween back to (12, 74). The tweener then
		// calls InitDisassembleCardPos2 by its name string, so renaming that method breaks the
		// callback.
		CardObj.GetComponent<BoxCollider>().enabled = false;

		TweenPosition tempTP = TweenPosition.Begin(CardObj, 0.1f, new Vector3(12f, 74f, 0f));
		tempTP.eventReceiver	= gameObject;
		tempTP.method			= UITweener.Method.EaseOut;
		tempTP.callWhenFinished	= "InitDisassembleCardPos2";
	}

	void InitDisassembleCardPos2()
	{
		CardObj.GetComponent<BoxCollider>().enabled = true;
	}


	/// <summary>
	/// Queues every card in the filtered list that has three or more copies, leaving two of each.
	/// For example, a normal card with Cnt 5 queues 3 copies and drops to Cnt 2.
	/// </summary>
	public void OnButtonDown_AutoDisassemble()
	{
		Singleton<DialogManager>.GetInstance.EnabledLoadingDialog(0);
		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f,  1f));

		List<CardInfo> tempAllcardFilterList = Singleton<CardDeckSetScene>.GetInstance.GetSendAllFilterList();

		InitDisassembleCardGroup();
		for(int i=0; i<tempAllcardFilterList.Count; i++)
		{
			CheckCardGrade(tempAllcardFilterList[i], true);
		}

		// CheckCardGrade hides the grade effects on every call and never lights them in auto mode,
		// so they are lit here from the final counts.
		InitGradeEffect();
		if(_normal > 0) effect_grade_normal.SetActive(true);
		if(_rare > 0) effect_grade_rare.SetActive(true);
		if(_epic > 0) effect_grade_epic.SetActive(true);
		if(_legendary > 0) effect_grade_legendary.SetActive(true);


		// If no card had three or more copies, the queue is empty, so only a notice is shown and
		// the buttons stay as they were.
		if(removeSeqList.Count == 0)
		{
			CustomDialog dialog = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"), Singleton<LocalizationManager>.GetInstance.GetLanguageValue("ThereisNoCardInfo"), false);
			dialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);
		}
		else
		{
			RefreshDisassembleCards();

			symbol_BothSideLight.SetActive(true);
			autoDisassembleGroup.SetActive(true);
			button_autoDisassemble.SetActive(false);

			SetSpriteValue();
		}
		
		Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();
	}

	/// <summary>
	/// Queues copies of one card for disassembly. Manual mode queues one copy. Auto mode skips
	/// cards below 3 copies and queues Cnt minus 2.
	/// </summary>
	void CheckCardGrade(CardInfo _cardinfo, bool bAuto)
	{
		int tempdivideCnt = 0;

		if(bAuto)
		{
			if(_cardinfo.Cnt < 3) return;
		}

		// With a grade outside the four handled below, tempdivideCnt stays 0, so counts, queue and
		// deltas are left unchanged.
		InitGradeEffect();

		if(_cardinfo._grade == CardElements.en_grade.normal)
		{
			if(bAuto)
			{
				_normal			+= _cardinfo.Cnt-2;
				tempdivideCnt	= _cardinfo.Cnt-2;
			}
			else
			{
				_normal++;
				tempdivideCnt	= 1;

				effect_grade_normal.SetActive(true);
			}
		}
		if(_cardinfo._grade == CardElements.en_grade.rare)
		{
			if(bAuto)
			{
				_rare			+= _cardinfo.Cnt-2;
				tempdivideCnt	= _cardinfo.Cnt-2;
			}
			else
			{
				_rare++;
				tempdivideCnt = 1;
                effect_grade_rare.SetActive(true);
			}
		}
		if(_cardinfo._grade == CardElements.en_grade.epic)
		{
			if(bAuto)
			{
				_epic			+= _cardinfo.Cnt-2;
				tempdivideCnt	= _cardinfo.Cnt-2;
			}
			else
			{
				_epic++;
				tempdivideCnt = 1;
                effect_grade_epic.SetActive(true);
			}
		}
		if(_cardinfo._grade == CardElements.en_grade.legendary)
		{
			if(bAuto)
			{
				_legendary		+= _cardinfo.Cnt-2;
				tempdivideCnt	= _cardinfo.Cnt-2;
			}
			else
			{
				_legendary++;
				tempdivideCnt = 1;
				effect_grade_legendary.SetActive(true);
			}
		}

		// 분해에 들어가는 카드는 리스트에서 삭제해준다.
		_cardinfo.Cnt -= tempdivideCnt;
		StartCoroutine(Singleton<CardDeckSetScene>.GetInstance.CardRefresh());

		if(Singleton<DeckUIAniManager>.GetInstance.bBookEditMode == BookMode.DISASSEMBLE)
		{
			// Each copy is recorded separately: an existing entry for the seq gets its count
			// raised by one, otherwise a new entry with count 1 is added, so each seq appears at
			// most once. If the seq is not found in allcardList, the copy is still queued.
			for(int i=0; i<tempdivideCnt; i++)
			{
				int tempindex = Singleton<CardDeckSetScene>.GetInstance.FindCardinfoIndex(_cardinfo._seq, false);
				if(tempindex != -1)
				{
					Singleton<CardDeckSetScene>.GetInstance.allcardList[tempindex].Cnt--;
				}
				
				bool	bCheck = false;
				for(int j=0; j<removeSeqList.Count; j++)
				{
					if(removeSeqList[j].Seq == _cardinfo._seq)
					{
						bCheck = true;
						removeSeqList[j].AddCount(1);
					}
				}
				
				if(bCheck == false)
				{
					SimpleCardInfo	temp = new SimpleCardInfo(_cardinfo._seq, 1);
					removeSeqList.Add(temp);
				}
			}
		}

		// Points are that grade's decomposition value from the GameData table, multiplied by the
		// number of copies just queued.
		AddEachSprite(_cardinfo._attribute, tempdivideCnt, Singleton<GameData>.GetInstance.decomposit[(int)_cardinfo._grade].decomposition);
	
		if(Singleton<DeckUIAniManager>.GetInstance.bBookEditMode == BookMode.DISASSEMBLE)
		{
			RefreshDisassembleCards();
		}
	}

	/// <summary>
	/// Adds point × cnt to the element's delta; for example, 3 copies at 10 points add 30. An
	/// attribute outside the four is ignored.
	/// </summary>
	void AddEachSprite(CardElements.en_attribute _attr, int cnt, int point)
	{
		switch(_attr)
		{
		case CardElements.en_attribute.fire:
			{
				_fireVal+=(point*cnt);
				break;
			}
		case CardElements.en_attribute.water:
			{
				_waterVal+=(point*cnt);
				break;
			}
		case CardElements.en_attribute.earth:
			{
				_earthVal+=(point*cnt);
				break;
			}
		case CardElements.en_attribute.wind:
			{
				_windVal+=(point*cnt);
				break;
			}
		}
	}


	void RefreshDisassembleCards()
	{
		grade_normalCnt.text	= _normal.ToString();
		grade_rareCnt.text		= _rare.ToString();
		grade_epicCnt.text		= _epic.ToString();
		grade_legendaryCnt.text = _legendary.ToString();
	}
	
	void InitGradeEffect()
	{
		effect_grade_normal.SetActive(false);
		effect_grade_rare.SetActive(false);
		effect_grade_epic.SetActive(false);
		effect_grade_legendary.SetActive(false);
	}

	/// <summary>
	/// Subtracts the point value once, which makes the delta negative from zero; InputCardInfo uses
	/// it for the manufacture cost.
	/// </summary>
	void SubEachSprite(CardElements.en_attribute _attr, int point)
	{
		switch(_attr)
		{
		case CardElements.en_attribute.fire:
			{
				_fireVal-=point;
				break;
			}
		case CardElements.en_attribute.water:
			{
				_waterVal-=point;
				break;
			}
		case CardElements.en_attribute.earth:
			{
				_earthVal-=point;
				break;
			}
		case CardElements.en_attribute.wind:
			{
				_windVal-=point;
				break;
			}
		}
	}



	// 카드 선택 host에게 보냄
	public void OnButtonDown_Manufacture()
	{
		// While _bClick is true the press is ignored. The confirm branch leaves it set until
		// InitClick runs, either from Cancel or after the server result.
		if(_bClick == true) return;
		_bClick	= true;
		// The loading dialog opened here is closed by InitDisassembleCardInfo, which InitClick
		// reaches.
		Singleton<DialogManager>.GetInstance.EnabledLoadingDialog(0);

		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f,  1f));

		if(cardinfo == null)
		{
			CustomDialog	dialog = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"), Singleton<LocalizationManager>.GetInstance.GetLanguageValue("ThereisNoCardInfo"), false);
			dialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(InitClick), ButtonColorType.GRAY);
			_bClick = false;
		}
		else
		{
			CustomDialog	dialog = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"), "\"" + cardinfo._cardName + "\"" + "\n" + Singleton<LocalizationManager>.GetInstance.GetLanguageValue("RUSureManufacture"), false);
			dialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnCancel"), new EventDelegate(InitClick), ButtonColorType.RED);
			dialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(SendManufactureCard), ButtonColorType.GREEN);
		}
	}

	/// <summary>
	/// Confirm callback for manufacturing. It checks that the wallet amount of the card's element
	/// covers the absolute cost. For example, wallet fire 30 with _fireVal -40 fails and shows a
	/// notice. When the cost is covered, it sends the seq as "cs" in a "manc" command.
	/// </summary>
	void SendManufactureCard()
	{
		bool	bCheck = true;
		// 제조하고자 하는 카드를 선택해주세요!
		if(CheckCardInfo() == true)
		{
			switch(cardinfo._attribute)
			{
			case CardElements.en_attribute.fire:
				{
					// The element effect is switched off before it is switched on, so a successful
					// check restarts it from the beginning.
					effect_manufacture_fire.SetActive(false);
					if(Singleton<GameData>.GetInstance.wallet._spiritFire < Mathf.Abs(_fireVal))
					{
						bCheck = false;
					}
					else
					{
						effect_manufacture_fire.SetActive(true);
					}
					break;
				}
			case CardElements.en_attribute.water:
				{

					effect_manufacture_water.SetActive(false);
					if(Singleton<GameData>.GetInstance.wallet._spiritWater < Mathf.Abs(_waterVal))
					{
						bCheck = false;
					}
					else
					{
						effect_manufacture_water.SetActive(true);
					}
					break;
				}
			case CardElements.en_attribute.earth:
				{

					effect_manufacture_earth.SetActive(false);
					if(Singleton<GameData>.GetInstance.wallet._spiritEarth < Mathf.Abs(_earthVal))
					{
						bCheck = false;
					}
					else
					{
						effect_manufacture_earth.SetActive(true);
					}
					break;
				}
			case CardElements.en_attribute.wind:
				{

					effect_manufacture_wind.SetActive(false);
					if(Singleton<GameData>.GetInstance.wallet._spiritWind < Mathf.Abs(_windVal))
					{
						bCheck = false;
					}
					else
					{
						effect_manufacture_wind.SetActive(true);
					}
					break;
				}
			}

			// On failure _bClick stays set until the notice's confirm runs InitClick.
			if(bCheck == false)
			{
				CustomDialog	dialog = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"), Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NohaveElements"), false);
				dialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(InitClick), ButtonColorType.GRAY);
				return;
			}

			Dictionary<string, object> param_dicc = new Dictionary<string, object>();
			param_dicc.Add("cs",  cardinfo._seq);
			
			Dictionary<string, object> dicc = new Dictionary<string, object>();
			dicc.Add("cmd", "manc");
			dicc.Add("param", param_dicc);
			
			Singleton<NetworkManager>.GetInstance.compo_Lobby.Send( MiniJSON.Json.Serialize(dicc).ToString() );
		}
	}

	public void ReceiveManufactureCardResult(string json)
	{
		// Only an "rs" of 0 is handled as success; any other value shows ConnectionFail and resets
		// the panel.
		int tempResult = System.Convert.ToInt32( Singleton<JsonParser>.GetInstance.GetValueFromJson(json,"rs") );
		if(0 == tempResult)
		{
			Dictionary<string, object> main_Dic = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
			Dictionary<string, object> param_Dic = main_Dic["param"] as Dictionary<string, object>;
			// 단일 카드에 대한 기본정보가 들어온다.
			Dictionary<string, object> card_Dic = param_Dic["card"] as Dictionary<string, object>;
			// 재화에 대한 정보가 들어온다.
			Dictionary<string, object> wallet_Dic = param_Dic["wallet"] as Dictionary<string, object>;
			
			// 카드 대장은 항상 시리얼 번호로 관리되므로 현재 대장 카드리스트는 재갱신만 해주면 된다.
			string tempAllCard = string.Empty;
			
			// A missing "allCard" key stores an empty string as the card list.
			if(card_Dic.ContainsKey("allCard"))
			{
				tempAllCard = card_Dic["allCard"].ToString();
			}

			Singleton<GameData>.GetInstance.cards._allCard = tempAllCard;
			Singleton<GameData>.GetInstance.wallet.SetWallet(wallet_Dic);
			
			StartCoroutine(ShowEffect());
		}
		else
		{
			CustomDialog	dialog = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"), Singleton<LocalizationManager>.GetInstance.GetLanguageValue("ConnectionFail"), false);
			dialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);

			_disassembling = false;
			InitClick();

			Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();
		}
	}

	/// <summary>
	/// The preview is placed off-screen at x -1000 while its item refreshes with Cnt 1; ShowEffect
	/// later moves it to the origin and animates it.
	/// </summary>
	IEnumerator AfterManufactureSuc()
	{
		CardObj_manufacture.transform.localPosition = new Vector3(-1000, 0f, 0f);
		cardinfo.Cnt = 1;

		yield return StartCoroutine(CardObj_manufacture.GetComponent<Control_CardItem>().RefreshInfo(cardinfo, false));
	}



	public void OnButtonDown_Disassemble()
	{
		if(_bClick == true) return;
		_bClick	= true;

		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f,  1f));

		// An empty queue shows a notice and releases _bClick right away, so no request is made.
		if(removeSeqList.Count == 0)
		{
			CustomDialog	dialog = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"), Singleton<LocalizationManager>.GetInstance.GetLanguageValue("ThereisNoCardInfo"), false);
			dialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);
			_bClick = false;
			return;
		}

		Singleton<DialogManager>.GetInstance.EnabledLoadingDialog(0);

		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		bool	bCheck=false;
		// 분해할 카드의 속한 모든 카드 중 최소 갯수가 넘지 않으면 분해가능.
		for(int i=0; i<removeSeqList.Count; i++)
		{
			for(int j=0;j <= 3; j++)
			{
				CardInfo temp = Singleton<CardDeckSetScene>.GetInstance.FindAllCardinfo( removeSeqList[i].Seq );
				int spare = temp.Cnt + System.Array.FindAll(Singleton<GameData>.GetInstance.cards._defaultCard.Split(','), s => s == temp._seq.ToString()).Length;
				// Two or more copies still left, starter copies included, means no deck check is needed
				// for this card.
				if(spare >= 2) continue;

				// 현재 테이머의 카드 갯수 중 분해 하려는 카드 수가 많으면 삭제 불가.
				if(!CardContainDeck(j, removeSeqList[i], spare))
				{
					bCheck = true;
					break;
				}
			}
			if(bCheck == true) 
			{
				stringBuilder.Append( "\n" + "[cf0000]" + Singleton<LocalizationManager>.GetInstance.GetLanguageValue("IncludeDeck") + "[-]");
				break;
			}
		}

		// 카드를 분해 하시겠습니까?
		// 선택한 카드에 덱이 포함되어있는 경우 문구 추가.
		CustomDialog	confirmDialog = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"), "[5b451f]" + Singleton<LocalizationManager>.GetInstance.GetLanguageValue("RUSureDiassemble") + "[-]" + stringBuilder, true);
		confirmDialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnCancel"), new EventDelegate(GotoCancelButton), ButtonColorType.RED);
		confirmDialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(SendDisassembleCard), ButtonColorType.GREEN);
	}

	/// <summary>
	/// Cancel clears _bClick first because OnButtonDown_Cancel returns at once while it is set; it
	/// then sets it again and restores the queued cards.
	/// </summary>
	void GotoCancelButton()
	{
		_bClick = false;
		OnButtonDown_Cancel();
	}
	
	/// <summary>
	/// Turns the queue into one seq per copy, comma-separated with no trailing comma. For example,
	/// entries (12, 2) and (30, 1) give "12,12,30". The string is sent as "csl" in a "decc"
	/// command.
	/// </summary>
	void SendDisassembleCard()
	{
		_disassembling = true;

		string		simpleCardinfo = string.Empty;
		for(int i=0; i<removeSeqList.Count; i++)
		{
			for(int j=0; j<removeSeqList[i].Count; j++)
			{
				if(i == removeSeqList.Count-1 && j == removeSeqList[i].Count-1)
				{
					simpleCardinfo += (removeSeqList[i].Seq.ToString());
				}
				else
				{
					simpleCardinfo += (removeSeqList[i].Seq.ToString() + ",");
				}
			}
		}

		Dictionary<string, object> param_dicc = new Dictionary<string, object>();
		param_dicc.Add("csl", simpleCardinfo);
		
		Dictionary<string, object> dicc = new Dictionary<string, object>();
		dicc.Add("cmd", "decc");
		dicc.Add("param", param_dicc);
		
		Singleton<NetworkManager>.GetInstance.compo_Lobby.Send( MiniJSON.Json.Serialize(dicc).ToString() );
	}
	

	/// <summary>
	/// Called at the end of ShowEffect after a successful request; clearing cardinfo before
	/// InitClick lets ShowLoopLightEffect turn off the manufacture light.
	/// </summary>
	public void SuccessResult()
	{
		cardinfo = null;
		InitClick();
	}

	void InitClick()
	{
		_bClick = false;
		// The queue is emptied before ShowLoopLightEffect(false) because that method only hides
		// the disassemble loop when the queue is empty.
		removeSeqList.Clear();
		effect_manufacture.SetActive(false);
		InitDisassembleCardInfo();
		ShowLoopLightEffect(false);
	}
	// 선택했던 카드 리스트로 다시 복구시킴.
	public void OnButtonDown_Cancel()
	{
		if(_bClick == true) return;
		_bClick	= true;

		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f,  1f));
		StartCoroutine(ResetCard());
	}


	/// <summary>
	/// Gives each queued seq's copy count back to its allcardList entry, and to the filtered-list
	/// entry when that also exists. This reverses the decrements made by CheckCardGrade; InitClick
	/// then empties the queue and releases _bClick.
	/// </summary>
	public IEnumerator ResetCard()
	{
		Singleton<DialogManager>.GetInstance.EnabledLoadingDialog(0);

		if( removeSeqList.Count > 0)
		{
			for(int i=0; i<removeSeqList.Count; i++)
			{
				int allcardlistidx = Singleton<CardDeckSetScene>.GetInstance.FindCardinfoIndex(removeSeqList[i].Seq, false);
				int allcardfilterlistidx = Singleton<CardDeckSetScene>.GetInstance.FindfilterCardinfoIndex(removeSeqList[i].Seq);

				if(allcardlistidx != -1)
				{
					Singleton<CardDeckSetScene>.GetInstance.allcardList[allcardlistidx].Cnt+=removeSeqList[i].Count;

					if(allcardfilterlistidx != -1)
					{
						CardInfo filtercard = Singleton<CardDeckSetScene>.GetInstance.GetSendAllFilterList()[allcardfilterlistidx];
						if(filtercard != null)
						{
							filtercard.Cnt += removeSeqList[i].Count;
						}
					}

			
				}
			}

			if(Singleton<DeckUIAniManager>.GetInstance.bBookEditMode == BookMode.DISASSEMBLE)
			{
				StartCoroutine(Singleton<CardDeckSetScene>.GetInstance.CardRefresh());
			}
		}
		
		InitClick();

		yield return null;
	}
	
	// 해당 테이머에게 s_cardinfo가 하나라도 존재하는지 확인해본다.
	bool CardContainDeck(int tamer, SimpleCardInfo s_cardinfo, int spareCount)
	{
		int cnt = 0;
		for(int i=0; i<Singleton<GameData>.GetInstance.characterList[tamer].deckList.Count; i++)
		{
			cnt = 0;
			// 덱이 비어있는지 확인
			if(Singleton<GameData>.GetInstance.characterList[tamer].deckList[i].card.Trim() == string.Empty) continue;
			
			string[]	cards = Singleton<GameData>.GetInstance.characterList[tamer].deckList[i].card.Trim().Split(',');
			for(int j=0; j<cards.Length; j++)
			{
				if(int.Parse(cards[j]) == s_cardinfo.Seq)
					cnt++;
			}
			if(cnt >0 && cnt > spareCount) return false;
		}
		return true;
	}
	
	public void ReceiveDisassembleCardResult(string json)
	{
		int tempResult = System.Convert.ToInt32( Singleton<JsonParser>.GetInstance.GetValueFromJson(json,"rs") );
		if(0 == tempResult)
		{
			// 카드도 갱신 되어서 넘어와야 한다.
			Dictionary<string, object> main_Dic = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
			Dictionary<string, object> param_Dic = main_Dic["param"] as Dictionary<string, object>;
			Dictionary<string, object> card_Dic = param_Dic["card"] as Dictionary<string, object>;
			// Character data is applied by position, so the server's list order must match
			// GameData.characterList.
			List<object> character_list = param_Dic["character"] as List<object>;
			Dictionary<string, object> wallet_Dic = param_Dic["wallet"] as Dictionary<string, object>;

			string tempAllCard = string.Empty;

			if(card_Dic.ContainsKey("allCard"))
			{
				tempAllCard = card_Dic["allCard"].ToString();
			}
			Singleton<GameData>.GetInstance.cards._allCard = tempAllCard;
			Singleton<GameData>.GetInstance.wallet.SetWallet(wallet_Dic);


			for(int i=0; i<character_list.Count; i++)
			{
				Singleton<GameData>.GetInstance.characterList[i].Refresh(character_list[i] as Dictionary<string, object>);
			}

			StartCoroutine(ShowEffect());
		}
		else
		{
			CustomDialog	dialog = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"), Singleton<LocalizationManager>.GetInstance.GetLanguageValue("ConnectionFail"), false);
			// On failure, confirming the notice rebuilds the card deck view through
			// InitializeCardDeck.
			dialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(Singleton<CardDeckSetScene>.GetInstance.InitializeCardDeck), ButtonColorType.GRAY);

			_disassembling = false;
			InitClick();
			
			Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();
		}
	}

	IEnumerator ShowEffect()
	{
		// The queue and cardinfo still hold the finished request here, so this call leaves the
		// loop lights on; they go off in the later SuccessResult.
		ShowLoopLightEffect(false);

		if(Singleton<DeckUIAniManager>.GetInstance.bBookEditMode == BookMode.DISASSEMBLE)
		{
			effect_disassemble.SetActive(true);

			// Only positive deltas start an element effect, and deltas are positive only in
			// disassemble mode.
			if(_fireVal > 0)		effect_disassemble_fire.SetActive(true);
			if(_waterVal >0)		effect_disassemble_water.SetActive(true);
			if(_earthVal >0)		effect_disassemble_earth.SetActive(true);
			if(_windVal >0)			effect_disassemble_wind.SetActive(true);
		}
		Singleton<CardDeckSetScene>.GetInstance.pToggleButtons.SetToogleIndex(Singleton<CardDeckSetScene>.GetInstance.pCardDeckSetUtil.MAX_TamerToggleVal);
		StartCoroutine(Singleton<CardDeckSetScene>.GetInstance.pToggleButtons.SuffleToggle());

		if(Singleton<DeckUIAniManager>.GetInstance.bBookEditMode == BookMode.DISASSEMBLE)
		{
			// The disassemble effects are hidden 2 seconds before the main particle system's
			// duration runs out.
			yield return new WaitForSeconds((effect_disassemble.GetComponent<ParticleSystem>().duration-2f));
			
			effect_disassemble.SetActive(false);
			effect_disassemble_fire.SetActive(false);
			effect_disassemble_water.SetActive(false);
			effect_disassemble_earth.SetActive(false);
			effect_disassemble_wind.SetActive(false);
		}
		else
		{
			// Manufacture plays the effect for 2 seconds, fills the off-screen preview, waits 1
			// second more and then shows it with a sound chosen by grade.
			effect_manufacture.SetActive(true);
			
			yield return new WaitForSeconds(2f);
			
			yield return StartCoroutine(AfterManufactureSuc());
			yield return new WaitForSeconds(1f);
			
			CardObj_manufactureObj.SetActive(true);

			string 	soundString = string.Empty;
			switch(cardinfo._grade)
			{
			case CardElements.en_grade.normal:
				StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("CardOpen_Normal&Rare_01", 0.001f,  1f));
				soundString = "cardpack_normal";
				break;
			case CardElements.en_grade.rare:
				StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("CardOpen_Normal&Rare_02", 0.001f,  1f));
				soundString = "cardpack_rare";
				break;
			case CardElements.en_grade.epic:
				StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("CardOpen_Epic", 0.001f,  1f));
				soundString = "cardpack_epic";
				break;

			case CardElements.en_grade.legendary:
				StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("CardOpen_Legendary", 0.001f,  1f));
				soundString = "cardpack_legendary";
				break;
			}
			// Normal cards get only the open sound; other grades also get the card pack one-shot
			// named in the switch. The switch and this check read cardinfo, so they must run
			// before SuccessResult clears it.
			if(cardinfo._grade != CardElements.en_grade.normal)
				Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClipOneShot(soundString, false, true, 0.001f));
		}
	
		SuccessResult();

		if(Singleton<DeckUIAniManager>.GetInstance.bBookEditMode == BookMode.MANUFACTURE)
		{
			// After SuccessResult, the preview filled by AfterManufactureSuc is brought to the
			// origin and scaled in and out.
			CardObj_manufacture.transform.localPosition = Vector3.zero;
			StartCoroutine(ShowManufactureAni());
		}



		InitSpriteValue();
		_disassembling = false;
		Singleton<CardDeckSetScene>.GetInstance.InitializeCardDeck();
	}

	/// <summary>
	/// Grows the preview to full size in 0.2 seconds. The tweener then calls ShowManufactureAni2 by
	/// name, which waits 1 second, shrinks it back in 0.2 seconds and calls HidemanufactureObj.
	/// </summary>
	IEnumerator ShowManufactureAni()
	{
		yield return null;

		TweenScale tScale = TweenScale.Begin(CardObj_manufacture, 0.2f, Vector3.one);
		tScale.eventReceiver	= gameObject;
		tScale.method			= UITweener.Method.Linear;
		tScale.callWhenFinished	= "ShowManufactureAni2";
	}

	void ShowManufactureAni2()
	{
		TweenScale tScale = TweenScale.Begin(CardObj_manufacture, 0.2f, Vector3.zero);
		tScale.eventReceiver	= gameObject;
		tScale.method			= UITweener.Method.Linear;
		tScale.delay			= 1f;
		tScale.callWhenFinished	= "HidemanufactureObj";
	}

	void HidemanufactureObj()
	{
		CardObj_manufactureObj.SetActive(false);
	}
	
	/// <summary>
	/// False while a disassemble request is waiting for its result.
	/// </summary>
	public bool IsEableDisassemble()
	{
		return !_disassembling;
	}

	/// <summary>
	/// Leaves break mode after dropping the selection and queue. Unlike ResetCard, this does not
	/// give copies back to the card lists; OutToBookMain does the same.
	/// </summary>
	public void SetAllCardListToOrigin()
	{
		cardinfo = null;
		removeSeqList.Clear();
		Singleton<DeckUIAniManager>.GetInstance.OutBreakCardMode();

	}

	public void OutToBookMain()
	{
		cardinfo = null;
		removeSeqList.Clear();
		Singleton<DeckUIAniManager>.GetInstance.OutBreakCardMode();
	}



	/// <summary>
	/// When nothing is selected it shows a notice and releases _bClick; the notice's button has no
	/// callback.
	/// </summary>
	bool CheckCardInfo()
	{
		if(cardinfo == null)
		{
			CustomDialog	dialog = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"), Singleton<LocalizationManager>.GetInstance.GetLanguageValue("ThereisNoCardInfo"), false);
			dialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);
			_bClick = false;

			return false;
		}

		return true;
	}

	public void SetChooseCard(GameObject obj)
	{
		CardChoose = obj;
	}

	/// <summary>
	/// true turns on the current mode's loop light. false turns it off only once nothing is
	/// selected: an empty queue in disassemble mode, or a null cardinfo in manufacture mode, which
	/// also hides the side lights.
	/// </summary>
	public void ShowLoopLightEffect(bool bPickup)
	{
		if(bPickup == true)
		{
			if(Singleton<DeckUIAniManager>.GetInstance.bBookEditMode == BookMode.DISASSEMBLE)
			{
				effect_disassemble_loop.SetActive(true);
			}
			else if(Singleton<DeckUIAniManager>.GetInstance.bBookEditMode == BookMode.MANUFACTURE)
			{
				effect_manufacture_loop.SetActive(true);
			}
		}
		else
		{
			if(Singleton<DeckUIAniManager>.GetInstance.bBookEditMode == BookMode.DISASSEMBLE)
			{
				if(removeSeqList.Count == 0 || removeSeqList == null)
				{
					effect_disassemble_loop.SetActive(false);
				}
			}
			else if(Singleton<DeckUIAniManager>.GetInstance.bBookEditMode == BookMode.MANUFACTURE)
			{
				if(cardinfo == null)
				{
					effect_manufacture_loop.SetActive(false);
					symbol_BothSideLight.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// True when no button action is pending, that is, when _bClick is clear.
	/// </summary>
	public bool GetEnableClick()
	{
		return !_bClick;
	}
}
