/*
 * Shows and manages the coin-producing building held in GameServer.BuildList[0]: its level, how
 * many of ten coin slots have filled since its cooldown time, its production now and at the next
 * rank, and a countdown to 21600 seconds after cooldown. Upgrade costs and production figures come
 * from the coinProd entries of GameServer.BuildReq. Upgrading and collecting go through server
 * build queries. Their callbacks hide the loading screen, update local currency and rerun OnEnable
 * to redraw.
 */
using UnityEngine;
using ElbeTix;
using SimpleJSON;
using System.Text;

public class MjBank : MonoBehaviour {
    public UILabel lvLabel, des, timerLabel;
    public UISprite[] coinSprites = new UISprite[10];
    public GameObject upgradeButton;

    /// <summary>
    /// Cost computed in Upgrade and kept so that onUpgradeBought can deduct the same amount once
    /// the server accepts.
    /// </summary>
    ItemCost cost;
    
    /// <summary>
    /// True while the countdown is running; Update does nothing once it is false.
    /// </summary>
    bool countingDown;

	void OnEnable () {

        lvLabel.text = "Lv" + GameServer.BuildList[0].rank;

        //refresh coin
        SetCoinSprite((int)((GameServer.ServerTime - GameServer.BuildList[0].cooldown).TotalSeconds / 2160d));

        StringBuilder toShow = new StringBuilder();

        toShow.Append(TextLocalization.Language.text("prodRate")).Append("\n");
        toShow.Append(StringFunction.MjCoinString(productionAt(GameServer.BuildList[0].rank))).Append("\n");
        toShow.Append(TextLocalization.Language.text("prodRateNext")).Append("\n");
        toShow.Append(StringFunction.MjCoinString(productionAt(GameServer.BuildList[0].rank + 1)));
        des.text = toShow.ToString();

        // Ranks of 200 and above hide the upgrade button.
        if (GameServer.BuildList[0].rank > 199)
        {
            upgradeButton.SetActive(false);
        }
        double countdown = 21600d - (GameServer.ServerTime - GameServer.BuildList[0].cooldown).TotalSeconds;

        if (countdown <= 0.0f)
        {
            timerLabel.text = string.Empty;
            countingDown = false;
        }
        else
        {
            timerLabel.text = TextLocalization.Language.timer((int)countdown);
            countingDown = true;
        }
    }

    void Update()
    {
        if (!countingDown)
            return;
        // Refreshes the timer only on every fourth frame.
        if (Time.frameCount % 4 > 0)
            return;
        double countdown = 21600d - (GameServer.ServerTime - GameServer.BuildList[0].cooldown).TotalSeconds;

        if (countdown <= 0.0f)
        {
            timerLabel.text = string.Empty;
            countingDown = false;
        }
        else
        {
            timerLabel.text = TextLocalization.Language.timer((int)countdown);
        }
    }

    public void SetCoinSprite(int i_num)
    {
        for (int i = 0; i < coinSprites.Length; i++)
        {
            if (i < i_num)
            {
                coinSprites[i].spriteName = "PIC21104";
            }
            else
            {
                coinSprites[i].spriteName = "PIC21103";
            }
        }
    }

    /// <summary>
    /// Linear search of the BuildReq array for the coinProd entry with the given rank; returns -1
    /// if none matches.
    /// </summary>
    private int GetBrIDX(int rank)
    {
        for (int i = 0; i < GameServer.BuildReq["array"].Count; i++)
        {
            if ((string)GameServer.BuildReq["array"][i]["type"] == "coinProd" && GameServer.BuildReq["array"][i]["rank"].AsInt == rank)
            {
                return i;
            }
        }
        return -1;
    }

    ItemCost Cost()
    {
        int idx = GetBrIDX(GameServer.BuildList[0].rank + 1);
        // The currency is gem only when the entry says gem; any other value charges coins.
        return new ItemCost((string)GameServer.BuildReq["array"][idx]["currency"] == "gem" ? InGameCurrency.gem : InGameCurrency.coin, GameServer.BuildReq["array"][idx]["price"].AsInt);
    }

    /// <summary>
    /// Ranks below 2 produce a fixed 20. Otherwise production is that rank's price divided by ten
    /// with integer division, e.g. a price of 1205 gives 120.
    /// </summary>
    int productionAt(int rank)
    {
        if (rank < 2)
        {
            return 20;
        }

        int idx = GetBrIDX(rank);
        return GameServer.BuildReq["array"][idx]["price"].AsInt / 10;
    }

    public void Upgrade()
    {
        // An upgrade already under way is completed directly, with no cost check or confirmation.
        if (GameServer.BuildList[0].upgrade > 0)
        {
            GameServer.buildQuery(new BuildQuery(BuildAction.complete, GameServer.BuildList[0].id, 0), new ZallaDexProfileCallback(onUpgradeComplete));
            return;
        }
        cost = Cost();
        if (!MjSave.canAfford(cost))
        {
            TextEffect.Notice(TextLocalization.Language.text("cannotAfford"));
            return;
        }
        ConfirmationWindow.Create(TextLocalization.Language.text("21202"), cost, new GenericCallback<bool>(OnUpgradeConfirm));
    }

    void OnUpgradeConfirm(bool confirm)
    {
        if (!confirm)
            return;
        Loading.Show();
        GameServer.buildQuery(new BuildQuery(BuildAction.upgrade, GameServer.BuildList[0].id, GameServer.BuildList[0].type, 0), new ZallaDexProfileCallback(onUpgradeBought));
    }

    void onUpgradeBought(string error, string message)
    {
        if (error != null)
        {
            Loading.Hide();
            return;
        }
        // Completion is requested as soon as the upgrade request succeeds, and only then is the
        // local cost deducted.
        GameServer.buildQuery(new BuildQuery(BuildAction.complete, GameServer.BuildList[0].id, 0), new ZallaDexProfileCallback(onUpgradeComplete));
        MjSave.pay(cost);
    }

    void onUpgradeComplete(string error, string message)
    {
        Loading.Hide();
        if (error != null)
            return;
        
        OnEnable();
        TextEffect.Notice(TextLocalization.Language.text("21110") + " Lv" + GameServer.BuildList[0].rank);
    }

    public void Collect()
    {
        Loading.Show();
        GameServer.buildQuery(new BuildQuery(BuildAction.collect, GameServer.BuildList[0].id, 0), new ZallaDexProfileCallback(onCollect));
    }

    void onCollect(string error, string message)
    {
        Loading.Hide();
        if (error != null)
            return;
        
        // Redraws the panel from the updated build data before crediting the reward parsed from
        // the server's JSON reply.
        OnEnable();

        JSONClass j = (JSONClass)JSON.Parse(message);
        int got = j["reward"].AsInt;
        MjSave.earnCurrency(InGameCurrency.coin, got);

        TextEffect.Notice(TextLocalization.Language.text("getCoin") + StringFunction.MjCoinString(got));
    }
}
