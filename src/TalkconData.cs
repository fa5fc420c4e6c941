/*
 * Holds per-character lookup tables for the talk bubbles: sprite names, voice clip names and
 * localized texts, all indexed by the same slot number. The sprite and voice tables are set as
 * field initializers, but the text tables are filled only in Start, so text lookups made before
 * Start see null arrays. The three getters choose one of four tables from the en_character value
 * and then index into it. TalkconUI reads the texts and uses the two child-index constants to find
 * each bubble's label and sprite.
 */
using UnityEngine;
using static GameElements;

public class TalkconData : MonoBehaviour 
{
    /// <summary>
    /// Child index of a bubble's sprite. TALKCON_TEXT has no initializer and so stays 0, which
    /// makes the label child 0 and the sprite child 1.
    /// </summary>
    public readonly int TALKCON_ICON = 1;
    public readonly int TALKCON_TEXT;
    
    /// <summary>
    /// Twelve sprite names per character, where slots 6 to 11 reuse earlier sprites; for example,
    /// slot 7 for Ellun yields ch1_2, the same sprite as slot 1.
    /// </summary>
    public readonly string[] talkdonIconCH1 = new string[] { "ch1_1", "ch1_2", "ch1_3", "ch1_4", "ch1_5", "ch1_6", "ch1_2", "ch1_2", "ch1_2", "ch1_6", "ch1_6", "ch1_4" };

    public readonly string[] talkdonIconCH2 = new string[] { "ch2_1", "ch2_2", "ch2_3", "ch2_4", "ch2_5", "ch2_6", "ch2_2", "ch2_2", "ch2_2", "ch2_6", "ch2_6", "ch2_4" };

    public readonly string[] talkdonIconCH3 = new string[] { "ch3_1", "ch3_2", "ch3_3", "ch3_4", "ch3_5", "ch3_6", "ch3_2", "ch3_2", "ch3_2", "ch3_6", "ch3_6", "ch3_4" };

    public readonly string[] talkdonIconCH4 = new string[] { "ch4_1", "ch4_2", "ch4_3", "ch4_4", "ch4_5", "ch4_6", "ch4_2", "ch4_2", "ch4_2", "ch4_6", "ch4_6", "ch4_4" };


    /// <summary>
    /// Voice clip names in the same twelve slots. The first six do not follow slot order: slot 0
    /// maps to the clip ending in _5, and slot 1 maps to the one ending in _1.
    /// </summary>
    public readonly string[] talkconVoiceCH1 = new string[] { "char1_tockon_5", "char1_tockon_1", "char1_tockon_6", "char1_tockon_4", "char1_tockon_3", "char1_tockon_2", "char1_attack_1", "char1_attack_2", "char1_attack_3", "char1_cardempty", "char1_fewcard", "char1_wait"};

    public readonly string[] talkconVoiceCH2 = new string[] { "char2_tockon_5", "char2_tockon_1", "char2_tockon_6", "char2_tockon_4", "char2_tockon_3", "char2_tockon_2", "char2_attack_1", "char2_attack_2", "char2_attack_3", "char2_cardempty", "char2_fewcard", "char2_wait"};

    public readonly string[] talkconVoiceCH3 = new string[] { "char3_tockon_5", "char3_tockon_1", "char3_tockon_6", "char3_tockon_4", "char3_tockon_3", "char3_tockon_2", "char3_attack_1", "char3_attack_2", "char3_attack_3", "char3_cardempty", "char3_fewcard", "char3_wait"};

    public readonly string[] talkconVoiceCH4 = new string[] { "char4_tockon_5", "char4_tockon_1", "char4_tockon_6", "char4_tockon_4", "char4_tockon_3", "char4_tockon_2", "char4_attack_1", "char4_attack_2", "char4_attack_3", "char4_cardempty", "char4_fewcard", "char4_wait"};

    /// <summary>
    /// Six shared texts, filled in Start. InitTalkconUI reads one per sub bubble, so a group of
    /// more than six sub bubbles would index past the end.
    /// </summary>
    public string[] talkonText;
    /// <summary>
    /// Twelve texts per character in the same slot order as the icon and voice tables; they are
    /// filled in Start and read by GetTalkText.
    /// </summary>
    public string[] talkonTextTamer0;
    public string[] talkonTextTamer1;
    public string[] talkonTextTamer2;
    public string[] talkonTextTamer3;
    
