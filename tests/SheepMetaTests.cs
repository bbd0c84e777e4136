// The farm's meta jobs: missions, tutorial, profile, gallery, settings, trophies,
// farm log, each played through the host's commands in scene 2 with the game-server stand-in in this process.
using System;
using System.Linq;
using GameServerStandIn;
using UnityEngine;
using Xunit;
using static TestGame;
using Lang = TextLocalization.Language;

/// <summary>
/// Plays the farm's meta screens through the host's commands: missions, the tutorial stages,
/// profile, gallery, settings, trophies and the farm log. Each test checks what the screens show
/// and also what the server's farm and player records hold afterwards. The helpers near the top
/// give a player a known state: a new registration, or a veteran whose tutorial is done and whose
/// opening dialog lines have been read. They also close dialog lines and sell a sheep. Tests that
/// shift the server clock rely on Dispose to set it back to zero, so the next test starts with the
/// clocks in step.
/// </summary>
public class SheepMetaTests : IDisposable
{
	/// <summary>
	/// One shared server object for every test, so each test works on its own fresh device rather
	/// than on a fresh server.
	/// </summary>
	readonly Server server = StandInServer;
	/// <summary>
	/// A new device id per test instance, which gives each test its own player on the shared
	/// server.
	/// </summary>
	readonly string device = NewDevice();

	/// <summary>
	/// Undoes any clock shift a test made, because the server instance outlives the test.
	/// </summary>
	public void Dispose() { server.Shift = TimeSpan.Zero; }

	// Starts the game on this device as the example does, then registers (and reads the intro) or logs in.
	void Play(bool register = false) { EnterFarm(device, register); }

	/// <summary>
	/// The player's sheep farm as the server holds it, read after Play has created or loaded that
	/// player.
	/// </summary>
	Farm FarmOf() { return PlayerOnServer.Farms["sheep"]; }

	// A player past the tutorial whose farm holds one adult of the breed, logged in again, the opening lines read.
	Farm Veteran(string breed, int level = 1)
	{
		// The farm is written on the server before the game starts, so the login that follows
		// loads it exactly as set up here.
		Farm f = NewSheepFarm(device, level, (breed, 1, 1));
		Play();
		// Twenty is enough to clear the welcome dialog. Read stops early once no dialog is shown,
		// so a shorter run costs nothing.
		Read(20);
		return f;
	}

	/// <summary>
	/// Null rather than empty when no dialog window is up, so a test can assert the absence of
	/// dialog with Assert.Null.
	/// </summary>
	static string Said() { return Shown("DialogWindow") ? Text("DialogWindow/content") : null; }
	/// <summary>
	/// The localized content of a dialog entry, so the expected lines follow the current language
	/// rather than fixed English.
	/// </summary>
	static string Line(string key) { return Lang.dialog(key).content; }

	// Closes up to n dialog lines, as many as are shown.
	static void Read(int n)
	{
		// The loop also checks that the window is shown, so asking for more lines than exist never
		// clicks a closed dialog.
		for (int i = 0; i < n && Shown("DialogWindow"); i++) Host.Do("click DialogWindow");
	}

	// Taps the sheep, then sells it from the observe panel.
	static void Sell(Sheep s)
	{
		Host.Do("click " + s.name);
		// The one second lets the observe panel open before its Sell button is clicked.
		Engine.Run(1f);
		Host.Do("click SellButton");
		Host.Do("click YesButton");
		// The half second lets the sale reply arrive and the sold panel or dialog appear before
		// the caller asserts.
		Engine.Run(0.5f);
	}

	// The Facebook and Google test accounts of the sign-in stand-ins, free for this player to bind.
	void FreeTestAccounts()
	{
		// Clears every binding on the server so the sign-in accounts are not already tied to
		// another test's player, which would make binding fail.
		foreach (Player p in server.Players) p.FbId = p.GoogleId = string.Empty;
		// Clears the Google Play manager singleton so no signed-in player carries over. The trophy
		// test depends on this when it expects no player before signing in.
		SetStatic(typeof(SA_Singleton<GooglePlayManager>), "_instance", null);
	}

