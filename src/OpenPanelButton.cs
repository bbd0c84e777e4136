/*
 * Keeps one panel open across all these buttons through a shared static reference. Releasing a
 * button closes the panel last opened, opens its own target and, if set, presses the target's tab.
 * Open does the same from code, and passing null just closes the current one.
 */
using UnityEngine;

public class OpenPanelButton : MBehaviour {

	static GameObject activePanel;

	public GameObject targetPanel;

	public ButtonRadioSwitchPanel targetTab;

	UISprite mySprite;

	bool hasTab;
	
	void Awake(){
		mySprite = GetComponent<UISprite>();
		hasTab = targetTab != null;
	}

	void OnPress( bool pressed ){
		if( pressed ){
			if( mySprite != null ){
				mySprite.color = Color.grey;
			}
		} else {
			if( mySprite != null ){
				mySprite.color = Color.white;
			}

			if( activePanel != null ){
				activePanel.SetActive(false);
			}
			if( targetPanel != null ){
				activePanel = targetPanel;
				targetPanel.SetActive(true);
				if( hasTab ){
					targetTab.OnPress( true );
				}
			}

			DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
		}
	}

	public static void Open( GameObject target ){
		if( activePanel != null ){
			activePanel.SetActive(false);
		}
		activePanel = target;
		if( target == null ){
			return;
		}
		target.SetActive(true);
	}
}
