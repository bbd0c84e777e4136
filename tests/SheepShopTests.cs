// The farm's shop, buildings and production, each run from a farm past the tutorial through
// the host's commands, with the game-server stand-in of this process holding the farm.
using System;
using System.Linq;
using System.Reflection;
using ElbeTix;
using UnityEngine;
using Xunit;
using static TestGame;
using Farm = GameServerStandIn.Farm;
using Pet = GameServerStandIn.Pet;

/// <summary>
/// Runs the shop, building and production screens against a farm set up on the server for each
/// test. Farm registers a new player, marks the tutorial done, lets the test shape the farm record,
/// then logs in again so the game loads that record. Later moves the server's clock and the game's
/// own offset of it by the same amount, so timers end on both sides together. Told reads and clears
/// the floating pop-up texts, and Coins compares the device's coin count with the server's. Dispose
/// puts the shared server clock back.
/// </summary>
public class SheepShopTests : IDisposable
{
	readonly GameServerStandIn.Server server = StandInServer;
	/// <summary>
	/// The server record of the current test's farm, set by Farm and read by Coins and the
	/// assertions.
	/// </summary>
	Farm farm;
	/// <summary>
	/// The device the player registered on. Login reuses it so the same player logs in again.
	/// </summary>
	string device;

	/// <summary>
	/// Resets the clock shift that Later adds to, so the next test starts with the clocks in step.
	/// </summary>
	public void Dispose() { server.Shift = TimeSpan.Zero; }

	// A new player whose farm the server then holds as setup leaves it (past the tutorial), logged in again.
	void Farm(Action<Farm> setup)
	{
		device = NewDevice();
		StartSheep(device);
		Host.Do("click StartButton");
		Engine.Run(0.5f);
		// The sheep farm that registration created on the server. The setup then edits it before
		// any login reads it.
		farm = PlayerOnServer.FarmOf(server, "sheep");
		// Stage 12 is the last tutorial stage, so the login that follows skips the tutorial.
		farm.Stats["tutorialStage"] = 12;
		// Clears any shift left from registering, so the setup's times such as TaskFinish are
		// measured from the real clock.
		server.Shift = TimeSpan.Zero;
		setup(farm);
		Login();
	}

	void Login()
	{
		StartSheep(device);
		Host.Do("click LoginButton");
		Engine.Run(2f);
		// The sheep spawner only exists once the farm scene has loaded, which confirms the login
		// finished.
		Assert.NotNull(Find("SheepSpawner"));
	}

	// Time passes on the server and the game's clock of it, and for a timer's wait the frames.
	void Later(float seconds)
	{
		server.Shift += TimeSpan.FromSeconds(seconds);
		// The game keeps a private static offset of the server clock. Adding the same seconds to
		// it keeps the game's notion of server time equal to the shifted server.
		FieldInfo offset = typeof(GameServer).GetField("clockOffset", BindingFlags.NonPublic | BindingFlags.Static);
		offset.SetValue(null, (TimeSpan)offset.GetValue(null) + TimeSpan.FromSeconds(seconds));
		// Frames run only for short waits. A long jump such as a day (86,400 s) moves the clocks
		// without simulating it, and the caller logs in again instead.
		if (seconds < 600f) Engine.Run(seconds);
	}

	static void Build(Farm f, int slot, string type, int rank)
	{
		f.Builds[slot].Type = type;
		f.Builds[slot].Rank = rank;
	}

	static void Pets(Farm f, params (string type, int gender, int status)[] pets)
	{
		foreach (var p in pets)
			f.Pets.Add(new Pet { Id = 900 + f.Pets.Count, Type = p.type, Gender = p.gender, Status = p.status, Wool = DateTime.Now, Milk = DateTime.Now });
	}

	// A quick tap on a sheep: it is observed once the press has been let go for a while.
	static void Tap(string sheep)
	{
		Host.Do("click " + sheep);
		// 0.6 s lets the release count as a tap, which opens the observe panel.
		Engine.Run(0.6f);
	}

