/*
 * Defines the card data record and the enums and lookups that turn card values into labels or
 * sprite names. Struct_Card_Info holds one card's fixed data and is filled by a constructor whose
 * parameter order matches en_cardTable. The static helpers on CardElements map types, attributes
 * and grades to display text. Some of them choose Korean or English from GameData's language
 * setting, while the sprite-name lookups ignore language. GetCardSkillText joins the comment text
 * of a card's skills into one string.
 */
using UnityEngine;
using System.Collections.Generic;

using System.Text;

/// <summary>
/// 게임 내 카드 구조체.
/// </summary>
[System.Serializable()]
public struct Struct_Card_Info
{
    /// <summary>
    /// 넘버.
    /// </summary>
    public int seq;
    public int subSeq;
    public int seasonSet;
    public int align;

    /// <summary>
    /// 이름.
    /// </summary>
    public string cardName;

    /// <summary>
    /// 카드 타입.
    /// Dragon / Monster / Magic / Item / Trap.
    /// </summary>
    public CardElements.en_type type;

    /// <summary>
    /// 카드 속성.
    /// Fire / Water / Earth / Wind / Light / Dark.
    /// </summary>
    public CardElements.en_attribute attribute;

    /// <summary>
    /// 카드 등급.
    /// </summary>
    public CardElements.en_grade grade;

    /// <summary>
    /// 플레이 코스트.
    /// </summary>
    public int cost;

    /// <summary>
    /// 기본 공격력.
    /// </summary>
    public int attackPoint;

    /// <summary>
    /// 기본 체력.
    /// </summary>
    public int healthPoint;

    /// <summary>
    /// 어사인 포인트.
    /// </summary>
    public int activePoint;

    /// <summary>
    /// 몇 장까지 들고 갈수 있는지
    /// </summary>
    public int limitQuantity;

    public int evolution;

    /// <summary>
    /// The skills value is kept as one raw string, unlike the List&lt;Skill&gt; that
    /// GetCardSkillText takes.
    /// </summary>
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
    /// Parameters follow en_cardTable's order, not the field order: disassemble and manufacture
    /// come right after grade and before cost. Callers must pass values in that order, and swapping
    /// the two flags gives no compile error.
    /// </summary>
    public Struct_Card_Info(int seq, int subSeq, int seasonSet, int align, string cardName, CardElements.en_type type, CardElements.en_attribute attribute, CardElements.en_grade grade, bool disassemble, bool manufacture, int cost, int attackPoint, int healthPoint, int activePoint,
        int limitQuantity, int evolution, string skills, bool isSummon ,string image, string creature, string sound, string story, string attackTime)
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
};

public class CardElements 
{
    /// <summary>
    /// Each enum uses -1 for none and starts real values at 0. The int-based lookups below match on
    /// these casts, so casting none gives -1.
    /// </summary>
    public enum en_cardview { none = -1, card_back = 0, card_front, card_spine, card_creature, card_trap};

    public enum en_material { none = -1, normal = 0, silver, gold, prism };

    /// <summary>
    /// non_Attribute (0) is a separate value from none (-1), although GetCardAttributeText gives
    /// both the etc frame.
    /// </summary>
    public enum en_attribute { none = -1, non_Attribute, fire, water, earth, wind, light, dark, holy, chaos };

    /// <summary>
    /// Grades run from starter 0 to genesist 8; the two grade lookups each cover a different
    /// subset.
    /// </summary>
    public enum en_grade { none = -1, starter = 0, normal, rare, epic, legendary, ultra, infinite, bigbang, genesist };

    public enum en_type { none = -1, dragon = 0, monster, magic, item, trap };


    /// <summary>
    /// Returns the type label for Korean or English. Any other language leaves the empty string,
    /// and the two checks compare _language with the enum name's text, so at most one branch can
    /// match.
    /// </summary>
    public static string GetCardTypeText( en_type card_type )
    {
        string tempText = string.Empty;
        if ( Singleton<GameData>.GetInstance._language.Equals( GameElements.en_language.Korean.ToString( ) ) )
        {
            switch (card_type)
            {
                case CardElements.en_type.none:
                    tempText = string.Empty;
                    break;
                   
                case CardElements.en_type.dragon:
                    tempText = "드래곤";
                    break;
                    
                case CardElements.en_type.monster:
                    tempText = "몬스터";
                    break;
                    
                case CardElements.en_type.magic:
                    tempText = "마법";
                    break;
                    
                case CardElements.en_type.item:
                    tempText = "아이템";
                    break;

                case CardElements.en_type.trap:
                    tempText = "함정";
                    break;
            }
        }

        if ( Singleton<GameData>.GetInstance._language.Equals( GameElements.en_language.English.ToString( ) ) )
        {
            switch ( card_type )
            {
                case CardElements.en_type.none:
                    tempText = string.Empty;
                    break;

                case CardElements.en_type.dragon:
                    tempText = "Dragon";
                    break;

                case CardElements.en_type.monster:
                    tempText = "Monster";
                    break;

                case CardElements.en_type.magic:
                    // The magic type is labelled Spell in English, in line with the
                    // popup_spell_frame sprite from GetCardTypeFrameName.
                    tempText = "Spell";
                    break;

                case CardElements.en_type.item:
                    tempText = "Item";
                    break;

                case CardElements.en_type.trap:
                    tempText = "Trap";
                    break;
            }
        }


        return tempText;
    }