    /// <summary>
    /// Fetches each text once through LocalizationManager, and the arrays keep the strings returned
    /// at that moment.
    /// </summary>
    void Start()
    {
        talkonText = new string[]
        {
            LocalizationManager.GetInstance.GetLanguageValue("Greetings"),
            LocalizationManager.GetInstance.GetLanguageValue("Thanks"),
            LocalizationManager.GetInstance.GetLanguageValue("Applaud"),
            LocalizationManager.GetInstance.GetLanguageValue("Laugh"),
            LocalizationManager.GetInstance.GetLanguageValue("Provoke"),
            LocalizationManager.GetInstance.GetLanguageValue("Confused")
        };

        talkonTextTamer0 = new string[]
        {
            LocalizationManager.GetInstance.GetLanguageValue("EllunTalkcon1"),
            LocalizationManager.GetInstance.GetLanguageValue("EllunTalkcon2"),
            LocalizationManager.GetInstance.GetLanguageValue("EllunTalkcon3"),
            LocalizationManager.GetInstance.GetLanguageValue("EllunTalkcon4"),
            LocalizationManager.GetInstance.GetLanguageValue("EllunTalkcon5"),
            LocalizationManager.GetInstance.GetLanguageValue("EllunTalkcon6"),
            LocalizationManager.GetInstance.GetLanguageValue("EllunTalkcon7"),
            LocalizationManager.GetInstance.GetLanguageValue("EllunTalkcon8"),
            LocalizationManager.GetInstance.GetLanguageValue("EllunTalkcon9"),
            LocalizationManager.GetInstance.GetLanguageValue("EllunTalkcon10"),
            LocalizationManager.GetInstance.GetLanguageValue("EllunTalkcon11"),
            LocalizationManager.GetInstance.GetLanguageValue("EllunTalkcon12"),
        };
        
        talkonTextTamer1 = new string[]
        {
            LocalizationManager.GetInstance.GetLanguageValue("Ruby1"),
            LocalizationManager.GetInstance.GetLanguageValue("Ruby2"),
            LocalizationManager.GetInstance.GetLanguageValue("Ruby3"),
            LocalizationManager.GetInstance.GetLanguageValue("Ruby4"),
            LocalizationManager.GetInstance.GetLanguageValue("Ruby5"),
            LocalizationManager.GetInstance.GetLanguageValue("Ruby6"),
            LocalizationManager.GetInstance.GetLanguageValue("Ruby7"),
            LocalizationManager.GetInstance.GetLanguageValue("Ruby8"),
            LocalizationManager.GetInstance.GetLanguageValue("Ruby9"),
            LocalizationManager.GetInstance.GetLanguageValue("Ruby10"),
            LocalizationManager.GetInstance.GetLanguageValue("Ruby11"),
            LocalizationManager.GetInstance.GetLanguageValue("Ruby12"),
        };
        
        talkonTextTamer2 = new string[]
        {
            LocalizationManager.GetInstance.GetLanguageValue("Stony1"),
            LocalizationManager.GetInstance.GetLanguageValue("Stony2"),
            LocalizationManager.GetInstance.GetLanguageValue("Stony3"),
            LocalizationManager.GetInstance.GetLanguageValue("Stony4"),
            LocalizationManager.GetInstance.GetLanguageValue("Stony5"),
            LocalizationManager.GetInstance.GetLanguageValue("Stony6"),
            LocalizationManager.GetInstance.GetLanguageValue("Stony7"),
            LocalizationManager.GetInstance.GetLanguageValue("Stony8"),
            LocalizationManager.GetInstance.GetLanguageValue("Stony9"),
            LocalizationManager.GetInstance.GetLanguageValue("Stony10"),
            LocalizationManager.GetInstance.GetLanguageValue("Stony11"),
            LocalizationManager.GetInstance.GetLanguageValue("Stony12"),
        };
        
        talkonTextTamer3 = new string[]
        {
            LocalizationManager.GetInstance.GetLanguageValue("Kir1"),
            LocalizationManager.GetInstance.GetLanguageValue("Kir2"),
            LocalizationManager.GetInstance.GetLanguageValue("Kir3"),
            LocalizationManager.GetInstance.GetLanguageValue("Kir4"),
            LocalizationManager.GetInstance.GetLanguageValue("Kir5"),
            LocalizationManager.GetInstance.GetLanguageValue("Kir6"),
            LocalizationManager.GetInstance.GetLanguageValue("Kir7"),
            LocalizationManager.GetInstance.GetLanguageValue("Kir8"),
            LocalizationManager.GetInstance.GetLanguageValue("Kir9"),
            LocalizationManager.GetInstance.GetLanguageValue("Kir10"),
            LocalizationManager.GetInstance.GetLanguageValue("Kir11"),
            LocalizationManager.GetInstance.GetLanguageValue("Kir12"),
        };
    }

    ///
    /// パブリック
    ///

    public string GetTalkText(en_character tamerChId, int index)
    {
        // Stays empty if tamerChId matches none of the four cases. An index outside 0 to 11 throws
        // instead.
        string returnText = string.Empty;

        switch (tamerChId)
        {
            // Ellun reads the Tamer0 table, Ruby Tamer1, Stony Tamer2 and Kir Tamer3, which is the
            // same order as the CH1 to CH4 tables used by the other two getters.
            case en_character.Ellun: returnText = talkonTextTamer0[index]; break;
            case en_character.Ruby: returnText = talkonTextTamer1[index]; break;
            case en_character.Stony: returnText = talkonTextTamer2[index]; break;
            case en_character.Kir: returnText = talkonTextTamer3[index]; break;
        }

        return returnText;
    }

    /// <summary>
    /// Returns the sprite name for a slot, or an empty string for an unlisted character. It works
    /// before Start because its tables are field initializers.
    /// </summary>
    public string GetIconName(en_character tamerChId, int iconId)
    {
        string returnText = string.Empty;   
        switch (tamerChId)
        {
            case en_character.Ellun: returnText = talkdonIconCH1[iconId]; break;
            case en_character.Ruby: returnText = talkdonIconCH2[iconId]; break;
            case en_character.Stony: returnText = talkdonIconCH3[iconId]; break;
            case en_character.Kir: returnText = talkdonIconCH4[iconId]; break;
        }

        return returnText;
    }

    /// <summary>
    /// iconId is the same slot number that GetIconName takes; for Ellun, slot 6 gives sprite ch1_2
    /// and clip char1_attack_1.
    /// </summary>
    public string GetVoiceName(en_character tamerChId, int iconId)
    {
        string returnText = string.Empty;   
        switch (tamerChId)
        {
            case en_character.Ellun: returnText = talkconVoiceCH1[iconId]; break;
            case en_character.Ruby: returnText = talkconVoiceCH2[iconId]; break;
            case en_character.Stony: returnText = talkconVoiceCH3[iconId]; break;
            case en_character.Kir: returnText = talkconVoiceCH4[iconId]; break;
        }

        return returnText;
    }

    
}