	[Fact]
	public void Missions_SaleCompletesPaysStartsNext_TabShows_ReplaysTexts()
	{
		Farm f = Veteran("AA01001");
		Assert.NotEqual(ShepherdMissionEnum.none, SaveData.instance.currentMission);
		// a save with its coin mission nearly done
		SaveData.instance.currentMission = ShepherdMissionEnum.coin1k;
		SaveData.instance.missionProgress = 950;
		Host.Do("click MissionButton");
		Assert.Equal("[000000]【coin mission】\nEarn 1,000 coins.\n(950/1,000)", Text("missionText"));
		Host.Do("click missionPanel/CloseButton");

		// The coin count before the sale; the next checks add the sale's 150 and the mission
		// reward's 50 to it.
		int coins = f.Get("coin");
		Sell(SaveData.instance.Sheeps[0]);
		Assert.Equal(Line("A061"), Said());
		Read(1);
		Assert.Equal("Reward: 10 XP and 50 coins.", Said());
		Read(1);
		// 150 from the sale plus the 50-coin reward, so the farm ends 200 above its starting
		// coins.
		Assert.Equal(coins + 150 + 50, f.Get("coin"));
		// The test expects 5 XP before the mission's 10-XP reward.
		Assert.Equal(5 + 10, f.Get("xp"));
		// The HUD label must show the same total as the server, which shows the reward also
		// reached the screen.
		Assert.Equal((coins + 200).ToString(), Text("coinLabel"));
		ShepherdMissionEnum next = SaveData.instance.currentMission;
		// The next mission must be one the player can start at once. Missions for products or
		// breeding need buildings this veteran farm lacks.
		Assert.DoesNotContain(next, new[] { ShepherdMissionEnum.none, ShepherdMissionEnum.sellWool10, ShepherdMissionEnum.sellMilk10,
			ShepherdMissionEnum.sellYarn5, ShepherdMissionEnum.sellCheese5, ShepherdMissionEnum.breed1, ShepherdMissionEnum.breed3, ShepherdMissionEnum.breed5 });
		Assert.StartsWith("New ", Said());
		Read(1);
		Assert.Equal(Lang.text(next.ToString()), Said());
		Read(1);
		Host.Do("click MissionButton");
		// The new mission starts at zero progress, against the total the mission class declares.
		Assert.EndsWith(Lang.text(next.ToString()) + "\n(0/" + ShepherdMission.ProgressTotal + ")", Text("missionText"));

		// Replay0 replays the intro, twelve lines from B001. After those lines no dialog is left
		// open.
		Host.Do("click Replay0");
		Host.Do("click YesButton");
		Assert.Equal(Line("B001"), Said());
		Read(12);
		Assert.Null(Said());
		// Replay6 replays the current mission's announcement, so the test sets the mission first
		// to know which text should appear.
		SaveData.instance.currentMission = ShepherdMissionEnum.sellAny20;
		Host.Do("click Replay6");
		Host.Do("click YesButton");
		Assert.Equal("New product mission!", Said());
		Read(1);
		Assert.Equal("Sell 20 products.", Said());
	}

	// Asserts the stage on the device and on the server, and the line the dialog window shows (null: none).
	void Stage(Farm f, int stage, string line)
	{
		// Half a second lets the stage change reach both the save and the server before they are
		// compared.
		Engine.Run(0.5f);
		Assert.Equal(stage, SaveData.instance.tutorialStage);
		Assert.Equal(stage, f.Get("tutorialStage"));
		Assert.Equal(line == null ? null : Line(line), Said());
	}

