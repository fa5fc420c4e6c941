/*
 * Defines the card data enumerations and turns card type, attribute and grade values into display
 * text or asset name strings. The two type and attribute text helpers read the language string
 * from the GameData singleton and compare it with the Korean and English names of
 * GameElements.en_language, returning an empty string for any other language. The frame and rank
 * helpers ignore language and map each enum value to a fixed name. GetCardSkillText joins the
 * comments of a skill list.
 */
using UnityEngine;

public class CardTable {

	public enum en_cardview {
		none = -1,
		card_back = 0,
		card_front,
		card_spine,
		card_creature,
		card_trap
	}

	/// <summary>
	/// Values run consecutively from seq = 0 to attackTime = 22.
	/// </summary>
	public enum en_cardTable {
		seq	= 0,
		subSeq,
		seasonSet,
		align,
		name,
		type,
		attribute,
		grade,
		disassemble,
		manufacture,
		mana,
		ATK,
		HP,
		AP,
		limit,
		evolution,
		skill,
		summon,
		image,
		creature,
		sound,
		story,
		attackTime
	};

	public enum en_type {
		none = -1,
		dragon = 0,
		monster,
		magic,
		item,
		trap
	};

	/// <summary>
	/// The integer switch in GetCardAttributeTextKorean relies on these values: fire = 1, water =
	/// 2, earth = 3, wind = 4, light = 5, dark = 6; holy = 7 and chaos = 8 have no case there and
	/// give an empty string.
	/// </summary>
	public enum en_attribute {
		none = -1,
		non_Attribute = 0,
		fire,
		water,
		earth,
		wind,
		light,
		dark,
		holy,
		chaos
	};

	public enum en_grade {
		none = -1,
		starter = 0,
		normal,
		rare,
		epic,
		legendary,
		ultra,
		infinite,
		bigbang,
		genesist
	};

	public enum en_material {
		none = -1,
		normal = 0,
		silver,
		gold,
		prism
	};

	public enum en_tamerSkillTable {
		seq = 0,
		attribute,
		grade,
		skill_name,
		skill_seq,
		mana,
		level,
		image
	};

	public static string GetCardTypeText(en_type card_type)
	{
		string type_Text = string.Empty;

		// The language is compared as a string with the enum member's name, so _language must hold
		// exactly that spelling. The two checks are independent ifs and at most one can match,
		// leaving string.Empty for any other language.
		if (Singleton<GameData>.GetInstance._language.Equals (GameElements.en_language.Korean.ToString())) {

			switch (card_type) {
			case CardTable.en_type.none:
				type_Text = string.Empty;
				break;

			case CardTable.en_type.dragon:
				type_Text = "드래곤";
				break;

			case CardTable.en_type.monster:
				type_Text = "몬스터";
				break;

			case CardTable.en_type.magic:
				type_Text = "마법";
				break;

			case CardTable.en_type.item:
				type_Text = "아이템";
				break;

			case CardTable.en_type.trap:
				type_Text = "함정";
				break;

			}

		}

		if (Singleton<GameData>.GetInstance._language.Equals (GameElements.en_language.English.ToString())) {

			switch (card_type) {
			case CardTable.en_type.none:
				type_Text = string.Empty;
				break;
				
			case CardTable.en_type.dragon:
				type_Text = "Dragon";
				break;
				
			case CardTable.en_type.monster:
				type_Text = "Monster";
				break;
				
			case CardTable.en_type.magic:
				type_Text = "Spell";
				break;
				
			case CardTable.en_type.item:
				type_Text = "Item";
				break;
				
			case CardTable.en_type.trap:
				type_Text = "Trap";
				break;
				
			}

		}




		return type_Text;
	}

	public static string GetCardAttributeText(en_attribute card_attribute)
	{
		string attribute_Text = string.Empty;

		// none and non_Attribute both resolve to the etc frame, so no declared member gives an
		// empty result; only an undeclared cast value falls through to string.Empty.
		switch (card_attribute) {

		case CardTable.en_attribute.none:
			attribute_Text = "card_frame_top_etc";
			break;

		case CardTable.en_attribute.earth:
			attribute_Text = "card_frame_top_earth";
			break;
			
		case CardTable.en_attribute.fire:
			attribute_Text = "card_frame_top_fire";
			break;
			
		case CardTable.en_attribute.wind:
			attribute_Text = "card_frame_top_wind";
			break;
			
		case CardTable.en_attribute.water:
			attribute_Text = "card_frame_top_water";
			break;
			
		case CardTable.en_attribute.light:
			attribute_Text = "card_frame_top_light";
			break;
			
		case CardTable.en_attribute.dark:
			attribute_Text = "card_frame_top_dark";
			break;
			
		case CardTable.en_attribute.holy:
			attribute_Text = "card_frame_top_holy";
			break;
			
		case CardTable.en_attribute.chaos:
			attribute_Text = "card_frame_top_chaos";
			break;
					
		case CardTable.en_attribute.non_Attribute:
			attribute_Text = "card_frame_top_etc";
			break;

		}

		return attribute_Text;
	}

