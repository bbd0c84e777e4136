/*
 * Handles the login buttons. Each button is set to a LoginType; on release it plays a click and
 * records in the static newAccount flag whether this path counts as a new account. It then hides
 * its panel, shows the loading indicator and calls the matching server login. Every path reports
 * to loginFinished. On success, that method copies the server's player info into SaveData and
 * passes the server message to ShephardInit.StartGame. On failure, it reopens the panel for a
 * device mismatch or a wrong password; any other error goes to the offline alert.
 */
using UnityEngine;

public class ShephardLogin : MonoBehaviour {
	public enum LoginType{Normal, FB, Google, Register, Recover};
	public LoginType type = LoginType.Normal;
	UISprite mySprite;
	public GameObject parentPanel;
	public GameObject registerPanel;
	public static bool newAccount = false;
	
	void Start(){
		mySprite = GetComponent<UISprite>();
	}
	
	public void OnPress(bool pressed){
		// Only the non-Normal buttons darken while held; Normal never changes its sprite colour.
		if(pressed){ 
			if(type != LoginType.Normal)
				mySprite.color = Color.gray;
		}else{
			if(type != LoginType.Normal)
				mySprite.color = Color.white;
			DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
			
			// Recover signs into an existing account, so like Normal it skips the password panel
			// that StartGame shows for new accounts.
			if(type == LoginType.Normal || type == LoginType.Recover)
				newAccount = false;
			else
				newAccount = true;
			
			if(type == LoginType.Normal){
				// A null name falls back to "Shepherd" before the quick login is sent.
				if(SaveData.instance.playerName == null)
					SaveData.instance.playerName = "Shepherd";
				parentPanel.SetActive(false);
				Loading.Show();
				ElbeTix.GameServer.qlogin(SaveData.instance.playerName, SystemSettings.SettingData.instance.language, loginFinished);
			}
			if(type == LoginType.FB){
				// The suffix runs from 1001 to 9998, because Random.Range excludes its int
				// maximum.
				SaveData.instance.playerName = "Shepherd" + Random.Range(1001, 9999).ToString();
				parentPanel.SetActive(false);
				Loading.Show();
				ElbeTix.GameServer.loginFB(SystemSettings.SettingData.instance.language, loginFinished);
			}
			if(type == LoginType.Google){
				SaveData.instance.playerName = "Shepherd" + Random.Range(1001, 9999).ToString();
				parentPanel.SetActive(false);
				Loading.Show();
				ElbeTix.GameServer.loginGoogle(SystemSettings.SettingData.instance.language, loginFinished);
			}
			if(type == LoginType.Recover){
				// With an ID shorter than 9 characters or an empty password the tap does nothing
				// and the panel stays open. Otherwise the ID and password are sent joined into one
				// string.
				if(RecoverPanel.instance.id.value.Length < 9)
					return;
				if(RecoverPanel.instance.pass.value.Length < 1)
					return;
				parentPanel.SetActive(false);
				Loading.Show();
				ElbeTix.GameServer.rlogin(RecoverPanel.instance.id.value + RecoverPanel.instance.pass.value, SystemSettings.SettingData.instance.language, loginFinished);
			}
			if(type == LoginType.Register){
				SaveData.instance.playerName = "Dragoon" + Random.Range(1001, 9999).ToString();
				parentPanel.SetActive(false);
				Loading.Show();
				// Deleting "log" means the next boot shows the new-account panel instead of the
				// normal login.
				if(PlayerPrefs.HasKey("log"))
					PlayerPrefs.DeleteKey("log");
				ElbeTix.GameServer.qlogin(SaveData.instance.playerName, SystemSettings.SettingData.instance.language, loginFinished);
			}
		}
	}
	
	void loginFinished(string error, string message){
		if(error != null){
			Loading.Hide();
			// On a device mismatch the panel is reopened and the boot screen swaps to the
			// new-account panel.
			if(error == "Device not matched"){
				TextEffect.Notice(TextLocalization.Language.text("deviceErr"));
				parentPanel.SetActive(true);
				ShephardInit.instance.normalLogin.SetActive(false);
				ShephardInit.instance.newAccount.SetActive(true);
			}else if(error == "Incorrect ID/Password"){ 
				TextEffect.Notice(TextLocalization.Language.text("passErr"));
				parentPanel.SetActive(true);
			}else
				ShephardInit.OfflineStart("login:" + error);
			return;
		}
		SaveData.instance.playerName = ElbeTix.GameServer.playerInfo.nick;
		SaveData.instance.playerID = ElbeTix.GameServer.playerInfo.pid;
		SaveData.instance.fbID = ElbeTix.GameServer.playerInfo.fbID;
		SaveData.instance.googleID = ElbeTix.GameServer.playerInfo.googleID;
		ShephardInit.StartGame(message);
	}
}
