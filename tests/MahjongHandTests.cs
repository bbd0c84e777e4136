// The mahjong table: a hand against three AI seats, score and result, the in-game bar,
// then the rules under them: fixed hands through MjHand.GetPoints/MjAI, meld and reach detection, kongs
// (PlayAHand's hand is the whole hand run to its end).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ElbeTix;
using UnityEngine;
using Xunit;
using static TestGame;

public class MahjongHandTests
{
	const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

	static MjGameControl Gc { get { return MjGameControl.instance; } }
	static List<int> Wall { get { return (List<int>)typeof(MjGameControl).GetField("drawPool", Any).GetValue(null); } }
	static void Set(object o, string field, object v) { o.GetType().GetField(field, Any).SetValue(o, v); }

	// Tiles as "1m 2s 3p" (characters, bamboo, circles), winds E S W N, dragons C F P (中發白), flowers f1-f8;
	// repeated faces take the next copy's value.
	static int[] T(string tiles)
	{
		int[] copies = new int[34];
		return tiles.Split(' ').Select(t =>
		{
			if (t[0] == 'f') return 136 + t[1] - '0';
			int f = char.IsDigit(t[0]) ? t[0] - '1' + 9 * "msp".IndexOf(t[1]) : 27 + "ESWNCFP".IndexOf(t[0]);
			return 4 * f + 1 + copies[f]++ % 4;
		}).ToArray();
	}
	static int F(string tile) { return ((MjTile)T(tile)[0]).face; }

	// Picks the first stage, as a player does, and runs frames until the deal ends. The dealer is made
	// seat `dealer` while the banner shows (the dice chose one already) and the wall loses its flowers.
	static void Table(int dealer = -1)
	{
		Host.Do("click btnMainHall");
		Host.Do("click MainHall/stage0");
		Dealt(dealer);
	}

	internal static void Dealt(int dealer)
	{
		for (int i = 0; i < 400 && !Gc.nameTags[0].gameObject.activeSelf; i++) Engine.Frame();
		if (dealer >= 0)
		{
			MjGameControl.east = dealer;
			Wall.RemoveAll(v => v > 136);
		}
		for (int i = 0; i < 400 && Gc.players.Any(p => !p.started); i++) Engine.Frame();
	}

	// Plays the player's part as the example's commands would until the result shows: takes every win, kong,
	// pong or chow offered, passes the rest, and on a discard turn throws the first tile on screen that takes
	// the tap (a face frozen by the last claim does not). Returns the discards.
	static int Play()
	{
		string[] takes = { "SelfWinButton", "WinButton", "Kong0", "Pong", "Chow0", "Chow1", "Chow2", "CancelMeld" };
		MjHand me = Gc.players[0];
		int thrown = 0;
		for (int i = 0; i < 3000 && !Shown("MjScoring"); i++)
		{
			string button = takes.FirstOrDefault(b => Shown("MjTable/" + b));
			if (button != null) Host.Do("click MjTable/" + button);
			else if (me.discardTurn && !me.IsInvoking("delayedDiscard"))
			{
				int before = me.Hand.Count(t => t != 0);
				for (int k = 0; k < 17 && me.discardTurn && me.Hand.Count(t => t != 0) == before; k++)
				{
					Host.Do("click MjTable/seat0/stand(Clone)#" + k);
					Engine.Run(0.6f);
				}
				Assert.Equal(before - 1, me.Hand.Count(t => t != 0));
				thrown++;
			}
			else Engine.Run(0.2f);
		}
		return thrown;
	}

