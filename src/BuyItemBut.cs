/*
 * Shop item button. On release it plays a click, stores its FarmItem as BuyItemTab's chosen item,
 * and refreshes that tab to show the price, description and owned state.
 */
using UnityEngine;

using DarkTonic.MasterAudio;

public class BuyItemBut : MonoBehaviour {

    public FarmItem item;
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
            BuyItemTab.instance.chosenItem = item;
            BuyItemTab.instance.Refresh();
        }
    }
}
