using UnityEngine;
using System;
using System.Collections.Generic;
using WebSocketSharp;
using MiniJSON;

/// <summary>
/// Chat connection. Each frame is {"name": event, "args": [json text]}: "join", "msg" and
/// "channel" go out, and "msg" and "err" come back and wait in getRecviedData() for
/// ChattingControl.
/// </summary>
public class ChattingManager : Singleton<ChattingManager>
{
	public enum chatType
	{
		global,
		system,
		item,
		notice,
		whisper,
		friendBattle
	}

	public class ChatEvent
	{
		public string name;
		public List<object> args;
	}

	public static WebSocket socketIO;

	public GameObject Chattingobj;

	/// <summary>
	/// Friend battle channel given by the lobby server (fcc).
	/// </summary>
	public int tempChannel;

	public int channel = 1;
	private int prevChannel = -1;

	private Dictionary<string, string> joinData;
	private Queue<ChatEvent> q_Arrived = new Queue<ChatEvent>();
	private Queue<ChatEvent> q_Received = new Queue<ChatEvent>();

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public void StartChattingServer()
	{
		OnApplicationQuit();
		socketIO = new WebSocket(ConfigGame.ChatserverAddress.Replace("http://", "ws://") + "/chat");
		socketIO.OnOpen += OnOpenChat;
		socketIO.OnMessage += OnReceiveChat;
	}

	/// <summary>
	/// Joining is sent on every open, so a reconnect joins the same channel again.
	/// </summary>
	public void joinChat(Dictionary<string, string> data)
	{
		joinData = data;
		if (socketIO == null) {
			StartChattingServer();
		}

		if (socketIO.ReadyState == WebSocketState.Open) {
			OnOpenChat(socketIO, EventArgs.Empty);
		} else {
			socketIO.Connect();
		}
	}

	private void OnOpenChat(object sender, EventArgs e)
	{
		if (joinData == null) {
			return;
		}

		Dictionary<string, object> param = new Dictionary<string, object>();
		foreach (KeyValuePair<string, string> pair in joinData) {
			param[pair.Key] = pair.Value;
		}
		param["channel"] = channel;
		Emit("join", param);
	}

	/// <summary>
	/// Runs on the socket's thread: the event is only queued here.
	/// </summary>
	private void OnReceiveChat(object sender, MessageEventArgs e)
	{
		Dictionary<string, object> frame = Json.Deserialize(e.Data) as Dictionary<string, object>;
		if (frame == null || !(frame["args"] is List<object>)) {
			return;
		}

		ChatEvent chatEvent = new ChatEvent();
		chatEvent.name = frame["name"].ToString();
		chatEvent.args = (List<object>)frame["args"];
		lock (q_Arrived) {
			q_Arrived.Enqueue(chatEvent);
		}
	}

	public Queue<ChatEvent> getRecviedData()
	{
		lock (q_Arrived) {
			while (q_Arrived.Count > 0) {
				q_Received.Enqueue(q_Arrived.Dequeue());
			}
		}
		return q_Received;
	}

	public void SendPacket(chatType type, string message)
	{
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("type", type.ToString());
		param.Add("msg", message);
		if (joinData != null) {
			param.Add("nickname", joinData["nickname"]);
			param.Add("userno", joinData["userno"]);
		}
		Emit("msg", param);
	}

	/// <summary>
	/// -1 leaves the current channel for the one before it.
	/// </summary>
	public void ChangeChannel(int _channel)
	{
		if (_channel < 0) {
			channel = prevChannel;
			prevChannel = -1;
		} else if (_channel != channel) {
			prevChannel = channel;
			channel = _channel;
		}

		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("channel", channel);
		Emit("channel", param);
	}

	public chatType ChattingType(string type)
	{
		return Enum.IsDefined(typeof(chatType), type) ? (chatType)Enum.Parse(typeof(chatType), type) : chatType.system;
	}

	private void Emit(string name, Dictionary<string, object> param)
	{
		if (socketIO == null || socketIO.ReadyState != WebSocketState.Open) {
			return;
		}

		Dictionary<string, object> frame = new Dictionary<string, object>();
		frame.Add("name", name);
		frame.Add("args", new List<object> { Json.Serialize(param) });
		socketIO.Send(Json.Serialize(frame));
	}

	public void CreateChattingObject()
	{
		if (Chattingobj == null)
		{
			Chattingobj = Instantiate(Resources.Load("Prefabs/Lobby/Chatting")) as GameObject;
			Chattingobj.transform.parent = transform;
			Chattingobj.transform.localPosition = new Vector3(-5000, 0, 0);
		}
	}

	public void OnApplicationQuit()
	{
		if (socketIO != null && socketIO.ReadyState == WebSocketState.Open) {
			socketIO.CloseAsync();
		}
	}
}