	[Fact]
	public void PlayAHand()
	{
		StartMahjong();
		Table();
		// The dice chose the dealer: seventeen tiles there, sixteen elsewhere, flowers set aside and replaced.
		int east = MjGameControl.east;
		Assert.True(Shown("MjTable/seat" + east + "/eastSprite"));
		for (int s = 0; s < 4; s++) Assert.Equal(s == east ? 17 : 16, Gc.players[s].Hand.Count(t => t != 0 && !t.isFlower));
		Assert.Equal(144, Gc.players.Sum(p => p.Hand.Count(t => t != 0) + p.flowerCount) + int.Parse(Text("MjTable/tileLeftLabel")));
		Debug.History.Clear();
		Assert.True(Play() > 0);
		Engine.Run(1f);
		Assert.DoesNotContain(Debug.History, l => l.StartsWith("Exception"));
		// The hand ends in a win or, with the wall used up, a drawn hand.
		string list = Text("MjScoring/textList/textLabel");
		Assert.True(list == "流局" ? Wall.Count == 0 : Gc.players.Count(p => p.winThunder.activeSelf) == 1, list);
	}

	// The dealer's seventeen tiles are made a complete hand: self-win is offered before the first discard and taken.
	internal static void SelfWin()
	{
		MjHand me = Gc.players[0];
		T("1m 2m 3m 4m 5m 6m 7m 8m 9m 2s 3s 4s 6p 7p 8p E E").Select(v => (MjTile)v).ToArray().CopyTo(me.Hand, 0);
		MjAI ai = new MjAI(me.Hand, 0, 1, 0);
		ai.Analyze();
		Set(me, "ai", ai);
		Engine.Run(0.5f);
		Assert.True(Shown("MjTable/SelfWinButton"));
		Host.Do("click MjTable/SelfWinButton");
		Engine.Run(12f);
	}

	[Fact]
	public void ScoreAndResult()
	{
		StartMahjong();
		Table(0);
		int coin = MjSave.instance.coin;
		SelfWin();
		Assert.True(Shown("MjScoring"));
		Assert.Equal("莊家　　　　１台\n天胡　　　１６台\n平胡　　　　２台\n自摸　　　　１台\n門清　　　　１台\n不求人　　　１台", Text("MjScoring/textList/textLabel"));
		// 22 tai at stake 1 plus a base of 3, paid by each of three seats.
		Assert.Equal("22\n3\n25", Text("MjScoring/scoreLabel"));
		Assert.Equal("+75", Text("MjScoring/nametag0/otherLabels[0]"));
		Assert.Equal("-25", Text("MjScoring/nametag1/otherLabels[0]"));
		Assert.Equal(coin + 75, (int)MjSave.instance.coin);
		Assert.Equal(1, (int)MjSave.instance.win);
		Assert.True(GameServer.Trophy.First(t => t.TrophyName == "achievement_009").collected);

		// The dealer won: the next hand keeps the dealer, with a chain of one.
		Host.Do("click MjScoring/nextButton");
		Assert.False(Shown("MjScoring"));
		Engine.Run(8f);
		Assert.Equal(0, MjGameControl.east);
		Assert.Equal(1, (int)MjGameControl.chain);
		Assert.Equal("1", Text("MjTable/seat0/chainLabel"));
	}

	[Fact]
	public void InGameBar()
	{
		StartMahjong();
		// With no other name on the leaderboard (none loaded, as offline, or only the player's own) the
		// opponents get made-up names.
		var boards = (Dictionary<string, SimpleJSON.JSONNode>)typeof(GameServer).GetField("boards", Any).GetValue(null);
		boards.Clear();
		string me = MjSave.instance.playerName;
		boards["playerLvl"] = SimpleJSON.JSON.Parse("{\"all\":[{\"nick\":\"" + me + "\"},{\"nick\":\"" + me + "|TLE00006\"}]}");
		Assert.True(System.Threading.Tasks.Task.Run(() => Table()).Wait(60000));
		Assert.NotEqual(me, Text("MjTable/nameTag1/nameLabel"));
		Assert.StartsWith("MjPlayer", Text("MjTable/nameTag1/nameLabel"));
		Engine.Run(1f);
		Transform panel = Engine.Find("P5UI_MA2_PlayerInfo/m_MovePanel").transform;
		Host.Do("click P5UI_MA2_PlayerInfo/m_ArrowButton");
		Engine.Run(0.5f);
		Assert.Equal(new Vector3(0, -100, 0), panel.localPosition);
		Assert.True(Shown("P5UI_MA2_PlayerInfo/m_functionGroup"));
		Host.Do("click P5UI_MA2_PlayerInfo/m_ArrowButton");
		Engine.Run(0.5f);
		Assert.Equal(Vector3.zero, panel.localPosition);
		Assert.False(Shown("P5UI_MA2_PlayerInfo/m_functionGroup"));

		Host.Do("click P5UI_MA2_PlayerInfo/m_LobbyButton");
		Assert.Equal(TextLocalization.Language.text("confirmQuit"), Text("ConfirmationWindow/window/description"));
		Host.Do("click ConfirmationWindow/window/yes");
		Engine.Run(1f);
		Assert.False(Shown("MjTable"));
		Assert.False(Shown("P5UI_MA2_PlayerInfo"));
		Assert.True(Shown("MjHUD/menu"));
	}

