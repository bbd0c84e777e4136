/*
 * Runs the boot and login screen. Awake picks a text language from the system language, loads the
 * save, loads that language's text, sets the logo and registers the game and ads. Start begins a
 * server version check and a key update. When the key update returns, pKeyUpdated shows either the
 * returning-player login or the new-account panel, depending on the "log" PlayerPrefs key. After
 * login, ShephardLogin calls StartGame or OfflineStart through the static instance. StartGame may
 * wait for the password panel, then waits for the cloud save to finish loading. It then opens
 * scene 3 when the tutorial stage is 0 and scene 2 otherwise.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShephardInit : MonoBehaviour {
	
	public UILabel idLabel;
	public static int versionCode = 2;
	public static ShephardInit instance;
	int textLoading = 0;
	string languageFile;
	public SpriteRenderer logo;
	public Sprite[] logoMat = new Sprite[3];
	public GameObject offlineAlert;
	public GameObject oldVerAlert;
	public GameObject normalLogin;
	public GameObject newAccount;
	public GameObject passPanel;
	public ShephardLogin fblogin;
	bool keyUpdated;
	public UILabel errorLabel;
	
	void Awake(){
		instance = this;
		Time.timeScale = 1f;
		Application.targetFrameRate = 60;
		// All three Chinese variants map to "zh-tw", and any language not listed falls back to
		// "en". The choice also names the text resource loaded below.
		if(Application.systemLanguage == SystemLanguage.ChineseTraditional || Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified)
			SystemSettings.SettingData.instance.language = "zh-tw";
		else if(Application.systemLanguage == SystemLanguage.Japanese)
			SystemSettings.SettingData.instance.language = "jp";
		else
			SystemSettings.SettingData.instance.language = "en";
		SaveData.load();
		TextLocalization.Language.loadFromResources("Text/" + SystemSettings.SettingData.instance.language);
		
		// Only "jp" and "zh-tw" swap the logo, so English keeps the sprite already set on the
		// renderer.
		if(SystemSettings.SettingData.instance.language == "jp")
			logo.sprite = logoMat[0];
		else if(SystemSettings.SettingData.instance.language == "zh-tw")
			logo.sprite = logoMat[1];
		
		ElbeTix.GameServer.setGame("YOUR_GAME_ID");
		string id = "YOUR_AD_APP_ID_1";
		id = "YOUR_AD_APP_ID_2";
		TelroTro.AdsController.init(id);
	}	
	
	void OnIapInited(string error, string message){
	}
	
	
	void Start () {
		AndroidQuitDialog.SetActive(true);
		SystemSettings.SoundSettings.updateVolume();
		StartCoroutine(VersionChecker("YOUR_GAME_ID"));
		keyUpdated = false;
		ElbeTix.GameServer.updatePKey(pKeyUpdated);
	}
	
	void pKeyUpdated(string error, string message){
		// keyUpdated is set and the login panels appear even when the key update reports an error;
		// only a successful update pushes the key to the TCP network.
		if(error == null){
			MibeRel.TcpNetwork.instance.setkey();
		}
		keyUpdated = true;
		if(PlayerPrefs.HasKey("log")){
			idLabel.text = (SaveData.instance.playerID == null || SaveData.instance.playerID == string.Empty)? string.Empty : "ID " + SaveData.instance.playerID;
			normalLogin.SetActive(true);
			newAccount.SetActive(false);
		}else{
			normalLogin.SetActive(false);
			newAccount.SetActive(true);
			idLabel.text = string.Empty;
		}
	}
	
	IEnumerator VersionChecker(string gameID) {
        WWWForm form = new WWWForm();
		form.AddField("game", gameID);
		WWW wwwPost = new WWW("http://www.gamestudio.example/versionCheck.php", form);
        yield return wwwPost;
		if(wwwPost.error == null){
			int currentVer = 0;
			// A reply that does not parse leaves currentVer at 0, so no alert is shown. For
			// example, a reply of "3" is greater than versionCode 2, so the login root is hidden
			// and the outdated-version alert is shown.
			int.TryParse(wwwPost.text, out currentVer);
			Debug.Log(currentVer);
			if(currentVer > versionCode){
				normalLogin.transform.parent.gameObject.SetActive(false);
				oldVerAlert.SetActive(true);
			}
		}
    }
	
	public static void StartGame(string languagefile){
		// An empty message appends no text.
		if(languagefile.Length > 0)
			TextLocalization.Language.appendLanguage(languagefile);
		
		SaveData.UpdateStats(ElbeTix.GameServer.playerStats);
		
		// New accounts set by ShephardLogin see the password panel first, and the flag is reset so
		// this happens only once.
		if(ShephardLogin.newAccount){
			ShephardLogin.newAccount = false;
			instance.StartCoroutine(instance.showPass());
		}else
			instance.StartCoroutine(instance.StartGameC());
	}
	
	public static void OfflineStart(string error){
		Loading.Hide();
		instance.offlineAlert.SetActive(true);
	}
	
	IEnumerator showPass(){
		Loading.Hide();
		passPanel.SetActive(true);
		
		// The first yield gives the panel a frame before polling starts. The loop then waits until
		// something deactivates passPanel.
		yield return null;
		while(passPanel.activeSelf)
			yield return null;
		
		yield return null;
		StartCoroutine (StartGameC ());
	}
	
	IEnumerator StartGameC(){
		SaveData.CloudLoad();
		
		// SaveData.cloudLoading is polled every frame, so the scene change waits for CloudLoad to
		// finish.
		while(SaveData.cloudLoading)
			yield return null;
		yield return null;
		if(SaveData.instance.tutorialStage == 0){
			SceneController.ChangeScene(3, true);
		}else{
			SceneController.ChangeScene(2, true);
		}
	}
	
	void OnDisable(){
		instance = null;
	}
	
	public void LoadLevel(){
		if(SaveData.instance.tutorialStage == 0){
			SceneController.ChangeScene(3, true);
		}else{
			SceneController.ChangeScene(2, true);
		}
	}
	
	public void Restart(){
		ElbeTix.GameServer.Release();
		TextEffect.Release();
		// The static instance is dropped before scene 0 reloads, and Awake sets it again there.
		instance = null;
		Application.LoadLevel(0);
	}
	
	public void DownloadNewVersion(){
		Application.OpenURL("http://www.gamestudio.example/getGame.php?game=shepherdsaga2");
	}
	
	IEnumerator reset(){
		yield return null;
		Application.LoadLevel(0);
	}
}
