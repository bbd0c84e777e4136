using UnityEngine;

public class CloudButton : MonoBehaviour {

	public bool on;

	UISprite mySprite;
	void Start(){
		mySprite = GetComponent<UISprite>();
	}

	/// <summary>
	/// On release it only plays the click. The sprite is not reset to white and the on field is not
	/// used.
	/// </summary>
	void OnPress( bool pressed ){
		if( pressed ){
			mySprite.color = Color.grey;
		} else {
			DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
		}
	}
}
