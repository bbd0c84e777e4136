/*
 * Fades a widget in and flies it from an offset each time it is enabled, using unscaled time so it
 * also runs while the game is paused. A static trigger shared by every enabled instance lets
 * Dismiss play the reverse on all of them. Each then deactivates itself and leaves the trigger in
 * OnDisable.
 */
using UnityEngine;
using System.Collections;

public class FadeIn : MonoBehaviour {

	static GenericTrigger trigger;

	UIWidget myWidget;
	float fadeInTimer;
	float flyInTimer;

	public float fadeInSpeed;
	public float flyInSpeed;
	public Vector3 flyInOrigin;

	bool init;
	Vector3 origPos;
	Vector3 startPos;

	public GameObject scrollView;
	bool scrollViewed;

	public static void Dismiss(){
		if( trigger != null ){
			trigger();
		}
	}

	void OnEnable(){
		if( !init ){
			initialize();
		}
		trigger += slideOut;
		StartCoroutine( tween() );
	}

	void OnDisable(){
		trigger -= slideOut;
	}

	public void resetPos(){
		if( !init ){
			initialize();
		}
		myWidget.cachedTransform.localPosition = origPos;
	}
	
	/// <summary>
	/// Captures the rest position only once, so later enables always fly back to the same spot.
	/// </summary>
	public void initialize(){
		myWidget = GetComponent<UIWidget>();
		origPos = myWidget.cachedTransform.localPosition;
		startPos = origPos + flyInOrigin;
		scrollViewed = scrollView != null;
		init = true;
	}

	IEnumerator tween( bool flyin = true ){
		fadeInTimer = flyInTimer = 0;
		if( scrollViewed && flyin ){
			scrollView.SetActive(false);
		}
		// Runs until both timers pass 1; Lerp clamps, so the faster part simply holds at its end
		// value.
		while( fadeInTimer <= 1 || flyInTimer <= 1 ){
			fadeInTimer += Time.unscaledDeltaTime * fadeInSpeed;
			flyInTimer += Time.unscaledDeltaTime * flyInSpeed;
			if( flyin ){
				myWidget.alpha = Mathf.Lerp(0, 1, fadeInTimer );
				myWidget.cachedTransform.localPosition = Vector3.Lerp( startPos, origPos, flyInTimer );
			} else {
				myWidget.alpha = Mathf.Lerp(1, 0, fadeInTimer );
				myWidget.cachedTransform.localPosition = Vector3.Lerp( origPos, startPos, flyInTimer );
			}
			yield return null;
		}
		if( scrollViewed ){
			scrollView.SetActive(flyin);
		}
		if( !flyin ){
			gameObject.SetActive(false);
		}
	}

	void slideOut(){
		StartCoroutine(tween(false));
	}
}
