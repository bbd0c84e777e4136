/*
 * Arrow button that asks the shared ZoneSwitcher to move on release. When the switcher accepts a
 * move, it calls SwitchButton. This arrow then fades out while trading positions with its
 * neighbour, taking about 0.63 s at 1.6 per second, and is deactivated at the end.
 */
using UnityEngine;
using System.Collections;

public class ZoneSwitchButton : MBehaviour {
	
	public ZoneSwitcher switcher;
	public UISprite mySprite;
	public bool up;
	public ZoneSwitchButton neigbor;
	public FadeInOut feedBar;
	
	void OnPress(bool pressed){
		if(pressed){ 
			mySprite.color = Color.gray;
		}else{
			DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
			mySprite.color = Color.white;
			// The switcher slides the arrow out when it accepts the move, so taps during a
			// camera move are ignored.
			switcher.TrySwitch(up);
		}
	}
	
	public void SwitchButton() {
		StartCoroutine(switchButton());
	}
	
	IEnumerator switchButton(){
		feedBar.Hide();
		neigbor.gameObject.SetActive(true);
		Vector3 myPos = transform.localPosition;
		Vector3 itsPos = neigbor.transform.localPosition;
		float timer = 0f;
		while(timer < 1f){
			timer += Time.deltaTime*1.6f;
			transform.localPosition = Vector3.Lerp(myPos, itsPos, timer);
			mySprite.alpha = Mathf.Lerp(1f, 0f, timer);
			neigbor.transform.localPosition = Vector3.Lerp(itsPos, myPos, timer);
			neigbor.mySprite.alpha = Mathf.Lerp(0f, 1f, timer);
			yield return null;
		}
		
		// The neighbour ends fully opaque. ZoneSwitcher only swaps an arrow whose alpha is exactly
		// 1, so without this it could never swap back.
		neigbor.mySprite.color = Color.white;
		neigbor.gameObject.SetActive(true);
		gameObject.SetActive(false);
	}
}
