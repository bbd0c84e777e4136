// Multiplayer mahjong through the stand-in server's rooms, played from the lobby as a player would.
using System;
using System.Collections.Generic;
using System.Linq;
using ElbeTix;
using UnityEngine;
using Xunit;
using static TestGame;

public class MultiplayerTests
{
	readonly GameServerStandIn.Server server = StandInServer;

	static int Face(int v) { return v > 136 ? v - 103 : (v - 1) / 4; }

	// Seat k (counted from the dealer) holds five triplets (faces 5k..5k+4) and one face 20+k; the dealer
	// also holds face 24. The first draws after the deal bring each seat the pair to its single, so the
	// player wins on the first own draw, whichever seat the room gives.
	static List<int> ReadyWall()
	{
		List<int> wall = new List<int>();
		for (int k = 0; k < 4; k++)
		{
			for (int f = 5 * k; f < 5 * k + 5; f++) wall.AddRange(new[] { 4 * f + 1, 4 * f + 2, 4 * f + 3 });
			wall.Add(4 * (20 + k) + 1);
			if (k == 0) wall.Add(4 * 24 + 1);
		}
		wall.AddRange(new[] { 21, 22, 23, 20 }.Select(f => 4 * f + 2));
		wall.AddRange(Enumerable.Range(1, 136).Where(v => !wall.Contains(v)));
		return wall;
	}

	// Hands of lone tiles (no pairs, no neighbours) and three draws: the wall runs out with nothing to claim.
	static List<int> LooseWall()
	{
		int[] faces = { 0, 2, 4, 6, 8, 9, 11, 13, 15, 17, 18, 20, 22, 24, 26, 27 };
		List<int> wall = new List<int>();
		for (int k = 0; k < 4; k++) wall.AddRange(faces.Select(f => 4 * f + k + 1));
		wall.Insert(17, 4 * 28 + 1);
		wall.AddRange(new[] { 4 * 28 + 2, 4 * 29 + 1, 4 * 30 + 1 });
		return wall;
	}

	// Plays the player's part for the given seconds: wins when offered, passes other offers, and on a
	// discard turn throws the dealer's spare (face 24) or the drawn tile.
	static void Play(float seconds, Func<bool> until)
	{
		MjHand me = MjGameControl.instance.players[0];
		for (float t = 0; t < seconds && !until(); t += 0.2f)
		{
			string button = new[] { "SelfWinButton", "WinButton", "CancelMeld" }.FirstOrDefault(b => Shown("MjTable/" + b));
			if (button != null)
			{
				// a touch lands in a frame after the button appeared (its Start has run)
				Engine.Frame();
				Host.Do("click MjTable/" + button);
			}
			else if (me.discardTurn)
			{
				int[] hand = me.Hand.Select(x => (int)x).ToArray();
				int v = hand.Contains(4 * 24 + 1) ? 4 * 24 + 1 : hand[16] != 0 ? hand[16] : hand.Last(x => x != 0);
				SpriteSet tile = me.GetComponentsInChildren<SpriteSet>().First(s => s.sprite[0].sprite.name == "tile" + Face(v));
				UICamera.Press(tile.gameObject, true);
				UICamera.Press(tile.gameObject, false);
				Engine.Run(0.2f);
			}
			else Engine.Run(0.2f);
		}
		Assert.True(until());
	}

	[Fact]
	public void MultiplayerMatches()
	{
		StartMahjong();
		GameServerStandIn.Player player = PlayerOnServer;

		// A single match: three residents join, the hand is dealt and played to the player's self-drawn win.
		// The room picks the dealer: matches are left from the bar until the player deals.
		GameServerStandIn.Room room = null;
		for (int i = 0; i < 40 && (room == null || room.Dealer != room.Me); i++)
		{
			if (room != null)
			{
				Host.Do("click P5UI_MA2_PlayerInfo/m_LobbyButton");
				Host.Do("click ConfirmationWindow/window/yes");
				Engine.Run(0.5f);
			}
			server.NextWall = ReadyWall();
			Host.Do("click btnP5UI_301_InTime");
			Host.Do("click P5UI_301_InTime/item1");
			Assert.Equal(GameMode.SingleMatch, MjGameControl.GameMode);
			room = server.Rooms.Values.Single(r => r.Human == player);
			Play(30, () => MjGameControl.instance.players[0].started);
		}
		int coin = MjSave.instance.coin;
		string[] residents = room.Seats.Where(p => p != player).Select(p => p.Nick).ToArray();
		Assert.Equal(residents.OrderBy(n => n), MjGameControl.playerNames.Skip(1).OrderBy(n => n));
		Assert.Equal(room.Dealer == room.Me ? 17 : 16, MjGameControl.instance.players[0].Hand.Count(x => x != 0));
		Play(60, () => Shown("MjScoring/quitButton"));
		Assert.Contains("自摸", Text("MjScoring/textList/textLabel"));
		Assert.Contains("碰碰胡", Text("MjScoring/textList/textLabel"));
		// The three payments make the winner's plate and coins: no dealer bonus that nobody pays.
		int[] plates = Enumerable.Range(0, 4).Select(i => int.Parse(Text("MjScoring/nametag" + i + "/otherLabels[0]"), System.Globalization.NumberStyles.Number)).ToArray();
		Assert.Equal(0, plates.Sum());
		Assert.Equal(coin + plates[0], (int)MjSave.instance.coin);
		Assert.False(Shown("MjScoring/nextButton"));
		// Leaving the table leaves the room.
		Host.Do("click MjScoring/quitButton");
		Assert.True(Shown("MjHUD"));
		Engine.Run(0.5f);
		Assert.DoesNotContain(room, server.Rooms.Values);

		// A four-hand match: after the first hand the next one starts (a short wall ends the second
		// hand drawn, and the third is dealt); leaving from the bar disconnects.
		server.NextWall = ReadyWall();
		Host.Do("click btnP5UI_301_InTime");
		Host.Do("click P5UI_301_InTime/item2");
		room = server.Rooms.Values.Single(r => r.Human == player);
		Play(90, () => Shown("MjScoring/nextButton"));
		int dealer = room.Dealer;
		server.NextWall = LooseWall();
		Host.Do("click MjScoring/nextButton");
		Assert.Equal(2, room.Events.Count(e => e.Contains("\"startHand\"")));
		Play(30, () => MjGameControl.instance.players.All(h => h.started));
		Assert.Equal((dealer - room.Me + 4) % 4, MjGameControl.east);
		Play(60, () => Shown("MjScoring/nextButton"));
		Assert.Contains("流局", Text("MjScoring/textList/textLabel"));
		Host.Do("click MjScoring/nextButton");
		Play(30, () => MjGameControl.instance.players.All(h => h.started));
		Assert.Equal(3, room.Events.Count(e => e.Contains("\"startHand\"")));
		Assert.Equal(16 * 4 + 1, MjGameControl.instance.players.Sum(h => h.Hand.Count(x => x != 0)));
		Host.Do("click P5UI_MA2_PlayerInfo/m_LobbyButton");
		Host.Do("click ConfirmationWindow/window/yes");
		Engine.Run(0.5f);
		Assert.True(Shown("MjHUD"));
		Assert.DoesNotContain(room, server.Rooms.Values);
	}
}