    /// <summary>
    /// Maps an attribute to its frame-top sprite name. Every defined value has a case, with none
    /// and non_Attribute sharing the etc sprite, so only a value outside the enum returns empty.
    /// </summary>
    public static string GetCardAttributeText( en_attribute card_attribute )
    {
        string tempText = string.Empty;

        switch ( card_attribute )
        {
            case CardElements.en_attribute.none:
                tempText = "card_frame_top_etc";
                break;

            case CardElements.en_attribute.earth:
                tempText = "card_frame_top_earth";
                break;

            case CardElements.en_attribute.fire:
                tempText = "card_frame_top_fire";
                break;

            case CardElements.en_attribute.wind:
                tempText = "card_frame_top_wind";
                break;

            case CardElements.en_attribute.water:
                tempText = "card_frame_top_water";
                break;

            case CardElements.en_attribute.light:
                tempText = "card_frame_top_light";
                break;

            case CardElements.en_attribute.dark:
                tempText = "card_frame_top_dark";
                break;
            case CardElements.en_attribute.holy:
                tempText = "card_frame_top_holy";
                break;
            case CardElements.en_attribute.chaos:
                tempText = "card_frame_top_chaos";
                break;
            case CardElements.en_attribute.non_Attribute:
                tempText = "card_frame_top_etc";
                break;
        }

        return tempText;
    }

    /// <summary>
    /// Serves both Korean and English and takes the attribute as an int. Each label is wrapped in
    /// an NGUI colour tag closed by [-]. None, non_Attribute, holy and chaos give the empty string,
    /// as does any other language.
    /// </summary>
    public static string GetCardAttributeTextKorean(int card_attribute)
    {
        string tempText = string.Empty;

        // Here == compares the strings by content, the same as the Equals calls in
        // GetCardTypeText.
        if ( Singleton<GameData>.GetInstance._language == GameElements.en_language.Korean.ToString( ) )
        {
            switch ( card_attribute )
            {
                case ( int )CardElements.en_attribute.none:
                    tempText = string.Empty;
                    break;

                case ( int )CardElements.en_attribute.earth:
                    tempText = "[8B4513]땅[-]";
                    break;

                case ( int )CardElements.en_attribute.fire:
                    tempText = "[FF4040]불[-]";
                    break;

                case ( int )CardElements.en_attribute.wind:
                    tempText = "[BFEFFF]바람[-]";
                    break;

                case ( int )CardElements.en_attribute.water:
                    tempText = "[1E90FF]물[-]";
                    break;

                case ( int )CardElements.en_attribute.light:
                    tempText = "[FFEC8B]빛[-]";
                    break;

                case ( int )CardElements.en_attribute.dark:
                    tempText = "[838B83]어둠[-]";
                    break;

                case ( int )CardElements.en_attribute.non_Attribute:
                    tempText = string.Empty;
                    break;
            }
        }

        if ( Singleton<GameData>.GetInstance._language == GameElements.en_language.English.ToString( ) )
        {
            switch ( card_attribute )
            {
                case ( int )CardElements.en_attribute.none:
                    tempText = string.Empty;
                    break;

                case ( int )CardElements.en_attribute.earth:
                    tempText = "[8B4513]Earth[-]";
                    break;

                case ( int )CardElements.en_attribute.fire:
                    tempText = "[FF4040]Fire[-]";
                    break;

                case ( int )CardElements.en_attribute.wind:
                    tempText = "[BFEFFF]Wind[-]";
                    break;

                case ( int )CardElements.en_attribute.water:
                    tempText = "[1E90FF]Water[-]";
                    break;

                case ( int )CardElements.en_attribute.light:
                    tempText = "[FFEC8B]Light[-]";
                    break;

                case ( int )CardElements.en_attribute.dark:
                    tempText = "[838B83]Dark[-]";
                    break;

                case ( int )CardElements.en_attribute.non_Attribute:
                    tempText = string.Empty;
                    break;
            }
        }
        return tempText;
    }
    