	[Fact]
	public void Tutorial_StagesZeroToTwelveInOrder_EachStartedByThePlayer_ShownAndSaved()
	{
		// A registered player starts at stage 0 with the intro dialog up and the HUD hidden.
		// Reading the intro's twelve lines shows the HUD and the shop.
		Play(true);
		Farm f = FarmOf();
		Stage(f, 0, "B001");
		Assert.False(Shown("HUD"));
		Read(12);
		Assert.True(Shown("HUD") && Shown("shopPanel"));
		Host.Do("click BuySheep_coin400");
		Host.Do("click YesButton");
		Stage(f, 1, "B020");
		Read(4);
		Sheep lamb = SaveData.instance.Sheeps[0];
		// Dragging the background moves the view so the lamb is on screen and can be clicked.
		Host.Do("drag Background -400 0");
		Host.Do("click " + lamb.name);
		Engine.Run(1f);
		Assert.True(Shown("observePanel"));
		Stage(f, 2, "B024");
		Read(4);
		Assert.Equal(1, SaveData.instance.Sheeps[0].status);
		// Only the lamb's name tag is enabled, in black markup. This shows that the tag list holds
		// exactly the one sheep.
		Assert.Equal(new[] { "[000000]" + lamb.sheepName }, Engine.Find("nameTags").GetComponentsInChildren<UILabel>().Where(l => l.enabled).Select(l => l.text));
		Host.Do("click SellButton");
		Host.Do("click YesButton");
		Stage(f, 3, "B028");
		Read(6);
		Host.Do("click soldPanel/CloseButton");
		Host.Do("click ShopButton");
		// Stages 4 and 5 start without dialog: opening the shop, then buying a second lamb.
		Stage(f, 4, null);
		Host.Do("click BuySheep_coin400");
		Host.Do("click YesButton");
		Stage(f, 5, null);

		lamb = SaveData.instance.Sheeps[0];
		// Feeds the lamb its first favourite food if it has one, otherwise food 1.
		int food = lamb.favefood.Length > 0 ? lamb.favefood[0] : 1;
		Host.Do("click observePanel/CloseButton");
		Host.Do("click FeedButton");
		Host.Do("click Feed" + food);
		Host.Do("click YesButton");
		GameObject feed = Engine.Find("F0" + food + "(Clone)");
		// Drags the lamb next to the food up to six times, four seconds each, and stops once
		// hunger is full, which moves the tutorial to stage 6.
		for (int i = 0; i < 6 && lamb.hunger < 1f; i++)
		{
			DragTo(lamb.gameObject, feed.transform.position + new Vector3(1f, -0.5f, 0f));
			Engine.Run(4f);
		}
		Stage(f, 6, "B037");
		Read(5);
		Host.Do("click UpButton");
		Stage(f, 7, "B044");
		Read(1);
		Assert.True(Shown("buildPanel"));
		Read(1);
		Host.Do("click Build_BD02");
		Host.Do("click buildPanel/BuyButton");
		Host.Do("click YesButton");
		// the 30 s of building pass; the settings' save brings the server's clock meanwhile
		server.Shift = TimeSpan.FromSeconds(31);
		Engine.Run(31f);
		// Applying the settings saves to the server. That save is how the game picks up the
		// server's shifted clock before the building is clicked.
		Host.Do("click SettingsButton");
		Host.Do("click ApplyButton");
		Host.Do("click settingsPanel/CloseButton");
		Host.Do("drag Background 400 0");
		Host.Do("click Building1");
		// stage 8: the warehouse is done; the lamb bought for stage 5 is grown at once, which is stage 9
		Stage(f, 9, "B046");
		Read(1);
		Assert.Equal(Line("B048"), Said());
		Read(2);
		Host.Do("click DownButton");
		Engine.Run(2f);
		Sheep adult = SaveData.instance.Sheeps.Find(s => s.status == 1);
		// A long press on the adult sheep, three seconds held, is the action that moves stage 9 to
		// stage 10.
		Host.Do("press " + adult.name);
		Engine.Run(3f);
		Host.Do("release " + adult.name);
		Engine.Run(3f);
		Stage(f, 10, "B050");
		Read(2);
		Host.Do("click UpButton");
		Engine.Run(2f);
		Host.Do("click Building1");
		Stage(f, 11, "B068");
		Read(1);
		// Stage 11 ends when the first pallet of products is sold from the warehouse. Stage 12 is
		// the last, and it leaves a mission assigned.
		Host.Do("click pallet0");
		Host.Do("click warehouse/SellButton");
		Host.Do("click YesButton");
		Stage(f, 12, "B069");
		Read(3);
		Assert.Equal(Line("A058"), Said());
		Assert.NotEqual(ShepherdMissionEnum.none, SaveData.instance.currentMission);
	}
	[Fact]
	public void Profile_StatsBestSellerUpgradeShareInviteQuotaBindFacebookGoogle()
	{
		FreeTestAccounts();
		// A level-2 veteran with one adult Corriedale. Selling it earns 300, which fills every
		// revenue line of the home panel.
		Farm f = Veteran("AB02001", 2);
		Player me = PlayerOnServer;
		Sell(SaveData.instance.Sheeps[0]);
		Host.Do("click soldPanel/CloseButton");
		Host.Do("click UpButton");
		Engine.Run(2f);
		Host.Do("click Building0");
		Engine.Run(1f);
		Assert.Equal("Total revenue: \n   300\nSheep sold: \n   1\nToday's revenue: \n   300\nBest day's revenue: \n   300", Text("homePanel/playerStats"));
		Assert.Equal("Best seller: Corriedale\n\nStars: 2\n\nSheep sold: 1", Text("homePanel/farmStats"));
		// Home Lv.1 gives 5 plots and costs 1,000 to upgrade. After the upgrade, the upgrade
		// button gives way to the gem-speed button.
		Assert.Equal("Home Lv.1: 5 plots of land.", Text("homePanel/buildingDesc"));
		Assert.Equal("1,000", Text("homePanel/upgradePrice"));

		int coins = f.Get("coin");
		Host.Do("click homePanel/UpgradeButton");
		Host.Do("click YesButton");
		Assert.Equal(coins - 1000, f.Get("coin"));
		Assert.Equal(1, f.Builds[0].Upgrade);
		Host.Do("click homePanel/CloseButton");
		Host.Do("click Building0");
		Assert.False(Shown("homePanel/UpgradeButton"));
		Assert.True(Shown("homePanel/GemSpeedButton"));

		Host.Do("click Social_share");
		Host.Do("click Social_googleShare");
		// One Facebook share and one Google share, counted on the server's player record.
		Assert.Equal(2, me.Shares);
		coins = f.Get("coin");
		Host.Do("click Social_invite");
		// The first invite pays 300 coins to the server and to the HUD.
		Assert.Equal(coins + 300, f.Get("coin"));
		Assert.Equal((coins + 300).ToString(), Text("coinLabel"));
		for (int i = 0; i < 7; i++) Host.Do("click Social_invite");
		// Eight invites at 300 would be 2,400. The server stops at 2,000 a day and shows the quota
		// pop-up instead.
		Assert.Equal(coins + 2000, f.Get("coin"));
		Assert.True(PoppedUp("FB Bonus Today Quota Reached"));

		// Binding both accounts stores their ids on the server player and hides both bind buttons.
		Host.Do("click FBBindButton");
		Host.Do("click GoogleBindButton");
		Assert.Equal(FacebookSignIn.userId, me.FbId);
		Assert.Equal(GooglePlayManager.instance.player.playerId, me.GoogleId);
		Assert.False(Shown("FBBindButton") || Shown("GoogleBindButton"));
		// The Facebook user's picture is the profile's.
		Host.Do("click homePanel/CloseButton");
		Host.Do("click Building0");
		// The same texture object as the Facebook picture, which shows the home panel uses the
		// fetched picture and not a copy.
		Assert.Same(FacebookSignIn.Picture(me.FbId), Find("homePanel/profilePic").GetComponent<UITexture>().mainTexture);
	}

