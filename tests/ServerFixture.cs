// Points the client at the server stand-in on a free loopback port before any test touches ConfigGame,
// starts that server in this process, and pumps engine frames until a condition holds.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;

namespace System.Runtime.CompilerServices
{
	/// <summary>
	/// The C# compiler recognizes this attribute by its full name, so this declaration is enough
	/// for it to run Init when the module is loaded.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	sealed class ModuleInitializerAttribute : Attribute { }
}

public class ServerFixture
{
	/// <summary>
	/// The directory one level above the folder this source file was compiled from, because
	/// CallerFilePath fills in that path at compile time.
	/// </summary>
	public static readonly string Root = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(Here()), ".."));
	public static int Port;

	static string Here([CallerFilePath] string file = "") { return file; }

	[ModuleInitializer]
	internal static void Init()
	{
		// Binding to port 0 makes the OS choose a free loopback port; the probe is stopped at once
		// so the server thread can bind that same port.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		Port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		string http = "http://127.0.0.1:" + Port;
		Environment.SetEnvironmentVariable("GAME_SERVER", "ws://127.0.0.1:" + Port + "/");
		Environment.SetEnvironmentVariable("CHAT_SERVER", http);
		Environment.SetEnvironmentVariable("VERSION_URL", http + "/version");
		Environment.SetEnvironmentVariable("NOTICE_URL", http + "/notice");
		Environment.SetEnvironmentVariable("GAME_CSV", Path.Combine(Root, "src", "Resources", "csv"));
		// The prefs directory is named after the port, so each run gets its own prefs.txt, the
		// file PlayerDriver.Start deletes to forget a player.
		string prefs = Path.Combine(Path.GetTempPath(), "test-prefs-" + Port);
		Environment.SetEnvironmentVariable("UNITY_PREFS_DIR", prefs);
		Engine.ResourcesRoot = Path.Combine(Root, "src", "Resources");
	}

	static bool started;

	public ServerFixture()
	{
		// Several test classes each construct this fixture; the lock and the started flag make
		// sure only one server thread is ever launched per process.
		lock (Root)
		{
			if (!started)
				Start();
			started = true;
		}
	}

	static void Start()
	{
		// A background thread, so the server does not keep the test process alive after the tests
		// finish.
		new Thread(() => GameServer.Program.Main(new[] { Port.ToString() })) { IsBackground = true }.Start();
		// Polls up to 100 times, 100 ms apart (about 10 s); the first successful connect means the
		// server is listening.
		for (int i = 0; i < 100; i++)
			try
			{
				using (TcpClient c = new TcpClient("127.0.0.1", Port))
					return;
			}
			catch (SocketException)
			{
				Thread.Sleep(100);
			}
		throw new TimeoutException("server did not start");
	}

	public static bool Pump(Func<bool> done, float seconds = 10f)
	{
		DateTime end = DateTime.Now.AddSeconds(seconds);
		// done is checked before each frame, so a condition that already holds returns true
		// without running a frame; on timeout the result is false rather than an exception.
		while (!done())
		{
			if (DateTime.Now > end)
				return false;
			Engine.Frame();
			Thread.Sleep(2);
		}
		return true;
	}
}
