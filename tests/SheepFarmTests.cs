// The farm's life: farm start, sheep life, feed, tap or hold, ranch and barn, zones and
// camera, each played through the host's commands in scene 2 with the game-server stand-in in this process.
using System;
using System.Linq;
using ElbeTix;
using GameServerStandIn;
using Pet = GameServerStandIn.Pet;
using UnityEngine;
using Xunit;
using static TestGame;

public class SheepFarmTests : IDisposable
{
	readonly GameServerStandIn.Server server = StandInServer;
	readonly string device = NewDevice();

	public void Dispose() { server.Shift = TimeSpan.Zero; }

	// Starts the game on this device as the example does, then registers (and reads the intro) or logs in.
	void Play(bool register = false)
	{
		EnterFarm(device, register);
		Feed.UpdateBonus();
	}

	// A new player, past the tutorial on the server, whose farm holds these pets (type, gender, status) at the next login.
	Farm NewFarm(int level, params (string type, int gender, int status)[] pets)
	{
		Farm f = NewSheepFarm(device, level, pets);
		Feed.UpdateBonus();
		return f;
	}

	static Sheep SheepOf(Pet p) { return SaveData.instance.Sheeps.Find(s => s.sheepID == p.Id.ToString()); }
	static string Text(string key, string arg = null) { return arg == null ? TextLocalization.Language.text(key) : TextLocalization.Language.text(key, arg); }

	[Fact]
	public void FarmStart_SpawnsAgesRollsEventShowsPropsSaves()
	{
		Farm f = NewFarm(4, ("AD04001", 0, 0), ("AC03001", 1, 1), ("AA01001", 0, 2), ("AB02001", 1, 1));
		Pet lamb = f.Pets[0], adult = f.Pets[1], old = f.Pets[2], parked = f.Pets[3];
		parked.Status = (int)Sheep.Status.HellWar + f.Builds[1].Id;
		SaveData.instance.AddItem(FarmItem.doll);
		SaveData.instance.AddItem(FarmItem.vaccine);
		SaveData.save();
		Engine.Run(0.5f);

		// Forty days away: an event is all but certain; pets never saved before are not aged.
		server.Shift = TimeSpan.FromDays(40);
		int logged = FarmController.logs.Count;
		Play();
		Assert.Equal("AD04001c(Clone)", SheepOf(lamb).name);
		Assert.Equal("AC03001(Clone)", SheepOf(adult).name);
		Assert.Equal("ZZ00999(Clone)", SheepOf(old).name);
		Assert.Equal(-100f, SheepOf(parked).transform.position.y);
		string[] log = FarmController.logs.Skip(logged).ToArray();
		Assert.Contains(Text("welcomeBack"), log);
		int rolled = Array.FindIndex(SaveData.instance.eventOccurred, n => n > 0);
		Assert.Contains(Text(((FarmEventEnum)rolled).ToString()), log);
		Assert.NotNull(Engine.Find("doll(Clone)"));
		Assert.True(Shown("SheepSpawner/vaccine"));
		Assert.NotEqual(0, (int)SaveData.instance.currentMission);
		Assert.True(Shown("DialogWindow"));
		Assert.Contains("\"" + lamb.Id + "\"", f.Save);

		// Ten hours later (the lamb's breed set to evolve for sure): lamb grown and evolved, adult old, old a ghost.
		SimpleJSON.JSONNode cfg = ShephardConfig.SheepCfg["AD04001"];
		cfg["evolveChance"].AsFloat = 2f;
		try
		{
			server.Shift += TimeSpan.FromHours(10);
			logged = FarmController.logs.Count;
			Play();
		}
		finally { cfg["evolveChance"].AsFloat = 0.03f; }
		Assert.Contains(lamb.Status, new[] { 1, 3 });
		Assert.Equal("AE05001", lamb.Type);
		Assert.Equal("AE05001(Clone)", SheepOf(lamb).name);
		Assert.Equal(2, adult.Status);
		Assert.Equal("ZZ00999(Clone)", SheepOf(adult).name);
		Assert.Equal(4, old.Status);
		Assert.Equal("ZZ00994(Clone)", SheepOf(old).name);
		Assert.Equal((int)Sheep.Status.HellWar + f.Builds[1].Id, parked.Status);
		log = FarmController.logs.Skip(logged).ToArray();
		Assert.Contains(log, l => l.EndsWith(Text("growOld")));
		Assert.Contains(log, l => l.EndsWith(Text("turnGhost")));
		Assert.Contains(log, l => l.EndsWith(Text("evoleTo").Replace("NN", Text("AE05001"))));
	}