	static string Say(string key) { return TextLocalization.Language.text(key); }

	// Whether the pop-up texts show all these (then cleared, so each check sees only what came after it).
	static bool Told(params string[] texts)
	{
		// Includes inactive labels, because a pop-up may already have faded when the check runs.
		UILabel[] labels = Find("TextEffect").GetComponentsInChildren<UILabel>(true);
		// A text matches in plain form or with the black colour markup that some pop-ups add.
		bool told = texts.All(t => labels.Any(l => l.text == t || l.text == "[000000]" + t));
		// Clears every label, so a later Told call cannot match a pop-up from before it.
		foreach (UILabel l in labels) l.text = string.Empty;
		return told;
	}

	void Coins(int want)
	{
		// Both sides must agree: the device's save and the server's farm.
		Assert.Equal(want, (int)SaveData.instance.coin);
		Assert.Equal(want, farm.Get("coin"));
	}

	[Fact]
	public void BuySheep()
	{
		Farm(f =>
		{
			// 500 coins and one gem ticket: enough for one 400-coin lamb but not the 5k one. The
			// eight adults bring the farm to ten sheep after two purchases.
			f.Stats["coin"] = 500;
			f.Stats["tickC"] = 0;
			f.Stats["tickG"] = 1;
			Pets(f, ("AA01001", 1, 1), ("AA01002", 0, 1), ("AA01003", 1, 1), ("AA01001", 0, 1), ("AA01002", 1, 1), ("AA01003", 0, 1), ("AA01001", 1, 1), ("AA01002", 0, 1));
		});
		Host.Do("click ShopButton");
		Host.Do("click BuySheep_coin5k");
		// An unaffordable purchase only shows a pop-up; no confirm window opens.
		Assert.True(Told(Say("cannotAfford")));
		Assert.False(Shown("confirmWindow"));

		Host.Do("click BuySheep_coin400");
		Host.Do("click YesButton");
		Sheep lamb = ObservePanel.subject;
		Assert.True(Shown("observePanel"));
		Assert.Equal(0, lamb.status);
		// The bought lamb gets the id the server returned, and lambs carry a "c" after the breed
		// in their object name.
		Assert.Equal(GameServer.LastPet.id.ToString(), lamb.sheepID);
		Assert.Equal(lamb.breedName + "c(Clone)", lamb.name);
		Assert.Equal(9, SaveData.instance.Sheeps.Count);
		// 500 - 400 leaves 100 coins, with nine sheep on the farm.
		Coins(100);

		Host.Do("click observePanel/CloseButton");
		Host.Do("click ShopButton");
		// With a ticket held, the gem button offers to use it. Buying spends the ticket and not
		// gems, and adds a tenth sheep.
		Assert.Equal(Say("useTicket"), Text("BuySheep_gem/myLabel"));
		Host.Do("click BuySheep_gem");
		Host.Do("click YesButton");
		Assert.Equal(0, farm.Get("tickG"));
		Assert.Equal(0, (int)SaveData.instance.ticketG);
		Assert.Equal(10, SaveData.instance.Sheeps.Count);
		Assert.NotEqual(lamb, ObservePanel.subject);

		Host.Do("click observePanel/CloseButton");
		Host.Do("click ShopButton");
		Host.Do("click BuySheep_coin400");
		// Ten sheep is the cap: the next purchase is refused before any confirm window, and the
		// server still holds ten pets.
		Assert.True(Told(Say("tooManySheep")));
		Assert.False(Shown("confirmWindow"));
		Assert.Equal(10, farm.Pets.Count);
	}

