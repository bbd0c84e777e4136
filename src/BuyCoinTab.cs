/*
 * Gem-to-coin exchange panel reached through a static instance set in Awake. Buttons write the
 * chosen gemCost here. confirmBuy asks for confirmation, OnDialogue requests the exchange from the
 * server, and OnTransactionCompleted deducts the gems locally and credits the coin count the
 * server returned.
 */
using UnityEngine;
using ZalladexTools;
using ElbeTix;

using DarkTonic.MasterAudio;

public class BuyCoinTab : MonoBehaviour {

    public static BuyCoinTab instance;

    public UILabel priceLabel;
    public int gemCost;

	void Awake () {
        instance = this;
        priceLabel.text = gemCost.ToString("N0");
	}

    public static void OnTransactionCompleted(string error, string message)
    {
        if (error != null)
        {
            // Errors are dropped without a notice, and nothing is paid or credited.
            return;
        }

        // Reads instance.gemCost when the reply arrives, not when the request was sent.
        SaveData.pay(new ItemCost(InGameCurrency.gem, instance.gemCost));
        // The server message is parsed as the coin amount, so "500" credits 500 coins. A
        // non-numeric message makes int.Parse throw after the gems were already deducted.
        SaveData.earnCurrency(InGameCurrency.coin, int.Parse(message));

        TextEffect.PlayOnQueueAndForget(
            message + " Coin Received",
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

    public void confirmBuy()
    {
        ConfirmationWindow.Create(TextLocalization.Language.text("confirmBuy"), new GenericCallback<bool>(OnDialogue));
    }

    private void OnDialogue(bool result)
    {
        if (result)
        {
			// The popup only shows when the device reports some network, but the exchange request
			// is sent either way.
			if(Application.internetReachability != NetworkReachability.NotReachable){
			 TextEffect.PlayOnQueueAndForget(
            	"Gem => Coin",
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
         	   
            GameServer.currencyExchange("gem", "coin", gemCost, new ZallaDexProfileCallback(OnTransactionCompleted));
        }
    }
}
