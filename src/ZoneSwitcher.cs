/*
 * Moves one or more orthographic cameras between stored zone positions and sizes. Zone 0 is the
 * draggable view, zone 1 is reached by moving up, and zone 2 is jumped to instantly by moving
 * down. Background vertical gestures and arrow taps both lead to GestureVertical. That method
 * starts MoveZone or the instant jump and tells the visible arrow to swap with its neighbour. The
 * switching flag blocks new moves while a move runs. The background's drag setting shows whether
 * the camera is at zone 0, since it is turned off for zones 1 and 2 and back on only when MoveZone
 * returns to 0.
 */
using UnityEngine;
using System.Collections;

public class ZoneSwitcher : MonoBehaviour {
	
	public TouchBackground background;
	public Camera[] Cam = new Camera[1];
	public Vector3[] ZonePosition = new Vector3[3];
	public float[] ZoneScale = new float[3];
	public ZoneSwitchButton[] buttons = new ZoneSwitchButton[2];
	
	Transform CamTrans;
	bool switching = false;
	static ZoneSwitcher instance;
	bool thirdZone = false;
	
	void Start(){
		CamTrans = Cam[0].transform;
		background.GestureVertical += GestureVertical;
		instance = this;
	}
	
	public static void EnterThirdZone(){
		if(instance.thirdZone || instance.switching)
			return;
		instance.enterThirdZone();
	}
	
	void enterThirdZone(){
		CamTrans.localPosition = ZonePosition[2];
		for(int i=0;i<Cam.Length;i++)
			Cam[i].orthographicSize = ZoneScale[2];
		thirdZone = true;
	}
	
	public bool TrySwitch(bool up){
		if(switching)
			return false;
		// Up only counts while dragging is on (zone 0), and down only while it is off, so an arrow
		// pointing the wrong way returns false.
		if(up == background.DragEnabled){
			GestureVertical(up);
			return true;	
		}else 
			return false;
	}
	
	void GestureVertical(bool up){
		if(switching)
			return;
		if(up && SaveData.instance.tutorialStage == 6)
			ShepherdTutorial.instance.Load(99);
		// From the third zone any gesture, up or down, returns the camera to zone 0.
		if(thirdZone){
			StartCoroutine(MoveZone(0));
			if(buttons[1].gameObject.activeSelf && buttons[1].mySprite.alpha == 1f)
				buttons[1].SwitchButton();
		}else if(up && background.DragEnabled){
			background.SetDraggable(false);
			StartCoroutine(MoveZone(1));
			if(buttons[0].gameObject.activeSelf && buttons[0].mySprite.alpha == 1f)
				buttons[0].SwitchButton();
		}else if(!up && !background.DragEnabled){
			StartCoroutine(MoveZone(0));
			if(buttons[1].gameObject.activeSelf && buttons[1].mySprite.alpha == 1f)
				buttons[1].SwitchButton();
		}else if(!up && background.DragEnabled && ZonePosition.Length > 2 && !thirdZone && Sheep.BarnLimit > 0){
			background.SetDraggable(false);
			// The current scroll position is saved as zone 0, so coming back from the third zone
			// restores where the player was.
			ZonePosition[0] = CamTrans.localPosition;
			CamTrans.localPosition = ZonePosition[2];
			for(int i=0;i<Cam.Length;i++)
				Cam[i].orthographicSize = ZoneScale[2];
			thirdZone = true;
			if(buttons[0].gameObject.activeSelf && buttons[0].mySprite.alpha == 1f)
				buttons[0].SwitchButton();
		}
	}
	
	IEnumerator MoveZone(int target){
		switching = true;
		Vector3 currentPos = CamTrans.localPosition;
		float currentSize = Cam[0].orthographicSize;
		// Moving to zone 1 likewise saves the scroll position as zone 0 for the return trip.
		if(target == 1)	ZonePosition[0] = currentPos;
		// From the third zone the camera snaps back at once. Otherwise it glides, taking about
		// 0.59 s at 1.7 per second.
		if(!thirdZone){
			float timer = 0f;
			while(timer < 1f){
				timer += Time.deltaTime * 1.7f;
				CamTrans.localPosition = Vector3.Lerp(currentPos, ZonePosition[target], timer);
				for(int i=0;i<Cam.Length;i++)
					Cam[i].orthographicSize = Mathf.Lerp(currentSize, ZoneScale[target], timer);
				yield return null;
			}
		}else{
			CamTrans.localPosition = ZonePosition[target];
			for(int i=0;i<Cam.Length;i++)
				Cam[i].orthographicSize = ZoneScale[target];
			thirdZone = false;
		}
		switching = false;
		if(target == 0)
			background.SetDraggable(true);
		// One frame after reaching zone 1 at tutorial stage 6, the save advances to stage 7 and
		// its dialogue is loaded.
		yield return null;
		if(target == 1 && !thirdZone && SaveData.instance.tutorialStage == 6){
			SaveData.SetTutorialStage(7);
			ShepherdTutorial.instance.Load(7);
		}
	}
}
