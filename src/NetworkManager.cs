/*
 * Builds JSON command packets for the lobby and battle servers and hands each one to a socket
 * component on this GameObject, either compo_Lobby or compo_Game. Each packet is a dictionary with
 * a "cmd" key, an optional "subcmd" and usually a "param" dictionary, serialized with MiniJSON.
 * Card and skill actions are handled in two steps. First a copy in this player's zone frame goes
 * to compo_Game.SelfReceive so the local board applies it. Then ConvertZoneIndex mirrors the zones
 * and the server copy is sent. Most battle packets sent to the server are stamped with
 * packetCount, which rises by one per stamped packet.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MiniJSON;

public class NetworkManager : Singleton<NetworkManager>
{
	public enum en_socket
	{
		LobbySocket,
		GameSocket
	}

	/// <summary>
	/// Both fields are set in Awake from components on this GameObject, and every send method here
	/// dereferences one of them.
	/// </summary>
	public NetworkManager_Lobby compo_Lobby;
	public NetworkManager_Game compo_Game;

	/// <summary>
	/// Sequence number stamped into battle packets. Each stamped send post-increments it, so after
	/// Awake the first stamped packet carries 0 and the next carries 1. Self-received copies carry
	/// no count and don't advance it.
	/// </summary>
	public int packetCount;

	/// <summary>
	/// Asks the lobby to buy an item with "bi". For example, ssn 5 serializes as
	/// {"cmd":"bi","param":{"ssn":5}}.
	/// </summary>
	public void SendBuyItem(int ssn)
	{
		Dictionary<string,object> param = new Dictionary<string,object>();
		param.Add("ssn",ssn);
		Dictionary<string,object> obj = new Dictionary<string,object>();
		obj.Add("cmd","bi");
		obj.Add("param",param);
		this.compo_Lobby.Send(Json.Serialize(obj).ToString());

	}

	public void SendBuyItem(int ssn, string payload, int discount, int purchase)
	{
		Dictionary<string,object> param = new Dictionary<string,object>();
		param.Add("ssn",Singleton<ShopUI>.GetInstance.purchaseItemInfo._SSN);
		param.Add("payload",string.Empty);
		param.Add("discount",0);
		Dictionary<string,object> obj = new Dictionary<string,object>();
		obj.Add("cmd","bi");
		obj.Add("param",param);
		Singleton<NetworkManager>.GetInstance.compo_Lobby.Send(Json.Serialize(obj).ToString());
	}

	/// <summary>
	/// Sends "cpb" to the lobby with the battle type under "bt".
	/// </summary>
	public void SendCancelPartialBattle(int _battleType)
	{
		Dictionary<string,object> param = new Dictionary<string,object>();
		param.Add("bt",_battleType);
		Dictionary<string,object> obj = new Dictionary<string,object>();
		obj.Add("cmd","cpb");
		obj.Add("param",param);
		this.compo_Lobby.Send(Json.Serialize(obj).ToString());
	}

	/// <summary>
	/// Emote packet for the game socket. Unlike battle packets it sets "rs" to 0 and has no subcmd
	/// or packetCount.
	/// </summary>
	public void SendTalkonPacket(string talk_text,string iconName, string voiceName, int talkconIndex)
	{
		Dictionary<string,object> param = new Dictionary<string,object>();
		param.Add("talk_text",talk_text);
		param.Add("iconName",iconName);
		param.Add("voiceName",voiceName);
		param.Add("talkconIndex",talkconIndex);
		Dictionary<string,object> obj = new Dictionary<string,object>();
		obj.Add("cmd","emo");
		obj.Add("rs",0);
		obj.Add("param",param);
		this.compo_Game.Send(Json.Serialize(obj).ToString());
		
	}

	public void SendClientLog(string msg)
	{
		Dictionary<string,object> param = new Dictionary<string,object>();
		param.Add("msg",msg);
		Dictionary<string,object> obj = new Dictionary<string, object>();
		obj.Add("cmd", "clientLog");
		obj.Add("param", param);

		// The log goes to the game socket only inside the battle scene and outside practice mode.
		// The expected scene name is the Battle enum's numeric value followed by its name. In
		// every other case, practice battles included, the lobby socket gets it.
		if (Application.loadedLevelName.Equals(((int)GameElements.en_scene.Battle) + GameElements.en_scene.Battle.ToString())	&& GameData.GameMode != GameElements.en_mode.practice) {
			this.compo_Game.Send(Json.Serialize(obj).ToString());
		} else {
			this.compo_Lobby.Send(Json.Serialize(obj).ToString());
		}
	}

	public void SendVideoAdStatus(int state)
	{
		Dictionary<string,object> param = new Dictionary<string,object>();
		param.Add("state",state);
		Dictionary<string,object> obj = new Dictionary<string,object>();
		obj.Add("cmd","VideoAd");
		obj.Add("param",param);
		this.compo_Lobby.Send(Json.Serialize(obj).ToString());
	}

	/// <summary>
	/// Sends a bare "npc" command with no param dictionary.
	/// </summary>
	public void SendPostCount()
	{
		Dictionary<string,object> obj = new Dictionary<string,object>();
		obj.Add("cmd","npc");
		this.compo_Lobby.Send(Json.Serialize(obj).ToString());
	}

	public void SendClientStatus(bool isRun)
	{
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("isRun",isRun);
		Dictionary<string,object> obj = new Dictionary<string,object>();
		// MiniJSON writes an enum value as its name. So "cmd" becomes the text that
		// NetworkManager_Game compares against en_packetType.battle.ToString() and "battle".
		obj.Add("cmd",BattleData.en_packetType.battle);
		// Status packets are sent to the server only and are not stamped with packetCount.
		obj.Add("subcmd","status");
		obj.Add("param", param);
		
		this.compo_Game.Send(Json.Serialize(obj).ToString());
	}

	/// <summary>
	/// Only the card list goes out, as "sci". The zone argument is not put in the packet.
	/// </summary>
	public void SendStartCard(BattleBoard.en_zoneIndex zone, List<int> cardList)
	{
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("sci", cardList);
		
		Dictionary<string,object> obj = new Dictionary<string,object>();
		obj.Add("cmd",BattleData.en_packetType.battle);
		obj.Add("subcmd","scrd");
		obj.Add("param", param);
		obj.Add("packetCount",packetCount++);
		this.compo_Game.Send(Json.Serialize(obj).ToString());
	}

	public void SendUseCard(BattleBoard.en_zoneIndex selectCardZone,int selectCardIndex,BattleBoard.en_zoneIndex targetCardZone,int targetCardIndex)
	{
		//1. 무조건보냄.
		Dictionary<string,object> param = new Dictionary<string,object>();
		param.Add("sz",selectCardZone);
		param.Add("sci",selectCardIndex);
		param.Add("tz",targetCardZone);
		param.Add("tci",targetCardIndex);
		
		Dictionary<string,object> obj = new Dictionary<string,object>();
		obj.Add("cmd",BattleData.en_packetType.battle);
		obj.Add("subcmd","uc");
		obj.Add("param",param);
		// This local copy keeps the zones as this client sees them. SelfReceive queues it into
		// q_Receive, so the local board plays the action through the same dispatch path as server
		// packets.
		this.compo_Game.SelfReceive(Json.Serialize(obj).ToString());
		// Mirrors the zones for the server copy, e.g. ZoneMyBattle becomes ZoneOpBattle. Card
		// indices stay as they are.
		selectCardZone = ConvertZoneIndex(selectCardZone);
		targetCardZone = ConvertZoneIndex(targetCardZone);

		Dictionary<string,object> param2 = new Dictionary<string,object>();
		param2.Add("sz",selectCardZone);
		param2.Add("sci",selectCardIndex);
		param2.Add("tz",targetCardZone);
		param2.Add("tci",targetCardIndex);
		
		Dictionary<string,object> obj_2 = new Dictionary<string,object>();
		obj_2.Add("cmd",BattleData.en_packetType.battle);
		obj_2.Add("subcmd","uc");
		obj_2.Add("param",param2);
		// Only the server copy is stamped, so one action advances packetCount by one.
		obj_2.Add("packetCount",packetCount++);
		this.compo_Game.Send(Json.Serialize(obj_2).ToString());
	}

	public void SendUseTamerSkill(string nickName, BattleBoard.en_zoneIndex targetZone, int targetCardIndex)
	{
		Dictionary<string,object> param = new Dictionary<string,object>();
		param.Add("who", nickName);
		param.Add("tz",targetZone);
		param.Add("tci",targetCardIndex);
		
		Dictionary<string,object> obj = new Dictionary<string,object>();
		obj.Add("cmd",BattleData.en_packetType.battle);
		obj.Add("subcmd","uts");
		obj.Add("param",param);
		// Same two-step order as SendUseCard: the local copy first, then the server copy with the
		// target zone mirrored. "who" is the same in both.
		this.compo_Game.SelfReceive(Json.Serialize(obj).ToString());
		targetZone = ConvertZoneIndex(targetZone);
		
		Dictionary<string,object> param2 = new Dictionary<string,object>();
		param2.Add("who", nickName);
		param2.Add("tz",targetZone);
		param2.Add("tci",targetCardIndex);
		
		Dictionary<string,object> obj_2 = new Dictionary<string,object>();
		obj_2.Add("cmd",BattleData.en_packetType.battle);
		obj_2.Add("subcmd","uts");
		obj_2.Add("param",param2);
		obj_2.Add("packetCount",packetCount++);
		this.compo_Game.Send(Json.Serialize(obj_2).ToString());
	}

	public void SendAttackCard(BattleBoard.en_zoneIndex selectCardZone,int selectCardIndex,
	                           BattleBoard.en_zoneIndex targetCardZone,int targetCardIndex)
	{
		//1. 무조건보냄.
		Dictionary<string,object> param = new Dictionary<string,object>();
		param.Add("sz",selectCardZone);
		param.Add("sci",selectCardIndex);
		param.Add("tz",targetCardZone);
		param.Add("tci",targetCardIndex);
		
		Dictionary<string,object> obj = new Dictionary<string,object>();
		obj.Add("cmd",BattleData.en_packetType.battle);
		obj.Add("subcmd","ac");
		obj.Add("param",param);
		// The local copy must be queued before the zone variables are overwritten in place below.
		// Otherwise the local board would get mirrored zones.
		this.compo_Game.SelfReceive(Json.Serialize(obj).ToString());

		selectCardZone = ConvertZoneIndex(selectCardZone);
		targetCardZone = ConvertZoneIndex(targetCardZone);
		
		Dictionary<string,object> param2 = new Dictionary<string,object>();
		param2.Add("sz",selectCardZone);
		param2.Add("sci",selectCardIndex);
		param2.Add("tz",targetCardZone);
		param2.Add("tci",targetCardIndex);
		
		Dictionary<string,object> obj_2 = new Dictionary<string,object>();
		obj_2.Add("cmd",BattleData.en_packetType.battle);
		obj_2.Add("subcmd","ac");
		obj_2.Add("param",param2);
		obj_2.Add("packetCount",packetCount++);
		this.compo_Game.Send(Json.Serialize(obj_2).ToString());
	}
	
	public void SendSelectCard(BattleBoard.en_zoneIndex targetCardZone,int targetCardIndex)
	{
		//1. 무조건보냄.
		Dictionary<string,object> param = new Dictionary<string,object>();
		param.Add("tz",targetCardZone);
		param.Add("tci",targetCardIndex);
		
		Dictionary<string,object> obj = new Dictionary<string,object>();
		obj.Add("cmd",BattleData.en_packetType.battle);
		obj.Add("subcmd","stc");
		obj.Add("param",param);
		// "stc" carries only the target. The local copy keeps the original zone and the server
		// copy gets the mirrored one.
		this.compo_Game.SelfReceive(Json.Serialize(obj).ToString());
		targetCardZone = ConvertZoneIndex(targetCardZone);
		
		Dictionary<string,object> param2 = new Dictionary<string,object>();
		param2.Add("tz",targetCardZone);
		param2.Add("tci",targetCardIndex);
		
		Dictionary<string,object> obj_2 = new Dictionary<string,object>();
		obj_2.Add("cmd",BattleData.en_packetType.battle);
		obj_2.Add("subcmd","stc");
		obj_2.Add("param",param2);
		obj_2.Add("packetCount",packetCount++);
		this.compo_Game.Send(Json.Serialize(obj_2).ToString());
	}

	public void SendReturnCard(BattleBoard.en_zoneIndex selectCardZone,int selectCardIndex)
	{
		Dictionary<string,object> param = new Dictionary<string,object>();
		param.Add("sz",selectCardZone);
		param.Add("sci",selectCardIndex);
		
		Dictionary<string,object> obj = new Dictionary<string,object>();
		obj.Add("cmd",BattleData.en_packetType.battle);
		obj.Add("subcmd","rdc");
		obj.Add("param",param);
		// Return-card packets carry only the source zone and index, with the same
		// local-then-server order.
		this.compo_Game.SelfReceive(Json.Serialize(obj).ToString());
		selectCardZone = ConvertZoneIndex(selectCardZone);
		
		Dictionary<string,object> param2 = new Dictionary<string,object>();
		param2.Add("sz",selectCardZone);
		param2.Add("sci",selectCardIndex);
		
		Dictionary<string,object> obj_2 = new Dictionary<string,object>();
		obj_2.Add("cmd",BattleData.en_packetType.battle);
		obj_2.Add("subcmd","rdc");
		obj_2.Add("param",param2);
		obj_2.Add("packetCount",packetCount++);
		this.compo_Game.Send(Json.Serialize(obj_2).ToString());
	}

	/// <summary>
	/// The timer start goes only to the server and is stamped like other battle packets.
	/// </summary>
	public void SendStartTimer()
	{
		Dictionary<string,object> obj = new Dictionary<string,object>();
		obj.Add("cmd",BattleData.en_packetType.battle);
		obj.Add("subcmd","startTimer");
		obj.Add("packetCount",packetCount++);
		this.compo_Game.Send(Json.Serialize(obj).ToString());
	}

	/// <summary>
	/// Sends the turn end.
	/// </summary>
	public void SendEndTurn()
	{
		Dictionary<string,object> obj = new Dictionary<string,object>();
		obj.Add("cmd",BattleData.en_packetType.battle);
		obj.Add("subcmd","et");
		obj.Add("packetCount",packetCount++);
		// In practice mode the end-turn packet is also queued locally, already carrying its
		// packetCount. The server copy is sent in either mode.
		if (GameData.GameMode == GameElements.en_mode.practice) {

			this.compo_Game.SelfReceive(Json.Serialize(obj).ToString());
		}
		this.compo_Game.Send(Json.Serialize(obj).ToString());
	}

	public void SendEndGame(BattleManager.en_tamer winner)
	{
		Dictionary<string,object> param = new Dictionary<string,object>();
		// Any winner value other than opponentTamer is reported as a win for this player.
		param.Add("iw", winner == BattleManager.en_tamer.opponentTamer ? false : true);
		param.Add("an",Singleton<GameData>.GetInstance.user.accountNO);
		param.Add("hp",Singleton<BattleManager>.GetInstance.myTamerCompo.currentHealthPoint);
		param.Add("cr",Singleton<TurnManager>.GetInstance._turnCount);
		param.Add("csn",(Int32)Singleton<BattleData>.GetInstance._myCsn); // 사용한 태머 csn
		param.Add("giveUp", Singleton<BattleManager>.GetInstance.bMyForgive);
		// Mode is reported only for non-practice games.
		if (GameData.GameMode != GameElements.en_mode.practice) {
			param.Add("mode",(int)GameData.GameMode);
		}

		List<Dictionary<string,object>> param_2 = new List<Dictionary<string,object>>();
		// Each mission becomes {"m_no": index, "prog": current count}. An empty MissionList sends
		// an empty list.
		for(int i =0;i<Singleton<MissionManager>.GetInstance.MissionList.Count;i++)
		{
			Dictionary<string,object> param_MnP = new Dictionary<string, object>();
			param_MnP.Add("m_no",Singleton<MissionManager>.GetInstance.MissionList[i].MissionIdx);
			param_MnP.Add("prog",Singleton<MissionManager>.GetInstance.MissionList[i].CurCnt);
			param_2.Add(param_MnP);
		}
		param.Add("mission",param_2);

		// Practice results go to the lobby as "gr" with no packetCount. Other modes send a stamped
		// "eg" on the game socket.
		if (GameData.GameMode == GameElements.en_mode.practice) {
			Dictionary<string, object> obj_2 = new Dictionary<string, object>();
			obj_2.Add ("cmd", "gr");
			obj_2.Add ("param", param);
			this.compo_Lobby.Send (Json.Serialize (obj_2).ToString ());
		} else {
			Dictionary<string, object> obj = new Dictionary<string, object>();
			obj.Add ("cmd", "eg");
			obj.Add ("param", param);
			obj.Add("packetCount",packetCount++);
			// Battle packets still queued are discarded, and the gate is opened so
			// ProcBattlePacket dispatches the next packet that arrives. It does not wait for a
			// running command to release it.
			lock (this.compo_Game.q_Receive) { this.compo_Game.q_Receive.Clear(); }
			this.compo_Game.isNextDo=true;
			this.compo_Game.Send (Json.Serialize (obj).ToString ());
		}

	}

	/// <summary>
	/// Converts the zone index to the opponent's point of view.
	/// </summary>
	/// <returns>The zone index.</returns>
	/// <param name="index">Index.</param>
	public BattleBoard.en_zoneIndex ConvertZoneIndex(BattleBoard.en_zoneIndex index)
	{
		// Mirrors a zone between the two players' frames, e.g. ZoneOpTrap returns ZoneMyTrap. The
		// twelve listed zones map in pairs, so two calls return the input. Anything else, none
		// included, yields none.
		BattleBoard.en_zoneIndex result = BattleBoard.en_zoneIndex.none;
		switch (index) 
		{
		case BattleBoard.en_zoneIndex.ZoneMyDeck:
			result = BattleBoard.en_zoneIndex.ZoneOpDeck;
			break;
		case BattleBoard.en_zoneIndex.ZoneMyHand:
			result = BattleBoard.en_zoneIndex.ZoneOpHand;
			break;
		case BattleBoard.en_zoneIndex.ZoneMyBattle:
			result = BattleBoard.en_zoneIndex.ZoneOpBattle;
			break;
		case BattleBoard.en_zoneIndex.ZoneMyTamer:
			result = BattleBoard.en_zoneIndex.ZoneOpTamer;
			break;
		case BattleBoard.en_zoneIndex.ZoneMyTomb:
			result = BattleBoard.en_zoneIndex.ZoneOpTomb;
			break;
		case BattleBoard.en_zoneIndex.ZoneMyTrap:
			result = BattleBoard.en_zoneIndex.ZoneOpTrap;
			break;
		case BattleBoard.en_zoneIndex.ZoneOpDeck:
			result = BattleBoard.en_zoneIndex.ZoneMyDeck;
			break;
		case BattleBoard.en_zoneIndex.ZoneOpHand:
			result = BattleBoard.en_zoneIndex.ZoneMyHand;
			break;
		case BattleBoard.en_zoneIndex.ZoneOpBattle:
			result = BattleBoard.en_zoneIndex.ZoneMyBattle;
			break;
		case BattleBoard.en_zoneIndex.ZoneOpTamer:
			result = BattleBoard.en_zoneIndex.ZoneMyTamer;
			break;
		case BattleBoard.en_zoneIndex.ZoneOpTomb:
			result = BattleBoard.en_zoneIndex.ZoneMyTomb;
			break;
		case BattleBoard.en_zoneIndex.ZoneOpTrap:
			result = BattleBoard.en_zoneIndex.ZoneMyTrap;
			break;
		default:// unknown
			result = BattleBoard.en_zoneIndex.none;
			break;
		}
		
		return result;
	}

	private void Awake()
	{
		// Clears coroutines from an earlier run before wiring components. Both socket components
		// must sit on this GameObject, or the fields stay null.
		StopAllCoroutines();
		this.compo_Lobby = GetComponent<NetworkManager_Lobby>();
		this.compo_Game = GetComponent<NetworkManager_Game>();
		
		packetCount = 0;
		
		// The chat connection starts as soon as this manager wakes.
		Singleton<ChattingManager>.GetInstance.StartChattingServer();
	}

	public void OnApplicationQuit()
	{
		// Stops only this component's coroutines. The game socket is closed by
		// NetworkManager_Game's own OnApplicationQuit.
		StopAllCoroutines();
	}
}
