/*
 * Makes a sprite act as a social button: pressing turns it grey, and releasing restores white,
 * plays the Click sound and calls the ShepherdProfile share or invite method chosen by type.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class SocialButton : MonoBehaviour {

	public ShepherdProfile myController;
	public FbSocialType type;
	UISprite mySprite;
	
	void Start () {
		mySprite = GetComponent<UISprite>();
	}

	void OnPress(bool pressed){
		if(pressed){
			mySprite.color = Color.gray;
		}else{
			mySprite.color = Color.white;
			MasterAudio.PlaySoundAndForget("Click");

			switch(type){
			case FbSocialType.share:
				myController.shareFB();
				break;
			case FbSocialType.invite:
				myController.reqFB();
				break;
			case FbSocialType.googleShare:
				myController.shareG();
				break;
			}


		}
	}

	public enum FbSocialType{
		share,
		invite,
		googleShare,
	}
}
