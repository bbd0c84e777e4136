/*
 * Tracks the game's achievements and unlocks them through Google Play. list holds each
 * achievement's credit reward and unlocked flag, indexed by the integer value of its TrophyEnum,
 * and getName maps each value to its Google Play id. unlock needs network and a Google login;
 * without a login it starts one and remembers the trophy. OnGoogleLoginComplete then syncs every
 * flag from the service before retrying that trophy. A newly unlocked trophy shows two queued text
 * effects and is reported to Google Play.
 */
using UnityEngine;

public static class TrophyClass {

	/// <summary>
	/// Entries must stay in TrophyEnum order, since unlock and the login sync index this array by
	/// the enum's integer value. list.Length also bounds the sync loop.
	/// </summary>
	public static TrophyData[] list = new TrophyData[]{
		new TrophyData(TrophyEnum.achievement_001,10),
		new TrophyData(TrophyEnum.achievement_002,15),
		new TrophyData(TrophyEnum.achievement_003,20),
		new TrophyData(TrophyEnum.achievement_004,10),
		new TrophyData(TrophyEnum.achievement_005,15),
		new TrophyData(TrophyEnum.achievement_006,20),
		new TrophyData(TrophyEnum.achievement_007,10),
		new TrophyData(TrophyEnum.achievement_008,15),
		new TrophyData(TrophyEnum.achievement_009,20),
		new TrophyData(TrophyEnum.achievement_010,10),
		new TrophyData(TrophyEnum.achievement_011,15),
		new TrophyData(TrophyEnum.achievement_012,20),
		new TrophyData(TrophyEnum.achievement_013,10),
		new TrophyData(TrophyEnum.achievement_014,15),
		new TrophyData(TrophyEnum.achievement_015,20),
		new TrophyData(TrophyEnum.achievement_016,10),
		new TrophyData(TrophyEnum.achievement_017,15),
		new TrophyData(TrophyEnum.achievement_018,20),
		new TrophyData(TrophyEnum.achievement_019,40),
		new TrophyData(TrophyEnum.achievement_020,10),
		new TrophyData(TrophyEnum.achievement_021,15),
		new TrophyData(TrophyEnum.achievement_022,20),
		new TrophyData(TrophyEnum.achievement_023,10),
		new TrophyData(TrophyEnum.achievement_024,15),
		new TrophyData(TrophyEnum.achievement_025,20),
		new TrophyData(TrophyEnum.achievement_026,10),
		new TrophyData(TrophyEnum.achievement_027,15),
		new TrophyData(TrophyEnum.achievement_028,20),
		new TrophyData(TrophyEnum.achievement_029,10),
		new TrophyData(TrophyEnum.achievement_030,15),
		new TrophyData(TrophyEnum.achievement_031,20),
		new TrophyData(TrophyEnum.achievement_032,10),
		new TrophyData(TrophyEnum.achievement_033,15),
		new TrophyData(TrophyEnum.achievement_034,20),
		new TrophyData(TrophyEnum.achievement_035,40),
		new TrophyData(TrophyEnum.achievement_036,40),
		new TrophyData(TrophyEnum.achievement_037,40),
		new TrophyData(TrophyEnum.achievement_038,40),
		new TrophyData(TrophyEnum.achievement_039,40),
		new TrophyData(TrophyEnum.achievement_040,40),
		new TrophyData(TrophyEnum.achievement_041,10),
		new TrophyData(TrophyEnum.achievement_042,15),
		new TrophyData(TrophyEnum.achievement_043,20),
		new TrophyData(TrophyEnum.achievement_044,10),
		new TrophyData(TrophyEnum.achievement_045,10),
		new TrophyData(TrophyEnum.achievement_046,40),
		new TrophyData(TrophyEnum.achievement_047,40),
		new TrophyData(TrophyEnum.achievement_048,40),
		new TrophyData(TrophyEnum.achievement_049,40),
		new TrophyData(TrophyEnum.achievement_050,40),
		new TrophyData(TrophyEnum.achievement_051,40),
		new TrophyData(TrophyEnum.achievement_052,40),
		new TrophyData(TrophyEnum.achievement_053,40),
		new TrophyData(TrophyEnum.achievement_054,40),
		new TrophyData(TrophyEnum.achievement_055,10),
		new TrophyData(TrophyEnum.achievement_056,20),
		new TrophyData(TrophyEnum.achievement_057,10),
		new TrophyData(TrophyEnum.achievement_058,10),
		new TrophyData(TrophyEnum.achievement_059,20),
		new TrophyData(TrophyEnum.achievement_060,30),
		new TrophyData(TrophyEnum.achievement_061,40),
		new TrophyData(TrophyEnum.achievement_062,10),
		new TrophyData(TrophyEnum.achievement_063,30),
		new TrophyData(TrophyEnum.achievement_064,40),
		new TrophyData(TrophyEnum.achievement_065,40),
		new TrophyData(TrophyEnum.achievement_066,40),
		new TrophyData(TrophyEnum.achievement_067,40),
		new TrophyData(TrophyEnum.achievement_068,10),
		new TrophyData(TrophyEnum.achievement_069,15),
		new TrophyData(TrophyEnum.achievement_070,20),
		new TrophyData(TrophyEnum.achievement_071,10),
		new TrophyData(TrophyEnum.achievement_072,10),
		new TrophyData(TrophyEnum.achievement_073,30),
		new TrophyData(TrophyEnum.achievement_074,10),
		new TrophyData(TrophyEnum.achievement_075,20),
		new TrophyData(TrophyEnum.achievement_076,30),
		new TrophyData(TrophyEnum.achievement_077,40),
		new TrophyData(TrophyEnum.achievement_078,40),
		new TrophyData(TrophyEnum.achievement_079,40),
		new TrophyData(TrophyEnum.achievement_080,10),
		new TrophyData(TrophyEnum.achievement_081,10),
		new TrophyData(TrophyEnum.achievement_082,10),
		new TrophyData(TrophyEnum.achievement_083,10),
		new TrophyData(TrophyEnum.achievement_084,10),
		new TrophyData(TrophyEnum.achievement_085,10),
		new TrophyData(TrophyEnum.achievement_086,10),
		new TrophyData(TrophyEnum.achievement_087,10),
		new TrophyData(TrophyEnum.achievement_088,10)
	};