	[Fact]
	public void SheepLife_WanderIdleSleepHungerFallsEmoteShows()
	{
		Farm f = NewFarm(1, ("AA01001", 1, 1));
		Play();
		Sheep s = SheepOf(f.Pets[0]);
		s.feedtime = GameServer.ServerTime;
		SaveData.save();
		Engine.Run(0.5f);

		// Fed 57 minutes ago (this breed empties in 120): a bit over half full, falling 0.01 every 72 s.
		server.Shift = TimeSpan.FromMinutes(57);
		Play();
		s = SheepOf(f.Pets[0]);
		SheepEmo emo = s.GetComponentInChildren<SheepEmo>();
		Assert.InRange(s.hunger, 0.52f, 0.54f);
		Assert.False(emo.hungerSprite.activeInHierarchy);
		bool walked = false, slept = false, both = false;
		Vector3 start = s.transform.position;
		for (int i = 0; i < 6000 && !(s.hunger < 0.5f && emo.hungerSprite.activeInHierarchy && walked && slept); i++)
		{
			Engine.Frame();
			walked |= s.anim.GetBool("walk") && (s.transform.position - start).sqrMagnitude > 0.01f;
			slept |= s.anim.GetBool("sleep") && emo.sleepSprite.activeSelf;
			both |= emo.sleepSprite.activeSelf && emo.bubbleSprite.activeSelf;
		}
		Assert.True(walked && slept);
		Assert.InRange(s.hunger, 0.48f, 0.4999f);
		Assert.True(emo.hungerSprite.activeInHierarchy);
		Assert.False(both);
	}

	[Fact]
	public void Feed_BuyRefusePlaceEatStatsXpLevel()
	{
		Farm f = NewFarm(1, ("AA01003", 1, 1));
		f.Stats["coin"] = 100;
		f.Stats["xp"] = 99;
		Play();
		Sheep s = SheepOf(f.Pets[0]);
		Assert.Equal(0f, s.hunger);
		Host.Do("click FeedButton");
		Host.Do("click Feed9");
		Assert.False(Shown("confirmWindow"));
		Assert.True(PoppedUp(Text("cannotAfford")));
		Host.Do("click Feed1");
		Host.Do("click YesButton");
		GameObject feed = Engine.Find("F01(Clone)");
		Assert.Equal(90, f.Get("coin"));
		Assert.Equal("90", Engine.Find("coinLabel").GetComponent<UILabel>().text);

		// Feed left above the ranch is first dragged onto it; then the sheep is dropped beside the feed.
		if (feed.transform.position.y > -7f) Host.Do("drag " + feed.name + " 0 -150");
		float happiness = s.happiness, health = s.health;
		for (int i = 0; i < 6 && s.hunger < 1f; i++)
		{
			DragTo(s.gameObject, feed.transform.position + new Vector3(1f, -0.5f, 0f));
			Engine.Run(4f);
		}
		Assert.Equal(1f, s.hunger);
		Assert.Equal(happiness + 0.05f, s.happiness, 4);
		Assert.Equal(health + 0.05f, s.health, 4);
		Assert.Null(Engine.Find("F01(Clone)"));
		Assert.Equal(2, f.Get("playerLvl"));
		Assert.Equal("2", Engine.Find("levelLabel").GetComponent<UILabel>().text);
	}

	[Fact]
	public void TapObserves_HoldShearsMilksPets()
	{
		Farm f = NewFarm(1, ("AB02001", 0, 1));
		f.Builds[1].Type = "BD02";
		f.Builds[1].Rank = 1;
		Play();
		Sheep ewe = SheepOf(f.Pets[0]);
		Host.Do("click " + ewe.name);
		Engine.Run(1f);
		Assert.True(Shown("observePanel"));
		Assert.Same(ewe, ObservePanel.subject);
		Host.Do("click observePanel/CloseButton");

		// Held: a woolly adult is shorn first, then this ewe is milked, then she is petted.
		foreach (string item in new[] { "W001D", "P101D", null })
		{
			int xp = f.Get("xp");
			float happiness = ewe.happiness, health = ewe.health;
			Host.Do("press " + ewe.name);
			Engine.Run(1f);
			Host.Do("release " + ewe.name);
			Engine.Run(6f);
			if (item != null)
			{
				Assert.Equal(1, f.Count(item));
				Assert.True(PoppedUp(Text("getItem", item)));
			}
			else
			{
				Assert.Equal(happiness + health + 0.05f, ewe.happiness + ewe.health, 4);
				Assert.Equal(xp + 2, f.Get("xp"));
			}
		}
	}

