/*
 * Farm item shop panel reached through a static instance. Refresh shows the price and description
 * for chosenItem and disables the buy button once the item is owned. confirmBuy asks for
 * confirmation, OnDialogue reports a coin spend to the server behind a loading screen, and
 * OnTransactionCompleted deducts the coins, records ownership and activates the item's effect.
 */
using UnityEngine;
using ZalladexTools;
using ElbeTix;

using DarkTonic.MasterAudio;

public class BuyItemTab : MonoBehaviour {

    public static BuyItemTab instance;

    public UILabel priceLabel;
    public UILabel itemDescription;
    public FarmItem chosenItem;
    public Collider buyButton;
    public UILabel buttonLabel;

    /// <summary>
    /// Both arrays are indexed by the FarmItem value cast to int, so their entries must line up
    /// with the enum's values. For example, index 6 costs 300 and uses the "food1" text key.
    /// </summary>
    private int[] prices = {500, 1000, 1000, 1000, 1000, 1000, 300, 500};
    private string[] des = {"doll", "vaccine", "sunny", "cleaner", "dog","saving", "food1", "food2"};

	void Awake () {
        instance = this;
	}

    void OnEnable()
    {
        Refresh();
    }

    public void Refresh()
    {
        // A FarmItem value outside 0 to 7 throws an index error here.
        priceLabel.text = prices[(int)chosenItem].ToString("N0");
        itemDescription.text = TextLocalization.Language.text(des[(int)chosenItem]);
        if (SaveData.instance.HasItem(chosenItem))
        {
            buyButton.enabled = false;
            buttonLabel.text = TextLocalization.Language.text("owned");
        }
        else
        {
            buyButton.enabled = true;
            buttonLabel.text = TextLocalization.Language.text("buy");
        }
    }

    public static void OnTransactionCompleted(string error, string message)
    {
        Loading.Hide();

        if (error != null)
        {
            // On error the loading screen is already hidden and nothing is charged.
            return;
        }

        SaveData.pay(new ItemCost(InGameCurrency.coin, instance.prices[(int)instance.chosenItem]));
        SaveData.instance.AddItem(instance.chosenItem);
        switch (instance.chosenItem)
        {
            case FarmItem.food1:
                // Food items set an expiry measured from server time, 4 hours for food1 and 8 for
                // food2, then reschedule local notifications.
                SaveData.instance.foodExpire = GameServer.ServerTime.AddHours(4);
                SheepSpawner.AddItem("food");
                FarmController.instance.UpdateLocalNotifications();
                break;
            case FarmItem.food2:
                SaveData.instance.foodExpire = GameServer.ServerTime.AddHours(8);
                SheepSpawner.AddItem("food");
                FarmController.instance.UpdateLocalNotifications();
                break;
            case FarmItem.dog:
                SheepSpawner.AddItem("dog");
                break;
            case FarmItem.cleaner:
                SheepSpawner.AddItem("cleaner");
                break;
            case FarmItem.doll:
                SheepSpawner.AddItem("doll");
                break;
            case FarmItem.vaccine:
                SheepSpawner.Vaccine.SetActive(true);
                break;
            case FarmItem.sunny:
                SheepSpawner.SunnyDoll.SetActive(true);
                break;
            case FarmItem.saving:
                SheepSpawner.SavingPlan.SetActive(true);
                break;
        }
        // Refresh runs after AddItem, so the button flips to owned; the save is written last.
        instance.Refresh();
        SaveData.save();
    }

    public void confirmBuy()
    {
        ConfirmationWindow.Create(TextLocalization.Language.text("confirmBuy"), new GenericCallback<bool>(OnDialogue));
    }

    private void OnDialogue(bool result)
    {
        if (result)
        {
            Loading.Show();
            // The server call only carries the price; local coins change only in the callback.
            GameServer.statsQuery(new StatsQuery(StatsAction.spend,
                                                              "coin",
                                                              prices[(int)chosenItem]),
                                               new ZallaDexProfileCallback(OnTransactionCompleted));
        }
    }
}
