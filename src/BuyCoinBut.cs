/*
 * Coin pack button that darkens while held. On release it plays a click and writes its gemCost
 * into the shared BuyCoinTab, whose exchange later spends that amount.
 */
using UnityEngine;

using DarkTonic.MasterAudio;

public class BuyCoinBut : MonoBehaviour {


    public int gemCost;

    private UISprite mySprite;
	// Use this for initialization
	void Start () {
        mySprite = GetComponent<UISprite>();
	}

    void OnPress(bool pressed)
    {
        if (pressed)
            mySprite.color = Color.gray;
        else
        {
            MasterAudio.PlaySoundAndForget("Click");
            mySprite.color = Color.white;
            BuyCoinTab.instance.priceLabel.text = gemCost.ToString("N0");
            BuyCoinTab.instance.gemCost = gemCost;            
        }
    }
}