	[Fact]
	public void SellSheep()
	{
		Farm(f => Pets(f, ("AA01001", 1, 1), ("AA01003", 0, 0)));
		int coins = farm.Get("coin");
		Tap("AA01001(Clone)");
		Assert.Equal("AA01001", ObservePanel.subject.breedName);
		// a sale the server refuses (the sheep already sold elsewhere) pays nothing
		farm.Pets[0].Status = 99;
		Host.Do("click SellButton");
		Host.Do("click YesButton");
		Coins(coins);
		farm.Pets[0].Status = 1;
		Host.Do("click SellButton");
		Assert.Equal(Say("confirmSell"), Text("confirmWindow/description"));
		// Empties the list of played sounds, so the next check sees only the sale's sound.
		DarkTonic.MasterAudio.MasterAudio.TakePlayed();
		Host.Do("click YesButton");
		Engine.Run(0.3f);
		Assert.True(Shown("soldPanel"));
		// The price label counts up: after 0.3 s it sits between 1 and 149, and after two more
		// seconds it reaches the full 150.
		Assert.InRange(int.Parse(Text("soldPanel/priceLabel")), 1, 149);
		Engine.Run(2f);
		Assert.Equal("150", Text("soldPanel/priceLabel"));
		Assert.Contains("sound Good", DarkTonic.MasterAudio.MasterAudio.TakePlayed());
		Coins(coins + 150);
		Assert.Equal(150, (int)SaveData.instance.revenueTotal);
		Assert.Equal(1, GameServer.GalleryList["AA01001"].AsInt);
		Assert.Equal(1, farm.Get("sheepUnlocked"));
		Assert.Equal(1, farm.Get("sheepSold"));
		// After the sale the server keeps the pet with status 99, and the device drops the sheep.
		// The breed is counted as unlocked and sold in the gallery.
		Assert.Equal(99, farm.Pets[0].Status);
		Assert.DoesNotContain(SaveData.instance.Sheeps, x => x.breedName == "AA01001");

		// a lamb goes for nothing
		Host.Do("click soldPanel/CloseButton");
		Tap("AA01003c(Clone)");
		Host.Do("click SellButton");
		Host.Do("click YesButton");
		Engine.Run(0.3f);
		// A lamb sells for 0 with the sad sound and adds no coins, which leaves the farm empty.
		Assert.Equal("0", Text("soldPanel/priceLabel"));
		Assert.Contains("sound Sad", DarkTonic.MasterAudio.MasterAudio.TakePlayed());
		Coins(coins + 150);
		Assert.Empty(SaveData.instance.Sheeps);

		// the next day a farm of ghosts is cursed: half price, a new day's revenue
		for (int i = 0; i < 11; i++) Pets(farm, ("AA01002", 0, 4));
		Pets(farm, ("AB02001", 0, 1));
		// A full day passes, so the sale falls on a new day for daily revenue.
		Later(86400f);
		Login();
		Assert.Equal(1, SaveData.instance.curse);
		// a wandering ghost may stand in front of the sheep: tap again, as a player would
		for (int i = 0; i < 10 && (ObservePanel.subject == null || ObservePanel.subject.breedName != "AB02001"); i++)
			Tap("AB02001(Clone)");
		Host.Do("click SellButton");
		Host.Do("click YesButton");
		Engine.Run(0.3f);
		// A Corriedale sells for 300 elsewhere in these tests; cursed it pays 150. Daily revenue
		// restarts at 150 while the total reaches 300.
		Coins(coins + 150 + 150);
		Assert.Equal((150, 300), ((int)SaveData.instance.dailyRevenue, (int)SaveData.instance.revenueTotal));
	}

