using UnityEngine;

public class SkillTable {
	
	#region 여러 Skill Table 파일 통합 관리
									
	/// <summary>
	/// both, player1 and player2 are 0, 1 and 2, because only none is pinned to -1.
	/// </summary>
	public enum en_caster {
		none = -1, 
		both, 
		player1, 
		player2
	}
	
	/// <summary>
	/// Column indices of the skill sheet; castCondition, action and linkSeq name the columns that
	/// point into the condition, action and linked skill records.
	/// </summary>
	public enum en_skillTable {
		seq = 0, 
		name,
		comment,
		type,
		castCondition,
		action,
		linkSeq
	};
	
	public enum en_Skill_Condition_Table {
		seq = 0, 
		probability, 
		owner,
		target, 
		timing, 
		condition
	};
	
	/// <summary>
	/// Column indices of the action sheet; keep them in step with the fields of SkillActionInfo.
	/// </summary>
	public enum en_Skill_Action_Table {
		seq = 0, 
		type, 
		action, 
		effect, 
		value, 
		target, 
		cancelCondition, 
		particle
	};
	
	public enum en_Skill_Effect_Table {
		seq = 0, 
		type, 
		comment, 
		comment_detail,
		duplication, 
		particle, 
		sound
	};
	
	/// <summary>
	/// Column indices of the particle sheet: a start, move and end group of six columns each, in
	/// the same order as the fields of SkillParticleInfo.
	/// </summary>
	public enum en_Skill_Particle_Table {
		seq = 0,
		type, 
		start_flow, 
		start_name,
		start_position,
		start_subPosition,
		start_time,
		start_sound, 
		move_flow, 
		move_name, 
		move_position,
		move_subPosition,
		move_time,
		move_sound, 
		end_flow, 
		end_name, 
		end_position,
		end_subPosition,
		end_time,
		end_sound

	};
	
	public enum en_Skill_Target_Table {
		seq = 0,
		owner,
		count,
		condition,
		position,
		attribute,
		target
	};
	
	/// <summary>
	/// The value_ref, value_sign and value columns fill ValueInfo.refValue, valueSign and value.
	/// </summary>
	public enum en_Skill_ValueInfo_Table {
		seq = 0,
		value_ref,
		value_sign,
		value
	}
	
	/// <summary>
	/// Starts at none = 0, unlike the other enums here, which use -1 for none, so the default value
	/// of the field already means no effect.
	/// </summary>
	public enum en_SkillEffect {
		none = 0,
		Guardian,
		doubleAttack,
		quickAttack,
		shield,               				// 데미지를 방어
		resurrection,						// 부활
		lifeRing,
		surpriseAttack,
		immoneWideDamage,					// 광역데미지 미적용
		immunePhysicalDamage, 				// 공격대미지 미적용
		immuneMagicDamage,					// 체력저하대미지 미적용
		ignoreGuardian,
		GuardianHunter,
		LockActive,              
		evasionAttack,
		IncreaseATK,
		DecreaseATK,
		IncreaseHP,
		DecreaseHP,
		ATK_HP,									// 체력과 공격력을 바꾼다
		IncreaseAP,
		DecreaseCost,
		controlOpponentCreature,
		LockEvolution,
		HPminusATKplus,
		Amnesia,									// 기억상실
		DrainLife,
		IncreaseMagicPower
	};
	
	public enum en_Skill_Particle_type {
		none = -1,
		single,
		wide
	}
	
	public enum en_Skill_Particle_flow {
		none = -1,
		start,
		move,
		end
	}
	
	public enum en_Skill_Particle_position {
		none = -1,
		oneSelf,
		target,
		targetZone,
		zoneCenter
	}
	
	public enum en_Skill_Particle_subPosition {
		none = -1,
		center,
		top,
		bottom,
		front,
		back,
		bottom_front
	}
	
	
	#region skill table
	
	public enum en_type_Skill {
		none = -1, 
		activeCondition, 
		activeExtinction, 
		activeSummon, 
		activeUnderAttack, 
		tamerSkill,
		linkSkill
	};
	
	public enum en_type_Action {
		none = -1, 
		passive, 
		castEffect, 
		aura
	};
	
	public enum en_type_Effect {
		none = -1, 
		buff, 
		deBuff
	};
	
	/// <summary>
	/// The stored integer is what gets serialized, so renumbering breaks saved data; both is 0 and
	/// oneself is 1.
	/// </summary>
	[System.Serializable]
	public enum en_owner {
		none = -1, 
		both, 
		oneself, 
		opponent
	};
	
	public enum en_targetPosition {
		none = -1, 
		deckZone, 
		handsZone, 
		battleZone, 
		tombZone,
		TrapZone
	};
	
	public enum en_target {
		none = -1,
		tamer_Creature,
		tamer,
		card,
		creature_oneself,
		creature_exceptOneself,
		oneself,
		dragon,
		monster,
		item,
		trap,
		attackTarget,
		nowSummon,
		magic,
		beforeTargetCard,
		guardian
	};
	
	public enum en_targetCount {
		none = -1, 
		all, 
		oneTarget, 
		randomOneTarget, 
		randomTwoTarget, 
		randomThreeTarget
	};
	
