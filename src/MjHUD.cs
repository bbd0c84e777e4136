/*
 * Runs the main-menu HUD as a static singleton: it shows the player's name, level, title, coins,
 * gems and profile picture, and starts the server calls for check-in, mail, missions and
 * leaderboards. Awake must run before Init. Init shows the HUD and either plays the dice check-in
 * sequence or fetches mail directly, and ReturnToMenu repeats the refresh after a game. Closing
 * the offerwall starts a short mail poll. Losing focus for over 15 minutes reloads the first
 * scene, and Logout does the same after confirmation.
 */
using UnityEngine;
using System.Collections;
using ElbeTix;
using SimpleJSON;
using DarkTonic.MasterAudio;
using System;

public class MjHUD : MBehaviour {

    public static MjHUD instance;

    
    public UITexture profilePic;
    public UILabel m_PlayerName;
    public UILabel m_LevelValue;
    public UISprite m_TitleBack;
    public UISprite m_TitleWord;
    public UILabel m_CoinValue;
    public UILabel m_StoneValue;
    public GameObject background, menu, mailPanel;


    /// <summary>
    /// Number of mail polls made since the offerwall last closed; polling stops once it passes 10.
    /// </summary>
    int mailRetry;
    DateTime suspendTime;
    /// <summary>
    /// Set once focus has been lost, so a focus gain at startup never triggers a restart.
    /// </summary>
    bool restartInit = false;


    public P5UI_125 titleChanger;

    void OnEnable()
    {
        background.SetActive(true);
    }

    void OnDisable()
    {
        background.SetActive(false);
    }

	void Awake () {
        instance = this;
	    
        MjSave.SetGameSpeed(SystemSettings.SettingData.instance.sensitivity);
        OfferwallButton.SetGemCallback(new GenericCallback<int>(OnOfferwallReward));
	}

    void OnTapjoyClosed()
    {
        mailRetry = 0;
        OfferwallButton.PreloadTapjoy();
        //start mail refreshing
        Invoke("mailrefresh", 6);
    }

    void mailrefresh()
    {
        GameServer.getMail(new ZallaDexProfileCallback(OnMailRefreshed));
    }

    /// <summary>
    /// Any unread mail ends the poll with a notice, and an error ends it silently. Otherwise it
    /// retries every 8 seconds while mailRetry is at most 10, so at most 11 requests are made per
    /// offerwall close.
    /// </summary>
    void OnMailRefreshed(string error, string message)
    {
        if (error != null)
            return;
        if (GameServer.Mail.Length > 0)
        {
            for (int i = 0; i < GameServer.Mail.Length; i++)
            {
                if (!GameServer.Mail[i].isRead)
                {
                    TextEffect.Notice("New Mail!");
                    return;
                }
            }
        }
        mailRetry++;
        if (mailRetry <= 10)
        {
            Invoke("mailrefresh", 8);
        }
    }

    void OnOfferwallReward(int gem)
    {
        // Rewards below one gem are ignored.
        if (gem < 1)
            return;
        TextEffect.Notice(TextLocalization.Language.text("earn")+' '+gem.ToString("N0")+' '+TextLocalization.Language.text("gem"));
        MjSave.earnCurrency(InGameCurrency.gem, gem);
    }

    public void Init()
    {
        gameObject.SetActive(true);
        
        m_PlayerName.text = MjSave.instance.playerName;
        m_LevelValue.text = MjSave.instance.level.ToString();

        if (MjSave.instance.playerTitle != null)
            titleChanger.ChangeTitle(MjSave.instance.playerTitle);

        OfferwallButton.SetTapjoyCallback(new GenericTrigger(OnTapjoyClosed));

        OfferwallButton.PreloadTapjoy();

        updateHUD();

        Texture2D t = GameServer.ProfilePic;
        if(t != null){//check saved profile pic
            profilePic.mainTexture = t;
        }

        MjSave.instance.FetchItem();
        MjSave.save();

        // The check-in path fetches mail only in OnFinishCollect, so either branch requests mail
        // once.
        if (GameServer.playerInfo.canCheckin)
        {
            StartCoroutine(checkinSequence());
        }
        else
        {
            GameServer.getMail(new ZallaDexProfileCallback(OnMailReceived));
        }

        GameServer.missionQuery(0, new ZallaDexProfileCallback(OnMissionLoaded));
        GameServer.retreiveLeaderboard("playerLvl", new ZallaDexProfileCallback(OnLeaderBoardLoaded));
        GameServer.retreiveLeaderboard("coin", new ZallaDexProfileCallback(OnLeaderBoardLoaded));
    }

    void OnLeaderBoardLoaded(string error, string message)
    {
        if (error != null)
        {
            return;
        }
    }

    

