/*
 * Shows the server's current mission with its progress and its coin and XP rewards, and lets the
 * player claim it. Claiming reports the mission to the server, credits the coin reward locally and
 * shows notices. It then queries mission 0 and, when that reply arrives, redraws by calling
 * OnEnable again.
 */
using UnityEngine;
using ElbeTix;
using System.Text;

public class P5UI_310_Mission : MonoBehaviour {

	public UIWidget myButton;
	public UILabel m_MissionInfo;
	public UILabel CoinValue;
	public UILabel ExpValue;
	
	public GameObject m_DailyButton;
	public GameObject m_ReceiveButton;
	
	void OnDisable () {
		NguiUtil.TweenSize(myButton, 1, 8, true);
	}
	void OnEnable () {
		NguiUtil.TweenSize(myButton, 1.25f, 8, true);
		
		// With a mission id of 0, the text, coin label and claim button are all hidden.
		if(GameServer.LastMission.missionID == 0)
		{
			m_MissionInfo.text = string.Empty;
			CoinValue.gameObject.SetActive(false);
			m_ReceiveButton.SetActive(false);
		}
		else
		{
			CoinValue.gameObject.SetActive(true);
			m_ReceiveButton.SetActive(true);
			
			Mission mission = GameServer.LastMission;
			// Caps the shown progress at the goal, so 12 of 10 shows as (10/10).
			if(mission.complete > mission.count){
				mission.complete = mission.count;
			}			
			
			StringBuilder missionText = new StringBuilder();
			// Only the part of mName before the first '-' is used as the localization key.
			string[] parse = mission.mName.Split('-');
			missionText.Append(TextLocalization.Language.text(parse[0])).Append("\n(").Append(mission.complete).Append('/').Append(mission.count).Append(')');
			m_MissionInfo.text = missionText.ToString();

			CoinValue.text = StringFunction.MjCoinString(mission.coin);
			
			ExpValue.text = mission.xp.ToString("N0");
			
			m_ReceiveButton.SetActive(mission.complete >= mission.count);
		}
	}
	
	public void Collect(){
		// Nothing is sent unless a mission exists and its goal is met, the same condition that
		// shows the claim button.
		if(GameServer.LastMission.missionID == 0)return;		
		if(GameServer.LastMission.complete < GameServer.LastMission.count)return;
		
		Loading.Show();
		GameServer.missionQuery(GameServer.LastMission.missionID, OnMissionReport);
	}
	
	void OnMissionReport(string error, string message)
	{
		// On error the loading indicator is hidden and no reward is credited.
		if(error != null) { Loading.Hide(); return; }
		
		MjSave.earnCurrency(InGameCurrency.coin, ElbeTix.GameServer.LastMission.coin);

		Mission mission = GameServer.LastMission;
		
		TextEffect.Notice(TextLocalization.Language.text("earn") + "[0000D4]" + mission.xp.ToString("N0") + " [FF0000]XP");
		TextEffect.Notice(TextLocalization.Language.text("earn") + "[0000D4]" + StringFunction.MjCoinString(mission.coin) + "[-] " + TextLocalization.Language.text("coin"));
		
		GameServer.missionQuery(0, OnMissionLoaded);
	}
	
	void OnMissionLoaded(string error, string message)
	{
		Loading.Hide();
		
		OnEnable();
	}
}
