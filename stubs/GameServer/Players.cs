// Game-server stand-in: accounts (device key, ID, password, nick, Facebook/Google test ids),
// logins and sessions, stats and XP, currency exchange, saves, language, check-in, questions,
// share and invite.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	/// <summary>
	/// Player holds one account's state: its per-game farms, made on first use through FarmOf, plus
	/// friends, mail, check-in and questions. The Server part registers account commands in cmds;
	/// each handler reads the decrypted request through Ctx, changes the player or its farm,
	/// refuses by throwing Fail, and writes reply sections through the Put helpers. Login maps a
	/// new session token to the player and fills the reply with all client state. NewPlayer gives
	/// sequential nine-digit ids, a random six-character password and three starter letters, and
	/// adds a friend request to the first resident, which qlogin and rlogin never match.
	/// </summary>
	public class Player
	{
		public int Id;
		public string Pid, Pass, Nick, Device = string.Empty, FbId = string.Empty, GoogleId = string.Empty, Lang = "en";
		public bool Resident;
		public DateTime LastSeen, LastCheckin = DateTime.MinValue;
		public int CheckinRow, CheckinTotal, CheckinReward, Shares, Invites;
		public Dictionary<string, Farm> Farms = new Dictionary<string, Farm>();
		/// <summary>Friends are mutual; Requests holds the ids this player asked.</summary>
		public HashSet<int> Friends = new HashSet<int>(), Requests = new HashSet<int>();
		public List<Letter> Mail = new List<Letter>();
		public List<KeyValuePair<string, bool>> QnA = new List<KeyValuePair<string, bool>>();

		public Farm FarmOf(Server s, string kind)
		{
			Farm f;
			if (!Farms.TryGetValue(kind, out f)) Farms[kind] = f = s.NewFarm(kind);
			return f;
		}
	}

	public partial class Server
	{
		/// <summary>Extra language text per language that logins and getLang hand out (none so far).</summary>
		public Dictionary<string, string> LangText = new Dictionary<string, string>();
		public readonly List<Player> Players = new List<Player>();
		int nextPlayer = 100000001;
		static readonly string[] currencies = { "coin", "credit", "gem", "tickC", "tickR", "tickG" };

		void AddPlayerCmds()
		{
			cmds["qlogin"] = c =>
			{
				Player p = Players.Find(x => x.Device == c.Str("device") && !x.Resident);
				if (p == null && c.Int("isNew") != 1) throw Fail("Device not matched");
				Login(c, p ?? NewPlayer(c.Str("nick"), c.Str("device")));
			};
			cmds["rlogin"] = c =>
			{
				string s = c.Str("idpass");
				Player p = Players.Find(x => !x.Resident && (s == x.Pid + x.Pass || s == x.Pid.Replace(".", string.Empty) + x.Pass));
				if (p == null) throw Fail("Incorrect ID/Password");
				p.Device = c.Str("device");
				Login(c, p);
			};
			cmds["loginFB"] = c => Login(c, Linked(c, c.Str("fbid"), true));
			cmds["loginGoogle"] = c => Login(c, Linked(c, c.Str("gid"), false));
			cmds["bindFB"] = c => Bind(c, c.Str("fbid"), true);
			cmds["bindG"] = c => Bind(c, c.Str("gid"), false);
			cmds["changeNick"] = c =>
			{
				string[] parts = c.Str("nick").Split('|');
				if (parts[0].Trim().Length == 0) throw Fail("Empty name");
				if (parts.Length > 1 && parts[1] != "TLE00000" && c.F.Count(parts[1]) < 1) throw Fail("Title not owned");
				c.P.Nick = c.Str("nick");
				PutPlayer(c);
			};
			cmds["setLang"] = c => c.P.Lang = c.Str("lang");
			cmds["getLang"] = c => c.Reply["message"] = LangOf(c.Str("lang"));
			cmds["uploadSave"] = c => c.F.Save = c.Str("save");
			cmds["downloadSave"] = c => c.Reply["message"] = c.F.Save;
			cmds["statsQuery"] = StatsQuery;
			cmds["addXP"] = c =>
			{
				if (c.Int("xp") < 0) throw Fail("Negative XP");
				AddXp(c.F, c.Int("xp"));
				PutStats(c);
			};
			cmds["currencyExchange"] = Exchange;
			cmds["checkInMJ"] = CheckIn;
			cmds["getQnA"] = PutQnA;
			cmds["sendQnA"] = c =>
			{
				if (c.Str("message").Trim().Length == 0) throw Fail("Empty message");
				c.P.QnA.Insert(0, new KeyValuePair<string, bool>(c.Str("message"), true));
				PutQnA(c);
			};
			cmds["share"] = c => c.P.Shares++;
			cmds["inviteFB"] = c =>
			{
				string[] ids = new string[3];
				for (int i = 0; i < ids.Length; i++) ids[i] = "fb-invitee-" + c.P.Id + "-" + ++c.P.Invites;
				c.Reply["message"] = string.Join(",", ids);
			};
		}

		Player NewPlayer(string nick, string device)
		{
			Player p = new Player { Id = nextPlayer, Pid = PidOf(nextPlayer++), Device = device, LastSeen = Now };
			p.Nick = nick.Trim().Length > 0 ? nick.Trim() : "Shepherd";
			const string chars = "abcdefghjkmnpqrstuvwxyz23456789";
			p.Pass = new string(Enumerable.Range(0, 6).Select(i => chars[rnd.Next(chars.Length)]).ToArray());
			Players.Add(p);
			p.Mail.Add(new Letter { Id = nextMail++, Date = Now, Sender = "GM", Subject = "Welcome", Message = "Welcome! Here are some coins to start with.", RewardType = 0, RewardEnum = 0, Amount = 500 });
			p.Mail.Add(new Letter { Id = nextMail++, Date = Now, Sender = "GM", Subject = "News", Message = "See what is new on our page.", Url = "http://www.gamestudio.example/news" });
			p.Mail.Add(new Letter { Id = nextMail++, Date = Now, Sender = "GM", Subject = "A title", Message = "A mahjong title to show beside your name.", RewardType = 1, Item = "TLE00006", Amount = 1 });
			Player first = Players.Find(x => x.Resident);
			if (first != null) first.Requests.Add(p.Id);
			return p;
		}

		/// <summary>IDs are nine digits shown in groups of three, e.g. 100.000.001.</summary>
		static string PidOf(int id)
		{
			string d = id.ToString();
			return d.Substring(0, 3) + "." + d.Substring(3, 3) + "." + d.Substring(6);
		}

		/// <summary>
		/// Facebook/Google sign-in: the account that holds the test id; else the signed-in player,
		/// who gets it bound; else a new account made for it.
		/// </summary>
		Player Linked(Ctx c, string id, bool fb)
		{
			if (id.Length == 0) throw Fail("Sign-in cancelled");
			Player p = Players.Find(x => (fb ? x.FbId : x.GoogleId) == id), current;
			if (p == null && sessions.TryGetValue(c.Str("token"), out current) && (fb ? current.FbId : current.GoogleId).Length == 0)
			{
				p = current;
				if (fb) p.FbId = id; else p.GoogleId = id;
			}
			if (p == null)
			{
				p = NewPlayer(fb ? "FB Tester" : "Google Tester", c.Str("device"));
				if (fb) p.FbId = id; else p.GoogleId = id;
			}
			p.Device = c.Str("device");
			return p;
		}

		void Bind(Ctx c, string id, bool fb)
		{
			if (id.Length == 0) throw Fail("Sign-in cancelled");
			if ((fb ? c.P.FbId : c.P.GoogleId).Length > 0) throw Fail("Already bound");
			if (Players.Exists(x => (fb ? x.FbId : x.GoogleId) == id)) throw Fail("Account already in use");
			if (fb) c.P.FbId = id; else c.P.GoogleId = id;
			PutPlayer(c);
		}

		/// <summary>A login opens a session and hands over everything the client lists.</summary>
		void Login(Ctx c, Player p)
		{
			string token = Guid.NewGuid().ToString("N");
			sessions[token] = p;
			c.P = p;
			c.F = p.FarmOf(this, c.Kind);
			p.Lang = c.Str("lang");
			p.LastSeen = Now;
			c.Reply["token"] = token;
			c.Reply["message"] = LangOf(p.Lang);
			PutPlayer(c);
			PutStats(c);
			PutPets(c);
			PutBuilds(c);
			c.Reply["buildReq"] = new JsonObject { ["array"] = new JsonArray(Rows(c.Kind).Select(r => r.DeepClone()).ToArray()) };
			c.Reply["recipes"] = new JsonArray(recipes.Select(r => (JsonNode)new JsonObject { ["rID"] = r.Id, ["item1"] = r.Item1, ["price"] = r.Price, ["sec"] = r.Sec }).ToArray());
			PutItems(c);
			c.Reply["prices"] = Json(prices);
			c.Reply["gallery"] = Json(c.F.Gallery);
			c.Reply["rates"] = new JsonArray(Rates(c.Kind).Select(r => (JsonNode)new JsonObject { ["from"] = r.From, ["to"] = r.To, ["pay"] = r.Pay, ["receive"] = r.Receive, ["remarks"] = string.Empty }).ToArray());
			PutFriends(c);
			PutMail(c);
			PutTrophies(c);
			PutMission(c);
		}

		string LangOf(string lang)
		{
			string text;
			return LangText.TryGetValue(lang, out text) ? text : string.Empty;
		}

		void StatsQuery(Ctx c)
		{
			string stat = c.Str("stat"), action = c.Str("action");
			int v = c.Int("value");
			if (stat.Length == 0 || v < 0) throw Fail("Bad stat");
			if (action == "spend") Pay(c.F, stat, v);
			else if (action == "earn")
			{
				if (stat != "coin" && Array.IndexOf(readOnly, stat) >= 0) throw Fail("Cannot earn " + stat);
				c.F.Add(stat, v);
			}
			else if (action == "set")
			{
				if (Array.IndexOf(readOnly, stat) >= 0) throw Fail("Cannot set " + stat);
				c.F.Stats[stat] = v;
			}
			else throw Fail("Bad action");
			PutStats(c);
		}

		static readonly string[] readOnly = { "playerLvl", "xp", "xphi", "coin", "gem", "tickC", "tickG", "credit", "tickR", "win", "play" };

		public void Pay(Farm f, string stat, int amount)
		{
			if (f.Get(stat) < amount) throw Fail("Not enough " + stat);
			f.Add(stat, -amount);
		}

		/// <summary>Level n needs 100 * n XP to reach level n + 1.</summary>
		public static void AddXp(Farm f, int xp)
		{
			f.Add("xp", xp);
			while (f.Get("xp") >= f.Get("xphi"))
			{
				f.Add("xp", -f.Get("xphi"));
				f.Add("playerLvl", 1);
				f.Stats["xphi"] = 100 * f.Get("playerLvl");
			}
		}

		void Exchange(Ctx c)
		{
			string from = c.Str("from"), to = c.Str("to");
			int pay = c.Int("pay");
			Rate[] rates = Rates(c.Kind).Where(r => r.From == from && r.To == to).ToArray();
			if (pay <= 0 || rates.Length == 0) throw Fail("No such exchange");
			Rate exact = rates.FirstOrDefault(r => r.Pay == pay);
			int receive = exact != null ? exact.Receive : (int)((long)pay * rates[0].Receive / rates[0].Pay);
			Pay(c.F, from, pay);
			c.F.Add(to, receive);
			c.Reply["message"] = receive.ToString();
			PutStats(c);
		}

		/// <summary>Once a day: three dice, the sum times 100 in coins; a row counts consecutive days.</summary>
		void CheckIn(Ctx c)
		{
			Player p = c.P;
			int sum = c.Int("sum");
			if (p.LastCheckin.Date == Now.Date) throw Fail("Already checked in today");
			if (sum < 3 || sum > 18) throw Fail("Bad dice");
			p.CheckinRow = p.LastCheckin.Date == Now.Date.AddDays(-1) ? p.CheckinRow + 1 : 1;
			p.CheckinTotal++;
			p.CheckinReward = sum * 100;
			p.LastCheckin = Now;
			c.F.Add("coin", p.CheckinReward);
			PutPlayer(c);
			PutStats(c);
		}

		void PutPlayer(Ctx c)
		{
			Player p = c.P;
			c.Reply["player"] = new JsonObject
			{
				["pid"] = p.Pid, ["nick"] = p.Nick, ["pass"] = p.Pass, ["googleID"] = p.GoogleId, ["fbID"] = p.FbId,
				["checkinRow"] = p.CheckinRow, ["checkinTotal"] = p.CheckinTotal, ["checkinRewardO"] = p.CheckinReward,
				["checkinReward"] = "coin", ["canCheckin"] = p.LastCheckin.Date < Now.Date ? 1 : 0,
				["nextCheckin"] = (int)(Now.Date.AddDays(1) - Now).TotalSeconds, ["friendCount"] = p.Friends.Count
			};
		}

		void PutStats(Ctx c)
		{
			c.Reply["stats"] = Json(c.F.Stats);
		}

		static void PutQnA(Ctx c)
		{
			c.Reply["qna"] = new JsonArray(c.P.QnA.Select(q => (JsonNode)new JsonObject { ["message"] = q.Key, ["isQuery"] = q.Value ? 1 : 0 }).ToArray());
		}

		static JsonObject Json(Dictionary<string, int> d)
		{
			JsonObject o = new JsonObject();
			foreach (KeyValuePair<string, int> kv in d) o[kv.Key] = kv.Value;
			return o;
		}

		/// <summary>A few players who live on the server: they fill leaderboards and searches and accept friends at once.</summary>
		void SeedResidents()
		{
			string[] names = { "Bella", "Carlos", "Dmitri", "Emi", "Farid", "Greta" };
			List<string> lambs = Breeds(1);
			for (int i = 0; i < names.Length; i++)
			{
				Player p = new Player { Id = nextPlayer, Pid = PidOf(nextPlayer), Pass = string.Empty, Nick = names[i], Resident = true, LastSeen = Now.AddHours(-5 * i) };
				nextPlayer++;
				foreach (string kind in new[] { "sheep", "mj" })
				{
					Farm f = p.FarmOf(this, kind);
					f.Stats["playerLvl"] = 2 + 2 * i;
					f.Stats["coin"] = 3000 * (i + 1) * (kind == "mj" ? 10 : 1);
					f.Stats["win"] = 3 * i;
				}
				Pet hero = NewPet(p.Farms["sheep"], lambs[i % lambs.Count]);
				hero.Status = 1;
				Players.Add(p);
			}
		}
	}
}