	// The table with no game running, seat `east` dealing, in the east round, some way into the hand.
	static void Bare(int east)
	{
		StartMahjong();
		MainHall.activeStage = 0;
		MainHall.extraStage = -1;
		MjGameControl.coinUp = MjGameControl.xpUp = null;
		MjGameControl.east = east;
		MjGameControl.round = 0;
		Gc.gameObject.SetActive(true);
	}

	// Deals a seat the given tiles (the deal assist draws from them too), then pads the wall.
	static MjHand Deal(int seat, string tiles)
	{
		MjHand h = Gc.players[seat];
		h.gameObject.SetActive(true);
		h.Clear();
		Wall.Clear();
		Wall.AddRange(T(tiles));
		h.StartingHand((4 + seat - MjGameControl.east) % 4);
		Engine.Run(2f);
		Wall.AddRange(T("N N N N"));
		typeof(MjHand).GetField("round", Any).SetValue(null, 8);
		return h;
	}

	// Seat 0 claims a discard with meld type 0-4 (kong, pong, chows), then throws `discard`.
	static void Claim(MjHand h, int tile, int type, string discard)
	{
		MjDiscard.instance.Discard(tile);
		h.Meld(tile, type);
		Engine.Run(1f);
		h.GiveDiscardTurn();
		h.TapTile(h.Hand.FindIndexOfFace(F(discard)));
		Engine.Run(1f);
	}

	[Fact]
	public void FixedHandsScore()
	{
		Bare(1);
		// A chicken hand: an exposed chow, a two-sided wait, won on a discard: no pattern, 0 tai.
		MjHand h = Deal(0, "2m 3m 5p 5p 5p 2s 3s 4s 6s 7s 8s 7p 8p 9m 9m 1s");
		Claim(h, T("1m")[0], 2, "1s");
		Assert.Equal(new[] { F("6p"), F("9p") }, h.reachFace.OrderBy(f => f));
		h.Hand[16] = T("9p")[0];
		Assert.Equal(new int[6], h.GetPoints());

		// All pongs, one exposed, won on the discarded North, the player's own wind: 中 1, 風牌 1, 三暗刻 2, 碰碰胡 4.
		h = Deal(0, "2m 2m 2m 5s 5s 5s 8p 8p C C C 9m 9m N N 1p");
		Claim(h, T("8p 8p 8p")[2], 1, "1p");
		h.Hand[16] = T("N N N")[2];
		Assert.Equal(new[] { 1 << 6 | 1 << 18, 1 << 1, 1 << 2, 0, 0, 0 }, h.GetPoints());

		// One suit, concealed, self-drawn: 自摸, 門清, 不求人 1 each, 平胡 2, 清一色 8.
		h = Deal(0, "1s 2s 3s 4s 5s 6s 7s 8s 9s 1s 2s 3s 5s 5s 6s 7s");
		Wall.Insert(0, T("8s 8s")[1]);
		h.Draw();
		Engine.Run(1.5f);
		Assert.Equal(new[] { 7 << 19, 1 << 4, 0, 0, 1 << 5, 0 }, h.GetPoints());
	}

