/*
 * Acts on release. With a Google Play player it shows the achievements screen. Otherwise it logs
 * in and, on success, copies every achievement's unlocked state into TrophyClass.list before
 * showing that screen.
 */
using UnityEngine;

public class TrophyButton : MonoBehaviour {
	
	void OnPress(bool pressed){
		if(pressed){
			return;
		}
		DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
		if(GooglePlayManager.instance.player != null){
			GooglePlayManager.instance.ShowAchievementsUI();
		}else{
			ElbeTix.GameServer.loginGoogle(SystemSettings.SettingData.instance.language,OnGoogleLoginComplete);
		}
	}
	
	private void OnGoogleLoginComplete(string error, string message){
		if(error==null){
			for(int i=0; i<TrophyClass.list.Length; i++){
				GPAchievement ga = GooglePlayManager.instance.GetAchievement(((TrophyEnum)i).getName());
				TrophyClass.list[i].unlocked = ga.state==GPAchievementState.STATE_UNLOCKED;
			}
			GooglePlayManager.instance.ShowAchievementsUI();
		}
	}

}
