/*
 * A second socket logs in with the player's own token, and the player's client must then show the
 * server's disconnect message in a dialog.
 */
using System.Collections.Generic;
using Account = GameServer.Account;
using MiniJSON;
using WebSocketSharp;
using Xunit;

// A lobby reply that no job test brings: `disconnect` after a login elsewhere.
[Collection("engine")]
public class NetworkTests : IClassFixture<ServerFixture>
{
	/// <summary>
	/// Passes the alternating keys and values to LobbyService.O to build a frame's dictionary.
	/// </summary>
	static Dictionary<string, object> P(params object[] kv) { return GameServer.LobbyService.O(kv); }

	[Fact]
	public void A_login_elsewhere_is_told()
	{
		Account me = PlayerDriver.Account(PlayerDriver.NewPlayer("Net"));
		WebSocket ws = new WebSocket("ws://127.0.0.1:" + ServerFixture.Port + "/");
		ws.Connect();
		ws.Send(Json.Serialize(P("cmd", "login", "param", P("ut", me.token))));
		Assert.Contains("다른 기기에서", PlayerDriver.Run("wait 2", "show DialogParent"));
	}
}
