/*
 * Greys the sprite while held, and on release plays a click and flips the linked fade bar between
 * showing and hiding.
 */
using UnityEngine;

public class FadeButton : MonoBehaviour {

	public FadeInOut fadeBar;

	UISprite mySprite;
	void Start(){
		mySprite = GetComponent<UISprite>();
	}
	void OnPress( bool pressed ){
		if( pressed ){
			mySprite.color = Color.gray;
		} else {
			mySprite.color = Color.white;
			DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
			fadeBar.Toggle();
		}
	}
}
