/*
 * Drives the first-play tutorial as numbered stages. Start runs only when the saved stage is 0: it
 * hides the HUD and runs demoFarm, which pans the camera right, then left, and then queues the
 * opening dialogue. Later steps come from TutorialButton and ZoneSwitcher, which call Load with a
 * stage number. Load queues dialogue lines, some with callbacks that reveal UI, speed up a lamb or
 * open the build panel. One sprite at a time is highlighted by blinking, which Update animates.
 */
using UnityEngine;
using System.Collections;

public class ShepherdTutorial : MonoBehaviour {

	public static ShepherdTutorial instance;
	public GameObject HUD;
	public TouchBackground background;
	public UISprite shopSprite;
	public GameObject shopPanel;
	public UISprite buySheepSprite;
	public GameObject observePanel;
	public UISprite feedSprite;
	public UISprite grassSprite;
	public GameObject itemPanel;
	public UISprite itemSprite;
	public UISprite vaccineSprite;
	public UISprite sellSprite;
	public UISprite buildSprite;
	public UISprite buyBuildSprite;
	
	/// <summary>
	/// Only one sprite blinks at a time, and blinkSprite overwrites this without restoring the old
	/// sprite's colour. That is why callers run unblink first.
	/// </summary>
	UISprite spriteToBlink;
	bool blinking = false;
	float timer;
	float blinkspeed = 2f;
	
	void Awake(){
		instance = this;
	}
	
	void Start () {
		if(SaveData.instance.tutorialStage == 0){
			HUD.SetActive(false);
			StartCoroutine(demoFarm());
		}
	}
	
	void Update(){
		if(blinking){
			timer += Time.deltaTime * blinkspeed;
			// With blinkspeed 2, timer climbs from 0 past 1 in about 0.5 s and the sign then
			// flips, so the colour swings between white and grey once a second. Lerp clamps t, so
			// overshooting 1 or 0 only holds the end colour for a frame.
			spriteToBlink.color = Color.Lerp(Color.white, Color.grey, timer);
			if(timer > 1f && blinkspeed > 0){
				blinkspeed = -blinkspeed;
			}
			if(timer < 0f && blinkspeed < 0){
				blinkspeed = -blinkspeed;
			}
		}
	}
	
	IEnumerator demoFarm(){
		// Touch input stays off while the camera pans at 8 units per second. The pan goes right
		// until the right edge reports stop, then back left until the left edge does.
		background.enabled = false;
		Transform camTrans = background.worldCam.transform;
		yield return new WaitForSeconds(0.3f);
		while(!background.right.stop){
			camTrans.localPosition += new Vector3(Time.deltaTime * 8f, 0f, 0f);
			yield return null;
		}
		yield return new WaitForSeconds(0.3f);
		while(!background.left.stop){
			camTrans.localPosition += new Vector3(Time.deltaTime * -8f, 0f, 0f);
			yield return null;
		}
		yield return new WaitForSeconds(0.15f);
		background.enabled = true;
		
		// A save with 0 gems gets the full opening, which ends by showing the HUD and the
		// buy-sheep button. Any other save jumps straight to stage 6 and ends by blinking the
		// build button.
		if(SaveData.instance.gem == 0){
			DialogWindow.Add(TextLocalization.Language.dialog("B001"));
			DialogWindow.Add(TextLocalization.Language.dialog("B002"));
			DialogWindow.Add(TextLocalization.Language.dialog("B003"));
			DialogWindow.Add(TextLocalization.Language.dialog("B004"));
			DialogWindow.Add(TextLocalization.Language.dialog("B005"));
			DialogWindow.Add(TextLocalization.Language.dialog("B006"));
			DialogWindow.Add(TextLocalization.Language.dialog("B007"));
			DialogWindow.Add(TextLocalization.Language.dialog("B008"));
			DialogWindow.Add(TextLocalization.Language.dialog("B009"));
			DialogWindow.Add(TextLocalization.Language.dialog("B010"));
			DialogWindow.Add(TextLocalization.Language.dialog("B011", ShowUI));
			DialogWindow.Add(TextLocalization.Language.dialog("B012", ShowBuySheepButton));
		}else{
			SaveData.SetTutorialStage(6);
			DialogWindow.Add(TextLocalization.Language.dialog("B013"));
			DialogWindow.Add(TextLocalization.Language.dialog("B014"));
			DialogWindow.Add(TextLocalization.Language.dialog("B015"));
			DialogWindow.Add(TextLocalization.Language.dialog("B016"));
			DialogWindow.Add(TextLocalization.Language.dialog("B017"));
			DialogWindow.Add(TextLocalization.Language.dialog("B018"));
			DialogWindow.Add(TextLocalization.Language.dialog("B019"));
			DialogWindow.Add(TextLocalization.Language.dialog("B039"));
			DialogWindow.Add(TextLocalization.Language.dialog("B040"));
			DialogWindow.Add(TextLocalization.Language.dialog("B041"));
			DialogWindow.Add(TextLocalization.Language.dialog("B042"));
			DialogWindow.Add(TextLocalization.Language.dialog("B043", BlinkBuild));
		}
	}
	
