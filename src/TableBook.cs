/*
 * Serializable structs that each carry one row of card, skill, evolution or tamer skill data, with
 * a constructor that assigns every field from its matching parameter. Skill data nests: SkillInfo
 * holds a SkillConditionInfo, a Skill and an array of SkillActionInfo. Each action holds an
 * effect, a target, a cancel condition, a particle set and a ValueInfo array, and the effect
 * carries its own SkillParticleInfo. Fields are typed with the CardTable, SkillTable and
 * EvolutionTable enums.
 */
using UnityEngine;


/// <summary>
/// As a struct, default(Card_Info) leaves every enum at 0 rather than none (-1), so type reads
/// dragon, attribute non_Attribute and grade starter, and its strings are null. The constructor's
/// parameters follow CardTable.en_cardTable order rather than field order. disassemble and
/// manufacture come right after grade, cost sits in mana's place, and attackPoint, healthPoint and
/// activePoint stand where that enum has ATK, HP and AP.
/// </summary>
[System.Serializable]
public struct Card_Info
{
	public int seq;
	public int subSeq;
	public int seasonSet;
	public int align;
	public string cardName;
	public CardTable.en_type type;
	public CardTable.en_attribute attribute;
	public CardTable.en_grade grade;
	public int cost;
	public int attackPoint;
	public int healthPoint;
	public int activePoint;
	public int limitQuantity;
	public int evolution;
	public string skills;
	public bool disassemble;
	public bool manufacture;
	public bool isSummon;
	public string image;
	public string creature;
	public string sound;
	public string story;
	public string attackTime;
	
	/// <summary>
	/// Arguments are positional, so swapping two bools or two ints, such as cost and attackPoint,
	/// still compiles.
	/// </summary>
	public Card_Info (int seq, int subSeq, int seasonSet, int align, string cardName, CardTable.en_type type, CardTable.en_attribute attribute, 
		CardTable.en_grade grade, bool disassemble, bool manufacture, int cost, int attackPoint, int healthPoint, int activePoint, int limitQuantity, int evolution, string skills, 
		bool isSummon, string image, string creature, string sound, string story, string attackTime)
	{
		this.seq = seq;
		this.subSeq = subSeq;
		this.seasonSet = seasonSet;
		this.align = align;
		this.cardName = cardName;
		this.type = type;
		this.attribute = attribute;
		this.grade = grade;
		this.cost = cost;
		this.attackPoint = attackPoint;
		this.healthPoint = healthPoint;
		this.activePoint = activePoint;
		this.limitQuantity = limitQuantity;
		this.evolution = evolution;
		this.skills = skills;
		this.disassemble = disassemble;
		this.manufacture = manufacture;
		this.isSummon = isSummon;
		this.image = image;
		this.creature = creature;
		this.sound = sound;
		this.story = story;
		this.attackTime = attackTime;
	}
}

/// <summary>
/// Copying a SkillInfo copies castCondition by value but shares the action array with the source,
/// so editing an element through one copy changes the other.
/// </summary>
[System.Serializable]
public struct SkillInfo
{
	public int seq;
	public string name;
	public string comment;
	public SkillTable.en_type_Skill 		type;
	public SkillConditionInfo 				castCondition;
	public SkillActionInfo[]				action;
	public Skill											linkSkill;
	
	public SkillInfo (int seq, string name, string comment, SkillTable.en_type_Skill type, SkillConditionInfo castCondition, SkillActionInfo[] action, Skill linkSkill)
	{
		this.seq 					= seq;
		this.name 					= name;
		this.comment 				= comment;
		this.type 					= type;
		this.castCondition 			= castCondition;
		this.action 				= action;
		this.linkSkill 				= linkSkill;
	}
}

/// <summary>
/// Serves both as a skill's cast condition and as an action's cacelCondition. probability is a
/// plain int with no range enforced here.
/// </summary>
[System.Serializable]
public struct SkillConditionInfo
{
	public int seq;
	public int probability;
	public SkillTable.en_owner owner;
	public SkillTable.en_target target;
	public SkillTable.en_timing timing;
	public SkillTable.en_condition condition;
	