	[Fact]
	public void MeldAndReachDetection()
	{
		Bare(1);
		MjHand h = Deal(0, "1m 2m 3m 5m 5m 5m 6s 7s 8s 2p 3p 4p 7p 9p E E");
		Assert.Equal(new List<int> { F("8p") }, h.reachFace);
		// Discards: 8p wins or chows from the middle (win only from a seat that may not chow); 5m kongs or
		// pongs; 4m chows from the top (2m 3m) or the middle (3m 5m).
		Assert.Equal(0x28, h.MeldableCheck(T("8p")[0], false));
		Assert.Equal(0x20, h.MeldableCheck(T("8p")[0], true));
		Assert.Equal(0x03, h.MeldableCheck(T("5m 5m 5m 5m")[3], true));
		Assert.Equal(0x18, h.MeldableCheck(T("4m")[0], false));
		Assert.Equal(0, h.MeldableCheck(T("4m")[0], true));
		// Drawing the fourth 5m: a kong, or throw it back and wait on 8p (reach); no self-drawn win.
		Wall.Insert(0, T("5m 5m 5m 5m")[3]);
		h.Draw();
		Engine.Run(1.5f);
		List<MjTile> kongs;
		Assert.Equal(0x06, h.ReachCheck(out kongs));
		Assert.Equal(new[] { F("5m") }, kongs.Select(t => t.face));
	}

	[Fact]
	public void AiStyleAndDealAssist()
	{
		Bare(1);
		// Ten characters: aggressiveness 3 turns the AI to one suit; without it the common style stays.
		MjTile[] hand = T("1m 1m 2m 3m 4m 5m 6m 7m 8m 9m 2s 5s 8s 3p 6p E").Select(v => (MjTile)v).Append((MjTile)0).ToArray();
		Assert.Equal(MjAI.FlushLike, new MjAI(hand, 0, MjAI.FlushLike | MjAI.Common, 3).AIMODE);
		Assert.Equal(MjAI.Common, new MjAI(hand, 0, MjAI.FlushLike | MjAI.Common, 0).AIMODE);
		// The deal assist reads the stage's own entries: stage 0 has two, with their chances.
		Assert.Equal(new[] { 0.6f, 0.4f }, MjConfig.Instance.getCheatByStage(0).Select(c => c.percent));
	}

	[Fact]
	public void Kongs()
	{
		Bare(3);
		// The dealer, an AI seat, declares a concealed kong: the replacement comes from the back of the wall.
		MjHand dealer = Deal(3, "9m 9m 9m 9m 1s 4s 7s 1p 4p 7p E S W C F P 2m");
		int[] wall = Wall.ToArray();
		dealer.DrawKong((MjTile)T("9m")[0]);
		Engine.Run(2f);
		Assert.Equal(wall.Take(wall.Length - 1), Wall);

		// West adds the fourth 5p to its exposed pong; North, waiting on 5p alone, robs it and West pays:
		// 獨聽 1, 風圈 1, 門清 1, 搶槓 1, 混一色 4 and the base 3.
		Deal(0, "1m 4m 7m 2s 5s 8s 3p 6p 9p E S W N C F P");
		MjHand west = Deal(1, "5p 5p 5p 1m 4m 7m 2s 5s 8s 3p 6p 9p S W N C");
		MjHand north = Deal(2, "1p 2p 3p 7p 8p 9p 4p 6p E E E S S W W W");
		MjDiscard.instance.Discard(T("5p 5p 5p 5p")[3]);
		west.Meld(T("5p 5p 5p 5p")[3], 1);
		Engine.Run(1f);
		Set(Gc, "turn", 1);
		int coin = MjSave.instance.coin;
		west.DrawKong((MjTile)T("5p")[0]);
		Engine.Run(14f);
		Assert.Equal(new[] { 1 << 5 | 1 << 17 | 1 << 20 | 1 << 22, 0, 1 << 4, 0, 0, 0 }, north.GetPoints());
		Assert.Equal("+11", Text("MjScoring/nametag0/otherLabels[0]"));
		Assert.Equal("-11", Text("MjScoring/nametag3/otherLabels[0]"));
		Assert.Equal("0", Text("MjScoring/nametag2/otherLabels[0]"));
		Assert.Equal(coin, (int)MjSave.instance.coin);
	}
}