	public enum en_targetCondition {
		none = -1, 
		exceptOneself, 
		higherATK_HP, 
		exceptTarget, 
		exceptTamer, 
		haveDamage, 
		belowATK3, 
		guardian,
		higherATK5,
		higherCost5,
		belowMyATK
	};
	
	public enum en_targetAttribute {
		none = -1, 
		non_Attribute,
		fire, 
		water, 
		earth, 
		wind, 
		light, 
		dark, 
		exceptFire
	};
	
	public enum en_action {
		none= -1,
		damage,
		extinction,
		recall,
		addSkillEffect,
		shiftDamage,
		drawCard,
		getCard,
		recovery,
		transformation,
		attackOpponentTamer,
		drainLife,
		randomEnchantment,
		evolutionGageUP,
		resurrection,
		copyATK,
		copyHP,
		copyATK_HP,
		IncreaseAP
	};
	
	/// <summary>
	/// Names the source of an action's value; ValueInfo combines it with the sign and the number.
	/// </summary>
	public enum en_refValue {
		none = -1, 
		stats_ATK,                  	// 유니크 파라미터
		numberOfEarthMonster,			// 대지몬스터의 수
		numberOfFireCreature,			// 필드에 있는 불속성의 수
		attackToMeSummon,				// 공격중인 상대 카드
		attackSummonATK,				// 공격중인 상대 카드의 공격력
		numberOfWaterSummon,			// 물 속성 카드의 수
		countSummonExceptOneSelf,		// 나(자신)을 제외한 전체 소환체 수
		bombSeed,
		fireGuardian,					// 불가디언 수
		cost,							// 코스트
		copy, 							// 복사
		mana, 							// element
		myDamage,						// 발생한 대미지
		randomMagicCard,				// 핸즈에서 마법 카드를 1 장 고른다
		randomMonsterCard,				// 핸즈에서 몬스터 카드를 1 장 고른다
		targetATK,						// 워터버프나 불버프에서 상대 ATK 값을 구하기 위한 값
		countAnotherMySummon,			// 나를 제외한 나의 소환몬스터 수
		skill_0_2,              		// skill table 한정  0 ~ 2
		random_1_3,						// random 값 1 ~3
		MyMaxHP,
		zmeun,
		myNowHP,						// 현재 나의 HP
		evolutionGage,
		doubleCost,						// 코스트의 2배
		random_2_3,						// 2 ~3
		CountOpponentSummon				// OPenent 소환체가 2기 나왔을때
	}
	
	#endregion
	
	/// <summary>
	/// Operator applied between the referenced value and ValueInfo.value; with division, a zero
	/// value would divide by zero.
	/// </summary>
	public enum en_valueSign {
		none = -1, 
		addition, 
		subtraction, 
		multiplication, 
		division
	}
	
	/// <summary>
	/// Serialized by integer value; appending new timings at the end keeps existing data valid.
	/// </summary>
	[System.Serializable]
	public enum en_timing {
		none = -1, 
		evolutionTiming, 					// 진화 타이밍
		summon,								// 몬스터 소환
		startAttack,						// 공격 개시시
		endAttack,							// 공격 끝날 때
		startUnderAttack,					// 공격받을 때
		endUnderAttack,						// 공격 끝나고 나서
		extinction,							// 몬스터 소멸
		kill,								// 몬스터 처치
		healing,							// 회복시
		useCard,							// 카드 사용
		startTurn,							// 턴 개시시
		endTurn,							// 턴 종료시
		drawCardTiming,						// 카드 드로우 할때
		countTurn,							// 턴 숫자를 센다 (2턴을 경과 했을때 0)   부활체크 
		endCastMagic						// 마법 발동끝
	}
	
	public enum en_condition {
		none = -1, 
		probability, 											// 발동확률
		haveAP, 												// 행동력이 필요한가
		ifNotUnderAttack, 										// 지키는 몬스터가 없을때
		ifSummonAttributeIsEarth, 								// 소환 몬스터의 속성이 대지 인가
		extinctionCaster, 										// 소멸시킨 몬스터 
		nextOneTurn, 											// 마법를 표면 상태로 한 후, 바로 다음 턴인가
		NoFireDragonBattleZone, 								// 상대 몬스터 존에 불속성의 드래곤이 없을때
		NoEarthMonsterBattleZone, 								// 상대 몬스터 존에 대지 속성의 몬스터가 없을때
		bringDamage, 											// 대미지를 가하는 경우
		haveMana												// 진화 타이밍에 마나가 필요한가.  lightBreeding
	}
	
	public enum en_duplication {
		none = -1, 
		Impossible, 
		sameCaster_Impossible
	};
	
	// 파티클을 사용하는가
	public enum en_existParticle {
		notExist, 
		exist
	}
	
	/// <summary>
	/// Column order of the older particle sheet; its none has no -1 pin, unlike
	/// en_Skill_Particle_position.
	/// </summary>
	public enum en_particle {
		seq, 
		skillName, 
		effectName01, 
		position01, 
		effectName02, 
		position02, 
		effectTime
	};
	
	public enum en_particlePosition {
		none, 
		target, 
		self, 
		all, 
		opponentBattleZone, 
		myBattleZone
	}
	#endregion
	
}
