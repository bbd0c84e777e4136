/*
 * Shows the button grey while held, then on release plays a click and passes its confirm value to
 * the shared confirmation window.
 */
using UnityEngine;

public class ConfirmationButton : MonoBehaviour {

	public bool confirm;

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
			ConfirmationWindow.Confirm( confirm );
		}
	}
}
