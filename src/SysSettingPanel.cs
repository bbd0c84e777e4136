/*
 * Holds pending sound, music, language and nametag choices and commits them together. OnEnable
 * loads the stored values into the sliders and button highlights, and the child buttons change the
 * pending choices. applySettings writes the choices to SettingData, reloads localized text,
 * updates the nametag display and saves.
 */
using UnityEngine;

public class SysSettingPanel : MonoBehaviour {

	public UISlider soundBar;
	public UISlider musicBar;
	
	public UISprite[] langButtons = new UISprite[3];
	public UISprite[] nametagButtons = new UISprite[2];
	
	private string language;
	private int nametag;

	void OnEnable () {
		soundBar.value = SystemSettings.SettingData.instance.sfxVolume;
		musicBar.value = SystemSettings.SettingData.instance.musicVolume;
		chooseLanguage(SystemSettings.SettingData.instance.language);
		setNametag(SystemSettings.SettingData.instance.nametag);
	}	
	
	public void chooseLanguage(string lang){
		language = lang;
		// Unknown codes keep index 0, so the zh-tw button is highlighted for them. The chosen
		// button turns white and the others grey.
		int chosen = 0;
		if(lang=="zh-tw")
			chosen = 0;
		if(lang=="jp")
			chosen = 1;
		if(lang=="en")
			chosen = 2;
		for(int i=0; i<langButtons.Length; i++){
			langButtons[i].color = chosen==i?Color.white:Color.grey;
		}
	}
	
	/// <summary>
	/// The value is used as the button index, so 0 and 1 highlight a button and any other value
	/// greys both.
	/// </summary>
	public void setNametag(int on){
		nametag = on;
		for(int i=0; i<nametagButtons.Length; i++){
			nametagButtons[i].color = on==i?Color.white:Color.grey;
		}
	}

	/// <summary>
	/// Applies the slider values to the sound settings without storing them in SettingData.
	/// </summary>
	public void applyMusic(){
		SystemSettings.SoundSettings.updateVolume(soundBar.value,musicBar.value);
	}
	
	public void applySettings(){
		SystemSettings.SettingData.instance.sfxVolume = soundBar.value;
		SystemSettings.SettingData.instance.musicVolume = musicBar.value;
		SystemSettings.SettingData.instance.language = language;
		SystemSettings.SoundSettings.updateVolume();
		
		TextLocalization.Language.setLanguage(((TextAsset)Resources.Load("Text/"+language)).text);
		ElbeTix.GameServer.SetLang(language);
		ElbeTix.GameServer.getLanguage(OnLanguageLoaded);
		
		SystemSettings.SettingData.instance.nametag = nametag;
		FarmController.instance.SetNameTagDisplay(SystemSettings.SettingData.instance.nametag == 1);

		SaveData.save();
		
	}
	
	/// <summary>
	/// UpdateLocalized is broadcast from the root even when the server text fails, so labels still
	/// get the bundled file set in applySettings.
	/// </summary>
	private void OnLanguageLoaded(string error, string message){
		if(error==null)
			TextLocalization.Language.appendLanguage(message);
		transform.root.BroadcastMessage("UpdateLocalized",SendMessageOptions.DontRequireReceiver);
	}
	
	void OnDisable () {
		SystemSettings.SoundSettings.updateVolume();
	}
}