	[Fact]
	public void BuyFarmItems()
	{
		// 3,000 coins: food2 at 500 leaves 2,500. The dog and the sunny doll then take the rest
		// down to 500.
		Farm(f => f.Stats["coin"] = 3000);
		Host.Do("click ShopButton");
		Host.Do("click itemTab");
		Host.Do("click Item_food2");
		Assert.Equal("500", Text("BuyItemTab/priceLabel"));
		Assert.Equal(Say("food2"), Text("BuyItemTab/itemDescription"));
		Host.Do("click BuyItemTab/BuyButton");
		Host.Do("click YesButton");
		Coins(2500);
		Assert.Equal(Say("owned"), Text("BuyItemTab/buttonLabel"));
		// An owned item disables the buy button's collider, so it cannot be bought twice.
		Assert.False(Find("BuyItemTab/BuyButton").GetComponent<Collider>().enabled);
		// The food lasts eight hours from the server's time. The lower bound leaves room for the
		// time the test takes to run.
		Assert.InRange((SaveData.instance.foodExpire - GameServer.ServerTime).TotalHours, 7.9, 8);
		Assert.NotNull(Find("food(Clone)"));
		Host.Do("click Item_food1");
		// Food1 also shows as owned while food2 is active, so only one food can be bought at a
		// time.
		Assert.Equal(Say("owned"), Text("BuyItemTab/buttonLabel"));

		Host.Do("click Item_dog");
		Host.Do("click BuyItemTab/BuyButton");
		Host.Do("click YesButton");
		Assert.NotNull(Find("dog(Clone)"));
		Host.Do("click Item_sunny");
		Host.Do("click BuyItemTab/BuyButton");
		Host.Do("click YesButton");
		Assert.True(Shown("sunnyDoll"));
		Coins(500);
		Assert.True(SaveData.instance.HasItem(FarmItem.dog) && SaveData.instance.HasItem(FarmItem.sunny));
		Assert.Equal(Say("owned"), Text("BuyItemTab/buttonLabel"));
	}

	[Fact]
	public void GemsForCoins()
	{
		// 1,000 coins and 100 gems: the 50-gem pack gives 5,500 coins, leaving 6,500 coins and 50
		// gems.
		Farm(f => { f.Stats["coin"] = 1000; f.Stats["gem"] = 100; });
		Host.Do("click ShopButton");
		Host.Do("click coinTab");
		Host.Do("click Coins_50");
		Assert.Equal("50", Text("BuyCoinTab/priceLabel"));
		Host.Do("click BuyCoinTab/BuyButton");
		Host.Do("click YesButton");
		Coins(6500);
		Assert.Equal(50, (int)SaveData.instance.gem);
		Assert.Equal(50, farm.Get("gem"));
		Assert.True(Told("5500 Coin Received"));

		// more gems than the player holds: the server refuses, nothing changes
		Host.Do("click Coins_100");
		Host.Do("click BuyCoinTab/BuyButton");
		Host.Do("click YesButton");
		Coins(6500);
		Assert.Equal(50, (int)SaveData.instance.gem);
	}

	[Fact]
	public void BuyGems()
	{
		Farm(f => { });
		Host.Do("click ShopButton");
		Host.Do("click gemTab");
		Assert.Equal("US$0.99", Text("BuyGemTab/priceLabel"));
		Host.Do("click Gems_60");
		Assert.Equal("US$4.99", Text("BuyGemTab/priceLabel"));
		Host.Do("click BuyGemTab/BuyButton");
		// Without a paid store, the purchase shows preparing and then failed, and grants no gems.
		Assert.True(Told("Preparing to Purchase", "Purchase failed"));
		Assert.Equal(0, (int)SaveData.instance.gem);

		// a paid store (tests only): each pack's gems
		Billing.Paid = true;
		try
		{
			int gems = 0;
			// Each pair is a pack's name and the gems it grants. The larger packs grant more than
			// their name, for example 300 gives 330 and 850 gives 1,275.
			foreach (var pack in new[] { (10, 10), (60, 60), (120, 120), (300, 330), (600, 720), (850, 1275) })
			{
				Host.Do("click Gems_" + pack.Item1);
				Host.Do("click BuyGemTab/BuyButton");
				// The running total must match the save after each purchase, so every pack adds
				// exactly its grant.
				gems += pack.Item2;
				Assert.Equal(gems, (int)SaveData.instance.gem);
			}
			Assert.True(Told("Gem Purchased"));
		}
		finally { Billing.Paid = false; }
	}

