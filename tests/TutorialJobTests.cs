using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Account = GameServer.Account;
using Store = GameServer.Store;

[Collection("engine")]
public class TutorialJobTests : IClassFixture<ServerFixture>
{
	static string Run(params string[] lines) { return PlayerDriver.Run(lines); }

	static Account Server(string nick)
	{
		lock (Store.Lock)
			return Store.Accounts.Values.Single(a => a.nick == nick);
	}

	static Account AtStage(int stage)
	{
		Account acc = Server(PlayerDriver.NewPlayer("Tuto"));
		if (stage > 0)
		{
			lock (Store.Lock)
				acc.tutorial = stage;
			PlayerDriver.Start(false);
			Run("wait 9", "tap TouchToStart", "wait 3");
		}
		return acc;
	}

	[Fact]
	public void Scratch()
	{
		AtStage(int.Parse(Environment.GetEnvironmentVariable("W11_STAGE") ?? "1"));
		StringWriter err = new StringWriter();
		Console.SetError(err);
		File.WriteAllText("/tmp/w11-explore.out", Run(File.ReadAllLines("/tmp/w11-explore.txt")));
		File.WriteAllText("/tmp/w11-explore.err", err.ToString());
	}
}
