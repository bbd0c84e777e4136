/*
 * Loops the uniform scale through curve times baseSize. timer rises at speed per second, wraps at
 * 1 and restarts on enable.
 */
using UnityEngine;

public class TweenSize: MBehaviour
{
	public AnimationCurve curve;
	
	public float speed;
	
	public float baseSize;

	
	private float timer;

	private void OnEnable()
	{
		timer = 0;
	}

	private void Update()
	{
		this.transform.localScale = curve.Evaluate(timer) * baseSize * Vector3.one;
		if (timer >= 1)
		{
			timer = 0;
		}
		timer += Time.deltaTime*speed;
	}
}