	/// <summary>
	/// The stage argument is a trigger number from TutorialButton.triggerEvent or ZoneSwitcher, not
	/// always the saved stage. Numbers without a case do nothing.
	/// </summary>
	public void Load(int stage){
		switch(stage){
		case 1:
			// Opening with null is passed to OpenPanelButton.Open before the dialogue is queued.
			OpenPanelButton.Open(null);
			unblink();
			DialogWindow.Add(TextLocalization.Language.dialog("B020"));
			DialogWindow.Add(TextLocalization.Language.dialog("B021"));
			DialogWindow.Add(TextLocalization.Language.dialog("B022"));
			DialogWindow.Add(TextLocalization.Language.dialog("B023"));
			break;
		case 2:
			DialogWindow.Add(TextLocalization.Language.dialog("B024"));
			DialogWindow.Add(TextLocalization.Language.dialog("B025", SpeedGrow));
			DialogWindow.Add(TextLocalization.Language.dialog("B026"));
			DialogWindow.Add(TextLocalization.Language.dialog("B027", ShowSellBlink));
			break;
		case 3:
			unblink();
			DialogWindow.Add(TextLocalization.Language.dialog("B028"));
			DialogWindow.Add(TextLocalization.Language.dialog("B030"));
			DialogWindow.Add(TextLocalization.Language.dialog("B033"));
			DialogWindow.Add(TextLocalization.Language.dialog("B034"));
			DialogWindow.Add(TextLocalization.Language.dialog("B035"));
			DialogWindow.Add(TextLocalization.Language.dialog("B036", ShowUI));
			break;
		case 4:
			unblink();
			blinkSprite(buySheepSprite);
			break;
		case 5:
			unblink();
			blinkSprite(feedSprite);
			break;
		case 6:
			unblink();
			DialogWindow.Add(TextLocalization.Language.dialog("B037"));
			DialogWindow.Add(TextLocalization.Language.dialog("B038"));
			DialogWindow.Add(TextLocalization.Language.dialog("B041"));
			DialogWindow.Add(TextLocalization.Language.dialog("B042"));
			DialogWindow.Add(TextLocalization.Language.dialog("B043", BlinkBuild));
			break;
		case 7:
			DialogWindow.Add(TextLocalization.Language.dialog("B044"));
			DialogWindow.Add(TextLocalization.Language.dialog("B045"));
			DialogWindow.AddListener(popUpWarehouse);
			break;
		case 8:
			unblink();
			DialogWindow.Add(TextLocalization.Language.dialog("B046"));
			// If a lamb (status 0) already exists, it is grown at once and the save moves to stage
			// 9 with stage 9's lines. Otherwise the single waiting line is shown.
			if(hasLamb()){
				SpeedGrow(true);
				SaveData.SetTutorialStage(9);
				DialogWindow.Add(TextLocalization.Language.dialog("B048"));
				DialogWindow.Add(TextLocalization.Language.dialog("B049"));
			}else{
				DialogWindow.Add(TextLocalization.Language.dialog("B047"));
			}
			break;
		case 9:
			SpeedGrow(true);
			DialogWindow.Add(TextLocalization.Language.dialog("B048"));
			DialogWindow.Add(TextLocalization.Language.dialog("B049"));
			break;
		case 10:
			DialogWindow.Add(TextLocalization.Language.dialog("B050"));
			DialogWindow.Add(TextLocalization.Language.dialog("B067"));
			break;
		case 11:
			DialogWindow.Add(TextLocalization.Language.dialog("B068"));
			break;
		case 12:
			DialogWindow.Add(TextLocalization.Language.dialog("B069"));
			DialogWindow.Add(TextLocalization.Language.dialog("B080"));
			DialogWindow.Add(TextLocalization.Language.dialog("B081"));
			
			DialogWindow.Add(TextLocalization.Language.dialog("A058"));
			// A new mission is generated and its progress reset to 0 as the tutorial's last stage.
			SaveData.instance.currentMission = ShepherdMission.Generate();
			SaveData.instance.missionProgress = 0;
			break;
		case 99:
			unblink();
			break;
		}
	}
	