	[Fact]
	public void Gallery_BreedsByStar_LockedBlack_PressShowsSoldCount()
	{
		// A veteran with one Corriedale (AB02001). Selling it unlocks that breed in the gallery;
		// the other breeds stay locked.
		Veteran("AB02001");
		Sell(SaveData.instance.Sheeps[0]);
		Host.Do("click soldPanel/CloseButton");
		Host.Do("click GalleryButton");
		Engine.Run(1f);
		Assert.NotNull(Engine.Find("sheep0/AA01001(Clone)"));
		// The first tab's first breed (AA01001) was never sold, so it is drawn black and pressing
		// it gives no tooltip.
		Assert.Equal(Color.black, Body("sheep0"));
		Host.Do("press sheep0");
		Assert.Null(UITooltip.text);
		Host.Do("release sheep0");
		Host.Do("click star2");
		Engine.Run(1f);
		Assert.Equal("tabOn", Engine.Find("star2").GetComponent<UISprite>().spriteName);
		// The star-2 tab lists three breeds. The sold Corriedale is first and white, and the next
		// one is still black.
		Assert.Equal(new[] { "sheep0", "sheep1", "sheep2" }, Engine.Find("galleryPanel/scroll").GetComponentsInChildren<GallerySheep>().Select(g => g.name));
		Assert.NotNull(Engine.Find("sheep0/AB02001(Clone)"));
		Assert.Equal(Color.white, Body("sheep0"));
		Assert.Equal(Color.black, Body("sheep1"));
		Host.Do("press sheep0");
		Assert.Equal("Corriedale\nSold: 1", UITooltip.text);
		Host.Do("release sheep0");
		Host.Do("click galleryPanel/CloseButton");
		// Closing the gallery clears the tooltip, so no text from the panel is left on screen.
		Assert.Null(UITooltip.text);
	}