	public SkillConditionInfo (int seq, int probability, SkillTable.en_owner owner, SkillTable.en_target target, SkillTable.en_timing timing, SkillTable.en_condition condition)
	{
		this.seq 				= seq;
		this.probability 		= probability;
		this.owner 				= owner;
		this.target 			= target;
		this.timing 			= timing;
		this.condition 			= condition;
	}
};


/// <summary>
/// effect, target, cacelCondition and particle are struct copies. valueInfo is the only
/// reference-typed field, so copies of an action share it.
/// </summary>
[System.Serializable]
public struct SkillActionInfo
{
	public int seq;
	public SkillTable.en_type_Action 				type;
	public SkillTable.en_action 				 	action;
	public SkillEffectInfo 					 			effect;
	public ValueInfo[] 						 			valueInfo;
	public SkillTargetInfo 						 	target;
	public SkillConditionInfo 					cacelCondition;
	public SkillParticleInfo 					 	particle;
	
	public SkillActionInfo (int seq, SkillTable.en_type_Action type, SkillTable.en_action action, SkillEffectInfo effect, ValueInfo[] valueInfo, SkillTargetInfo target, SkillConditionInfo cacelCondition, SkillParticleInfo particle)
	{
		this.seq 					= seq;
		this.type 					= type;
		this.action 				= action;
		this.effect 				= effect;
		this.valueInfo 				= valueInfo;
		this.target 				= target;
		this.cacelCondition 		= cacelCondition;
		this.particle 				= particle;
	}
};

/// <summary>
/// Describes a particle sequence in three stages, start, move and end. Each stage has the same six
/// fields: flow, name, position, subPosition, time and sound. A default instance has every enum at
/// 0 (single, start, oneSelf, center) instead of none.
/// </summary>
[System.Serializable]
public struct SkillParticleInfo
{
	public int seq;
	public SkillTable.en_Skill_Particle_type type;
	public SkillTable.en_Skill_Particle_flow start_flow;
	public string start_name;
	public SkillTable.en_Skill_Particle_position start_position;
	public SkillTable.en_Skill_Particle_subPosition start_subPosition;
	public float start_time;
	public string start_sound;
	public SkillTable.en_Skill_Particle_flow move_flow;
	public string move_name;
	public SkillTable.en_Skill_Particle_position move_position;
	public SkillTable.en_Skill_Particle_subPosition move_subPosition;
	public float move_time;
	public string move_sound;
	public SkillTable.en_Skill_Particle_flow end_flow;
	public string end_name;
	public SkillTable.en_Skill_Particle_position end_position;
	public SkillTable.en_Skill_Particle_subPosition end_subPosition;
	public float end_time;
	public string end_sound;
	/// <summary>
	/// Parameters come in the same start, move, end grouping as the fields, with eighteen stage
	/// values after seq and type.
	/// </summary>
	public SkillParticleInfo(int seq, SkillTable.en_Skill_Particle_type type
	                         , SkillTable.en_Skill_Particle_flow start_flow, string start_name, SkillTable.en_Skill_Particle_position start_position, SkillTable.en_Skill_Particle_subPosition start_subPosition, float start_time, string start_sound
	                         , SkillTable.en_Skill_Particle_flow move_flow, string move_name, SkillTable.en_Skill_Particle_position move_position, SkillTable.en_Skill_Particle_subPosition move_subPosition, float move_time, string move_sound
	                         , SkillTable.en_Skill_Particle_flow end_flow, string end_name, SkillTable.en_Skill_Particle_position end_position, SkillTable.en_Skill_Particle_subPosition end_subPosition, float end_time, string end_sound)
	{
		this.seq				= seq;
		this.type 				= type;
		
		this.start_flow			= start_flow;
		this.start_name 		= start_name;
		this.start_position 	= start_position;
		this.start_subPosition 	= start_subPosition;
		this.start_time 		= start_time;
		this.start_sound 		= start_sound;
		
		this.move_flow			= move_flow;
		this.move_name			= move_name;
		this.move_position		= move_position;
		this.move_subPosition	= move_subPosition;
		this.move_time			= move_time;
		this.move_sound			= move_sound;
		
		this.end_flow			= end_flow;
		this.end_name			= end_name;
		this.end_position		= end_position;
		this.end_subPosition	= end_subPosition;
		this.end_time			= end_time;
		this.end_sound			= end_sound;
	}
};

