/*
 * The mahjong game's start, beside P5DemoInit (which loads the language): restores the local save
 * (applying its sound volumes) and the table skins, logs the device in to the game server as the
 * sheep game's Normal login does, fills MjSave from the server's stats and nick ("name|title"),
 * then opens the lobby HUD.
 */
using UnityEngine;
using ElbeTix;

public class MjStart : MonoBehaviour {

	void Awake() {
		MjSave.load();
		SystemSettings.SoundSettings.updateVolume();
		TelroTro.AdsController.init("YOUR_AD_APP_ID_2");
	}

	void Start() {
		AndroidQuitDialog.SetActive(true);
		MjTextureController.instance.SetWallpaper(MjSave.instance.wallpaper);
		MjTextureController.instance.SetTile(MjSave.instance.tileback);
		GameServer.setGame("YOUR_MAHJONG_GAME_ID");
		GameServer.updatePKey(OnKeyUpdated);
	}

	void OnKeyUpdated(string error, string message) {
		if (error == null) {
			MibeRel.TcpNetwork.instance.setkey();
		}
		Login(true);
	}

	void Login(bool retry) {
		if (!retry) {
			return;
		}
		// A new device gets a random name; the server's nick replaces it.
		if (MjSave.instance.playerName.Length == 0) {
			MjSave.instance.playerName = "MjPlayer" + Random.Range(1001, 9999).ToString();
		}
		Loading.Show();
		GameServer.qlogin(MjSave.instance.playerName, "tw", OnLogin);
	}

	void OnLogin(string error, string message) {
		Loading.Hide();
		if (error != null) {
			ConfirmationWindow.Create(TextLocalization.Language.text("offline"), Login);
			return;
		}
		if (message != null && message.Length > 0) {
			TextLocalization.Language.appendLanguage(message);
		}
		MjSave.UpdateStats(GameServer.playerStats, GameServer.playerInfo.nick);
		MjHUD.instance.Init();
	}
}
