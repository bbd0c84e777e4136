// Game-server stand-in: each player's farm per game (stats, pets, buildings, items, gallery, save)
// and the tables it is computed from: the sheep config, the building requirements, recipes, item
// prices, exchange rates and the pet draw.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	public class Pet
	{
		public int Id, Gender, Status;
		public string Type;
		public DateTime Wool, Milk;
	}

	public class Building
	{
		public int Id, Rank, Status = 1, Upgrade, Task, RID, TaskCount, UpRank, UpPrice, Ram, Ewe;
		public string Type, UpType, UpCurrency;
		public DateTime UpFinish, TaskFinish, Cooldown;
	}

	public class Farm
	{
		public string Kind, Save = string.Empty;
		public Dictionary<string, int> Stats, Items = new Dictionary<string, int>(), Gallery = new Dictionary<string, int>();
		public List<Pet> Pets = new List<Pet>();
		public List<Building> Builds = new List<Building>();
		public int Mission = 1, MissionProgress;
		public HashSet<string> Collected = new HashSet<string>();

		public int Get(string stat)
		{
			int v;
			return Stats.TryGetValue(stat, out v) ? v : 0;
		}

		public void Add(string stat, int v)
		{
			Stats[stat] = Math.Max(0, Get(stat) + v);
		}

		public int Count(string item)
		{
			int v;
			return Items.TryGetValue(item, out v) ? v : 0;
		}

		/// <summary>Items at zero are dropped, so the client never lists an empty stack.</summary>
		public void AddItem(string item, int n)
		{
			int v = Count(item) + n;
			if (v > 0) Items[item] = v; else Items.Remove(item);
		}
	}

	public class Recipe
	{
		public int Id, Price, Sec;
		public string Item1, Product, Building;
	}

	public class Rate
	{
		public string From, To;
		public int Pay, Receive;
	}

	public partial class Server
	{
		/// <summary>Sheep config: breed -> {star, rank, price, ...}, read from src/Resources/Config/sheepCfg.txt.</summary>
		public readonly Dictionary<string, JsonObject> SheepCfg = new Dictionary<string, JsonObject>();
		static readonly string rarity = "EDCBA";
		static readonly int[] rarityValue = { 1, 2, 3, 5, 8 };
		readonly List<Recipe> recipes = new List<Recipe>();
		readonly Dictionary<string, int> prices = new Dictionary<string, int>();
		readonly Dictionary<string, List<JsonObject>> rows = new Dictionary<string, List<JsonObject>>();
		/// <summary>Draw offers "currency:price" -> chance per star 1..5.</summary>
		static readonly Dictionary<string, int[]> draws = new Dictionary<string, int[]>
		{
			{ "coin:400", new[] { 70, 25, 5, 0, 0 } }, { "tickC:1", new[] { 70, 25, 5, 0, 0 } },
			{ "coin:1200", new[] { 0, 50, 35, 15, 0 } },
			{ "gem:10", new[] { 0, 0, 50, 35, 15 } }, { "tickG:1", new[] { 0, 0, 50, 35, 15 } }
		};
		int nextPet = 1000, nextBuild = 1;
		public const int HarvestSec = 7200, BreedSec = 300, BankSec = 21600;

		void LoadSheepCfg(string path)
		{
			if (path == null)
			{
				path = Path.Combine(AppContext.BaseDirectory, "Config", "sheepCfg.txt");
				for (string dir = Directory.GetCurrentDirectory(); !File.Exists(path) && dir != null; dir = Path.GetDirectoryName(dir))
					path = Path.Combine(dir, "src", "Resources", "Config", "sheepCfg.txt");
			}
			foreach (KeyValuePair<string, JsonNode> kv in (JsonObject)JsonNode.Parse(File.ReadAllText(path)))
				SheepCfg[kv.Key] = (JsonObject)kv.Value;
			string[][] chains = { new[] { "W001", "W002", "BD08" }, new[] { "W002", "W003", "BD08" }, new[] { "P101", "P102", "BD09" } };
			for (int i = 0; i < 5; i++)
			{
				foreach (string[] ch in chains)
					recipes.Add(new Recipe { Id = recipes.Count + 1, Item1 = ch[0] + rarity[i], Product = ch[1] + rarity[i], Building = ch[2], Price = (ch[0] == "W002" ? 50 : 20) * (i + 1), Sec = 60 * (i + 1) });
				foreach (KeyValuePair<string, int> b in new Dictionary<string, int> { { "W001", 10 }, { "P101", 12 }, { "W002", 35 }, { "W003", 120 }, { "P102", 45 } })
					prices[b.Key + rarity[i]] = b.Value * rarityValue[i];
			}
		}

		/// <summary>Breeds of one star that a draw or a resident can get (the ZZ entries are old and ghost models).</summary>
		List<string> Breeds(int star)
		{
			return SheepCfg.Where(kv => !kv.Key.StartsWith("ZZ") && (int)kv.Value["star"] == star).Select(kv => kv.Key).ToList();
		}

		int StarOf(string breed)
		{
			JsonObject b;
			return SheepCfg.TryGetValue(breed, out b) ? Math.Clamp((int)b["star"], 1, 5) : 1;
		}

		/// <summary>A new farm: the sheep farm has 15 land slots (home, two empty plots, plots for sale); mahjong has its coin bank.</summary>
		public Farm NewFarm(string kind)
		{
			Farm f = new Farm { Kind = kind };
			if (kind == "mj")
			{
				f.Stats = new Dictionary<string, int> { { "playerLvl", 1 }, { "xp", 0 }, { "xphi", 100 }, { "coin", 10000 }, { "gem", 20 }, { "tickC", 0 }, { "tickG", 0 }, { "win", 0 }, { "play", 0 }, { "topPoint", 0 }, { "topCoin", 10000 } };
				f.Builds.Add(new Building { Id = nextBuild++, Type = "coinProd", Rank = 1, Cooldown = Now });
				return f;
			}
			f.Stats = new Dictionary<string, int> { { "playerLvl", 1 }, { "xp", 0 }, { "xphi", 100 }, { "coin", 2000 }, { "gem", 0 }, { "tickC", 1 }, { "tickG", 0 }, { "tutorialStage", 0 }, { "dailyRevenue", 0 }, { "sheepSold", 0 }, { "sheepUnlocked", 0 } };
			for (int i = 0; i < 15; i++)
				f.Builds.Add(new Building { Id = nextBuild++, Type = i == 0 ? "BD01" : i < 3 ? "landEmpt" : i < 7 ? "landA" : i < 11 ? "landB" : "landC", Rank = i == 0 ? 1 : 0 });
			return f;
		}

		static JsonObject Row(string type, int rank, string fromType, int fromRank, int lvReq, string reqA, int rankA, string reqB, int rankB, string currency, int price, int sec)
		{
			return new JsonObject
			{
				["type"] = type, ["rank"] = rank, ["fromType"] = fromType, ["fromRank"] = fromRank, ["lvReq"] = lvReq,
				["bTypeReqA"] = reqA, ["bRankReqA"] = rankA, ["bTypeReqB"] = reqB, ["bRankReqB"] = rankB,
				["currency"] = currency, ["price"] = price, ["buildSec"] = sec
			};
		}

		/// <summary>The requirement table: each row builds type/rank from fromType/fromRank.</summary>
		List<JsonObject> Rows(string kind)
		{
			List<JsonObject> r;
			if (rows.TryGetValue(kind, out r)) return r;
			rows[kind] = r = new List<JsonObject>();
			if (kind == "mj")
			{
				for (int rank = 2; rank <= 200; rank++) r.Add(Row("coinProd", rank, "coinProd", rank - 1, 0, string.Empty, 0, string.Empty, 0, "coin", 200 * rank, 0));
				return r;
			}
			r.Add(Row("landEmpt", 0, "landA", 0, 1, string.Empty, 0, string.Empty, 0, "coin", 300, 0));
			r.Add(Row("landEmpt", 0, "landB", 0, 3, string.Empty, 0, string.Empty, 0, "coin", 1000, 0));
			r.Add(Row("landEmpt", 0, "landC", 0, 5, string.Empty, 0, string.Empty, 0, "gem", 20, 0));
			for (int rank = 2; rank <= 10; rank++) r.Add(Row("BD01", rank, "BD01", rank - 1, 2 * (rank - 1), string.Empty, 0, string.Empty, 0, "coin", 1000 * (rank - 1), 60 * (rank - 1)));
			// type, price, seconds, level, home rank, second requirement
			object[][] types =
			{
				new object[] { "BD02", 200, 30, 1, 0, "" }, new object[] { "BD03", 500, 60, 2, 1, "" }, new object[] { "BD04", 800, 120, 3, 2, "" },
				new object[] { "BD05", 1000, 120, 3, 2, "" }, new object[] { "BD06", 1500, 180, 4, 2, "" }, new object[] { "BD07", 1500, 180, 4, 2, "" },
				new object[] { "BD08", 2000, 300, 5, 3, "BD02" }, new object[] { "BD09", 2000, 300, 5, 3, "BD02" }, new object[] { "BD10", 3000, 300, 6, 3, "" },
				new object[] { "BD11", 5000, 600, 8, 4, "" }
			};
			foreach (object[] t in types)
				for (int rank = 1; rank <= 5; rank++)
					r.Add(Row((string)t[0], rank, rank == 1 ? "landEmpt" : (string)t[0], rank - 1, (int)t[3] + 2 * (rank - 1), "BD01", Math.Max((int)t[4], rank - 1),
						(string)t[5], ((string)t[5]).Length > 0 ? 1 : 0, "coin", (int)t[1] * rank, (int)t[2] * rank));
			return r;
		}

		static Rate[] Rates(string kind)
		{
			List<Rate> r = new List<Rate>();
			if (kind == "mj")
			{
				r.Add(new Rate { From = "gem", To = "coin", Pay = 10, Receive = 10000 });
				r.Add(new Rate { From = "gem", To = "coin", Pay = 60, Receive = 66000 });
				r.Add(new Rate { From = "gem", To = "coin", Pay = 120, Receive = 140000 });
				for (int i = 1; i <= 5; i++)
				{
					r.Add(new Rate { From = "gem", To = "PICITD0" + i, Pay = 5 * i, Receive = 1 });
					r.Add(new Rate { From = "coin", To = "PICITP0" + i, Pay = 2000 * i, Receive = 1 });
				}
				for (int i = 0; i < 9; i++)
				{
					r.Add(new Rate { From = "coin", To = "ITC0" + i, Pay = 2000 * (i + 1), Receive = 1 });
					r.Add(new Rate { From = "coin", To = "ITE0" + i, Pay = 2000 * (i + 1), Receive = 1 });
				}
				return r.ToArray();
			}
			r.Add(new Rate { From = "gem", To = "coin", Pay = 10, Receive = 1000 });
			r.Add(new Rate { From = "gem", To = "coin", Pay = 50, Receive = 5500 });
			r.Add(new Rate { From = "gem", To = "coin", Pay = 100, Receive = 12000 });
			return r.ToArray();
		}

		Pet NewPet(Farm f, string type)
		{
			Pet p = new Pet { Id = nextPet++, Type = type, Gender = rnd.Next(2), Wool = Now, Milk = Now };
			f.Pets.Add(p);
			return p;
		}

		void AddFarmCmds()
		{
			cmds["buildQuery"] = c => BuildQuery(c, false);
			cmds["breedQuery"] = c => BuildQuery(c, true);
			cmds["itemQuery"] = ItemQuery;
			cmds["petQuery"] = PetQuery;
			cmds["drawPet"] = DrawPet;
			cmds["galleryQuery"] = c =>
			{
				if (!SheepCfg.ContainsKey(c.Str("breed"))) throw Fail("Unknown breed");
				int n;
				c.F.Gallery.TryGetValue(c.Str("breed"), out n);
				c.F.Gallery[c.Str("breed")] = n + 1;
				c.Reply["gallery"] = Json(c.F.Gallery);
			};
		}

		Pet PetOf(Ctx c, int id)
		{
			Pet p = c.F.Pets.Find(x => x.Id == id && x.Status != 99);
			if (p == null) throw Fail("No such pet");
			return p;
		}

		void DrawPet(Ctx c)
		{
			int[] chance;
			string currency = c.Str("currency");
			int count = Math.Max(1, c.Int("count"));
			if (c.Int("version") < Version) throw Fail("Please update the game");
			if (!draws.TryGetValue(currency + ":" + c.Int("price"), out chance)) throw Fail("No such offer");
			Pay(c.F, currency, c.Int("price") * count);
			Pet p = null;
			for (int i = 0; i < count; i++)
			{
				int roll = rnd.Next(100), star = 1;
				while (star < 5 && roll >= chance[star - 1]) roll -= chance[star++ - 1];
				List<string> pool = Breeds(star);
				if (pool.Count == 0) pool = SheepCfg.Keys.Where(k => !k.StartsWith("ZZ")).ToList();
				p = NewPet(c.F, pool[rnd.Next(pool.Count)]);
			}
			c.Reply["pet"] = PetJson(p);
			PutPets(c);
			PutStats(c);
		}

		void PetQuery(Ctx c)
		{
			string action = c.Str("action");
			if (action == "updateStatus")
			{
				int s = c.Int("value");
				if (s < 0 || (s > 4 && s != 99)) throw Fail("Bad status");
				PetOf(c, c.Int("id")).Status = s;
			}
			else if (action == "updateType")
			{
				Pet p = PetOf(c, c.Int("id"));
				JsonObject cfg;
				if (!SheepCfg.TryGetValue(p.Type, out cfg) || cfg["evolve"].ToString() != c.Str("type") || c.Str("type").Length == 0) throw Fail("Cannot evolve");
				p.Type = c.Str("type");
			}
			else if (action == "harvest")
			{
				Pet p = PetOf(c, c.Int("id"));
				bool milk = c.Int("value") == 2;
				if (p.Status != 1 || (milk && p.Gender != 0)) throw Fail("Nothing to harvest");
				if ((milk ? p.Milk : p.Wool) > Now) throw Fail("Not ready");
				if (milk) p.Milk = Now.AddSeconds(HarvestSec); else p.Wool = Now.AddSeconds(HarvestSec);
				string item = (milk ? "P101" : "W001") + rarity[StarOf(p.Type) - 1];
				c.F.AddItem(item, 1);
				AddXp(c.F, 1);
				c.Reply["message"] = new JsonObject { ["cooldown"] = HarvestSec, ["count"] = 1, ["item"] = item }.ToJsonString();
				PutItems(c);
				PutStats(c);
			}
			else if (action != "list") throw Fail("Bad action");
			PutPets(c);
		}

		void ItemQuery(Ctx c)
		{
			string item = c.Str("item"), action = c.Str("action");
			int qty = c.Int("qty");
			if (action == "sell" || action == "use")
			{
				int price;
				if (qty < 1 || c.F.Count(item) < qty) throw Fail("Not enough " + item);
				if (action == "sell" && !prices.TryGetValue(item, out price)) throw Fail("Cannot sell " + item);
				prices.TryGetValue(item, out price);
				c.F.AddItem(item, -qty);
				if (action == "sell")
				{
					c.F.Add("coin", price * qty);
					c.Reply["message"] = (price * qty).ToString();
				}
			}
			else if (action == "buy")
			{
				Rate r = Rates(c.Kind).FirstOrDefault(x => x.To == item);
				if (r == null || qty < 1) throw Fail("Not for sale");
				if (!item.StartsWith("IT") && c.F.Count(item) > 0) throw Fail("Already owned");
				Pay(c.F, r.From, r.Pay * qty);
				c.F.AddItem(item, r.Receive * qty);
			}
			else if (action == "listPrice") c.Reply["prices"] = Json(prices);
			else if (action != "list") throw Fail("Bad action");
			PutItems(c);
			PutStats(c);
		}

		/// <summary>Buildings (buildQuery) and the breeding room and altar (breedQuery).</summary>
		void BuildQuery(Ctx c, bool breed)
		{
			Building b = c.F.Builds.Find(x => x.Id == c.Int("id"));
			if (b == null) throw Fail("No such building");
			string action = c.Str("action"), target = c.Str("target");
			int arg = c.Int("arg");
			if (breed && action == "task") StartBreed(c, b, target, arg);
			else if (breed && action == "comtask") EndBreed(c, b);
			else if (breed && action == "destroy") Sacrifice(c, b, target);
			else if (breed && action != "list") throw Fail("Bad action");
			else if (action == "upgrade") Upgrade(c, b, target);
			else if (action == "complete") Complete(c, b, arg);
			else if (action == "cancel")
			{
				if (b.Upgrade == 0) throw Fail("Nothing to cancel");
				int refund = b.UpCurrency == "coin" ? b.UpPrice : 0;
				c.F.Add("coin", refund);
				b.Upgrade = 0;
				b.Status = 1;
				c.Reply["message"] = refund.ToString();
			}
			else if (action == "destroy")
			{
				if (b == c.F.Builds[0] || b.Type.Length != 4 || b.Task != 0 || b.Upgrade != 0) throw Fail("Cannot destroy");
				b.Type = "landEmpt";
				b.Rank = 0;
			}
			else if (action == "task") StartWork(c, b, target, arg);
			else if (action == "comtask") EndWork(c, b);
			else if (action == "cxltask")
			{
				if (b.Task == 0) throw Fail("No task");
				b.Task = 0;
				foreach (Pet p in c.F.Pets.Where(p => p.Status == 100 + b.Id)) p.Status = 1;
			}
			else if (action == "collect")
			{
				if (b.Type != "coinProd") throw Fail("Nothing to collect");
				int filled = (int)Math.Min(10, (Now - b.Cooldown).TotalSeconds / (BankSec / 10));
				int reward = (b.Rank < 2 ? 20 : 20 * b.Rank) * filled;
				c.F.Add("coin", reward);
				b.Cooldown = Now;
				c.Reply["message"] = new JsonObject { ["reward"] = reward }.ToJsonString();
			}
			else if (action == "listReq") c.Reply["buildReq"] = new JsonObject { ["array"] = new JsonArray(Rows(c.Kind).Select(r => r.DeepClone()).ToArray()) };
			else if (action != "list") throw Fail("Bad action");
			PutBuilds(c);
			PutStats(c);
		}

		void Upgrade(Ctx c, Building b, string target)
		{
			if (b.Upgrade != 0 || b.Task != 0) throw Fail("Building is busy");
			JsonObject row = Rows(c.Kind).Find(r => r["fromType"].ToString() == b.Type && (int)r["fromRank"] == b.Rank && r["type"].ToString() == target);
			if (row == null) throw Fail("Cannot build that here");
			if (c.F.Get("playerLvl") < (int)row["lvReq"]) throw Fail("Level too low");
			foreach (string ab in new[] { "A", "B" })
				if ((int)row["bRankReq" + ab] > 0 && !c.F.Builds.Exists(x => x.Type == row["bTypeReq" + ab].ToString() && x.Rank >= (int)row["bRankReq" + ab]))
					throw Fail("Requirement not met");
			if (target.StartsWith("BD") && (int)row["rank"] == 1 && string.CompareOrdinal(target, "BD04") >= 0 && string.CompareOrdinal(target, "BD07") <= 0 && c.F.Builds.Exists(x => x.Type == target))
				throw Fail("Only one allowed");
			b.UpCurrency = row["currency"].ToString();
			b.UpPrice = (int)row["price"];
			Pay(c.F, b.UpCurrency, b.UpPrice);
			b.Upgrade = 1;
			b.Status = 0;
			b.UpType = target;
			b.UpRank = (int)row["rank"];
			b.UpFinish = Now.AddSeconds((int)row["buildSec"]);
		}

		/// <summary>Completes a finished build, or an unfinished one for one gem per started ten minutes left.</summary>
		void Complete(Ctx c, Building b, int gems)
		{
			if (b.Upgrade == 0) throw Fail("Nothing to complete");
			double left = (b.UpFinish - Now).TotalMinutes;
			if (left > 0)
			{
				if (gems < (int)Math.Ceiling(left / 10)) throw Fail("Not finished");
				Pay(c.F, "gem", gems);
			}
			b.Type = b.UpType;
			b.Rank = b.UpRank;
			b.Upgrade = 0;
			b.Status = 1;
			if (b.Type.StartsWith("BD")) AddXp(c.F, 5 * b.Rank);
			if (b.Type == "coinProd") AddXp(c.F, 1);
		}

		void StartWork(Ctx c, Building b, string rID, int qty)
		{
			Recipe r = recipes.Find(x => x.Id.ToString() == rID);
			if (r == null || r.Building != b.Type) throw Fail("No such recipe here");
			if (b.Task != 0 || b.Upgrade != 0) throw Fail("Building is busy");
			if (qty < 1 || c.F.Count(r.Item1) < qty) throw Fail("Not enough material");
			Pay(c.F, "coin", r.Price * qty);
			c.F.AddItem(r.Item1, -qty);
			b.Task = 1;
			b.RID = r.Id;
			b.TaskCount = qty;
			b.TaskFinish = Now.AddSeconds(r.Sec);
			PutItems(c);
		}

		void EndWork(Ctx c, Building b)
		{
			Recipe r = recipes.Find(x => x.Id == b.RID);
			if (b.Task == 0 || r == null) throw Fail("No task");
			if (b.TaskFinish > Now) throw Fail("Not finished");
			c.F.AddItem(r.Product, b.TaskCount);
			c.Reply["message"] = new JsonObject { ["count"] = b.TaskCount, ["item"] = r.Product }.ToJsonString();
			b.Task = 0;
			PutItems(c);
		}

		/// <summary>Breeding room: both parents are parked (status 100 + building id) until the lamb is collected.</summary>
		void StartBreed(Ctx c, Building b, string ramID, int eweID)
		{
			if (b.Type != "BD10" || b.Task != 0 || b.Upgrade != 0) throw Fail("Building is busy");
			int id;
			int.TryParse(ramID, out id);
			Pet ram = PetOf(c, id), ewe = PetOf(c, eweID);
			if (ram.Status != 1 || ewe.Status != 1 || ram.Gender != 1 || ewe.Gender != 0) throw Fail("Cannot breed these");
			Pay(c.F, "coin", ((int)SheepCfg[ram.Type]["rank"] + (int)SheepCfg[ewe.Type]["rank"]) * 100);
			ram.Status = ewe.Status = 100 + b.Id;
			b.Ram = ram.Id;
			b.Ewe = ewe.Id;
			b.Task = 1;
			b.TaskFinish = Now.AddSeconds(BreedSec);
			PutPets(c);
		}

		/// <summary>Nine in ten pairings give a lamb of one parent's breed; the parents come back either way.</summary>
		void EndBreed(Ctx c, Building b)
		{
			if (b.Type != "BD10" || b.Task == 0) throw Fail("No task");
			if (b.TaskFinish > Now) throw Fail("Not finished");
			b.Task = 0;
			string[] types = c.F.Pets.Where(p => p.Id == b.Ram || p.Id == b.Ewe).Select(p => p.Type).ToArray();
			foreach (Pet p in c.F.Pets.Where(p => p.Status == 100 + b.Id)) p.Status = 1;
			int petID = -1;
			if (types.Length > 0 && rnd.Next(10) > 0)
			{
				Pet lamb = NewPet(c.F, types[rnd.Next(types.Length)]);
				c.Reply["pet"] = PetJson(lamb);
				petID = lamb.Id;
			}
			c.Reply["message"] = new JsonObject { ["petID"] = petID }.ToJsonString();
			PutPets(c);
		}

		/// <summary>Altar: an adult or old sheep turns ghost and leaves a material of its star's rarity.</summary>
		void Sacrifice(Ctx c, Building b, string sheepID)
		{
			int id;
			int.TryParse(sheepID, out id);
			Pet p = PetOf(c, id);
			if (b.Type != "BD11" || (p.Status != 1 && p.Status != 2)) throw Fail("Cannot sacrifice");
			p.Status = 4;
			string item = "W003" + rarity[StarOf(p.Type) - 1];
			c.F.AddItem(item, 1);
			c.Reply["message"] = new JsonObject { ["item"] = item }.ToJsonString();
			PutPets(c);
			PutItems(c);
		}

		static JsonObject PetJson(Pet p)
		{
			return new JsonObject { ["id"] = p.Id, ["type"] = p.Type, ["gender"] = p.Gender, ["status"] = p.Status, ["cooldown1"] = T(p.Wool), ["cooldown2"] = T(p.Milk) };
		}

		/// <summary>Sold pets (status 99) stay on the server but leave the list.</summary>
		static void PutPets(Ctx c)
		{
			c.Reply["pets"] = new JsonArray(c.F.Pets.Where(p => p.Status != 99).Select(p => (JsonNode)PetJson(p)).ToArray());
		}

		static void PutBuilds(Ctx c)
		{
			c.Reply["builds"] = new JsonArray(c.F.Builds.Select(b => (JsonNode)new JsonObject
			{
				["id"] = b.Id, ["type"] = b.Type, ["rank"] = b.Rank, ["status"] = b.Status, ["upgrade"] = b.Upgrade, ["upgradeFinish"] = T(b.UpFinish),
				["task"] = b.Task, ["taskFinish"] = T(b.TaskFinish), ["rID"] = b.RID, ["cooldown"] = T(b.Cooldown)
			}).ToArray());
		}

		static void PutItems(Ctx c)
		{
			c.Reply["items"] = Json(c.F.Items);
		}
	}
}