/// <summary>
/// Unlike the other row structs, this one has no seq. It pairs a reference source with an
/// en_valueSign operator (addition, subtraction, multiplication or division) and an int operand,
/// and SkillActionInfo keeps an array of these.
/// </summary>
[System.Serializable]
public struct ValueInfo
{
	public SkillTable.en_refValue refValue;
	public SkillTable.en_valueSign valueSign;
	public int value;
	
	public ValueInfo (SkillTable.en_refValue refValue, SkillTable.en_valueSign valueSign, int value)
	{
		this.refValue = refValue;
		this.valueSign = valueSign;
		this.value = value;
	}
};

/// <summary>
/// This particle set is separate from the particle in the SkillActionInfo that holds the effect, so
/// one action can carry two particle sets.
/// </summary>
[System.Serializable]
public struct SkillEffectInfo
{
	public int seq;
	public SkillTable.en_type_Effect 				type;
	public string											comment;
	public string											comment_detail;
	public SkillTable.en_duplication 			duplication;
	public SkillParticleInfo						particle;
	public string											sound;
	
	public SkillEffectInfo (int seq, SkillTable.en_type_Effect type, string comment, string comment_detail, SkillTable.en_duplication duplication
	                        , SkillParticleInfo particle, string sound)
	{
		this.seq 					= seq;
		this.type 					= type;
		this.comment 					= comment;
		this.comment_detail 				= comment_detail;
		this.duplication 			= duplication;
		this.particle 				= particle;
		this.sound 					= sound;
	}
};

/// <summary>
/// attribute uses SkillTable.en_targetAttribute, which shares values 0 to 6 with
/// CardTable.en_attribute, but value 7 is exceptFire here and holy there.
/// </summary>
[System.Serializable]
public struct SkillTargetInfo
{
	public int seq;
	public SkillTable.en_owner owner;
	public SkillTable.en_targetCount count;
	public SkillTable.en_targetCondition condition;
	public SkillTable.en_targetPosition position;
	public SkillTable.en_targetAttribute attribute;
	public SkillTable.en_target target;
	
	public SkillTargetInfo (int seq, SkillTable.en_owner owner, SkillTable.en_targetCount count, SkillTable.en_targetCondition condition, 
	                        SkillTable.en_targetPosition position, SkillTable.en_targetAttribute attribute, SkillTable.en_target target)
	{
		this.seq 				= seq;
		this.owner 				= owner;
		this.count 				= count;
		this.condition 			= condition;
		this.position 			= position;
		this.attribute 			= attribute;
		this.target 			= target;
	}
};

/// <summary>
/// Unlike the other structs, the fields use an underscore prefix. _caster reuses
/// SkillTable.en_owner while _condition comes from EvolutionTable, and _probability is an int with
/// no range enforced here.
/// </summary>
[System.Serializable]
public struct EvolutionInfomation
{
	public int												_sequenceNO;
	public string											_evolutionText;
	
	public SkillTable.en_owner 				_caster;
	public EvolutionTable.en_condition			_condition;
	public int												_probability;
	
	public EvolutionInfomation (int sequenceNO, string evolutionText, SkillTable.en_owner caster, EvolutionTable.en_condition condition, int probability)
	{
		this._sequenceNO			= sequenceNO;
		this._evolutionText			= evolutionText;
		
		this._caster				= caster;
		this._condition				= condition;
		this._probability			= probability;
	}
};

/// <summary>
/// Fields follow CardTable.en_tamerSkillTable order from seq to level, with openingLevel in level's
/// place; that enum's image column has no field here. skillSeq is stored as an int, not a
/// SkillInfo.
/// </summary>
[System.Serializable]
public struct Tamer_SkillInformation
{
	public int										sequenceNO;
	public CardTable.en_attribute			attribute;
	public CardTable.en_grade				grade;
	public string									skillName;
	public int										skillSeq;
	public int										mana;
	public int										openingLevel;
	
	public Tamer_SkillInformation(int sequenceNO, CardTable.en_attribute attribute, CardTable.en_grade grade, string skillName, int skillSeq, int mana, int openingLevel)
	{
		this.sequenceNO = sequenceNO;
		this.attribute = attribute;
		this.grade = grade;
		this.skillName = skillName;
		this.skillSeq = skillSeq;
		this.mana = mana;
		this.openingLevel = openingLevel;
	}
};
