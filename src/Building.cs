/*
 * Holds one plot's renderers and markers and runs its build countdown. ConstructionAnim places a
 * hammer effect with a timer label over it, a one-second LogTime ticks UpdateTimer, and at zero
 * the hammer is swapped for the done marker. Releasing a press hands the plot's id to
 * BuildController.Open.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class Building : MBehaviour {
	public int id;
	public SpriteRenderer ground;
	public SpriteRenderer building;
	public GameObject effect;
	public OpenPanelButton button;
	/// <summary>
	/// Set by BuildController.UpdateBuilding and read there when buying land or upgrading.
	/// </summary>
	public ItemCost upgradeCost;
	private LogTime timer;
	private UILabel timerLabel;
		
	public void ConstructionAnim(int buildSec){
		effect = (GameObject)Instantiate(BuildController.instance.hammerPrefab, transform.position, transform.rotation);
		timerLabel = ((GameObject)Instantiate(FarmController.instance.timerTagTemplate)).GetComponent<UILabel>();
		timerLabel.transform.parent = FarmController.instance.nameTagTemplate.transform.parent;
		timerLabel.transform.localScale = FarmController.instance.nameTagTemplate.transform.localScale;
		effect.AddComponent<NameTagLabel>().setup(timerLabel, TextLocalization.Language.timer(buildSec), Camera.main, FarmController.instance.UiCamera, new Vector3(0f,2.2f, 0f));
		timer = new LogTime(1f, -1);
		timer.setTime(buildSec);
		timer.timeIncrement += UpdateTimer;
	}
	
	/// <summary>
	/// BuildController calls this after a completion or cancel so that the countdown stops updating
	/// a plot that has been redrawn.
	/// </summary>
	public void ReleaseTimer(){
		if(timer != null){
			timer.release();
			timer = null;
		}
	}
	
	private void UpdateTimer(float time){
		timerLabel.text = TextLocalization.Language.timer((int)time);
		if(time <= 0){
			timer.release();
			Destroy(effect);
			effect = (GameObject)Instantiate(BuildController.instance.donePost, transform.position, transform.rotation);
		}
	}
	
	void OnPress (bool pressed)
	{
		if(pressed) return;
		MasterAudio.PlaySoundAndForget("Click");
		BuildController.instance.Open(id);
	}
}
