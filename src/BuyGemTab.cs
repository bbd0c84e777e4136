/*
 * In-app gem purchase panel reached through a static instance. Buttons set the sku and the price
 * label, and confirmBuy starts the store purchase for that sku. OnTransactionCompleted takes a
 * result message, picks a gem amount from it and credits it with a popup.
 */
using UnityEngine;
using ZalladexTools;
using ElbeTix;
using IxnoVex;

using DarkTonic.MasterAudio;

public class BuyGemTab : MonoBehaviour {

    public static BuyGemTab instance;

    public UILabel priceLabel;
    public string sku;

	void Awake () {
        instance = this;
        // Awake reads the price for the sku assigned in the inspector. As in BuyGemBut, results of
        // one character or less are ignored.
        string price = IxnoVex.IapController.instance.getPriceString(sku);
        if (price.Length > 1)
            priceLabel.text = price;
	}

    public static void OnTransactionCompleted(string error, string message)
    {
        if (error != null)
        {
            // On error the player sees a notice and nothing is credited.
            TextEffect.Notice(error);
            return;
        }
        bool flag = false;
        // If the message splits on '.' into more than two parts, the third part becomes the pack
        // key. For example, "a.b.60" yields "60".
        string[] s = message.Split('.');

        if (s.Length > 2)
            message = s[2];
        // Each known key credits a fixed gem amount. 10, 60 and 120 credit as named, while 300
        // credits 330, 600 credits 720 and 850 credits 1275.
        if (message == "10")
        {
            flag = true;
            SaveData.earnCurrency(InGameCurrency.gem, 10);
        }
        if (message == "60")
        {
            flag = true;
            SaveData.earnCurrency(InGameCurrency.gem, 60);
        }
        if (message == "120")
        {
            flag = true;
            SaveData.earnCurrency(InGameCurrency.gem, 120);
        }
        if (message == "300")
        {
            flag = true;
            SaveData.earnCurrency(InGameCurrency.gem, 330);
        }
        if (message == "600")
        {
            flag = true;
            SaveData.earnCurrency(InGameCurrency.gem, 720);
        }
        if (message == "850")
        {
            flag = true;
            SaveData.earnCurrency(InGameCurrency.gem, 1275);
        }

        // Unknown keys credit nothing and show no popup.
        if (flag)
        {
 
            TextEffect.PlayOnQueueAndForget(
               "Gem Purchased",
                120,
                new Vector3(0.5f * Screen.width, 0.8f * Screen.height),
                new TextEffectPackage(
                    new TextColorTween(new Color(1f, 1f, 1f, 0f), new Color(1f, 0.2f, 0.2f, 1f), 3.8f),
                    new TextScaleTween(0.3f, 1f, 3.8f),
                    new TextPositionTween(new Vector3(0, 50f), Vector3.zero, 3.8f)
                ),
                0.7f,
                new TextEffectPackage(
                    new TextColorTween(new Color(1f, 0.2f, 0.2f, 1f), new Color(1f, 0.5f, 0.5f, 0f), 3f)
                )
            );
        }
    }

    public void confirmBuy()
    {
		// The preparing popup is skipped when offline, but buy is still called.
		if(Application.internetReachability != NetworkReachability.NotReachable){
			TextEffect.PlayOnQueueAndForget(
                	"Preparing to Purchase",
                	120,
                    new Vector3(0.5f * Screen.width, 0.8f * Screen.height),
                    new TextEffectPackage(
                        new TextColorTween(new Color(1f, 1f, 1f, 0f), new Color(1f, 0.2f, 0.2f, 1f), 3.8f),
                        new TextScaleTween(0.3f, 1f, 3.8f),
                        new TextPositionTween(new Vector3(0, 50f), Vector3.zero, 3.8f)
                    ),
                    0.7f,
                    new TextEffectPackage(
                        new TextColorTween(new Color(1f, 0.2f, 0.2f, 1f), new Color(1f, 0.5f, 0.5f, 0f), 3f)
                    )
                );
		}
		      
        IxnoVex.IapController.instance.buy(sku);
    }
}
