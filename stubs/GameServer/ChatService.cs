// Stand-in for the game's chat server: "join" and "channel" place a member in a channel, and "msg"
// goes to everyone in the sender's channel, sender included. Frames are
// {"name": event, "args": [json text]}; errors go back as "err" with {"type": ...}.
using System.Collections.Generic;
using System.Linq;
using MiniJSON;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace GameServer
{
	public class ChatService : WebSocketBehavior
	{
		const int ChannelMax = 100;
		static readonly Dictionary<string, int> channels = new Dictionary<string, int>();

		public static string Frame(string name, Dictionary<string, object> args) =>
			Json.Serialize(LobbyService.O("name", name, "args", new List<object> { Json.Serialize(args) }));

		protected override void OnMessage(MessageEventArgs e)
		{
			var frame = Json.Deserialize(e.Data) as Dictionary<string, object>;
			var list = frame != null && frame.TryGetValue("args", out object a) ? a as List<object> : null;
			var args = list != null && list.Count > 0 ? Json.Deserialize(list[0].ToString()) as Dictionary<string, object> : null;
			if (args == null) return;
			string name = LobbyService.S(frame, "name");
			lock (channels)
			{
				bool joined = channels.TryGetValue(ID, out int mine);
				if (name == "join" || (name == "channel" && joined))
				{
					int ch = LobbyService.I(args, "channel", 1);
					if (ch >= 0 && ch != mine && channels.Values.Count(c => c == ch) >= ChannelMax)
						Send(Frame("err", LobbyService.O("type", "CHANNEL_MAX")));
					else
						channels[ID] = ch;
				}
				else if (name == "msg" && joined && mine >= 0)
				{
					string text = Frame("msg", args);
					foreach (var member in channels.Where(m => m.Value == mine).ToList())
						Sessions.SendTo(text, member.Key);
				}
				else
					Send(Frame("err", LobbyService.O("type", "DISCONNECT")));
			}
		}

		protected override void OnClose(CloseEventArgs e)
		{
			lock (channels) channels.Remove(ID);
		}
	}
}