	// The colour of a gallery sheep's picture, without its fade.
	static Color Body(string sheep)
	{
		// Only the RGB channels are compared, because the alpha changes during the gallery's fade.
		Color c = Engine.Find(sheep).GetComponentInChildren<SpriteRenderer>().color;
		return new Color(c.r, c.g, c.b);
	}

	[Fact]
	public void Settings_VolumePreviewApply_LanguageReloadsWithServerText_NameTags_Cloud_AllSaved()
	{
		Veteran("AA01001");
		// Server-supplied text for the jp language. The test checks that this server entry is
		// merged in after the built-in Japanese strings load.
		server.LangText["jp"] = "serverNews=サーバーのお知らせ";
		try
		{
			Host.Do("click SettingsButton");
			Settings(0.3f, 0.6f);
			// The preview applies the slider values to the audio at once. Closing without Apply
			// puts the volume back to 1 and resets the slider.
			Host.Do("click TryMusicButton");
			Assert.Equal(0.3f, DarkTonic.MasterAudio.MasterAudio.MasterVolumeLevel);
			Assert.Equal(0.6f, DarkTonic.MasterAudio.MasterAudio.PlaylistMasterVolume);
			Host.Do("click settingsPanel/CloseButton");
			Assert.Equal(1f, DarkTonic.MasterAudio.MasterAudio.MasterVolumeLevel);
			Host.Do("click SettingsButton");
			Assert.Equal(1f, Engine.Find("soundBar").GetComponent<UISlider>().value);

			Settings(0.3f, 0.6f);
			Host.Do("click Lang_jp");
			Host.Do("click NametagOff");
			Host.Do("click CloudButton");
			// Apply saves everything together: language, volumes, name tags off and cloud save
			// off. It also stores the language on the server player.
			Host.Do("click ApplyButton");
			// A built-in Japanese string, which shows that the language file reloaded.
			Assert.Equal("IDまたはパスワードが違います。", Lang.text("passErr"));
			Assert.Equal("サーバーのお知らせ", Lang.text("serverNews"));
			Assert.Equal("jp", PlayerOnServer.Lang);
			Assert.Equal(0.3f, DarkTonic.MasterAudio.MasterAudio.MasterVolumeLevel);
			Assert.False(Shown("nameTags"));

			// Logging in again proves the settings were saved. All five values and the hidden name
			// tags come back unchanged.
			Play();
			SystemSettings.SettingData set = SystemSettings.SettingData.instance;
			Assert.Equal(("jp", 0.3f, 0.6f, 0, 0), (set.language, set.sfxVolume, set.musicVolume, set.nametag, set.cloudSave));
			Assert.False(Shown("nameTags"));
			Host.Do("click SettingsButton");
			Assert.Equal(0.6f, Engine.Find("musicBar").GetComponent<UISlider>().value);
		}
		finally { server.LangText.Remove("jp"); }
	}

