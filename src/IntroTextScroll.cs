/*
 * Scrolls the object from its start to targetPos, waits finishWaitTime, fades the widget's colour
 * to transparent and then loads scene nextScene.
 */
using UnityEngine;
using System.Collections;

public class IntroTextScroll : MBehaviour {

	public float speed = 1f;
	public float pressedSpeed = 1f;
	public float fadeSpeed = 1f;
	public Vector3 targetPos;
	Vector3 startPos;
	float currentSpeed;
	public float finishWaitTime;
	float waiting;
	public int nextScene;

	void Start(){
		startPos = transform.localPosition;
		currentSpeed = speed;
		StartCoroutine( rollout() );
	}

	/// <summary>
	/// Holding uses pressedSpeed and releasing goes back to speed; any press or release also ends a
	/// finishing wait already in progress.
	/// </summary>
	void OnPress( bool pressed ){
		currentSpeed = pressed ? pressedSpeed : speed;
		waiting = 0;
	}

	IEnumerator rollout(){
		float timer = 0;
		while( timer <= 1 ){
			timer += currentSpeed * Time.deltaTime;
			transform.localPosition = Vector3.Lerp(startPos, targetPos, timer);
			yield return null;
		}
		waiting = finishWaitTime;
		while( waiting > 0 ){
			waiting -= Time.deltaTime;
			yield return null;
		}
		timer = 0;
		UIWidget text = GetComponent<UIWidget>();
		Color startC = text.color;
		Color endC = startC; endC.a = 0;
		// timer restarts at 0, so the fade takes about 1/fadeSpeed seconds; for example, 0.5 gives
		// 2 s.
		while( timer <= 1 ){
			timer += fadeSpeed * Time.deltaTime;
			text.color = Color.Lerp( startC, endC, timer );
			yield return null;
		}
		Application.LoadLevel(nextScene);
	}
}
