/*
 * Runs a four-seat mahjong table in Unity, either against three computer seats played locally or
 * against a server that decides every action. Single-player play goes StartGame, then
 * StartSequence, where dice choose the dealer, then GameFlow, which loops over draws, discards and
 * claims and ends through endGame or OutOfTile in CheckHand and the scoring screen; NextMatch then
 * rotates dealer and round and restarts GameFlow. In networked play, incoming events either go
 * straight to the handlers registered in Awake (names, seat order, starting hands, next hand) or
 * are queued and replayed in order by MultiFlow, while button presses go back to the server as
 * query forms. In both modes index 0 of players is the local player. Static fields such as east,
 * round, game, chain and the draw pool hold table state shared with the hand, discard and scoring
 * code.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElbeTix;
using MibeRel;
using SimpleJSON;

/// <summary>
/// Holds one table's state; Awake stores the component in instance, which the static pool accessors
/// and flower properties dereference.
/// </summary>
public class MjGameControl : MBehaviour
{
    /// <summary>
    /// Set in Awake; the static members below read players and tileLeftLabel through it, so they
    /// need Awake to have run first.
    /// </summary>
    public static MjGameControl instance;
    /// <summary>
    /// Chooses local single-player play or the networked SingleMatch and FourMatch modes; most
    /// methods branch on it between local coroutines and server queries.
    /// </summary>
    public static GameMode GameMode = GameMode.SinglePlayer;

    #region InspectorUI
    public P5UI_MA2_PlayerInfo gameHUD;
    public MjScoring scoring;

    /// <summary>
    /// Indexed by seat relative to the local player, with index 0 the local hand; pl converts
    /// dealer-relative wind positions into these indices.
    /// </summary>
    public MjHand[] players = new MjHand[4];
    public MjNameTag[] nameTags = new MjNameTag[4];
    public UISprite roundBanner;
    public GameObject[] roundSprite = new GameObject[4];
    public GameObject[] gameSprite = new GameObject[4];

    /// <summary>
    /// Only Kong[0] is used when claiming a discard; all four are used when ShowReach offers
    /// several concealed kongs.
    /// </summary>
    public MeldButton[] Kong = new MeldButton[4];
    public MeldButton Pong;
    /// <summary>
    /// Chow[0], Chow[1] and Chow[2] show the discard as the lowest, middle and highest tile of the
    /// run, matching meldable bits 2, 3 and 4.
    /// </summary>
    public MeldButton[] Chow = new MeldButton[3];
    public MeldButton CancelMeld;
    public MeldButton ReachButton;
    public MeldButton WinButton;
    public MeldButton SelfWinButton;

    public UILabel tileLeftLabel;
    public CountDownLabel waitPlayers;
    public CountDownLabel waitAction;
    /// <summary>
    /// Countdown length handed to waitAction before the default discard, pass or decline is sent
    /// automatically in networked play.
    /// </summary>
    private int actionTime = 8;

    //Game State
    public static int east, round, game, firstEast;//lord position(飯局), game round, game count, first lord position

    //Misc State
    public static int[] TileLeft = new int[34];//how many tile of this species left
    /// <summary>
    /// Keys are the number of options shown times ten plus the option's index among them; a discard
    /// allowing kong and pong has two options, so kong sits at key 20 and pong at 21. Keys exist
    /// for one to five options.
    /// </summary>
    private Dictionary<int, Vector3> meldButtonPosition = new Dictionary<int, Vector3>()
	    {
		    {10,new Vector3(142.6f,-136f)},
		    {20,new Vector3(142.6f,-136f)},{21,new Vector3(142.6f,0f)},
		    {30,new Vector3(142.6f,-136f)},{31,new Vector3(142.6f,0f)},{32,new Vector3(142.6f,136f)},
		    {40,new Vector3(-117.4f,-136f)},{41,new Vector3(-117.4f,0f)},{42,new Vector3(-117.4f,136f)},{43,new Vector3(402.6f,-73f)},
		    {50,new Vector3(-117.4f,-136f)},{51,new Vector3(-117.4f,0f)},{52,new Vector3(-117.4f,136f)},{53,new Vector3(402.6f,-73f)},{54,new Vector3(402.6f,73f)}
	    };
    /// <summary>
    /// turn is the seat to act next; oldTurn is the seat that made the latest discard, which cannot
    /// claim it and becomes the loser of a discard win.
    /// </summary>
    private int turn;
    private int oldTurn;
    [System.NonSerialized]
    public bool melding;
    [System.NonSerialized]
    public int lastMeld;
    private bool gameEnded;
    /// <summary>
    /// Kong tiles offered by the last reach check, indexed by the number DrawKong receives from the
    /// button.
    /// </summary>
    private List<MjTile> gongFace;

    /// <summary>
    /// Seat indices for scoring, -1 meaning none.
    /// </summary>
    private int winner;
    private int loser;
    /// <summary>
    /// Passed to gameHUD.Setup and cleared afterwards, so only the first hand after StartGame gets
    /// it set.
    /// </summary>
    private bool firstRound;

    //items
    public static string xpUp;
    public static string coinUp;
    #endregion
    /// <summary>
    /// Networked setup progress: 0 waiting for seat order, 1 after order, 2 after starting hands;
    /// StartMulti and MultiFlow wait on it.
    /// </summary>
    private int step;
    /// <summary>
    /// Tile ids 1 to 144 in draw order; TopTile takes from the front, BottomTile from the back.
    /// </summary>
    private static List<int> drawPool = new List<int>();
    public static MjTile LastTile;
    /// <summary>
    /// Count of hands the dealer has kept in a row; reset to 0 when the deal passes and given to
    /// scoring.
    /// </summary>
    public static GameSecurity.safeInt chain = 0;//consectutive win by dealer counter
    /// <summary>
    /// Server player id to nickname, filled by StartGame for the local player and by nick for each
    /// other player.
    /// </summary>
    private Dictionary<int, string> nicks;
    private int pid;
    /// <summary>
    /// Server ids rotated by order so that index 0 is the local player.
    /// </summary>
    private int[] playersID = new int[4];
    private bool gameReady;
    
    /// <summary>
    /// Event names handled as soon as they arrive instead of waiting in actionQueue.
    /// </summary>
    private Dictionary<string, GenericCallback<JSONClass>> methods = new Dictionary<string, GenericCallback<JSONClass>>();
    /// <summary>
    /// Gameplay events in arrival order; MultiFlow handles the head item and removes it only after
    /// its handling finishes.
    /// </summary>
    private List<JSONClass> actionQueue = new List<JSONClass>();

    /// <summary>
    /// Names shown on the name tags by local seat index; single player fills it in StartGame,
    /// networked play copies pNames at each hand.
    /// </summary>
    public static string[] playerNames = new string[4];
    private string[] direction = { "東", "南", "西", "北" };
    /// <summary>
    /// Names in join order, local player first, until order rearranges them into local seat order.
    /// </summary>
    public static List<string> pNames = new List<string>();

    #region Method for Ai
    /// <summary>
    /// Turns a position counted from the dealer into a local seat index; with east = 2, position 1
    /// maps to seat 3 and position 3 to seat 1.
    /// </summary>
    private int pl(int pos) { return (pos + east) % 4; }
    #endregion

    /// <summary>
    /// Takes the winner as a position counted from the dealer, or a negative value for no winner,
    /// converts it to a seat index and, in single player, starts the ending sequence.
    /// </summary>
    public void endGame(int _winner)
    {
        winner = _winner;
        if (winner >= 0)
        {
            winner = (winner + east) % 4;
        }
        gameEnded = true;
        // Reset so that the next networked setup waits again for the order and hand events.
        step = 0;
        if(GameMode == GameMode.SinglePlayer)
            StartCoroutine(CheckHand());
    }

    /// <summary>
    /// Single-player ending: plays the win or lose effects, waits one second, has every non-winning
    /// seat show its loss, then waits half a second and up to five unscaled seconds or until the
    /// screen is touched before opening scoring.
    /// </summary>
    IEnumerator CheckHand()
    {
        yield return null;
        
        // With no winner, every seat, the local one included, runs Lose, and scoring gets -1 for
        // both winner and loser.
        if (winner < 0)//No one wins
        {
            yield return new WaitForSeconds(1);
            for (int a = 0; a < 4; a++)
            {
                if (winner != a)
                {
                    players[a].Lose();
                }
            }
            yield return new WaitForSeconds(0.5f);
            float timer = 0;
            // Unscaled time keeps the five-second limit independent of the game speed setting.
            while (Input.touchCount < 1 && timer <= 5)
            {
                timer += Time.unscaledDeltaTime;
                yield return null;
            }

            gameHUD.SetActive(false);
            loser = -1;
            scoring.Setup(-1, -1, east, chain, null);
        }
        else
        {
            // The whole array goes to scoring; here only bit 19 of entry 0 and bit 3 of entry 4
            // are read, to pick the effect and the loser.
            int[] win = players[winner].GetPoints();
            loser = -1;

            // With bit 19 of entry 0 set only the drawWin effect plays and loser stays -1.
            if (win[0].HasBit(19))
            {
                players[winner].PlayGFX("drawWin");
            }
            else
            {
                players[winner].PlayGFX("win");

                // Otherwise the loser is the holder of a single flower when bit 3 of entry 4 is
                // set, else the seat that made the last discard; oneFlowerHolder gives seat 0 if
                // no seat holds exactly one flower.
                if (win[4].HasBit(3))
                    loser = oneFlowerHolder;
                else
                    loser = oldTurn;

                players[loser].PlayGFX("lose");
            }

            yield return new WaitForSeconds(1);
            for (int a = 0; a < 4; a++)
            {
                if (winner != a)
                {
                    players[a].Lose();
                }
            }

            yield return new WaitForSeconds(0.5f);
            float t = 0;
            while (Input.touchCount < 1 && t <= 5)
            {
                t += Time.unscaledDeltaTime;
                yield return null;
            }
            gameHUD.SetActive(false);
            scoring.Setup(winner, loser, east, chain, win);
        }
    }

    /// <summary>
    /// Networked ending: the server's point array is passed in, and winner and loser were already
    /// set by MultiFlow from the points event, so no bit decides the loser here.
    /// </summary>
    IEnumerator CheckHand(int[] win)
    {
        yield return null;

        if (winner < 0)//No one wins
        {
            yield return new WaitForSeconds(1);
            for (int a = 0; a < 4; a++)
            {
                if (winner != a)
                {
                    players[a].Lose();
                }
            }
            yield return new WaitForSeconds(0.5f);
            float timer = 0;
            while (Input.touchCount < 1 && timer <= 5)
            {
                timer += Time.unscaledDeltaTime;
                yield return null;
            }

            gameHUD.SetActive(false);
            scoring.Setup(-1, -1, east, chain, null);
        }
        else
        {
            if (win[0].HasBit(19))
            {
                players[winner].PlayGFX("drawWin");
            }
            else
            {
                players[winner].PlayGFX("win");
                
                players[loser].PlayGFX("lose");
            }

            yield return new WaitForSeconds(1);
            for (int a = 0; a < 4; a++)
            {
                if (winner != a)
                {
                    players[a].Lose();
                }
            }

            yield return new WaitForSeconds(0.5f);
            float t = 0;
            while (Input.touchCount < 1 && t <= 5)
            {
                t += Time.unscaledDeltaTime;
                yield return null;
            }
            gameHUD.SetActive(false);
            scoring.Setup(winner, loser, east, chain, win);
        }
    }

    /// <summary>
    /// In FourMatch it only asks the server for the next hand and hides the next button; the
    /// server's next event then reaches NextMultiMatch. Other modes update dealer and round locally
    /// and restart GameFlow.
    /// </summary>
    public void NextMatch()
    {
        if (GameMode == GameMode.FourMatch)
        {
            Next();
            scoring.nextButton.SetActive(false);
            return;
        }
        //Clean up
        MjDiscard.instance.SetActive(false);
        GoUtil.SetActive(players, false);
        gameEnded = false;
        scoring.SetActive(false);

        //Update Round, Lord
        if (winner == east || winner == -1) //winwer = -1 means nobody win
        {
            chain = chain + 1;
        }
        else
        {
            chain = 0;            
            east = (east + 1) % 4;
            game = (game + 1) % 4;
            // round advances when the deal returns to the first dealer: with firstEast = 1, east
            // runs 1, 2, 3, 0 and round rises on the step back to 1.
            if (east == firstEast) round = (round + 1) % 4;
        }

        // Each hand starts from a fresh shuffled set of 144 ids, with all 34 kinds counted back to
        // four.
        createPool();
        TileLeft = new int[34].Populate(4);
        //Start next game
        MjDiscard.instance.Restart();
        for (int a = 0; a < 4; a++)
        {
            players[a].Clear();
        }
        StartCoroutine(GameFlow());
    }

    /// <summary>
    /// Server-driven restart: a chain of 0 from the server passes the deal, moving east and game on
    /// by one; round is not changed here.
    /// </summary>
    private void NextMultiMatch(JSONClass json)
    {
        gameEnded = false;

        chain = json["chain"].AsInt;
        if (chain == 0)
        {
            east = (east + 1) % 4;
            game = (game + 1) % 4;            
        }

        // Random.Range with int arguments excludes the upper bound, so the playlist is game0 or
        // game1.
        string playlistName = "game" + (Random.Range(0, 2)).ToString();
        MasterAudio.ChangePlaylistByName(playlistName);
        
        MjDiscard.instance.SetActive(false);
        GoUtil.SetActive(players, false);
        scoring.SetActive(false);

        MjDiscard.instance.Restart();
        for (int a = 0; a < 4; a++)
        {
            players[a].Clear();
        }

        StartCoroutine(MultiFlow());
    }

    /// <summary>
    /// Clears the pool, hands and counters, hides the board and every option button, disconnects in
    /// networked modes and hands control to the menu HUD.
    /// </summary>
    public void ReturnToMenu()
    {
        MjDiscard.instance.SetActive(false);
        GoUtil.SetActive(players, false);

        createPool();
        TileLeft = new int[34].Populate(4);
        MjDiscard.instance.Restart();
        for (int a = 0; a < 4; a++)
        {
            players[a].Clear();
        }

        chain = 0;
        east = 0;
        round = 0;
        game = 0;
        winner = -1;
        gameEnded = false;
        scoring.SetActive(false);
        SetActive(false);
        gameHUD.SetActive(false);
        CancelMeld.SetActive(false);
        GoUtil.SetActive(Kong, false);
        Pong.SetActive(false);
        GoUtil.SetActive(Chow, false);

        SelfWinButton.SetActive(false);
        WinButton.SetActive(false);
        ReachButton.SetActive(false);

        tileLeftLabel.gameObject.SetActive(false);

        if(GameMode != GameMode.SinglePlayer)
            MultiplayerNetwork.instance.Disconnect();
        MjHUD.instance.ReturnToMenu();
    }

    /// <summary>
    /// Sets instance, builds a first pool, pre-registers tile sprites, dice and effects with
    /// ObjectPool, and maps the four setup events to their handlers.
    /// </summary>
    void Awake()
    {
        instance = this;
        
        //For data caching
        createPool();
        ObjectPool.instance.RegisterObj<SpriteSet>("stand", "Tile/", 17);
        ObjectPool.instance.RegisterObj<SpriteSet>("standL", "Tile/", 17);
        ObjectPool.instance.RegisterObj<SpriteSet>("standR", "Tile/", 17);
        ObjectPool.instance.RegisterObj<SpriteSet>("standU", "Tile/", 17);
        ObjectPool.instance.RegisterObj<SpriteSet>("faceup", "Tile/", 100);
        ObjectPool.instance.RegisterObj<SpriteSet>("faceupL", "Tile/", 25);
        ObjectPool.instance.RegisterObj<SpriteSet>("faceupR", "Tile/", 25);
        ObjectPool.instance.RegisterObj<SpriteSet>("faceupU", "Tile/", 25);
        ObjectPool.instance.RegisterObj<SpriteSet>("facedown", "Tile/", 20);
        ObjectPool.instance.RegisterObj<SpriteSet>("facedownU", "Tile/", 20);
        ObjectPool.instance.RegisterObj<SpriteSet>("facedownLR", "Tile/", 40);
        ObjectPool.instance.RegisterObj<DiceRoll>("dice", "GFX/", 3);
        ObjectPool.instance.RegisterObj<GFX>("win", "GFX/", 1);
        ObjectPool.instance.RegisterObj<GFX>("drawWin", "GFX/", 1);
        ObjectPool.instance.RegisterObj<GFX>("lose", "GFX/", 1);
        ObjectPool.instance.RegisterObj<GFX>("pong", "GFX/", 4);
        ObjectPool.instance.RegisterObj<GFX>("chow", "GFX/", 4);
        ObjectPool.instance.RegisterObj<GFX>("kong", "GFX/", 4);
        ObjectPool.instance.RegisterObj<GFX>("reach", "GFX/", 4);

        TileLeft = new int[34].Populate(4);
        // Only these four names bypass actionQueue; EventReceived queues every other named event
        // for MultiFlow.
        methods.Add("nick", nick);
        methods.Add("order", order);
        methods.Add("startHand", startHand);
        methods.Add("next", NextMultiMatch);
    }

    /// <summary>
    /// Wires the option buttons, then either picks opponents and starts single-player play or joins
    /// a room and waits for server events.
    /// </summary>
    public void StartGame()
    { 
        MasterAudio.ChangePlaylistByName("game");
        if (GameMode == GameMode.SinglePlayer)
        {
            // In single player every button goes through Meld, so both win buttons lead to option
            // 6.
            CancelMeld.action = () => { Meld(0); };
            Kong[0].action = () => { Meld(1); };
            Pong.action = () => { Meld(2); };
            Chow[0].action = () => { Meld(3); };
            Chow[1].action = () => { Meld(4); };
            Chow[2].action = () => { Meld(5); };            
            WinButton.action = () => { Meld(6); };
            SelfWinButton.action = () => { Meld(6); };
            ReachButton.action = () => { Meld(7); };
        }
        else
        {
            CancelMeld.action = () => { Meld(0); };
            Kong[0].action = () => { Meld(1); };
            Pong.action = () => { Meld(2); };
            Chow[0].action = () => { Meld(3); };
            Chow[1].action = () => { Meld(4); };
            Chow[2].action = () => { Meld(5); };
            WinButton.action = () => { Meld(6); };
            // In networked play self win and reach go through Reach, sending 6 or 7 as the reach
            // choice, while the claim buttons still use Meld.
            SelfWinButton.action = () => { Reach(6); };
            ReachButton.action = () => { Reach(7); };

            pNames.Clear();
            pNames.Add(MjSave.instance.playerName);
            // The local id is the player info id with its dots removed, parsed as an int;
            // int.Parse throws if anything other than digits remains.
            pid = int.Parse(GameServer.playerInfo.pid.Replace(".",string.Empty));
            nicks = new Dictionary<int, string>();
            nicks.Add(pid, MjSave.instance.playerName);

            step = 0;
            gameReady = false;
            actionQueue.Clear();
            // JoinCreateRoom gets 4 for FourMatch and 0 for SingleMatch; RoomJoined then announces
            // the nickname.
            if(GameMode == GameMode.FourMatch)
                MultiplayerNetwork.instance.JoinCreateRoom(RoomJoined, 4);
            else if(GameMode == GameMode.SingleMatch)
                MultiplayerNetwork.instance.JoinCreateRoom(RoomJoined, 0);
            MultiplayerNetwork.RegisterEventReceiver(EventReceived);
            SetActive(true);
            StartCoroutine(StartMulti());
            MjSave.SetGameSpeed(3);
            return;
        }
                
        playerNames[0] = MjSave.instance.playerName;
        Ranking[] ranking = GameServer.readLeaderboard("playerLvl");
        // Opponent names are taken at random from the leaderboard. If the local player's own name
        // is picked, the index is stepped back and the draw is repeated; a board holding no other
        // name gives made-up names.
        for (int a = 1; a < 4; a++)
        {
            // Ruling out a board holding only the local name is what lets the a-- retry below end;
            // Random.Range(1001, 9999) yields 1001 to 9998.
            if(ranking == null || ranking.Length < 2 || System.Array.TrueForAll(ranking, r => r.nick.Split('|')[0] == MjSave.instance.playerName))
                playerNames[a] = "MjPlayer" + Random.Range(1001, 9999).ToString();
            else
            {
                string[] readName = ranking[Random.Range(0, ranking.Length)].nick.Split(new char[] { '|' });
                playerNames[a] = readName[0];
                if (readName[0] == MjSave.instance.playerName) a--; //compare to prevent player compare itself
            }
        }

        coinUp = MjSave.instance.coinUp;
        xpUp = MjSave.instance.xpUp;
        // A negative extraStage consumes the player's coin and xp boost items on the server, each
        // reply refreshing the item list; otherwise the boosts are taken from MainHall and no item
        // is used.
        if (MainHall.extraStage < 0)
        {
            if (coinUp != null)
            {
                ElbeTix.GameServer.itemQuery(new ElbeTix.ItemQuery(ElbeTix.ItemAction.use, coinUp, 1),
                    OnItemConsumed);
            }
            if (xpUp != null)
            {
                ElbeTix.GameServer.itemQuery(new ElbeTix.ItemQuery(ElbeTix.ItemAction.use, xpUp, 1),
                    OnItemConsumed);
            }
        }
        else
        {
            coinUp = MainHall.cUp;
            xpUp = MainHall.xUp;
            MainHall.activeStage = MainHall.eStageDiff;
        }
        
        firstRound = true;
        SetActive(true);
        StartCoroutine(StartSequence());
    }

    private void RoomJoined(int roomID)
    {
        // Sending the nickname is the first message after joining; other players answer through
        // the nick event.
        MultiplayerNetwork.instance.QuickMsg("nick", MjSave.instance.playerName);
    }

    /// <summary>
    /// Messages without an evnt field are dropped; the rest run at once or wait in actionQueue.
    /// </summary>
    private void EventReceived(JSONClass json)
    {
        if (json["evnt"] != null)
        {
            if (methods.ContainsKey(json["evnt"]))
                methods[json["evnt"]](json);
            else
                actionQueue.Add(json);
        }
    }
    
    private void nick(JSONClass json)
    {
        // Names arrive one per message, so pNames.Count before the add is the next free tag, the
        // local player holding tag 0; with east = 0 the third name to arrive goes to tag 3 with
        // wind 3.
        nameTags[pNames.Count].Setup(json["nick"], (4 + pNames.Count - east) % 4);
        pNames.Add(json["nick"]);
        nicks.Add(json["pid"].AsInt, json["nick"]);
    }

    /// <summary>
    /// Finds the local id at index a of the server's list and rotates the list so the local player
    /// is seat 0; east = (4 - a) % 4 is then the seat holding the server's first entry. Local at
    /// index 1 gives east 3, and seat 3 holds entry (1 + 3) % 4 = 0.
    /// </summary>
    private void order(JSONClass json)
    {
        for (int a = 0; a < 4; a++)
        {
            if (json["pid"][a].AsInt == pid)
            {
                east = (4 - a) % 4;
                for (int aa = 0; aa < 4; aa++)
                {
                    playersID[aa] = json["pid"][(a + aa) % 4].AsInt;
                    pNames[aa] = nicks[playersID[aa]];
                }
                break;
            }
        }
        for (int a = 0; a < 4; a++)
        {
            nameTags[a].Setup(nicks[playersID[a]], (4 + a - east) % 4);
        }
        round = json["round"].AsInt;//決定圈風
        game = json["game"].AsInt;//決定場風
        // Releases StartMulti, which is waiting for step to reach 1.
        step = 1;
    }

    private void startHand(JSONClass json)
    {
        // Hand entry a belongs to wind position a and is dealt to seat pl(a); step 2 then lets
        // MultiFlow start the players.
        for (int a = 0; a < 4; a++)
        {
            players[pl(a)].SetWind(a);
            players[pl(a)].StartingHand(json["hand"][a]);
        }
        step = 2;
    }

    void OnItemConsumed(string error, string message)
    {
        MjSave.instance.FetchItem();
    }

    /// <summary>
    /// Three dice decide the first dealer: a sum of 10 gives east = 9 % 4 = 1. The dice go back to
    /// the pool only after all three stop and half a second passes.
    /// </summary>
    IEnumerator StartSequence()
    {
        MjDiscard.instance.SetActive(false);
        GoUtil.SetActive(players, false);
        tileLeftLabel.cachedGameObject.SetActive(false);

        DiceRoll dice1 = ObjectPool.instance.GetObj<DiceRoll>("dice");
        DiceRoll dice2 = ObjectPool.instance.GetObj<DiceRoll>("dice");
        DiceRoll dice3 = ObjectPool.instance.GetObj<DiceRoll>("dice");

        dice1.roll(new Vector3(0f, 10f, 2f));
        dice2.roll(new Vector3(-2f, 10f, -1f));
        dice3.roll(new Vector3(2f, 10f, -1f));

        while (!dice1.isDone || !dice2.isDone || !dice3.isDone)
        {
            yield return null;
        }

        int sum = dice1.face + dice2.face + dice3.face;
        east = (sum - 1) % 4;
        firstEast = east;
        round = 0;

        yield return new WaitForSeconds(0.5f);
        
        dice1.Release();
        dice2.Release();
        dice3.Release();

        StartCoroutine(GameFlow());
    }
    IEnumerator StartMulti()
    {
        MjDiscard.instance.SetActive(false);
        GoUtil.SetActive(players, false);
        tileLeftLabel.cachedGameObject.SetActive(false);
        
        // Only the local tag is known here; nick fills the others as players join.
        nameTags[0].Setup(pNames[0], (4 - east) % 4);
        waitPlayers.SetActive(true);
        while(step < 1)
        {
            yield return null;
        }
        waitPlayers.SetActive(false);
        StartCoroutine(MultiFlow());
    }

    /// <summary>
    /// Plays the round clip, the wind clip and the game clip one after another, each waiting for
    /// the one before, then the round clip without waiting.
    /// </summary>
    IEnumerator sayRoundName()
    {
        //RTL(a) : round
        yield return StartCoroutine(MasterAudio.PlaySoundAndWaitUntilFinished(round.ToString(), 1));
        //Shi
        yield return StartCoroutine(MasterAudio.PlaySoundAndWaitUntilFinished("wind", 1));
        //InTsu(e) : round
        yield return StartCoroutine(MasterAudio.PlaySoundAndWaitUntilFinished(game.ToString(), 1));

        MasterAudio.PlaySoundAndForget("round", 1);
    }

    /// <summary>
    /// Shows the round banner, waits for the starting hands, starts all players and then replays
    /// server events from actionQueue in arrival order. Events with animation yield the player's
    /// coroutine, so the next event waits until it ends; the points event ends the loop.
    /// </summary>
    IEnumerator MultiFlow()
    {
        // The HUD title is built from the wind names indexed by round and game.
        string turnString = direction[round];
        turnString += "風";
        turnString += direction[game];
        turnString += "局";

        for (int a = 0; a < 4; a++)
        {
            playerNames[a] = pNames[a];
        }
        for (int a = 0; a < 4; a++)
        {
            nameTags[a].Setup(playerNames[a], (4 + a - east) % 4);
        }

        GoUtil.SetActive(roundSprite, false);
        GoUtil.SetActive(gameSprite, false);
        roundSprite[round].SetActive(true);
        gameSprite[game].SetActive(true);

        yield return new WaitForSeconds(0.5f);
        StartCoroutine(sayRoundName());
        NguiUtil.FadeIn(roundBanner, 1);
        yield return new WaitForSeconds(2.5f);
        NguiUtil.FadeOut(roundBanner, 1);
        yield return new WaitForSeconds(1.5f);

        GoUtil.SetActive(nameTags, false);
        MjDiscard.instance.SetActive(true);
        MjDiscard.instance.border.enabled = true;
        GoUtil.SetActive(players, true);

        turn = east;
        oldTurn = 0;

        yield return null;

        while (step < 2)
        {
            yield return null;
        }

        for (int a = 0; a < 4; a++)
        {
            players[a].Begin();
        }

        gameHUD.Setup(MjSave.instance.playerName, turnString, StringFunction.MjCoinString(MjSave.instance.coin), firstRound);
        firstRound = false;
        tileLeftLabel.cachedGameObject.SetActive(true);

        while (!players[0].started || !players[1].started || !players[2].started || !players[3].started)
        {
            yield return null;
        }

        //with data
        while (true)
        {            
            yield return null;

            // Only the head of the queue is looked at, once per frame; events arriving during a
            // yield wait behind it.
            if (actionQueue.Count > 0)
            {
                {
                    // Player numbers in events are positions from the dealer, so each goes through
                    // pl before indexing players.
                    if (actionQueue[0]["evnt"] == "throw")
                    {
                        // A throw stops any countdown, ends the local discard turn and hides
                        // options before the throw animation runs.
                        waitAction.Shutdown();
                        players[0].discardTurn = false;
                        HideButtons();
                        yield return players[pl(actionQueue[0]["player"].AsInt)].Throw((MjTile)actionQueue[0]["tile"].AsInt);
                    }
                    else if (actionQueue[0]["evnt"] == "giveDiscard")
                    {
                        waitAction.Shutdown();
                        players[0].GiveDiscardTurn();
                        // The local player must discard before the countdown ends, or
                        // DefaultDiscard taps slot 16.
                        waitAction.Setup(actionTime, DefaultDiscard);
                    }
                    else if (actionQueue[0]["evnt"] == "draw")
                    {
                        waitAction.Shutdown();
                        HideButtons();
                        yield return players[pl(actionQueue[0]["player"].AsInt)].Draw(actionQueue[0]["tile"]);
                    }
                    else if (actionQueue[0]["evnt"] == "giveMeld")
                    {
                        // The claimable tile is kept in LastTile because networked ShowMeld reads
                        // LastTile, not MjDiscard.LastTile.
                        LastTile = (MjTile)actionQueue[0]["tile"].AsInt;
                        ShowMeld(actionQueue[0]["meld"].AsInt);
                        waitAction.Setup(actionTime, DefaultMeld);
                    }
                    else if (actionQueue[0]["evnt"] == "meld")
                    {
                        waitAction.Shutdown();
                        LastTile = (MjTile)actionQueue[0]["tile"].AsInt;
                        yield return players[pl(actionQueue[0]["player"].AsInt)].Meld(LastTile, actionQueue[0]["meld"].AsInt);
                    }
                    else if (actionQueue[0]["evnt"] == "giveReach")
                    {
                        // The server's kong list is passed along so ShowReach can rebuild gongFace
                        // for DrawKong.
                        ShowReach(actionQueue[0]["reach"].AsInt, actionQueue[0]["kong"]);
                        waitAction.Setup(actionTime, DefaultReach);
                    }
                    else if (actionQueue[0]["evnt"] == "reach")
                    {
                        players[pl(actionQueue[0]["player"].AsInt)].Reach();
                    }
                    else if (actionQueue[0]["evnt"] == "drawKong")
                    {
                        players[pl(actionQueue[0]["player"].AsInt)].DrawKong(actionQueue[0]["kong"].AsInt);
                    }
                    else if (actionQueue[0]["evnt"] == "win")
                    {
                        waitAction.Shutdown();
                        players[pl(actionQueue[0]["player"].AsInt)].Win();
                    }
                    else if (actionQueue[0]["evnt"] == "points")
                    {
                        waitAction.Shutdown();
                        // Winner and loser arrive as dealer positions; a negative player means no
                        // winner and a missing loser field means -1. The point array is copied
                        // only when exactly six values arrive; otherwise scoring gets six zeros.
                        winner = actionQueue[0]["player"].AsInt;
                        if (winner >= 0) winner = pl(winner);
                        if (actionQueue[0]["loser"]!=null)
                            loser = pl(actionQueue[0]["loser"].AsInt);
                        else loser = -1;
                        if (actionQueue[0]["chain"] != null) chain = actionQueue[0]["chain"].AsInt;

                        int[] win = new int[6];
                        if (actionQueue[0]["points"] != null && actionQueue[0]["points"].Count == 6)
                            for (int a = 0; a < 6; a++)
                                win[a] = actionQueue[0]["points"][a].AsInt;
                        
                        StartCoroutine(CheckHand(win));
                        
                        // Whatever is still queued is dropped; NextMultiMatch later starts a fresh
                        // MultiFlow.
                        actionQueue.Clear();
                        yield break;
                    }
                    // Removal comes after the handler's yield, so an event stays at the head while
                    // its animation runs.
                    actionQueue.RemoveAt(0);
                }
            }            

        }
    }

    /// <summary>
    /// Defaults used when waitAction runs out: discard slot 16, pass on a claim offer, decline a
    /// reach offer.
    /// </summary>
    void DefaultDiscard()
    { players[0].TapTile(16); }
    void DefaultMeld()
    { Meld(0); }
    void DefaultReach()
    { Reach(0); }

    /// <summary>
    /// Single-player table loop: after the banner and the starting hands it alternates between
    /// resolving claims on the latest discard and giving the next seat its turn. Seats 1 to 3 act
    /// through AiMeld and AiTurn; seat 0 waits on the buttons through melding and on discardTurn.
    /// </summary>
    IEnumerator GameFlow()
    {
        string turnString = direction[round];
        turnString += "風";
        turnString += direction[game];
        turnString += "局";

        for (int a = 0; a < 4; a++)
        {
            nameTags[a].Setup(playerNames[a], (4 + a - east) % 4);
        }

        GoUtil.SetActive(roundSprite, false);
        GoUtil.SetActive(gameSprite, false);
        roundSprite[round].SetActive(true);
        gameSprite[game].SetActive(true);

        yield return new WaitForSeconds(0.5f);
        StartCoroutine(sayRoundName());
        NguiUtil.FadeIn(roundBanner, 1);
        yield return new WaitForSeconds(2.5f);
        NguiUtil.FadeOut(roundBanner, 1);
        yield return new WaitForSeconds(1.5f);

        GoUtil.SetActive(nameTags, false);
        MjDiscard.instance.SetActive(true);
        MjDiscard.instance.border.enabled = true;
        GoUtil.SetActive(players, true);

        turn = east;
        oldTurn = 0;

        for (int a = 0; a < 4; a++)
        {
            // Seat a gets wind (4 + a - east) % 4, the inverse of pl; with east = 1, seat 0 gets
            // wind 3.
            players[a].StartingHand((4 + a - east) % 4);
        }
        
        gameHUD.Setup(MjSave.instance.playerName, turnString, StringFunction.MjCoinString(MjSave.instance.coin), firstRound);
        firstRound = false;
        tileLeftLabel.cachedGameObject.SetActive(true);

        while (!players[0].started || !players[1].started || !players[2].started || !players[3].started)
        {
            yield return null;
        }

        // Runs once all hands report started, reshuffling the tiles still in the pool.
        shufflePool();

        // When the local player deals, the first turn skips the draw and goes straight to the
        // reach check and the discard.
        if (turn == 0)
        {
            // Setting 2 forces one check; the loop repeats only when DrawKongSequence sets 2
            // again, so the hand is checked anew after a concealed kong. A result with bit 3 wins
            // at once without an offer, and a zero result sets 0 and leaves the loop.
            lastMeld = 2;
            while (lastMeld == 2)
            {
                int reachCheck = players[0].ReachCheck(out gongFace);
                if (reachCheck > 0)
                {
                    if (reachCheck.HasBit(3))
                    {
                        players[0].Win();
                        yield break;
                    }
                    ShowReach(reachCheck);
                    while (melding)
                    {
                        yield return null;
                    }
                    if (lastMeld == 6 || gameEnded)
                        yield break;
                }
                else
                {
                    lastMeld = 0;
                }
            }
            // The local discard ends when discardTurn goes false; the turn then passes on.
            players[0].GiveDiscardTurn();
            while (players[0].discardTurn)
            {
                yield return null;
            }
            oldTurn = turn;
            turn++;
        }

        int[] meldable = new int[4];
        MjTile lastDiscard = 0;
        // Each pass resolves claims on the latest discard, then, if that discard is still the
        // latest, lets seat turn play.
        while (true)
        {
            if (MjDiscard.LastTile > 0)
            {
                lastDiscard = MjDiscard.LastTile;
                for (int a = 0; a < 4; a++)
                {
                    // The discarder cannot claim its own tile; for the others the second argument
                    // is false only for the seat at index turn.
                    if (a == oldTurn)
                    {
                        meldable[a] = 0;
                    }
                    else
                    {
                        meldable[a] = players[a].MeldableCheck(MjDiscard.LastTile, a != turn);
                    }
                }
                bool playerCanWin = false;
                // Win claims are checked in seating order from the seat after the discarder, so
                // the nearest seat takes the win; if that is the local seat, playerCanWin stops AI
                // claims and the win is offered on buttons instead.
                for (int a = 1; a < 4; a++)
                {
                    if (meldable[(oldTurn + a) % 4].HasBit(5))
                    {
                        if ((oldTurn + a) % 4 == 0)
                        {
                            playerCanWin = true;
                            break;
                        }

                        turn = a;
                        gameEnded = true;
                        players[(oldTurn + a) % 4].Win();
                        yield break;
                    }
                }
                // With no local win, the first AI seat able to kong or pong takes the tile, kong
                // before pong within a seat, and meldable[0] = -1 cancels the local player's
                // offer.
                for (int a = 1; !playerCanWin && a < 4; a++)
                {
                    if (meldable[a].HasBit(0))
                    {
                        turn = a;//1.Kong
                        yield return players[a].AiMeld(MjDiscard.LastTile, 0);
                        oldTurn = turn;
                        turn++;
                        meldable[0] = -1;
                        break;
                    }
                    else if (meldable[a].HasBit(1))
                    {
                        turn = a;//1.Pong
                        yield return players[a].AiMeld(MjDiscard.LastTile, 1);
                        oldTurn = turn;
                        turn++;
                        meldable[0] = -1;
                        break;
                    }
                }

                // A positive value means the local player has options; the loop waits for the
                // choice.
                if (meldable[0] > 0)
                {
                    ShowMeld(meldable[0]);
                    while (melding)
                    {
                        yield return null;
                    }
                    if (lastMeld == 6 || gameEnded)
						yield break;
					
                    // Any claim other than pass gives the local player the reach check and a
                    // discard, as after a draw.
                    if (lastMeld != 0)
                    {
                        lastMeld = 2;
                        while (lastMeld == 2)
                        {
                            int reachCheck = players[0].ReachCheck(out gongFace);
                            if (reachCheck > 0)
                            {
                                if (reachCheck.HasBit(3))
                                {
                                    players[0].Win();
                                    yield break;
                                }
                                ShowReach(reachCheck);
                                while (melding)
                                {
                                    yield return null;
                                }
                                if (lastMeld == 6 || gameEnded)
                                    yield break;
                            }
                            else
                            {
                                lastMeld = 0;
                            }
                        }
                        players[0].GiveDiscardTurn();
                        while (players[0].discardTurn)
                        {
                            yield return null;
                        }
                        oldTurn = turn;
                        turn++;
                    }
                    else
                    {
                        // After a local pass, AI chows are checked in seat order, each seat trying
                        // bit 3 first, then bits 2 and 4.
                        for (int a = 1; a < 4; a++)
                        {
                            if (meldable[a].HasBit(3))
                            {
                                turn = a;//1.Chow
                                yield return players[a].AiMeld(MjDiscard.LastTile, 3);
                                oldTurn = turn;
                                turn++;
                                break;
                            }
                            else if (meldable[a].HasBit(2))
                            {
                                turn = a;//2.Chow
                                yield return players[a].AiMeld(MjDiscard.LastTile, 2);
                                oldTurn = turn;
                                turn++;
                                break;
                            }
                            else if (meldable[a].HasBit(4))
                            {
                                turn = a;//3.Chow
                                yield return players[a].AiMeld(MjDiscard.LastTile, 4);
                                oldTurn = turn;
                                turn++;
                                break;
                            }
                        }
                    }
                }
                else if (meldable[0] > -1)
                {
                    for (int a = 1; a < 4; a++)
                    {
                        if (meldable[a].HasBit(3))
                        {
                            turn = a;//1.Chow
                            yield return players[a].AiMeld(MjDiscard.LastTile, 3);
                            oldTurn = turn;
                            turn++;
                            break;
                        }
                        else if (meldable[a].HasBit(2))
                        {
                            turn = a;//2.Chow
                            yield return players[a].AiMeld(MjDiscard.LastTile, 2);
                            oldTurn = turn;
                            turn++;
                            break;
                        }
                        else if (meldable[a].HasBit(4))
                        {
                            turn = a;//3.Chow
                            yield return players[a].AiMeld(MjDiscard.LastTile, 4);
                            oldTurn = turn;
                            turn++;
                            break;
                        }
                    }

                }
            }

            if (gameEnded)
            {
                yield break;
            }
            if (turn > 3) turn = 0;
            // A claimer discards as part of its meld, changing MjDiscard.LastTile; the loop
            // restarts to resolve claims on that tile before anyone draws, with turn already past
            // the claimer.
            if (MjDiscard.LastTile != lastDiscard)
            {
                continue;
            }

            // AI seats play their whole turn in AiTurn after half a second; the local seat draws,
            // gets the reach check and discards.
            if (turn > 0)
            {
                yield return new WaitForSeconds(0.5f);
                yield return players[turn].AiTurn();
            }
            else
            {
                yield return players[0].Draw();

                if (gameEnded)
                {
                    yield break;
                }

                lastMeld = 2;
                while (lastMeld == 2)
                {
                    int reachCheck = players[0].ReachCheck(out gongFace);
                    if (reachCheck > 0)
                    {
                        if (reachCheck.HasBit(3))
                        {
                            players[0].Win();
                            yield break;
                        }
                        ShowReach(reachCheck);
                        while (melding)
                        {
                            yield return null;
                        }
                        if (lastMeld == 6 || gameEnded)
                            yield break;
                    }
                    else
                    {
                        lastMeld = 0;
                    }
                }
                players[0].GiveDiscardTurn();
                while (players[0].discardTurn)
                {
                    yield return null;
                }
            }
            if (gameEnded)
            {
                yield break;
            }
            oldTurn = turn;
            turn++;
            if (turn > 3) turn = 0;
        }
    }
    
    /// <summary>
    /// Checks the seats after turn in order for one whose reachFace holds the given face; on a
    /// match oldTurn becomes turn so the kong player counts as the discarder, and that seat is
    /// returned, else -1.
    /// </summary>
    public int RobKongCheck(int face)
    {
        for (int a = 1; a < 4; a++)
        {
            if (players[(turn + a) % 4].reachFace.Contains(face))
            {
                oldTurn = turn;
                return (turn + a) % 4;
            }
        }
        return -1;
    }

    /// <summary>
    /// Asks the server for the next hand; the reply arrives as a next event.
    /// </summary>
    public void Next()
    {
        TcpFormPlain form = new TcpFormPlain();
        
        form.AddField("evnt", "next");
        MultiplayerNetwork.instance.Query(form);
    }

    /// <summary>
    /// Reports a local discard of tile id t; the server's throw event then animates it.
    /// </summary>
    public void SendThrow(int t)
    {
        TcpFormPlain form = new TcpFormPlain();

        form.AddField("evnt", "throw");
        form.AddField("tile", t);
        MultiplayerNetwork.instance.Query(form);
    }

    /// <summary>
    /// 32 is bit 5 alone, so only cancel and the win button appear.
    /// </summary>
    public void ShowRobKong()
    {
        ShowMeld(32);
    }

    /// <summary>
    /// Shows cancel plus one button per set bit 0 to 5 of meldable: kong, pong, the three chows and
    /// win. Single player reads the tile from MjDiscard.LastTile, networked play from the LastTile
    /// set by giveMeld.
    /// </summary>
    void ShowMeld(int meldable)
    {
        if (GameMode == GameMode.SinglePlayer)
        {
            melding = true;
            CancelMeld.SetActive(true);
            // With kong, pong and win set, showY is 30 and kong uses key 30, pong 31; the win
            // button keeps its own place but still counts in showX.
            int showY = meldable.BitCount() * 10;
            int showX = 0;
            for (int a = 0; a < 6; a++)
            {
                if (meldable.HasBit(a))
                {
                    switch (a)
                    {
                        case 0:
                            Kong[0].SetupPong(meldButtonPosition[showY + showX], MjDiscard.LastTile.sprite);
                            // ShowReach may have pointed Kong[0] at DrawKong, so its claim action
                            // is restored here.
                            Kong[0].action = () => { Meld(1); };
                            break;
                        case 1:
                            Pong.SetupPong(meldButtonPosition[showY + showX], MjDiscard.LastTile.sprite);
                            break;
                        case 2:
                            Chow[0].SetupChow(meldButtonPosition[showY + showX],
                                new Sprite[] {
                                    MjDiscard.LastTile.sprite,
                                    MjDiscard.LastTile.shift(1).sprite,
                                    MjDiscard.LastTile.shift(2).sprite
                                });
                            break;
                        case 3:
                            Chow[1].SetupChow(meldButtonPosition[showY + showX],
                                new Sprite[] {
                                    MjDiscard.LastTile.shift(-1).sprite,
                                    MjDiscard.LastTile.sprite,
                                    MjDiscard.LastTile.shift(1).sprite
                                });
                            break;
                        case 4:
                            Chow[2].SetupChow(meldButtonPosition[showY + showX],
                                new Sprite[] {
                                    MjDiscard.LastTile.shift(-2).sprite,
                                    MjDiscard.LastTile.shift(-1).sprite,
                                    MjDiscard.LastTile.sprite
                                });
                            break;
                        case 5:
                            WinButton.SetActive(true);
                            break;
                    }
                    showX++;
                }
            }
        }
        else
        {
            // Networked ShowReach may have switched cancel to Reach(0), so it is reset to a meld
            // pass.
            CancelMeld.action = () => { Meld(0); };
            melding = true;
            CancelMeld.SetActive(true);
            int showY = meldable.BitCount() * 10;
            int showX = 0;
            for (int a = 0; a < 6; a++)
            {
                if (meldable.HasBit(a))
                {
                    switch (a)
                    {
                        case 0:
                            Kong[0].SetupPong(meldButtonPosition[showY + showX], LastTile.sprite);
                            Kong[0].action = () => { Meld(1); };
                            break;
                        case 1:
                            Pong.SetupPong(meldButtonPosition[showY + showX], LastTile.sprite);
                            break;
                        case 2:
                            Chow[0].SetupChow(meldButtonPosition[showY + showX],
                                new Sprite[] {
                                    LastTile.sprite,
                                    LastTile.shift(1).sprite,
                                    LastTile.shift(2).sprite
                                });
                            break;
                        case 3:
                            Chow[1].SetupChow(meldButtonPosition[showY + showX],
                                new Sprite[] {
                                    LastTile.shift(-1).sprite,
                                    LastTile.sprite,
                                    LastTile.shift(1).sprite
                                });
                            break;
                        case 4:
                            Chow[2].SetupChow(meldButtonPosition[showY + showX],
                                new Sprite[] {
                                    LastTile.shift(-2).sprite,
                                    LastTile.shift(-1).sprite,
                                    LastTile.sprite
                                });
                            break;
                        case 5:
                            WinButton.SetActive(true);
                            break;
                    }
                    showX++;
                }
            }
        }
    }

    /// <summary>
    /// option is 0 pass, 1 kong, 2 pong, 3 to 5 the chows, 6 win, 7 reach. Networked play sends 0
    /// or 1 &lt;&lt; (option - 1), so option 3 goes out as 4, the same bit ShowMeld read for that
    /// chow.
    /// </summary>
    void Meld(int option)
    {
        if (GameMode == GameMode.SinglePlayer)
        {
            StartCoroutine(MeldSequence(option));
        }
        else
        {
            HideButtons();
            TcpFormPlain form = new TcpFormPlain();

            form.AddField("evnt", "meld");
            form.AddField("meld", option == 0 ? 0 : 1 << (option - 1));
            MultiplayerNetwork.instance.Query(form);
        }
    }
    /// <summary>
    /// The choice goes to the server as is: 0 decline, 6 self win, 7 reach.
    /// </summary>
    void Reach(int option)
    {
        HideButtons();
        TcpFormPlain form = new TcpFormPlain();

        form.AddField("evnt", "reach");
        form.AddField("meld", option);
        MultiplayerNetwork.instance.Query(form);        
    }

    /// <summary>
    /// Hides every option button without touching melding or lastMeld.
    /// </summary>
    void HideButtons()
    {
        CancelMeld.SetActive(false);
        GoUtil.SetActive(Kong, false);
        Pong.SetActive(false);
        GoUtil.SetActive(Chow, false);

        SelfWinButton.SetActive(false);
        WinButton.SetActive(false);
        ReachButton.SetActive(false);
    }

    /// <summary>
    /// Hides the buttons, records the option for GameFlow, then acts on it; melding is cleared last
    /// so GameFlow resumes only after any meld animation. Option 6 sets gameEnded before Win so
    /// GameFlow stops.
    /// </summary>
    IEnumerator MeldSequence(int option)
    {
        CancelMeld.SetActive(false);
        GoUtil.SetActive(Kong, false);
        Pong.SetActive(false);
        GoUtil.SetActive(Chow, false);

        SelfWinButton.SetActive(false);
        WinButton.SetActive(false);
        ReachButton.SetActive(false);

        lastMeld = option;
        if (option == 0)//pass
        {
            melding = false;
            yield break;
        }
        else if (option == 6)
        {
            melding = false;
            gameEnded = true;
            players[0].Win();
            yield break;
        }
        else if (option == 7)
        {
            melding = false;
            players[0].Reach();
            yield break;
        }
        else
        {
            // option - 1 follows AiMeld's numbering, 0 kong, 1 pong, 2 to 4 chows; turn = 0 makes
            // the local seat the claimer whose turn follows.
            turn = 0;
            yield return players[0].Meld(MjDiscard.LastTile, option - 1);
            melding = false;
        }
    }

    /// <summary>
    /// option indexes gongFace; networked play sends it as a reach event with meld 8 and the chosen
    /// tile's face.
    /// </summary>
    void DrawKong(int option)
    {
        if (GameMode == GameMode.SinglePlayer)
        {
            StartCoroutine(DrawKongSequence(option));
        }
        else
        {
            HideButtons();
            TcpFormPlain form = new TcpFormPlain();

            form.AddField("evnt", "reach");
            Debug.Log(option +":"+ (1 << (option - 1)%32));
            form.AddField("meld", 8);
            form.AddField("face", gongFace[option].face);
            MultiplayerNetwork.instance.Query(form);
        }
    }

    IEnumerator DrawKongSequence(int option)
    {
        CancelMeld.SetActive(false);
        GoUtil.SetActive(Kong, false);
        Pong.SetActive(false);
        GoUtil.SetActive(Chow, false);
        SelfWinButton.SetActive(false);
        WinButton.SetActive(false);
        ReachButton.SetActive(false);

        // Setting 2 makes GameFlow's reach loop check the hand again once the kong is done.
        lastMeld = 2;
        turn = 0;
        yield return players[0].DrawKong(gongFace[option]);
        melding = false;
    }

    /// <summary>
    /// Bit 0 shows self win, bit 1 reach, and bit 2 one kong button per gongFace tile at key count
    /// times ten plus index; the kong buttons are rewired to DrawKong so the button index picks the
    /// tile.
    /// </summary>
    void ShowReach(int reachCheck)
    {
        melding = true;
        CancelMeld.SetActive(true);

        if (reachCheck.HasBit(0)) SelfWinButton.SetActive(true);

        if (reachCheck.HasBit(1)) ReachButton.SetActive(true);

        if (reachCheck.HasBit(2))
        {
            {
                int showY = gongFace.Count * 10;
                for (int a = 0; a < gongFace.Count; a++)
                {
                    Kong[a].SetupPong(meldButtonPosition[showY + a], gongFace[a].sprite);
                }
                Kong[0].action = () => { DrawKong(0); };
                Kong[1].action = () => { DrawKong(1); };
                Kong[2].action = () => { DrawKong(2); };
                Kong[3].action = () => { DrawKong(3); };
            }
        }
    }

    /// <summary>
    /// Networked variant: builds gongFace from the server's kong list so DrawKong can send the
    /// chosen face, and points cancel at Reach(0) to decline the offer.
    /// </summary>
    void ShowReach(int reachCheck, JSONNode kong)
    {
        CancelMeld.action = () => { Reach(0); };//If reach fail/cancel, never reach again 
        melding = true;
        CancelMeld.SetActive(true);

        if (reachCheck.HasBit(0)) SelfWinButton.SetActive(true);

        if (reachCheck.HasBit(1)) ReachButton.SetActive(true);
        
        if (reachCheck.HasBit(2))
        {            
            int showY = kong.Count * 10;
            gongFace = new List<MjTile>();
            for (int a = 0; a < kong.Count; a++)
            {
                gongFace.Add((MjTile)kong[a].AsInt);
                Kong[a].SetupPong(meldButtonPosition[showY + a], ((MjTile)kong[a].AsInt).sprite);
            }
            Kong[0].action = () => { DrawKong(0); };
            Kong[1].action = () => { DrawKong(1); };
            Kong[2].action = () => { DrawKong(2); };
            Kong[3].action = () => { DrawKong(3); };
        }
    }

    /// <summary>
    /// Builds ids 1 to 144 in random order by sorting on a random key per id.
    /// </summary>
    void createPool()
    {
        System.Random rnd = new System.Random();
        drawPool = new List<int>(Enumerable.Range(1, 144).OrderBy(x => rnd.Next()).ToArray());
    }

    /// <summary>
    /// Reorders the tiles still in the pool the same way, keeping the same ids.
    /// </summary>
    void shufflePool()
    {
        System.Random rnd = new System.Random();
        drawPool = drawPool.OrderBy(x => rnd.Next()).ToList();
    }
    
    /// <summary>
    /// A hand that runs out of tiles ends with no winner, going through endGame(-1).
    /// </summary>
    public void OutOfTile()
    {
        Debug.Log("Draw Game");
        gameEnded = true;
        endGame(-1);
    }

    /// <summary>
    /// True when any seat holds exactly one flower.
    /// </summary>
    public static bool singleFlower
    {
        get
        {
            for (int a = 0; a < 4; a++)
            {
                if (instance.players[a].flowerCount == 1) return true;
            }
            return false;
        }
    }

    /// <summary>
    /// First seat, in index order, with exactly one flower; 0 when none has one.
    /// </summary>
    public static int oneFlowerHolder
    {

        get
        {
            for (int a = 0; a < 4; a++)
            {
                if (instance.players[a].flowerCount == 1)
                {
                    return a;
                }
            }
            return 0;
        }
    }

    public static bool isPoolEmpty
    {
        get { return drawPool.Count == 0; }
    }

    /// <summary>
    /// Returns 0 when the pool is empty; otherwise removes and returns the front id and shows the
    /// remaining count on the label.
    /// </summary>
    public static MjTile TopTile
    {
        get
        {
            if (drawPool.Count < 1)
                return 0;
            MjTile m = (MjTile)drawPool[0];
            drawPool.RemoveAt(0);
            instance.tileLeftLabel.text = drawPool.Count.ToString();
            return m;
        }
    }

    /// <summary>
    /// Same as TopTile but takes the last id in the pool.
    /// </summary>
    public static MjTile BottomTile
    {
        get
        {
            if (drawPool.Count < 1)
                return 0;
            MjTile m = (MjTile)drawPool[drawPool.Count - 1];
            drawPool.RemoveAt(drawPool.Count - 1);
            instance.tileLeftLabel.text = drawPool.Count.ToString();
            return m;
        }
    }

    //For cheat/demo
    static int[] suitRange = { 1, 37, 73, 109, 137 };
    /// <summary>
    /// Suit s covers ids from suitRange[s] up to but not including suitRange[s + 1], so suit 1 is
    /// 37 to 72 and valid suits are 0 to 3. The search runs from the back for the last such id;
    /// with none, selector stays 0 and the front tile is taken.
    /// </summary>
    public static MjTile CheatTile(int suit)
    {
        if (drawPool.Count < 1)
            return 0;
        int selector = 0;
        for (int a = drawPool.Count - 1; a >= 0; a--)
        {
            if (drawPool[a] >= suitRange[suit] && drawPool[a] < suitRange[suit + 1])
            {
                selector = a;
                break;
            }
        }
        MjTile m = (MjTile)drawPool[selector];
        drawPool.RemoveAt(selector);
        instance.tileLeftLabel.text = drawPool.Count.ToString();
        return m;
    }

    /// <summary>
    /// Searches from the back for a tile whose face matches any target, removes that target from
    /// the caller's list and takes the tile; with no match found stays false and the front tile is
    /// taken. A match at index 0 leaves selector 0, which takes that same tile.
    /// </summary>
    public static MjTile FindTile(List<MjTile> targets, out bool found)
    {
        found = false;
        if (drawPool.Count < 1)
            return 0;
        int selector = 0;
        MjTile m1;
        for (int a = drawPool.Count - 1; a >= 0; a--)
        {
            m1 = (MjTile)drawPool[a];
            for (int b = 0; b < targets.Count; b++)
            {
                if (m1.face == targets[b].face)
                {
                    selector = a;
                    targets.RemoveAt(b);
                    found = true;
                    break;
                }
            }
            if (selector > 0) break;
        } 
        m1 = (MjTile)drawPool[selector];
        drawPool.RemoveAt(selector);
        instance.tileLeftLabel.text = drawPool.Count.ToString();
        return m1;
    }
}
