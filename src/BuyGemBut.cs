/*
 * Gem pack button holding a store SKU. On release it copies its SKU and price text into the shared
 * BuyGemTab, which performs the purchase.
 */
using UnityEngine;

using DarkTonic.MasterAudio;
using IxnoVex;

public class BuyGemBut : MonoBehaviour {

    public string sku;
    private UISprite mySprite;
    public string priceString = string.Empty;

	// Use this for initialization
	void Start () {
        mySprite = GetComponent<UISprite>();
        string price = IxnoVex.IapController.instance.getPriceString(sku);
        // A price string of one character or less is treated as unavailable, and the field keeps
        // its empty default.
        if (price.Length > 1)
            priceString = price;
	}

    void OnPress(bool pressed)
    {
        if (pressed)
            mySprite.color = Color.gray;
        else
        {
            MasterAudio.PlaySoundAndForget("Click");
            mySprite.color = Color.white;
            BuyGemTab.instance.priceLabel.text = priceString;
            BuyGemTab.instance.sku = sku;
        }
    }
}