	/// <summary>
	/// Holds the trophy whose unlock started the pending login, so OnGoogleLoginComplete can retry
	/// it. Only the first such trophy is kept; later calls while the flag is set are dropped.
	/// </summary>
	private static TrophyEnum trophyToCheck;
	/// <summary>
	/// Set when unlock starts a Google login and not cleared in this class, so only the first
	/// unlock call without player info starts a login.
	/// </summary>
	public static bool requestedToLogin = false;
	
	/// <summary>
	/// Extension method, so callers write trophy.unlock(). It returns quietly when offline, when no
	/// Google player info exists, or when the trophy's flag is already set. Otherwise it sets the
	/// flag, shows the messages and reports the id.
	/// </summary>
	public static void unlock(this TrophyEnum trophy){
		// With no network the call is dropped, not queued, and no login is attempted.
		if(Application.internetReachability==NetworkReachability.NotReachable)
			return;
		// With no Google player info, a login starts only if none was requested before. Either way
		// this call ends here, and the trophy waits for the login callback.
		if(ElbeTix.GameServer.playerGoogleInfo==null){
			if(!requestedToLogin){
				requestedToLogin = true;
				TrophyClass.trophyToCheck = trophy;
				ElbeTix.GameServer.loginGoogle(SystemSettings.SettingData.instance.language,OnGoogleLoginComplete);
			}
			return;
		}
		// This check comes before anything is shown, so repeat calls for an unlocked trophy do
		// nothing.
		if(list[(int)trophy].unlocked)
			return;
		list[(int)trophy].unlocked = true;
		// The reward text joins a '+' char to the number, so a reward of 15 becomes "+15" followed
		// by the localized credit word.
		string credit = '+'+list[(int)trophy].creditReward.ToString()+TextLocalization.Language.text("credit");
		
		// Both messages are centred horizontally: the trophy name at 80% and the credit at 60% of
		// screen height. Each fades from transparent white to opaque red, grows from 0.3 to full
		// scale and slides down 50 units, with a duration of 3.8. It then fades to transparent
		// pink with a duration of 3.0.
		TextEffect.PlayOnQueueAndForget(
			TextLocalization.Language.text("earned",trophy.ToString()),
			120,
			new Vector3(Screen.width*0.5f,Screen.height*0.8f),
			new TextEffectPackage(
				new TextColorTween(new Color(1,1,1,0),new Color(1,0.2f,0.2f,1),3.8f),
				new TextScaleTween(0.3f,1,3.8f),
				new TextPositionTween(new Vector3(0,50,0),Vector3.zero,3.8f)
			),
			0.7f,
			new TextEffectPackage(
				new TextColorTween(new Color(1,0.2f,0.2f,1),new Color(1,0.5f,0.5f,0),3.0f)
			)
		);
		
		// Same effect as the message above, placed lower on screen and carrying the credit text.
		TextEffect.PlayOnQueueAndForget(
			credit,
			120,
			new Vector3(Screen.width*0.5f,Screen.height*0.6f),
			new TextEffectPackage(
				new TextColorTween(new Color(1,1,1,0),new Color(1,0.2f,0.2f,1),3.8f),
				new TextScaleTween(0.3f,1,3.8f),
				new TextPositionTween(new Vector3(0,50,0),Vector3.zero,3.8f)
			),
			0.7f,
			new TextEffectPackage(
				new TextColorTween(new Color(1,0.2f,0.2f,1),new Color(1,0.5f,0.5f,0),3.0f)
			)
		);
		// Reported under the id that getName gives for this enum value.
		GooglePlayManager.instance.UnlockAchievementById(trophy.getName());
		
	}
	
