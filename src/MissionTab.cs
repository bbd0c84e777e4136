/*
 * Fills the mission tab each time it is shown. Replay buttons unlock by tutorial stage, and the
 * text shows either a tutorial hint chosen by stage or the current mission's group, name and
 * progress.
 */
using UnityEngine;
using System.Text;

public class MissionTab : MonoBehaviour {
	public UILabel missionText;

	public GameObject[] replayButtons = new GameObject[7];

	void OnEnable(){
		// The stage thresholds are 0, 2, 3, 7, 9 and 12, so at stage 7 buttons 0 to 3 are shown.
		replayButtons[0].SetActive(SaveData.instance.tutorialStage >= 0);
		replayButtons[1].SetActive(SaveData.instance.tutorialStage >= 2);
		replayButtons[2].SetActive(SaveData.instance.tutorialStage >= 3);
		replayButtons[3].SetActive(SaveData.instance.tutorialStage >= 7);
		replayButtons[4].SetActive(SaveData.instance.tutorialStage >= 9);
		replayButtons[5].SetActive(SaveData.instance.tutorialStage >= 12);

		if(SaveData.instance.currentMission == ShepherdMissionEnum.none){
			missionText.text = string.Empty;
			// A stage with no case here, such as 0 or 12 and above, leaves the text empty.
			switch(SaveData.instance.tutorialStage){
			case 1:
				missionText.text = TextLocalization.Language.dialog("B023", null).content;
				break;
			case 2:
				// "[000000]" is an NGUI color tag that turns the text black; the stage 1 text has
				// no tag.
				missionText.text = "[000000]"+TextLocalization.Language.dialog("B027", null).content;
				break;
			case 3:
			case 4:
			case 5:
				missionText.text = "[000000]"+TextLocalization.Language.dialog("B035", null).content + '\n'
					+ TextLocalization.Language.dialog("B036", null).content;
				break;
			case 6:
				missionText.text = "[000000]"+TextLocalization.Language.dialog("B042", null).content + '\n'
					+ TextLocalization.Language.dialog("B043", null).content;
				break;
			case 7:
				missionText.text = "[000000]"+TextLocalization.Language.dialog("B045", null).content;
				break;
			case 8:
				missionText.text = "[000000]"+TextLocalization.Language.dialog("B047", null).content;
				break;
			case 9:
				missionText.text = "[000000]"+TextLocalization.Language.dialog("B049", null).content;
				break;
			case 10:
				missionText.text = "[000000]"+TextLocalization.Language.dialog("B067", null).content;
				break;
			case 11:
				missionText.text = "[000000]"+TextLocalization.Language.dialog("B068", null).content;
				break;
			}
			replayButtons[6].SetActive(false);
		}else{
			string largeMission;
			// The groups rely on enum order: values up to coin5k are coin missions, up to evolve15
			// grow, up to sellCheese5 product, and the rest breed.
			if(SaveData.instance.currentMission <= ShepherdMissionEnum.coin5k)
				largeMission = "coinMission";
			else if(SaveData.instance.currentMission <= ShepherdMissionEnum.evolve15)
				largeMission = "growMission";
			else if(SaveData.instance.currentMission <= ShepherdMissionEnum.sellCheese5)
				largeMission = "productMission";
			else
				largeMission = "breedMission";
			StringBuilder sb = new StringBuilder("[000000]【");
			sb.Append(TextLocalization.Language.text(largeMission));
			sb.Append("】\n");
			sb.Append(TextLocalization.Language.text(SaveData.instance.currentMission.ToString()));
			// N0 adds group separators, so 12345 shows as "12,345" in an English culture, followed
			// by ShepherdMission.ProgressTotal.
			sb.Append("\n(").Append(SaveData.instance.missionProgress.ToString("N0")).Append('/').Append(ShepherdMission.ProgressTotal).Append(')');
			missionText.text = sb.ToString();
			// The quest log replay button is shown only while a mission is active.
			replayButtons[6].SetActive(true);
		}
	}
}
