// Game-server stand-in: the mahjong rooms that MibeRel.MultiplayerNetwork reaches at room.php (plain
// JSON in field d: cmd join/send/poll/leave, the session token, room, seen). A room seats the player
// with three resident players who only draw and discard, deals real tiles, offers the player
// discards, claims, reach, kongs and wins, and ends the hand on the player's win or an empty wall.
// Seats are kept in turn order; events name a seat counted from the dealer. Every reply carries the
// room's events from index seen on.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	public class Room
	{
		public int Id, Type, Me, Dealer, Chain, Game, Turn, Last, Offer;
		public Player Human;
		public Player[] Seats = new Player[4];
		public List<string> Events = new List<string>();
		/// <summary>The event the player is asked for (nick, throw, meld, reach, next); null once the match is over.</summary>
		public string Wait = "nick";
		public List<int> Wall = new List<int>(), Flowers = new List<int>();
		public List<int>[] Hand = new List<int>[4];
		/// <summary>The player's melds: kind 0 run (face = lowest), 1 pong, 2 kong, 3 concealed kong.</summary>
		public List<(int kind, int face)> Melds = new List<(int, int)>();
		public bool Reached, NoReach;
	}

	public partial class Server
	{
		public readonly Dictionary<int, Room> Rooms = new Dictionary<int, Room>();
		/// <summary>Tests may stack the next deal: dealt and drawn from the front, replacements from the back.</summary>
		public List<int> NextWall;
		int nextRoom = 1;

		void AddRooms()
		{
			pages["/zalladex/room.php"] = RoomPage;
		}

		string RoomPage(Request r)
		{
			Ctx c = new Ctx();
			Room m;
			try
			{
				string d;
				r.Form.TryGetValue("d", out d);
				try { c.Req = (JsonObject)JsonNode.Parse(d ?? string.Empty); }
				catch (Exception) { throw Fail("Bad request"); }
				if (!sessions.TryGetValue(c.Str("token"), out c.P)) throw Fail("Not logged in");
				string cmd = c.Str("cmd");
				if (cmd == "join") m = Join(c.P, c.Int("type"));
				else if (!Rooms.TryGetValue(c.Int("room"), out m) || m.Human != c.P) throw Fail("No such room");
				if (cmd == "leave") Rooms.Remove(m.Id);
				if (cmd == "send" && c.Str("evnt") == m.Wait) Act(m, c);
				if (Log != null && cmd != "poll") Log.WriteLine("room " + m.Id + " " + cmd + " " + c.Str("evnt") + " " + c.Str("tile") + c.Str("meld"));
			}
			catch (ServerError e)
			{
				return new JsonObject { ["error"] = e.Message }.ToJsonString(json);
			}
			return "{\"room\":" + m.Id + ",\"events\":[" + string.Join(",", m.Events.Skip(Math.Min(c.Int("seen"), m.Events.Count))) + "]}";
		}

		Room Join(Player p, int type)
		{
			foreach (Room old in Rooms.Values.Where(x => x.Human == p).ToList()) Rooms.Remove(old.Id);
			Room m = new Room { Id = nextRoom++, Type = type, Human = p, Me = rnd.Next(4), Dealer = rnd.Next(4) };
			List<Player> others = Players.Where(x => x.Resident).OrderBy(x => rnd.Next()).Take(3).ToList();
			for (int s = 0, k = 0; s < 4; s++) m.Seats[s] = s == m.Me ? p : others[k++];
			Rooms[m.Id] = m;
			return m;
		}

		static void Emit(Room m, string evnt, params (string key, JsonNode value)[] fields)
		{
			JsonObject o = new JsonObject { ["evnt"] = evnt };
			foreach (var f in fields) o[f.key] = f.value;
			m.Events.Add(o.ToJsonString(json));
		}

		static int F(int v) { return v > 136 ? v - 103 : (v - 1) / 4; }
		static int P(Room m, int seat) { return (seat - m.Dealer + 4) % 4; }
		static JsonArray Arr(IEnumerable<int> values) { return new JsonArray(values.Select(v => (JsonNode)v).ToArray()); }

		void Act(Room m, Ctx c)
		{
			List<int> h = m.Hand[m.Me];
			int o = c.Int("meld");
			switch (m.Wait)
			{
				case "nick":
					for (int s = 0; s < 4; s++)
						if (s != m.Me) Emit(m, "nick", ("pid", m.Seats[s].Id), ("nick", m.Seats[s].Nick));
					Emit(m, "order", ("pid", Arr(Enumerable.Range(0, 4).Select(k => m.Seats[(m.Dealer + k) % 4].Id))), ("round", 0), ("game", 0));
					StartHand(m);
					break;
				case "throw":
					int t = c.Int("tile");
					Throw(m, m.Me, h.Contains(t) ? t : h[h.Count - 1]);
					break;
				case "meld":
					if (o == 0 || (o & m.Offer) != o || (o & (o - 1)) != 0) Draw(m, (m.Turn + 1) % 4, false);
					else Claim(m, o);
					break;
				case "reach":
					if (o == 6 && (m.Offer & 1) != 0) Win(m, true);
					else if (o == 8 && (m.Offer & 4) != 0 && KongFaces(m).Contains(c.Int("face"))) Kong(m, c.Int("face"));
					else
					{
						if (o == 7 && (m.Offer & 2) != 0)
						{
							m.Reached = true;
							Emit(m, "reach", ("player", P(m, m.Me)));
						}
						else if ((m.Offer & 2) != 0) m.NoReach = true;
						AskDiscard(m);
					}
					break;
				case "next":
					Emit(m, "next", ("chain", m.Chain));
					StartHand(m);
					break;
			}
		}

		void StartHand(Room m)
		{
			m.Wall = NextWall ?? Enumerable.Range(1, 144).OrderBy(x => rnd.Next()).ToList();
			NextWall = null;
			m.Reached = m.NoReach = false;
			m.Melds.Clear();
			m.Flowers.Clear();
			JsonArray hands = new JsonArray();
			for (int k = 0; k < 4; k++)
			{
				int s = (m.Dealer + k) % 4;
				List<int> dealt = m.Wall.Take(k == 0 ? 17 : 16).ToList();
				m.Wall.RemoveRange(0, dealt.Count);
				m.Hand[s] = dealt.Where(v => v < 137).ToList();
				// each flower is replaced from the back, in the order the client fills its hand
				for (int f = dealt.Count(v => v > 136); f > 0 && m.Wall.Count > 0; f--)
				{
					int v = m.Wall[m.Wall.Count - 1];
					m.Wall.RemoveAt(m.Wall.Count - 1);
					dealt.Add(v);
					if (v > 136) f++;
					else m.Hand[s].Add(v);
				}
				if (s == m.Me) m.Flowers.AddRange(dealt.Where(v => v > 136));
				hands.Add(Arr(dealt));
			}
			Emit(m, "startHand", ("hand", hands));
			AfterDraw(m, m.Dealer);
		}

		/// <summary>The seat holds a drawn tile: a resident throws; the player is offered a win, reach or kong, else the discard.</summary>
		void AfterDraw(Room m, int s)
		{
			m.Turn = s;
			List<int> h = m.Hand[s];
			if (s != m.Me)
			{
				Throw(m, s, h.OrderBy(v => h.Sum(x => F(x) == F(v) ? 3 : F(v) < 27 && F(x) / 9 == F(v) / 9 && Math.Abs(F(x) - F(v)) < 3 ? 1 : 0)).ThenByDescending(v => v).First());
				return;
			}
			List<int> kongs = m.Reached ? new List<int>() : KongFaces(m);
			m.Offer = (Complete(h) ? 1 : 0) | (!m.Reached && !m.NoReach && h.Any(x => Waits(h.Where(y => y != x))) ? 2 : 0) | (kongs.Count > 0 ? 4 : 0);
			if (m.Offer == 0)
			{
				AskDiscard(m);
				return;
			}
			m.Wait = "reach";
			Emit(m, "giveReach", ("reach", m.Offer), ("kong", Arr(kongs.Select(f => h.First(v => F(v) == f)))));
		}

		static void AskDiscard(Room m)
		{
			m.Wait = "throw";
			Emit(m, "giveDiscard");
		}

		void Throw(Room m, int s, int t)
		{
			m.Hand[s].Remove(t);
			m.Last = t;
			m.Turn = s;
			Emit(m, "throw", ("player", P(m, s)), ("tile", t));
			if (s != m.Me)
			{
				List<int> h = m.Hand[m.Me];
				int f = F(t), n = h.Count(v => F(v) == f);
				Func<int, bool> has = x => x >= 0 && x < 27 && x / 9 == f / 9 && h.Any(v => F(v) == x);
				m.Offer = Complete(h.Append(t)) ? 0x20 : 0;
				if (!m.Reached)
				{
					m.Offer |= (n >= 3 ? 1 : 0) | (n >= 2 ? 2 : 0);
					if ((s + 1) % 4 == m.Me && f < 27)
						m.Offer |= (has(f + 1) && has(f + 2) ? 4 : 0) | (has(f - 1) && has(f + 1) ? 8 : 0) | (has(f - 2) && has(f - 1) ? 16 : 0);
				}
				if (m.Offer != 0)
				{
					m.Wait = "meld";
					Emit(m, "giveMeld", ("tile", t), ("meld", m.Offer));
					return;
				}
			}
			Draw(m, (s + 1) % 4, false);
		}

		/// <summary>Draws for the seat (flowers are set aside and replaced from the back); an empty wall ends the hand drawn.</summary>
		void Draw(Room m, int s, bool back)
		{
			List<int> got = new List<int>();
			while (m.Wall.Count > 0)
			{
				int v = back ? m.Wall[m.Wall.Count - 1] : m.Wall[0];
				m.Wall.Remove(v);
				got.Add(v);
				if (v < 137) break;
				if (s == m.Me) m.Flowers.Add(v);
				back = true;
			}
			if (got.Count > 0) Emit(m, "draw", ("player", P(m, s)), ("tile", Arr(got)));
			if (got.Count == 0 || got[got.Count - 1] > 136)
			{
				Emit(m, "points", ("player", -1), ("chain", m.Chain));
				EndHand(m, true);
				return;
			}
			m.Hand[s].Add(got[got.Count - 1]);
			AfterDraw(m, s);
		}

		void Claim(Room m, int bits)
		{
			List<int> h = m.Hand[m.Me];
			int t = m.Last, f = F(t);
			Emit(m, "meld", ("player", P(m, m.Me)), ("tile", t), ("meld", bits));
			if (bits == 0x20)
			{
				h.Add(t);
				Win(m, false);
				return;
			}
			int low = bits == 4 ? f : bits == 8 ? f - 1 : bits == 16 ? f - 2 : f;
			int[] take = bits == 1 ? new[] { f, f, f } : bits == 2 ? new[] { f, f } : new[] { low, low + 1, low + 2 }.Where(x => x != f).ToArray();
			foreach (int x in take) h.Remove(h.First(v => F(v) == x));
			m.Melds.Add((bits == 1 ? 2 : bits == 2 ? 1 : 0, low));
			m.Turn = m.Me;
			if (bits == 1) Draw(m, m.Me, true);
			else AskDiscard(m);
		}

		/// <summary>Faces the player can kong now: four in hand, or a pong with the fourth in hand.</summary>
		static List<int> KongFaces(Room m)
		{
			List<int> h = m.Hand[m.Me];
			return h.Select(F).Distinct().Where(f => h.Count(v => F(v) == f) == 4 || m.Melds.Contains((1, f))).ToList();
		}

		void Kong(Room m, int f)
		{
			List<int> h = m.Hand[m.Me];
			int i = m.Melds.IndexOf((1, f));
			if (i >= 0) m.Melds[i] = (2, f);
			else m.Melds.Add((3, f));
			h.RemoveAll(v => F(v) == f);
			Emit(m, "drawKong", ("player", P(m, m.Me)), ("kong", f));
			Draw(m, m.Me, true);
		}

		/// <summary>The player wins; a win on a discard is charged to the discarder. The points are the patterns the stand-in knows.</summary>
		void Win(Room m, bool selfDraw)
		{
			if (selfDraw) Emit(m, "win", ("player", P(m, m.Me)));
			List<int> h = m.Hand[m.Me], sets = new List<int>();
			Split(Counts(h), true, sets);
			List<int> trips = sets.Where(x => x >= 0).Concat(m.Melds.Where(x => x.kind > 0).Select(x => x.face)).ToList();
			List<int> faces = h.Select(F).Concat(m.Melds.Select(x => x.face)).ToList();
			int w = P(m, m.Me), suits = faces.Where(f => f < 27).Select(f => f / 9).Distinct().Count();
			bool honours = faces.Any(f => f >= 27);
			int[] win = new int[6];
			int b0 = (selfDraw ? 1 << 19 : 0) | (m.Melds.All(x => x.kind == 3) ? 1 << 20 : 0) | (m.Wall.Count == 0 ? selfDraw ? 1 << 1 : 1 << 2 : 0);
			for (int d = 0; d < 3; d++) if (trips.Contains(31 + d)) b0 |= 1 << (6 + d);
			if (m.Flowers.Contains(137 + w)) b0 |= 1 << (9 + w);
			if (m.Flowers.Contains(141 + w)) b0 |= 1 << (13 + w);
			if (trips.Contains(27)) b0 |= 1 << 17;
			if (trips.Contains(27 + w)) b0 |= 1 << 18;
			win[0] = b0;
			win[2] = (sets.All(x => x >= 0) && m.Melds.All(x => x.kind > 0) ? 1 << 2 : 0) | (suits == 1 && honours ? 1 << 4 : 0);
			win[4] = (suits == 0 ? 1 << 4 : 0) | (suits == 1 && !honours ? 1 << 5 : 0);
			List<(string, JsonNode)> fields = new List<(string, JsonNode)> { ("player", w), ("chain", m.Chain), ("points", Arr(win)) };
			if (!selfDraw) fields.Add(("loser", P(m, m.Turn)));
			Emit(m, "points", fields.ToArray());
			EndHand(m, m.Me == m.Dealer);
		}

		/// <summary>The dealer keeps the deal on a dealer win or a drawn hand; a four-hand match runs until the deal has gone round.</summary>
		static void EndHand(Room m, bool dealerStays)
		{
			m.Chain = dealerStays ? m.Chain + 1 : 0;
			if (!dealerStays)
			{
				m.Dealer = (m.Dealer + 1) % 4;
				m.Game++;
			}
			m.Wait = m.Type == 4 && m.Game < 4 ? "next" : null;
		}

		static int[] Counts(IEnumerable<int> tiles)
		{
			int[] n = new int[34];
			foreach (int v in tiles) n[F(v)]++;
			return n;
		}

		static bool Complete(IEnumerable<int> tiles)
		{
			return Split(Counts(tiles), true, new List<int>());
		}

		/// <summary>True when some tile would complete the hand.</summary>
		static bool Waits(IEnumerable<int> tiles)
		{
			int[] n = Counts(tiles);
			for (int f = 0; f < 34; f++)
			{
				if (n[f] == 4) continue;
				n[f]++;
				bool done = Split(n, true, new List<int>());
				n[f]--;
				if (done) return true;
			}
			return false;
		}

		/// <summary>Splits the counts into sets and one pair; sets gets each triplet's face, or -1 for a run.</summary>
		static bool Split(int[] n, bool pair, List<int> sets)
		{
			int f = Array.FindIndex(n, x => x > 0);
			if (f < 0) return !pair;
			if (n[f] >= 3)
			{
				n[f] -= 3;
				sets.Add(f);
				bool ok = Split(n, pair, sets);
				n[f] += 3;
				if (ok) return true;
				sets.RemoveAt(sets.Count - 1);
			}
			if (pair && n[f] >= 2)
			{
				n[f] -= 2;
				bool ok = Split(n, false, sets);
				n[f] += 2;
				if (ok) return true;
			}
			if (f < 27 && f % 9 < 7 && n[f + 1] > 0 && n[f + 2] > 0)
			{
				n[f]--; n[f + 1]--; n[f + 2]--;
				sets.Add(-1);
				bool ok = Split(n, pair, sets);
				n[f]++; n[f + 1]++; n[f + 2]++;
				if (ok) return true;
				sets.RemoveAt(sets.Count - 1);
			}
			return false;
		}
	}
}
