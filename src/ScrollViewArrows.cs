/*
 * Hides the left arrow when the horizontal scrollbar is within 0.02 of its start and the right
 * arrow when it is within 0.02 of its end. Checks on each enable and whenever scrolling stops.
 */
using UnityEngine;

public class ScrollViewArrows : MonoBehaviour {

	public UIScrollView myScrollView;
	public GameObject leftArrow;
	public GameObject rightArrow;

	bool inited;

	void OnEnable(){
		if( !inited ){
			inited = true;
			myScrollView.onStoppedMoving += stopped;
		}
		stopped();
	}

	void stopped(){
		if( myScrollView.horizontalScrollBar.value < 0.02f ){
			leftArrow.SetActive(false);
		} else {
			leftArrow.SetActive(true);
		}

		if( myScrollView.horizontalScrollBar.value > 0.98f ){
			rightArrow.SetActive(false);
		} else {
			rightArrow.SetActive(true);
		}
	}
}