	void popUpWarehouse(bool result){
		// The listener removes itself first, so the warehouse prompt fires only on the next
		// dialogue result.
		DialogWindow.RemoveListener(popUpWarehouse);
		
		// Opens the first build slot whose type is "landEmpt" and blinks the buy-build button; if
		// no slot matches, nothing happens.
		for(int i=0;i<ElbeTix.GameServer.BuildList.Length;i++){
			if(ElbeTix.GameServer.BuildList[i].type == "landEmpt"){
				unblink();
				blinkSprite(buyBuildSprite);
				BuildController.instance.Open(i);
				break;
			}
		}
	}
	
	bool hasLamb(){
		for(int i=0;i<SaveData.instance.Sheeps.Count;i++){
			if(SaveData.instance.Sheeps[i].status == 0)
				return true;
		}
		return false;
	}
	
	/// <summary>
	/// Grows only the first lamb found: it asks the server to set that sheep's status to 1 and
	/// stores the locally grown sheep as the observed subject. If ObservePanel is open, it re-runs
	/// OnEnable to refresh. int.Parse throws if sheepID is not numeric.
	/// </summary>
	void SpeedGrow(bool result){
		for(int i=0;i<SaveData.instance.Sheeps.Count;i++){
			if(SaveData.instance.Sheeps[i].status == 0){
				ElbeTix.GameServer.petQuery(new ElbeTix.PetQuery( ElbeTix.PetAction.updateStatus, int.Parse(SaveData.instance.Sheeps[i].sheepID), 1 ), OnSheepUpdate);
				ObservePanel.subject = SaveData.instance.SpeedGrow(SaveData.instance.Sheeps[i]);
				if(ObservePanel.instance.gameObject.activeSelf)
					ObservePanel.instance.OnEnable();
				break;
			}
		}
	}
	
	void OnSheepUpdate(string error, string message){
		
	}
	
	void BlinkBuild(bool result){
		unblink();
		HUD.SetActive(true);
		blinkSprite(buildSprite);
	}
	
	void ShowUI(bool result){
		HUD.SetActive(true);
		blinkSprite(shopSprite);
	}
	
	void ShowBuySheepButton(bool result){
		unblink();
		OpenPanelButton.Open(shopPanel);
		blinkSprite(buySheepSprite);
	}
	
	void ShowFeed(bool result){
		observePanel.SetActive(false);
		blinkSprite(feedSprite);
	}
	
	void ShowItemBlink(bool result){
		blinkSprite(itemSprite);
	}
	
	void ShowBuyVaccine(bool result){
		unblink();
		OpenPanelButton.Open(itemPanel);
		blinkSprite(vaccineSprite);
	}
	
	void ShowSellBlink(bool result){
		blinkSprite(sellSprite);
	}
	
	/// <summary>
	/// The previous target is not reset here, so it keeps whatever colour it last had unless
	/// unblink ran first.
	/// </summary>
	void blinkSprite(UISprite sprite){
		spriteToBlink = sprite;
		blinking = true;
	}
	
	void unblink(){
		// The sprite is restored to white so it does not stay mid-blink grey.
		if(spriteToBlink != null){
			spriteToBlink.color = Color.white;
		}
		blinking = false;
	}
}
