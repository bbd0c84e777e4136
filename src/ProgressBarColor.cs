/*
 * Each frame, tints the sprite with the gradient colour at the bar's current value.
 */
using UnityEngine;

public class ProgressBarColor : MonoBehaviour {
	public UISprite sprite;
	public Gradient gradient;

	UIProgressBar mBar;
	void Start(){
		mBar = GetComponent<UIProgressBar>();
		Update();
	}

	void Update(){
		sprite.color = gradient.Evaluate( mBar.value );
	}
}
