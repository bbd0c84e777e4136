/*
 * Feed purchase button whose coin price comes from the feed config keyed by feedID. On release it
 * either opens a confirmation showing the cost or shows a cannot-afford popup. Confirming adds the
 * feed to the spawner, deducts the coins locally and reports the spend to the server.
 */
using UnityEngine;
using ZalladexTools;
using ElbeTix;

using DarkTonic.MasterAudio;

public class BuyFeedButton : MBehaviour {

    public string feedID;

    private UISprite mySprite;
    private ItemCost myCost;

	// Use this for initialization
	void Start () {
        mySprite = GetComponent<UISprite>();
        // The price is read once in Start, so later config changes are not reflected.
        myCost = new ItemCost(InGameCurrency.coin, ShephardConfig.FeedCfg[feedID]["price"].AsInt);
	}

    void OnPress(bool pressed)
    {
        if (pressed)
            mySprite.color = Color.gray;
        else
        {
            mySprite.color = Color.white;
            MasterAudio.PlaySoundAndForget("Click");
            // Affordability is checked against local save data only.
            if (SaveData.canAfford(myCost))         
                ConfirmationWindow.Create(TextLocalization.Language.text("confirmBuy"), myCost, new GenericCallback<bool>(OnDialogue));
            else       
                TextEffect.PlayOnQueueAndForget(
                    TextLocalization.Language.text("cannotAfford"),
                    120,
                    new Vector3(0.5f * Screen.width, 0.8f * Screen.height),
                    new TextEffectPackage(
                        new TextColorTween(new Color(1f, 1f, 1f, 0f), new Color(1f, 0.2f, 0.2f, 1f), 3.8f),
                        new TextScaleTween(0.3f, 1f, 3.8f),
                        new TextPositionTween(new Vector3(0, 50f), Vector3.zero, 3.8f)
                    ),
                    0.7f,
                    new TextEffectPackage(new TextColorTween(new Color(1f, 0.2f, 0.2f, 1f), new Color(1f, 0.5f, 0.5f, 0f), 3f))
                );
        }
    }

    void OnDialogue(bool result)
    {
        if (result)
        {
            // The new feed's id is set from the config entry after SheepSpawner.AddFeed returns
            // it.
            SheepSpawner.AddFeed(feedID).id = ShephardConfig.FeedCfg[feedID]["id"].AsInt;

            // Coins are deducted locally before the server stats report. onCoinSpent does nothing
            // with the result, so a failed report leaves the local deduction in place.
            SaveData.pay(myCost);
            ElbeTix.GameServer.statsQuery(new StatsQuery(StatsAction.spend,
                                                              "coin",
                                                              myCost.amount),
                                               new ZallaDexProfileCallback(onCoinSpent));
        }
    }   
    void onCoinSpent(string error, string message){
        if(error!=null){
            return;
        }
    }
}
