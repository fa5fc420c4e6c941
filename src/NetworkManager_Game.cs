/*
 * Owns the battle WebSocket and moves its traffic between the socket callbacks and Unity
 * coroutines. Incoming messages are sorted by "cmd" into q_Receive for battle commands and
 * q_ReceiveBattleTimerTick for "system" ticks, each guarded by a lock because callbacks and
 * coroutines both touch them. ProcBattlePacket dispatches one queued command at a time through
 * BattleCommandLib.dic_BattleCommand, gated by isNextDo, while ProcBattleTimer dispatches ticks
 * without a gate. Outgoing messages pass through Send into q_Send, which ProcSendPacket drains.
 * InitWebSocketGame must run before any connect or send.
 */
using UnityEngine;
using System.Collections;
using System;
using WebSocketSharp;
using MiniJSON;
using System.Collections.Generic;

/// <summary>
/// Network manager_ game.
/// </summary>
public class NetworkManager_Game : Singleton<NetworkManager_Game>
{
	public WebSocket ws_Game;

	/// <summary>
	/// Server battle commands and local copies from SelfReceive share this queue, so they are
	/// handled in arrival order.
	/// </summary>
	public Queue<string> q_Receive;

	public Queue<string> q_ReceiveBattleTimerTick;

	public Queue<string> q_Send;

	public IEnumerator battleCoroutine;
	
	public IEnumerator battleTimer;

	public Coroutine co_SendPacket;

	public bool isRunHeartBeat = false;

	/// <summary>
	/// Gate for ProcBattlePacket. It is false while a dispatched command runs and is set true by
	/// SendLoginPacket, the catch in ProcBattlePacket, and NetworkManager.SendEndGame.
	/// </summary>
	public bool isNextDo = false;

	public static int packetCount = 0;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake()
	{
		this.ws_Game = null;
		this.isRunHeartBeat = false;
		this.q_Send = new Queue<string>();
		this.q_Receive = new Queue<string>();
		this.q_ReceiveBattleTimerTick = new Queue<string>();

		// BattleCommandProc is looked up by type name and added only when not already on the
		// GameObject.
		if (gameObject.GetComponent("BattleCommandProc")==null) {
			gameObject.AddComponent<BattleCommandProc>();
		}

	}

	/// <summary>
	/// Inits the web socket game.
	/// When socket re connect, Call.
	/// </summary>
	/// <param name="address">Address.</param>
	public void InitWebSocketGame(string address)
	{
		// Builds a fresh socket and wires its handlers without connecting; connecting happens in
		// SocketConnect. The stored battle and timer coroutines are forgotten here.
		this.battleCoroutine = null;
		this.battleTimer = null;

		this.ws_Game = new WebSocket(address);
		ws_Game.OnMessage += OnReceiveGame;
		ws_Game.OnOpen += OnOpenGame;
		ws_Game.OnError += OnErrorGame;
		ws_Game.OnClose += OnCloseGame;
	}

	/// <summary>
	/// Raises the receive game event.
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="message">Message.</param>
	public void OnReceiveGame(object sender, MessageEventArgs message)
	{
		// "pong" replies are dropped. Any cmd other than battle or system also lands in q_Receive.
		string cmd = GetValueFromJson(message.Data, "cmd");

		if (cmd.Equals("pong")) {

		}
		else if(cmd.Equals(BattleData.en_packetType.battle.ToString()))
		{
			lock (q_Receive) { q_Receive.Enqueue(message.Data); }
		}
		else if(cmd.Equals(BattleData.en_packetType.system.ToString()))
		{
			lock (q_ReceiveBattleTimerTick) { q_ReceiveBattleTimerTick.Enqueue(message.Data); }
		}
		else
		{
			lock (q_Receive) { q_Receive.Enqueue(message.Data); }
		}
	}

	private IEnumerator ProcSendPacket()
	{
		while(true)
		{
			// Takes at most one queued message per frame. WebSocket_Game_SendMessage holds this
			// loop at least 0.5 s after each send, so queued packets leave at about two per
			// second.
			if( 0 < this.q_Send.Count)
			{
				yield return StartCoroutine(WebSocket_Game_SendMessage(q_Send.Dequeue()));
			}
			
			yield return null;
		}
	}

