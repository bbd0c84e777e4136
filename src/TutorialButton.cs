/*
 * On release, when the saved stage equals tutorialStage, it loads triggerEvent once and then
 * removes this component.
 */
using UnityEngine;

public class TutorialButton : MonoBehaviour {
	
	public int tutorialStage;
	public int triggerEvent;
	
	void OnPress(bool pressed){
		if(!pressed && SaveData.instance.tutorialStage == tutorialStage){
			ShepherdTutorial.instance.Load(triggerEvent);
			Destroy(this);
		}
	}
}
