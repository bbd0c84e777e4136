/*
 * Moves a widget frame by frame in Update between hidden (transparent, offset by flyInOrigin) and
 * shown (opaque, at its start position). Toggle, Show and Hide only set the direction and
 * re-enable the component. Update then steps both timers toward 1 or 0 and disables itself once
 * both reach that end, so a reversal partway continues from the current state.
 */
using UnityEngine;
using System.Collections;

public class FadeInOut : MonoBehaviour {

	UIWidget myWidget;
	float fadeInTimer;
	float flyInTimer;
	
	public float fadeInSpeed;
	public float flyInSpeed;
	public Vector3 flyInOrigin;
	
	Vector3 origPos;
	Vector3 startPos;

	/// <summary>
	/// Direction that Update moves toward: true goes to shown, false to hidden.
	/// </summary>
	public bool toShow;

	public void Toggle(){
		enabled = true;
		toShow = !toShow;
	}

	public void Show(){
		enabled = true;
		toShow = true;
	}

	public void Hide(){
		enabled = true;
		toShow = false;
	}
	
	void Start(){
		myWidget = GetComponent<UIWidget>();
		origPos = myWidget.cachedTransform.localPosition;
		startPos = origPos + flyInOrigin;
	}
	
	/// <summary>
	/// This coroutine is never started. Update does the animation instead.
	/// </summary>
	IEnumerator tween(){
		fadeInTimer = flyInTimer = 0;
		while( fadeInTimer <= 1 || flyInTimer <= 1 ){
			fadeInTimer += Time.deltaTime * fadeInSpeed;
			flyInTimer += Time.deltaTime * flyInSpeed;
			myWidget.alpha = Mathf.Lerp(0, 1, fadeInTimer );
			myWidget.cachedTransform.localPosition = Vector3.Lerp( startPos, origPos, flyInTimer );
			yield return null;
		}
	}

	void Update(){
		if( toShow ){
			fadeInTimer += Time.deltaTime * fadeInSpeed;
			flyInTimer += Time.deltaTime * flyInSpeed;
		} else {
			fadeInTimer -= Time.deltaTime * fadeInSpeed;
			flyInTimer -= Time.deltaTime * flyInSpeed;
		}
		// Clamping lets the exact == checks below be reached; with fadeInSpeed 2, a full show
		// takes 0.5 s.
		fadeInTimer = Mathf.Clamp( fadeInTimer, 0f, 1f );
		flyInTimer = Mathf.Clamp( flyInTimer, 0f, 1f );
		myWidget.alpha = Mathf.Lerp(0, 1, fadeInTimer );
		myWidget.cachedTransform.localPosition = Vector3.Lerp( startPos, origPos, flyInTimer );

		if( toShow ){
			if( fadeInTimer == 1 && flyInTimer == 1){
				enabled = false;
			}
		} else {
			if( fadeInTimer == 0 && flyInTimer == 0){
				enabled = false;
			}
		}
	}
}
