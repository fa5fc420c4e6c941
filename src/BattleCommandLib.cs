/*
 * Maps short battle command strings to handler coroutines that subclasses implement. The
 * constructor fills the static dic_BattleCommand with sixteen entries. Each key is bound to an
 * override on the instance being constructed, so a dispatcher can look up an incoming command name
 * and run the returned cmdDelegate on its data string.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public abstract class BattleCommandLib : MonoBehaviour {	
	/// <summary>
	/// Each handler takes the command's payload as a raw string and returns a coroutine; parsing is
	/// left to the override.
	/// </summary>
	public delegate IEnumerator cmdDelegate(string data);
	
	private readonly string _cmd_DragonFighting = "df";
	private readonly string _cmd_ExitRoom = "er";
	private readonly string _cmd_UseCard = "uc";
	private readonly string _cmd_UseTamerSkill = "uts";
	private readonly string _cmd_StartCardReturnDeck = "scrd";
	private readonly string _cmd_ReturnDeckCard = "rdc";
	private readonly string _cmd_SelectTargetCard = "stc";
	private readonly string _cmd_AttackCard = "ac";
	private readonly string _cmd_GameResult = "gr";
	private readonly string _cmd_OpAbstentionGame = "oag";
	private readonly string _cmd_Emotion = "emo";
	private readonly string _cmd_TimerTick = "tick";
	private readonly string _cmd_YourTurn = "yt";
	private readonly string _cmd_EndTurn = "et";
	private readonly string _cmd_TimeOver = "timeOver";
	private readonly string _cmd_LoginGame = "login_game";
	

	/// <summary>
	/// Readonly field initializers run before this body, so the keys are set when used. The static
	/// dictionary is replaced on every construction and always holds the most recently constructed
	/// instance's handlers. Add would throw ArgumentException on a repeated key.
	/// </summary>
	public BattleCommandLib()
	{
		dic_BattleCommand = new Dictionary<string, Delegate>();
		dic_BattleCommand.Add( _cmd_LoginGame               , new cmdDelegate(CMDF_LoginGame            ));
		dic_BattleCommand.Add( _cmd_DragonFighting          , new cmdDelegate(CMDF_DragonFighting       ));
		dic_BattleCommand.Add( _cmd_ExitRoom                , new cmdDelegate(CMDF_ExitRoom             ));
		dic_BattleCommand.Add( _cmd_UseCard                 , new cmdDelegate(CMDF_UseCard              ));	
		dic_BattleCommand.Add( _cmd_Emotion                 , new cmdDelegate(CMDF_Emotion              ));	
		dic_BattleCommand.Add( _cmd_UseTamerSkill           , new cmdDelegate(CMDF_UseTamerSkill        ));	
		dic_BattleCommand.Add( _cmd_StartCardReturnDeck     , new cmdDelegate(CMDF_StartCardReturnDeck  ));
		dic_BattleCommand.Add( _cmd_ReturnDeckCard          , new cmdDelegate(CMDF_ReturnDeckCard       ));
		dic_BattleCommand.Add( _cmd_SelectTargetCard        , new cmdDelegate(CMDF_SelectTargetCard     ));
		dic_BattleCommand.Add( _cmd_AttackCard              , new cmdDelegate(CMDF_AttackCard           ));
		dic_BattleCommand.Add( _cmd_GameResult              , new cmdDelegate(CMDF_GameResult           ));
		dic_BattleCommand.Add( _cmd_OpAbstentionGame        , new cmdDelegate(CMDF_OpAbstentionGame     ));
		dic_BattleCommand.Add( _cmd_TimerTick               , new cmdDelegate(CMDF_TimerTick            ));
		dic_BattleCommand.Add( _cmd_YourTurn                , new cmdDelegate(CMDF_YourTurn             ));
		dic_BattleCommand.Add( _cmd_TimeOver                , new cmdDelegate(CMDF_TimeOver             ));
		dic_BattleCommand.Add( _cmd_EndTurn                 , new cmdDelegate(CMDF_EndTurn              ));	
	}

	/// <summary>
	/// One abstract handler per key above; the delegates reach the subclass overrides through
	/// virtual dispatch.
	/// </summary>
	protected abstract IEnumerator CMDF_DragonFighting(string data);
	protected abstract IEnumerator CMDF_ExitRoom(string data);
	protected abstract IEnumerator CMDF_UseCard(string data);
	protected abstract IEnumerator CMDF_UseTamerSkill(string data);
	protected abstract IEnumerator CMDF_StartCardReturnDeck(string data);
	protected abstract IEnumerator CMDF_ReturnDeckCard(string data);
	protected abstract IEnumerator CMDF_SelectTargetCard(string data);
	protected abstract IEnumerator CMDF_AttackCard(string data);
	protected abstract IEnumerator CMDF_GameResult(string data);
	protected abstract IEnumerator CMDF_OpAbstentionGame(string data);
	protected abstract IEnumerator CMDF_Emotion(string data);
	protected abstract IEnumerator CMDF_TimerTick(string data);
	protected abstract IEnumerator CMDF_YourTurn(string data);
	protected abstract IEnumerator CMDF_EndTurn(string data);
	protected abstract IEnumerator CMDF_TimeOver(string data);
	protected abstract IEnumerator CMDF_LoginGame(string data);

	/// <summary>
	/// Values are stored as Delegate, so callers must cast to cmdDelegate or use DynamicInvoke; it
	/// stays null until the first instance is constructed.
	/// </summary>
	public static Dictionary<string, Delegate> dic_BattleCommand = null;
}
