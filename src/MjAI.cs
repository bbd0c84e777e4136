/*
 * Plans a mahjong computer player's moves from a hand of tiles. The constructor copies and sorts
 * the concealed tiles and subtracts them from the game's remaining-tile counts. It then reads
 * melds and suit counts to settle on one strategy bit from the allowed mode mask, and for
 * suit-building strategies it also picks a target suit. Analyze must then run: Expand and
 * ExpandDeadEnd recursively split the tiles into groups, and AddCombo and AddReach record every
 * split, the winning ones, and the discards that leave a waiting hand with the faces each would
 * wait on. TileToThrow, NoLoseThrow, GetBestSet and GetMeldable only read those shared lists,
 * which stay empty until Analyze runs.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;

using UnityEngine;

public class MjAI
{
	/// <summary>
	/// Bit flags for the aimode mask passed to the constructor; the constructor always settles
	/// _doai on exactly one of them.
	/// </summary>
	public const int Common = 1;//正常
	public const int PongLike = 2;//碰碰胡
	public const int StraightLike = 4;//一般高、平胡
	public const int FlushLike = 8;//清一色
	public const int MixLike = 16;//混一色

	/// <summary>
	/// Suit bits kept in flushType and tested with &amp; against MaxType; being powers of two, 1
	/// &lt;&lt; Random.Range(0, 3) yields one of the first three.
	/// </summary>
	public const int CHARACTER_Tile = 1;
	public const int BAMBOO_Tile = 2;
	public const int CIRCLE_Tile = 4;
	public const int WIND_Tile = 8;

	/// <summary>
	/// Concealed tiles from handStart onward, sorted so equal faces sit side by side, which the
	/// same-face checks in Expand rely on.
	/// </summary>
	MjTile[] hand;
	/// <summary>
	/// Per face, 34 in all, the copies this player has not seen: the game's remaining count minus
	/// the copies held in hand.
	/// </summary>
	int[] avail;
	/// <summary>
	/// Every grouping the normal search finishes, winning or not; dead-end searches never add here.
	/// </summary>
	public List<MjAiSet> combo;
	/// <summary>
	/// Fewest groups in any finished grouping so far; starting at 20 lets the first finished
	/// grouping lower it, and Expand prunes branches that exceed both it and targetSet + 1.
	/// </summary>
	public int minGroup;
	int targetSet;
	/// <summary>
	/// Groupings with exactly targetSet groups, a pair and no single.
	/// </summary>
	public List<MjAiSet> complete;
	/// <summary>
	/// Tiles whose discard leaves a waiting hand; callingFace maps each such tile's face to the
	/// faces it would then wait on.
	/// </summary>
	public List<MjTile> reachDiscard;
	public Dictionary<int, List<int>> callingFace;
	/// <summary>
	/// Target suit bit, set only for flush or mix strategies.
	/// </summary>
	int flushType;
	int _aggressiveness;
	/// <summary>
	/// Strategy chosen by the constructor, one of the mode constants.
	/// </summary>
	int _doai;

	/// <summary>
	/// handStart is the count of melded tiles at the front of _hand, three per meld; only the rest
	/// is copied into hand. aggressive, capped at 5, lowers the suit counts needed for the flush
	/// and mix strategies.
	/// </summary>
	public MjAI(MjTile[] _hand, int handStart, int aimode, int aggressive)
	{
		_aggressiveness = aggressive;
		hand = MjStatic.CloneList(_hand, handStart);
		Array.Sort(hand);
		combo = new List<MjAiSet>();
		complete = new List<MjAiSet>();
		reachDiscard = new List<MjTile>();
		callingFace = new Dictionary<int, List<int>>();
		minGroup = 20;
		// Each three melded tiles remove one group from the goal: handStart 0 gives 6, handStart 6
		// gives 4.
		targetSet = 6 - (handStart / 3);
		avail = new int[34];
		for (int i = 0; i < 34; i++)
			avail[i] = MjGameControl.TileLeft[i];
		// Zero-valued tiles are empty slots and are skipped here and in the counting loop.
		for (int i = 0; i < hand.Length; i++)
		{
			if ((int)hand[i] != 0)
				avail[hand[i].face]--;
		}

		int charCount = 0;
		int bambCount = 0;
		int circCount = 0;
		int windsCount = 0;
		int pairs = 0;
		int triples = 0;
		bool hasChar = false;
		bool hasBamb = false;
		bool hasCirc = false;
		bool hasTriple = false;
		bool hasWind = false;
		bool hasPair = false;
		bool hasDip = false;
		List<int> flushSetID = new List<int>();

		// Walks melds three tiles at a time: matching first two faces count as a triple, otherwise
		// the meld counts into pairs and sets hasPair; a melded wind triple sets hasDip. Each meld
		// adds 3 to its suit count, and only melds set hasChar, hasBamb and hasCirc.
		if (targetSet < 6)
			for (int i = 0; (i / 3) < (6 - targetSet); i += 3)
			{
				if (_hand[i].face == _hand[i + 1].face)
				{
					hasTriple = true;
					triples++;
					if (_hand[i].isWind)
						hasDip = true;
				}
				else
				{
					hasPair = true;
					pairs++;
				}
				if (_hand[i].isCharacter)
				{
					hasChar = true;
					charCount += 3;
				}
				else if (_hand[i].isBamboo)
				{
					hasBamb = true;
					bambCount += 3;
				}
				else if (_hand[i].isCircle)
				{
					hasCirc = true;
					circCount += 3;
				}
				else
				{
					windsCount += 3;
				}
			}
		for (int i = 0; i < hand.Length; i++)
		{
			if ((int)hand[i] == 0)
				continue;
			if (hand[i].isCharacter)
				charCount++;
			if (hand[i].isBamboo)
				bambCount++;
			if (hand[i].isCircle)
				circCount++;
			if (hand[i].isWind)
				windsCount++;
			// Since hand is sorted, each face held at least twice is counted once, at its first
			// copy; faces 3,3,3 add one.
			if (((i + 1) < hand.Length) && (hand[i].face == hand[i + 1].face) && ((i == 0) || (hand[i].face != hand[i - 1].face)))
			{
				triples++;
			}
			// Greedy run detection: an unused tile whose face+1 or face+2, kept inside its
			// nine-face suit by face % 9, is in hand and unused adds one to pairs and marks itself
			// and every found partner as used.
			if (flushSetID.Contains(i) || (hand[i].isWind))
				continue;
			int a = -1;
			int b = -1;
			if ((hand[i].face % 9) < 7)
			{
				b = MjStatic.FindIndexOfFace(hand, hand[i].face + 2);
			}
			if ((hand[i].face % 9) < 8)
			{
				a = MjStatic.FindIndexOfFace(hand, hand[i].face + 1);
			}
			if (((b > -1) && !flushSetID.Contains(b)) || ((a > -1) && !flushSetID.Contains(a)))
			{
				pairs++;
				flushSetID.Add(i);
				if (a > -1)
				{
					flushSetID.Add(a);
				}
				if (b > -1)
				{
					flushSetID.Add(b);
				}
			}
		}
		// Tests run in the order flush, mix, pong, straight, common, and the first allowed one
		// that passes wins; MixLike is the fallback when Common is not allowed. Example:
		// aggressiveness 3 with 10 character tiles gives 13 > 12, enough for FlushLike if fewer
		// than 5 winds are held and no wind triple is melded.
		int j = _aggressiveness > 5 ? 5 : _aggressiveness;
		if ((aimode & FlushLike) > 0 && ((j + charCount > 12) || (j + bambCount > 12) || (j + circCount > 12)) && ((windsCount < 5) && !hasDip))
		{
			_doai = FlushLike;
		}
		else if ((aimode & MixLike) > 0 && ((j + charCount + windsCount > 12) || (j + bambCount + windsCount > 12) || (j + circCount + windsCount > 12)))
		{
			_doai = MixLike;
		}
		else if ((aimode & PongLike) > 0 && triples >= 4 && !hasPair)
		{
			_doai = PongLike;
		}
		else if ((aimode & StraightLike) > 0 && ((pairs >= 5) || (hasPair && (pairs >= 3))) && !hasTriple)
		{
			_doai = StraightLike;
		}
		else if ((aimode & Common) > 0)
		{
			_doai = Common;
		}
		else
		{
			_doai = MixLike;
		}
		// With no melded suit tiles the largest suit count wins, ties broken by the parity of
		// Time.time or, on a three-way tie, a random bit. Counts 5,5,3 for characters, bamboo and
		// circles pick bamboo on odd seconds and characters otherwise.
		if ((_doai & (FlushLike | MixLike)) > 0)
		{
			if (!hasChar && !hasBamb && !hasCirc)
			{
				if (charCount > bambCount)
				{
					if (charCount > circCount)
					{
						flushType = CHARACTER_Tile;
					}
					else if (circCount > charCount)
					{
						flushType = CIRCLE_Tile;
					}
					else
					{
						flushType = (((int)Time.time & 1) > 0) ? CHARACTER_Tile : CIRCLE_Tile;
					}
				}
				else if (bambCount > charCount)
				{
					if (bambCount > circCount)
					{
						flushType = BAMBOO_Tile;
					}
					else if (circCount > bambCount)
					{
						flushType = CIRCLE_Tile;
					}
					else
					{
						flushType = (((int)Time.time & 1) > 0) ? BAMBOO_Tile : CIRCLE_Tile;
					}
				}
				else if (circCount > charCount)
				{
					flushType = CIRCLE_Tile;
				}
				else if (charCount > circCount)
				{
					flushType = ((((int)Time.time & 1) > 0) ? BAMBOO_Tile : CHARACTER_Tile);
				}
				else
				{
					flushType = (1 << UnityEngine.Random.Range(0, 3));
				}
			}
			else
			{
				// With melded suits later checks overwrite earlier ones, so circles beat bamboo
				// and bamboo beats characters.
				if (hasChar)
					flushType = CHARACTER_Tile;
				if (hasBamb)
					flushType = BAMBOO_Tile;
				if (hasCirc)
					flushType = CIRCLE_Tile;
			}
		}
	}

	public int AIMODE
	{
		get
		{
			return _doai;
		}
	}

	public int MaxType
	{
		get
		{
			return flushType;
		}
	}

	/// <summary>
	/// Must run once before the discard and meld queries; the result lists are never cleared, so a
	/// second call appends duplicates.
	/// </summary>
	public void Analyze()
	{
		Expand(new MjAiSet(true), hand);
	}

	/// <summary>
	/// Same three-stage choice as TileToThrow but never picks a tile whose face is in
	/// forbiddenFace; returns (MjTile)0 when the hand is already complete or no allowed candidate
	/// remains.
	/// </summary>
	public MjTile NoLoseThrow(List<int> forbiddenFace)
	{
		if (complete.Count > 0)
			return (MjTile)0;

		MjTile candidate = (MjTile)0;
		{
			// Among discards that leave a waiting hand, keeps the one whose waited faces have the
			// most unseen copies; >= lets later entries win ties and lets a zero total still be
			// chosen. Unlike TileToThrow, this stage falls through when every entry is forbidden.
			if (reachDiscard.Count > 0)
			{
				int com = 0;
				for (int i = 0; i < reachDiscard.Count; i++)
				{
					int got = 0;
					if (forbiddenFace.Contains(reachDiscard[i].face))
						continue;
					for (int j = 0; j < callingFace[reachDiscard[i].face].Count; j++)
						got += avail[(callingFace[reachDiscard[i].face][j])];
					if (got >= com)
					{
						com = got;
						candidate = reachDiscard[i];
					}
				}
				if ((int)candidate > 0)
					return candidate;
			}
		}
		{

			// Scores each face that appears as a lone tile or four-tile group in groupings that
			// hold singles, summing throwFactor across every grouping; the first face to reach the
			// strictly highest score is thrown, taken from hand by face.
			Dictionary<int, int> isolate = new Dictionary<int, int>();
			int iscom = 0;
			int iso = -1;
			for (int i = 0; i < combo.Count; i++)
			{
				if (combo[i].single > 0)
				{
					for (int j = 0; j < combo[i].Count; j++)
					{
						if (combo[i][j].Length == 1 || combo[i][j].Length == 4)
							if (!forbiddenFace.Contains(combo[i][j][0].face))
							{
								if (isolate.ContainsKey(combo[i][j][0].face))
									isolate[combo[i][j][0].face] += throwFactor(combo[i][j][0]);
								else
									isolate.Add(combo[i][j][0].face, throwFactor(combo[i][j][0]));
								if (isolate[combo[i][j][0].face] > iscom)
								{
									iscom = isolate[combo[i][j][0].face];
									iso = combo[i][j][0].face;
								}
							}

					}
				}
			}
			if (iso > -1)
				return hand[MjStatic.FindIndexOfFace(hand, iso)];
		}
		{
			// Last resort: two-tile groups keyed by their first tile, summing PairThrowCriteria
			// across groupings; the highest total is thrown.
			Dictionary<MjTile, float> pairThrow = new Dictionary<MjTile, float>();
			for (int i = 0; i < combo.Count; i++)
			{
				for (int j = 0; j < combo[i].Count; j++)
				{
					if (combo[i][j].Length == 2)
					{
						if (!forbiddenFace.Contains(combo[i][j][0].face)
							&& !forbiddenFace.Contains(combo[i][j][1].face))
						{
							float got = PairThrowCriteria(combo[i][j]);
							if (pairThrow.ContainsKey(combo[i][j][0]))
								pairThrow[combo[i][j][0]] += got;
							else
								pairThrow.Add(combo[i][j][0], got);
						}
					}
				}
			}

			if (pairThrow.Keys.Count > 0)
				return pairThrow.Aggregate((l, r) => l.Value > r.Value ? l : r).Key;

		}
		return (MjTile)0;
	}

	/// <summary>
	/// Unrestricted discard choice, also read by ShowLog; (MjTile)0 means the hand is complete or
	/// nothing could be chosen.
	/// </summary>
	public MjTile TileToThrow
	{
		get
		{
			if (complete.Count > 0)
				return (MjTile)0;

			MjTile candidate = (MjTile)0;
			{
				// Here a non-empty reach list always decides the discard.
				if (reachDiscard.Count > 0)
				{
					int com = 0;
					for (int i = 0; i < reachDiscard.Count; i++)
					{
						int got = 0;
						for (int j = 0; j < callingFace[reachDiscard[i].face].Count; j++)
							got += avail[(callingFace[reachDiscard[i].face][j])];
						if (got >= com)
						{
							com = got;
							candidate = reachDiscard[i];
						}
					}
					return candidate;
				}
			}
			{

				Dictionary<int, int> isolate = new Dictionary<int, int>();
				int iscom = 0;
				int iso = -1;
				for (int i = 0; i < combo.Count; i++)
				{
					if (combo[i].single > 0)
					{
						for (int j = 0; j < combo[i].Count; j++)
						{
							if (combo[i][j].Length == 1 || combo[i][j].Length == 4)
							{
								if (isolate.ContainsKey(combo[i][j][0].face))
									isolate[combo[i][j][0].face] += throwFactor(combo[i][j][0]);
								else
									isolate.Add(combo[i][j][0].face, throwFactor(combo[i][j][0]));
								if (isolate[combo[i][j][0].face] > iscom)
								{
									iscom = isolate[combo[i][j][0].face];
									iso = combo[i][j][0].face;
								}
							}

						}
					}
				}
				if (iso > -1)
					return hand[MjStatic.FindIndexOfFace(hand, iso)];
			}
			{
				Dictionary<MjTile, float> pairThrow = new Dictionary<MjTile, float>();
				for (int i = 0; i < combo.Count; i++)
				{
					for (int j = 0; j < combo[i].Count; j++)
					{
						if (combo[i][j].Length == 2)
						{
							float got = PairThrowCriteria(combo[i][j]);
							if (pairThrow.ContainsKey(combo[i][j][0]))
								pairThrow[combo[i][j][0]] += got;
							else
								pairThrow.Add(combo[i][j][0], got);
						}
					}
				}

				if (pairThrow.Keys.Count > 0)
					return pairThrow.Aggregate((l, r) => l.Value > r.Value ? l : r).Key;

			}
			return (MjTile)0;
		}
	}

	/// <summary>
	/// Weight of a lone tile as a discard, from 1 to 3: in flush or mix modes a tile outside the
	/// target suit adds one, and a wind adds one in flush or straight mode; aggressiveness 0 keeps
	/// every weight at 1.
	/// </summary>
	int throwFactor(MjTile tile)
	{
		int factor = 1;
		if (_aggressiveness == 0)
			return factor;
		switch (AIMODE)
		{
			case FlushLike:
			case MixLike:
				if (AIMODE == FlushLike && tile.isWind)
					factor++;
				if ((!tile.isCharacter && ((MaxType & CHARACTER_Tile) > 0)) || (!tile.isBamboo && ((MaxType & BAMBOO_Tile) > 0)) || (!tile.isCircle && ((MaxType & CIRCLE_Tile) > 0)))
				{
					factor++;
				}
				break;
			case PongLike:
				break;
			case StraightLike:
				if (tile.isWind)
					factor++;
				break;
			case Common:
				break;
		}
		return factor;
	}

	/// <summary>
	/// Picks a winning grouping that matches the caller's preference for triples or runs, searching
	/// backward from the newest entry and falling back to complete[0]; returns default(MjAiSet)
	/// when nothing has won.
	/// </summary>
	public MjAiSet GetBestSet(bool hasPong, bool hasStraight)
	{
		if (complete.Count < 1)
			return default(MjAiSet);
		if (hasPong && !hasStraight)
		{
			for (int i = complete.Count - 1; i > 0; i--)
				if (!complete[i].hasStraight)
					return complete[i];
		}
		if (!hasPong && hasStraight)
		{
			for (int i = complete.Count - 1; i > 0; i--)
				if (!complete[i].hasPong)
					return complete[i];
		}
		if (!hasPong && !hasStraight)
		{
			for (int i = complete.Count - 1; i >= 0; i--)
				if (!complete[i].hasStraight)
					return complete[i];
			for (int i = complete.Count - 1; i > 0; i--)
				if (!complete[i].hasPong)
					return complete[i];
		}
		return complete[0];
	}

	/// <summary>
	/// Sorts two-tile and same-face groups from every grouping into five lists by shape, for the
	/// given thrown tile. Same-face groups are kept only when their face differs from it and the
	/// mode is not straight; runs are skipped in pong mode. List.Contains compares arrays by
	/// reference, so only the same group instance is deduplicated.
	/// </summary>
	public List<MjTile[]>[] GetMeldable(MjTile throwed)
	{
		List<MjTile[]>[] ret = new List<MjTile[]>[]{
			new List<MjTile[]>(),	//pong
			new List<MjTile[]>(),	//pair
			new List<MjTile[]>(),	//gap
			new List<MjTile[]>(),	//edge
			new List<MjTile[]>()	//two-sided
		};
		for (int i = 0; i < combo.Count; i++)
		{
			for (int n = 0; n < combo[i].Count; n++)
			{
				if (combo[i][n].Length >= 3)
				{
					if (combo[i][n][0].face == combo[i][n][1].face)
					{
						if (_doai != StraightLike && combo[i][n][0].face != throwed.face)
							if (!ret[0].Contains(combo[i][n]))
								ret[0].Add(combo[i][n]);//pong
						// Only same-face groups of three or more are collected; three-tile runs
						// are passed over.
						continue;
					}
				}
				if (combo[i][n].Length == 2)
				{
					if (combo[i][n][0].face == combo[i][n][1].face)
					{
						if (_doai != StraightLike && combo[i][n][0].face != throwed.face)
							if (!ret[1].Contains(combo[i][n]))
								ret[1].Add(combo[i][n]);//pair
					}
					else if (_doai != PongLike)
					{
						// Compares whole tile values, not faces, so only a group holding that
						// exact tile is dropped.
						if ((int)combo[i][n][0] != (int)throwed && (int)combo[i][n][1] != (int)throwed)
						{
							if (combo[i][n][0].face + 2 == combo[i][n][1].face)
							{
								if (!ret[2].Contains(combo[i][n]))
									ret[2].Add(combo[i][n]);//gap
							}
							else if ((combo[i][n][0].face % 9 == 0) || (combo[i][n][0].face % 9 == 7))
							{
								if (!ret[3].Contains(combo[i][n]))
									ret[3].Add(combo[i][n]);//edge
							}
							else
							{
								if (!ret[4].Contains(combo[i][n]))
									ret[4].Add(combo[i][n]);//two-sided
							}
						}
					}
				}
				continue;
			}
		}
		return ret;
	}

	/// <summary>
	/// A higher score means more worth discarding. A same-face pair scores (4 - unseen) * 0.5, a
	/// gap 2 + (4 - unseen middle) * 0.25, and an adjacent pair uses the unseen copies of both
	/// outer faces; with 6 such copies it scores 2 + (4 - 6) * 0.25 = 1.5.
	/// </summary>
	float PairThrowCriteria(MjTile[] pair)
	{
		if (pair[0].face == pair[1].face)
			return (4 - avail[pair[0].face]) * 0.5f;
		if (pair[0].face + 2 == pair[1].face)
			return 2 + (4 - avail[pair[0].face + 1]) * 0.25f;
		int good = 0;
		if (pair[0].face % 9 > 0)
			good += avail[pair[0].face - 1];
		if (pair[0].face % 9 < 7)
			good += avail[pair[0].face + 2];
		return 2 + (4 - good) * 0.25f;
	}

	/// <summary>
	/// Logs only the groupings with the fewest groups, then the winning groupings, the reach
	/// discards and the chosen throw.
	/// </summary>
	public void ShowLog()
	{
		Debug.Log(combo.Count);
		Debug.Log(minGroup);
		for (int i = combo.Count, j = 0; j < i; j++)
		{
			if (combo[j].Count == minGroup)
			{
				StringBuilder allset = new StringBuilder();
				for (int n = 0; n < combo[j].Count; n++)
				{
					if (n > 0)
						allset.Append(',');
					allset.Append('(');
					allset.Append(string.Join(",", new List<MjTile>(combo[j][n]).ConvertAll(delegate (MjTile t) { return t.log; }).ToArray()));
					allset.Append(')');
				}
				Debug.Log(allset.ToString());
			}
		}
		Debug.Log("completed:" + complete.Count);
		for (int i = 0; i < complete.Count; i++)
		{
			StringBuilder allset = new StringBuilder();
			for (int j = 0; j < complete[i].Count; j++)
			{
				if (j > 0)
					allset.Append(',');
				allset.Append('(');
				allset.Append(string.Join(",", new List<MjTile>(complete[i][j]).ConvertAll(delegate (MjTile t) { return t.log; }).ToArray()));
				allset.Append(')');
			}
			Debug.Log(allset.ToString());
		}
		Debug.Log("reach:" + reachDiscard.Count);
		for (int i = 0; i < reachDiscard.Count; i++)
		{
			Debug.Log(reachDiscard[i].log);
		}
		MjTile tt = TileToThrow;
        if ((int)tt != 0)
            Debug.Log("Throw: " + tt.log);
	}

	/// <summary>
	/// Records a finished grouping. Dead-end results skip combo but still feed complete and reach,
	/// and any four-tile group stops further use. With exactly targetSet groups it wins when
	/// done.hasPair is set and no single remains; otherwise waits are derived from its two-tile
	/// group. With one group more, a lone tile or four-tile group is the discard.
	/// </summary>
	void AddCombo(MjAiSet done, bool dead = false)
	{
		if (!dead)
			combo.Add(done);
		for (int i = 0; i < done.Count; i++)
			if (done[i].Length == 4)
				return;
		if (done.Count == targetSet)
		{
			if (done.hasPair && done.single == 0)
			{
				complete.Add(done);
			}
			else
			{
				int p = 0;
				for (; p < done.Count; p++)
					if (done[p].Length == 2)
						break;
				// Throwing either tile of the first two-tile group leaves the other waiting alone;
				// throwing one tile of a triple turns it into a pair while the two-tile group
				// still waits.
				AddReach(done[p][0], new MjTile[] { done[p][1] });
				AddReach(done[p][1], new MjTile[] { done[p][0] });
				for (int i = 0; i < done.Count; i++)
					if (done[i].Length == 3 && (done[i][0].face == done[i][1].face))
						AddReach(done[i][0], done[p]);
			}
		}
		else if (done.Count == targetSet + 1)
		{
			// Finds the first group that is a single or has four tiles; if every group has two or
			// three tiles, there is nothing to throw.
			int fin = 0;
			for (; fin < done.Count; fin++)
				if (done[fin].Length > 1 && done[fin].Length < 4)
					continue;
				else
					break;
			if (fin == done.Count)
				return;
			if (done.hasPair)
			{
				int p = 0;
				for (; p < done.Count; p++)
					if (done[p].Length == 2)
						break;
				int n = p + 1;
				for (; n < done.Count; n++)
					if (done[n].Length == 2)
						break;
				// A two-tile run waits on its missing face and two same-face pairs wait on both
				// faces; a lone pair with no second two-tile group adds nothing.
				if (done[p][0].face != done[p][1].face)
					AddReach(done[fin][0], done[p]);
				else
				{
					if (n < done.Count)
					{
						if (done[n][0].face != done[n][1].face)
							AddReach(done[fin][0], done[n]);
						else
						{
							AddReach(done[fin][0], done[p]);
							AddReach(done[fin][0], done[n]);
						}
					}
				}
			}
			else if (done.single == 2)
			{
				// With two singles, throwing either leaves the other waiting on its own face.
				int n = fin + 1;
				for (; n < done.Count; n++)
					if (done[n].Length > 1 && done[n].Length < 4)
						continue;
					else
						break;
				AddReach(done[fin][0], done[n]);
				AddReach(done[n][0], done[fin]);
			}
		}
	}

	/// <summary>
	/// Adds discard to reachDiscard once and merges into callingFace, under the discard's face, the
	/// faces that would complete unfinished, skipping repeats. An adjacent run with faces 3 and 4
	/// waits on 2 and 5; faces 0 and 1 wait only on 2.
	/// </summary>
	void AddReach(MjTile discard, MjTile[] unfinished)
	{
		if (!reachDiscard.Contains(discard))
			reachDiscard.Add(discard);
		if (!callingFace.ContainsKey(discard.face))
			callingFace.Add(discard.face, new List<int>());
		if (unfinished.Length == 1 || unfinished[0].face == unfinished[1].face)
		{
			if (!callingFace[discard.face].Contains(unfinished[0].face))
				callingFace[discard.face].Add(unfinished[0].face);
		}
		else if (unfinished[0].face + 2 == unfinished[1].face)
		{
			if (!callingFace[discard.face].Contains(unfinished[0].face + 1))
				callingFace[discard.face].Add(unfinished[0].face + 1);
		}
		else
		{
			if ((unfinished[0].face % 9 > 0) && !callingFace[discard.face].Contains(unfinished[0].face - 1))
				callingFace[discard.face].Add(unfinished[0].face - 1);
			if ((unfinished[0].face % 9 < 7) && !callingFace[discard.face].Contains(unfinished[0].face + 2))
				callingFace[discard.face].Add(unfinished[0].face + 2);
		}
	}

	void Expand(MjAiSet done, MjTile[] toDo)
	{
		if (toDo.Length == 0)
		{
			AddCombo(done);
			// Shrinking minGroup tightens pruning for every later branch.
			if (done.Count < minGroup)
				minGroup = done.Count;
		}
		else if (toDo.Length == 1)
		{
			// The last tile becomes a single, changing done in place.
			if (done.Count < minGroup || done.Count < targetSet + 1)
			{
				done.Add(toDo);
				done.single++;
				AddCombo(done);
				if (done.Count < minGroup)
					minGroup = done.Count;
			}
		}
		else if (done.Count < minGroup || done.Count < targetSet + 1)
		{
			bool findKong = true;
			bool findChiEdge = true;
			bool findChiMid = true;
			switch (_doai)
			{
				case FlushLike:
				case MixLike:
					// In flush or mix modes a tile outside the target suit, or any wind in flush
					// mode, is forced to stay single and no other shape is tried.
					if ((_doai == FlushLike && toDo[0].isWind) || !CheckFlushType(toDo[0]))
					{
						Expand(done.AddClone(new MjTile[] { toDo[0] }, -1), MjStatic.ChopList(toDo, new int[] { 0 }));
						return;
					}
					break;
				// Pong mode tries no runs at all; straight mode skips triples and four-tile groups
				// and, once a pair exists, further pairs.
				case PongLike:
					findChiMid = false;
					break;
				case StraightLike:
					findKong = false;
					if (done.hasPair)
						findChiEdge = false;
					break;
				case Common:
					break;
			}

			// Tiles valued above 108 only form same-face groups, never runs.
			if ((int)toDo[0] > 108)
			{
				if ((toDo.Length > 3) && (toDo[3].face == toDo[0].face))
				{
					Expand(done.AddClone(new MjTile[] { toDo[0], toDo[1], toDo[2], toDo[3] }, -1), MjStatic.ChopList(toDo, new int[] { 0, 1, 2, 3 }));
				}
				if ((toDo.Length > 2) && (toDo[2].face == toDo[0].face))
				{
					Expand(done.AddClone(new MjTile[] { toDo[0], toDo[1], toDo[2] }, 0), MjStatic.ChopList(toDo, new int[] { 0, 1, 2 }));
				}
				if ((toDo.Length > 1) && toDo[1].face == toDo[0].face)
				{
					// A pair whose face has no unseen copies left cannot grow: the first such pair
					// is tagged with 2, and a second one is searched only as a dead end.
					if (avail[toDo[0].face] < 1)
					{
						if (done.deadPair)
						{
							ExpandDeadEnd(done.AddClone(new MjTile[] { toDo[0], toDo[1] }, 0), MjStatic.ChopList(toDo, new int[] { 0, 1 }));
						}
						else
							Expand(done.AddClone(new MjTile[] { toDo[0], toDo[1] }, 2), MjStatic.ChopList(toDo, new int[] { 0, 1 }));
					}
					else
						Expand(done.AddClone(new MjTile[] { toDo[0], toDo[1] }, 1), MjStatic.ChopList(toDo, new int[] { 0, 1 }));
				}
				Expand(done.AddClone(new MjTile[] { toDo[0] }, -1), MjStatic.ChopList(toDo, new int[] { 0 }));
			}
			else
			{
				// p and o are the indices of face+1 and face+2, looked up only when they stay
				// inside the same nine-face suit.
				int p = -1;
				int o = -1;
				int l = 0;
				if (findChiMid)
				{
					if ((toDo[0].face % 9) < 7)
					{
						o = MjStatic.FindIndexOfFace(toDo, toDo[0].face + 2);
					}
					if ((toDo[0].face % 9) < 8)
					{
						p = MjStatic.FindIndexOfFace(toDo, toDo[0].face + 1);
					}
				}
				if (findKong)
				{
					if ((toDo.Length > 3) && (toDo[3].face == toDo[0].face))
					{
						l = 1;
						Expand(done.AddClone(new MjTile[] { toDo[0], toDo[1], toDo[2], toDo[3] }, -1), MjStatic.ChopList(toDo, new int[] { 0, 1, 2, 3 }));
					}
					if ((toDo.Length > 2) && (toDo[2].face == toDo[0].face))
					{
						if (l == 0)
							l = -1;
						Expand(done.AddClone(new MjTile[] { toDo[0], toDo[1], toDo[2] }, 0), MjStatic.ChopList(toDo, new int[] { 0, 1, 2 }));
					}
				}
				if ((p > -1) && (o > -1))// ddd
				{
					Expand(done.AddClone(new MjTile[] { toDo[0], toDo[p], toDo[o] }, 0), MjStatic.ChopList(toDo, new int[] { 0, p, o }));
				}
				if (findChiEdge && (toDo.Length > 1) && (toDo[1].face == toDo[0].face))
				{
					if (l == 0)
						l = 1;
					if (avail[toDo[0].face] < 1)
					{
						if (done.deadPair)
						{
							ExpandDeadEnd(done.AddClone(new MjTile[] { toDo[0], toDo[1] }, 0), MjStatic.ChopList(toDo, new int[] { 0, 1 }));
						}
						else
							Expand(done.AddClone(new MjTile[] { toDo[0], toDo[1] }, 2), MjStatic.ChopList(toDo, new int[] { 0, 1 }));
					}
					else
						Expand(done.AddClone(new MjTile[] { toDo[0], toDo[1] }, 1), MjStatic.ChopList(toDo, new int[] { 0, 1 }));
				}
				if (p > -1)// dd
				{
					// A two-tile run stays live if either outer face has an unseen copy; otherwise
					// its branch continues as a dead end.
					if (((toDo[0].face % 9) > 0 && avail[toDo[0].face - 1] > 0)
						|| ((toDo[0].face % 9) < 7 && avail[toDo[0].face + 2] > 0))
						Expand(done.AddClone(new MjTile[] { toDo[0], toDo[p] }, 0), MjStatic.ChopList(toDo, new int[] { 0, p }));
					else
						ExpandDeadEnd(done.AddClone(new MjTile[] { toDo[0], toDo[p] }, 0), MjStatic.ChopList(toDo, new int[] { 0, p }));
				}
				if (o > -1)// d_d
				{
					// A gap stays live only while its middle face has unseen copies.
					if (avail[toDo[0].face + 1] > 0)
						Expand(done.AddClone(new MjTile[] { toDo[0], toDo[o] }, 0), MjStatic.ChopList(toDo, new int[] { 0, o }));
					else
						ExpandDeadEnd(done.AddClone(new MjTile[] { toDo[0], toDo[o] }, 0), MjStatic.ChopList(toDo, new int[] { 0, o }));
				}
				if (l != 1 || (p < 0 && o < 0))
					Expand(done.AddClone(new MjTile[] { toDo[0] }, -1), MjStatic.ChopList(toDo, new int[] { 0 }));

			}
		}
	}

	/// <summary>
	/// Narrower search used after a group that cannot be completed. Its results reach only complete
	/// and reach, and a branch is dropped once it has more than targetSet + 1 groups or more than
	/// two singles.
	/// </summary>
	void ExpandDeadEnd(MjAiSet done, MjTile[] toDo)
	{
		if (done.Count > targetSet + 1 || done.single > 2)
			return;
		if (toDo.Length == 0)
		{
			AddCombo(done, dead: true);
		}
		else if (toDo.Length == 1)
		{

			done.Add(toDo);
			done.single++;
			if (done.Count > targetSet + 1 || done.single > 2)
				return;
			AddCombo(done, dead: true);
		}
		else if ((int)toDo[0] > 108)
		{
			// For these tiles a lone tile is tried only when no pair of its face follows.
			if ((toDo.Length > 3) && (toDo[3].face == toDo[0].face))
			{
				ExpandDeadEnd(done.AddClone(new MjTile[] { toDo[0], toDo[1], toDo[2], toDo[3] }, -1), MjStatic.ChopList(toDo, new int[] { 0, 1, 2, 3 }));
			}
			if ((toDo.Length > 2) && (toDo[2].face == toDo[0].face))
			{
				ExpandDeadEnd(done.AddClone(new MjTile[] { toDo[0], toDo[1], toDo[2] }, 0), MjStatic.ChopList(toDo, new int[] { 0, 1, 2 }));
			}
			if ((toDo.Length > 1) && toDo[1].face == toDo[0].face)
			{
				ExpandDeadEnd(done.AddClone(new MjTile[] { toDo[0], toDo[1] }, 1), MjStatic.ChopList(toDo, new int[] { 0, 1 }));
			}
			else
				ExpandDeadEnd(done.AddClone(new MjTile[] { toDo[0] }, -1), MjStatic.ChopList(toDo, new int[] { 0 }));
		}
		else
		{
			Expand(done.AddClone(new MjTile[] { toDo[0] }, -1), MjStatic.ChopList(toDo, new int[] { 0 }));
			if ((toDo.Length > 3) && (toDo[3].face == toDo[0].face))
			{
				ExpandDeadEnd(done.AddClone(new MjTile[] { toDo[0], toDo[1], toDo[2], toDo[3] }, -1), MjStatic.ChopList(toDo, new int[] { 0, 1, 2, 3 }));
			}
			if ((toDo.Length > 2) && (toDo[2].face == toDo[0].face))
			{
				ExpandDeadEnd(done.AddClone(new MjTile[] { toDo[0], toDo[1], toDo[2] }, 0), MjStatic.ChopList(toDo, new int[] { 0, 1, 2 }));
			}
			if ((toDo.Length > 1) && toDo[1].face == toDo[0].face)
			{
				ExpandDeadEnd(done.AddClone(new MjTile[] { toDo[0], toDo[1] }, 1), MjStatic.ChopList(toDo, new int[] { 0, 1 }));
			}
			int p = -1;
			int o = -1;
			if ((toDo[0].face % 9) < 7)
				o = MjStatic.FindIndexOfFace(toDo, toDo[0].face + 2);
			if ((toDo[0].face % 9) < 8)
				p = MjStatic.FindIndexOfFace(toDo, toDo[0].face + 1);
			if (p > -1)
				ExpandDeadEnd(done.AddClone(new MjTile[] { toDo[0], toDo[p] }, 0), MjStatic.ChopList(toDo, new int[] { 0, p }));
			if (o > -1)
				ExpandDeadEnd(done.AddClone(new MjTile[] { toDo[0], toDo[o] }, 0), MjStatic.ChopList(toDo, new int[] { 0, o }));
			if (p > -1 && o > -1)
			{
				ExpandDeadEnd(done.AddClone(new MjTile[] { toDo[0], toDo[p], toDo[o] }, 0), MjStatic.ChopList(toDo, new int[] { 0, p, o }));
			}
		}
	}

	/// <summary>
	/// True when the tile is in the target suit, or is a wind in mix mode; Expand forces tiles
	/// failing this to stay single.
	/// </summary>
	bool CheckFlushType(MjTile tile)
	{
		if ((_doai & MixLike) > 0 && tile.isWind)
			return true;
		if ((flushType & CHARACTER_Tile) > 0 && tile.isCharacter)
			return true;
		if ((flushType & BAMBOO_Tile) > 0 && tile.isBamboo)
			return true;
		if ((flushType & CIRCLE_Tile) > 0 && tile.isCircle)
			return true;
		return false;
	}
}
