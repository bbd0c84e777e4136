/*
 * Shows three consecutive stage buttons in the main hall, chosen from the player's coins and win
 * count, and starts a single-player game when an unlocked one is clicked. Start wires each
 * MainHallButton's click callback to OnItemClick, and OnEnable picks the tiers and configures each
 * button. OnItemClick records the stage in static fields, launches the game and then charges the
 * entry fee.
 */
using UnityEngine;
using System;
using ElbeTix;
using DarkTonic.MasterAudio;

public class MainHall : MBehaviour {
    public static int activeStage;
    public static int extraStage;
    public static int eStageDiff;

    public static string cUp;
    public static string xUp;

    public GameObject coinUp, xpUP;

    public MainHallButton[] m_ItemList;

    /// <summary>
    /// Win count needed for each tier index; OnEnable reads indexes up to 19, so there is one per
    /// entry.
    /// </summary>
    private static int[] winRequired = new int[] { 0, 8, 18, 38, 78, 188, 288, 388, 588, 788, 1188, 1688, 2388, 3388, 4788, 6888, 9888, 14088, 20188, 28888 };

    void Start()
    {
        for (int i = 0; i < m_ItemList.Length; i++)
        {
            m_ItemList[i].d_OnItemClick = new System.Action<int>(OnItemClick);
            
        }
    }

    private void OnEnable()
    {
        int i = 0;
        // Stops at the first tier whose next coin threshold or win threshold is unmet, e.g. with
        // enough coins and 20 wins, i stops at 3 (38 wins needed) and steps back to 2, so tiers 2
        // to 4 are shown.
        for (; i < 18; i++)
        {
            if ((long)MjSave.instance.coin < MjConfig.PointValue(i + 1) * 50 || MjSave.instance.win < winRequired[i])
                break;
        }
        if (i > 0)
            i--;
        for (int j = 0; j < 3; j++)
        {
            int pointValue = MjConfig.PointValue(i + j);
            // Tier 0 needs only 3 coins; higher tiers need pointValue * 50 coins and their win
            // threshold, otherwise the button is locked and shows wins/required and the coin
            // requirement.
            if (i + j == 0)
                m_ItemList[j].Setup(pointValue, pointValue * 3, null, null, i + j, null, (long)MjSave.instance.coin >= 3);
            else if ((long)MjSave.instance.coin >= pointValue * 50 && MjSave.instance.win >= winRequired[i + j])
            {
                m_ItemList[j].Setup(pointValue, pointValue * 3, null, null, i + j, null, true);
            }
            else
            {
                m_ItemList[j].Setup(pointValue, pointValue * 3, MjSave.instance.win.ToString("N0") + '/' + winRequired[i + j].ToString("N0"), StringFunction.MjCoinString(pointValue * 50), i + j, null, false);
            }
        }
        coinUp.SetActive(MjSave.instance.coinUp != null);
        xpUP.SetActive(MjSave.instance.xpUp != null);
        
    }

    void OnItemClick(int i_key)
    {
        activeStage = i_key;
        extraStage = -1;
        eStageDiff = -1;
        MjGameControl.GameMode = GameMode.SinglePlayer;
        OpenPanelButton.Open(null);
        MjHUD.instance.SetActive(false);
        MjGameControl.instance.StartGame();
        // The fee is the pointValue * 3 shown on the button, and it is charged after StartGame has
        // been called.
        ItemCost cost = new ItemCost(InGameCurrency.coin, MjConfig.PointValue(MainHall.activeStage) * 3);
        MjSave.pay(cost);
        ElbeTix.GameServer.statsQuery(new ElbeTix.StatsQuery(ElbeTix.StatsAction.spend, "coin", cost.amount), new ZallaDexProfileCallback(onCoinSpent));
    }

    void onCoinSpent(string error, string message){

    }
}
