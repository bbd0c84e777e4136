// Game-server stand-in: friends, mail, leaderboards, trophies, missions and mahjong battle reports.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	public class Letter
	{
		public int Id, RewardType = -1, RewardEnum, Amount;
		public string Sender, Subject, Message, Url = string.Empty, Item = string.Empty;
		public DateTime Date;
		public bool Read, Collected;
	}

	public partial class Server
	{
		int nextMail = 1;
		/// <summary>Trophies: name, the stat it watches, the value to reach, reward currency (0 coin .. 5 tickG), amount.</summary>
		static readonly object[][] trophies =
		{
			new object[] { "achievement_001", "playerLvl", 2, 0, 100 }, new object[] { "achievement_002", "playerLvl", 5, 2, 5 },
			new object[] { "achievement_003", "playerLvl", 10, 2, 10 }, new object[] { "achievement_004", "coin", 5000, 0, 200 },
			new object[] { "achievement_005", "coin", 50000, 2, 10 }, new object[] { "achievement_006", "sheepSold", 1, 0, 100 },
			new object[] { "achievement_007", "sheepSold", 10, 3, 1 }, new object[] { "achievement_008", "sheepUnlocked", 5, 5, 1 },
			new object[] { "achievement_009", "win", 1, 0, 500 }, new object[] { "achievement_010", "win", 10, 2, 10 }
		};
		/// <summary>Missions in turn: name ("textKey-n"), objective (win, play or coin), count, xp, coin.</summary>
		static readonly object[][] missions =
		{
			new object[] { "winMission-1", "win", 1, 20, 1000 }, new object[] { "playMission-1", "play", 3, 30, 1500 },
			new object[] { "coinMission-1", "coin", 5000, 50, 2000 }, new object[] { "winMission-2", "win", 3, 80, 5000 }
		};

		void AddSocialCmds()
		{
			cmds["friendQuery"] = FriendQuery;
			cmds["getMail"] = PutMail;
			cmds["updateMail"] = UpdateMail;
			cmds["retreiveLeaderboard"] = Leaderboard;
			cmds["achieveQuery"] = PutTrophies;
			cmds["trophyQuery"] = c =>
			{
				object[] t = trophies.FirstOrDefault(x => (string)x[0] == c.Str("name"));
				if (t == null) throw Fail("No such trophy");
				if (c.F.Get((string)t[1]) < (int)t[2]) throw Fail("Not achieved");
				if (!c.F.Collected.Add((string)t[0])) throw Fail("Already collected");
				c.F.Add(currencies[(int)t[3]], (int)t[4]);
				c.Reply["message"] = currencies[(int)t[3]];
				PutTrophies(c);
				PutStats(c);
			};
			cmds["missionQuery"] = c =>
			{
				if (c.Int("id") == 0)
				{
					PutMission(c);
					return;
				}
				object[] m = missions[(c.F.Mission - 1) % missions.Length];
				if (c.Int("id") != c.F.Mission || c.F.MissionProgress < (int)m[2]) throw Fail("Mission not complete");
				AddXp(c.F, (int)m[3]);
				c.F.Add("coin", (int)m[4]);
				c.F.Mission++;
				c.F.MissionProgress = 0;
				PutStats(c);
			};
			cmds["reportBattle"] = ReportBattle;
		}

		/// <summary>Friendship: 2 friends, 1 asked by me, 0 asked me; residents accept at once.</summary>
		int Friendship(Player me, Player other)
		{
			return me.Friends.Contains(other.Id) ? 2 : me.Requests.Contains(other.Id) ? 1 : other.Requests.Contains(me.Id) ? 0 : -1;
		}

		JsonObject FriendJson(Ctx c, Player o)
		{
			Farm f;
			o.Farms.TryGetValue(c.Kind, out f);
			Pet hero = f == null ? null : f.Pets.FirstOrDefault(p => p.Status != 99);
			return new JsonObject
			{
				["id"] = o.Id, ["nick"] = o.Nick, ["fbid"] = o.FbId, ["level"] = f == null ? 1 : f.Get("playerLvl"),
				["hero"] = hero == null ? string.Empty : hero.Type, ["friendship"] = Friendship(c.P, o), ["lastSeen"] = T(o.LastSeen)
			};
		}

		JsonArray FriendArray(Ctx c, IEnumerable<Player> list)
		{
			return new JsonArray(list.Select(o => (JsonNode)FriendJson(c, o)).ToArray());
		}

		void PutFriends(Ctx c)
		{
			c.Reply["friends"] = FriendArray(c, Players.Where(o => o != c.P && (c.P.Friends.Contains(o.Id) || o.Requests.Contains(c.P.Id))));
			c.Reply["invites"] = FriendArray(c, Players.Where(o => c.P.Requests.Contains(o.Id)));
		}

		void FriendQuery(Ctx c)
		{
			string action = c.Str("action"), target = c.Str("target");
			if (action == "search" || action == "suggest")
			{
				string t = target.Trim().ToLowerInvariant();
				c.Reply["searched"] = FriendArray(c, Players.Where(o => o != c.P && (action == "suggest" ? o.Resident && !c.P.Friends.Contains(o.Id)
					: t.Length > 0 && (o.Nick.ToLowerInvariant().Contains(t) || o.Pid == t || o.Id.ToString() == t))));
				PutFriends(c);
				return;
			}
			int id;
			int.TryParse(target, out id);
			Player other = Players.Find(o => o.Id == id && o != c.P);
			if (other == null) throw Fail("No such player");
			int state = Friendship(c.P, other);
			if (action == "add")
			{
				if (state == 2 || state == 1) throw Fail("Already asked");
				if (state == 0 || other.Resident) MakeFriends(c.P, other);
				else c.P.Requests.Add(other.Id);
			}
			else if (action == "confirm")
			{
				if (state != 0) throw Fail("No request");
				MakeFriends(c.P, other);
			}
			else if (action == "cxlAdd")
			{
				if (!c.P.Requests.Remove(other.Id)) throw Fail("No request");
			}
			else if (action == "delete")
			{
				if (state == 2) { c.P.Friends.Remove(other.Id); other.Friends.Remove(c.P.Id); }
				else if (state == 0) other.Requests.Remove(c.P.Id);
				else throw Fail("Not a friend");
			}
			else throw Fail("Bad action");
			PutFriends(c);
			PutPlayer(c);
		}

		static void MakeFriends(Player a, Player b)
		{
			a.Requests.Remove(b.Id);
			b.Requests.Remove(a.Id);
			a.Friends.Add(b.Id);
			b.Friends.Add(a.Id);
		}

		static void PutMail(Ctx c)
		{
			c.Reply["mail"] = new JsonArray(c.P.Mail.Select(m => (JsonNode)new JsonObject
			{
				["mid"] = m.Id, ["sender"] = m.Sender, ["subject"] = m.Subject, ["date"] = T(m.Date), ["message"] = m.Message, ["url"] = m.Url,
				["isRead"] = m.Read ? 1 : 0, ["isCollected"] = m.Collected ? 1 : 0,
				["reward"] = new JsonObject { ["rewardType"] = m.RewardType, ["rewardEnum"] = m.RewardEnum, ["item"] = m.Item, ["amount"] = m.Amount }
			}).ToArray());
		}

		void UpdateMail(Ctx c)
		{
			Letter m = c.P.Mail.Find(x => x.Id == c.Int("mid"));
			if (m == null) throw Fail("No such mail");
			string action = c.Str("action");
			if (action == "SetRead") m.Read = true;
			else if (action == "Delete") c.P.Mail.Remove(m);
			else if (action == "CollectAttachment")
			{
				if (m.RewardType < 0 || m.Collected) throw Fail("Nothing to collect");
				if (m.RewardType == 0) c.F.Add(currencies[m.RewardEnum], m.Amount);
				else c.F.AddItem(m.Item, m.Amount);
				m.Collected = m.Read = true;
				PutStats(c);
				PutItems(c);
			}
			else throw Fail("Bad action");
			PutMail(c);
		}

		/// <summary>Players of this game ranked by one stat: all (first 100), top ten, and me with my friends.</summary>
		void Leaderboard(Ctx c)
		{
			string key = c.Str("key");
			List<Player> all = Players.Where(p => p.Farms.ContainsKey(c.Kind)).OrderByDescending(p => p.Farms[c.Kind].Get(key))
				.ThenByDescending(p => p.Farms[c.Kind].Get("xp")).ToList();
			Func<IEnumerable<Player>, JsonArray> rows = list => new JsonArray(list.Select(p => (JsonNode)new JsonObject
			{
				["rank"] = all.IndexOf(p) + 1, ["nick"] = p.Nick, ["score"] = p.Farms[c.Kind].Get(key), ["isMe"] = p == c.P ? 1 : 0
			}).ToArray());
			c.Reply["board"] = new JsonObject
			{
				["key"] = key, ["all"] = rows(all.Take(100)), ["top"] = rows(all.Take(10)),
				["friends"] = rows(all.Where(p => p == c.P || c.P.Friends.Contains(p.Id))),
				["myScore"] = c.F.Get(key), ["myRank"] = all.IndexOf(c.P) + 1
			};
		}

		static void PutTrophies(Ctx c)
		{
			c.Reply["trophies"] = new JsonArray(trophies.Select(t => (JsonNode)new JsonObject
			{
				["TrophyName"] = (string)t[0], ["achieved"] = c.F.Get((string)t[1]) >= (int)t[2] ? 1 : 0, ["collected"] = c.F.Collected.Contains((string)t[0]) ? 1 : 0,
				["reward"] = new JsonObject { ["rewardType"] = 0, ["rewardEnum"] = (int)t[3], ["item"] = string.Empty, ["amount"] = (int)t[4] }
			}).ToArray());
		}

		static void PutMission(Ctx c)
		{
			object[] m = missions[(c.F.Mission - 1) % missions.Length];
			c.Reply["mission"] = new JsonObject
			{
				["missionID"] = c.F.Mission, ["mName"] = (string)m[0], ["objective"] = (string)m[1], ["count"] = (int)m[2],
				["complete"] = c.F.MissionProgress, ["xp"] = (int)m[3], ["coin"] = (int)m[4]
			};
		}

		/// <summary>A mahjong hand: coins won or lost, XP (more for a win, times the XP booster), wins, play count, best point and coin, mission progress.</summary>
		void ReportBattle(Ctx c)
		{
			JsonObject r;
			try { r = (JsonObject)JsonNode.Parse(c.Str("result")); }
			catch (Exception) { throw Fail("Bad report"); }
			int winner = Num(r, "winner"), point = Num(r, "point"), coin = Num(r, "coin");
			bool won = winner == 1 || winner == 2;
			double boost = r["xpUp"] == null ? 1 : double.Parse(r["xpUp"].ToString(), System.Globalization.CultureInfo.InvariantCulture);
			c.F.Add("coin", coin);
			AddXp(c.F, (int)((won ? 20 + 2 * point : 5) * boost));
			c.F.Add("play", 1);
			if (won)
			{
				c.F.Add("win", 1);
				c.F.Stats["topPoint"] = Math.Max(c.F.Get("topPoint"), point);
			}
			c.F.Stats["topCoin"] = Math.Max(c.F.Get("topCoin"), c.F.Get("coin"));
			string goal = (string)missions[(c.F.Mission - 1) % missions.Length][1];
			c.F.MissionProgress += goal == "play" ? 1 : goal == "win" ? (won ? 1 : 0) : Math.Max(0, coin);
			PutStats(c);
		}

		static int Num(JsonObject o, string key)
		{
			int v;
			int.TryParse(o[key] == null ? string.Empty : o[key].ToString(), out v);
			return v;
		}
	}
}