	/// <summary>
	/// Despite its name this also serves English, and it takes a raw int rather than en_attribute.
	/// Each label gets a [RRGGBB] prefix and a [-] suffix; for example 1 in English yields
	/// "[FF4040]Fire[-]". Inputs -1, 0, 7, 8 or any other value, or a language other than Korean or
	/// English, return an empty string.
	/// </summary>
	public static string GetCardAttributeTextKorean(int card_attribute)
	{
		string en_attribute_Text = string.Empty;
		
		if (Singleton<GameData>.GetInstance._language == GameElements.en_language.Korean.ToString()) {
			switch (card_attribute) {
				
			case -1:
				en_attribute_Text = string.Empty;
				break;
				
			case 3:
				en_attribute_Text = "[8B4513]땅[-]";
				break;
				
			case 1:
				en_attribute_Text = "[FF4040]불[-]";
				break;
				
			case 4:
				en_attribute_Text = "[BFEFFF]바람[-]";
				break;
				
			case 2:
				en_attribute_Text = "[1E90FF]물[-]";
				break;
				
			case 5:
				en_attribute_Text = "[FFEC8B]빛[-]";
				break;
				
			case 6:
				en_attribute_Text = "[838B83]어둠[-]";
				break;
				
			case 0:
				en_attribute_Text = "";
				break;
				
			}
		} 

		if (Singleton<GameData>.GetInstance._language == GameElements.en_language.English.ToString()) {
			switch (card_attribute) {
				
			case -1:
				en_attribute_Text = string.Empty;
				break;
				
			case 3:
				en_attribute_Text = "[8B4513]Earth[-]";
				break;
				
			case 1:
				en_attribute_Text = "[FF4040]Fire[-]";
				break;
				
			case 4:
				en_attribute_Text = "[BFEFFF]Wind[-]";
				break;
				
			case 2:
				en_attribute_Text = "[1E90FF]Water[-]";
				break;
				
			case 5:
				en_attribute_Text = "[FFEC8B]Light[-]";
				break;
				
			case 6:
				en_attribute_Text = "[838B83]Dark[-]";
				break;
				
			case 0:
				en_attribute_Text = "";
				break;
				
			}
		}
		
		return en_attribute_Text;
	}

	/// <summary>
	/// none returns null, while starter has no case and keeps the initial string.Empty, so callers
	/// must handle both null and empty. Other grades map to a rank name by colour; for example,
	/// epic gives card_rank_blue.
	/// </summary>
	public static string GetCardGradeText(en_grade card_grade)
	{
		string grade_Text = string.Empty;

		switch (card_grade) {

		case CardTable.en_grade.none:
			grade_Text = null;
			break;

		case CardTable.en_grade.normal:
			grade_Text = "card_rank_white";
			break;

		case CardTable.en_grade.rare:
			grade_Text = "card_rank_green";
			break;

		case CardTable.en_grade.epic:
			grade_Text = "card_rank_blue";
			break;

		case CardTable.en_grade.legendary:
			grade_Text = "card_rank_yellow";
			break;

		case CardTable.en_grade.ultra:
			grade_Text = "card_rank_red";
			break;
	
		case CardTable.en_grade.infinite:
			grade_Text = "card_rank_purple";
			break;
			
		case CardTable.en_grade.bigbang:
			grade_Text = "card_rank_black";
			break;
			
		case CardTable.en_grade.genesist:
			grade_Text = "card_rank_rainbow";
			break;
		}

		return grade_Text;
	}

	/// <summary>
	/// Does not check the language. Only the raw values -1, 2, 3, 5 and 8 are handled: -1 gives
	/// null, and every other value returns string.Empty.
	/// </summary>
	public static string GetCardGradeTextKorean(int card_grade)
	{
		string grade_Text = string.Empty;
		switch (card_grade) {

		case -1:
			grade_Text = null;
			break;

		case 2:
			grade_Text = "파워";
			break;

		case 3:
			grade_Text = "슈퍼";
			break;

		case 5:
			grade_Text = "울트라";
			break;

		case 8:
			grade_Text = "제네시스트";
			break;

		}

		return grade_Text;
	}

	/// <summary>
	/// magic uses the spell frame, and none or an undeclared value gives string.Empty.
	/// </summary>
	public static string GetCardTypeFrameName(CardTable.en_type card_type)
	{
		
		string frame_Shape_Name = string.Empty;
		
		switch (card_type) {
		case CardTable.en_type.none:
			frame_Shape_Name = string.Empty;
			break;

		case CardTable.en_type.dragon:
			frame_Shape_Name = "popup_dragon_frame";
			break;
			
		case CardTable.en_type.monster:
			frame_Shape_Name = "popup_monster_frame";
			break;
			
		case CardTable.en_type.magic:
			frame_Shape_Name = "popup_spell_frame";
			break;
			
		case CardTable.en_type.item:
			frame_Shape_Name = "popup_item_frame";
			break;
			
		case CardTable.en_type.trap:
			frame_Shape_Name = "popup_trap_frame";
			break;
			
		}

		return frame_Shape_Name;
	}

	/// <summary>
	/// Returns string.Empty for an empty list. Otherwise each skill's _skill.comment is wrapped in
	/// newlines and appended in list order, so two comments A and B give "\nA\n\nB\n", with a blank
	/// line between them.
	/// </summary>
	public static string GetCardSkillText(System.Collections.Generic.List<Skill> skill)
	{

		if(skill.Count == 0)
			return string.Empty;

		System.Text.StringBuilder builder = new System.Text.StringBuilder();

		for(int i = 0; i < skill.Count; i++)
		{
			builder.Append("\n" + skill[i]._skill.comment + "\n");
		}

		return builder.ToString();
	}

}
