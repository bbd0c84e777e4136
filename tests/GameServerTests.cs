// The game-server client (ElbeTix.GameServer over MibeRel.TcpNetwork) against the stand-in server on loopback.
using System;
using System.Linq;
using System.Text.Json.Nodes;
using ElbeTix;
using MibeRel;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>
/// Each test gets a new instance, so the constructor below runs before every test and no login or
/// prefs carry over between tests.
/// </summary>
public class GameServerTests
{
	readonly GameServerStandIn.Server server = StandInServer;

	// A fresh device with its own prefs, logged out, holding a key fetched from the server.
	public GameServerTests()
	{
		// The engine and the client session are cleared before the game ID is set. The fresh prefs
		// folder holds no "log" key, so the first quick login creates a new player.
		Engine.Reset();
		GameServer.Release();
		GameServer.setGame("YOUR_GAME_ID");
		PlayerPrefs.Folder = NewDevice();
		Assert.Null(Call(GameServer.updatePKey).err);
		// Runs only after Call has returned, which means the key callback has already fired
		// without an error.
		TcpNetwork.instance.setkey();
	}

	// Runs frames, as the game does, until the callback fired; returns its arguments.
	static (string err, string msg) Call(Action<ZallaDexProfileCallback> request)
	{
		(string, string)? result = null;
		// The callback may fire during the request itself; in that case the loop below runs no
		// frame.
		request((err, msg) => result = (err, msg));
		for (int i = 0; i < 100 && result == null; i++)
			Engine.Frame();
		// If a hundred frames pass without the callback, the test fails here.
		Assert.True(result.HasValue, "no callback");
		return result.Value;
	}

	static void QuickLogin()
	{
		Assert.Null(Call(cb => GameServer.qlogin("Tester", "en", cb)).err);
	}

	[Fact]
	public void Login_NewReturningWrongPasswordUnknownDevice()
	{
		QuickLogin();
		string pid = GameServer.playerInfo.pid, pass = GameServer.playerInfo.pass;
		Assert.NotEmpty(pid);
		Assert.NotNull(GameServer.AccessToken);
		Assert.True(PlayerPrefs.HasKey("log"));

		GameServer.Release();
		QuickLogin();
		Assert.Equal(pid, GameServer.playerInfo.pid);

		GameServer.Release();
		// The player ID and password joined together, plus one extra character, are refused, and
		// the refusal leaves no access token.
		Assert.Equal("Incorrect ID/Password", Call(cb => GameServer.rlogin(pid + pass + "x", "en", cb)).err);
		Assert.Null(GameServer.AccessToken);

		// Swaps the device key stored by the first login for one the server never issued.
		PlayerPrefs.SetString("log", "a-key-the-server-never-saw");
		Assert.Equal("Device not matched", Call(cb => GameServer.qlogin("Tester", "en", cb)).err);
	}

	[Fact]
	public void DrawPet_ListsUpdatedBeforeCallback()
	{
		QuickLogin();
		int coins = GameServer.playerStats["coin"].AsInt;
		bool listed = false;
		int coinsSeen = 0;
		// The wrapped callback records the pet list and the coins at the moment it fires, so the
		// asserts below prove both were updated before it. With 1000 coins at the start, coinsSeen
		// must be 600.
		Assert.Null(Call(cb => GameServer.drawPet(ShephardInit.versionCode, "coin", 400, 1, (err, msg) =>
		{
			listed = GameServer.PetList.Any(p => p.id == GameServer.LastPet.id && p.type == GameServer.LastPet.type);
			coinsSeen = GameServer.playerStats["coin"].AsInt;
			cb(err, msg);
		})).err);
		Assert.True(listed);
		Assert.Equal(coins - 400, coinsSeen);
		// The drawn pet's type must be one the server's configuration lists.
		Assert.True(server.SheepCfg.ContainsKey(GameServer.LastPet.type));
	}

	[Fact]
	public void Encryption_ServerUndoesFormAndRefusesWrongKey()
	{
		TcpForm form = new TcpForm();
		form.AddField("cmd", "sendQnA");
		form.AddField("message", "say \"hi\"\nbye");
		form.AddField("folder", "C:\\Games\\");
		// The fields hold quotes, a newline and backslashes, and the encrypted form must carry
		// them through unchanged.
		string sent = form.FinalizeD();
		Assert.StartsWith(TcpNetwork.keyIndex, sent);
		JsonObject back = GameServerStandIn.Server.Decrypt(NodeEncrypt.key, sent.Substring(TcpNetwork.keyIndex.Length).Trim());
		Assert.Equal("sendQnA", (string)back["cmd"]);
		Assert.Equal("say \"hi\"\nbye", (string)back["message"]);
		Assert.Equal("C:\\Games\\", (string)back["folder"]);

		// With the client's key replaced, the server refuses the login as "Invalid key" and no
		// token is kept.
		NodeEncrypt.key = new byte[32];
		Assert.Equal("Invalid key", Call(cb => GameServer.qlogin("Tester", "en", cb)).err);
		Assert.Null(GameServer.AccessToken);
	}

	[Fact]
	public void BuildCompletedEarly_RefusedAsErrorAndBuildStaysInProgress()
	{
		QuickLogin();
		int plot = GameServer.BuildList.First(b => b.type == "landEmpt").id;
		Assert.Null(Call(cb => GameServer.buildQuery(new BuildQuery(BuildAction.upgrade, plot, "BD02", 0), cb)).err);
		// Completing the build at once is refused; the plot keeps upgrade 1 and its old type.
		Assert.Equal("Not finished", Call(cb => GameServer.buildQuery(new BuildQuery(BuildAction.complete, plot, 0), cb)).err);
		Build build = GameServer.BuildList.First(b => b.id == plot);
		Assert.Equal(1, build.upgrade);
		Assert.Equal("landEmpt", build.type);
	}

	[Fact]
	public void Lists_EmptyNotNullWhenLoggedOut()
	{
		QuickLogin();
		GameServer.Release();
		Assert.Empty(GameServer.BuildList);
		Assert.Empty(GameServer.PetList);
		Assert.Empty(GameServer.FriendList);
		Assert.Empty(GameServer.InviteList);
		Assert.Empty(GameServer.FriendSearched);
		Assert.Empty(GameServer.Mail);
		Assert.Empty(GameServer.QnA);
		Assert.Empty(GameServer.Trophy);
		Assert.Empty(GameServer.ExchangeRate);
		Assert.Empty(GameServer.readLeaderboard("coin"));
		// The counts are summed, so zero needs each one to be empty; a null one would throw
		// instead.
		Assert.Equal(0, GameServer.ItemList.Count + GameServer.PriceList.Count + GameServer.GalleryList.Count + GameServer.playerStats.Count);
		Assert.Equal(0, GameServer.BuildReq["array"].Count + GameServer.AlchemyRecipes.Count);
	}
}
