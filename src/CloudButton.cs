using UnityEngine;

public class CloudButton : MonoBehaviour {

	public bool on;

	UISprite mySprite;
	void Start(){
		mySprite = GetComponent<UISprite>();
		on = SystemSettings.SettingData.instance.cloudSave == 1;
		mySprite.color = on ? Color.white : Color.grey;
	}

	/// <summary>
	/// A release turns the cloud load at login on or off (grey while off) and saves the choice.
	/// </summary>
	void OnPress( bool pressed ){
		if( pressed ){
			mySprite.color = Color.grey;
		} else {
			DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
			on = !on;
			SystemSettings.SettingData.instance.cloudSave = on ? 1 : 0;
			mySprite.color = on ? Color.white : Color.grey;
			SaveData.save();
		}
	}
}
