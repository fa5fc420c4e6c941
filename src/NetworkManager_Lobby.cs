using UnityEngine;
using System.Collections;
using System;
using WebSocketSharp;
using MiniJSON;
using System.Collections.Generic;

/// <summary>
/// Lobby socket. Replies run one at a time through LobbyCommandLib.dic_LobbyCommand; each handler
/// sets isNextDo back to true when it is done. A closed socket is opened again by the next send,
/// logging in again with the stored login packet once a login has succeeded.
/// </summary>
public class NetworkManager_Lobby : Singleton<NetworkManager_Lobby>
{
	public WebSocket ws_Lobby;

	public Queue<string> q_Receive;

	public Queue<string> q_Send;

	public bool isRunHeartBeat = false;

	public bool isNextDo = true;

	public bool isConnected = false;

	private Coroutine co_heartBeatLobby;

	private void Awake()
	{
		this.ws_Lobby = null;
		this.isRunHeartBeat = false;
		this.q_Send = new Queue<string>();
		this.q_Receive = new Queue<string>();

		if (gameObject.GetComponent("LobbyCommandProc")==null) {
			gameObject.AddComponent<LobbyCommandProc>();
		}
	}

	private void Start()
	{
		StartCoroutine(ProcLobbyPacket());
		StartCoroutine(ProcSendPacket());
	}

	public void InitWebSocketLobby(string address)
	{
		this.ws_Lobby = new WebSocket(address);
		ws_Lobby.OnMessage += OnReceiveLobby;
		ws_Lobby.OnClose += OnCloseLobby;
	}

	/// <summary>
	/// Runs on the socket's thread: the message is only queued here.
	/// </summary>
	public void OnReceiveLobby(object sender, MessageEventArgs message)
	{
		lock (q_Receive) {
			q_Receive.Enqueue(message.Data);
		}
	}

	public void OnCloseLobby(object sender, CloseEventArgs e)
	{
		if (sender == this.ws_Lobby) {
			this.isRunHeartBeat = false;
		}
	}

	/// <summary>
	/// Heartbeat replies are dropped, and so are commands with no handler, so neither holds the
	/// queue.
	/// </summary>
	public IEnumerator ProcLobbyPacket()
	{
		while (true)
		{
			string getData = null;
			lock (q_Receive) {
				if (isNextDo && q_Receive.Count > 0) {
					getData = q_Receive.Dequeue();
				}
			}

			string cmd = getData == null ? null : GetValueFromJson(getData, "cmd");
			Delegate dg;
			if (cmd != null && !cmd.Equals("pong") && LobbyCommandLib.dic_LobbyCommand.TryGetValue(cmd, out dg))
			{
				isNextDo = false;
				StartCoroutine((IEnumerator)dg.DynamicInvoke(new object[] {getData}));
			}
			yield return null;
		}
	}

	private IEnumerator ProcSendPacket()
	{
		while (true)
		{
			if (0 < this.q_Send.Count)
			{
				if (ws_Lobby.ReadyState != WebSocketState.Open)
				{
					yield return StartCoroutine(SocketConnect());

					if (ws_Lobby.ReadyState == WebSocketState.Open && isConnected) {
						ws_Lobby.Send(Singleton<GameData>.GetInstance._lobbyLoginPacket);
					}
				}

				string message = q_Send.Dequeue();
				if (ws_Lobby.ReadyState == WebSocketState.Open) {
					ws_Lobby.Send(message);
				}
			}

			yield return null;
		}
	}

	/// <summary>
	/// Up to 10 attempts, 1 second apart, each on a new socket unless another caller has opened
	/// one meanwhile. Connect blocks in websocket-sharp.
	/// </summary>
	public IEnumerator SocketConnect()
	{
		for (int countAttempts = 0; countAttempts < 10; countAttempts++)
		{
			if (ws_Lobby == null || ws_Lobby.ReadyState != WebSocketState.Open) {
				InitWebSocketLobby(ConfigGame.SERVER_ADDRESS);
				ws_Lobby.Connect();
			}

			if (ws_Lobby.ReadyState == WebSocketState.Open)
			{
				if (co_heartBeatLobby != null) {
					StopCoroutine(co_heartBeatLobby);
				}
				isRunHeartBeat = true;
				co_heartBeatLobby = StartCoroutine(HeartBeat_Lobby());
				yield break;
			}
			yield return new WaitForSeconds(1.0f);
		}
	}

	/// <summary>
	/// rut, rp and login go straight to the socket, ahead of anything queued.
	/// </summary>
	public IEnumerator DirectSendPacketToLobby(string message)
	{
		if (ws_Lobby == null || ws_Lobby.ReadyState != WebSocketState.Open) {
			yield return StartCoroutine(SocketConnect());
		}

		if (ws_Lobby.ReadyState == WebSocketState.Open) {
			ws_Lobby.Send(message);
		}
	}

	public IEnumerator HeartBeat_Lobby()
	{
		int count = 0;
		while (this.isRunHeartBeat)
		{
			yield return new WaitForSeconds(5.0f);

			if (this.isRunHeartBeat && this.ws_Lobby.ReadyState == WebSocketState.Open) {
				this.ws_Lobby.Send("{\"cmd\":\"ping\",\"sub\":\"" + (count++) + "\"}");
			}
		}
	}

	/// <summary>
	/// Messages are queued once a socket has been made; a closed socket is opened again to send
	/// them.
	/// </summary>
	public void Send(string message)
	{
		if (this.ws_Lobby != null) {
			this.q_Send.Enqueue(message);
		}
	}

	public string GetValueFromJson(string json, string key)
	{
		Dictionary<string, object> obj = Json.Deserialize(json) as Dictionary<string, object>;

		if (obj.ContainsKey(key)) {
			return obj[key].ToString();
		} else {
			return null;
		}
	}

	public IEnumerator SocketClose()
	{
		yield return new WaitForSeconds(0.1f);
		this.isRunHeartBeat = false;
		if (this.ws_Lobby != null) {
			ws_Lobby.CloseAsync(CloseStatusCode.Normal);
		}
	}

	public void OnApplicationQuit()
	{
		StopAllCoroutines();
		if (this.ws_Lobby != null) {
			if(this.ws_Lobby.ReadyState != WebSocketState.Closing &&
			   this.ws_Lobby.ReadyState != WebSocketState.Closed)
			{
				this.ws_Lobby.CloseAsync();
			}
		}
		Singleton<NetworkManager_Lobby>.instance = null;
	}
}