	/// <summary>
	/// 본인에게 보내기.
	/// </summary>
	/// <param name="message">Message.</param>
	public void SelfReceive(string message)
	{
		// Only messages whose cmd is "battle" are queued; others are ignored.
		string cmd = GetValueFromJson(message, "cmd");

		if (cmd.Equals("pong")) {
			
		}
		else if(cmd.Equals("battle"))
		{
			lock (q_Receive) { q_Receive.Enqueue(message); }
		}
		else
		{
		}
	}

	/// <summary>
	/// Procs the game packet.
	/// </summary>
	/// <returns>The game packet.</returns>
	public IEnumerator ProcBattlePacket()
	{

		while (true) {

			try
			{

				// Nothing is dequeued while isNextDo is false, so a running command holds back
				// every later packet until the gate reopens.
				if(q_Receive.Count > 0 && isNextDo)
				{
					string getData;
					lock (q_Receive) { getData = q_Receive.Dequeue(); }

					// 배틀 패킷
					string dataJson = GetValueFromJson(getData, "subcmd");
					Delegate dg ;
					if (dataJson != null && dataJson != string.Empty) 
					{
						// subcmd names the handler for battle packets, and packets without one
						// fall back to cmd. If neither finds a handler, the packet is dropped and
						// isNextDo stays true.
						if (BattleCommandLib.dic_BattleCommand.TryGetValue(GetValueFromJson(getData, "subcmd"), out dg)) {
							isNextDo = false;
							StartCoroutine((IEnumerator)dg.DynamicInvoke(new object[] {getData}));
						}
					}
					else
					{
						// 멀티배틀 code
						string cmd = GetValueFromJson(getData, "cmd");
						if (cmd != null && cmd != string.Empty) 
						{
							if (BattleCommandLib.dic_BattleCommand.TryGetValue(GetValueFromJson(getData, "cmd"), out dg)) {
								isNextDo = false;
								StartCoroutine((IEnumerator)dg.DynamicInvoke(new object[] {getData}));
							}
						}
					}
				}

				// After OnCloseGame sets the flag, the loop shows the popup once and ends.
				if(BattleManager.isDisconnectServer)
				{
					Singleton<GameUtiles>.GetInstance.TestPop();
					break;	
				}
			}
			catch(Exception e)
			{
				// An exception during lookup or start reopens the gate so the queue keeps moving.
				isNextDo = true;
			}
			yield return null;
		}

	}

	public IEnumerator ProcBattleTimer()
	{
		
		while (true) {
			
			try
			{
				
				if(q_ReceiveBattleTimerTick.Count > 0)
				{
					string getData;
					lock (q_ReceiveBattleTimerTick) { getData = q_ReceiveBattleTimerTick.Dequeue(); }
					
					// 배틀 패킷
					string dataJson = GetValueFromJson(getData, "subcmd");
					if (dataJson != null && dataJson != string.Empty) 
					{
						Delegate dg ;
						// Ticks skip the isNextDo gate, so a tick can run while a battle command
						// is in progress.
						BattleCommandLib.dic_BattleCommand.TryGetValue(GetValueFromJson(getData, "subcmd"), out dg);
						StartCoroutine((IEnumerator)dg.DynamicInvoke(new object[] {getData}));
					}
				}
			}
			catch(Exception e)
			{
				
			}
			yield return null;
		}
		
	}