    IEnumerator checkinSequence()
    {
        // Forces a time scale of 1 for the roll and the wait below; OnFinishCollect reapplies the
        // saved game speed once the server replies.
        Time.timeScale = 1;

        menu.SetActive(false);

        TextEffect.Notice(TextLocalization.Language.text("checkinReward"));

        DiceRoll dice1 = ObjectPool.instance.GetObj<DiceRoll>("dice");
        DiceRoll dice2 = ObjectPool.instance.GetObj<DiceRoll>("dice");
        DiceRoll dice3 = ObjectPool.instance.GetObj<DiceRoll>("dice");
        
        dice1.roll(new Vector3(0.0f, 10.0f, -4.0f));
        dice2.roll(new Vector3(-2.0f, 10.0f, -7.0f));
        dice3.roll(new Vector3(2.0f, 10.0f, -7.0f));

        // Waits frame by frame until all three pooled dice report done, then sends the sum of
        // their faces to the server.
        while (!dice1.isDone || !dice2.isDone || !dice3.isDone)
            yield return null;

        int sum = dice1.face + dice2.face + dice3.face;
        GameServer.checkInMJ(sum, new ZallaDexProfileCallback(OnFinishCollect));
        
        // Dice go back to the pool 0.4 seconds after the request is sent, whether or not the reply
        // has arrived.
        yield return new WaitForSeconds(0.4f);
        dice1.Release();
        dice2.Release();
        dice3.Release();
    }

    void OnFinishCollect(string error, string message)
    {
        // The coin reward is credited only on success, but the menu, the mail fetch and the game
        // speed are restored either way.
        if (error == null)
        {
            TextEffect.Notice(TextLocalization.Language.text("getCoin") + StringFunction.MjCoinString(GameServer.playerInfo.checkinRewardO));
            MjSave.earnCurrency(InGameCurrency.coin, GameServer.playerInfo.checkinRewardO);
        }
        menu.SetActive(true);
        GameServer.getMail(new ZallaDexProfileCallback(OnMailReceived));
        MjSave.SetGameSpeed(SystemSettings.SettingData.instance.sensitivity);
    }

    public void updateHUD()
    {
        m_CoinValue.text = StringFunction.MjCoinString(MjSave.instance.coin);
        m_StoneValue.text = MjSave.instance.gem.ToString();
    }

    
    public void ReturnToMenu()
    {
        MasterAudio.ChangePlaylistByName("menuTheme", true);
        // The level is taken from the server's playerLvl stat, not from the local save.
        MjSave.instance.level = (GameSecurity.safeInt)GameServer.playerStats["playerLvl"].AsInt;
        m_LevelValue.text = MjSave.instance.level.ToString();
        updateHUD();
        gameObject.SetActive(true);

        GameServer.getMail(new ZallaDexProfileCallback(OnMailReceived));
        GameServer.missionQuery(0, new ZallaDexProfileCallback(OnMissionLoaded));

        GameServer.retreiveLeaderboard("playerLvl", new ZallaDexProfileCallback(OnLeaderBoardLoaded));

        GameServer.retreiveLeaderboard("coin", new ZallaDexProfileCallback(OnLeaderBoardLoaded));
    }

    /// <summary>
    /// Reapplies the stored profile picture and opens the mail panel at the first unread message
    /// found.
    /// </summary>
    void OnMailReceived(string error, string message)
    {
        Texture2D t = GameServer.ProfilePic;
        if (t != null)
        {
            profilePic.mainTexture = t;
        }

        //check mail, open mail panel
        for (int i = 0; i < GameServer.Mail.Length; i++)
        {
            if (!GameServer.Mail[i].isRead)
            {
                OpenPanelButton.Open(mailPanel);
                return;
            }
        }
    }

    void OnMissionLoaded(string error, string message)
    {
        if (error != null)
        {
            return;
        }
    }
    #region application focus event
    void OnApplicationFocus(bool pauseStatus)
    {
        // Unity passes true on gaining focus, so after inverting, true means focus was lost. E.g.
        // regaining focus 20 minutes after losing it exceeds 15 and reloads the first scene.
        pauseStatus = !pauseStatus;
        if (pauseStatus)
        {
            restartInit = true;
            suspendTime = DateTime.Now;
        }
        else
        {
            if (!restartInit)
                return;
            double totalSleepMin = (DateTime.Now - suspendTime).TotalMinutes;
            if (totalSleepMin > 15.0f)
            {
                Restart();
            }
        }
    }
    #endregion

    public void Logout()
    {
        // An ID longer than one character is treated as a linked Google or Facebook account and
        // selects the other confirmation text.
        if (GameServer.playerInfo.googleID.Length > 1 || GameServer.playerInfo.fbID.Length > 1)
        {
            ConfirmationWindow.Create(TextLocalization.Language.text("confirmLogout"), new GenericCallback<bool>(OnConfirmLogout));
        }
        else
        {
            ConfirmationWindow.Create(TextLocalization.Language.text("confirmLogout2"), new GenericCallback<bool>(OnConfirmLogout));
        }
    }

    void OnConfirmLogout(bool confirm)
    {
        if (confirm)
        {
            if(PlayerPrefs.HasKey("log"))
            {
                PlayerPrefs.DeleteKey("log");
            }
            Restart();
        }
    }

    void Restart()
    {
        // Releases text effects and resets the save before reloading scene 0, so the game starts
        // over from the first scene.
        TextEffect.Release();
        MjSave.Reset();
        Application.LoadLevel(0);
    }

}
