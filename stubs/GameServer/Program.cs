// Stand-in for the game's lobby/battle/chat servers and the HTTP version check and notice list,
// on 127.0.0.1: ws://127.0.0.1:PORT/ (lobby), /battle, /chat; http://127.0.0.1:PORT/version, /notice.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using MiniJSON;
using WebSocketSharp.Server;
using static GameServer.LobbyService;

namespace GameServer
{
	public static class Program
	{
		public const string Host = "127.0.0.1";
		public static int Port = 9005, Major = 1, Minor = 29;

		public static void Main(string[] args)
		{
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--version" && i + 1 < args.Length)
				{
					var v = args[++i].Split('.');
					Major = int.Parse(v[0]);
					Minor = int.Parse(v[1]);
				}
				else if (int.TryParse(args[i], out int port)) Port = port;
			}
			Store.Init(FindCsv());
			var server = new HttpServer(IPAddress.Parse(Host), Port);
			server.Log.Output = (data, file) => { };
			server.AddWebSocketService<LobbyService>("/");
			server.AddWebSocketService<BattleService>("/battle");
			server.AddWebSocketService<ChatService>("/chat");
			EventHandler<HttpRequestEventArgs> answer = (s, e) =>
			{
				string path = e.Request.Url.AbsolutePath;
				bool english = (e.Request.QueryString["lang"] ?? "").ToUpperInvariant() == "EN";
				// A POST (the settings' version confirm) is answered with the version as plain text.
				byte[] body = Encoding.UTF8.GetBytes(e.Request.HttpMethod == "POST" ? Major + "." + Minor
					: Json.Serialize(path.StartsWith("/notice") ? Notices(english) : Version()));
				e.Response.ContentType = "application/json";
				e.Response.ContentEncoding = Encoding.UTF8;
				e.Response.ContentLength64 = body.Length;
				e.Response.OutputStream.Write(body, 0, body.Length);
				e.Response.Close();
			};
			server.OnGet += answer;
			server.OnPost += answer;
			server.Start();
			Console.WriteLine("GameServer listening on " + Host + ":" + Port + " (cards: " + Store.BoosterPool.Count + ")");
			var quit = new ManualResetEvent(false);
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; quit.Set(); };
			quit.WaitOne();
			server.Stop();
		}

		static string FindCsv()
		{
			string env = Environment.GetEnvironmentVariable("GAME_CSV");
			if (!string.IsNullOrEmpty(env) && Directory.Exists(env)) return env;
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppDomain.CurrentDomain.BaseDirectory })
				for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
				{
					string c = Path.Combine(d.FullName, "src", "Resources", "csv");
					if (Directory.Exists(c)) return c;
				}
			return null;
		}

		static object Version()
		{
			string http = "http://" + Host + ":" + Port;
			return O("rs", 0, "major", Major, "minor", Minor, "store", "googleplay", "notice", http + "/notice",
				"banner", O("img", "", "link", ""));
		}

		static object Notices(bool english)
		{
			lock (Store.Lock)
			{
				int players = Store.Accounts.Count, online = Store.Accounts.Values.Count(a => a.lobby != null || a.room != null);
				return O(
					"notice", new object[] { O("title", english ? "Test server: " + players + " players, " + online + " online" : "테스트 서버: 플레이어 " + players + "명, 접속 " + online + "명", "link", "", "new", 1) },
					"update", new object[] { O("title", (english ? "Version " : "버전 ") + Major + "." + Minor, "link", "", "new", 0) },
					"event", new object[0]);
			}
		}
	}
}
