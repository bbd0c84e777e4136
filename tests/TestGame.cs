// What the test files share: the stand-in server, a fresh device, each game started on it as the example
// does (with the statics a new process would have), the way into the sheep farm, and screen look-ups.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using ElbeTix;
using GameServerStandIn;
using UnityEngine;
using Xunit;

public static class TestGame
{
	static Server server;
	static int nextPet = 7000000;

	// One stand-in server for the whole run: .NET reads http_proxy once per process.
	public static Server StandInServer
	{
		get
		{
			if (server == null)
			{
				server = new Server();
				server.Start(0);
				Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + server.Port);
			}
			return server;
		}
	}

	// The logged-in player as the server holds it.
	public static Player PlayerOnServer { get { return StandInServer.Players.Find(p => p.Pid == GameServer.playerInfo.pid); } }

	// A new device: an empty PlayerPrefs folder.
	public static string NewDevice()
	{
		string dir = Path.Combine(Path.GetTempPath(), "test-prefs-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	public static void SetStatic(Type type, string field, object value)
	{
		type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
	}

	// A fresh engine and game server client on the device, with the engine's own sharing rule (Host.Start adds its own).
	static void Fresh(string device)
	{
		_ = StandInServer;
		Engine.Reset();
		SetStatic(typeof(SystemSettings.SettingData), "_instance", null);
		GameServer.Release();
		PlayerPrefs.Folder = device;
		Engine.SharedInScene = t => t == typeof(Camera) || t.Assembly != typeof(Engine).Assembly;
	}

	// Starts the sheep game on the device and runs 1 s.
	public static void StartSheep(string device, SystemLanguage language = SystemLanguage.English)
	{
		Fresh(device);
		SetStatic(typeof(SaveData), "_instance", null);
		ShephardLogin.newAccount = false;
		Application.systemLanguage = language;
		// Statics the scripts keep across scenes: the barn limit, the warehouse size, the tap cooldown (game time restarts at 0).
		Sheep.ResetStatic();
		Warehouse.sizeChecked = false;
		SetStatic(typeof(Sheep), "observeTime", 0f);
		Host.Start("sheep");
		Engine.Run(1f);
	}

	// Starts the mahjong game on the device (a new one if none) and runs 3 s: login, the day's check-in, the mail.
	public static string StartMahjong(string device = null)
	{
		device = device ?? NewDevice();
		Fresh(device);
		MjSave.Reset();
		MjGameControl.GameMode = GameMode.SinglePlayer;
		MjGameControl.chain = 0;
		MjGameControl.coinUp = MjGameControl.xpUp = null;
		Host.Start("mahjong");
		Engine.Run(3f);
		return device;
	}

	// Starts the sheep game on the device, then registers (and reads the intro) or logs in, into the farm.
	public static void EnterFarm(string device, bool register)
	{
		StartSheep(device);
		foreach (string cmd in register ? new[] { "click StartButton", "click OKButton", "press IntroText" } : new[] { "click LoginButton" })
		{
			Host.Do(cmd);
			Engine.Run(1.5f);
		}
		if (register) Host.Do("release IntroText");
		Engine.Run(4f);
		Assert.NotNull(Engine.Find("SheepSpawner"));
	}

	// A new player on the device whose farm the server then holds past the tutorial, at this level, with
	// these pets (type, gender, status) for the next login.
	public static Farm NewSheepFarm(string device, int level, params (string type, int gender, int status)[] pets)
	{
		EnterFarm(device, true);
		Farm farm = PlayerOnServer.Farms["sheep"];
		farm.Stats["tutorialStage"] = 12;
		farm.Stats["playerLvl"] = level;
		foreach (var p in pets)
			farm.Pets.Add(new GameServerStandIn.Pet { Id = nextPet++, Type = p.type, Gender = p.gender, Status = p.status, Wool = StandInServer.Now, Milk = StandInServer.Now });
		return farm;
	}

	public static GameObject Find(string path) { return Engine.Find(path); }
	public static bool Shown(string path) { GameObject g = Engine.Find(path); return g != null && g.activeInHierarchy; }
	public static string Text(string path) { return Engine.Find(path).GetComponent<UILabel>().text; }
	public static string Sprite(string path) { return Engine.Find(path).GetComponent<UISprite>().spriteName; }
	public static bool PoppedUp(string text) { return Engine.Find("TextEffect").GetComponentsInChildren<UILabel>(true).Any(l => l.text == text); }

	// The touch moves the held object by the screen distance from it to the target point.
	public static void DragTo(GameObject g, Vector3 target)
	{
		Vector3 a = Camera.main.WorldToScreenPoint(g.transform.position), b = Camera.main.WorldToScreenPoint(target);
		Host.Do("drag " + g.name + " " + (int)(b.x - a.x) + " " + (int)(b.y - a.y));
	}
}
