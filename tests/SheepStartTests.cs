// The sheep game's start: start-up, login/register/recover, intro, save and load, each run
// from scene 0 through the host's commands with the game-server stand-in in this process.
using System;
using UnityEngine;
using Xunit;
using static TestGame;

public class SheepStartTests
{
	readonly GameServerStandIn.Server server = StandInServer;

	// A new player: quick start, the ID/password panel, then the intro; returns the password.
	static string Register()
	{
		// Each call of Register is expected to run from a freshly started sheep scene, so the
		// quick-start button is on screen.
		Host.Do("click StartButton");
		Engine.Run(0.5f);
		Assert.True(Shown("passPanel"));
		// The password is read before OK is clicked and is returned so that later recover steps
		// can log in with it.
		string pass = Text("passPanel/pass");
		Host.Do("click OKButton");
		Engine.Run(0.5f);
		return pass;
	}

	// The intro, sped up by holding it, into the farm (which saves on arrival).
	static void ThroughIntro()
	{
		// Holding the text for 1.5 s and then giving it 4 s more leaves time for the rest of the
		// intro and the farm scene to load.
		Host.Do("press IntroText");
		Engine.Run(1.5f);
		Host.Do("release IntroText");
		Engine.Run(4f);
		Assert.NotNull(Find("SheepSpawner"));
	}

	[Fact]
	public void StartUp()
	{
		string device = NewDevice();
		StartSheep(device);
		// The default language is English, so the English logo and error text are expected, and a
		// fresh device shows the new-account choice.
		Assert.Equal("logo_en", Find("logo").GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal("Wrong ID or password.", TextLocalization.Language.text("passErr"));
		Assert.True(Shown("newAccount"));

		StartSheep(NewDevice(), SystemLanguage.Japanese);
		Assert.Equal("logo_jp", Find("logo").GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal("IDまたはパスワードが違います。", TextLocalization.Language.text("passErr"));

		// The server reports a version one above the client's code, which must bring up the
		// old-version alert instead of the login panels. The finally block restores the version
		// because the server is shared by every test.
		server.Version = ShephardInit.versionCode + 1;
		try
		{
			StartSheep(NewDevice());
			Assert.True(Shown("oldVerAlert"));
			Assert.False(Shown("loginPanels"));
		}
		finally { server.Version = ShephardInit.versionCode; }

		// The first device is reused, so after registering on it, a restart must offer the normal
		// login with that player's ID.
		StartSheep(device);
		Register();
		ThroughIntro();
		string pid = ElbeTix.GameServer.playerInfo.pid;
		StartSheep(device);
		Assert.True(Shown("normalLogin"));
		Assert.Equal("ID " + pid, Text("idLabel"));
	}

	[Fact]
	public void LoginRegisterRecover()
	{
		string device = NewDevice();
		StartSheep(device);
		string pass = Register();
		string pid = ElbeTix.GameServer.playerInfo.pid;
		Assert.NotNull(Find("IntroText"));
		ThroughIntro();
		SaveData.SetTutorialStage(1);
		Engine.Run(0.5f);

		// The same device still holds the login, so the login button leads straight into the farm.
		StartSheep(device);
		Host.Do("click LoginButton");
		Engine.Run(1f);
		Assert.NotNull(Find("SheepSpawner"));

		StartSheep(NewDevice());
		Host.Do("click NameButton");
		Host.Do("type nameInput Dolly");
		Engine.Run(0.5f);
		Assert.True(Shown("passPanel"));
		Assert.Equal("Dolly", ElbeTix.GameServer.playerInfo.nick);

		StartSheep(NewDevice());
		Host.Do("click RecoverButton");
		Host.Do("type recoverPanel/id " + pid);
		// Appending "x" makes the password wrong, so the colour-prefixed notice appears and the
		// recover panel stays open.
		Host.Do("type recoverPanel/pass " + pass + "x");
		Host.Do("click RecoverLoginButton");
		Assert.Equal("[000000]Wrong ID or password.", Text("noticeLabel"));
		Assert.True(Shown("recoverPanel"));

		Host.Do("type recoverPanel/id 12345678");
		Host.Do("type recoverPanel/pass " + pass);
		Host.Do("click RecoverLoginButton");
		Assert.True(Shown("loginPanels"));
		Assert.False(Shown("loadingLabel"));

		// The server is restarted on its old port because the proxy variable was set to that port
		// once for the process.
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
	public void Intro()
	{
		StartSheep(NewDevice());
		Register();
		Transform text = Find("IntroText").transform;
		float y = text.localPosition.y;
		Engine.Run(1f);
		// This is the scroll distance over one unheld second. The held half-second must beat it,
		// so holding must scroll more than twice as fast.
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
	public void SaveAndLoad()
	{
		string device = NewDevice();
		StartSheep(device);
		string pass = Register();
		string pid = ElbeTix.GameServer.playerInfo.pid;
		ThroughIntro();
		SaveData.instance.AddItem(FarmItem.dog);
		SaveData.instance.revenueTotal = 500;
		SaveData.save();
		Engine.Run(0.5f);

		StartSheep(device);
		Assert.Equal(pid, SaveData.instance.playerID);
		Assert.True(SaveData.instance.HasItem(FarmItem.dog));
		Assert.Equal(500, (int)SaveData.instance.revenueTotal);
		Assert.NotEqual(DateTime.MinValue, SaveData.instance.timeStamp);

		// After the stored save string is corrupted, a restart must still load 500 and overwrite
		// the damaged value.
		PlayerPrefs.SetString("data", "damaged");
		StartSheep(device);
		Assert.Equal(500, (int)SaveData.instance.revenueTotal);
		Assert.NotEqual("damaged", PlayerPrefs.GetString("data"));

		// A new device starts from an empty save, and recovering with the ID and password must
		// bring back the dog and 500 from the server.
		StartSheep(NewDevice());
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