	// The sliders as the player leaves them.
	static void Settings(float sound, float music)
	{
		// Sets the slider values directly, as a player's drag would leave them, without sending
		// any click.
		Engine.Find("soundBar").GetComponent<UISlider>().value = sound;
		Engine.Find("musicBar").GetComponent<UISlider>().value = music;
	}

	[Fact]
	public void Trophies_ListedCollected_GooglePlayAchievementsSignInAndShow()
	{
		FreeTestAccounts();
		// A level-2 farm with five breeds unlocked. This makes the level trophy collectable, and
		// the eighth trophy too once the list is scrolled to it.
		Farm f = NewSheepFarm(device, 2, ("AA01001", 1, 1));
		f.Stats["sheepUnlocked"] = 5;
		Play();
		Read(20);
		Host.Do("click TrophyPanelButton");
		Assert.Equal("Reach level 2.", Text("trophy0/desLabel"));
		Assert.Equal("Reward: Coins 100", Text("trophy0/rewardLabel"));
		Assert.Equal("Collect", Text("trophy0/collectLabel"));
		Assert.False(Shown("trophy1/collectButton"));
		int coins = f.Get("coin");
		Host.Do("click trophy0/collectButton");
		Assert.Equal(coins + 100, f.Get("coin"));
		Assert.Equal((coins + 100).ToString(), Text("coinLabel"));
		Assert.Equal("Collected", Text("trophy0/collectLabel"));
		// A second collect pays nothing, because the trophy is already marked collected.
		Host.Do("click trophy0/collectButton");
		Assert.Equal(coins + 100, f.Get("coin"));
		// A drag on a row scrolls the list: two rows on, the eighth trophy is listed and collected.
		Host.Do("drag trophy3 0 400");
		Assert.Equal(Lang.text("achievement_008"), Text("trophy5/desLabel"));
		Host.Do("click trophy5/collectButton");
		// The eighth trophy's reward is one gem ticket.
		Assert.Equal(1, f.Get("tickG"));

		Host.Do("click trophyPanel/CloseButton");
		// FreeTestAccounts cleared the Google player. The Trophy button signs in, binds the id on
		// the server and opens the achievements UI.
		Assert.Null(GooglePlayManager.instance.player);
		Host.Do("click TrophyButton");
		Assert.NotNull(GooglePlayManager.instance.player);
		Assert.Equal(1, GooglePlayManager.instance.achievementsUIShown);
		Assert.Equal(GooglePlayManager.instance.player.playerId, PlayerOnServer.GoogleId);
		// Signing in does not unlock the first achievement.
		Assert.False(TrophyClass.list[0].unlocked);
		Host.Do("click TrophyButton");
		// Once signed in, a second click only opens the achievements UI again.
		Assert.Equal(2, GooglePlayManager.instance.achievementsUIShown);
	}

	[Fact]
	public void FarmLog_ListsTheFarmsLogLines()
	{
		// Registering first creates the farm. The log count from that point on marks where this
		// login's lines begin.
		Play(true);
		int before = FarmController.logs.Count;
		Farm f = FarmOf();
		// Marks the tutorial finished, so the next login is a returning player's and writes the
		// welcome-back line.
		f.Stats["tutorialStage"] = 12;
		Play();
		string[] lines = FarmController.logs.Skip(before).ToArray();
		Assert.Contains(Lang.text("welcomeBack"), lines);
		Host.Do("click LogButton");
		// The log panel ends with exactly this login's log lines, joined with newlines.
		Assert.EndsWith(string.Join("\n", lines), Text("logPanel/textList/text"));
	}
}
