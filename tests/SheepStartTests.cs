// The sheep game's start: S1 start-up, S2 login/register/recover, S3 intro, S25 save and load, each run
// from scene 0 through the host's commands with the game-server stand-in in this process.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// One stand-in server for the whole run: .NET reads http_proxy once per process.
public static class StandInServer
{
	static GameServerStandIn.Server server;

	public static GameServerStandIn.Server Get()
	{
		if (server == null)
		{
			server = new GameServerStandIn.Server();
			server.Start(0);
			Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + server.Port);
		}
		return server;
	}
}

public class SheepStartTests
{
	static readonly Func<Type, bool> shared = Engine.SharedInScene;
	readonly GameServerStandIn.Server server = StandInServer.Get();

	static string NewDevice()
	{
		string dir = Path.Combine(Path.GetTempPath(), "sheep-prefs-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	// Starts the game as the example does: a fresh process state, the device's prefs and language.
	static void Start(string device, SystemLanguage language = SystemLanguage.English)
	{
		Engine.Reset();
		typeof(SaveData).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		typeof(SystemSettings.SettingData).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		ElbeTix.GameServer.Release();
		ShephardLogin.newAccount = false;
		PlayerPrefs.Folder = device;
		Application.systemLanguage = language;
		Engine.SharedInScene = shared;
		Host.Start("sheep");
		Engine.Run(1f);
	}

	static GameObject Find(string name) { return Engine.Find(name); }
	static bool Shown(string name) { GameObject g = Find(name); return g != null && g.activeInHierarchy; }
	static string Text(string name) { return Find(name).GetComponent<UILabel>().text; }

	// A new player: quick start, the ID/password panel, then the intro; returns the password.
	static string Register()
	{
		Host.Do("click StartButton");
		Engine.Run(0.5f);
		Assert.True(Shown("passPanel"));
		string pass = Text("passPanel/pass");
		Host.Do("click OKButton");
		Engine.Run(0.5f);
		return pass;
	}

	// The intro, sped up by holding it, into the farm (which saves on arrival).
	static void ThroughIntro()
	{
		Host.Do("press IntroText");
		Engine.Run(1.5f);
		Host.Do("release IntroText");
		Engine.Run(4f);
		Assert.NotNull(Find("SheepSpawner"));
	}

	[Fact]
	public void S1_StartUp()
	{
		string device = NewDevice();
		Start(device);
		Assert.Equal("logo_en", Find("logo").GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal("Wrong ID or password.", TextLocalization.Language.text("passErr"));
		Assert.True(Shown("newAccount"));

		Start(NewDevice(), SystemLanguage.Japanese);
		Assert.Equal("logo_jp", Find("logo").GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal("IDまたはパスワードが違います。", TextLocalization.Language.text("passErr"));

		server.Version = ShephardInit.versionCode + 1;
		try
		{
			Start(NewDevice());
			Assert.True(Shown("oldVerAlert"));
			Assert.False(Shown("loginPanels"));
		}
		finally { server.Version = ShephardInit.versionCode; }

		Start(device);
		Register();
		ThroughIntro();
		string pid = ElbeTix.GameServer.playerInfo.pid;
		Start(device);
		Assert.True(Shown("normalLogin"));
		Assert.Equal("ID " + pid, Text("idLabel"));
	}

	[Fact]
	public void S2_LoginRegisterRecover()
	{
		string device = NewDevice();
		Start(device);
		string pass = Register();
		string pid = ElbeTix.GameServer.playerInfo.pid;
		Assert.NotNull(Find("IntroText"));
		ThroughIntro();
		SaveData.SetTutorialStage(1);
		Engine.Run(0.5f);

		Start(device);
		Host.Do("click LoginButton");
		Engine.Run(1f);
		Assert.NotNull(Find("SheepSpawner"));

		Start(NewDevice());
		Host.Do("click NameButton");
		Host.Do("type nameInput Dolly");
		Engine.Run(0.5f);
		Assert.True(Shown("passPanel"));
		Assert.Equal("Dolly", ElbeTix.GameServer.playerInfo.nick);

		Start(NewDevice());
		Host.Do("click RecoverButton");
		Host.Do("type recoverPanel/id " + pid);
		Host.Do("type recoverPanel/pass " + pass + "x");
		Host.Do("click RecoverLoginButton");
		Assert.Equal("[000000]Wrong ID or password.", Text("noticeLabel"));
		Assert.True(Shown("recoverPanel"));

		Host.Do("type recoverPanel/id 12345678");
		Host.Do("type recoverPanel/pass " + pass);
		Host.Do("click RecoverLoginButton");
		Assert.True(Shown("loginPanels"));
		Assert.False(Shown("loadingLabel"));

		server.Stop();
		try
		{
			Host.Do("click StartButton");
			Engine.Run(0.5f);
			Assert.True(Shown("offlineAlert"));
		}
		finally { server.Start(server.Port); }
	}

	[Fact]
	public void S3_Intro()
	{
		Start(NewDevice());
		Register();
		Transform text = Find("IntroText").transform;
		float y = text.localPosition.y;
		Engine.Run(1f);
		float slow = text.localPosition.y - y;
		Assert.True(slow > 0f);
		Host.Do("press IntroText");
		y = text.localPosition.y;
		Engine.Run(0.5f);
		Assert.True(text.localPosition.y - y > slow);
		Engine.Run(1f);
		Host.Do("release IntroText");
		Engine.Run(4f);
		Assert.NotNull(Find("SheepSpawner"));
		Assert.Null(Find("IntroText"));
	}

	[Fact]
	public void S25_SaveAndLoad()
	{
		string device = NewDevice();
		Start(device);
		string pass = Register();
		string pid = ElbeTix.GameServer.playerInfo.pid;
		ThroughIntro();
		SaveData.instance.AddItem(FarmItem.dog);
		SaveData.instance.revenueTotal = 500;
		SaveData.save();
		Engine.Run(0.5f);

		Start(device);
		Assert.Equal(pid, SaveData.instance.playerID);
		Assert.True(SaveData.instance.HasItem(FarmItem.dog));
		Assert.Equal(500, (int)SaveData.instance.revenueTotal);
		Assert.NotEqual(DateTime.MinValue, SaveData.instance.timeStamp);

		PlayerPrefs.SetString("data", "damaged");
		Start(device);
		Assert.Equal(500, (int)SaveData.instance.revenueTotal);
		Assert.NotEqual("damaged", PlayerPrefs.GetString("data"));

		Start(NewDevice());
		Assert.Equal(0, (int)SaveData.instance.revenueTotal);
		Host.Do("click RecoverButton");
		Host.Do("type recoverPanel/id " + pid);
		Host.Do("type recoverPanel/pass " + pass);
		Host.Do("click RecoverLoginButton");
		Engine.Run(1f);
		Assert.True(SaveData.instance.HasItem(FarmItem.dog));
		Assert.Equal(500, (int)SaveData.instance.revenueTotal);
	}
}
