// Drives the player (stubs/Player) with its typed commands and returns what they printed.
using System;
using System.IO;
using UnityEngine;

public static class PlayerDriver
{
	static int players;

	public static string Run(params string[] lines)
	{
		StringWriter sw = new StringWriter();
		TextWriter old = Console.Out;
		Console.SetOut(sw);
		try
		{
			foreach (string l in lines)
				Program.Command(l);
		}
		finally
		{
			Console.SetOut(old);
		}
		return sw.ToString();
	}

	// The quoted text that `show` prints for one object.
	public static string Text(string path) { return Run("show " + path).Split('"')[1]; }

	// Starts the game again with the saved sign-in, into the lobby.
	public static void Restart()
	{
		Start(false);
		Run("wait 9", "tap TouchToStart", "wait 3");
	}

	// The server stand-in's account of that nickname.
	public static GameServer.Account Account(string nick)
	{
		lock (GameServer.Store.Lock)
			return System.Linq.Enumerable.Single(GameServer.Store.Accounts.Values, a => a.nick == nick);
	}

	// Starts the game afresh; forget clears the saved PlayerPrefs first, as on a new device.
	public static void Start(bool forget)
	{
		Application.Quit();
		Engine.Reset();
		if (forget)
			File.Delete(Path.Combine(Environment.GetEnvironmentVariable("UNITY_PREFS_DIR"), "prefs.txt"));
		Program.Start();
	}

	// A new player from the first start into the lobby; returns the nickname.
	public static string NewPlayer(string prefix)
	{
		Start(true);
		string nick = prefix + ++players;
		Run("wait 3", "tap Prologue/Button_Skip", "wait 5", "type profilePanel/Label_NickName " + nick, "tap profilePanel/Button_Register", "wait 8", "tap TouchToStart", "wait 3");
		return nick;
	}
}