	private IEnumerator WebSocket_Game_SendMessage(string message)
	{
		while (true) {
			
			if (ws_Game.ReadyState == WebSocketState.Open) {
				ws_Game.Send (message);
				yield return new WaitForSeconds (0.5f);
				break;
			} else {
				// A loading dialog shows while reconnecting. On success the loop comes around and
				// sends. If SocketConnect gives up, this message is not sent.
				Singleton<DialogManager>.GetInstance.EnabledLoadingDialog (DialogManager.en_loadingState.smallCircle);
				yield return StartCoroutine (SocketConnect ());
				
				if (ws_Game.ReadyState == WebSocketState.Open) {
					Singleton<DialogManager>.GetInstance.DisabledLoadingDialog ();
					yield return null;
				} else {
					Singleton<DialogManager>.GetInstance.DisabledLoadingDialog ();
					yield return null;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Connects.
	/// </summary>
	/// <returns>The connect.</returns>
	public IEnumerator SocketConnect()
	{
		bool isWork = true;
		int countAttempts = 0;
		// Makes up to 10 attempts, one second apart. When the tenth attempt fails, countAttempts
		// reaches 10 and the loop ends after its wait, about ten seconds in all.
		int OutCount = 10;

		do {
						
						ws_Game.Connect ();
						
						if (ws_Game.ReadyState != WebSocketState.Open) {
				countAttempts++;
							
				if (countAttempts >= OutCount) {
								isWork = false;
							}
				yield return new WaitForSeconds (1.0f);
						} else {
							isWork = false;
						}
						
						yield return null;
		} while(isWork);

	}


	/// <summary>
	/// Raises the open game event.
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="e">Event.</param>
	public void OnOpenGame(object sender, EventArgs e)
	{

		// The send loop starts on the first open and keeps running across reconnects; the heartbeat
		// starts on each open. Login is written straight to the socket ahead of queued packets.
		if (this.co_SendPacket == null)
			this.co_SendPacket = StartCoroutine(ProcSendPacket());

		SendLoginPacket();
		isRunHeartBeat = true;
		if (this.co_heartBeatGame != null)
			StopCoroutine(this.co_heartBeatGame);
		this.co_heartBeatGame = StartCoroutine(HeartBeat_Game());

	}

	private Coroutine co_heartBeatGame;

	public IEnumerator HeartBeat_Game()
	{
		int count = 0;
		System.Text.StringBuilder ping = new System.Text.StringBuilder();
		ping.Append("{\"cmd\":\"ping\",\"sub\":\"");
		ping.Append(count);
		ping.Append("\"}");

		while(this.isRunHeartBeat)
		{
			if (this.ws_Game.ReadyState == WebSocketState.Open) 
			{
				// The builder is reused. Each ping carries the next counter value, starting at 0,
				// every five seconds while the socket is open.
				ping.Length = 0;
				ping.Append("{\"cmd\":\"ping\",\"sub\":\"");
				ping.Append(count++);
				ping.Append("\"}");

				// Pings go through the send queue, so they wait behind any queued battle packets.
				this.Send(ping.ToString());
			}

			yield return new WaitForSeconds(5.0f);
		}
	}


	/// <summary>
	/// Raises the error game event.
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="e">Event.</param>
	public void OnErrorGame(object sender, WebSocketSharp.ErrorEventArgs e)
	{
				
	}

	/// <summary>
	/// Raises the close game event.
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="e">Event.</param>
	public void OnCloseGame(object sender, EventArgs e)
	{
		// The heartbeat loop ends at its next check, and ProcBattlePacket sees isDisconnectServer
		// on its next frame.
		this.isRunHeartBeat = false;
		BattleManager.isDisconnectServer = true;
	}

	public void Send(string message)
	{
		if (this.ws_Game != null) {
			if(this.ws_Game.ReadyState == WebSocketState.Open)
			{
				// Messages are queued only while the socket is open. Anything passed in while it
				// is closed, or before InitWebSocketGame, is not kept.
				this.q_Send.Enqueue(message);
			}
		}
	}

	public void SendLoginPacket()
	{
		// Login is written straight to the socket, ahead of anything in q_Send, and it opens the
		// isNextDo gate.
		ws_Game.Send(Singleton<GameData>.GetInstance._gameLoginPacket);
		isNextDo = true;
	}
	
	public string GetValueFromJson(string json, string key)
	{
		Dictionary<string, object> obj = Json.Deserialize(json) as Dictionary<string, object>;
		
		// Returns the value's text, or null when the key is absent.
		if (obj.ContainsKey(key)) {
			return obj[key].ToString();
		} else {
			return null;
		}
	}

	public IEnumerator SocketClose()
	{
		// Waits 0.1 s, then closes asynchronously with a normal close code.
		yield return new WaitForSeconds(0.1f);
		ws_Game.CloseAsync(CloseStatusCode.Normal);
	}
	public void OnApplicationQuit()
	{
		StopAllCoroutines();
		if (this.ws_Game != null) {
			if(this.ws_Game.ReadyState != WebSocketState.Closing &&
			   	this.ws_Game.ReadyState != WebSocketState.Closed)
			{
				this.ws_Game.CloseAsync();
			}
		}
		// Clears the reference held by Singleton<NetworkManager_Game>.
		Singleton<NetworkManager_Game>.instance = null;
	}
}
