using UnityEngine;
using System.Collections.Generic;
using ElbeTix;

/// <summary>
/// The farm scene's controller: HUD, farm log, name-tag and timer-tag templates, the shared tool
/// effects (milk, shears, comb, hand), the observe panel and the local notifications.
/// </summary>
public class FarmController : MonoBehaviour {

	public static FarmController instance;
	public static List<string> logs = new List<string>();

	public Camera UiCamera;
	public GameObject nameTagTemplate;
	public GameObject timerTagTemplate;
	public GameObject milk;
	public GameObject woolShear;
	public GameObject petComb;
	public GameObject petHand;
	public GameObject observePanel;

	public UILabel levelLabel;
	public UILabel xpLabel;
	public UILabel coinLabel;
	public UILabel gemLabel;

	void Awake(){
		instance = this;
		ObservePanel.instance = observePanel.GetComponent<ObservePanel>();
		IxnoVex.IapController.instance.onTransactionCompleted = BuyGemTab.OnTransactionCompleted;
	}

	void Start(){
		updateHUD();
		SetNameTagDisplay(SystemSettings.SettingData.instance.nametag == 1);
	}

	void OnDestroy(){
		if(instance == this)
			instance = null;
	}

	public static void LogTab(string message){
		logs.Add(message);
	}

	public void updateHUD(){
		levelLabel.text = SaveData.instance.level.ToString();
		xpLabel.text = SaveData.instance.xp.ToString();
		coinLabel.text = SaveData.instance.coin.ToString();
		gemLabel.text = SaveData.instance.gem.ToString();
	}

	public void Observe(Sheep sheep){
		ObservePanel.subject = sheep;
		OpenPanelButton.Open(observePanel);
	}

	/// <summary>
	/// Name tags (and the timer tags beside them) live under the template's parent.
	/// </summary>
	public void SetNameTagDisplay(bool show){
		nameTagTemplate.transform.parent.gameObject.SetActive(show);
	}

	/// <summary>
	/// Schedules the reminders the device would show: when the first sheep gets hungry and when the
	/// bought food runs out.
	/// </summary>
	public void UpdateLocalNotifications(){
		double hungry = -1;
		for(int i = 0; i < SaveData.instance.Sheeps.Count; i++){
			Sheep s = SaveData.instance.Sheeps[i];
			if(s.status > 3)
				continue;
			double sec = (s.hunger - 0.5f) * 100f * ShephardConfig.SheepCfg[s.breedName]["hunger"].AsFloat * 0.6f;
			if(sec > 0 && (hungry < 0 || sec < hungry))
				hungry = sec;
		}
		if(hungry > 0)
			Debug.Log("Notification " + GameServer.ServerTime.AddSeconds(hungry).ToString("MM-dd-yyyy HH:mm:ss") + ": " + TextLocalization.Language.text("notifyHungry"));
		if(SaveData.instance.HasItem(FarmItem.food1) && SaveData.instance.foodExpire > GameServer.ServerTime)
			Debug.Log("Notification " + SaveData.instance.foodExpire.ToString("MM-dd-yyyy HH:mm:ss") + ": " + TextLocalization.Language.text("foodBroken"));
	}
}
