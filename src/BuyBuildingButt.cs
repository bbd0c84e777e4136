/*
 * Button for one building type in the buy tab. Pressing greys it, and releasing restores its
 * colour, selects its type and refreshes the tab's price, time and description.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using ElbeTix;

public class BuyBuildingButt : MonoBehaviour {
	
	public string type;
	private UISprite mySprite;

	// Use this for initialization
	void Start () {
		mySprite = GetComponent<UISprite>();
	}
	
	void OnPress (bool pressed)
	{
		if(pressed){ mySprite.color = Color.gray; return; }
		MasterAudio.PlaySoundAndForget("Click");
		mySprite.color = Color.white;
		BuyBuildingTab.instance.chosenItem = type;
		BuyBuildingTab.instance.Refresh();
	}
}
