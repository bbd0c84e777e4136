/*
 * Nametag option button: pressing tints the sprite grey, and releasing plays a click and passes on
 * to the parent's SysSettingPanel.
 */
using UnityEngine;

public class NametagOptionButt : MonoBehaviour {

	public int on;
	
	private UISprite mySprite;
	// Use this for initialization
	void Start () {
		mySprite = GetComponent<UISprite>();
	}

	void OnPress(bool pressed){
		if(pressed)
			mySprite.color = Color.grey;
		else{
			DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
			transform.parent.GetComponent<SysSettingPanel>().setNametag(on);
		}
	}
}
