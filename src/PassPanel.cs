/*
 * Shows the player's id and password, and can save a screenshot to the gallery, with a notice when
 * the save succeeds.
 */
using UnityEngine;

using ElbeTix;
using TextLocalization;

public class PassPanel : MonoBehaviour {
	public UILabel id;
	public UILabel pass;

	void OnEnable(){
		id.text = GameServer.playerInfo.pid;
		pass.text = GameServer.playerInfo.pass;
	}

	public void SaveToGallery(){
		SA_Singleton<UM_Camera>.instance.OnImageSaved += OnImageSaved;
		SA_Singleton<UM_Camera>.instance.SaveScreenshotToGallery();
	}

	void OnImageSaved(UM_ImageSaveResult result) {

		// Unsubscribing first means each save call produces one notice.
		SA_Singleton<UM_Camera>.instance.OnImageSaved -= OnImageSaved;

		if(result.IsSucceeded) {
			TextEffect.Notice(Language.text("passSaved"));
		} else {
		}
	}
}
