/*
 * Plays an entry animation each time the object is enabled. Alpha fades from 0 to 1 at fadeInSpeed
 * while the scale follows BounceCurve at BounceInSpeed. scrollView, if set, stays inactive until
 * both have finished.
 */
using System.Collections;
using UnityEngine;

public class BounceIn : MonoBehaviour
{
	private UIWidget myWidget;

	private float fadeInTimer;

	private float BounceTimer;

	public float fadeInSpeed;

	public float BounceInSpeed;

	public AnimationCurve BounceCurve;

	public GameObject scrollView;

	private bool init;

	private void OnEnable()
	{
		if (!this.init)
		{
			this.initialize();
		}
		base.StartCoroutine(this.tween());
	}

	public void resetPos()
	{
		if (!this.init)
		{
			this.initialize();
		}
		this.myWidget.cachedTransform.localScale = Vector3.one;
	}

	public void initialize()
	{
		this.myWidget = base.GetComponent<UIWidget>();
		this.init = true;
	}

	private IEnumerator tween()
	{
		this.fadeInTimer = (this.BounceTimer = 0f);
		if (this.scrollView != null)
		{
			this.scrollView.SetActive(false);
		}
		// Runs until both timers pass 1. Lerp holds alpha at 1, but the scale keeps evaluating the
		// curve past 1 until the slower timer ends.
		while (this.fadeInTimer <= 1f || this.BounceTimer <= 1f)
		{
			this.fadeInTimer += Time.deltaTime * this.fadeInSpeed;
			this.BounceTimer += Time.deltaTime * this.BounceInSpeed;
			this.myWidget.alpha = Mathf.Lerp(0f, 1f, this.fadeInTimer);
			this.myWidget.cachedTransform.localScale = Vector3.one * this.BounceCurve.Evaluate(this.BounceTimer);
			yield return null;
		}
		if (this.scrollView != null)
		{
			this.scrollView.SetActive(true);
		}
	}
}