	// Drags the sheep upwards until it leaves its area (the confirmation or a refusal shows).
	static void ThrowOff(Sheep s, string refusal = null)
	{
		for (int i = 0; i < 6 && !Shown("confirmWindow") && (refusal == null || !PoppedUp(Text(refusal))); i++)
			Host.Do("drag " + s.name + " 0 300");
	}

	[Fact]
	public void RanchAndBarn_ConfirmMoveRefuseWhenFullOrNoBarn()
	{
		Farm f = NewFarm(2, ("AA01001", 0, 1), ("AB02001", 1, 1));
		Play();
		Sheep a = SheepOf(f.Pets[0]);
		ThrowOff(a);
		Assert.False(Shown("confirmWindow"));
		Assert.Equal(0, a.zone);

		f.Builds[1].Type = "BD03";
		f.Builds[1].Rank = 1;
		Play();
		a = SheepOf(f.Pets[0]);
		Sheep b = SheepOf(f.Pets[1]);
		ThrowOff(a);
		Assert.Equal(Text("toBarn"), Engine.Find("confirmWindow/description").GetComponent<UILabel>().text);
		Host.Do("click YesButton");
		Assert.Equal(1, a.zone);
		Assert.InRange(a.transform.position.x, -41f, -31f);
		ThrowOff(b, "barnFull");
		Assert.True(PoppedUp(Text("barnFull")));
		Assert.False(Shown("confirmWindow"));
		Assert.Equal(0, b.zone);

		Host.Do("drag Background 0 200");
		ThrowOff(a);
		Assert.Equal(Text("toRanch"), Engine.Find("confirmWindow/description").GetComponent<UILabel>().text);
		Host.Do("click YesButton");
		Assert.Equal(0, a.zone);
		Assert.InRange(a.transform.position.x, -12f, 14f);
	}

	[Fact]
	public void ZonesAndCamera_ButtonsSwipesPanStoppers()
	{
		Farm f = NewFarm(2);
		f.Builds[1].Type = "BD03";
		f.Builds[1].Rank = 1;
		Play();
		Transform cam = Camera.main.transform;
		// The arrows sit apart and trade places once per switch.
		Find("DownButton").transform.localPosition = new Vector3(0f, -100f, 0f);
		Host.Do("click UpButton");
		Engine.Run(1f);
		Assert.Equal(7f, cam.localPosition.y, 2);
		Assert.True(Shown("DownButton"));
		Assert.False(Shown("UpButton"));
		Assert.Equal(0f, Find("DownButton").transform.localPosition.y, 2);
		foreach (float y in new[] { -7f, -8f, -7f })
		{
			Host.Do("drag Background 0 " + (y == -7f && cam.localPosition.y < -7.5f ? -200 : 200));
			Engine.Run(1f);
			Assert.Equal(y, cam.localPosition.y, 2);
		}
		Assert.True(Shown("UpButton"));

		// Flicks pan the rig; the stoppers at the farm's ends (x = +-16, half a screen 9) hold it.
		float x = cam.position.x;
		Host.Do("drag Background -200 0");
		Engine.Run(1f);
		Assert.True(cam.position.x > x + 3f);
		for (int i = 0; i < 5; i++) Host.Do("drag Background -400 0");
		Engine.Run(1f);
		Assert.InRange(cam.position.x, 6f, 8.2f);
		for (int i = 0; i < 8; i++) Host.Do("drag Background 400 0");
		Engine.Run(1f);
		Assert.InRange(cam.position.x, -8.2f, -6f);

		// With up as right, a swipe up drifting left is a swipe right.
		TouchBackground bg = Find("Background").GetComponent<TouchBackground>();
		bool? left = null;
		bg.UpIsRight = true;
		bg.GestureHorizontal += b => left = b;
		Host.Do("drag Background -20 200");
		Assert.False(left);

		// A long-press object gets LongPress when held, not on a quick tap.
		GameObject held = new GameObject("held") { layer = 8 };
		held.transform.position = new Vector3(cam.position.x, cam.position.y, 0f);
		held.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 20f);
		LongPressed got = held.AddComponent<LongPressed>();
		Host.Do("click held");
		Engine.Run(0.5f);
		Assert.Equal(0, got.count);
		Host.Do("press held");
		Engine.Run(0.5f);
		Host.Do("release held");
		Assert.Equal(1, got.count);
	}

	class LongPressed : MonoBehaviour { public int count; void LongPress() { count++; } }
}