	public static void GameCenterInited(string error, string message){
		if(error==null){
			
		}
	}
	
	/// <summary>
	/// A failed login changes nothing and leaves the remembered trophy unretried. On success every
	/// flag in list takes the service's state, then unlock is retried for trophyToCheck. That retry
	/// still goes through the network and playerGoogleInfo checks, and with requestedToLogin left
	/// set it cannot start a second login.
	/// </summary>
	private static void OnGoogleLoginComplete(string error, string message){
		if(error==null){
			for(int i=0; i<list.Length; i++){
				// The loop index is cast to TrophyEnum, relying on the same
				// index-equals-enum-value rule as list.
				GPAchievement ga = GooglePlayManager.instance.GetAchievement(((TrophyEnum)i).getName());
				list[i].unlocked = ga.state==GPAchievementState.STATE_UNLOCKED;
			}
			// Because the sync above sets flags from the service, a trophy the service already
			// lists as unlocked stops at the unlocked check and shows no message.
			unlock(trophyToCheck);
		}
	}
	
	/// <summary>
	/// Extension method giving the Google Play achievement id. Each listed enum value maps to
	/// ACHIEVEMENT_ID_ followed by its three-digit number; for example, achievement_042 maps to
	/// ACHIEVEMENT_ID_042.
	/// </summary>
	public static string getName(this TrophyEnum trophy){
		switch(trophy){
		case TrophyEnum.achievement_001:
			return "ACHIEVEMENT_ID_001";
		case TrophyEnum.achievement_002:
			return "ACHIEVEMENT_ID_002";
		case TrophyEnum.achievement_003:
			return "ACHIEVEMENT_ID_003";
		case TrophyEnum.achievement_004:
			return "ACHIEVEMENT_ID_004";
		case TrophyEnum.achievement_005:
			return "ACHIEVEMENT_ID_005";
		case TrophyEnum.achievement_006:
			return "ACHIEVEMENT_ID_006";
		case TrophyEnum.achievement_007:
			return "ACHIEVEMENT_ID_007";
		case TrophyEnum.achievement_008:
			return "ACHIEVEMENT_ID_008";
		case TrophyEnum.achievement_009:
			return "ACHIEVEMENT_ID_009";
		case TrophyEnum.achievement_010:
			return "ACHIEVEMENT_ID_010";
		case TrophyEnum.achievement_011:
			return "ACHIEVEMENT_ID_011";
		case TrophyEnum.achievement_012:
			return "ACHIEVEMENT_ID_012";
		case TrophyEnum.achievement_013:
			return "ACHIEVEMENT_ID_013";
		case TrophyEnum.achievement_014:
			return "ACHIEVEMENT_ID_014";
		case TrophyEnum.achievement_015:
			return "ACHIEVEMENT_ID_015";
		case TrophyEnum.achievement_016:
			return "ACHIEVEMENT_ID_016";
		case TrophyEnum.achievement_017:
			return "ACHIEVEMENT_ID_017";
		case TrophyEnum.achievement_018:
			return "ACHIEVEMENT_ID_018";
		case TrophyEnum.achievement_019:
			return "ACHIEVEMENT_ID_019";
		case TrophyEnum.achievement_020:
			return "ACHIEVEMENT_ID_020";
		case TrophyEnum.achievement_021:
			return "ACHIEVEMENT_ID_021";
		case TrophyEnum.achievement_022:
			return "ACHIEVEMENT_ID_022";
		case TrophyEnum.achievement_023:
			return "ACHIEVEMENT_ID_023";
		case TrophyEnum.achievement_024:
			return "ACHIEVEMENT_ID_024";
		case TrophyEnum.achievement_025:
			return "ACHIEVEMENT_ID_025";
		case TrophyEnum.achievement_026:
			return "ACHIEVEMENT_ID_026";
		case TrophyEnum.achievement_027:
			return "ACHIEVEMENT_ID_027";
		case TrophyEnum.achievement_028:
			return "ACHIEVEMENT_ID_028";
		case TrophyEnum.achievement_029:
			return "ACHIEVEMENT_ID_029";
		case TrophyEnum.achievement_030:
			return "ACHIEVEMENT_ID_030";
		case TrophyEnum.achievement_031:
			return "ACHIEVEMENT_ID_031";
		case TrophyEnum.achievement_032:
			return "ACHIEVEMENT_ID_032";
		case TrophyEnum.achievement_033:
			return "ACHIEVEMENT_ID_033";
		case TrophyEnum.achievement_034:
			return "ACHIEVEMENT_ID_034";
		case TrophyEnum.achievement_035:
			return "ACHIEVEMENT_ID_035";
		case TrophyEnum.achievement_036:
			return "ACHIEVEMENT_ID_036";
		case TrophyEnum.achievement_037:
			return "ACHIEVEMENT_ID_037";
		case TrophyEnum.achievement_038:
			return "ACHIEVEMENT_ID_038";
		case TrophyEnum.achievement_039:
			return "ACHIEVEMENT_ID_039";
		case TrophyEnum.achievement_040:
			return "ACHIEVEMENT_ID_040";
		case TrophyEnum.achievement_041:
			return "ACHIEVEMENT_ID_041";
		case TrophyEnum.achievement_042:
			return "ACHIEVEMENT_ID_042";
		case TrophyEnum.achievement_043:
			return "ACHIEVEMENT_ID_043";
		case TrophyEnum.achievement_044:
			return "ACHIEVEMENT_ID_044";
		case TrophyEnum.achievement_045:
			return "ACHIEVEMENT_ID_045";
		case TrophyEnum.achievement_046:
			return "ACHIEVEMENT_ID_046";
		case TrophyEnum.achievement_047:
			return "ACHIEVEMENT_ID_047";
		case TrophyEnum.achievement_048:
			return "ACHIEVEMENT_ID_048";
		case TrophyEnum.achievement_049:
			return "ACHIEVEMENT_ID_049";
		case TrophyEnum.achievement_050:
			return "ACHIEVEMENT_ID_050";
		case TrophyEnum.achievement_051:
			return "ACHIEVEMENT_ID_051";
		case TrophyEnum.achievement_052:
			return "ACHIEVEMENT_ID_052";
		case TrophyEnum.achievement_053:
			return "ACHIEVEMENT_ID_053";
		case TrophyEnum.achievement_054:
			return "ACHIEVEMENT_ID_054";
		case TrophyEnum.achievement_055:
			return "ACHIEVEMENT_ID_055";
		case TrophyEnum.achievement_056:
			return "ACHIEVEMENT_ID_056";
		case TrophyEnum.achievement_057:
			return "ACHIEVEMENT_ID_057";
		case TrophyEnum.achievement_058:
			return "ACHIEVEMENT_ID_058";
		case TrophyEnum.achievement_059:
			return "ACHIEVEMENT_ID_059";
		case TrophyEnum.achievement_060:
			return "ACHIEVEMENT_ID_060";
		case TrophyEnum.achievement_061:
			return "ACHIEVEMENT_ID_061";
		case TrophyEnum.achievement_062:
			return "ACHIEVEMENT_ID_062";
		case TrophyEnum.achievement_063:
			return "ACHIEVEMENT_ID_063";
		case TrophyEnum.achievement_064:
			return "ACHIEVEMENT_ID_064";
		case TrophyEnum.achievement_065:
			return "ACHIEVEMENT_ID_065";
		case TrophyEnum.achievement_066:
			return "ACHIEVEMENT_ID_066";
		case TrophyEnum.achievement_067:
			return "ACHIEVEMENT_ID_067";
		case TrophyEnum.achievement_068:
			return "ACHIEVEMENT_ID_068";
		case TrophyEnum.achievement_069:
			return "ACHIEVEMENT_ID_069";
		case TrophyEnum.achievement_070:
			return "ACHIEVEMENT_ID_070";
		case TrophyEnum.achievement_071:
			return "ACHIEVEMENT_ID_071";
		case TrophyEnum.achievement_072:
			return "ACHIEVEMENT_ID_072";
		case TrophyEnum.achievement_073:
			return "ACHIEVEMENT_ID_073";
		case TrophyEnum.achievement_074:
			return "ACHIEVEMENT_ID_074";
		case TrophyEnum.achievement_075:
			return "ACHIEVEMENT_ID_075";
		case TrophyEnum.achievement_076:
			return "ACHIEVEMENT_ID_076";
		case TrophyEnum.achievement_077:
			return "ACHIEVEMENT_ID_077";
		case TrophyEnum.achievement_078:
			return "ACHIEVEMENT_ID_078";
		case TrophyEnum.achievement_079:
			return "ACHIEVEMENT_ID_079";
		case TrophyEnum.achievement_080:
			return "ACHIEVEMENT_ID_080";
		case TrophyEnum.achievement_081:
			return "ACHIEVEMENT_ID_081";
		case TrophyEnum.achievement_082:
			return "ACHIEVEMENT_ID_082";
		case TrophyEnum.achievement_083:
			return "ACHIEVEMENT_ID_083";
		case TrophyEnum.achievement_084:
			return "ACHIEVEMENT_ID_084";
		case TrophyEnum.achievement_085:
			return "ACHIEVEMENT_ID_085";
		case TrophyEnum.achievement_086:
			return "ACHIEVEMENT_ID_086";
		case TrophyEnum.achievement_087:
			return "ACHIEVEMENT_ID_087";
		case TrophyEnum.achievement_088:
			return "ACHIEVEMENT_ID_088";
		}
		// Reached only by a value with no case above, such as an integer cast past the last listed
		// member.
		return string.Empty;
	}

}

/// <summary>
/// Per-achievement record stored in TrophyClass.list: its enum id, the credit reward shown on
/// unlock, and the unlocked flag that unlock and the login sync read and write.
/// </summary>
public struct TrophyData{

	public TrophyEnum id;
	public int creditReward;
	public bool unlocked;
	
	public TrophyData(TrophyEnum e, int credit){
		id = e;
		creditReward = credit;
		// Every entry starts with unlocked true; OnGoogleLoginComplete in TrophyClass replaces it
		// with the service's state.
		unlocked = true;
	}
}
