/*
 * A press-and-release button that, after a confirmation, queues a fixed run of tutorial dialogs
 * chosen by type; for questlog it instead shows the current mission's group and name. The sprite
 * turns grey while pressed, and dragging cancels the press so the release does nothing.
 */
using UnityEngine;

public class ReplayButton : MonoBehaviour {
	/// <summary>
	/// Chooses which dialog set OnDialog queues.
	/// </summary>
	public ReplayEnum type;

	UISprite mySprite;
	/// <summary>
	/// True from the press until the release or a drag; only a release with this still set opens
	/// the confirmation.
	/// </summary>
	bool ispressing;

	void Start(){
		mySprite = GetComponent<UISprite>();
	}

	/// <summary>
	/// Resets the tint and clears the press, so a drag across the button is not read as a tap.
	/// </summary>
	void OnDrag(){
		if(ispressing){
			mySprite.color = Color.white;
			ispressing = false;
		}
	}

	void OnPress(bool pressed){

		if(pressed){
			mySprite.color = Color.grey;
			ispressing = true;
		}else{
			// The release always restores white, even when a drag has already done so.
			mySprite.color = Color.white;
			if(ispressing){
				DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
				//open dialog
				ConfirmationWindow.Create(TextLocalization.Language.text("confirmReplay"), this.OnDialog);

			}
			ispressing = false;
		}
	}

	/// <summary>
	/// A declined confirmation adds no dialogs.
	/// </summary>
	void OnDialog(bool confirm){
		if(confirm){
			// Each case adds its dialogs in the order shown. The sets include the hints MissionTab
			// shows per stage: for example, tut2 ends with B027, the stage 2 hint, and tut3 ends
			// with B035 and B036, the hint for stages 3 to 5.
			switch(type){
			case ReplayEnum.tut1:
				DialogWindow.Add(TextLocalization.Language.dialog("B001", null));
				DialogWindow.Add(TextLocalization.Language.dialog("B002", null));
				DialogWindow.Add(TextLocalization.Language.dialog("B003", null));
				DialogWindow.Add(TextLocalization.Language.dialog("B004", null));
				DialogWindow.Add(TextLocalization.Language.dialog("B005", null));
				DialogWindow.Add(TextLocalization.Language.dialog("B006", null));
				DialogWindow.Add(TextLocalization.Language.dialog("B007", null));
				DialogWindow.Add(TextLocalization.Language.dialog("B008", null));
				DialogWindow.Add(TextLocalization.Language.dialog("B009", null));
				DialogWindow.Add(TextLocalization.Language.dialog("B010", null));
				DialogWindow.Add(TextLocalization.Language.dialog("B011", null));
				DialogWindow.Add(TextLocalization.Language.dialog("B012", null));
				break;
			case ReplayEnum.tut2:
				DialogWindow.Add(TextLocalization.Language.dialog("B020", null));
				DialogWindow.Add(TextLocalization.Language.dialog("B021", null));
				DialogWindow.Add(TextLocalization.Language.dialog("B022", null));
				DialogWindow.Add(TextLocalization.Language.dialog("B023", null));
				DialogWindow.Add(TextLocalization.Language.dialog("B024", null));
				DialogWindow.Add(TextLocalization.Language.dialog("B025", null));
				DialogWindow.Add(TextLocalization.Language.dialog("B026", null));
				DialogWindow.Add(TextLocalization.Language.dialog("B027", null));
				break;
			case ReplayEnum.tut3:
				DialogWindow.Add(TextLocalization.Language.dialog("B028", null));
				DialogWindow.Add(TextLocalization.Language.dialog("B030", null));
				DialogWindow.Add(TextLocalization.Language.dialog("B033", null));
				DialogWindow.Add(TextLocalization.Language.dialog("B034", null));
				DialogWindow.Add(TextLocalization.Language.dialog("B035", null));
				DialogWindow.Add(TextLocalization.Language.dialog("B036", null));
				break;
			case ReplayEnum.tut4:
				DialogWindow.Add(TextLocalization.Language.dialog("B037", null));
				DialogWindow.Add(TextLocalization.Language.dialog("B038", null));
				DialogWindow.Add(TextLocalization.Language.dialog("B041", null));
				DialogWindow.Add(TextLocalization.Language.dialog("B042", null));
				DialogWindow.Add(TextLocalization.Language.dialog("B043", null));
				DialogWindow.Add(TextLocalization.Language.dialog("B044", null));
				DialogWindow.Add(TextLocalization.Language.dialog("B045", null));
				break;
			case ReplayEnum.tut5:
				DialogWindow.Add(TextLocalization.Language.dialog("B046", null));
				DialogWindow.Add(TextLocalization.Language.dialog("B047", null));
				DialogWindow.Add(TextLocalization.Language.dialog("B048", null));
				DialogWindow.Add(TextLocalization.Language.dialog("B049", null));
				break;
			case ReplayEnum.tut6:
				DialogWindow.Add(TextLocalization.Language.dialog("B050", null));
				DialogWindow.Add(TextLocalization.Language.dialog("B067", null));
				DialogWindow.Add(TextLocalization.Language.dialog("B068", null));
				DialogWindow.Add(TextLocalization.Language.dialog("B069", null));
				DialogWindow.Add(TextLocalization.Language.dialog("B080", null));
				DialogWindow.Add(TextLocalization.Language.dialog("B081", null));
				break;
			case ReplayEnum.questlog:
				// With no current mission, the questlog replay shows nothing.
				if(SaveData.instance.currentMission != ShepherdMissionEnum.none){
					// The same groups as MissionTab and ShepherdMission.Generate.
					string largeMission = "growMission";
					if(SaveData.instance.currentMission <= ShepherdMissionEnum.coin5k)
						largeMission = "coinMission";
					else if(SaveData.instance.currentMission > ShepherdMissionEnum.sellCheese5)
						largeMission = "breedMission";
					else if(SaveData.instance.currentMission > ShepherdMissionEnum.evolve15)
						largeMission = "productMission";
					// A059 and A060 each receive the localized group or mission name as an
					// argument.
					DialogWindow.Add(TextLocalization.Language.dialog("A059", TextLocalization.Language.text(largeMission), null));
					DialogWindow.Add(TextLocalization.Language.dialog("A060", TextLocalization.Language.text(SaveData.instance.currentMission.ToString()), null));
				}
				break;
			}
		}
	}
}