    /// <summary>
    /// Maps a grade to its rank sprite name. None returns null, while starter has no case and
    /// returns the empty string, so callers must handle both.
    /// </summary>
    public static string GetCardGradeText( en_grade card_grade )
    {
        string tempText = string.Empty;

        switch ( card_grade )
        {
            case CardElements.en_grade.none:
                tempText = null;
                break;

            case CardElements.en_grade.normal:
                tempText = "card_rank_white";
                break;

            case CardElements.en_grade.rare:
                tempText = "card_rank_green";
                break;

            case CardElements.en_grade.epic:
                tempText = "card_rank_blue";
                break;

            case CardElements.en_grade.legendary:
                tempText = "card_rank_yellow";
                break;

            case CardElements.en_grade.ultra:
                tempText = "card_rank_red";
                break;

            case CardElements.en_grade.infinite:
                tempText = "card_rank_purple";
                break;

            case CardElements.en_grade.bigbang:
                tempText = "card_rank_black";
                break;

            case CardElements.en_grade.genesist:
                tempText = "card_rank_rainbow";
                break;
        }

        return tempText;
    }

    /// <summary>
    /// Gives a label only for rare, epic, ultra and genesist; none yields null and every other
    /// grade the empty string. No language check is made, so the result ignores the language
    /// setting.
    /// </summary>
    public static string GetCardGradeTextKorean(int card_grade)
    {
        string tempText = string.Empty;

        switch ( card_grade )
        {
            case ( int )CardElements.en_grade.none:
                tempText = null;
                break;

            case ( int )CardElements.en_grade.rare:   // power.
                tempText = "파워";
                break;

            case ( int )CardElements.en_grade.epic:  // super.
                tempText = "슈퍼";
                break;

            case ( int )CardElements.en_grade.ultra:   // ultra.
                tempText = "울트라";
                break;

            case ( int )CardElements.en_grade.genesist: // genesist.
                tempText = "제네시스트";
                break;
        }

        return tempText;
    }

    /// <summary>
    /// Maps a type to its popup frame sprite; none gives the empty string.
    /// </summary>
    public static string GetCardTypeFrameName( en_type card_type )
    {
        string tempText = string.Empty;
        switch ( card_type )
        {
            case en_type.none:
                tempText = string.Empty;
                break;

            case en_type.dragon:
                tempText = "popup_dragon_frame";
                break;

            case en_type.monster:
                tempText = "popup_monster_frame";
                break;

            case en_type.magic:
                tempText = "popup_spell_frame";
                break;

            case en_type.item:
                tempText = "popup_item_frame";
                break;
            case en_type.trap:
                tempText = "popup_trap_frame";
                break;
        }

        return tempText;
    }

    /// <summary>
    /// Lists 23 columns in the same order as the Struct_Card_Info constructor's parameters. name
    /// pairs with cardName, mana with cost, ATK, HP and AP with the attack, health and active
    /// points, limit with limitQuantity, skill with skills, and summon with isSummon.
    /// </summary>
    public enum en_cardTable
    {
        seq
        ,subSeq
        ,seasonSet
        ,align
        ,name
        ,type
        ,attribute
        ,grade
        ,disassemble
        ,manufacture
        ,mana
        ,ATK
        ,HP
        ,AP
        ,limit
        ,evolution
        ,skill
        ,summon
        ,image
        ,creature
        ,sound
        ,story
        ,attackTime
    };

    /// <summary>
    /// Eight tamer-skill columns, which cast to ints 0 for seq through 7 for image.
    /// </summary>
    public enum en_tamerSkillTable
    {
        seq
        ,attribute
        ,grade
        ,skill_name
        ,skill_seq
        ,mana
        ,level
        ,image
    };

    /// <summary>
    /// Puts a newline before and after each skill's comment, so two skills A and B give a blank
    /// line between them. An empty list returns the empty string, and a null list throws at the
    /// Count check.
    /// </summary>
    public static string GetCardSkillText( List< Skill > skill )
    {
        if ( skill.Count == 0 )
            return string.Empty;
        
        StringBuilder tempSkillText = new StringBuilder( );
        for ( int i = 0; i < skill.Count; i++ )
        {
            tempSkillText.Append( "\n" + skill[ i ]._skill.comment + "\n" );
        }
        return tempSkillText.ToString( );
    }
}