	[Fact]
	public void LandAndBuildings()
	{
		Farm(f =>
		{
			f.Stats["playerLvl"] = 5;
			f.Stats["coin"] = 5000;
			f.Stats["gem"] = 10;
			Build(f, 0, "BD01", 2);
			Build(f, 2, "BD05", 1);
			Build(f, 4, "BD03", 1);
		});
		Host.Do("click Building0");
		Assert.True(Shown("homePanel"));
		Host.Do("click homePanel/CloseButton");
		Host.Do("click Building4");
		Assert.Equal(Say("BD03"), Text("genericBuilding/title"));
		Host.Do("click genericBuilding/CloseButton");

		// land for sale
		Host.Do("click Building3");
		// Land costs 300: 5,000 drops to 4,700 and the slot becomes empty land.
		Assert.Equal("300", Text("confirmWindow/priceLabel"));
		Host.Do("click YesButton");
		Host.Do("wait 0.2");
		Assert.Equal("landEmpt", farm.Builds[3].Type);
		Coins(4700);

		// build on empty land: single-copy types and requirements are checked
		Host.Do("click Building1");
		Host.Do("click Build_BD05");
		Host.Do("click buildPanel/BuyButton");
		// BD05 already stands on slot 2, so a second is refused. BD09 has unmet requirements at
		// this stage.
		Assert.True(Told(Say("oneOnly")));
		Host.Do("click Build_BD09");
		Host.Do("click buildPanel/BuyButton");
		Assert.True(Told(Say("reqNotMet")));
		Host.Do("click Build_BD02");
		Host.Do("click buildPanel/BuyButton");
		Assert.Equal("200", Text("confirmWindow/priceLabel"));
		Host.Do("click YesButton");
		// The warehouse costs 200, leaving 4,500. After 3 s of its 30 s build the timer tag reads
		// 0:25 to 0:27.
		Coins(4500);
		Engine.Run(3f);
		Assert.NotNull(Find("hammer(Clone)"));
		Assert.Matches("^0:2[5-7]$", Engine.Roots.SelectMany(r => r.GetComponentsInChildren<UILabel>()).First(l => l.name == "timerTagTemplate(Clone)").text);
		// a gem finish the server refuses (its gems spent elsewhere) gives the gems back
		farm.Stats["gem"] = 0;
		Host.Do("click Building1");
		Host.Do("click YesButton");
		Assert.Equal(10, (int)SaveData.instance.gem);
		farm.Stats["gem"] = 10;
		// Passes the 30 s build. A done post appears, and clicking the building completes it at
		// rank 1.
		Later(30f);
		Assert.NotNull(Find("donePost(Clone)"));
		Host.Do("click Building1");
		Assert.True(Told(Say("buildComplete")));
		Assert.Equal("BD02_0", Find("Building1/building").GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal(("BD02", 1), (farm.Builds[1].Type, farm.Builds[1].Rank));

		// upgrade, then finish it with gems
		Host.Do("click Building1");
		Host.Do("click warehouse/UpgradeButton");
		// The rank-1 upgrade costs 400, leaving 4,100. While it runs, the upgrade button is
		// replaced by the gem-speed button.
		Assert.Equal("400", Text("genericBuilding/priceLabel"));
		Host.Do("click genericBuilding/UpgradeButton");
		Host.Do("click YesButton");
		Coins(4100);
		Host.Do("click Building1");
		Host.Do("click warehouse/UpgradeButton");
		Assert.False(Shown("genericBuilding/UpgradeButton"));
		farm.Stats["gem"] = 0;
		Host.Do("click genericBuilding/GemSpeedButton");
		Host.Do("click YesButton");
		Assert.Equal(10, (int)SaveData.instance.gem);
		farm.Stats["gem"] = 10;
		Host.Do("click genericBuilding/GemSpeedButton");
		// The remaining time costs 1 gem. Finishing makes rank 2 and leaves 9 gems on both sides.
		Assert.Equal("1", Text("confirmWindow/priceLabel"));
		Host.Do("click YesButton");
		Assert.Equal(2, farm.Builds[1].Rank);
		Assert.Equal(9, (int)SaveData.instance.gem);
		Assert.Equal(9, farm.Get("gem"));

		// an upgrade cancelled for a refund, then the building demolished
		Host.Do("click Building1");
		Host.Do("click warehouse/UpgradeButton");
		Host.Do("click genericBuilding/UpgradeButton");
		Host.Do("click YesButton");
		// The next upgrade costs 600 (4,100 drops to 3,500). Cancelling refunds all 600 and clears
		// the upgrade.
		Coins(3500);
		Host.Do("click Building1");
		Host.Do("click warehouse/UpgradeButton");
		Host.Do("click genericBuilding/CancelButton");
		Host.Do("click YesButton");
		Coins(4100);
		Assert.Equal(0, farm.Builds[1].Upgrade);
		Host.Do("click Building1");
		Host.Do("click warehouse/UpgradeButton");
		Host.Do("click DestroyButton");
		Host.Do("click YesButton");
		// Demolishing turns the slot back into empty land and hides the building's sprite.
		Assert.Equal("landEmpt", farm.Builds[1].Type);
		Assert.False(Find("Building1/building").GetComponent<SpriteRenderer>().enabled);
	}

	[Fact]
	public void Warehouse()
	{
		// Ten kinds of items: 25 of the first and one of each other. At ten per stack that is 10,
		// 10, 5 and nine single stacks, twelve stacks in all.
		string[] items = { "W001E", "W001D", "W001C", "P101E", "P101D", "W002E", "W002D", "W003E", "P102E", "P102D" };
		Farm(f =>
		{
			// Two warehouses give the storage slots.
			Build(f, 1, "BD02", 1);
			Build(f, 2, "BD02", 1);
			foreach (string item in items) f.Items[item] = item == "W001E" ? 25 : 1;
		});
		int coins = farm.Get("coin");
		Host.Do("click Building1");
		Assert.True(Shown("warehouse"));
		Assert.False(Shown("PrevButton"));
		Assert.Equal("wool", Find("pallet0/itemSprite").GetComponent<UISprite>().spriteName);
		Host.Do("press pallet2");
		// Pallet 2 holds the stack of five, with unit price 10.
		Assert.Equal(Say("W001E") + "\n" + Say("qty") + "5\n" + Say("uprice") + "10", UITooltip.text);
		Host.Do("release pallet2");
		// The pallet stays yellow after release, marking it selected.
		Assert.Equal(Color.yellow, Find("pallet2").GetComponent<UISprite>().color);

		// twelve stacks of ten at most in twenty slots: the second page shows four and four empty pallets
		Host.Do("click NextButton");
		for (int i = 0; i < 8; i++)
		{
			Assert.True(Find("pallet" + i).GetComponent<UISprite>().enabled);
			Assert.Equal(i < 4, Find("pallet" + i + "/itemSprite").GetComponent<UISprite>().enabled);
		}
		Assert.Equal("cheese", Find("pallet3/itemSprite").GetComponent<UISprite>().spriteName);

		Host.Do("click PrevButton");
		Host.Do("click pallet0");
		Host.Do("click warehouse/SellButton");
		Assert.Equal(Say("confirmSellProduct"), Text("confirmWindow/description"));
		Host.Do("click YesButton");
		// Selling pallet 0, a stack of ten at 10 each, pays 100. It leaves 15 on the server and
		// adds 100 to revenue.
		Coins(coins + 100);
		Assert.True(Told(Say("getCoin") + "100"));
		Assert.Equal(15, farm.Count("W001E"));
		Assert.Equal(100, (int)SaveData.instance.revenueTotal);
	}

	[Fact]
	public void Workshop()
	{
		Farm(f =>
		{
			// Workshop BD08 on slot 1, and BD09 on slot 2 busy with a task that finishes in 60 s.
			// Twelve wool is the material.
			f.Stats["playerLvl"] = 5;
			Build(f, 1, "BD08", 1);
			Build(f, 2, "BD09", 1);
			f.Builds[2].Task = 1;
			f.Builds[2].RID = 3;
			f.Builds[2].TaskCount = 1;
			f.Builds[2].TaskFinish = server.Now.AddSeconds(60);
			f.Items["W001E"] = 12;
		});
		// no warehouse: no room for the products
		Host.Do("click Building1");
		Host.Do("click product0");
		Host.Do("click MakeOne");
		// With no warehouse the products have nowhere to go, so production is refused.
		Assert.True(Told(Say("warehouseFull")));

		Build(farm, 3, "BD02", 1);
		// The warehouse is added on the server, so it only exists in the game after logging in
		// again.
		Login();
		int coins = farm.Get("coin");
		Host.Do("click Building2");
		Assert.Equal(Say("BD09"), Text("workshop/workshopName"));
		Assert.StartsWith(Say("timeLeft") + "\n 0:5", Text("workshop/workshopStatus"));
		// Collecting before the timer ends leaves the task on the server.
		Host.Do("click CollectButton");
		Assert.Equal(1, farm.Builds[2].Task);
		Host.Do("click workshop/CloseButton");

		Host.Do("click Building1");
		Assert.True(Shown("produceButtons") && !Shown("collectButtons"));
		Engine.Run(1.5f);
		// The status clears once 1.5 s have passed after opening.
		Assert.Equal("", Text("workshop/workshopStatus"));
		Host.Do("click product1");
		Assert.Equal(Say("noMaterial"), Text("workshop/workshopStatus"));
		Host.Do("click MakeOne");
		Assert.True(Told(Say("notEnoughMat")));
		Host.Do("click product0");
		// Product 0 costs 20 each and twelve can be made from 12 wool. Ten cost 200 and use 10
		// wool, leaving 2.
		Assert.Equal(("20", Say("canMake") + "\n  12"), (Text("workshop/price"), Text("workshop/workshopStatus")));
		Host.Do("click MakeTen");
		Assert.Equal(Say("confirmProduce"), Text("confirmWindow/description"));
		Host.Do("click YesButton");
		Coins(coins - 200);
		Assert.Equal(2, farm.Count("W001E"));
		Assert.True(Shown("collectButtons"));
		Assert.StartsWith(Say("timeLeft"), Text("workshop/workshopStatus"));
		// Passes the 60 s production. Collecting adds ten of the product.
		Later(61f);
		Assert.Equal(Say("produceComplete"), Text("workshop/workshopStatus"));
		Host.Do("click CollectButton");
		Assert.Equal(10, GameServer.ItemList["W002E"].AsInt);
		Assert.True(Told(TextLocalization.Language.text("getItem", "W002E")));
		Host.Do("click MakeAll");
		Host.Do("click YesButton");
		// Make-all uses the last 2 wool for 40 more coins, 240 in all, and leaves no wool.
		Coins(coins - 240);
		Assert.Equal(0, farm.Count("W001E"));
	}

	[Fact]
	public void Breeding()
	{
		Farm(f =>
		{
			// Two breeding rooms. The slot-2 room is busy for 200 s with the AA01003 pair, whose
			// status of 100 plus the room id marks them as inside it.
			f.Stats["playerLvl"] = 6;
			Build(f, 1, "BD10", 1);
			Build(f, 2, "BD10", 1);
			f.Builds[2].Task = 1;
			f.Builds[2].TaskFinish = server.Now.AddSeconds(200);
			Pets(f, ("AA01001", 1, 1), ("AB02001", 0, 1), ("AA01002", 0, 1), ("AA01003", 1, 100 + f.Builds[2].Id), ("AA01003", 0, 100 + f.Builds[2].Id));
		});
		int coins = farm.Get("coin");
		Host.Do("click Building2");
		// The busy room shows a timer of 3 minutes and something, and only its collect button.
		Assert.StartsWith(Say("timeLeft") + "\n 3:", Text("breedRoom/workshopStatus"));
		Assert.True(Shown("breedRoom/CollectButton") && !Shown("breedRoom/BreedButton"));
		Host.Do("click breedRoom/CloseButton");

		Host.Do("click Building1");
		Engine.Run(1.5f);
		Assert.Equal("", Text("breedRoom/workshopStatus"));
		// The ram and the first free ewe, AB02001, cost 300 and take 5 minutes. Changing ewe picks
		// AA01002 at 200, and changing again goes back to AB02001.
		Assert.Equal((Say("AA01001"), Say("AB02001"), "300", "5m"), (Text("ramBreed"), Text("eweBreed"), Text("breedRoom/price"), Text("breedRoom/duration")));
		Host.Do("click ChangeEwe");
		Assert.Equal((Say("AA01002"), "200"), (Text("eweBreed"), Text("breedRoom/price")));
		Host.Do("click ChangeEwe");
		Host.Do("click breedRoom/BreedButton");
		Assert.Equal(Say("confirmBreed"), Text("confirmWindow/description"));
		Host.Do("click YesButton");
		Coins(coins - 300);
		Sheep[] parents = SaveData.instance.Sheeps.Take(2).ToArray();
		// Both parents take the room's status. They are moved below y = -50, out of the field, and
		// the server records the status as well.
		Assert.All(parents, p => Assert.Equal(100 + farm.Builds[1].Id, p.status));
		Assert.All(parents, p => Assert.True(p.transform.position.y < -50f));
		Assert.Equal(100 + farm.Builds[1].Id, farm.Pets[1].Status);
		Assert.StartsWith(Say("timeLeft"), Text("breedRoom/workshopStatus"));

		// Passes the five-minute breeding. Collecting returns the parents to status 1 and back
		// onto the field.
		Later(301f);
		Assert.Equal(Say("breedComplete"), Text("breedRoom/workshopStatus"));
		Host.Do("click breedRoom/CollectButton");
		Assert.All(parents, p => Assert.Equal(1, p.status));
		Assert.All(parents, p => Assert.True(p.transform.position.y > -50f));
		Assert.Equal(1, farm.Pets[0].Status);
		// The outcome varies: a sixth pet means a lamb was born and opened in the observe panel,
		// otherwise a failure pop-up.
		if (farm.Pets.Count == 6)
		{
			Assert.True(Told(Say("breedSuccess")));
			Assert.True(Shown("observePanel"));
			Assert.Equal(0, ObservePanel.subject.status);
			Assert.Contains(ObservePanel.subject.breedName, new[] { "AA01001", "AB02001" });
		}
		else Assert.True(Told(Say("breedFail")));
	}

	[Fact]
	public void Altar()
	{
		Farm(f =>
		{
			// Level 8 with an altar. AC03001 with status 2 is the ram offered; AA01001 is the
			// other sheep.
			f.Stats["playerLvl"] = 8;
			Build(f, 1, "BD11", 1);
			Pets(f, ("AC03001", 1, 2), ("AA01001", 0, 1));
		});
		Sheep old = SaveData.instance.Sheeps[0];
		Host.Do("click Building1");
		Assert.True(Shown("altar/ChangeRam"));
		Assert.Equal("[000000]" + old.sheepName, Text("altar/ramName"));
		Assert.Equal("Old Jacob", Text("altar/ramBreed"));
		Host.Do("click SacrificeButton");
		Assert.Equal(Say("confirmSac"), Text("confirmWindow/description"));
		Host.Do("click YesButton");
		// The sacrificed ram becomes status 4 and leaves the field, and one W003C is granted.
		Assert.Equal(4, old.status);
		Assert.Equal(4, farm.Pets[0].Status);
		Assert.True(old.transform.position.y < -50f);
		Assert.Equal(1, GameServer.ItemList["W003C"].AsInt);
		Assert.True(Told(TextLocalization.Language.text("getItem", "W003C")));
		// No other ram is left to switch to, so the change button is hidden and the name shown
		// moves to the second sheep.
		Assert.False(Shown("altar/ChangeRam"));
		Assert.Equal("[000000]" + SaveData.instance.Sheeps[1].sheepName, Text("altar/ramName"));
	}
}
