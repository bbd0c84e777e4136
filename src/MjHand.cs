/*
 * Runs one seat's mahjong hand: it deals, draws, replaces flowers, discards, melds, declares kongs
 * and reach, and tallies scoring flags. The hand has 17 slots. The first handStart slots hold
 * three-tile meld groups, the rest hold the concealed tiles, and slot 16 holds the drawn or
 * claimed tile. Each slot's value is mirrored by a pooled SpriteSet placed at a per-seat position.
 * In single-player, tiles come from MjGameControl's wall and AI seats decide through MjAI; in
 * multiplayer, tiles come from JSON fed by the caller and choices are sent back with SendThrow.
 * Awake must build tilePos before any deal, and Clear calls it again to reset the layout between
 * hands.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DarkTonic.MasterAudio;

/// <summary>
/// seat = 0, me (bottom)
/// seat = 1, right-hand person (right)
/// seat = 2, opposite person (top)
/// seat = 3, left-hand person (left)
/// </summary>
public class MjHand : MBehaviour
{
    /// <summary>
    /// Tile slots: 0 marks an empty slot. Melds occupy 0..handStart-1 in groups of three, the
    /// concealed hand follows, and slot 16 is the freshly drawn or claimed tile.
    /// </summary>
    MjTile[] tiles = new MjTile[17];

	/// <summary>
	/// Flowers set aside from the hand. The count drives flowerPos, FlowerTile sort order and the
	/// seven/eight-flower checks in ReachCheck and GetPoints.
	/// </summary>
	List<MjTile> flowers = new List<MjTile> ();
	/// <summary>
	/// Holds the fourth tile of each kong; the three tiles already in a meld group are not repeated
	/// here.
	/// </summary>
	List<MjTile> kongs = new List<MjTile> ();
	/// <summary>
	/// Parallel to kongs: true for an exposed kong (claimed or added to a triplet), false for a
	/// concealed one. GetPoints counts the false entries as concealed triplets.
	/// </summary>
	List<bool> kongShow = new List<bool> ();
	/// <summary>
	/// Sprites parallel to tiles; an entry is only meaningful where the matching tile is nonzero.
	/// </summary>
	SpriteSet[] sprites = new SpriteSet[17];
	List<SpriteSet> flowerSprites = new List<SpriteSet>();
	List<SpriteSet> kongSprites = new List<SpriteSet>();

	public GameObject eastSprite, chainSprite, reachSprite;
	public UILabel chainLabel;
	public GameObject winThunder;
	/// <summary>
	/// discardTurn and clicked gate TapTile: a tap acts only while discardTurn is true and clicked
	/// is false, unless auto is set. clicked starts true so taps are ignored before the first turn.
	/// </summary>
	public bool discardTurn = false;
	bool clicked = true;
	/// <summary>
	/// When cheat is positive, the next single-player draw replaces the wall tile with this tile
	/// value and cheat resets to 0.
	/// </summary>
	public int seat, cheat;
	public bool auto;
	/// <summary>
	/// Passed to every MjAI built for this hand; openSequence overwrites aimode from stage config
	/// for seats above 0.
	/// </summary>
	public int	aimode = 0, aggressive = 0;
	/// <summary>
	/// Wind 0 is the east seat: it receives the extra opening tile and advances the shared round
	/// counter on each of its discards.
	/// </summary>
	int wind;
    [NonSerialized]
	public List<int> reachFace = new List<int>();
	/// <summary>
	/// Faces that may not be discarded straight after a claim; GiveDiscardTurn greys them out, and
	/// the next normal draw clears the list.
	/// </summary>
	List<int> frozenFace = new List<int>();
	/// <summary>
	/// Per-slot cheat plan for the opening deal: a category value feeds MjGameControl.CheatTile,
	/// and -1 means a normal wall tile.
	/// </summary>
	List<int> chTile = new List<int>();

	/// <summary>
	/// The initial tile held @ 15 
	/// </summary>
	[NonSerialized]
	public bool started = false;
	/// <summary>
	/// Number of slots taken by meld groups; every meld or concealed kong adds exactly 3.
	/// </summary>
	int handStart = 0;

	/// <summary>
	/// Per-slot local positions built by Awake; meld code nudges entries by an offset, and only
	/// Awake restores them.
	/// </summary>
	Vector3[] tilePos;
	Vector3 gfxPos;

	/// <summary>
	/// Rebuilt after most hand changes. callingFace maps a discard face to the faces that would
	/// then win; the 999 key is read when no drawn tile is held.
	/// </summary>
	MjAI ai;
    /// <summary>
    /// When true, this AI never declares reach and tries to steer its discard away from other
    /// players' winning faces.
    /// </summary>
    bool aiNoReach;
	/// <summary>
	/// Meld candidates from ai.GetMeldable for the planned discard. MeldableCheck maps category 0
	/// to kong, 1 to pong and 2..4 to chow positions, and ReachCheck treats four-tile entries in
	/// category 0 as kongs.
	/// </summary>
	List<MjTile[]>[] aiMeldPairs;

	/// <summary>
	/// Multiplayer tile queue filled from JSON and consumed front-first by fetchTile.
	/// </summary>
	List<int> tileFeed = new List<int>();
	/// <summary>
	/// justDrawn marks slot 16 as self-drawn, for self-draw win checks and scoring; afterKong marks
	/// that draw as a replacement taken after a kong or flower.
	/// </summary>
	bool justDrawn = false, afterKong = false;
    /// <summary>
    /// Static, so it is shared by all hands. DrawKongSequence sets it when a kong is robbed, and
    /// the winner's GetPoints reads it.
    /// </summary>
    static bool robKingWin = false;

	/// <summary>
	/// 0 means no reach. 1 means reach was declared and the next discard must be a waiting discard.
	/// 2 means the hand is locked and its drawn tiles are thrown automatically.
	/// </summary>
	int reached = 0;
	/// <summary>
	/// Set by Reach when the declaration happens on the seat's first turn with no melds; scored in
	/// GetPoints.
	/// </summary>
	bool turnOneReach = false;
	GFX gfx;

	/// <summary>
	/// Static turn counter shared by all hands: reset to 0 when the east hand deals and incremented
	/// on each east discard.
	/// </summary>
	static int round;

	/// <summary>
	/// The block of tiles @ 16 is the new-drawn tile.
	/// </summary>
	public MjTile[] Hand { get { return tiles; } }
	/// <summary>
	/// Flowers set aside so far; the count only grows until Clear.
	/// </summary>
	public int flowerCount { get { return flowers.Count; } }

    private void OnDisable()
    {
        chainLabel.text = string.Empty;
    }

    /// <summary>
    /// Position of the idx-th flower, where idx is 1-based because callers pass flowers.Count after
    /// Add. For example, seat 0 with idx 1 gives (-5, 2.3).
    /// </summary>
    Vector3 flowerPos(int idx)
	{
        switch (seat) {
		case 0:
			return Vector3.up * 2.3f + Vector3.right * (1f * idx - 6);
		case 1:
			return Vector3.right * 1.8f + Vector3.up * (-0.684f * idx + 3.2f);
		case 2:
			return Vector3.up * -2.3f + Vector3.right * (-1.07f * idx + 6);
		default:
			return Vector3.right * -1.8f + Vector3.up * (0.684f * idx - 1f);
		}
	}

	/// <summary>
	/// Places a kong's fourth tile just above the middle tile of meld group idx, at slot idx*3+1,
	/// with a per-seat vertical lift.
	/// </summary>
	Vector3 kongPos(int idx)
	{
		switch (seat) {
		case 0:
			return Vector3.up * 0.36f + tilePos [idx * 3 + 1];
		case 1:
			return Vector3.up * 0.31f + tilePos [idx * 3 + 1];
		case 2:
			return Vector3.up * 0.29f + tilePos [idx * 3 + 1];
		default:
			return Vector3.up * 0.31f + tilePos [idx * 3 + 1];
		}
	}

	/// <summary>
	/// Builds tilePos for the seat and puts gfxPos 3 units from the hand. For seat 0 the tiles are
	/// spaced 1.41 apart, and slot 16 sits at 8*1.41+0.5=11.78 against slot 15's 7*1.41-0.1=9.77,
	/// leaving an extra gap before the drawn tile.
	/// </summary>
	void Awake ()
	{
		switch (seat) {
		case 0:		// me
			gfxPos = this.transform.position + Vector3.up * 3f;
			float r = 1.41f;
			tilePos = new Vector3[17]
				{
					Vector3.right * (r * -8 - 0.1f),
					Vector3.right * (r * -7 - 0.1f),
					Vector3.right * (r * -6 - 0.1f),
					Vector3.right * (r * -5 - 0.1f),
					Vector3.right * (r * -4 - 0.1f),
					Vector3.right * (r * -3 - 0.1f),
					Vector3.right * (r * -2 - 0.1f),
					Vector3.right * (r * -1 - 0.1f),
					Vector3.right * (r * 0 - 0.1f),
					Vector3.right * (r * 1 - 0.1f),
					Vector3.right * (r * 2 - 0.1f),
					Vector3.right * (r * 3 - 0.1f),
					Vector3.right * (r * 4 - 0.1f),
					Vector3.right * (r * 5 - 0.1f),
					Vector3.right * (r * 6 - 0.1f),
					Vector3.right * (r * 7 - 0.1f),
					Vector3.right * (r * 8 + 0.5f)
				};
			break;

		case 1:		// right
			gfxPos = this.transform.position + Vector3.right * 3f;
			// A negative step makes slot 0 the highest tile of this column, at 5.472, with later
			// slots running downward.
			r = -0.684f;
			tilePos = new Vector3[17]
				{
					Vector3.up * (r * -8),
					Vector3.up * (r * -7),
					Vector3.up * (r * -6),
					Vector3.up * (r * -5),
					Vector3.up * (r * -4),
					Vector3.up * (r * -3),
					Vector3.up * (r * -2),
					Vector3.up * (r * -1),
					Vector3.up * (r * 0),
					Vector3.up * (r * 1),
					Vector3.up * (r * 2),
					Vector3.up * (r * 3),
					Vector3.up * (r * 4),
					Vector3.up * (r * 5),
					Vector3.up * (r * 6),
					Vector3.up * (r * 7),
					Vector3.up * (r * 8 - 0.15f)
				};
			// Shifts the whole right-hand column 0.1 along x.
			for (int i = 0; i < tilePos.Length; i++) {
				tilePos [i] += Vector3.right * 0.1f;
			}
			break;

		case 2:		// top
			gfxPos = this.transform.position - Vector3.up * 3f;
			// A negative step runs the top hand right-to-left as seen on screen, mirroring seat 0.
			r = -1.07f;
			tilePos = new Vector3[17]
				{
					Vector3.right * (r * -8),
					Vector3.right * (r * -7),
					Vector3.right * (r * -6),
					Vector3.right * (r * -5),
					Vector3.right * (r * -4),
					Vector3.right * (r * -3),
					Vector3.right * (r * -2),
					Vector3.right * (r * -1),
					Vector3.right * (r * 0),
					Vector3.right * (r * 1),
					Vector3.right * (r * 2),
					Vector3.right * (r * 3),
					Vector3.right * (r * 4),
					Vector3.right * (r * 5),
					Vector3.right * (r * 6),
					Vector3.right * (r * 7),
					Vector3.right * (r * 8 - 0.35f)
				};
			break;

		case 3:		// left
			gfxPos = this.transform.position - Vector3.right * 3f;
			r = 0.684f;
			tilePos = new Vector3[17]
				{
					Vector3.up * (r * -8),
					Vector3.up * (r * -7),
					Vector3.up * (r * -6),
					Vector3.up * (r * -5),
					Vector3.up * (r * -4),
					Vector3.up * (r * -3),
					Vector3.up * (r * -2),
					Vector3.up * (r * -1),
					Vector3.up * (r * 0),
					Vector3.up * (r * 1),
					Vector3.up * (r * 2),
					Vector3.up * (r * 3),
					Vector3.up * (r * 4),
					Vector3.up * (r * 5),
					Vector3.up * (r * 6),
					Vector3.up * (r * 7),
					Vector3.up * (r * 8 + 0.15f)
				};
			// Shifts the whole left-hand column 0.1 the other way, mirroring seat 1.
			for (int i = 0; i < tilePos.Length; i++) {
				tilePos [i] -= Vector3.right * 0.1f;
			}
			break;
		}
	}

	/// <summary>
	/// A certain player stands down, he/she waits to be shuffled
	/// </summary>
	public void Clear ()
	{
		for (int i = 0; i < 17; i++) {
			if (tiles [i] != 0) {
				sprites [i].Release ();
			}
			tiles [i] = 0;
		}
		winThunder.SetActive (false);
		discardTurn = false;
		started = false;
        justDrawn = false;
        afterKong = false;
        robKingWin = false;
        turnOneReach = false;
		reached = 0;
		handStart = 0;
		poolIdx = 0;
		flowers.Clear ();
		kongs.Clear ();
		kongShow.Clear ();
		chTile.Clear ();
		for (int i = 0; i < flowerSprites.Count; i++) {
			flowerSprites [i].Release ();
		}
		for (int i = 0; i < kongSprites.Count; i++) {
			kongSprites [i].Release ();
		}
		flowerSprites.Clear ();
		kongSprites.Clear ();
		eastSprite.SetActive (false);
		chainSprite.SetActive (false);
		reachSprite.SetActive (false);
		chainLabel.text = string.Empty;
		Awake ();
	}

	/// <summary>
	/// Single-player deal entry: enables the component and starts the opening coroutine with the
	/// east flag taken from the wind.
	/// </summary>
	public void StartingHand (int _wind)
	{
		enabled = true;
		wind = _wind;
        StartCoroutine(openSequence (wind == 0));
	}

	/// <summary>
	/// Only updates the wind and the east marker; it does not deal.
	/// </summary>
	public void SetWind (int _wind)
	{
		wind = _wind;
		eastSprite.SetActive (wind == 0);
	}

	/// <summary>
	/// Returns 0 once the queue is empty, and callers treat 0 as an empty slot or as running out of
	/// tiles.
	/// </summary>
	int fetchTile ()
	{
		if (tileFeed.Count < 1) {
			return 0;
		}
		int tile = tileFeed [0];
		tileFeed.RemoveAt (0);
		return tile;
	}

	/// <summary>
	/// Only queues the server's tiles; Begin must be called afterward to deal them.
	/// </summary>
	public void StartingHand(SimpleJSON.JSONNode hand)
	{
		tileFeed.Clear ();
		for (int i = 0; i < hand.Count; i++) {
			tileFeed.Add (hand [i].AsInt);
		}
	}

	public void Begin ()
	{
		StartCoroutine (openMulti ());
	}

	/// <summary>
	/// Deals four rounds of four tiles from the queue, 0.4 s apart, and gives east a 17th tile.
	/// Flower replacement then pulls further tiles from the same queue through FillHand, so the
	/// queue must already hold them.
	/// </summary>
	IEnumerator openMulti ()
	{
		int i;
		for (int j = 0; j < 4; j++) {
			for (i = j * 4; i < j * 4 + 4; i++) {
                tiles[i] = (MjTile)fetchTile();
                sprites[i] = StandTile.SetFace(tiles[i].sprite, transform, tilePos[i], GetTapTrigger(i));
            }
            MasterAudio.PlaySoundAndForget("tile");
            yield return new WaitForSeconds (0.4f);
		}
        if (wind == 0) {
            justDrawn = true;
            tiles[16] = (MjTile)fetchTile();
            sprites[16] = StandTile.SetFace(tiles[16].sprite, transform, tilePos[16], GetTapTrigger(16));
            MasterAudio.PlaySoundAndForget("tile");
        } else {
            tiles[16] = (MjTile)0;
        }
		yield return StartCoroutine (ReplaceFlower());
        SortTile ();
		started = true;
	}

	/// <summary>
	/// Single-player opening deal: picks an optional stage-based cheat plan for seat 0, deals 16
	/// tiles in four groups (17 for east), replaces flowers, sorts, and prepares the AI analysis
	/// for later reach and meld checks.
	/// </summary>
	IEnumerator openSequence (bool east)
	{
		int i, j;

		if (seat > 0) {
			aimode = MjConfig.Instance.GetAI (MainHall.activeStage);
		}
		
		if (east) {
            eastSprite.SetActive(true);
			if (MjGameControl.chain > 0) {
                chainSprite.SetActive(true);
                chainLabel.text = MjGameControl.chain.ToString ();
			}
			round = 0;
		}

        List<MjCheat> chCases = new List<MjCheat>();
        int cheatPairs = 0;
        bool onlyPairs = false;
        // Random.Range with ints excludes the upper bound, so the threshold is 9..19. Stages below
        // 9 never set the flag, stage 9 sets it with 1/11 chance, and stages 19 and up always set
        // it.
        aiNoReach = MainHall.activeStage >= UnityEngine.Random.Range(9, 20);
        if (seat == 0) {
            chCases = MjConfig.Instance.getCheatByStage(MainHall.activeStage);
            // Roulette choice over the cases' percent weights. With weights 0.3 and 0.5 and a roll
            // of 0.6: 0.6 > 0.3 leaves 0.3, which is ≤ 0.5, so case 1 is chosen. A roll above the
            // total keeps case 0.
            if (chCases.Count > 0) {
                int chCase = 0;
                float percent = UnityEngine.Random.Range(0f, 1f);
                for (i = 0; i < chCases.Count; i++) {
                    if (percent > chCases[i].percent) {
                        percent -= chCases[i].percent;
                    } else {
                        chCase = i;
                        break;
                    }
                }
                int cheatType = 0, cheatTypeCount = 0, cheatWinds = 0, cheatCount = 0;
                // A type of 0..2 fixes the category and 3 or more picks one of the three at
                // random; the count is drawn from min..max inclusive, or is min when max is not
                // positive.
                if (chCases[chCase].type >= 0) {
                    if (chCases[chCase].type < 3) {
                        cheatType = chCases[chCase].type;
                    } else {
                        cheatType = UnityEngine.Random.Range(0, 3);
                    }
                    if (chCases[chCase].typeMax > 0) {
                        cheatTypeCount = UnityEngine.Random.Range(chCases[chCase].typeMin, chCases[chCase].typeMax + 1);
                    } else {
                        cheatTypeCount = chCases[chCase].typeMin;
                    }
                }
                if (chCases[chCase].windMin >= 0) {
                    if (chCases[chCase].windMax > 0) {
                        cheatWinds = UnityEngine.Random.Range(chCases[chCase].windMin, chCases[chCase].windMax + 1);
                    } else {
                        cheatWinds = chCases[chCase].windMin;
                    }
                }
                // Computed before pairs are subtracted, so slots freed by pairs become -1 entries
                // that the deal later fills with matching tiles.
                cheatCount = cheatTypeCount + cheatWinds;
                cheatPairs = UnityEngine.Random.Range(chCases[chCase].pairMin, chCases[chCase].pairMax + 1);
                if (cheatPairs > 0) {
                    int cheatPairsA = 0, cheatPairsB = 0;
                    // Splits the pairs between categories. With typeCount 4, winds 2, pairs 2 and
                    // cheatPairsA 1: typeCount becomes 3 and winds 1, leaving six planned slots
                    // with two open ones.
                    if (cheatTypeCount > 0 && cheatWinds > 0) {
                        cheatPairsA = UnityEngine.Random.Range(0, cheatPairs + 1);
                        cheatTypeCount -= cheatPairsA;
                        cheatPairsB = cheatPairs - cheatPairsA;
                        cheatWinds -= cheatPairsB;
                    } else if (cheatTypeCount > 0) {
                        cheatTypeCount -= cheatPairs;
                    } else if (cheatWinds > 0) {
                        cheatWinds -= cheatPairs;
                    } else {
                        // No category or wind cheat: ordinary tiles are recorded instead, so later
                        // slots can pair with them.
                        onlyPairs = true;
                    }
                }

                for (i = 0; i < cheatCount; i++) {
                    if (cheatTypeCount > 0) {
                        chTile.Add(cheatType);
                        cheatTypeCount--;
                    } else if (cheatWinds > 0) {
                        chTile.Add(3);
                        cheatWinds--;
                    } else {
                        chTile.Add(-1);
                    }
                }
                // Pads the plan to all 16 dealt slots so the deal loop can index it by slot.
                for (i = cheatCount; i < 16; i++) {
                    chTile.Add(-1);
                }

                System.Random rnd = new System.Random();
                // Shuffles by random sort keys so the cheated slots spread through the deal.
                chTile = chTile.OrderBy(x => rnd.Next()).ToList();
            }
        }

        List<MjTile> cheatedTiles = new List<MjTile>();
        MjTile[] cheatHand = new MjTile[0];
		for (j = 0; j < 4; j++) {
			for (i = j * 4; i < j * 4 + 4; i++) {
				if (cheatHand.Length > i) {
					tiles [i] = cheatHand [i];
                } else if (chTile.Count > i && chTile[i] > -1) {
                    tiles[i] = MjGameControl.CheatTile(chTile[i]);
                    cheatedTiles.Add(tiles[i]);
                } else if (cheatPairs > 0 && cheatedTiles.Count >= cheatPairs) {
                    bool paired = false;
                    tiles[i] = MjGameControl.FindTile(cheatedTiles, out paired);
                    if (paired) {
                        cheatPairs--;
                    }
				} else {
					tiles [i] = MjGameControl.TopTile;
                    if (onlyPairs) {
                        cheatedTiles.Add(tiles[i]);
                    }
                }
                sprites[i] = StandTile.SetFace(tiles[i].sprite, transform, tilePos[i], GetTapTrigger(i));
            }
            MasterAudio.PlaySoundAndForget("tile");
            yield return new WaitForSeconds (0.4f);
		}
        
        if (east) {
            justDrawn = true;
            if (cheatHand.Length > 16) {
                tiles[16] = cheatHand[16];
            } else {
                tiles[16] = MjGameControl.TopTile;
            }
            sprites[16] = StandTile.SetFace(tiles[16].sprite, transform, tilePos[16], GetTapTrigger(16));
            MasterAudio.PlaySoundAndForget("tile");
		} else {
            tiles[16] = (MjTile)0;
		}
		yield return StartCoroutine (ReplaceFlower());
        SortTile ();
		started = true;
        
        // A non-east hand holds 16 tiles and an empty slot 16, so its winning faces come from the
        // 999 entry rather than from a discard face.
        if (seat == 0) {
            ai = new MjAI(tiles, handStart, aimode, aggressive);
            ai.Analyze();
            if (!east) {
                if (ai.callingFace.ContainsKey(999)) {
                    reachFace = ai.callingFace[999];
                } else {
                    reachFace.Clear();
                }
            }
        }

        // Non-east AI seats precompute meld candidates so MeldableCheck can answer claims on the
        // very first discard.
        if (seat > 0 && !east) {
            ai = new MjAI(tiles, handStart, aimode, aggressive);
            ai.Analyze();
            aiMeldPairs = ai.GetMeldable(ai.TileToThrow);
            if (ai.callingFace.ContainsKey(999)) {
                reachFace = ai.callingFace[999];
            } else {
                reachFace.Clear();
            }
        }
	}

	/// <summary>
	/// Multiplayer: a locked hand sends slot 16 immediately, and any other hand waits for a tap.
	/// Single-player: a locked hand discards after 0.5 s, auto asks the AI, and a human sees frozen
	/// faces greyed and made unclickable.
	/// </summary>
	public void GiveDiscardTurn ()
	{
		if (MjGameControl.GameMode != GameMode.SinglePlayer) {
			if (reached == 2) {
				MjGameControl.instance.SendThrow ((int)tiles [16]);
				discardTurn = false;
			} else {
				discardTurn = true;
				clicked = false;
			}
		} else {
            discardTurn = true;
            if (reached == 2) {
				Invoke ("delayedDiscard", 0.5f);
            } else if (auto) {
                MjTile discard = ai.TileToThrow;
                // If the AI's tile is not found in 0..15, the loop ends at 16 and the drawn tile
                // is thrown.
                int ti = handStart;
                for (; ti < 16; ti++) {
                    if (tiles[ti] == discard) {
                        break;
                    }
                }
                TapTile(ti);
            } else {
                for (int i = handStart; i < 17; i++) {
                    if (frozenFace.Contains(tiles[i].face)) {
                        sprites[i].sprite[0].color = Color.grey;
                        sprites[i].sprite[1].color = Color.grey;
                        sprites[i].collider.enabled = false;
                    }
                }
                clicked = false;
            }
        }
    }

	/// <summary>
	/// Invoked by name after a delay; always discards the drawn slot.
	/// </summary>
	void delayedDiscard ()
	{
		StartCoroutine (discardSequence (16));
	}

	/// <summary>
	/// Moves flowers out of the hand and refills their slots, repeating because replacements can be
	/// flowers. With slot 16 empty the component is disabled, and Unity then runs OnDisable, which
	/// blanks the chain label.
	/// </summary>
	IEnumerator ReplaceFlower ()
	{
		int i;
        if (tiles[16] == 0) {
            enabled = false;
        }
        int flowerCount = 0;
        for (i = handStart; i < 17; i++) {
            if (tiles[i].isFlower) {
                flowerCount++;
            }
        }
        if (flowerCount == 0) {
            // no flower found
            yield break;
        }
        yield return new WaitForSeconds (0.5f);
        // Without a drawn tile, refilling stops at slot 15 so slot 16 stays empty; one flower
        // removed from such a hand is refilled at slot 15 after AlignTile closes the gap.
        int end = (tiles[16] == 0 ? 16 : 17);
		while (true) {
			flowerCount = 0;
			if (tiles[16] == 0) {
				enabled = false;
			}
			for (i = handStart; i < 17; i++) {
				if (tiles[i].isFlower) {
					flowers.Add (tiles[i]);
					flowerSprites.Add (FlowerTile.SetFace (flowers [flowers.Count - 1].sprite, transform, flowerPos (flowers.Count)));
					flowerCount++;
                    tiles[i] = 0;
					sprites [i].Release ();
				}
			}
			MasterAudio.PlaySoundAndForget("tile");
			if (flowerCount == 0) {
				yield break;
			}
			yield return new WaitForSeconds (0.5f);
			// Compacts the hand first so the empty slots sit at the end, where FillHand refills
			// them.
			AlignTile ();
			yield return new WaitForSeconds (0.5f);
			FillHand (end);
			yield return new WaitForSeconds (0.5f);
		}
	}

	/// <summary>
	/// Closes gaps in handStart..15 by shifting every later tile and sprite left one slot, updating
	/// positions and tap triggers. i -= c revisits the same index when a tile moved in, so
	/// [A,0,0,B] becomes [A,0,B,0] and then [A,B,0,0].
	/// </summary>
	void AlignTile ()
	{
		int c;
		for (int i = handStart; i < 16; i++) {
			if (tiles[i] == 0) {
				c = 0;
				for (int j = i + 1; j < 17; j++) {
					sprites [j - 1] = sprites [j];
					tiles[j - 1] = tiles[j];
					if (tiles [j] != 0) {
						sprites [j - 1].transform.localPosition = tilePos [j - 1];
						sprites [j - 1].action = GetTapTrigger (j - 1);
						c = 1;
					}
				}
				tiles[16] = 0;
				i -= c;
			}
		}
	}

	/// <summary>
	/// Normal turn draw; the returned Coroutine lets the caller yield until drawing and flower
	/// replacement finish.
	/// </summary>
	public Coroutine Draw ()
	{
		return StartCoroutine (drawSequence ());
	}

	/// <summary>
	/// With afterMeld, a tile is drawn from the wall's bottom only when slot 16 is empty, marking a
	/// replacement draw. Otherwise a normal top-of-wall draw clears the claim restriction. A 0 tile
	/// ends the round through OutOfTile.
	/// </summary>
	IEnumerator drawSequence (bool afterMeld = false)
	{
		if (afterMeld) {
	        if (tiles[16] == 0) {
                yield return new WaitForSeconds(0.5f);
				tiles[16] = MjGameControl.BottomTile;
				if (tiles[16] == 0) {
                    MjGameControl.instance.OutOfTile();
                    yield break;
				}
                // Side seats number their sprite sort order from poolIdx, so the drawn tile gets
                // slot 16's order.
                poolIdx = 16;
                sprites[16] = StandTile.SetFace(tiles[16].sprite, transform, tilePos[16], GetTapTrigger(16));
				justDrawn = true;
                afterKong = true;
			}
		} else {
			frozenFace.Clear ();
			tiles[16] = MjGameControl.TopTile;
            // The pending cheat tile overrides the wall tile for one draw only.
            if (cheat > 0) {
                tiles[16] = (MjTile)cheat;
                cheat = 0;
            }
			if (tiles[16] == 0) {
                MjGameControl.instance.OutOfTile();
                yield break;
			}
			poolIdx = 16;
            sprites[16] = StandTile.SetFace(tiles[16].sprite, transform, tilePos[16], GetTapTrigger(16));
			justDrawn = true;
            afterKong = false;
        }
        yield return StartCoroutine(ReplaceFlower());
        // Seat 0 re-analyzes so ReachCheck, TapTile and discardSequence see callingFace for the
        // new 17-tile hand.
        if (seat == 0) {
			ai = new MjAI (tiles, handStart, aimode, aggressive);
			ai.Analyze ();
		}
	}

	/// <summary>
	/// Multiplayer draw: each JSON entry lands in slot 16. Flowers are set aside one by one, so the
	/// last non-flower entry stays as the drawn tile, and a 0 entry ends early.
	/// </summary>
	public Coroutine Draw (SimpleJSON.JSONNode newTile)
	{
		return StartCoroutine (drawSeq (newTile));
	}

	IEnumerator drawSeq (SimpleJSON.JSONNode newTile)
	{
		for (int i = 0; i < newTile.Count; i++) {
			tiles[16] = (MjTile)newTile[i].AsInt;
			poolIdx = 16;
            if (tiles[16] == 0) {
                yield break;
			}
            sprites[16] = StandTile.SetFace(tiles[16].sprite, transform, tilePos[16], GetTapTrigger(16));
            if (tiles[16].isFlower) {
                yield return new WaitForSeconds(0.5f);
                flowers.Add(tiles[16]);
                flowerSprites.Add(FlowerTile.SetFace(flowers[flowers.Count - 1].sprite, transform, flowerPos(flowers.Count)));
                tiles[16] = 0;
                sprites[16].Release();
                yield return new WaitForSeconds(0.5f);
            }
        }
	}


    public Coroutine AiTurn()
    {
        return StartCoroutine(AiTurnSequence());
    }

    /// <summary>
    /// AI turn. It draws unless slot 16 is already filled (after a meld it draws only a
    /// replacement), then wins, reaches, kongs or discards in that priority. A locked hand only
    /// checks whether the drawn face wins.
    /// </summary>
    IEnumerator AiTurnSequence(bool afterMeld = false)
    {
        int i;
        
        if (tiles[16] == 0) {
            yield return StartCoroutine(drawSequence(afterMeld));
        }
        yield return new WaitForSeconds(0.5f);

        // out of tile!
        if (tiles[16] == 0) {
            yield break;
		}

        if (reached == 2) {
            if (reachFace.Contains(tiles[16].face)) {
                Win();
            } else {
                yield return StartCoroutine(discardSequence(16));
            }
            yield break;
        }

        ai = new MjAI(tiles, handStart, aimode, aggressive);
        ai.Analyze();
        MjTile thrw = ai.TileToThrow;
        int thrwIdx = handStart;
        // Falls back to slot 16 when the chosen tile is not among the concealed slots.
        for (; thrwIdx < 16; thrwIdx++) {
            if (tiles[thrwIdx] == thrw) {
                break;
            }
        }
        aiMeldPairs = ai.GetMeldable(thrw);

        List<MjTile> gongList;
        int reachCheck = ReachCheck(out gongList);
        if (reachCheck.HasBit(0)) {    // hu!
            Win();
            yield break;
        }

        if (aiNoReach) {
            List<int> forbidden = new List<int>();
            for (i = 0; i < 4; i++) {
                // Collects every other player's winning faces, so NoLoseThrow can pick a discard
                // outside them.
                if (MjGameControl.instance.players[i] != this && MjGameControl.instance.players[i].reachFace.Count > 0) {
                    forbidden.AddRange(MjGameControl.instance.players[i].reachFace);
                }
            }
            if (forbidden.Count > 0) {
                thrw = ai.NoLoseThrow(forbidden);
                // A non-positive result keeps the original choice and index.
                if (thrw > 0) {
                    for (thrwIdx = handStart; thrwIdx < 16; thrwIdx++) {
                        if (tiles[thrwIdx] == thrw) {
                            break;
                        }
                    }
                }
            }
        }

        // ting
        if (reachCheck.HasBit(1) && !aiNoReach) {
            // Reach sets reached to 1, and the discardSequence that follows turns it into 2,
            // locking the hand.
            Reach();
            yield return StartCoroutine(discardSequence(thrwIdx));
        }
            
        // gang
        else if (reachCheck.HasBit(2)) {
            // For seats above 0 the kong face comes from the single gongList entry that ReachCheck
            // filled.
            yield return DrawKong(gongList[0]);
		}
            
        else {
			// after Peng, check if any kong-able tile is discarded
			for (i = 0; i < handStart; i += 3) {
				// A group whose first two tiles match is a triplet, not a chow; a matching planned
				// discard is added to it as a kong instead.
				if (tiles [i].face == tiles [i + 1].face && tiles [i].face == thrw.face) {
					yield return DrawKong (thrw);
                    yield break;
                }
            }

            yield return StartCoroutine(discardSequence(thrwIdx));
        }
    }

	/// <summary>
	/// Fills empty slots in handStart..end-1, from the queue in multiplayer or the wall's bottom in
	/// single-player, stopping at the first missing tile. In single-player, filling slot 16 counts
	/// as a replacement draw.
	/// </summary>
	void FillHand (int end = 17)
	{
		int i;
		if (MjGameControl.GameMode != GameMode.SinglePlayer) {
            for (i = handStart; i < end; i++) {
                if (tiles[i] == 0) {
					tiles[i] = (MjTile)fetchTile();
					poolIdx = i;
                    if (tiles[i] == 0) {
                        return;
                    }
                    sprites[i] = StandTile.SetFace(tiles[i].sprite, transform, tilePos[i], GetTapTrigger(i));
                }
            }
        } else {
            for (i = handStart; i < end; i++) {
                if (tiles[i] == 0) {
                    tiles[i] = MjGameControl.BottomTile;
					poolIdx = i;
                    if (tiles[i] == 0) {
                        MjGameControl.instance.OutOfTile();
                        return;
					}
					sprites [i] = StandTile.SetFace (tiles[i].sprite, transform, tilePos [i], GetTapTrigger (i));
					if (i == 16) {
						justDrawn = true;
						afterKong = true;
					}
                }
            }
        }
    }

	/// <summary>
	/// Sorts the concealed slots including slot 16 and repaints sprite faces in place; sprite
	/// objects stay at their slot positions. Side seats then reset sort orders so overlapping tiles
	/// stack by slot: 2+i on the right and 22-i on the left.
	/// </summary>
	void SortTile ()
	{
		MjTile[] subset = new MjTile[17 - handStart];
		for (int i = handStart; i < 17; i++) {
			subset [i - handStart] = tiles [i];
		}
		Array.Sort (subset);
		for (int i = handStart; i < 17; i++) {
			tiles [i] = subset [i - handStart];
			if (tiles [i] != 0) {
				sprites [i].sprite [0].sprite = tiles [i].sprite;
			}
		}
		if (seat == 1) {
			for (int i = handStart; i < 17; i++) {
				if (tiles [i] != 0) {
					sprites [i].sprite [1].sortingOrder = 2 + i;
				}
			}
		} else if (seat == 3) {
			for (int i = handStart; i < 17; i++) {
				if (tiles [i] != 0) {
					sprites [i].sprite [1].sortingOrder = 22 - i;
				}
			}
		}
	}

	/// <summary>
	/// Only seat 0 gets clickable tiles. The closure captures idx, which is why AlignTile reassigns
	/// triggers after shifting tiles.
	/// </summary>
	GenericTrigger GetTapTrigger (int idx)
	{
		if (seat > 0) {
            return null;
        }
        return new GenericTrigger(() => {
            TapTile(idx);
        });
    }

    /// <summary>
    /// Handles a tap on a seat-0 tile. A locked hand ignores taps, and a hand that has just
    /// declared reach only accepts a tile whose face is a waiting discard; that tap locks the hand
    /// and clears the grey shading.
    /// </summary>
    public void TapTile(int idx)
    {
        if (!discardTurn || (clicked && !auto)) {
            return;
        }
        if (reached == 2) {
            return;
        }
        if (reached == 1) {
            if (!ai.callingFace.ContainsKey(tiles[idx].face)) {
                return;
            }

            reached = 2;
            if (seat == 0) {
                for (int i = handStart; i < 17; i++) {
                    sprites[i].sprite[0].color = Color.white;
                    sprites[i].sprite[1].color = Color.white;
                }
            }
        }
		// Restores any tiles greyed for the claim restriction before the discard goes through.
		if (frozenFace.Count > 0) {
			for (int i = handStart; i < 17; i++) {
				sprites [i].sprite [0].color = Color.white;
				sprites [i].sprite [1].color = Color.white;
				sprites [i].collider.enabled = true;
			}
		}
        clicked = true;
        if (MjGameControl.GameMode != GameMode.SinglePlayer) {
            discardTurn = false;
            MjGameControl.instance.SendThrow((int)tiles[idx]);
        } else {
            StartCoroutine(discardSequence(idx));
        }
    }

	/// <summary>
	/// Removes the tile at idx. East's discards advance the shared round. reachFace is updated from
	/// callingFace under the discarded face, so the winning faces match the remaining hand; an AI
	/// reach becomes locked here.
	/// </summary>
	IEnumerator discardSequence (int idx)
	{
		if (wind == 0) {
			round++;
		}
		justDrawn = false;
		if (tiles[idx] == 0) {
			yield break;
		}
        MjDiscard.instance.Discard(tiles[idx]);
        if (seat == 0 || reached < 2) {
            if (ai.callingFace.ContainsKey(tiles[idx].face)) {
                reachFace = ai.callingFace[tiles[idx].face];
            } else {
                reachFace.Clear();
            }
            if (reached == 1) {
                reached = 2;
            }
        }

		tiles[idx] = 0;
		sprites [idx].Release ();
		yield return new WaitForSeconds (0.5f);
		AlignTile ();
        SortTile ();
        discardTurn = false;
    }

    /// <summary>
    /// Finds a tile by value from handStart. The loop tests the tile before the bound, stopping at
    /// slot 16 at the latest, then removes it and compacts the hand.
    /// </summary>
    IEnumerator discardSequence(MjTile t)
    {
        int idx = handStart;
        while (tiles[idx] != t && idx < 16) {
            idx++;
        }
        MjDiscard.instance.Discard(tiles[idx]);
		tiles[idx] = 0;
		sprites [idx].Release ();
		yield return new WaitForSeconds (0.5f);
		AlignTile ();
        SortTile ();
    }



	/// <summary>
	/// Server-driven discard. Seat 0 removes the real tile; other seats move slot 16 into the
	/// thrown tile's slot and drop the drawn sprite.
	/// </summary>
	public Coroutine Throw (MjTile tile)
	{
		if (seat == 0) {
			return StartCoroutine (discardSequence (tile));
		} else {
			return StartCoroutine (throwSequence (tile));
		}
	}

	IEnumerator throwSequence (MjTile tile)
	{
		yield return new WaitForSeconds (0.5f);
		MjDiscard.instance.Discard (tile);
		int i = handStart;
		while (tiles[i] != tile && i < 16) {
			i++;
		}
		// The found slot takes slot 16's value but keeps its sprite, and SortTile later repaints
		// the face.
		tiles[i] = tiles[16];
		tiles[16] = 0;
		sprites [16].Release ();
		yield return new WaitForSeconds (0.5f);
		AlignTile ();
        SortTile ();
    }

	/// <summary>
	/// Reports turn options. Seats above 0 return one code: 1 win, 0 locked, 2 reach, or 4 + (face
	/// &lt;&lt; 4) for a kong, so face 5 gives 84. Seat 0 returns OR-ed bits: 0x01 self-drawn win,
	/// 0x02 reach, 0x04 kong with faces in gongList, and 0x08 four kongs or the flower wins.
	/// </summary>
	public int ReachCheck (out List<MjTile> gongList)
	{
		gongList = new List<MjTile> ();
        if (seat > 0) {
			// A complete hand, four kongs, eight flowers, or seven flowers under the singleFlower
			// rule all count as a win.
			if (ai.complete.Count > 0 || kongs.Count >= 4 || flowers.Count == 8 || (flowers.Count == 7 && MjGameControl.singleFlower)) {
                return 1;
            } else if (reached == 2) {
                return 0;
			} else if (ai.reachDiscard.Count > 0) {
                return 2;
            }
			if (aiMeldPairs != null) {
				for (int i = 0; i < aiMeldPairs [0].Count; i++) {
					if (aiMeldPairs [0] [i].Length == 4) {
						gongList.Add (aiMeldPairs [0] [i] [0]);
						return 4 + ((int)aiMeldPairs [0] [i] [0] << 4);
					}
				}
			}
            return 0;
        }

		// computing reach options according to current list including newly appeared tile
		int result = 0;
		// hu
		if (justDrawn && ai.complete.Count > 0) {
			result += 0x01;
        }
        // A locked hand only reports the win bit.
        if (reached == 2) {
            return result;
        }
		if (ai.reachDiscard.Count > 0) {
			result += 0x02;
		}

		// Slot 16 holds this face, so the search finds at least 16. An index of 13 or less keeps
		// index+2 inside the sorted concealed run, so a match there means a concealed triplet of
		// the drawn face.
		int index = MjStatic.FindIndexOfFace(tiles, tiles[16].face, handStart);
        if (index <= 13) {
			if (tiles[index + 2].face == tiles[16].face) {
				result |= 0x04;
				gongList.Add(tiles[16]);
			}
        }
		// Sorted concealed tiles put equal faces next to each other, so equal faces three slots
		// apart mean four copies in i-3..i.
		for (int i = 15; i >= handStart + 3; i--) {
			if (tiles[i].face == tiles[i - 3].face) {
				result |= 0x04;
				gongList.Add (tiles[i]);
			}
		}
		// An exposed triplet with one more copy anywhere in the concealed hand can become an added
		// kong.
		for (int i = 0; i < handStart; i += 3) {
			if (tiles[i].face == tiles[i + 1].face) {
				if (MjStatic.FindIndexOfFace (tiles, tiles[i].face, handStart) > -1) {
					result |= 0x04;
					gongList.Add (tiles[i]);
				}
			}
		}

		if (kongs.Count == 4 || flowers.Count == 8 || (flowers.Count == 7 && MjGameControl.singleFlower)) {
			result += 0x08;
		}

		return result;
	}

	/// <summary>
	/// Claim options for a discarded tile: 0x01 kong, 0x02 pong, 0x04/0x08/0x10 chow with the tile
	/// lowest, middle or highest, and 0x20 win. Seat 0 may get several bits at once, while AI seats
	/// return the first matching code from aiMeldPairs.
	/// </summary>
	public int MeldableCheck (MjTile tile, bool pongOnly = false)
	{
        if (seat > 0) {
            if (aiMeldPairs == null) {
                return 0;
            }
            if (reachFace.Contains(tile.face)) {
                return 0x20;
            } else if (reached == 2) {
                return 0;
            }
            if (!pongOnly) {
                for (int i = 0; i < aiMeldPairs[2].Count; i++) {
                    if (aiMeldPairs [2] [i][0].face + 1 == tile.face) {
                        return 0x08;
                    }
                }
                for (int i = 0; i < aiMeldPairs[3].Count; i++) {
                    if (aiMeldPairs [3] [i][0].face % 9 == 0) {
                        if (aiMeldPairs [3] [i][0].face + 2 == tile.face) {
                            return 0x10;
                        }
                    } else if (aiMeldPairs [3] [i][0].face - 1 == tile.face) {
                        return 0x04;
                    }
                }
                for (int i = 0; i < aiMeldPairs[4].Count; i++) {
                    if (aiMeldPairs [4] [i][0].face + 2 == tile.face) {
                        return 0x10;
                    } else if (aiMeldPairs [4] [i][0].face - 1 == tile.face) {
                        return 0x04;
                    }
                }
            }
            for (int i = 0; i < aiMeldPairs[0].Count; i++) {
                if (aiMeldPairs [0] [i][0].face == tile.face) {
                    return 0x01;
                }
            }
            for (int i = 0; i < aiMeldPairs[1].Count; i++) {
                if (aiMeldPairs [1] [i][0].face == tile.face) {
                    return 0x02;
                }
            }
            return 0;
        }

		int checker = 0;
        // A winning discard is flagged even when the hand is locked, since locking only blocks
        // melds.
        if (reachFace.Contains(tile.face)) {	// guo zhuo wu luan
            checker += 0x20;
        }
		if (reached == 2) {
            return checker;
        }
		// peng, or gongtou, or gongdou
		int index = MjStatic.FindIndexOfFace (tiles, tile.face, handStart);
		// Three copies in hand set both bits (0x03), and a pair sets only 0x02.
		if (index >= 0) {
			if (index + 2 < tiles.Length) {
				if (tiles [index + 2].face == tile.face) {
					checker++;
				}
			}
			if (index + 1 < tiles.Length) {
				if (tiles [index + 1].face == tile.face) {
					checker += 2;
				}
			}
		}

		// guo
		if (pongOnly) {
            return checker;
        }

		// Faces are treated as runs of nine, so face % 9 is the position in a run. Lowest needs a
		// position below 7 so +2 stays in the run, middle needs 1..7, and highest needs 2 or more.
		if (!tile.isWind) {
			if (tile.face % 9 < 7 && MjStatic.FindIndexOfFace (tiles, tile.face + 1, handStart) > -1
				&& MjStatic.FindIndexOfFace (tiles, tile.face + 2, handStart) > -1) {
				checker += 4;
			}

			if (tile.face % 9 < 8 && tile.face % 9 > 0 && MjStatic.FindIndexOfFace (tiles, tile.face + 1, handStart) > -1
				&& MjStatic.FindIndexOfFace (tiles, tile.face - 1, handStart) > -1) {
				checker += 8;
			}

			if (tile.face % 9 > 1 && MjStatic.FindIndexOfFace (tiles, tile.face - 1, handStart) > -1
				&& MjStatic.FindIndexOfFace (tiles, tile.face - 2, handStart) > -1) {
				checker += 0x10;
			}
		}

		return checker;
	}

	public Coroutine AiMeld (MjTile tile, int meldType)
	{	// meldType: 1 gang, 2 peng, 4,8,0x10 chi
		return StartCoroutine (AiMeldSequence (tile, meldType));
	}

	/// <summary>
	/// Waits, performs the meld, then continues the AI turn with afterMeld so only a replacement
	/// tile is drawn.
	/// </summary>
	IEnumerator AiMeldSequence (MjTile tile, int meldType)
	{
		yield return new WaitForSeconds (0.5f);
		yield return StartCoroutine (MeldSequence (tile, meldType));
		yield return StartCoroutine (AiTurnSequence (true));
	}

	public Coroutine Meld (MjTile tile, int meldType)
	{
		if (MjGameControl.GameMode != GameMode.SinglePlayer) {
			return StartCoroutine (MeldSequenceMulti (tile, meldType));
		} else {
			return StartCoroutine (MeldSequence (tile, meldType));
		}
	}

	/// <summary>
	/// Multiplayer claim with meldType 0x01 kong, 0x02 pong, 0x04/0x08/0x10 chow, or 0x20 win on
	/// the discard. For a kong the claimed tile is not put into slot 16; the kong sprite represents
	/// it.
	/// </summary>
	IEnumerator MeldSequenceMulti (MjTile tile, int meldType)
	{
		if (meldType == 0x20) {
			Win ();
			yield break;
		}
		
        MjDiscard.instance.RemoveLast();
		if (meldType > 1) {
			tiles[16] = tile;
			poolIdx = 16;
            sprites[16] = StandTile.SetFace(tiles[16].sprite, transform, tilePos[16], GetTapTrigger(16));
        }

        int[] set = new int[3];

        switch (meldType) {
        case 0x01: // attack the ACE
            PlayGFX("kong");
            set[0] = MjStatic.FindIndexOfFace(tiles, tile.face, handStart);
            set[1] = set[0] + 1;
            set[2] = set[0] + 2;
            // TileLeft is adjusted for the copies revealed from this hand; a kong exposes the
            // whole face.
            MjGameControl.TileLeft[tile.face] = 0;
            kongs.Add(tile);
            kongShow.Add(true);
            break;
        case 0x02: // attack the neighbor
            PlayGFX("pong");
            set[0] = MjStatic.FindIndexOfFace(tiles, tile.face, handStart);
            set[1] = set[0] + 1;
            set[2] = 16;
            MjGameControl.TileLeft[tile.face] -= 2;
            break;
        case 0x04:
            PlayGFX("chow");
            set[0] = 16;
            set[1] = MjStatic.FindIndexOfFace(tiles, tile.face + 1, handStart);
            set[2] = MjStatic.FindIndexOfFace(tiles, tile.face + 2, handStart);
            MjGameControl.TileLeft[tile.face + 1]--;
			MjGameControl.TileLeft[tile.face + 2]--;
            break;
        case 0x08:
            PlayGFX("chow");
            set[0] = MjStatic.FindIndexOfFace(tiles, tile.face - 1, handStart);
            set[1] = 16;
            set[2] = MjStatic.FindIndexOfFace(tiles, tile.face + 1, handStart);
			MjGameControl.TileLeft[tile.face + 1]--;
			MjGameControl.TileLeft[tile.face - 1] -= 1;
            break;
        case 0x10:
            PlayGFX("chow");
            set[0] = MjStatic.FindIndexOfFace(tiles, tile.face - 2, handStart);
            set[1] = MjStatic.FindIndexOfFace(tiles, tile.face - 1, handStart);
            set[2] = 16;
			MjGameControl.TileLeft[tile.face - 2]--;
			MjGameControl.TileLeft[tile.face - 1] -= 1;
            break;
        }

		// Shifts meld group k by (5-k)*0.1 on seat 0: the first group moves 0.5 and the second
		// 0.4, leaving a 0.1 gap between groups. Awake restores the positions.
		Vector3 offset;
		switch (seat) {
		case 0:
			offset = (5 - handStart / 3) * -0.1f * Vector3.right;
			break;
		case 1:
			offset = (5 - handStart / 3) * 0.1f * Vector3.up;
			break;
		case 2:
			offset = (5 - handStart / 3) * 0.1f * Vector3.right;
			break;
		default:
			offset = (5 - handStart / 3) * -0.1f * Vector3.up;
			break;
		}
		// Side seats number the PongTile sort orders from the first meld slot upward.
		poolIdx = handStart;
		// Swaps the three chosen tiles into handStart..handStart+2 and redirects any set entry
		// that pointed at the slot just vacated. With handStart 0 and set {16,0,1}, the claimed
		// tile moves to 0 and set[1] becomes 16, and so on, ending as [claimed, +1, +2].
		for (int i = handStart; i < handStart + 3; i++) {
			if (i == set [i - handStart]) {
				tilePos[i] += offset;
                sprites[i].Release();
                sprites[i] = PongTile.SetFace(tiles[i].sprite, transform, tilePos[i]);
            } else {
                MjTile tmp = tiles[i];
                tiles[i] = tiles[set[i - handStart]];
                tiles[set[i - handStart]] = tmp;

                if (i == set[0]) {
                    set[0] = set[i - handStart];
                }
                if (i == set[1]) {
                    set[1] = set[i - handStart];
                }
                if (i == set[2]) {
                    set[2] = set[i - handStart];
                }

				tilePos[i] += offset;
                sprites[i].Release();
                sprites[i] = PongTile.SetFace(tiles[i].sprite, transform, tilePos[i]);
            }
        }
        if (meldType == 1) {
            // handStart has not yet advanced, so handStart/3 is the group just formed.
            kongSprites.Add(KongTile.SetFace(tile.sprite, transform, kongPos(handStart / 3)));
        }
        // Advance before sorting so the new meld is excluded from SortTile.
        handStart += 3;
        SortTile();
        MasterAudio.PlaySoundAndForget("tile");
        yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// Single-player claim with meldType 0 kong, 1 pong, or 2/3/4 chow with the tile lowest, middle
    /// or highest. frozenFace bars discarding the claimed face, and for end-position chows the face
    /// three away, such as claiming position 2 with 3 and 4 freezes 2 and 5.
    /// </summary>
    IEnumerator MeldSequence(MjTile tile, int meldType)
    {
        MjDiscard.instance.RemoveLast();
        if (meldType > 0) {
            tiles[16] = tile;
			poolIdx = 16;
            sprites[16] = StandTile.SetFace(tiles[16].sprite, transform, tilePos[16], GetTapTrigger(16));
        }

        int[] set = new int[3];

        switch (meldType) {
        case 0: // attack the ACE
            PlayGFX("kong");
            set[0] = MjStatic.FindIndexOfFace(tiles, tile.face, handStart);
            set[1] = set[0] + 1;
            set[2] = set[0] + 2;
			MjGameControl.TileLeft[tile.face] = 0;
			kongs.Add(tile);
			kongShow.Add(true);
            break;
        case 1: // attack the neighbor
            PlayGFX("pong");
            set[0] = MjStatic.FindIndexOfFace(tiles, tile.face, handStart);
            set[1] = set[0] + 1;
            set[2] = 16;
			frozenFace.Add(tile.face);
			MjGameControl.TileLeft[tile.face] -= 2;
            break;
        case 2:
            PlayGFX("chow");
            set[0] = 16;
            set[1] = MjStatic.FindIndexOfFace(tiles, tile.face + 1, handStart);
            set[2] = MjStatic.FindIndexOfFace(tiles, tile.face + 2, handStart);
			MjGameControl.TileLeft[tile.face + 1]--;
			MjGameControl.TileLeft[tile.face + 2]--;
			frozenFace.Add(tile.face);
			if (tile.face % 9 < 6) {
				frozenFace.Add(tile.face + 3);
			}
            break;
        case 3:
            PlayGFX("chow");
            set[0] = MjStatic.FindIndexOfFace(tiles, tile.face - 1, handStart);
            set[1] = 16;
            set[2] = MjStatic.FindIndexOfFace(tiles, tile.face + 1, handStart);
			MjGameControl.TileLeft[tile.face + 1]--;
			MjGameControl.TileLeft[tile.face - 1]--;
			frozenFace.Add(tile.face);
            break;
        case 4:
            PlayGFX("chow");
            set[0] = MjStatic.FindIndexOfFace(tiles, tile.face - 2, handStart);
            set[1] = MjStatic.FindIndexOfFace(tiles, tile.face - 1, handStart);
            set[2] = 16;
			MjGameControl.TileLeft[tile.face - 2]--;
			MjGameControl.TileLeft[tile.face - 1]--;
			frozenFace.Add(tile.face);
			if (tile.face % 9 > 2) {
				frozenFace.Add(tile.face - 3);
			}
            break;
        }

        Vector3 offset;
        switch (seat) {
        case 0:
            offset = (5 - handStart / 3) * -0.1f * Vector3.right;
            break;
        case 1:
            offset = (5 - handStart / 3) * 0.1f * Vector3.up;
            break;
        case 2:
            offset = (5 - handStart / 3) * 0.1f * Vector3.right;
            break;
        default:
            offset = (5 - handStart / 3) * -0.1f * Vector3.up;
            break;
        }
		poolIdx = handStart;
        for (int i = handStart; i < handStart + 3; i++) {
            if (i == set[i - handStart]) {
                tilePos[i] += offset;
                sprites[i].Release();
                sprites[i] = PongTile.SetFace(tiles[i].sprite, transform, tilePos[i]);
            } else {
                MjTile tmp = tiles[i];
                tiles[i] = tiles[set[i - handStart]];
                tiles[set[i - handStart]] = tmp;

                if (i == set[0]) {
                    set[0] = set[i - handStart];
                }
                if (i == set[1]) {
                    set[1] = set[i - handStart];
                }
                if (i == set[2]) {
                    set[2] = set[i - handStart];
                }

                tilePos[i] += offset;
                sprites[i].Release();
                sprites[i] = PongTile.SetFace(tiles[i].sprite, transform, tilePos[i]);
            }
        }
        // need special mark for gang
        if (meldType == 0) {
            kongSprites.Add(KongTile.SetFace(tile.sprite, transform, kongPos(handStart / 3)));
        }
        handStart += 3;
        SortTile();
        MasterAudio.PlaySoundAndForget("tile");
        // AI seats return here because AiMeldSequence continues their turn; seat 0 draws a
        // replacement only if slot 16 is empty.
        if (seat > 0) {
			yield break;
        }
        yield return StartCoroutine(drawSequence(true));
    }

    /// <summary>
    /// Immediate kong. If an exposed group starts with the face, the concealed copy is added to it.
    /// Otherwise four concealed copies form a face-down group, with the fourth tile shown face-up
    /// only to seat 0. Both paths compact and sort afterward.
    /// </summary>
    public void DrawKong(int face)
    {
        MasterAudio.PlaySoundAndForget("tile");
		MjGameControl.TileLeft [face] = 0;

        int idx;
        // scan in hand
        for (int i = 0; i < handStart; i += 3) {
            if (tiles[i].face == face) {
                // The added tile is the first copy found in the concealed hand.
                idx = MjStatic.FindIndexOfFace(tiles, face, handStart);
				kongs.Add(tiles[idx]);
				kongShow.Add (true);
                kongSprites.Add(KongTile.SetFace(tiles[idx].sprite, transform, kongPos(i / 3)));
                tiles[idx] = 0;
                sprites[idx].Release();
                goto WTF;
            }
        }
        // internal kong!!!
        int[] set = new int[3];
        // Each search starts after the previous hit, so the three set indices and idx are the four
        // distinct concealed copies.
        set[0] = MjStatic.FindIndexOfFace(tiles, face, handStart);
        set[1] = MjStatic.FindIndexOfFace(tiles, face, set[0] + 1);
		set[2] = MjStatic.FindIndexOfFace(tiles, face, set[1] + 1);
		idx = MjStatic.FindIndexOfFace (tiles, face, set [2] + 1);

        Vector3 offset;
        switch (seat) {
        case 0:
            offset = (5 - handStart / 3) * -0.1f * Vector3.right;
            break;
        case 1:
            offset = (5 - handStart / 3) * 0.1f * Vector3.up;
            break;
        case 2:
            offset = (5 - handStart / 3) * 0.1f * Vector3.right;
            break;
        default:
            offset = (5 - handStart / 3) * -0.1f * Vector3.up;
            break;
        }
        // 'element transform' begins at the right bloke after the existing meld-blocks
		poolIdx = handStart;
		for (int i = handStart; i < handStart + 3; i++) {
			if (i == set[i - handStart]) {
				tilePos[i] += offset;
                sprites[i].Release();
                sprites[i] = DownTile.SetFace(tiles[i].sprite, transform, tilePos[i]);
            } else {
                MjTile tmp = tiles[i];
                tiles[i] = tiles[set[i - handStart]];
                tiles[set[i - handStart]] = tmp;
                if (i == set[0]) {
                    set[0] = set[i - handStart];
                }
                if (i == set[1]) {
                    set[1] = set[i - handStart];
                }
                if (i == set[2]) {
                    set[2] = set[i - handStart];
                }

				tilePos[i] += offset;
                sprites[i].Release();
                sprites[i] = DownTile.SetFace(tiles[i].sprite, transform, tilePos[i]);
            }
        }
		kongs.Add(tiles[idx]);
		kongShow.Add (false);
        if (seat == 0) {
            kongSprites.Add(KongTile.SetFace(tiles[idx].sprite, transform, kongPos(handStart / 3)));
		} else {
			kongSprites.Add(KongHideTile.SetFace(tiles[idx].sprite, transform, kongPos(handStart / 3)));
		}
		tiles[idx] = 0;
		sprites[idx].Release();
        handStart += 3;
// Both the added-kong path and the concealed path end here, by goto or by falling through.
WTF:    AlignTile ();
        SortTile ();
    }

    public Coroutine DrawKong(MjTile tile)
    {
        return StartCoroutine(DrawKongSequence(tile));
    }

    /// <summary>
    /// Coroutine kong with robbing. An added kong asks RobKongCheck: a positive seat wins at once,
    /// 0 shows the rob prompt and waits while melding, and any other result continues. The turn
    /// then resumes with a replacement draw.
    /// </summary>
    IEnumerator DrawKongSequence(MjTile tile)
    {
        MasterAudio.PlaySoundAndForget("tile");
		MjGameControl.TileLeft [tile.face] = 0;
        int idx;
        // scan in hand
        for (int i = 0; i < handStart; i += 3) {
            if (tiles[i].face == tile.face) {
                idx = MjStatic.FindIndexOfFace(tiles, tile.face, handStart);
				kongs.Add(tiles[idx]);
                kongShow.Add(true);
                kongSprites.Add(KongTile.SetFace(tiles[idx].sprite, transform, kongPos(i / 3)));
                tiles[idx] = 0;
                sprites[idx].Release();
                AlignTile ();

                // QGH!
				int robber = MjGameControl.instance.RobKongCheck (tile.face);
                if (robber > 0) {
                    yield return new WaitForSeconds(0.5f);

                    // The added tile goes to the discard pile unseen, so the robber's Win can take
                    // it as MjDiscard.LastTile.
                    MjDiscard.instance.DiscardInvis(kongs[kongs.Count - 1]);
					kongSprites [kongSprites.Count - 1].Release ();

                    robKingWin = true;
                    MjGameControl.instance.players[robber].Win();
                    yield break;
                } else if (robber == 0) {
                    MjDiscard.instance.DiscardInvis(kongs[kongs.Count - 1]);
                    MjGameControl.instance.ShowRobKong();
                    while (MjGameControl.instance.melding)
                        yield return null;

                    // lastMeld 0 means the rob was declined, so the hidden discard is withdrawn
                    // and the kong stands.
                    if (MjGameControl.instance.lastMeld == 0) {
                        MjDiscard.instance.RemoveLast();
                    } else {
                        robKingWin = true;
						kongSprites [kongSprites.Count - 1].Release ();
                        yield break;
                    }
                }
                goto WTF;
            }
        }

        // internal kong!!!
        int[] set = new int[3];
        set[0] = MjStatic.FindIndexOfFace(tiles, tile.face, handStart);
        set[1] = MjStatic.FindIndexOfFace(tiles, tile.face, set[0] + 1);
        set[2] = MjStatic.FindIndexOfFace(tiles, tile.face, set[1] + 1);
        idx = MjStatic.FindIndexOfFace(tiles, tile.face, set[2] + 1);

        Vector3 offset;
        switch (seat) {
        case 0:
            offset = (5 - handStart / 3) * -0.1f * Vector3.right;
            break;
        case 1:
            offset = (5 - handStart / 3) * 0.1f * Vector3.up;
            break;
        case 2:
            offset = (5 - handStart / 3) * 0.1f * Vector3.right;
            break;
        default:
            offset = (5 - handStart / 3) * -0.1f * Vector3.up;
            break;
        }
        // 'element transform' begins at the right bloke after the existing meld-blocks
		poolIdx = handStart;
		for (int i = handStart; i < handStart + 3; i++) {
			if (i == set [i - handStart]) {
				tilePos[i] += offset;
                sprites[i].Release();
                sprites[i] = DownTile.SetFace(tiles[i].sprite, transform, tilePos[i]);
            } else {
                MjTile tmp = tiles[i];
                tiles[i] = tiles[set[i - handStart]];
                tiles[set[i - handStart]] = tmp;
                if (i == set[0]) {
                    set[0] = set[i - handStart];
                }
                if (i == set[1]) {
                    set[1] = set[i - handStart];
                }
                if (i == set[2]) {
                    set[2] = set[i - handStart];
                }

				tilePos[i] += offset;
                sprites[i].Release();
                sprites[i] = DownTile.SetFace(tiles[i].sprite, transform, tilePos[i]);
            }
        }
		kongs.Add(tiles[idx]);
		kongShow.Add (false);
		if (seat == 0) {
			kongSprites.Add(KongTile.SetFace(tile.sprite, transform, kongPos(handStart / 3)));
		} else {
			kongSprites.Add(KongHideTile.SetFace(tile.sprite, transform, kongPos(handStart / 3)));
		}
		tiles[idx] = 0;
		sprites[idx].Release();
		handStart += 3;
WTF:    AlignTile ();
        SortTile ();

        // AI seats continue their turn; seat 0 draws a replacement into the now-empty slot 16.
        if (seat > 0) {
            yield return StartCoroutine (AiTurnSequence (true));
        } else {
            yield return StartCoroutine (drawSequence (true));
        }
	}

	/// <summary>
	/// Ends the round for this seat and turns the whole hand face-up. With no drawn tile (a win on
	/// a discard or a robbed kong), the last discard moves into slot 16 and leaves the pool.
	/// </summary>
	public void Win ()
	{
        MasterAudio.PlaySoundAndForget("tile");
		winThunder.SetActive (true);
		MjGameControl.instance.endGame (wind);
		reached = 0;
		poolIdx = handStart;
		for (int i = handStart; i < 16; i++) {
			sprites[i].Release ();
			sprites[i] = PongTile.SetFace (tiles [i].sprite, transform, tilePos [i]);
		}
        if (tiles[16] != 0) {
            sprites[16].Release();
        } else {
            tiles[16] = MjDiscard.LastTile;
            MjDiscard.instance.RemoveLast();
        }
        sprites[16] = PongTile.SetFace(tiles[16].sprite, transform, tilePos[16]);
    }

	/// <summary>
	/// Turns the concealed tiles face-up; slot 16 is shown only when it holds a tile.
	/// </summary>
	public void Lose ()
	{
		poolIdx = handStart;
		for (int i = handStart; i < 16; i++) {
			sprites[i].Release ();
			sprites[i] = PongTile.SetFace (tiles [i].sprite, transform, tilePos [i]);
		}
		if (tiles [16] != 0) {
			if (sprites [16] != null) {
				sprites[16].Release ();
			}
			sprites[16] = PongTile.SetFace (tiles [16].sprite, transform, tilePos [16]);
		} 
	}

	/// <summary>
	/// Declares reach (reached 1). A first-turn reach with no melds is recorded: east before its
	/// first discard (round 0), others during round 1. Seat 0 then greys every tile whose face is
	/// not a waiting discard.
	/// </summary>
	public void Reach ()
	{
		reachSprite.SetActive (true);
		reached = 1;
		PlayGFX ("reach");

		if (wind == 0) {
			if (handStart == 0 && round == 0) {
				turnOneReach = true;
			}
		} else {
			if (handStart == 0 && round == 1) {
				turnOneReach = true;
			}
		}

		// freeze the remaining tiles
		frozenFace.Clear ();
		if (seat == 0) {
			if (MjGameControl.GameMode != GameMode.SinglePlayer) {
				// recompute the shanten with only 2in1@14
				ai = new MjAI (tiles, handStart, 1, 0);
				ai.Analyze ();
			}
			for (int i = handStart; i < 17; i++) {
				if (!ai.callingFace.ContainsKey (tiles [i].face)) {
					sprites [i].sprite [0].color = Color.grey;
					sprites [i].sprite [1].color = Color.grey;
				} else {
					sprites [i].sprite [0].color = Color.white;
					sprites [i].sprite [1].color = Color.white;
				}
			}
		}
	}

	/// <summary>
	/// Returns six bitfield words of scoring flags, built from a fresh mode-1 analysis. The flower
	/// and four-kong special wins return early when the tiles themselves are not complete.
	/// </summary>
	public int[] GetPoints ()
	{
		int[] result = new int[6];
		ai = new MjAI (tiles, handStart, 1, 0);
		ai.Analyze ();

		// 5
		if (flowers.Count == 8) {
			result [4] |= 4;
            if (ai.complete.Count == 0) {
                return result;
            }
		}
		if (flowers.Count == 7) {
			result [4] |= 8;
            if (ai.complete.Count == 0) {
                return result;
            }
		}
		if (kongs.Count == 4) {
			result [4] |= 2;
            if (ai.complete.Count == 0) {
                return result;
            }
		}

		// 1
		if (reachFace.Count == 1) {
			result [0] |= 32;
		}
		// Counts exposed melds: meld groups minus concealed kongs, so handStart 6 with one
		// concealed kong gives 2 - 1 = 1.
		int gongCount = handStart/3 - kongShow.Count (x => x == false);
		if (justDrawn) {
			result [0] |= 1024 * 512;
			if (afterKong) {
				result [0] |= 8;
			}
		}
		if (gongCount == 0) {
			result [0] |= 1024 * 1024;		// men qing
			if (justDrawn) {
				result [0] |= 1024 * 2048;	// zi mo
			}
			if (wind == 0 && round == 0) {
				result [5] |= 2;			// tian hu
			}
			if (wind > 0 && round == 1) {
				result [5] |= 4;			// di hu
			}
		}
        // All five groups exposed: a self-draw sets one flag and a discard win sets another.
        if (gongCount == 5) {
            if (justDrawn) {
                result[0] |= 16;            // gang shang kai hua
            } else {
                result[1] |= 8;             // gang shang pao
            }
        }

        // The win came on the last tile: by self-draw or by discard.
        if (MjGameControl.isPoolEmpty) {
			if (justDrawn) {
				result [0] |= 2;			// hai di mo yue
			} else {
				result [0] |= 4;			// he di pai
			}
		}
        if (robKingWin) {
            result[0] |= 1024 * 1024 * 4;   // qiang gang
        }

        // 2 & 3
        if (!result[4].HasBit(2) && !result[4].HasBit(3)) {
			if (flowers.Contains (MjTile.z_F1) && flowers.Contains (MjTile.z_F2) 
				&& flowers.Contains (MjTile.z_F3) && flowers.Contains (MjTile.z_F4)) {
				result [1] |= 4;			// a flower of seasons
			} else if (flowers.Contains (MjTile.z_F1 + wind)) {
				result [0] |= 1 << (9 + wind);		// single flower
			}
			if (flowers.Contains (MjTile.z_F5) && flowers.Contains (MjTile.z_F6)
				&& flowers.Contains (MjTile.z_F7) && flowers.Contains (MjTile.z_F8)) {
				result [1] |= 4;
			} else if (flowers.Contains (MjTile.z_F5 + wind)) {
				result [0] |= 1 << (13 + wind);		// double flower
			}
		}
		if (turnOneReach) {
			if (wind == 0) {
				result [4] |= 256;
			} else {
				result [2] |= 2;			// wu mou
			}
		}

        // deal with the rest

        bool sequence = false, triplet = false;
        // suitFlag ORs 1<<suit for every group, and ziComposition[face-27] records honour group
        // sizes: indices 0..3 are checked against seat and round winds, and 4..6 separately.
        int triplets = 0, suitFlag = 0;
        int[] ziComposition = new int[7];
        for (int k = 0; k < handStart; k += 3) {
            suitFlag |= 1 << tiles[k].suit;
            if (tiles[k].face == tiles[k + 1].face) {
                triplet = true;
                if (tiles[k].isWind) {
                    ziComposition[tiles[k].face - 27] = 3;
                }
            } else {
                sequence = true;
            }
        }

        // GetBestSet splits the concealed tiles into three-tile sets and a two-tile pair, using
        // the meld flags found so far.
        MjAiSet eyeSet = ai.GetBestSet(triplet, sequence);
        for (int k = 0; k < eyeSet.Count; k++) {
            suitFlag |= 1 << eyeSet[k][0].suit;
            if (eyeSet[k][0].isWind) {
                ziComposition[eyeSet[k][0].face - 27] = eyeSet[k].Length;
                if (eyeSet[k].Length == 3) {
                    triplet = true;
                    // A triplet completed by a claimed discard (not self-drawn, same face as slot
                    // 16) is not counted as concealed.
                    if (justDrawn || eyeSet[k][0].face != tiles[16].face) {
                        triplets++;
                    }
                }
            } else {
                if (eyeSet[k].Length == 3) {
                    if (eyeSet[k][0].face == eyeSet[k][1].face) {
                        triplet = true;
                        if (justDrawn || eyeSet[k][0].face != tiles[16].face) {
                            triplets++;
                        }
                    } else {
                        sequence = true;
                    }
                }
            }
        }

        if (ziComposition[4] > 2) {
            result[0] |= 0x40;
        }
        if (ziComposition[5] > 2) {
            result[0] |= 0x80;
        }
        if (ziComposition[6] > 2) {
            result[0] |= 0x100;
        }
        if (ziComposition[MjGameControl.round] > 2) {
            result[0] |= 0x20000;
        }
        if (ziComposition[wind] > 2) {
            result[0] |= 0x40000;
        }

        // Concealed kongs count as concealed triplets too.
        triplets += kongShow.Count(x => x == false);

        // zi-dian (4)
        int ziCount = ziComposition[0] + ziComposition[1] + ziComposition[2] + ziComposition[3];
        // der-monica (0x08 and 4)
        int jianCount = ziComposition[4] + ziComposition[5] + ziComposition[6];

        // Summed group sizes: 12 means four triplets, and 11 means three triplets plus a pair,
        // such as 3+3+3+2.
        if (ziCount > 11) {
            result[5] |= 0x08;
        } else if (ziCount == 11) {
            result[4] |= 0x40;
        }
        // 9 means three triplets over indices 4..6, and 8 means two triplets plus a pair.
        if (jianCount > 8) {
            result[4] |= 0x80;
        } else if (jianCount == 8) {
            result[2] |= 0x08;
        }

        switch (triplets) {
        case 3: result[1] |= 0x02; break;   // san an ke
        case 4: result[3] |= 0x02; break;   // si gui yi
        case 5: result[4] |= 0x0200; break;   // si an ke
        }

        // 8 means only suit 3 appears; otherwise a single suit, or two suits where one is suit 3,
        // set their own flags.
        if (suitFlag == 8) {
            result[4] |= 0x10;
        } else if (GoUtil.BitCount(suitFlag) == 1) {
            result[4] |= 0x20;
        } else if (GoUtil.BitCount(suitFlag) == 2 && suitFlag.HasBit(3)) {
            result[2] |= 0x10;
        }

        // No sequence anywhere sets one flag; no triplet anywhere sets another.
        if (!sequence) {
            result[2] |= 0x04;
        } else if (!triplet) {
            result[1] |= 0x10;
        }

        return result;
	}

	/// <summary>
	/// Replaces any still-active effect with a pooled one at gfxPos; every effect except "lose"
	/// also plays a sound of the same name.
	/// </summary>
	public void PlayGFX (string gfxName)
	{
		if (gfx != null && gfx.gameObject.activeSelf) {
			gfx.Release ();
		}
		gfx = ObjectPool.instance.GetObj<GFX> (gfxName);
		if (gfx != null) {
			gfx.Setup (gfxPos);
		}
		if (gfxName != "lose") {
			MasterAudio.PlaySoundAndForget (gfxName);
		}
	}

    /// <summary>
    /// Scratch reference shared by the sprite getters below.
    /// </summary>
    static SpriteSet newTile;

	/// <summary>
	/// Side seats take their sort order from poolIdx and then advance it, so callers set poolIdx to
	/// the slot before creating a sprite; for example, poolIdx 16 gives 18 on the right and 6 on
	/// the left.
	/// </summary>
	SpriteSet StandTile {
		get {
			switch (seat) {
			case 0:
				return ObjectPool.instance.GetObj<SpriteSet> ("stand");
			case 1:
				newTile = ObjectPool.instance.GetObj<SpriteSet> ("standL");
                newTile.sprite[1].sortingOrder = 2 + poolIdx;
				poolIdx++;
				return newTile;
			case 2:
				return ObjectPool.instance.GetObj<SpriteSet> ("standU");
			default:
				newTile = ObjectPool.instance.GetObj<SpriteSet> ("standR");
                newTile.sprite[1].sortingOrder = 22 - poolIdx;
				poolIdx++;
				return newTile;
			}
		}
    }

	/// <summary>
	/// Face-up meld and reveal tile. Callers set poolIdx to handStart first, so successive calls on
	/// side seats number the slots upward.
	/// </summary>
	SpriteSet PongTile {
		get {
			switch (seat) {
			case 0:
				newTile = ObjectPool.instance.GetObj<SpriteSet> ("faceup");
				newTile.transform.localScale = Vector3.one;
                newTile.sprite[0].sortingOrder = 3;
                newTile.sprite[1].sortingOrder = 2;
				return newTile;
			case 1:
				newTile = ObjectPool.instance.GetObj<SpriteSet> ("faceupL");
                newTile.sprite[0].sortingOrder = 3 + poolIdx;
                newTile.sprite[1].sortingOrder = 2 + poolIdx;
				poolIdx++;
				return newTile;
			case 2:
				newTile = ObjectPool.instance.GetObj<SpriteSet> ("faceupU");
                newTile.sprite[0].sortingOrder = 3;
                newTile.sprite[1].sortingOrder = 2;
				return newTile;
			default:
				newTile = ObjectPool.instance.GetObj<SpriteSet> ("faceupR");
                newTile.sprite[0].sortingOrder = 23 - poolIdx;
				newTile.sprite[1].sortingOrder = 22 - poolIdx;
				poolIdx++;
				return newTile;
			}
		}
	}

	/// <summary>
	/// Face-down tile for concealed kong groups, using the same sort-order numbering as PongTile.
	/// </summary>
	SpriteSet DownTile {
		get {
			switch (seat) {
			case 0:
				newTile = ObjectPool.instance.GetObj<SpriteSet> ("facedown");
				newTile.transform.localScale = Vector3.one;
                newTile.sprite[0].sortingOrder = 3;
                newTile.sprite[1].sortingOrder = 2;
				return newTile;
			case 1:
				newTile = ObjectPool.instance.GetObj<SpriteSet> ("facedownLR");
                newTile.sprite[0].sortingOrder = 3 + poolIdx;
                newTile.sprite[1].sortingOrder = 2 + poolIdx;
				poolIdx++;
				return newTile;
			case 2:
				newTile = ObjectPool.instance.GetObj<SpriteSet> ("facedownU");
                newTile.sprite[0].sortingOrder = 3;
                newTile.sprite[1].sortingOrder = 2;
                return newTile;
			default:
				newTile = ObjectPool.instance.GetObj<SpriteSet> ("facedownLR");
                newTile.sprite[0].sortingOrder = 23 - poolIdx;
                newTile.sprite[1].sortingOrder = 22 - poolIdx;
				poolIdx++;
				return newTile;
			}
		}
	}

	/// <summary>
	/// Fixed higher sort orders keep a kong's fourth tile drawn above its meld group.
	/// </summary>
	SpriteSet KongTile {
		get {
			switch (seat) {
			case 0:
				newTile = ObjectPool.instance.GetObj<SpriteSet> ("faceup");
				newTile.transform.localScale = Vector3.one;
                newTile.sprite[0].sortingOrder = 5;
                newTile.sprite[1].sortingOrder = 4;
				return newTile;
			case 1:
				newTile = ObjectPool.instance.GetObj<SpriteSet> ("faceupL");
                newTile.sprite[0].sortingOrder = 31;
                newTile.sprite[1].sortingOrder = 30;
				return newTile;
			case 2:
				newTile = ObjectPool.instance.GetObj<SpriteSet> ("faceupU");
                newTile.sprite[0].sortingOrder = 5;
                newTile.sprite[1].sortingOrder = 4;
                return newTile;
			default:
				newTile = ObjectPool.instance.GetObj<SpriteSet> ("faceupR");
                newTile.sprite[0].sortingOrder = 31;
                newTile.sprite[1].sortingOrder = 30;
				return newTile;
			}
		}
	}

	/// <summary>
	/// Seat 0 sees its own concealed kong tile face-up, while the other seats show it face-down.
	/// </summary>
	SpriteSet KongHideTile {
		get {
			switch (seat) {
			case 0:
				newTile = ObjectPool.instance.GetObj<SpriteSet> ("faceup");
				newTile.transform.localScale = Vector3.one;
                newTile.sprite[0].sortingOrder = 5;
				newTile.sprite[1].sortingOrder = 4;
				return newTile;
			case 1:
				newTile = ObjectPool.instance.GetObj<SpriteSet> ("facedownLR");
                newTile.sprite[0].sortingOrder = 31;
                newTile.sprite[1].sortingOrder = 30;
				return newTile;
			case 2:
				newTile = ObjectPool.instance.GetObj<SpriteSet> ("facedownU");
                newTile.sprite[0].sortingOrder = 5;
                newTile.sprite[1].sortingOrder = 4;
				return newTile;
			default:
				newTile = ObjectPool.instance.GetObj<SpriteSet> ("facedownLR");
                newTile.sprite[0].sortingOrder = 31;
                newTile.sprite[1].sortingOrder = 30;
				return newTile;
			}
		}
	}

	/// <summary>
	/// Flower tiles are scaled to 0.7 on seat 0; side seats stack by flowers.Count, which already
	/// includes the new flower.
	/// </summary>
	SpriteSet FlowerTile {
		get {
			switch (seat) {
			case 0:
				newTile = ObjectPool.instance.GetObj<SpriteSet> ("faceup");
				newTile.transform.localScale = Vector3.one * 0.7f;
				return newTile;
			case 1:
				newTile = ObjectPool.instance.GetObj<SpriteSet> ("faceupL");
                newTile.sprite[1].sortingOrder = 2 + flowers.Count;
                newTile.sprite[0].sortingOrder = newTile.sprite[1].sortingOrder + 1;
				return newTile;
			case 2:
				newTile = ObjectPool.instance.GetObj<SpriteSet> ("faceupU");
				return newTile;
			default:
				newTile = ObjectPool.instance.GetObj<SpriteSet> ("faceupR");
                newTile.sprite[1].sortingOrder = 6 - flowers.Count;
                newTile.sprite[0].sortingOrder = newTile.sprite[1].sortingOrder + 1;
				return newTile;
			}
		}
	}
}
