/*
 * Runs one battle card: it keeps the table rows for each evolution phase, the live stats, the
 * skills and the status effects, and drives the card's faces, summoning, combat, evolution and
 * removal. InitializeInformation fills information and the current stats; InitCardUI and
 * RefreshStatsUI draw them, and SetCardImage and SetModel load the visuals, a sequence that
 * ReMakeCard repeats for new rows. A melee hit runs PhysicalAttack, PhysicalAttackMove,
 * AttackDamage, the target's UnderAttack and then PhysicalAttackStart, and the two cards pass
 * their results to each other through appliedDamage. Status effects are SkillEffect components
 * kept in skillEffectList, and the stat getters, RefreshStatsUI and the damage code all read them.
 * Extinction and OnDestroy move the object through, or drop it from, the shared lists in
 * BattleBoard and BattleData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

public class Card : MonoBehaviour
{
	public bool CanMove = true;
	
	/// <summary>
	/// _previousPosition is where PhysicalAttack sends the card back after a strike. Summon and
	/// Evolution set _nextPosition to the card's x and z at y 0.19, while the card itself is placed
	/// at y -0.5.
	/// </summary>
	public Vector3 _nextPosition,_previousPosition;
	
	public GameObject Card_Back;
	public GameObject Card_Front;
	public GameObject Card_Creature;
	public GameObject Card_Tooltip;
	public GameObject Card_Trap;
	public UISprite Card_back_img;
	public int _tempHoverZone = 1;
	
	public UITexture front_CardImage;
	public UISprite front_Card_Grade_img;
	public UISprite front_Card_Top_bar_img;
	public UISprite front_Card_typeBG;
	public UILabel front_Card_Name_txt;
	public UILabel front_Card_Cost_txt;
	public UILabel front_Card_Type_txt;
	public UILabel front_Attack_Point_label;
	public UILabel front_Health_Point_label;
	public GameObject front_tutorial;
	
	public GameObject creature_evolutionGage;
	public GameObject creature_evolutionLock;
	public UILabel creature_attack_point_UILabel;
	public UILabel creature_health_point_UILabel;
	public GameObject creature_active;
	public GameObject creature_target;
	
	public UILabel careture_damageLabel;
	public UILabel careture_hpUpLabel;
	
	public string Explain_txt;
	
	public GameObject conditionIcon;
	public GameObject deathTraceIcon;
	
	/// <summary>
	/// These are the SetText targets that RefreshStatsUI writes current attack, health and cost
	/// into.
	/// </summary>
	public LabelAnimation front_attack_point_LabelAnimation;
	public LabelAnimation creature_attack_point_LabelAnimation;
	public LabelAnimation front_health_point_LabelAnimation;
	public LabelAnimation creature_health_point_LabelAnimation;
	public LabelAnimation front_mana_point_LabelAnimation;
	
	public UITable skillTextTable;
	public GameObject skillTextPrefab;
	
	/// <summary>
	/// Hides Component.transform. Awake fills it with GetComponent&lt;Transform&gt;() and every
	/// transform use in this class reads it, so it is null until Awake has run.
	/// </summary>
	public Transform transform;
	public Transform[] particlePosition;
	
	/// <summary>
	/// Side the card belongs to, none until InitializeInformation sets it. Many branches test only
	/// myTamer and opponentTamer, so a card left at none skips zone moves, trap lists and
	/// owner-specific events.
	/// </summary>
	public BattleManager.en_tamer owner = BattleManager.en_tamer.none;
	/// <summary>
	/// Horizontal gap that PhysicalAttackMove leaves between the attacker and its target; the
	/// direction depends on the target's owner.
	/// </summary>
	float attackPositionX = 0.5f;
	
	/// <summary>
	/// Holds one entry per evolution phase, in the row order given to InitializeInformation.
	/// evolutionPhase indexes this array and creature3D, so the phase must stay below their length.
	/// </summary>
	public Struct_Card_Info[] information;
	public GameObject[] creature3D;
	
	/// <summary>
	/// Zone the card sits in. setPreviousPosition picks the card's scale from it, and
	/// ExtinctionAnimation uses it to find the list to remove the card from.
	/// </summary>
	public BattleBoard.en_zoneIndex zone_index;
	
	/// <summary>
	/// Status effects on this card, held as SkillEffect components. Most lookups use Find, so when
	/// several effects share a type only the first one found is acted on.
	/// </summary>
	public List<SkillEffect> skillEffectList;
	public List<Skill> skillList;
	
	/// <summary>
	/// Actions left this turn. ResetActivePoint refills it from the table, or sets it to 2 under
	/// doubleAttack, and RefreshStatsUI shows creature_active only on the owner's turn while it is
	/// above zero.
	/// </summary>
	public int currentActivepoint = 0;
	public int currentAttackPoint = 0;
	public int currentHealthPoint = 0;
	public int currentCost = 0;
	
	/// <summary>
	/// Last view passed to SetCardViewState. GetCardViewState ignores this field and reads the
	/// active children instead.
	/// </summary>
	public CardElements.en_cardview currentCardViewState = CardElements.en_cardview.none;	
	
	/// <summary>
	/// Read by ExtinctionAnimation: an unused card removed from hand or deck gets the litter
	/// animation, while a used one only waits.
	/// </summary>
	public bool isUsed = false;

	/// <summary>
	/// Created by MakeEvolutionCondition for monster phases that have an evolution entry;
	/// Extinction destroys it and sets it back to null.
	/// </summary>
	public EvolutionSkill _evolutionCondition;
	public int evolutionPhase = 0;
	/// <summary>
	/// Count of filled gauge bars; the gauge methods fill the first evolutionGage children.
	/// </summary>
	public int evolutionGage = 0;
	public bool isEvolutionShowing = false;	
	/// <summary>
	/// Set by SetLockActive. RefreshStatsUI raises it whenever a LockActive effect is present, and
	/// ResetActivePoint branches on it.
	/// </summary>
	public bool isLockActive = false;
	
	GameObject activeLockEffect;
	
	/// <summary>
	/// ActiveMagic reads only the first entry to decide whether a linked extinction skill fires.
	/// </summary>
	public List<GameObject> beforeSkillTargetList;
	
	/// <summary>
	/// Damage this card takes in the current exchange. UnderAttack sets the defender's value and,
	/// for physical hits, writes the defender's attack into the attacker's field as counter damage.
	/// Immunity, shields and LockActive can zero it, and PhysicalAttack reads both sides' values
	/// afterwards.
	/// </summary>
	public int appliedDamage;
	
	/// <summary>
	/// Draws the front face from the current phase row, except cost, which comes from currentCost.
	/// It also builds the skill text from skillList. SetCardType runs after the point setters so
	/// that a magic card's point labels end up blank. It forces currentActivepoint to 1, which
	/// ReMakeCard saves and restores around the call.
	/// </summary>
	public void InitCardUI()
	{
		SetCardName(information[evolutionPhase].cardName);
		SetCardAttribute(information[evolutionPhase].attribute);
		SetCardGrade(information[evolutionPhase].grade);
		SetCardCost(currentCost);
		SetCardAttackPoint(information[evolutionPhase].attackPoint);
		SetCardHealthPoint(information[evolutionPhase].healthPoint);
		SetCardType(information[evolutionPhase].type);
		SetCardComment(information[evolutionPhase].story);
		SetCardSkillText(skillList);
		currentActivepoint = 1;
		
		// On my side the gauge and lock are mirrored by negating their local x. Each call negates
		// it again, so a second call puts them back on the original side.
		if(owner == BattleManager.en_tamer.myTamer)
		{
			creature_evolutionGage.transform.localPosition = new Vector3(creature_evolutionGage.transform.localPosition.x*-1f,creature_evolutionGage.transform.localPosition.y,creature_evolutionGage.transform.localPosition.z);
			creature_evolutionLock.transform.localPosition = new Vector3(creature_evolutionLock.transform.localPosition.x*-1f,creature_evolutionLock.transform.localPosition.y,creature_evolutionLock.transform.localPosition.z);
		}
	}
	
	/// <summary>
	/// Sets the view.
	/// </summary>
	/// <param name='view'>
	/// View.
	/// </param>
	public void SetCardViewState(CardElements.en_cardview view)
	{
		// All four faces are hidden first so that at most one stays visible. A view with no case,
		// such as none, leaves the card with no face shown.
		Card_Back.gameObject.SetActive(false);
		Card_Front.gameObject.SetActive(false);
		Card_Creature.gameObject.SetActive(false);
		Card_Trap.gameObject.SetActive(false);
		
		switch(view)
		{
			case CardElements.en_cardview.card_back:
				Card_Back.SetActive(true);
			break;
			
			case CardElements.en_cardview.card_front:
				Card_Front.SetActive(true);
			break;
			
			case CardElements.en_cardview.card_creature:
				Card_Creature.SetActive(true);
				
				// Sets full scale because hand zones shrink the card (see setPreviousPosition).
				transform.localScale = Vector3.one;
				
				// Only monster-type phases show the gauge here; MakeEvolutionCondition hides it
				// again when the phase has no evolution.
				if(information[evolutionPhase].type == CardElements.en_type.monster)
				{
					creature_evolutionGage.SetActive(true);
				}
				break;
			
			case CardElements.en_cardview.card_trap:
				// No other view in this method re-enables the collider, so the card keeps it off
				// after this.
				GetComponent<BoxCollider>().enabled = false;
				Card_Trap.SetActive(true);
				break;
		}
		
		currentCardViewState = view;
	}
	
	/// <summary>
	/// Works out the view from which face is active in the hierarchy, checking back, front,
	/// creature and trap in that order. If the card object itself is inactive, every check fails
	/// and the result is none.
	/// </summary>
	public CardElements.en_cardview GetCardViewState()
	{
		if(Card_Back.activeInHierarchy)
		{
			return CardElements.en_cardview.card_back;
		}
		if(Card_Front.activeInHierarchy)
		{
			return CardElements.en_cardview.card_front;
		}
		else if(Card_Creature.activeInHierarchy)
		{
			return CardElements.en_cardview.card_creature;
		}
		else if(Card_Trap.activeInHierarchy)
		{
			return CardElements.en_cardview.card_trap;
		}
		return CardElements.en_cardview.none;
	}
	
	/// <summary>
	/// Refreshs the stats.
	/// </summary>
	public void RefreshStatsUI()
	{
		//즉결, 공증감, 체력 감소 공격 계산
		SkillEffect evolutionPoint = skillEffectList.Find(delegate(SkillEffect skill)
																			{
																				return skill.effect == SkillElements.en_SkillEffect.HPminusATKplus;
																			});
		
		// RefreshStatsUI recomputes derived stats and redraws the labels after any change. With an
		// HPminusATKplus effect, attack becomes lost health plus maximum attack: max HP 5, current
		// HP 3 and max attack 2 give 4. The sound and icon effect play only when that value
		// actually changes.
		if(evolutionPoint != null)
		{
			int totalEvolutionPoint = GetMaxHealthPoint() - currentHealthPoint;
			totalEvolutionPoint += GetMaxAttackPoint();
			
			if(currentAttackPoint != totalEvolutionPoint)
			{
				Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("10_Ifthenskillaction", 0.001f, 1));
				Singleton<AssetManager>.GetInstance.LoadEffect("10_Ifthenskillaction", conditionIcon.transform, Vector3.zero, false, true,true,GameUtiles.en_layer.Default);
				currentAttackPoint = totalEvolutionPoint;
			}
		}
		
		//Lock Active 계산
		
		SkillEffect lockActive = skillEffectList.Find( delegate(SkillEffect skill)
		                                                              {
																			return skill.effect == SkillElements.en_SkillEffect.LockActive;
		                                                              });
		// A LockActive effect raises isLockActive on every refresh; the flag is set at once
		// because SetLockActive has no yield before the assignment. Without that effect, the
		// active marker shows only on the owner's turn while action points remain.
		if(lockActive != null)
		{
			StartCoroutine(SetLockActive(true));
		}
		else
		{
			if(owner == Singleton<TurnManager>.GetInstance._turnPlayer)
			{
				if(currentActivepoint <= 0)
				{
					creature_active.SetActive(false);
				}
				else
				{
					creature_active.SetActive(true);
				}
			}
			else
			{
				creature_active.SetActive(false);
			}
		}
		
		// Labels are redrawn only for objects tagged card; tamers skip straight to the extinction
		// check.
		if(this.CompareTag(BattleManager.en_tag.card.ToString()))
		{
			if(Card_Creature.activeInHierarchy)
			{
				// The creature labels still hold the previously shown values, so parsing them
				// compares the new stats with what is on screen. int.Parse throws if a label holds
				// non-numeric text.
				int attack = int.Parse(creature_attack_point_UILabel.text);
				int healthpoint = int.Parse(creature_health_point_UILabel.text);
				
				// A rise since the last display gets one colour and a fall gets another; an
				// unchanged value keeps its current colour.
				if(currentAttackPoint > attack)
				{
					creature_attack_point_UILabel.color = new Color(00f,153f,00f);
				}
				else if(currentAttackPoint < attack)
				{
					creature_attack_point_UILabel.color = new Color(204f,00f,00f);
				}
				
				// When attack equals its buffed maximum, the colour is chosen against the phase's
				// base attack instead, which overrides the rise or fall colour above.
				if(currentAttackPoint == GetMaxAttackPoint())
				{
					if(currentAttackPoint == information[evolutionPhase].attackPoint)
					{
						creature_attack_point_UILabel.color = new Color(255f,255f,255f);
					}
					else if(currentAttackPoint > information[evolutionPhase].attackPoint)
					{
						creature_attack_point_UILabel.color = new Color(00f,153f,00f);
					}
					else
					{
						creature_attack_point_UILabel.color = new Color(255f,255f,255f);
					}
				}
				
				if(currentHealthPoint > healthpoint)
				{
					creature_health_point_UILabel.color = new Color(00f,153f,00f);
				}
				else if(currentHealthPoint < healthpoint)
				{
					creature_health_point_UILabel.color = new Color(204f,00f,00f);
				}
				
				// Health at its buffed maximum is coloured against the base value. Health below
				// the maximum takes the same colour as a fall, overriding the comparison above.
				if(currentHealthPoint == GetMaxHealthPoint())
				{
					if(currentHealthPoint == information[evolutionPhase].healthPoint)
					{
						creature_health_point_UILabel.color = new Color(255f,255f,255f);
					}
					else if(currentHealthPoint > information[evolutionPhase].healthPoint)
					{
						creature_health_point_UILabel.color = new Color(00f,153f,00f);
					}
					else
					{
						creature_health_point_UILabel.color = new Color(204f,00f,00f);
					}
				}
				else if(currentHealthPoint < GetMaxHealthPoint())
				{
					creature_health_point_UILabel.color = new Color(204f,00f,00f);
				}
			}
			else
			{
				// Off the creature face, the front labels are compared only with the phase's base
				// stats.
				if(currentAttackPoint == information[evolutionPhase].attackPoint)
				{
					front_Attack_Point_label.color = new Color(255f,255f,255f);
				}
				else if(currentAttackPoint > information[evolutionPhase].attackPoint)
				{
					front_Attack_Point_label.color = new Color(00f,153f,00f);
				}
				else if(currentAttackPoint < information[evolutionPhase].attackPoint)
				{
					front_Attack_Point_label.color = new Color(204f,00f,00f);
				}
				
				if(currentHealthPoint == information[evolutionPhase].healthPoint)
				{
					front_Health_Point_label.color = new Color(255f,255f,255f);
				}
				else if(currentHealthPoint > information[evolutionPhase].healthPoint)
				{
					front_Health_Point_label.color = new Color(00f,153f,00f);
				}
				else if(currentHealthPoint < information[evolutionPhase].healthPoint)
				{
					front_Health_Point_label.color = new Color(204f,00f,00f);
				}
			}
			
			// A card at 0 attack and 0 health blanks all three front labels, cost included.
			if(currentAttackPoint == 0 && currentHealthPoint == 0)
			{
				front_attack_point_LabelAnimation.SetText(string.Empty);
				front_health_point_LabelAnimation.SetText(string.Empty);
				front_mana_point_LabelAnimation.SetText(string.Empty);
			}
			else
			{
				front_attack_point_LabelAnimation.SetText(currentAttackPoint.ToString());
				front_health_point_LabelAnimation.SetText(currentHealthPoint.ToString());
				
				front_mana_point_LabelAnimation.SetText(currentCost.ToString());
			}
			
			// While the creature face is hidden, the creature labels are written directly, so the
			// first refresh after summoning parses current values.
			if(!Card_Creature.activeInHierarchy)
			{
				creature_attack_point_UILabel.text = currentAttackPoint.ToString();
				creature_health_point_UILabel.text = currentHealthPoint.ToString();
			}
			
			creature_attack_point_LabelAnimation.SetText(currentAttackPoint.ToString());
			
			creature_health_point_LabelAnimation.SetText(currentHealthPoint.ToString());
		}
		
		// Runs for every object, whatever its tag, after the redraw.
		Singleton<BattleUtils>.GetInstance.CheckExtinction(gameObject);
	}
	
	/// <summary>
	/// 카드가 뒤집어졌을 때 View State를 Front로 만듬.
	/// </summary>
	public void OnStartFlip()
	{
		SetCardViewState(CardElements.en_cardview.card_front);
		// Sets the UIPanel depth to 1 only when the card has a UIPanel.
		if(GetComponent<UIPanel>() != null)
			GetComponent<UIPanel>().depth = 1;
	}
	
	public void OnStartFlipBack()
	{
		SetCardViewState(CardElements.en_cardview.card_back);
	}
	
	/// <summary>
	/// 카드 선택 완료. 카드를 제거함.
	/// </summary>
	public void OnCompleteSelection()
	{
		StartCoroutine(CardDeActivate());
	}
	
	/// <summary>
	/// Cards the de activate.
	/// </summary>
	/// <returns>
	/// The de activate.
	/// </returns>
	private IEnumerator CardDeActivate()
	{
		// Hides the card one second after selection; Unity stops the coroutine if this object is
		// deactivated before then.
		yield return new WaitForSeconds(1.0f);
		
		Card_Front.SetActive(false);
		
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// 프리뷰 장소 만듬.
	/// </summary>
	public void setPreviousPosition()
	{
		// Stores the position that PhysicalAttack returns the card to after an attack.
		// Opponent-hand cards get the hand card size, battle-zone cards get full scale, and other
		// zones keep their scale.
		_previousPosition = transform.position;
		//Soul 카드덱에서 꺼낸 카드 조정.
		if(zone_index == BattleBoard.en_zoneIndex.ZoneOpHand)
		{
			transform.localScale = Vector3.one*Singleton<BattleManager>.GetInstance.uiCardSort.OPHANDZONE_CARD_CARD_SIZE;
		}
		else if(zone_index == BattleBoard.en_zoneIndex.ZoneMyBattle || zone_index == BattleBoard.en_zoneIndex.ZoneOpBattle)
		{
			transform.localScale = Vector3.one;
		}
	}
	
	public void SetCardName(string card_name)
	{
        front_Card_Name_txt.text = card_name;
	}
	
	public void SetCardType(CardElements.en_type card_type)
	{
        front_Card_Type_txt.text = CardElements.GetCardTypeText(card_type);
		
		// Only magic cards get the grey bottom frame and blank point labels; other types leave the
		// frame as it was.
		if(card_type == CardElements.en_type.magic)
		{
			front_Card_typeBG.spriteName = "card_frame_bottom_gray";
			
			front_Attack_Point_label.text = string.Empty;
			front_Health_Point_label.text = string.Empty;
		}
	}
	
	public void SetCardAttribute(CardElements.en_attribute card_attribute)
	{
		front_Card_Top_bar_img.spriteName = CardElements.GetCardAttributeText(card_attribute);
	}
	
	public void SetCardGrade(CardElements.en_grade card_grade)
	{
		front_Card_Grade_img.spriteName = CardElements.GetCardGradeText(card_grade);
	}
	
	/// <summary>
	/// Sets the cost of the card.
	/// </summary>
	/// <param name='cost'>
	/// Cost.
	/// </param>
	public void SetCardCost(int cost)
	{
		front_Card_Cost_txt.text = cost.ToString();
	}
	
	/// <summary>
	/// Sets the attackPoint of the card.
	/// </summary>
	/// <param name='point'>
	/// Attack point.
	/// </param>
	public void SetCardAttackPoint(int point)
	{
		front_Attack_Point_label.text = point.ToString();
	}
	
	/// <summary>
	/// Sets the healthPoint of the card.
	/// </summary>
	/// <param name='point'>
	/// Health point.
	/// </param>
	public void SetCardHealthPoint(int point)
	{
		front_Health_Point_label.text = point.ToString();
	}
	
	public void SetCardComment(string cmt)
	{
		Explain_txt = cmt;
	}
	
	public void SetCardSkillText(List<Skill> skill)
	{
		// Builds one text row for each skill except linkSkill entries and grows the tooltip
		// background by their total. Each row adds its label height plus 10, so rows of 40 and 60
		// add 120. ReMakeCard subtracts the same amount per row before rebuilding, so the two must
		// stay in step.
		int allSkilltextHeight = 0;
		
		for(int i=0; i<skill.Count; i++)
		{
			if(skill[i]._skill.type != SkillElements.en_type_Skill.linkSkill)
			{
				GameObject skillTextObj = Instantiate(skillTextPrefab) as GameObject;
				
				UILabel spell = skillTextObj.transform.FindChild("Spell").GetComponent<UILabel>();
				UISprite spell_icon = skillTextObj.transform.FindChild("icon").GetComponent<UISprite>();
				
				spell.text = Singleton<GameUtiles>.GetInstance.EditSpell(skill[i]._skill.comment);
				allSkilltextHeight += spell.height + 10;
				
				// A label taller than 52 pins the icon to the row's TopAnchorPoint child with
				// fixed offsets.
				if(spell.height > 52)
				{
					UISprite anchoredIcon = skillTextObj.transform.FindChild("icon").GetComponent<UISprite>();
					UISprite topAnchorPoint = skillTextObj.transform.FindChild("TopAnchorPoint").GetComponent<UISprite>();
					
					anchoredIcon.SetAnchor(topAnchorPoint.transform);
					anchoredIcon.leftAnchor.absolute = -25;
					anchoredIcon.rightAnchor.absolute = 25;
					anchoredIcon.bottomAnchor.absolute = -50;
					anchoredIcon.topAnchor.absolute = 0;
				}
				
				string spriteName = string.Empty;
				// Only the first action picks the icon: cast-effect actions use the effect type,
				// other actions use the skill type, and values with no case leave the name empty.
				// Every skill therefore needs at least one action.
				SkillElements.en_SkillEffect effect = GameUtiles.ParseEnum<SkillElements.en_SkillEffect>(skill[i]._skill.action[0].effect.seq.ToString());
				
				if(skill[i]._skill.action[0].type == SkillElements.en_type_Action.castEffect)
				{
					switch(effect)
					{
					case SkillElements.en_SkillEffect.Guardian:
						spriteName = "icon_guardian1";
						break;
					case SkillElements.en_SkillEffect.doubleAttack:
						spriteName = "icon_doubleattack";
						break;
					case SkillElements.en_SkillEffect.quickAttack:
						spriteName = "icon_swiftattack";
						break;
					case SkillElements.en_SkillEffect.SmokeScreen:
						spriteName = "icon_conceal";
						break;
					case SkillElements.en_SkillEffect.shield:
						spriteName = string.Empty;
						break;
					}
				}
				else
				{
					switch(skill[i]._skill.type)
					{
					case SkillElements.en_type_Skill.activeCondition:
						spriteName = "icon_condition";
						break;
					case SkillElements.en_type_Skill.activeExtinction:
						spriteName = "icon_deathtrace";
						break;
					case SkillElements.en_type_Skill.activeSummon:
						spriteName = "icon_roar";
						break;
					}
				}
				
				spell_icon.spriteName = spriteName;
				
				// An empty icon name also disables the sprite on the icon's first child.
				if(spriteName.Equals(string.Empty))
				{
					spell_icon.transform.GetChild(0).GetComponent<UISprite>().enabled = false;
				}
				
				// Rows go under the table, and the repositionNow flag set after the loop makes the
				// UITable lay them out.
				skillTextObj.transform.parent = skillTextTable.transform;
				skillTextObj.transform.localScale = Vector3.one*1.5f;
			}
		}
		
		Card_Tooltip.transform.FindChild("BG").GetComponent<UISprite>().height += allSkilltextHeight;
		skillTextTable.repositionNow = true;
	}
	
	/// <summary>
	/// Sets the card image.
	/// </summary>
	/// <returns>
	/// The card image.
	/// </returns>
	public IEnumerator SetCardImage()
	{
		// Loads the texture only when none is set, so later calls keep the image that is already
		// there.
		if(front_CardImage.mainTexture == null)
		{
            yield return StartCoroutine(Singleton<AssetManager>.GetInstance.SetCardTexture(
							information[evolutionPhase].image, 
							information[evolutionPhase].subSeq, 
							front_CardImage));
        }
	}
	
	/// <summary>
	/// Sets the model.
	/// </summary>
	/// <returns>
	/// The model.
	/// </returns>
	public IEnumerator SetModel()
	{
		// A first-phase creature string of "-1" makes the method load no model at all.
		if(information[0].creature.Equals("-1"))
		{
			yield break;
		}
		
		// Skips loading when a child named Creature already exists, so repeated calls do not load
		// a second model.
		if(Card_Creature.transform.FindChild("Creature") == null)
		{
				Transform parent = Card_Creature.transform;
				Vector3	direction = Vector3.up*90;
				
				// Opponent models face the other way, and their PointGroup is turned 180 degrees.
				if(owner == BattleManager.en_tamer.opponentTamer)
				{
					direction = Vector3.down*90;
					
					Card_Creature.transform.FindChild("PointGroup").localEulerAngles = Vector3.down*180;
				}
				
				// The loader gets the full information and creature3D arrays together with the
				// current phase.
				yield return StartCoroutine(Singleton<AssetManager>.GetInstance.LoadModel(information, creature3D, parent, evolutionPhase, 
																							Vector3.down*63, direction, Vector3.one*360));
		}
	}
	
	public void IncreasEvolutionGage()
	{
		// Adds one to the gauge and then redraws it. Every bar is reset to bar_evolution and the
		// first evolutionGage bars get bar_evolution_bg, so a gauge of 2 out of 4 marks children 0
		// and 1. A gauge above the child count makes GetChild throw.
		evolutionGage ++;
		
		for(int i=0; i<creature_evolutionGage.transform.childCount; i++)
		{
			creature_evolutionGage.transform.GetChild(i).GetComponent<UISprite>().spriteName = "bar_evolution";
		}
		
		for(int i=0; i<evolutionGage; i++)
		{
			creature_evolutionGage.transform.GetChild(i).GetComponent<UISprite>().spriteName = "bar_evolution_bg";
		}
	}
	
	public void SetEvolutionGage(int gage_value)
	{
		// Same redraw as IncreasEvolutionGage, but with an explicit value instead of an increment.
		evolutionGage = gage_value;
		
		for(int i=0; i<creature_evolutionGage.transform.childCount; i++)
		{
			creature_evolutionGage.transform.GetChild(i).GetComponent<UISprite>().spriteName = "bar_evolution";
		}
		
		for(int i=0; i<evolutionGage; i++)
		{
			creature_evolutionGage.transform.GetChild(i).GetComponent<UISprite>().spriteName = "bar_evolution_bg";
		}
	}
	
	public void SetMaxGage(int max)
	{
		// Shows the gauge and activates only the first max bars, resetting their sprite. A max
		// above the child count throws.
		creature_evolutionGage.SetActive(true);
		
		for(int i=0; i<creature_evolutionGage.transform.childCount; i++)
		{
			creature_evolutionGage.transform.GetChild(i).GetComponent<UISprite>().spriteName = "bar_evolution";
			
			creature_evolutionGage.transform.GetChild(i).gameObject.SetActive(false);
		}
		
		for(int i=0; i<max; i++)
		{
			creature_evolutionGage.transform.GetChild(i).gameObject.SetActive(true);
		}
	}
	
	public void SetVisibleEvolutionGage(bool visible)
	{
		creature_evolutionGage.SetActive(visible);
	}
	
	public void SetVisibleEvolutionLock(bool visible)
	{
		// Lock and gauge are shown as opposites, so a visible lock hides the gauge.
		SetVisibleEvolutionGage(!visible);
		
		creature_evolutionLock.SetActive(visible);
	}
	
	public void SetVisibleConditionIcon(BattleManager.en_iconType iconType, bool visible)
	{
		// Icon types without a case change nothing.
		switch(iconType)
		{
		case BattleManager.en_iconType.conditon:
			conditionIcon.SetActive(visible);
			break;
		case BattleManager.en_iconType.deathTrace:
			deathTraceIcon.SetActive(visible);
			break;
		}
	}
	
	public void HideConditoinIcon()
	{
		conditionIcon.SetActive(false);
		deathTraceIcon.SetActive(false);
	}
	
	IEnumerator MountTrap()
	{
		// move to trap zone
		if(owner == BattleManager.en_tamer.myTamer)
		{
			Singleton<BattleBoard>.GetInstance.MoveCard(gameObject, BattleBoard.en_zoneIndex.ZoneMyTrap, -1);
			
			BattleBoard._myTrapCardList.Add(this);
		}
		else if(owner == BattleManager.en_tamer.opponentTamer)
		{
			Singleton<BattleBoard>.GetInstance.MoveCard(gameObject, BattleBoard.en_zoneIndex.ZoneOpTrap, -1);
			BattleBoard._opponentTrapCardList.Add(this);
		}
		
		transform.localScale = Vector3.one*2.5f;
		
		yield return new WaitForSeconds(0.5f);
		
		iTween.ScaleTo(gameObject, iTween.Hash("x", 0.5f, "y", 0.5f, "islocal", true));
		
		yield return new WaitForSeconds(1.0f);
		
		SetCardViewState(CardElements.en_cardview.card_trap);
		
		// SFX
			Singleton<AudioManager>.GetInstance.StartCoroutine(
				Singleton<AudioManager>.GetInstance.SetAudioClip("Effect_Battle_TrapCardSet", 0.001f, 1));
		
		Singleton<LabelMessage>.GetInstance.AddLabelMessage(DialogMessages.message_trapActive);
		
		transform.parent.GetComponent<UIGrid>().repositionNow = true;
		
		yield return null;
	}
	
	public void OnCliCkTrapIcon()
	{
		// Uses one shared CardInfo panel. Only a card on my side creates it, under the 2D UI root;
		// once it exists, a card from either side refreshes it with its own data and phase. An
		// opponent card clicked when no panel exists does nothing.
		if(BattleBoard.CardInfo == null && owner == BattleManager.en_tamer.myTamer)
		{
			BattleBoard.CardInfo = Instantiate(Resources.Load("Prefabs/Battle/CardInfo")) as GameObject;
			BattleBoard.CardInfo.transform.parent = GameObject.Find("UI Root (2D)").transform;
			BattleBoard.CardInfo.transform.localScale = Vector3.one;
			StartCoroutine(BattleBoard.CardInfo.GetComponent<Control_BigCardInfo>().Setdata(GetComponent<Card>(), GetComponent<Card>().evolutionPhase));
		}
		else if(BattleBoard.CardInfo != null)
		{
			StartCoroutine(BattleBoard.CardInfo.GetComponent<Control_BigCardInfo>().Setdata(GetComponent<Card>(), GetComponent<Card>().evolutionPhase));
		}
	}
	
	public void Awake()
	{
		// Resets state before any setup. InitializeInformation later replaces skillList and
		// skillEffectList, so the lists made here matter only for a card that is never
		// initialised.
		transform = GetComponent<Transform>();
		
		skillList = new List<Skill>();
		skillEffectList = new List<SkillEffect>();
		
		currentActivepoint = 0;
		currentAttackPoint = 0;
		currentHealthPoint = 0;
		isLockActive = false;
		evolutionPhase = 0;
		currentCost = 0;
		
		owner = BattleManager.en_tamer.none;
		isEvolutionShowing = false;
		
		CanMove = true;
		
		beforeSkillTargetList = new List<GameObject>();
	}
	
	/// <summary>
	/// 카드 정보를 넣어줌. 정보는 테이블에서 가져옴.
	/// </summary>
	/// <param name='cardInfoList'>
	/// Card info list.
	/// </param>
	/// <param name='owner'>
	/// Owner.
	/// </param>
	/// <param name='skill_list'>
	/// Skill list.
	/// </param>
	public void InitializeInformation(List<string[]> cardInfoList, BattleManager.en_tamer owner, List<Skill> skill_list)
	{
		// Each row of cardInfoList is one evolution phase with 23 columns read by index.
		// Convert.ToInt32 throws on non-numeric cells, and a short row throws on indexing.
		this.owner = owner;
		
		information = new Struct_Card_Info[cardInfoList.Count];
		creature3D = new GameObject[cardInfoList.Count];
		
		for(int i=0; i<cardInfoList.Count; i++)
		{
			information[i] = new Struct_Card_Info(Convert.ToInt32(cardInfoList[i][0]),	//seq
					Convert.ToInt32(cardInfoList[i][1]),										//subSeq
					Convert.ToInt32(cardInfoList[i][2]),										//attackPoint;
					Convert.ToInt32(cardInfoList[i][3]),										//healthPoint
					cardInfoList[i][4],														//cardName
					GameUtiles.ParseEnum<CardElements.en_type>					(cardInfoList[i][5]),		//type
					GameUtiles.ParseEnum<CardElements.en_attribute>						(cardInfoList[i][6]),		//attribute
					GameUtiles.ParseEnum<CardElements.en_grade>							(cardInfoList[i][7]),		//grade
					Convert.ToBoolean(Convert.ToInt32(cardInfoList[i][8])),									//isSoulCase
					Convert.ToBoolean(Convert.ToInt32(cardInfoList[i][9])),									//isSummon
					Convert.ToInt32(cardInfoList[i][10]),										//cost
					Convert.ToInt32(cardInfoList[i][11]),										//maxAttackPoint
					Convert.ToInt32(cardInfoList[i][12]),										//maxHealthPoint
					Convert.ToInt32(cardInfoList[i][13]),										//defaultCost
					Convert.ToInt32(cardInfoList[i][14]),										//activePoint
					Convert.ToInt32(cardInfoList[i][15]),										//timeLine
					cardInfoList[i][16],														//skills
					Convert.ToInt32(cardInfoList[i][17])==1 ? true : false,														//isAI
					cardInfoList[i][18],														//creature
					cardInfoList[i][19],														//attackTime
					cardInfoList[i][20],														//story
            		cardInfoList[i][21],                                                        //evolution
					cardInfoList[i][22]);														//creatureOffset
		}
		
		// Starts at phase 0 with an empty gauge and copies current stats from the base row. The
		// effect list is replaced without touching existing SkillEffect components, which
		// ReMakeCard destroys beforehand.
		evolutionPhase = 0;
		evolutionGage = 0;
		
		currentAttackPoint = information[evolutionPhase].attackPoint;
		currentHealthPoint = information[evolutionPhase].healthPoint;
		currentCost = information[evolutionPhase].cost;
		skillList = skill_list;
		skillEffectList = new List<SkillEffect>();
	}
	
	/// <summary>
	/// Res the make card.
	/// </summary>
	/// <returns>
	/// The make card.
	/// </returns>
	/// <param name='cardInfo'>
	/// Card info.
	/// </param>
	public IEnumerator ReMakeCard(List<string[]> cardInfo)
	{
		//카드 모델링 파기.
		for(int i=0; i<creature3D.Length; i++)
		{
			// Tears down models, skills, effects and the evolution condition before loading the
			// new rows; Destroy takes effect at the end of the frame.
			Destroy(creature3D[i]);
		}
		
		int j;
		
		// 스킬 id에 맞는 스킬 리스트 파기
		for(int i=0; i<skillList.Count; i++)
		{
			Skill mSkill = skillList[i];
			// The i-- after reading the index keeps the loop on the same slot, so it moves on only
			// as DestroySkill takes entries out of skillList; j only receives the index.
			yield return StartCoroutine(skillList[j=i--].DestroySkill());
			Destroy(mSkill);
		}
		
		// 에볼루션 조 변경할때 스킬이 계속 살아있어서 추가
		for(int i=0; i<skillEffectList.Count; i++)
		{
			SkillEffect skillEffect = skillEffectList[i];
			// Same slot-revisiting teardown for effects, which relies on DestroySkillEffect
			// removing the entry from skillEffectList.
			yield return StartCoroutine(skillEffectList[j=i--].DestroySkillEffect(true));
			Destroy(skillEffect);
		}
		
		if(_evolutionCondition != null)
		{
			yield return StartCoroutine(_evolutionCondition.DestroyCondition());
		}
		
		SetVisibleEvolutionGage(false);
		
		evolutionPhase = 0;
		
		// The new skill list is built from column 16, the skills column, of the first row.
		InitializeInformation(cardInfo, owner, Singleton<BattleUtils>.GetInstance.MakeSkillList(gameObject, cardInfo[0][16]));
		
		
		//UI 설정
		UISprite skillTextBG = Card_Tooltip.transform.FindChild("BG").GetComponent<UISprite>();
		// Removes the old skill rows from last to first, shrinking the background by each row's
		// label height plus 10 to undo the growth from SetCardSkillText.
		for(int i=skillTextTable.transform.childCount-1; i>=0; i--)
		{
			Transform oldSkillText = skillTextTable.transform.GetChild(i);
			skillTextBG.height -= oldSkillText.FindChild("Spell").GetComponent<UILabel>().height + 10;
			oldSkillText.gameObject.SetActive(false);
			Destroy(oldSkillText.gameObject);
		}
		// InitCardUI forces currentActivepoint to 1, so the value is saved and put back to keep
		// the card's remaining actions.
		int activePoint = currentActivepoint;
		InitCardUI();
		RefreshStatsUI();
		currentActivepoint = activePoint;
		
		//이미지 설정
		yield return StartCoroutine(SetCardImage());
		
		//모델 설정
		yield return StartCoroutine(SetModel());
	}
	
	public IEnumerator ResetActivePoint()
	{
		// Refills action points for a new turn. A locked card with points left drops to 0, and its
		// flag clears only if the LockActive effect is present, though the RefreshStatsUI call
		// below raises it again while that effect stays. A locked card with no points has the
		// effect destroyed and gets its points back. So a lock on a card with points costs it this
		// reset, and the next reset frees it.
		if(isLockActive == true)
		{
			if(currentActivepoint > 0)
			{
				SkillEffect lockActive = skillEffectList.Find( delegate(SkillEffect skill)
		                                                              {
																			return skill.effect == SkillElements.en_SkillEffect.LockActive;
		                                                              });
				if(lockActive != null)
				{
					isLockActive = false;
				}
				
				currentActivepoint = 0;
			}
			else
			{
				SkillEffect LockActiveEffect = skillEffectList.Find( delegate(SkillEffect skill)
		                                                              {
																			return skill.effect == SkillElements.en_SkillEffect.LockActive;
		                                                              });
				
				if(LockActiveEffect != null)
				{
					yield return StartCoroutine(LockActiveEffect.DestroySkillEffect(true));
					Destroy(LockActiveEffect);
				}
				
				// Points come from the table row, and doubleAttack overrides them with exactly 2.
				currentActivepoint = information[evolutionPhase].activePoint;
				
				SkillEffect doubleAttack = skillEffectList.Find( delegate(SkillEffect skill)
		                                                              {
																			return skill.effect == SkillElements.en_SkillEffect.doubleAttack;
		                                                              });
				
				if(doubleAttack != null)
				{
					currentActivepoint = 2;
				}
			}
		}
		else
		{
			// Unlocked cards clear the flag before their points are refilled.
			yield return StartCoroutine(SetLockActive(false));
			currentActivepoint = information[evolutionPhase].activePoint;
			
			SkillEffect doubleAttack = skillEffectList.Find( delegate(SkillEffect skill)
															  {
																return skill.effect == SkillElements.en_SkillEffect.doubleAttack;
															  });
			
			if(doubleAttack != null)
			{
				currentActivepoint = 2;
			}
		}
		
		RefreshStatsUI();
	}
	
	public IEnumerator SetLockActive(bool status)
	{
		// StartCoroutine runs up to the first yield before returning, so the flag is set by the
		// time the caller continues.
		isLockActive = status;
		
		
		yield return null;
	}
	
	public IEnumerator AddSkillEffect(GameObject proprietor, Struct_SkillActionInfo action)
	{
		// Existing effects are matched by effectInfo equality with action.effect. With no match, a
		// new effect is made with particles. Impossible replaces the old effect without particles,
		// and sameCaster_Impossible adds a separate effect only for a different caster. none, and
		// any duplication value without a case, fall through to DuplicationSkillEffect.
		SkillEffect effect = skillEffectList.Find(s => s.effectInfo.Equals(action.effect));
		
		if(effect == null)
		{
			yield return StartCoroutine(MakeSkillEffect(proprietor, action, true));
		}
		else
		{
			switch(action.effect.duplication)
			{
				case SkillElements.en_duplication.Impossible:
					yield return StartCoroutine(effect.DestroySkillEffect(false));
					Destroy(effect);
					yield return StartCoroutine(MakeSkillEffect(proprietor, action, false));
					yield break;
				case SkillElements.en_duplication.sameCaster_Impossible:
					if(effect.proprietor.Equals(proprietor) == false)
					{
						yield return StartCoroutine(MakeSkillEffect(proprietor, action, true));
					}
					yield break;
				case SkillElements.en_duplication.none:
					break;
			}
			
			yield return StartCoroutine(DuplicationSkillEffect(effect, proprietor, action));
		}
	}
	
	private IEnumerator DuplicationSkillEffect(SkillEffect effect, GameObject proprietor, Struct_SkillActionInfo action)
	{
		// An aura on oneself refreshes the stored values in place and applies only the change; an
		// aura on other cards adds one effect per caster.
		if(action.type == SkillElements.en_type_Action.aura)
		{
			if(action.target.target == SkillElements.en_target.oneself)
			{
				// Multi-value auras compare only the first value to choose the direction, then
				// register or remove the per-index difference: old {2,1} and new {3,2} register
				// {1,1}, and {3,2} is stored afterwards.
				if(effect.value.Length > 1)
				{
					int[] beforeValue = new int[effect.value.Length];
					
					for(int i=0; i<effect.value.Length; i++)
					{
						beforeValue[i] = effect.value[i];
					}
					
					int[] arrValue = new int[action.valueInfo.Length];
					
					for(int i=0; i<action.valueInfo.Length; i++)
					{
						arrValue[i] = Singleton<SkillUtils>.GetInstance.MakeValue(proprietor
					                                                      , action.valueInfo[i]
					                                                      , gameObject);
					}
					
					if(beforeValue[0] != arrValue[0])
					{
						if(beforeValue[0] < arrValue[0])
						{
							for(int i=0; i<effect.value.Length; i++)
							{
								effect.value[i] = arrValue[i] - beforeValue[i];
							}
							
							yield return StartCoroutine(effect.RegSkillEffect(false));
						}
						else if(arrValue[0] < beforeValue[0])
						{
							for(int i=0; i<effect.value.Length; i++)
							{
								effect.value[i] = beforeValue[i] - arrValue[i];
							}
							
							yield return StartCoroutine(effect.RemoveThisSkillEffect(false));
						}

						for(int i=0; i<arrValue.Length; i++)
						{
							effect.value[i] = arrValue[i];
						}
					}
				}
				else
				{
					// A single-value increase registers the difference, so old 2 and new 5
					// register 3. A decrease passes the new amount itself to
					// RemoveThisSkillEffect. In both cases the new value is stored afterwards.
					int beforeValue = effect.value[0];
					int arrValue = Singleton<SkillUtils>.GetInstance.MakeValue(proprietor
					                                                      , action.valueInfo[0]
					                                                      , gameObject);
					
					if(beforeValue != arrValue)
					{
						if(beforeValue < arrValue)
						{
							effect.value[0] = arrValue - beforeValue;
							
							yield return StartCoroutine(effect.RegSkillEffect(false));
						}
						else if(arrValue < beforeValue)
						{
							effect.value[0] = arrValue;
							
							yield return StartCoroutine(effect.RemoveThisSkillEffect(false));
						}

						effect.value[0] = arrValue;
					}
				}
			}
			else
			{
				// Non-self aura: a new effect is made only if none from this caster exists yet.
				SkillEffect sameEffect = skillEffectList.Find(s => s.proprietor.Equals(proprietor));
				
				if(sameEffect == null)
				{
					yield return StartCoroutine(MakeSkillEffect(proprietor, action, true));	// For Active요소 추가
				}
			}
		}
		else
		{
			// A non-aura repeat from the same card registers only the new values, with particles,
			// and then adds the old ones back, so old {2} plus new {1} registers 1 and stores 3.
			// Other cards, or casters not tagged card, stack a separate effect.
			if(proprietor.CompareTag(BattleManager.en_tag.card.ToString()))
			{
				if(effect.proprietor.Equals(proprietor))
				{
					int[] beforeValue = new int[effect.value.Length];
					
					for(int i=0; i<beforeValue.Length; i++)
					{
						beforeValue[i] = effect.value[i];
					}
					
					int[] value = new int[action.valueInfo.Length];
					
					for(int i=0; i<action.valueInfo.Length; i++)
					{
						value[i] = Singleton<SkillUtils>.GetInstance.MakeValue(proprietor
					                                                      , action.valueInfo[i]
					                                                      , gameObject);
					}
					
					for(int i=0; i<effect.value.Length; i++)
					{
						effect.value[i] = value[i];
					}
					
					yield return StartCoroutine(effect.RegSkillEffect(true));
					
					for(int i=0; i<beforeValue.Length; i++)
					{
						effect.value[i] += beforeValue[i];
					}
				}
				else
				{
					yield return StartCoroutine(MakeSkillEffect(proprietor, action, true));
				}
			}
			else
			{
				yield return StartCoroutine(MakeSkillEffect(proprietor, action, true));
			}
		}
	}
	
	/// <summary>
	/// 선효과의 효과를 만듬.
	/// </summary>
	public IEnumerator MakeSkillEffect(GameObject proprietor, Struct_SkillActionInfo action, bool isParticle)
	{
		// Attaches a new SkillEffect component and computes each value through MakeValue with the
		// caster and this card. It stamps the current turn count and adds the effect to
		// skillEffectList before RegSkillEffect, so the stat getters already see it while it
		// registers.
		SkillEffect skillEffect = gameObject.AddComponent<SkillEffect>();
		
		int[] value = new int[action.valueInfo.Length];
		
		for(int i=0; i<action.valueInfo.Length; i++)
		{
			value[i] = Singleton<SkillUtils>.GetInstance.MakeValue(proprietor
		                                                      , action.valueInfo[i]
		                                                      , gameObject);
		}
		
		SkillElements.en_valueSign[] valueSign = new SkillElements.en_valueSign[action.valueInfo.Length];
		
		for(int i=0; i<action.valueInfo.Length; i++)
		{
			valueSign[i] = action.valueInfo[i].valueSign;
		}
		
		skillEffect.InitData(proprietor
		                     , action.type
		                     , action.cacelCondition
		                     , action.effect
		                     , Singleton<TurnManager>.GetInstance._turnCount
		                     , valueSign
			                 , value);
		
		skillEffectList.Add(skillEffect);
		yield return StartCoroutine(skillEffect.RegSkillEffect(isParticle));
	}
	
	public IEnumerator EnabledAllBuff(SkillEffect skillEffect)
	{
		int index = skillEffectList.IndexOf(skillEffect);
		
		for(int i=0; i<index; i++)
		{
		}
		
		yield return null;
	}
	
	#region Attack
	/// <summary>
	/// 물리 공격
	/// </summary>
	/// <returns>
	/// The attack.
	/// </returns>
	/// <param name='targetCard'>
	/// Target card.
	/// </param>
	public IEnumerator PhysicalAttack(
		GameObject targetCard)
	{
		// Runs the full melee sequence. It records the target in BattleData and resolves the
		// target as a Card or a Tamer component, both stored as Card. Then it drops the attacker's
		// SmokeScreen, moves, fires startAttack, resolves damage in both directions and returns to
		// _previousPosition.
		BattleData.communicationAttackTarget = targetCard;

		Card targetCompo = null;
		
		if(targetCard.CompareTag(BattleManager.en_tag.tamer.ToString())) //타겟이 테이머인 경우.
		{
			targetCompo = targetCard.GetComponent<Tamer>();
		}
		else if(targetCard.CompareTag(BattleManager.en_tag.card.ToString())) //타겟이 카드인 경우.
		{
			targetCompo = targetCard.GetComponent<Card>();
		}
		
		//숨기 체크
		SkillEffect smoke = skillEffectList.Find(delegate(SkillEffect s)
													{
														return s.effect == SkillElements.en_SkillEffect.SmokeScreen;
													});
		if(smoke != null)
		{
			yield return StartCoroutine(smoke.DestroySkillEffect(true));
		}
			
		//스크립트 내에 공격의 시작으로 CallConditionEvent 를 강제 호출.
		yield return StartCoroutine(PhysicalAttackMove(gameObject, targetCard));
		
		yield return StartCoroutine(CallConditionEvent(SkillElements.en_timing.startAttack, null));
		
		yield return StartCoroutine(AttackDamage(targetCard));
		
		yield return StartCoroutine(Singleton<AnimationManager>.GetInstance.AnimationProc(
			AnimationManager.en_animation.moveTo, gameObject, 
				iTween.Hash("position", _previousPosition, "time", 0.4)));
		
		// endUnderAttack fires on each side only if that side actually took damage, the target
		// first.
		if(targetCompo.appliedDamage > 0)
		{
			yield return targetCompo.StartCoroutine(targetCompo.CallConditionEvent(SkillElements.en_timing.endUnderAttack, null));
		}
		
		if(appliedDamage > 0)
		{
			yield return StartCoroutine(CallConditionEvent(SkillElements.en_timing.endUnderAttack, null));
		}
		
		// Kill skills fire when the target is queued for extinction or at 0 or less health; only
		// the first matching skill runs.
		if(BattleData.preExtinctionList.Contains(targetCard) || targetCompo.currentHealthPoint <= 0)
		{
			Skill kill = skillList.Find( delegate(Skill s)
			                               {
												return s._skill.castCondition.timing == SkillElements.en_timing.kill;
			                               });
			
			if(kill != null)
			{
				yield return StartCoroutine(kill.ActiveSkillProc(true));
			}
		}
		
		// Life-ring healing applies unless the target is a tamer that has died. The heal equals
		// the damage the target took and goes to the tamer that owns the lifeRing caster, which
		// must carry a Tamer component.
		if(!targetCard.CompareTag(BattleManager.en_tag.tamer.ToString()) || targetCompo.currentHealthPoint > 0)
		{
			SkillEffect lifeRing = skillEffectList.Find( delegate(SkillEffect s)
			                                                          {
												return s.effect == SkillElements.en_SkillEffect.lifeRing;
											});
			
			if(lifeRing != null && targetCompo.appliedDamage>0)
			{
				if(lifeRing.proprietor.GetComponent<Tamer>().owner == BattleManager.en_tamer.myTamer)
				{
					yield return StartCoroutine(Singleton<SkillUtils>.GetInstance.Recovery(gameObject
					                                                                       , targetCompo.appliedDamage
					                                                                       , Singleton<BattleManager>.GetInstance.tamer_my));
				}
				else if(lifeRing.proprietor.GetComponent<Tamer>().owner == BattleManager.en_tamer.opponentTamer)
				{
					yield return StartCoroutine(Singleton<SkillUtils>.GetInstance.Recovery(gameObject
					                                                                       , targetCompo.appliedDamage
					                                                                       , Singleton<BattleManager>.GetInstance.tamer_op));
				}
			}
		}
		
		List<Transform> effectCards = new List<Transform>();
		effectCards.Add(targetCard.transform);
		Singleton<BattleHistoryControl>.GetInstance.CreateHistorySeq(transform, effectCards, BattleHistoryControl.en_HistoryType.attack, SkillElements.en_action.none);
		
		// endAttack passes the target so that conditions can inspect it.
		yield return StartCoroutine(CallConditionEvent(SkillElements.en_timing.endAttack, targetCard));
	}
	
	/// <summary>
	/// 공격 데미지
	/// </summary>
	/// <returns>
	/// The damage.
	/// </returns>
	/// <param name='targetCard'>
	/// Target card.
	/// </param>
	IEnumerator AttackDamage(GameObject targetCard)
	{
		// Resolves damage in both directions. The target's UnderAttack applies the hit and fills
		// both appliedDamage fields, and then this card takes the counter damage.
		Card targetCompo = null;
		
		if(targetCard.CompareTag(BattleManager.en_tag.tamer.ToString())) //타겟이 테이머인 경우.
		{
			targetCompo = targetCard.GetComponent<Tamer>();
		}
		else if(targetCard.CompareTag(BattleManager.en_tag.card.ToString())) //타겟이 카드인 경우.
		{
			targetCompo = targetCard.GetComponent<Card>();
		}
		
		SkillEffect GuardianHunter = skillEffectList.Find(delegate(SkillEffect skill)
			                                                              {
																				return skill.effect == SkillElements.en_SkillEffect.GuardianHunter;
			                                                              });
		
		int attackPoint = currentAttackPoint;

		// GuardianHunter doubles attack against a target holding Guardian, so 3 becomes 6, after a
		// one-second effect pause.
		if(GuardianHunter != null)
		{
			for(int i=0; i<targetCompo.skillEffectList.Count; i++)
			{
				if(targetCompo.skillEffectList[i].effect == SkillElements.en_SkillEffect.Guardian)
				{
					Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("10_Ifthenskillaction", 0.001f, 1));
					Singleton<AssetManager>.GetInstance.LoadEffect("10_Ifthenskillaction", conditionIcon.transform, Vector3.zero, false, true,true,GameUtiles.en_layer.Default);
					yield return new WaitForSeconds(1.0f);
					
					attackPoint = currentAttackPoint*2;
					break;
				}
			}
		}
		
		// 공격 대사 데미지 계산. 반피 화염 이펙트 등 데미지 타입에 따른 데미지 딜.
		yield return StartCoroutine(targetCompo.UnderAttack(gameObject, attackPoint, BattleManager.en_damageType.physicalDamage));
		
		// Counter damage applies only when the target has a real, non-zero attack. Physical
		// immunity zeroes it, surpriseAttack skips it, and a shield absorbs it once.
		if(targetCompo.currentAttackPoint != BattleManager.NONE && targetCompo.currentAttackPoint != 0)
		{
			if(!CheckImmuneDamage(BattleManager.en_damageType.physicalDamage))
			{
				SkillEffect surpriseAttack = skillEffectList.Find(delegate(SkillEffect s)
																	{
																		return s.effect == SkillElements.en_SkillEffect.surpriseAttack;
																	});
				
				if(surpriseAttack == null)
				{
					// Unshielded, health drops by appliedDamage, which UnderAttack set to the
					// target's attack, or to 0 after a LockActive break.
					if(!HasSheild())
					{
						//데미지 만큼 체력 감소
						currentHealthPoint -= appliedDamage;
					}
					else
					{
						// Only the first shield effect is consumed, and the counter damage becomes
						// 0.
						if(appliedDamage > 0)
						{
							
							for(int i=0; i<skillEffectList.Count; i++)
							{
								if(skillEffectList[i].effect == SkillElements.en_SkillEffect.shield)
								{
									SkillEffect skillEffect = skillEffectList[i];
									yield return StartCoroutine(skillEffectList[i--].DestroySkillEffect(true));
									Destroy(skillEffect);
									
									appliedDamage = 0;
									break;
								}
							}
						}
					}
				}
			}
		}
		
		//적이 맞고 난 후 내 포효 공격
		yield return StartCoroutine(PhysicalAttackStart(gameObject, targetCard));
	}
	
	bool HasSheild()
	{
		// Reports whether any effect in the list is a shield.
		for(int i=0; i<skillEffectList.Count; i++)
		{
			if(skillEffectList[i].effect == SkillElements.en_SkillEffect.shield)
			{
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// 물리공격을 위한 선처리 모션. 맞을 적으로 다가가는 모션.
	/// </summary>
	/// <returns>
	/// The attack move.
	/// </returns>
	/// <param name='selectCreature'>
	/// Select creature.
	/// </param>
	/// <param name='targetCreature'>
	/// Target creature.
	/// </param>
	public IEnumerator PhysicalAttackMove(GameObject selectCreature, GameObject targetCreature)
	{
		// Both objects are read as Card, which also finds a Tamer. The stop point is offset by
		// attackPositionX, +x for my targets and -x for opponent targets, so 0.5 away, and y stays
		// at the attacker's height. The dust effect starts before the 0.4-second move.
		Card targetCompo = targetCreature.GetComponent<Card>();
		Card selectCompo = selectCreature.GetComponent<Card>();
		
		Vector3 targetPosition = targetCreature.transform.position;
		
		if(targetCompo.owner == BattleManager.en_tamer.myTamer)
		{
			targetPosition += new Vector3(attackPositionX, 0,0);
		}
		else if(targetCompo.owner == BattleManager.en_tamer.opponentTamer)
		{
			targetPosition += new Vector3(-attackPositionX, 0,0);
		}
		
		targetPosition = new Vector3(targetPosition.x, transform.position.y, targetPosition.z);
		
		//선 이펙트 - 달려드는 Dust 이펙트
		Singleton<AssetManager>.GetInstance.LoadEffect("35_cre_run_dust", transform, 
			Vector3.down*55f, false, true,true,GameUtiles.en_layer.none);
		
		// 공격하는 카드 이동
		yield return StartCoroutine(Singleton<AnimationManager>.GetInstance.AnimationProc(
			AnimationManager.en_animation.moveTo, selectCreature, 
								iTween.Hash("position", targetPosition, "time", 0.4)));
	}
	
	// 받는 카드 때리기
	/// <summary>
	/// 물리공격 시작. Attack Point 까지의 모션과 다른 이벤트를 처리. 넉백 이펙트, 데미지 계산, 이펙트 계산 등.
	/// </summary>
	/// <returns>
	/// The attack ready.
	/// </returns>
	/// <param name='targetCreature'>
	/// Target creature.
	/// </param>
	public IEnumerator PhysicalAttackStart(GameObject selectCreature, GameObject targetCreature)
	{
		// Plays the attack animation without waiting, waits until its strike moment, shows the
		// target's damage, and waits for the target's hit reaction. For card targets it then shows
		// the counter damage on the attacker, refreshes, and waits out the rest of the clip: a
		// 1.2-second clip with a 0.4 strike waits 0.8 more.
		Card targetCompo = targetCreature.GetComponent<Card>();
		
		//받는 카드 타격 대사
		StartCoroutine(Singleton<AnimationManager>.GetInstance.CreatureAction(
			creature3D[evolutionPhase].transform,
			AnimationManager.en_action.natt01));
		
		//공격대사의 어택포인트 타임을 가져옴. (대사에서 실제로 공격하는 순간 까지 딜레이)
		float attackDelayTime = Singleton<AnimationManager>.GetInstance.GetAttackPointTime(
													creature3D[evolutionPhase].transform, true);
		
		//공격지점까지 기다림.
		yield return new WaitForSeconds(attackDelayTime);
		
		//이펙트 만듬. x_offset 은 이펙트 위치 조정해줌.
		float x_offest = 0.3f;

		// The effect sits 0.3 to the right of the attacker, or 0.3 to the left when the target is
		// on my side.
		if(targetCompo.owner == BattleManager.en_tamer.myTamer)
		{
			x_offest *= -1;
		}
		
		Vector3 effectPositoin = transform.position + 
			Vector3.right*x_offest;
		
		
		Singleton<EffectManager>.GetInstance.DamageEffect(targetCompo.appliedDamage, effectPositoin);
		
		//맞는 대사를 하는 코루틴을 기다림.
		yield return StartCoroutine(targetCompo.UnderAttackAnimation(
			targetCompo.appliedDamage, selectCreature));
			
		// Only card targets show the attacker's counter-damage number.
		if(targetCreature.tag.Equals("card"))
		{
			Singleton<EffectManager>.GetInstance.DropHpNumber(
				selectCreature, appliedDamage);
		}
		
		RefreshStatsUI();
		
		// The current model must carry an Animation with a natt01 clip.
		Animation anim = creature3D[evolutionPhase].GetComponent<Animation>();
		yield return new WaitForSeconds(anim.GetClip(AnimationManager.en_action.natt01.ToString()).length - attackDelayTime);
	}
	
	public IEnumerator UnderAttack(GameObject opponent, int damage, BattleManager.en_damageType damageType)
	{
		//숨기 해제
		SkillEffect smoke = skillEffectList.Find(delegate(SkillEffect s)
													{
														return s.effect == SkillElements.en_SkillEffect.SmokeScreen;
													});
		
		// Being hit removes this card's SmokeScreen.
		if(smoke != null)
		{
			yield return StartCoroutine(smoke.DestroySkillEffect(true));
		}
		
		//Teamer 공격시 데미지가 음수일수 있어 맞게 처리하기 위해 피격데미지 따로
		appliedDamage = damage;
		
		// With an attacker, a physical hit first records this card's attack as counter damage in
		// the attacker. Unless this card is immune, damage above 0 breaks LockActive, which also
		// cancels that counter. The damage then either lowers health in full or, under a shield,
		// uses up one shield and leaves health unchanged with appliedDamage at 0. Damage of 0 or
		// less changes no health.
		if(opponent != null) //대상이 있는 경우.
		{
			// Used only in the physical-damage branches.
			Card AttackerCompo = opponent.GetComponent<Card>();
			
			if(damageType == BattleManager.en_damageType.physicalDamage)
			{
				AttackerCompo.appliedDamage = currentAttackPoint;
			}
			
			if(!CheckImmuneDamage(damageType))
			{
				if(!HasSheild())
				{
					if(appliedDamage > 0)
					{
						SkillEffect lockActive = skillEffectList.Find(delegate(SkillEffect skill)
		                    {
								return skill.effect == SkillElements.en_SkillEffect.LockActive;
		                    });
						
						if(lockActive != null)
						{
							yield return StartCoroutine(lockActive.DestroySkillEffect(true));
							Destroy(lockActive);
							yield return StartCoroutine(SetLockActive(false));
							
							if(damageType == BattleManager.en_damageType.physicalDamage)
							{
								AttackerCompo.appliedDamage = 0;
							}
						}
					
						currentHealthPoint -= damage;
					}
				}
				else
				{
					if(appliedDamage > 0)
					{
						SkillEffect lockActive = skillEffectList.Find(delegate(SkillEffect skill)
		                    {
								return skill.effect == SkillElements.en_SkillEffect.LockActive;
		                    });
						
						if(lockActive != null)
						{
							yield return StartCoroutine(lockActive.DestroySkillEffect(true));
							Destroy(lockActive);
							yield return StartCoroutine(SetLockActive(false));
							
							if(damageType == BattleManager.en_damageType.physicalDamage)
							{
								AttackerCompo.appliedDamage = 0;
							}
						}
						
						for(int i=0; i<skillEffectList.Count; i++)
						{
							if(skillEffectList[i].effect == SkillElements.en_SkillEffect.shield)
							{
								SkillEffect shieldSkillEffect = skillEffectList[i];
				  		        yield return StartCoroutine(skillEffectList[i--].DestroySkillEffect(true));
								Destroy(shieldSkillEffect);
								break;
							}
						}
						
						appliedDamage = 0;
					}
				}
			}
			
			// Physical hits leave the animation and endUnderAttack to PhysicalAttackStart and
			// PhysicalAttack; other damage types play them here.
			if(damageType == BattleManager.en_damageType.physicalDamage)
			{
				
			}
			else
			{
				// 주는 카드가 공격시 - 반사 공격
				yield return StartCoroutine(UnderAttackAnimation(appliedDamage, null));
				
				if(appliedDamage > 0)
				{
					yield return StartCoroutine(CallConditionEvent(SkillElements.en_timing.endUnderAttack, null));
				}
			}
		}
		else //대상이 없는 경우. DirectAttack
		{
			// Without an attacker, the damage is applied with no immunity or shield check, so a
			// negative amount raises health. Both tamers are then checked, mine first, and either
			// one at 0 or less ends the game in favour of the other side.
			currentHealthPoint -= appliedDamage;
			
			//아군 공격 이펙트
			Singleton<AssetManager>.GetInstance.LoadEffect("25_PublicStrike", transform, 
				Vector3.down*75, false, true, true, GameUtiles.en_layer.Default);
			
			yield return StartCoroutine(UnderAttackAnimation(appliedDamage, null));	
		
			if(Singleton<BattleManager>.GetInstance.myTamerCompo.currentHealthPoint <= 0)
			{
				yield return new WaitForSeconds(1.5f);
				yield return StartCoroutine(Singleton<BattleManager>.GetInstance.EndGame(BattleManager.en_tamer.opponentTamer));
			}
			
			if(Singleton<BattleManager>.GetInstance.opTamerCompo.currentHealthPoint <= 0)
			{
				yield return new WaitForSeconds(1.5f);
				yield return StartCoroutine(Singleton<BattleManager>.GetInstance.EndGame(BattleManager.en_tamer.myTamer));
			}
		}
	}
	
	//SendDamage
	/// <summary>
	/// 맞는 대사.
	/// </summary>
	/// <returns>
	/// The attack animation.
	/// </returns>
	/// <param name='damage'>
	/// Damage.
	/// </param>
	/// <param name='opponent'>
	/// Opponent.
	/// </param>
	public IEnumerator UnderAttackAnimation(int damage, GameObject opponent)
	{
		//데미지 숫자 이펙트
		Singleton<EffectManager>.GetInstance.DropHpNumber(
			gameObject, damage);
		
		// The damage number always drops; cards then play a hit reaction and refresh.
		if(tag.Equals("card"))
		{
			StartCoroutine(Singleton<AnimationManager>.GetInstance.CreatureAction(
				creature3D[evolutionPhase].transform,
				AnimationManager.en_action.beshot01));

			RefreshStatsUI();
		}
		else if(tag.Equals("tamer"))
		{
			// A living tamer plays its hit reaction, and in early tutorial stages on my turn the
			// named tutorial creature reacts too. A dead tamer clears queued input and starts the
			// final action.
			if(currentHealthPoint>0)
			{
				StartCoroutine(Singleton<AnimationManager>.GetInstance.CreatureAction(
					GetComponent<Tamer>().tamerModel,
					AnimationManager.en_action.beshot01));

				if(Singleton<GameData>.GetInstance.user.tutorial < 5 &&
					Singleton<TurnManager>.GetInstance._turnPlayer == BattleManager.en_tamer.myTamer &&
					GameObject.Find("Creature_00042_0_prefab(Clone)") != null)
				{
					StartCoroutine(Singleton<AnimationManager>.GetInstance.CreatureAction(
					GameObject.Find("Creature_00042_0_prefab(Clone)").transform,
					AnimationManager.en_action.beshot01));
				}
			}
			else
			{
				Singleton<BattleManager>.GetInstance.cardUtilsCompo._inputQueue.Clear();
				Singleton<BattleManager>.GetInstance.resultActionCompo.FinalAction(gameObject, 
					GetComponent<Tamer>().tamerModel);
			}
			
			GetComponent<Tamer>().RefreshStatsUI();
			
			if(owner == BattleManager.en_tamer.myTamer)
			{
				Singleton<AssetManager>.GetInstance.LoadEffect("36_camera_tamer_damage", 
				GameObject.Find("UI Root (2D)").transform, Vector3.zero, false, true,true,GameUtiles.en_layer.DialogLayer);
			}
			
			if(owner == BattleManager.en_tamer.opponentTamer)
			{
				// Only multiplayer modes count damage dealt to the opponent's tamer toward
				// missions.
				if(GameData.GameMode == GameElements.en_mode.multiPlay_normal ||
						GameData.GameMode == GameElements.en_mode.multiPlay_rank)
				{
					//적 아바타의 데미지를 주는 미션 카운팅
					Singleton<MissionManager>.GetInstance.CheckBattleResultMissionIdx(
							(int)BattleData.BattleResultElement.DamageToOpAvatar, damage);
				}
			}
		}

		

		//화면 흔들림
		yield return StartCoroutine(Singleton<EffectManager>.GetInstance.ShakeCamera(damage, opponent));
	}

	#endregion //Attack
	
	bool CheckImmuneDamage(BattleManager.en_damageType damageType)
	{
		// Returns true when an effect grants immunity to the damage type, and zeroes appliedDamage
		// as a side effect. Magic damage has no immunity check and returns false.
		switch(damageType)
		{
			//물리 공격
			case BattleManager.en_damageType.physicalDamage:
				for(int i=0; i<skillEffectList.Count; i++)
				{
					if(skillEffectList[i].effect == SkillElements.en_SkillEffect.immunePhysicalDamage)
					{
						appliedDamage = 0;
						return true;		
					}
				}
				break;
			//마법 공격
			case BattleManager.en_damageType.magicDamage:
				break;
			//광역 공격
			case BattleManager.en_damageType.wideDamage:
				for(int i=0; i<skillEffectList.Count; i++)
				{
					if(skillEffectList[i].effect == SkillElements.en_SkillEffect.immoneWideDamage)
					{
						appliedDamage = 0;
						return true;		
					}
				}
				break;
		}
		
		return false;
	}
	
	#region GetInformation
	public int GetSequence()
	{
		return information[evolutionPhase].seq;
	}
	
	public int GetSubSequence()
	{
		return information[evolutionPhase].subSeq;
	}
	
	public int GetMaxHealthPoint()
	{
		// Starts from the phase's base health and folds in, in list order, the first value of each
		// IncreaseHP or DecreaseHP effect and the second value of each ATK_HP effect, each through
		// CalculateValue with its sign.
		int maxHealthPoint = information[evolutionPhase].healthPoint;
		
		for(int i=0; i<skillEffectList.Count; i++)
		{
			if(skillEffectList[i].effect == SkillElements.en_SkillEffect.IncreaseHP || 
				skillEffectList[i].effect == SkillElements.en_SkillEffect.DecreaseHP)
			{
				maxHealthPoint = Singleton<SkillUtils>.GetInstance.CalculateValue(maxHealthPoint, 
				                                                                  skillEffectList[i].valueSign[0], 
				                                                                  skillEffectList[i].value[0]);
			}
			
			if(skillEffectList[i].effect == SkillElements.en_SkillEffect.ATK_HP)
			{
				maxHealthPoint = Singleton<SkillUtils>.GetInstance.CalculateValue(maxHealthPoint, 
				                                                                  skillEffectList[i].valueSign[1], 
				                                                                  skillEffectList[i].value[1]);
			}
		}
		
		return maxHealthPoint;
	}
	
	public int GetMaxAttackPoint()
	{
		// Counts only the first value of IncreaseATK and DecreaseATK effects; ATK_HP does not
		// change maximum attack here.
		int maxAttackPoint = information[evolutionPhase].attackPoint;
		
		for(int i=0; i<skillEffectList.Count; i++)
		{
			if(skillEffectList[i].effect == SkillElements.en_SkillEffect.IncreaseATK || 
				skillEffectList[i].effect == SkillElements.en_SkillEffect.DecreaseATK)
			{
				maxAttackPoint = Singleton<SkillUtils>.GetInstance.CalculateValue(maxAttackPoint, 
				                                                                  skillEffectList[i].valueSign[0], 
				                                                                  skillEffectList[i].value[0]);
			}
		}
		
		return maxAttackPoint;
	}
	
	public int GetRawAttackPoint()
	{
		return information[evolutionPhase].attackPoint;
	}

	public int GetRawHealthPoint()
	{
		return information[evolutionPhase].healthPoint;
	}

	public string GetCardFileName()
	{
		return information[evolutionPhase].image;
	}
	
	public List<Skill> GetSkill()
	{
		return skillList;
	}
	
	public string GetCardName()
	{
		return information[evolutionPhase].cardName;
	}
	
	public CardElements.en_attribute GetAttribute()
	{
		return information[evolutionPhase].attribute;
	}
	
	public CardElements.en_type GetCardType()
	{
		return information[evolutionPhase].type;
	}
	
	public int GetRawCost()
	{
		return information[evolutionPhase].cost;
	}
	
	public bool GetIsCreature()
	{
		return information[evolutionPhase].isSummon;
	}
	
	public string GetCreature()
	{
		return information[evolutionPhase].creature;
	}
	
	public CardElements.en_grade GetGrade()
	{
		return information[evolutionPhase].grade;
	}
	
	public string GetAttackTime()
	{
		return information[evolutionPhase].attackTime;
	}
	#endregion //GetInformation
	
	public IEnumerator Active()
	{
		// After 0.7 seconds, a summon card shrinks its front face, moves to (0, 0, -0.3), joins
		// the Default layer and summons; the legendary check uses the first phase row. A
		// non-summon card shrinks to nothing, and only magic cards do anything further.
		yield return new WaitForSeconds(0.7f);

		if(information[evolutionPhase].isSummon)
		{
			iTween.ScaleTo(transform.FindChild("02_Card_Front").gameObject,
				iTween.Hash("x", 0.37f, "y", 0.37f, "time", 0.3f));
			
			transform.position = Vector3.back*0.3f;

			GameUtiles.ChangeLayersRecursively(transform, GameUtiles.en_layer.Default.ToString());

			Card_Tooltip.SetActive(false);
			
			if(information[0].grade != CardElements.en_grade.legendary)
			{
				yield return StartCoroutine(Summon());
			}
			else
			{
				yield return StartCoroutine(SummonLegendary());
			}
		}
		else
		{
			transform.localScale = Vector3.zero;
			Card_Tooltip.SetActive(false);
			
			switch(information[evolutionPhase].type)
			{
			case CardElements.en_type.magic:
				yield return StartCoroutine(ActiveMagic());
				break;
			case CardElements.en_type.item:
				break;
			case CardElements.en_type.trap:
				break;
			}
		}
	}
	
	public IEnumerator Summon(int indexZone = -1)
	{
		// Strips the UIPanel and collider, moves the card to the owner's battle zone at indexZone
		// and re-sorts it, and switches to the creature face. It plays sound and the summon
		// effect, then applies auras, passive skills, summon skills, summon events, evolution
		// checks and the tutorial. An owner of none skips the move and sort.
		if(GetComponent<UIPanel>() != null)
		{
			Destroy(GetComponent<UIPanel>());
		}
		GetComponent<BoxCollider>().enabled = false;
		
		UICardSort cardsort = Singleton<BattleManager>.GetInstance.uiCardSort;
		
		// move to desination zone
		if(owner == BattleManager.en_tamer.myTamer)
		{
			Singleton<BattleBoard>.GetInstance.MoveCard(gameObject, BattleBoard.en_zoneIndex.ZoneMyBattle, indexZone);
			// 카드 배치
			yield return StartCoroutine(cardsort.SortZone(BattleBoard.en_zoneIndex.ZoneMyBattle));
		}
		else if(owner == BattleManager.en_tamer.opponentTamer)
		{
			Singleton<BattleBoard>.GetInstance.MoveCard(gameObject, BattleBoard.en_zoneIndex.ZoneOpBattle, indexZone);
			// 카드 배치
			yield return StartCoroutine(cardsort.SortZone(BattleBoard.en_zoneIndex.ZoneOpBattle));
		}
		
		// change pivot
		_nextPosition = new Vector3(transform.position.x, 0.19f, transform.position.z);
		
		// The card is placed below the board at y -0.5, with _nextPosition holding the raised
		// point above it.
		transform.position = new Vector3(transform.position.x, -0.5f, transform.position.z);
		
		// change creature view
		SetCardViewState(CardElements.en_cardview.card_creature);
		
		//사운드- 드래곤 포효
		if(information[evolutionPhase].type == CardElements.en_type.dragon)
		{
			Singleton<AudioManager>.GetInstance.StartCoroutine(
				Singleton<AudioManager>.GetInstance.SetAudioClip("Summon_Dragon_01", 0.001f, 1));
		}
		else if(information[evolutionPhase].type == CardElements.en_type.monster)
		{
			Singleton<AudioManager>.GetInstance.StartCoroutine(
				Singleton<AudioManager>.GetInstance.SetAudioClip("Summon_Monster_02", 0.001f, 1));
		}
		
		yield return StartCoroutine(Singleton<EffectManager>.GetInstance.SummonEffect(this, false));
		
		Destroy(GetComponent<UIPanel>());
		
		StartCoroutine(Singleton<AnimationManager>.GetInstance.CreatureAction(
			creature3D[evolutionPhase].transform,
			AnimationManager.en_action.wait02));
		
		Singleton<BattleHistoryControl>.GetInstance.CreateHistorySeq(transform, null, BattleHistoryControl.en_HistoryType.summon, SkillElements.en_action.none);

		//아우라
		yield return StartCoroutine(AuraProc());
		
		for(int i = 0; i < skillList.Count; i++)
		{
			//ActiveSkillProc를 해버리면 소화 포효가 발동 되기 때문에 ActiveSkill을 호출 해서 
			//AddSkillEffect와  RemoveSkillEffect로 상태 변화를 추가, 제거함.
			yield return StartCoroutine(skillList[i].ActiveSkill());
		}
		
		// Summon-timed skills run only after every skill has been activated.
		List<Skill> preActiveSkillList = skillList.FindAll( delegate(Skill s)
		                                                          	{
																		return s._skill.type == SkillElements.en_type_Skill.activeSummon;
		                                                          	});
		for(int i = 0; i < preActiveSkillList.Count; i++)
		{
            yield return StartCoroutine(preActiveSkillList[i].ActiveSkillProc(true));
		}
		
		yield return StartCoroutine(CallConditionEvent(SkillElements.en_timing.summon, gameObject));
		
		//진화체크
		yield return StartCoroutine(CallEvolutionEvent(EvolutionTable.en_condition.minionsummon));

        // Only monster phases set up an evolution condition.
        if(information[evolutionPhase].type == CardElements.en_type.monster)
		{
			yield return StartCoroutine(MakeEvolutionCondition());
		}

        #region tutorial
		//튜토리얼
		if(Singleton<GameData>.GetInstance.user.tutorial < 5)
		{
			// In tutorial stages below 5, my summons show box 12, and an opponent's Guardian or
			// quickAttack effects show box 17 or 18.
			if(owner == BattleManager.en_tamer.myTamer)
			{
				Singleton<TutorialManager>.GetInstance.ShowBoxTutorial(12);
			}
			else if(owner == BattleManager.en_tamer.opponentTamer)
			{
				for(int i = 0; i < skillEffectList.Count; i++)
				{
					if(skillEffectList[i].effect == SkillElements.en_SkillEffect.Guardian)
					{
						Singleton<TutorialManager>.GetInstance.ShowBoxTutorial(17);
					}
					else if(skillEffectList[i].effect == SkillElements.en_SkillEffect.quickAttack)
					{
						Singleton<TutorialManager>.GetInstance.ShowBoxTutorial(18);
					}
				}
			}
		}
		#endregion
	}
	
	public IEnumerator SummonLegendary(int indexZone = -1)
	{
		// Same flow as Summon inside a close-up. The NGUI camera's culling mask is saved and set
		// to 0, the history is hidden, the black backdrop and zoom come on, and a language banner
		// plays, with an empty sprite for other languages. Time slows to 0.7 with a camera shake,
		// then everything is restored and time returns to ConfigGame.battleSpeed.
		if(GetComponent<UIPanel>() != null)
		{
			Destroy(GetComponent<UIPanel>());
		}
		GetComponent<BoxCollider>().enabled = false;
		
		UICardSort cardsort = Singleton<BattleManager>.GetInstance.uiCardSort;
		
		// move to desination zone
		if(owner == BattleManager.en_tamer.myTamer)
		{
			Singleton<BattleBoard>.GetInstance.MoveCard(gameObject, BattleBoard.en_zoneIndex.ZoneMyBattle, indexZone);
			// 카드 배치
			yield return StartCoroutine(cardsort.SortZone(BattleBoard.en_zoneIndex.ZoneMyBattle));
		}
		else if(owner == BattleManager.en_tamer.opponentTamer)
		{
			Singleton<BattleBoard>.GetInstance.MoveCard(gameObject, BattleBoard.en_zoneIndex.ZoneOpBattle, indexZone);
			// 카드 배치
			yield return StartCoroutine(cardsort.SortZone(BattleBoard.en_zoneIndex.ZoneOpBattle));
		}
		
		// change pivot
		_nextPosition = new Vector3(transform.position.x, 0.19f, transform.position.z);
		
		transform.position = new Vector3(transform.position.x, -0.5f, transform.position.z);
		
		// change creature view
		SetCardViewState(CardElements.en_cardview.card_creature);
		
		int cullingMask = Singleton<AnimationManager>.GetInstance.NGUICamera.GetComponent<Camera>().cullingMask;
		Singleton<AnimationManager>.GetInstance.NGUICamera.GetComponent<Camera>().cullingMask = 0;
		Singleton<BattleHistoryControl>.GetInstance.gameObject.SetActive(false);
		
		GameObject.Find("BlackBG").GetComponent<UIBlackBG>().ControlBlackSprite(true);
		
		Singleton<EffectManager>.GetInstance.ZoomCamera(transform.position, true, 1.8f, 0.4f, iTween.EaseType.easeOutCubic);
		
		yield return new WaitForSeconds(0.5f);
		
		string evolutionSPriteName = string.Empty;
		
		if(Singleton<GameData>.GetInstance._languageEnum == GameElements.en_language.Korean)
		{
			evolutionSPriteName = "text_legendary2";
		}
		else if(Singleton<GameData>.GetInstance._languageEnum == GameElements.en_language.English)
		{
			evolutionSPriteName = "text_legendary";
		}
		
		Singleton<BattleManager>.GetInstance.spritel_evolution.spriteName = evolutionSPriteName;
		Singleton<BattleManager>.GetInstance.spritel_evolution.GetComponent<TweenPosition>().ResetToBeginning();
		Singleton<BattleManager>.GetInstance.spritel_evolution.GetComponent<TweenPosition>().PlayForward();
		
		//사운드- 드래곤 포효
		if(information[evolutionPhase].type == CardElements.en_type.dragon)
		{
			Singleton<AudioManager>.GetInstance.StartCoroutine(
				Singleton<AudioManager>.GetInstance.SetAudioClip("Summon_Dragon_01", 0.001f, 1));
		}
		else if(information[evolutionPhase].type == CardElements.en_type.monster)
		{
			Singleton<AudioManager>.GetInstance.StartCoroutine(
				Singleton<AudioManager>.GetInstance.SetAudioClip("Summon_Monster_02", 0.001f, 1));
		}
		
		Singleton<AudioManager>.GetInstance.StartCoroutine(
					Singleton<AudioManager>.GetInstance.SetAudioClipOneShot("cardpack_legendary", false, true, 0.001f));
		
		// Slowing time also slows the WaitForSeconds calls that follow until battleSpeed is
		// restored.
		Time.timeScale = 0.7f;
		
		iTween.ShakePosition(Singleton<EffectManager>.GetInstance.mainCamera.gameObject, iTween.Hash("x", 0.1f,
																				  "y", 0.1f,
																				  "z", 0.1f,
																				  "time", 1.5f));
		
		yield return StartCoroutine(Singleton<EffectManager>.GetInstance.SummonEffect(this, false));
		
		Destroy(GetComponent<UIPanel>());
		
		
		StartCoroutine(Singleton<AnimationManager>.GetInstance.CreatureAction(
			creature3D[evolutionPhase].transform,
			AnimationManager.en_action.wait02));
		
		yield return new WaitForSeconds(1.0f);
		
		Time.timeScale = ConfigGame.battleSpeed;
		
		Singleton<EffectManager>.GetInstance.ZoomCamera(transform.position, false, 1.8f, 0.4f, iTween.EaseType.easeOutCubic);
		
		GameObject.Find("BlackBG").GetComponent<UIBlackBG>().ControlBlackSprite(false);
		
		yield return new WaitForSeconds(0.3f);
		
		Singleton<AnimationManager>.GetInstance.NGUICamera.GetComponent<Camera>().cullingMask = cullingMask;
		Singleton<BattleHistoryControl>.GetInstance.gameObject.SetActive(true);
		
		Singleton<BattleHistoryControl>.GetInstance.CreateHistorySeq(transform, null, BattleHistoryControl.en_HistoryType.summon, SkillElements.en_action.none);
		
		//아우라
		yield return StartCoroutine(AuraProc());
		
		for(int i = 0; i < skillList.Count; i++)
		{
			//ActiveSkillProc를 해버리면 소화 포효가 발동 되기 때문에 ActiveSkill을 호출 해서 
			//AddSkillEffect와  RemoveSkillEffect로 상태 변화를 추가, 제거함.
			yield return StartCoroutine(skillList[i].ActiveSkill());
		}
		
		List<Skill> preActiveSkillList = skillList.FindAll( delegate(Skill s)
		                                                          	{
																		return s._skill.type == SkillElements.en_type_Skill.activeSummon;
		                                                          	});
		for(int i = 0; i < preActiveSkillList.Count; i++)
		{
			yield return StartCoroutine(preActiveSkillList[i].ActiveSkillProc(true));
		}
		
		yield return StartCoroutine(CallConditionEvent(SkillElements.en_timing.summon, gameObject));
		
		//진화체크
		yield return StartCoroutine(CallEvolutionEvent(EvolutionTable.en_condition.minionsummon));
		
		if(information[evolutionPhase].type == CardElements.en_type.monster)
		{
			yield return StartCoroutine(MakeEvolutionCondition());
		}

		#region tutorial
		//튜토리얼
		if(Singleton<GameData>.GetInstance.user.tutorial < 5)
		{
			if(owner == BattleManager.en_tamer.myTamer)
			{
				Singleton<TutorialManager>.GetInstance.ShowBoxTutorial(12);
			}
			else if(owner == BattleManager.en_tamer.opponentTamer)
			{
				for(int i = 0; i < skillEffectList.Count; i++)
				{
					if(skillEffectList[i].effect == SkillElements.en_SkillEffect.Guardian)
					{
						Singleton<TutorialManager>.GetInstance.ShowBoxTutorial(17);
					}
					else if(skillEffectList[i].effect == SkillElements.en_SkillEffect.quickAttack)
					{
						Singleton<TutorialManager>.GetInstance.ShowBoxTutorial(18);
					}
				}
			}
		}
		#endregion
	}
	
	public IEnumerator AuraProc()
	{
		// 내 카드들의 아우라
		for(int i=0; i<BattleBoard._myAuraList.Count; i++)
		{
			// Re-runs every skill of every card in both aura lists, my side first, with
			// ActiveSkillProc(false), so auras are re-applied after a summon or a removal.
			for(int j=0; j<BattleBoard._myAuraList[i].GetComponent<Card>().skillList.Count; j++)
			{
				//Add Effect
				if(BattleBoard._myAuraList[i].GetComponent<Card>().skillList[j]._skill.action[0].target.target == SkillElements.en_target.oneself)
				{
					yield return StartCoroutine(BattleBoard._myAuraList[i].GetComponent<Card>().skillList[j].ActiveSkillProc(false));
				}
				else
				{
					yield return StartCoroutine(BattleBoard._myAuraList[i].GetComponent<Card>().skillList[j].ActiveSkillProc(false));
				}
			}
		}

		//상대 카드들의 아우라
		for(int i=0; i<BattleBoard._opponentAuraList.Count; i++)
		{
			for(int j=0; j<BattleBoard._opponentAuraList[i].GetComponent<Card>().skillList.Count; j++)
			{
				//Add Effect
				if(BattleBoard._opponentAuraList[i].GetComponent<Card>().skillList[j]._skill.action[0].target.target == SkillElements.en_target.oneself)
				{
					yield return StartCoroutine(BattleBoard._opponentAuraList[i].GetComponent<Card>().skillList[j].ActiveSkillProc(false));
				}
				else
				{
					yield return StartCoroutine(BattleBoard._opponentAuraList[i].GetComponent<Card>().skillList[j].ActiveSkillProc(false));
				}
			}
		}
	}
	
	public IEnumerator CallEvolutionEvent(EvolutionTable.en_condition condition)
	{
		// Raises the evolution condition for the owner's side and then for both sides; an owner of
		// none raises only the both-sides event.
		switch(owner)
		{
		case BattleManager.en_tamer.myTamer:
			yield return StartCoroutine(
				Singleton<BattleManager>.GetInstance.GenerateEvolutionEvent(
				gameObject,condition, SkillElements.en_owner.oneself));
			break;
		case BattleManager.en_tamer.opponentTamer:
			yield return StartCoroutine(
				Singleton<BattleManager>.GetInstance.GenerateEvolutionEvent(
				gameObject,condition, SkillElements.en_owner.opponent));
			break;
		}
		
		yield return StartCoroutine(
			Singleton<BattleManager>.GetInstance.GenerateEvolutionEvent(
			gameObject,condition, SkillElements.en_owner.both));
	}
	
	public IEnumerator CallConditionEvent(SkillElements.en_timing timing, GameObject target = null)
	{
		// Own skills and cancel conditions run only while the card is alive and not queued for
		// extinction. Board-wide events for the owner's side and for both sides run regardless, so
		// a dying card still triggers other cards' reactions.
		if(!BattleData.preExtinctionList.Contains(gameObject) && currentHealthPoint > 0)
		{
			//Condition Event
			for(int i=0; i<skillList.Count; i++)
			{
				// A skill fires when its timing matches, it targets oneself and
				// ConditionActiveSkill accepts the target.
				if(skillList[i]._skill.castCondition.timing == timing && 
					skillList[i]._skill.castCondition.target == SkillElements.en_target.oneself &&
					skillList[i].ConditionActiveSkill(target))
				{
					yield return StartCoroutine(skillList[i].ActiveSkillProc(true));
				}
			}

			//Cancle Event
			for(int i=0; i<skillEffectList.Count; i++)
			{
				if(skillEffectList[i].cancelCondition.timing == timing &&
					skillEffectList[i].cancelCondition.target == SkillElements.en_target.oneself)
				{
					yield return StartCoroutine(skillEffectList[i].OnCancelEvent(gameObject));
				}
			}
		}
		
		switch(owner)
		{
		case BattleManager.en_tamer.myTamer:
			yield return StartCoroutine(
				Singleton<BattleManager>.GetInstance.GenerateEvent(gameObject,timing, SkillElements.en_owner.oneself));
			break;
		case BattleManager.en_tamer.opponentTamer:
			yield return StartCoroutine(
				Singleton<BattleManager>.GetInstance.GenerateEvent(gameObject,timing, SkillElements.en_owner.opponent));
			break;
		}
		
		yield return StartCoroutine(
			Singleton<BattleManager>.GetInstance.GenerateEvent(gameObject,timing, SkillElements.en_owner.both));
	}
	
	/// <summary>
	/// Actives the magic.
	/// </summary>
	/// <returns>
	/// The magic.
	/// </returns>
	private IEnumerator ActiveMagic()
	{
		// The skill list is copied because Extinction, which runs first and moves the card to the
		// tomb, destroys the skills. Each copied skill then fires. A linked extinction skill aimed
		// at the previous target fires only when that first target is a card that is dying or
		// queued for extinction. Cast-end events follow.
		List<Skill> tempSkillList = new List<Skill>(skillList);
		
		yield return StartCoroutine(Extinction());
		
		for(int i=0; i<tempSkillList.Count; i++)
		{
			yield return StartCoroutine(tempSkillList[i].ActiveSkillProc(true));
			
			if(tempSkillList[i]._skill.linkSkill != null)
			{
				if(tempSkillList[i]._skill.linkSkill._skill.castCondition.timing == SkillElements.en_timing.extinction &&
					tempSkillList[i]._skill.linkSkill._skill.castCondition.target == SkillElements.en_target.beforeTargetCard &&
					beforeSkillTargetList.Count > 0 &&
					beforeSkillTargetList[0].CompareTag(BattleManager.en_tag.card.ToString()))
				{
					if(BattleData.preExtinctionList.Contains(beforeSkillTargetList[0]) || 
						beforeSkillTargetList[0].GetComponent<Card>().currentHealthPoint <= 0)
					{
						yield return StartCoroutine(tempSkillList[i]._skill.linkSkill.ActiveSkillProc(true));
					}
				}
			}
		}
		
		yield return StartCoroutine(CallConditionEvent(SkillElements.en_timing.endCastMagic, null));
		yield return StartCoroutine(CallEvolutionEvent(EvolutionTable.en_condition.endCastMagic));
	}
	
	public IEnumerator MakeEvolutionCondition()
	{
		// Looks up the phase's evolution key in the AssetManager dictionary, where a missing key
		// throws, and builds an EvolutionSkill from the first five columns of the entry. Without
		// an evolution, the gauge is hidden.
		if(information[evolutionPhase].evolution != BattleManager.NONE)
		{
			string[] evolution = Singleton<AssetManager>.GetInstance._evolutionDictionary[information[evolutionPhase].evolution];
			
			Struct_EvolutionInformation _evolution = new Struct_EvolutionInformation(Convert.ToInt32(evolution[0]), 
			                                                                    evolution[1], 
			                                                                    GameUtiles.ParseEnum<SkillElements.en_owner>(evolution[2]), 
			                                                                    GameUtiles.ParseEnum<EvolutionTable.en_condition>(evolution[3]), 
			                                                                    Convert.ToInt32(evolution[4]));
			
			EvolutionSkill evol = gameObject.AddComponent<EvolutionSkill>();
			evol.InitData(_evolution);
			_evolutionCondition = evol;
		}
		else
		{
			SetVisibleEvolutionGage(false);
		}

		yield return null;
	}
	
	//See if there is an Evolution 
	public GameObject HasEvolution(WrapperList zone)
	{
		// Finds a monster in zone with the same seq and a subSeq one lower, so subSeq 2 matches 1.
		// Other cards are read at this card's evolutionPhase index; the last match is returned, or
		// null if none matches.
		GameObject card = null;
		
		for(int i=0; i<zone.Count; i++)
		{
			if(zone._zone[i].GetComponent<Card>().information[evolutionPhase].type == CardElements.en_type.monster &&
					zone._zone[i].GetComponent<Card>().information[evolutionPhase].seq == information[evolutionPhase].seq &&
					zone._zone[i].GetComponent<Card>().information[evolutionPhase].subSeq == information[evolutionPhase].subSeq -1)
			{
				card = zone._zone[i];
			}
		}

		return card;
	}
	
	//Evolution
	public IEnumerator Evolution()
	{
		// Blocks card dragging and hides the arrow and copy cards while the evolution plays.
		if(Singleton<TurnManager>.GetInstance.currentMovingCard != null)
		{
			Singleton<TurnManager>.GetInstance.currentMovingCard.GetComponent<CardControl>()._cardMovable = false;
		}
		
		Singleton<BattleManager>.GetInstance.creatureUtilsCompo._cardMovable = false;
		GameObject.Find("Spline").GetComponent<DrawArrowLine>().SetVisibleArrow(false);
		Singleton<BattleManager>.GetInstance.copyGroupCompo.DisableAllCopyCard();
		
		isEvolutionShowing = true;
		
		if(owner == BattleManager.en_tamer.myTamer)
		{
			Singleton<MissionManager>.GetInstance.CheckBattleResultMissionIdx((int)BattleData.BattleResultElement.MonsterEvol, 1);
		}
		
		//다음 진화체의 스킬리스트 생성.
		int j;
		
		for(int i=0; i<skillList.Count; i++)
		{
			Skill sk = skillList[i];
			yield return StartCoroutine(skillList[j=i--].DestroySkill());
			Destroy(sk);
		}
		
		skillList.Clear();
		
		// Skills come from the next phase's row, so information must hold a phase after the
		// current one.
		skillList = Singleton<BattleUtils>.GetInstance.MakeSkillList(gameObject, 
																		information[evolutionPhase+1].skills);
		
		// Stats change by the difference between the two phase bases, so damage carries over: a
		// card with base 3/5 at 3/2 moving to base 5/7 becomes 5/4.
		int attackPoint = information[evolutionPhase+1].attackPoint - information[evolutionPhase].attackPoint;
		int healthPoint = information[evolutionPhase+1].healthPoint - information[evolutionPhase].healthPoint;
		
		currentAttackPoint += attackPoint;
		currentHealthPoint += healthPoint;

		_nextPosition = new Vector3(transform.position.x, 0.19f, transform.position.z);
		
		// 카메라가 카드를 포착한다.
		int cullingMask = Singleton<AnimationManager>.GetInstance.NGUICamera.GetComponent<Camera>().cullingMask;
		// The UI camera is hidden by clearing its culling mask during the close-up, and the saved
		// mask is restored afterwards.
		Singleton<AnimationManager>.GetInstance.NGUICamera.GetComponent<Camera>().cullingMask = 0;
		Singleton<BattleHistoryControl>.GetInstance.gameObject.SetActive(false);
		
		GameObject.Find("BlackBG").GetComponent<UIBlackBG>().ControlBlackSprite(true);
		
		Singleton<EffectManager>.GetInstance.ZoomCamera(transform.position, true, 1.8f, 0.4f, iTween.EaseType.easeOutCubic);
		
		yield return new WaitForSeconds(0.5f);
		
		string evolutionSPriteName = string.Empty;
		
		if(Singleton<GameData>.GetInstance._languageEnum == GameElements.en_language.Korean)
		{
			evolutionSPriteName = "text_evolution2";
		}
		else if(Singleton<GameData>.GetInstance._languageEnum == GameElements.en_language.English)
		{
			evolutionSPriteName = "text_evolution";
		}
		
		Singleton<BattleManager>.GetInstance.spritel_evolution.spriteName = evolutionSPriteName;
		Singleton<BattleManager>.GetInstance.spritel_evolution.GetComponent<TweenPosition>().ResetToBeginning();
		Singleton<BattleManager>.GetInstance.spritel_evolution.GetComponent<TweenPosition>().PlayForward();
		
		SetVisibleEvolutionGage(false);
		// Swaps the visible model; creature3D must already hold the next phase's object.
		creature3D[evolutionPhase].SetActive(false);
		
		evolutionPhase ++;
		
		creature3D[evolutionPhase].SetActive(true);
		
		if(information[evolutionPhase].type == CardElements.en_type.item)
		{
			Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Effect_Battle_ItemCardSet", 0.001f, 1));
		}
		else
		{
			Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Effect_Battle_SummonCardSet", 0.001f, 1));
		}

		Time.timeScale = 0.7f;
		
		// SummonEffect is not awaited, so it overlaps the stat refresh and the animation.
		StartCoroutine(Singleton<EffectManager>.GetInstance.SummonEffect(this, true));
		
		RefreshStatsUI();
		
		StartCoroutine(Singleton<AnimationManager>.GetInstance.CreatureAction(
			creature3D[evolutionPhase].transform,
			AnimationManager.en_action.meta01));
		
		yield return StartCoroutine(Singleton<AudioManager>.GetInstance.SetCreatureAudioClip(
			information[evolutionPhase].type,
			information[evolutionPhase].attribute,
			information[evolutionPhase].sound,
			information[evolutionPhase].subSeq,
			AnimationManager.en_action.meta01));
		
		yield return new WaitForSeconds(1.0f);
		
		Time.timeScale = ConfigGame.battleSpeed;
		
		Singleton<EffectManager>.GetInstance.ZoomCamera(transform.position, false, 1.8f, 0.4f, iTween.EaseType.easeOutCubic);
		GameObject.Find("BlackBG").GetComponent<UIBlackBG>().ControlBlackSprite(false);
		
		yield return new WaitForSeconds(0.3f);
		
		Singleton<AnimationManager>.GetInstance.NGUICamera.GetComponent<Camera>().cullingMask = cullingMask;
		Singleton<BattleHistoryControl>.GetInstance.gameObject.SetActive(true);
		
		// The new skills are activated and summon-timed skills fire, as on a summon.
		for(int i = 0; i < skillList.Count; i++)
		{
			//ActiveSkillProc를 해버리면 소화 포효가 발동 되기 때문에 ActiveSkill을 호출 해서 
			//AddSkillEffect와  RemoveSkillEffect로 상태 변화를 추가, 제거함.
			yield return StartCoroutine(skillList[i].ActiveSkill());
		}

		List<Skill> preActiveSkillList = skillList.FindAll( delegate(Skill s)
		                                                          	{
																		return s._skill.type == SkillElements.en_type_Skill.activeSummon;
		                                                          	});
		for(int i = 0; i < preActiveSkillList.Count; i++)
		{
			yield return StartCoroutine(preActiveSkillList[i].ActiveSkillProc(true));
		}
		
		// The card is then checked for extinction, since the health difference between phases can
		// be negative.
		yield return StartCoroutine(Singleton<BattleManager>.GetInstance.ExtinctionProc(gameObject));
		isEvolutionShowing = false;
	}
	
	/// <summary>
	/// Extincts the animation.
	/// </summary>
	/// <returns>
	/// The animation.
	/// </returns>
	/// <param name='zoneIndex'>
	/// Zone index.
	/// </param>
	public IEnumerator ExtinctionAnimation(BattleBoard.en_zoneIndex zoneIndex)
	{
		// Removes the card from the zone named by zone_index, not by the parameter; the parameter
		// only picks the animation.
		WrapperList zone = BattleBoard.FindZone(zone_index);
		zone._zone.Remove(gameObject);
		
		Singleton<AudioManager>.GetInstance.StartCoroutine(
			Singleton<AudioManager>.GetInstance.SetAudioClip("Effect_Battle_DeathSummon", 0.001f, 1));
		
		//드래그하거나 핸드에서 취소 될때
		if(zoneIndex == BattleBoard.en_zoneIndex.ZoneMyHand || zoneIndex == BattleBoard.en_zoneIndex.none
			|| zoneIndex == BattleBoard.en_zoneIndex.ZoneOpHand || zoneIndex == BattleBoard.en_zoneIndex.ZoneOpDeck)
		{
			// From hand, deck or none, an unused card is reactivated if needed and plays the
			// litter animation; a used card only waits one second.
			if(isUsed == false)
			{
				if(!gameObject.activeSelf)
					gameObject.SetActive(true);
				
				yield return StartCoroutine(Singleton<AnimationManager>.GetInstance.CardLitterAnimation(gameObject));
			}
			else
			{
				yield return new WaitForSeconds(1.0f);
			}
		}
		else
		{
			// A summoned card plays the disable effect, plus the death-trace effect if it has any
			// extinction skill, then sinks by 1.4.
			if(information[evolutionPhase].isSummon) //소환되어진 카드가 소환 몬스터 이면
			{
				Singleton<AssetManager>.GetInstance.LoadEffect("01_Disable_0", null, 
					transform.position+Vector3.up*-0.2f, false, true,true,GameUtiles.en_layer.none);
				
				yield return new WaitForSeconds(0.2f);
				
				for(int i=0; i<skillList.Count; i++)
				{
					if(skillList[i]._skill.type == SkillElements.en_type_Skill.activeExtinction)
					{
						yield return new WaitForSeconds(0.4f);
						
						Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("11_Traceofdeath", 0.001f, 1));
						
						Singleton<AssetManager>.GetInstance.LoadEffect("11_Traceofdeath", null, 
							deathTraceIcon.transform.position, false, true,true,GameUtiles.en_layer.Default);
						break;
					}
				}
				
				yield return new WaitForSeconds(0.5f);
			
				transform.position += Vector3.down*1.4f;
			}
		}
		
		yield return null;
	}
	
	/// <summary>
	/// 카드가 소멸 될 때
	/// </summary>
	/// <returns>
	/// The extinction.
	/// </returns>
	public IEnumerator Extinction()
	{
		// For a card, in order: move to the tomb, fire extinction skills, disable effect events,
		// re-run auras unless the card is magic, destroy skills, drop the evolution condition and
		// restore the scale captured before the move. Summon cards then raise their events, and
		// finally the card moves from the pending extinction list to the finished one.
		if(gameObject.CompareTag(BattleManager.en_tag.card.ToString()))
		{
			Vector3 beforeScale = transform.localScale;
			
			if(owner == BattleManager.en_tamer.myTamer)
			{
				Singleton<BattleBoard>.GetInstance.MoveCard(gameObject, BattleBoard.en_zoneIndex.ZoneMyTomb, -1);
			}
			else if(owner == BattleManager.en_tamer.opponentTamer)
			{
				Singleton<BattleBoard>.GetInstance.MoveCard(gameObject, BattleBoard.en_zoneIndex.ZoneOpTomb, -1);
			}
			
			for(int i=0; i<skillList.Count; i++)
			{
				if(skillList[i]._skill.type == SkillElements.en_type_Skill.activeExtinction)
				{
					yield return StartCoroutine(skillList[i].ActiveSkillProc(true));
				}
			}
			
			for(int i=0; i<skillEffectList.Count; i++)
			{
				skillEffectList[i].DisabledEvent();
			}
			
			//Aura
			if(GetCardType() != CardElements.en_type.magic)
			{
				yield return StartCoroutine(AuraProc());
			}
			
			int j;
			
			for(int i=0; i<skillList.Count; i++)
			{
				yield return StartCoroutine(skillList[j=i--].DestroySkill());
				// Stats are redrawn after each skill is destroyed.
				RefreshStatsUI();
			}
			
			//에볼루션 파기.
			if(_evolutionCondition != null)
			{
				yield return StartCoroutine(_evolutionCondition.DestroyCondition());
				Destroy(_evolutionCondition);
				_evolutionCondition = null;
			}
			
			SetVisibleEvolutionGage(false);
			
			//애니 살짝 초기화
			transform.localScale = beforeScale;
			
			// CallConditionEvent skips the card's own skills here if it is still pending or at 0
			// health, because the card leaves preExtinctionList only after this block.
			if(information[evolutionPhase].isSummon)
			{
				yield return StartCoroutine(CallEvolutionEvent(EvolutionTable.en_condition.minionExtinction));
				yield return StartCoroutine(CallConditionEvent(SkillElements.en_timing.extinction, null));
			}

			BattleData.preExtinctionList.Remove(gameObject);
			BattleData.finishExtinctionList.Add(gameObject);
		}
		else if(gameObject.CompareTag(BattleManager.en_tag.tamer.ToString()))
		{
			//게임 승패를 가림.
			BattleData.preExtinctionList.Remove(gameObject);
			// A tamer's extinction ends the game in favour of the other side; a tamer whose owner
			// is none falls to the else branch, so my side wins.
			BattleData.finishExtinctionList.Add(gameObject);
			
			if(owner == BattleManager.en_tamer.myTamer)
			{
				yield return StartCoroutine(Singleton<BattleManager>.GetInstance.EndGame(BattleManager.en_tamer.opponentTamer));
			}
			else
			{
				yield return StartCoroutine(Singleton<BattleManager>.GetInstance.EndGame(BattleManager.en_tamer.myTamer));
			}
		}
	}
	
	void OnDestroy()
	{
		// Drops the object from the shared card and extinction lists so that they hold no
		// destroyed objects.
		if(BattleBoard._allCard.Contains(gameObject))
		{
			BattleBoard._allCard.Remove(gameObject);
		}
		
		if(BattleData.preExtinctionList.Contains(gameObject))
		{
			BattleData.preExtinctionList.Remove(gameObject);
		}
		
		if(BattleData.finishExtinctionList.Contains(gameObject))
		{
			BattleData.finishExtinctionList.Remove(gameObject);
		}
	}
}
