/*
 * Keeps a fixed pool of UILabel objects and animates floating text on them with optional color,
 * scale and position tweens, plus a separate single-label notice line. Callers build
 * TextEffectPackage values for the in and out phases, and a static Play method takes the next
 * label in round-robin order. It places the label by converting a screen point, or a tracked
 * transform's projected position, through Cam. A coroutine then runs the in tweens, holds for
 * stayTime, runs the out tweens and hides the label. The queue variants add up each message's
 * duration and advance the shared static queueTime so queued messages start one after another. The
 * play and notice methods reach the pool through the instance set in Awake, so Awake must run
 * before they are called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Tweens for one phase of a label effect. A null member means that property is not tweened: its
/// timer starts finished, and scale is reset to 1.
/// </summary>
public struct TextEffectPackage
{
	public TextColorTween? color;
	public TextScaleTween? scale;
	public TextPositionTween? position;

	public TextEffectPackage(TextColorTween c, TextScaleTween s, TextPositionTween p)
	{
		this.color = c;
		this.scale = s;
		this.position = p;
	}
	public TextEffectPackage(TextColorTween c)
	{
		this.color = c;
		this.scale = null;
		this.position = null;
	}
	public TextEffectPackage(TextColorTween c, TextScaleTween s)
	{
		this.color = c;
		this.scale = s;
		this.position = null;
	}
	public TextEffectPackage(TextColorTween c, TextPositionTween p)
	{
		this.color = c;
		this.scale = null;
		this.position = p;
	}
}

/// <summary>
/// speed is how much the 0..1 lerp parameter advances per unscaled second, so the tween lasts
/// 1/speed seconds; speed 4 gives 0.25 s. It must be positive for the tween to reach its end.
/// </summary>
public struct TextColorTween
{
	public Color startColor;
	public Color endColor;
	public float speed;
	public TextColorTween(Color s, Color e, float p)
	{
		startColor = s;
		endColor = e;
		speed = p;
	}
}
/// <summary>
/// A single factor applied to all three axes of the label's local scale.
/// </summary>
public struct TextScaleTween
{
	public float startScale;
	public float endScale;
	public float speed;
	public TextScaleTween(float s, float e, float p)
	{
		startScale = s;
		endScale = e;
		speed = p;
	}
}
/// <summary>
/// Offsets added to the label's placed local position, not absolute positions.
/// </summary>
public struct TextPositionTween
{
	public Vector3 startPosition;
	public Vector3 endPosition;
	public float speed;
	public TextPositionTween(Vector3 s, Vector3 e, float p)
	{
		startPosition = s;
		endPosition = e;
		speed = p;
	}
}



public class TextEffect : MBehaviour
{
	public Camera Cam;
	public UILabel noticeLabel;
	public GameObject labelTemplate;
	/// <summary>
	/// Pool size, read when Awake allocates the labels. Must be at least 1 because slot 0 is always
	/// filled. Once more effects are started than this count, the index wraps and reuses a label
	/// whose earlier coroutine may still be driving it.
	/// </summary>
	public int MaxTextCount = 10;
	UILabel[] labels;
	/// <summary>
	/// Pending notice texts. A non-empty list means a playNotice coroutine is running and will pick
	/// up new entries.
	/// </summary>
	List<string> noticeString = new List<string>();
	
	/// <summary>
	/// Next pool slot. It is shared by every Play variant and wraps at MaxTextCount.
	/// </summary>
	static int idx;
	/// <summary>
	/// Time.time at which the most recently queued message finishes its out phase.
	/// </summary>
	static float queueTime;
	
	
	static TextEffect instance = null;
	/// <summary>
	/// Slot 0 reuses the template itself, and the other slots are clones parented under this
	/// object. DontDestroyOnLoad keeps the whole pool alive across scene loads.
	/// </summary>
	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
		labels = new UILabel[MaxTextCount];
		labels[0] = labelTemplate.GetComponent<UILabel>();
		for (int i = 1; i < MaxTextCount; i++)
		{
			labels[i] = GameObject.Instantiate(labelTemplate).GetComponent<UILabel>();
			labels[i].cachedTransform.parent = transform;
		}
	}

	public static void Notice(string txt)
	{
		// The NGUI color tag in brackets is prepended so every notice renders in that color
		// regardless of the label's own color.
		instance.noticeString.Add("[000000]" + txt);

		// The coroutine starts only when the list goes from empty to one entry. Later calls only
		// append, and the running loop shows them.
		if (instance.noticeString.Count == 1)
		{
			instance.StartCoroutine(instance.playNotice());
		}
	}

	/// <summary>
	/// Fades the notice label in over 1/8 s of unscaled time and shows each entry for 1.5 s. It
	/// then clears the list and fades out over another 1/8 s.
	/// </summary>
	IEnumerator playNotice()
	{
		// Local counter into noticeString, separate from the static pool index.
		int idx = 0;
		noticeLabel.text = noticeString[idx];
		float timer = 0f;
		while (timer < 1f)
		{
			// At 60 fps timer rises by about 0.133 per frame, so the fade completes in about 8
			// frames.
			timer += Time.unscaledDeltaTime * 8f;
			noticeLabel.alpha= Mathf.Lerp(0f, 1f, timer);
			yield return null;
		}

		// Count is re-read on every pass, so entries added while one is showing are displayed
		// before the fade-out.
		while (noticeString.Count > idx)
		{
			noticeLabel.text = noticeString[idx];
			yield return new WaitForSeconds(1.5f);
			idx++;
		}

		// Cleared before the fade-out, so a Notice call during the fade-out starts a new coroutine
		// on the same label.
		noticeString.Clear();
		
		timer = 0f;
		while (timer < 1f)
		{
			timer += Time.unscaledDeltaTime * 8f;
			noticeLabel.alpha= Mathf.Lerp(1f, 0f, timer);
			yield return null;
		}
	}

	/// <summary>
	/// Same as Play but does not return the label.
	/// </summary>
	public static void PlayAndForget(string txt, int fontSize, Vector3 screenPos, TextEffectPackage inEffect, float stayTime, TextEffectPackage outEffect)
	{
		instance.labels[idx].fontSize = fontSize;
		instance.labels[idx].text = txt;
		// screenPos.z is the distance from Cam at which the screen point is converted to world
		// space.
		instance.labels[idx].cachedTransform.position = instance.Cam.ScreenToWorldPoint(screenPos);
		
		instance.StartCoroutine(instance.playLabel(instance.labels[idx], inEffect, stayTime, outEffect));

		idx++;
		if (idx >= instance.MaxTextCount)
		{
			idx = 0;
		}
	}
	
	/// <summary>
	/// Places the label where _transform.position + offset appears through transCam, converted back
	/// through Cam. A world object seen by one camera thereby gets a label in the UI camera's
	/// space, and the coroutine keeps it following the transform.
	/// </summary>
	public static void PlayOnTransformAndForget(Transform _transform, Camera transCam, Vector3 offset,string txt, int fontSize, TextEffectPackage inEffect, float stayTime, TextEffectPackage outEffect)
	{
		instance.labels[idx].fontSize = fontSize;
		instance.labels[idx].text = txt;
		instance.labels[idx].cachedTransform.position = instance.Cam.ScreenToWorldPoint(transCam.WorldToScreenPoint(_transform.position + offset));
		
		instance.StartCoroutine(instance.playLabelOnTransform(_transform, transCam, offset, instance.labels[idx], inEffect, stayTime, outEffect));
		
		idx++;
		if (idx >= instance.MaxTextCount)
		{
			idx = 0;
		}
	}
	
	/// <summary>
	/// Same scheduling as PlayOnQueue but does not return the label.
	/// </summary>
	public static void PlayOnQueueAndForget(string txt, int fontSize, Vector3 screenPos, TextEffectPackage inEffect, float stayTime, TextEffectPackage outEffect)
	{
		instance.labels[idx].fontSize = fontSize;
		instance.labels[idx].text = txt;
		instance.labels[idx].cachedTransform.position = instance.Cam.ScreenToWorldPoint(screenPos);

		// A phase lasts as long as its slowest tween (1/speed each); an absent tween adds nothing.
		// Example: in color speed 4 (0.25 s) and in scale speed 2 (0.5 s) give 0.5; with stayTime
		// 1 and out color speed 5 (0.2 s), playTime is 1.7.
		float inTime = 0f;
		float playTime = 0f;
		
		if (inEffect.color.HasValue)
		{
			inTime = Mathf.Max(inTime, 1f / inEffect.color.Value.speed);
		}
		if (inEffect.position.HasValue)
		{
			inTime = Mathf.Max(inTime, 1f / inEffect.position.Value.speed);
		}
		if (inEffect.scale.HasValue)
		{
			inTime = Mathf.Max(inTime, 1f / inEffect.scale.Value.speed);
		}
		playTime += inTime;
		playTime += stayTime;

		inTime = 0f;
		if (outEffect.color.HasValue)
		{
			inTime = Mathf.Max(inTime, 1f / outEffect.color.Value.speed);
		}
		if (outEffect.position.HasValue)
		{
			inTime = Mathf.Max(inTime, 1f / outEffect.position.Value.speed);
		}
		if (outEffect.scale.HasValue)
		{
			inTime = Mathf.Max(inTime, 1f / outEffect.scale.Value.speed);
		}
		playTime += inTime;
		
		float delay = 0f;
		// Time left until the previous queued message ends. Example: queueTime 10.0, Time.time 9.4
		// and playTime 1.7 give a delay of 0.6 and a new queueTime of 11.7. Tweens run on unscaled
		// time, so this schedule matches playback only while timeScale is 1.
		inTime = queueTime - Time.time;
		if (inTime <= 0f)
		{
			delay = 0f;
			queueTime = Time.time + playTime;
		}
		else
		{
			delay = inTime;
			queueTime = Time.time + playTime + delay;
		}

		instance.StartCoroutine(instance.playLabel(instance.labels[idx], inEffect, stayTime, outEffect, delay));

		idx++;
		if (idx >= instance.MaxTextCount)
		{
			idx = 0;
		}
	}

	/// <summary>
	/// Returns the label so the caller can adjust it further. The same label is handed out again
	/// after MaxTextCount more calls.
	/// </summary>
	public static UILabel Play(string txt, int fontSize, Vector3 screenPos, TextEffectPackage inEffect, float stayTime, TextEffectPackage outEffect)
	{
		UILabel label = instance.labels[idx];
		label.fontSize = fontSize;
		label.text = txt;
		label.cachedTransform.position = instance.Cam.ScreenToWorldPoint(screenPos);
		
		instance.StartCoroutine(instance.playLabel(label, inEffect, stayTime, outEffect));

		idx++;
		if (idx >= instance.MaxTextCount)
		{
			idx = 0;
		}

		return label;
	}

	/// <summary>
	/// Like Play, but the start is delayed until the previous queued message has finished, by the
	/// same duration sum as PlayOnQueueAndForget.
	/// </summary>
	public static UILabel PlayOnQueue(string txt, int fontSize, Vector3 screenPos, TextEffectPackage inEffect, float stayTime, TextEffectPackage outEffect)
	{
		UILabel label = instance.labels[idx];
		label.fontSize = fontSize;
		label.text = txt;
		label.cachedTransform.position = instance.Cam.ScreenToWorldPoint(screenPos);

		float inTime = 0f;
		float playTime = 0f;
		
		if (inEffect.color.HasValue)
		{
			inTime = Mathf.Max(inTime, 1f / inEffect.color.Value.speed);
		}
		if (inEffect.position.HasValue)
		{
			inTime = Mathf.Max(inTime, 1f / inEffect.position.Value.speed);
		}
		if (inEffect.scale.HasValue)
		{
			inTime = Mathf.Max(inTime, 1f / inEffect.scale.Value.speed);
		}
		playTime += inTime;
		playTime += stayTime;

		inTime = 0f;
		if (outEffect.color.HasValue)
		{
			inTime = Mathf.Max(inTime, 1f / outEffect.color.Value.speed);
		}
		if (outEffect.position.HasValue)
		{
			inTime = Mathf.Max(inTime, 1f / outEffect.position.Value.speed);
		}
		if (outEffect.scale.HasValue)
		{
			inTime = Mathf.Max(inTime, 1f / outEffect.scale.Value.speed);
		}
		playTime += inTime;
		
		float delay = 0f;
		inTime = queueTime - Time.time;
		if (inTime <= 0f)
		{
			delay = 0f;
			queueTime = Time.time + playTime;
		}
		else
		{
			delay = inTime;
			queueTime = Time.time + playTime + delay;
		}

		instance.StartCoroutine(instance.playLabel(label, inEffect, stayTime, outEffect, delay));

		idx++;
		if (idx >= instance.MaxTextCount)
		{
			idx = 0;
		}

		return label;
	}
		
	/// <summary>
	/// Runs the in tweens in parallel until all of them reach 1, waits stayTime, runs the out
	/// tweens the same way, then disables the label.
	/// </summary>
	IEnumerator playLabel(UILabel label, TextEffectPackage inEffect, float stayTime, TextEffectPackage outEffect, float delay = 0f)
	{
		if (delay > 0f)
		{
			// Hidden during the delay so the new text does not show at its placed position before
			// its turn.
			label.enabled = false;
			yield return new WaitForSeconds(delay);
		}
		label.enabled = true;
		
		label.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
		// Captured after the caller placed the label, so both phases' position offsets are
		// relative to that placement.
		Vector3 origPosition = label.cachedTransform.localPosition;
		Vector3 sPos = Vector3.zero;
		Vector3 ePos = Vector3.zero;

		// Timers start at 1, meaning finished, and only tweens that are present reset theirs to 0.
		// The loop therefore runs until the slowest present tween ends and is skipped entirely
		// when the package is empty.
		float colorTimer = 1f;
		float scaleTimer = 1f;
		float positionTimer = 1f;
		
		if (inEffect.color.HasValue)
		{
			colorTimer = 0f;
			label.color = inEffect.color.Value.startColor;
		}
		if (inEffect.scale.HasValue)
		{
			scaleTimer = 0f;
			label.cachedTransform.localScale = Vector3.one * inEffect.scale.Value.startScale;
		}
		else
		{
			// Resets scale left over from a previous use of this pooled label.
			label.cachedTransform.localScale = Vector3.one;
		}
		
		if (inEffect.position.HasValue)
		{
			positionTimer = 0f;
			sPos = origPosition + inEffect.position.Value.startPosition;
			ePos = origPosition + inEffect.position.Value.endPosition;
		}
		
		while((colorTimer < 1f || scaleTimer < 1f || positionTimer < 1f) == true)
		{
			if (inEffect.color.HasValue && colorTimer < 1f)
			{
				colorTimer += Time.unscaledDeltaTime * inEffect.color.Value.speed;
				// Color.Lerp clamps its parameter, so a timer that overshoots 1 on the last frame
				// lands exactly on endColor. Mathf.Lerp and Vector3.Lerp below clamp the same way.
				label.color = Color.Lerp(inEffect.color.Value.startColor, inEffect.color.Value.endColor, colorTimer);
			}
			
			if (inEffect.scale.HasValue && scaleTimer < 1f)
			{
				scaleTimer += Time.unscaledDeltaTime * inEffect.scale.Value.speed;
				label.cachedTransform.localScale = Vector3.one * Mathf.Lerp(inEffect.scale.Value.startScale, inEffect.scale.Value.endScale, scaleTimer);
			}
			
			if (inEffect.position.HasValue && positionTimer < 1f)
			{
				positionTimer += Time.unscaledDeltaTime * inEffect.position.Value.speed;
				label.cachedTransform.localPosition = Vector3.Lerp(sPos, ePos, positionTimer);
			}
			yield return null;
		}
		
		// stayTime is measured in scaled time here, unlike the tweens.
		yield return new WaitForSeconds(stayTime);
		
		colorTimer = 1f;
		scaleTimer = 1f;
		positionTimer = 1f;
		
		// Without an out color tween, the label keeps whatever color the in phase left.
		if (outEffect.color.HasValue)
		{
			colorTimer = 0f;
			label.color = outEffect.color.Value.startColor;
		}
		if (outEffect.scale.HasValue)
		{
			scaleTimer = 0f;
			label.cachedTransform.localScale = Vector3.one * outEffect.scale.Value.startScale;
		}
		else
		{
			label.cachedTransform.localScale = Vector3.one;
		}
		
		if (outEffect.position.HasValue)
		{
			positionTimer = 0f;
			// Out offsets are again relative to origPosition, not to where the in phase ended, so
			// the label jumps if the two differ.
			sPos = origPosition + outEffect.position.Value.startPosition;
			ePos = origPosition + outEffect.position.Value.endPosition;
		}
		
		while((colorTimer < 1f || scaleTimer < 1f || positionTimer < 1f) == true)
		{
			if (outEffect.color.HasValue && colorTimer < 1f)
			{
				colorTimer += Time.unscaledDeltaTime * outEffect.color.Value.speed;
				label.color = Color.Lerp(outEffect.color.Value.startColor, outEffect.color.Value.endColor, colorTimer);
			}
			
			if (outEffect.scale.HasValue && scaleTimer < 1f)
			{
				scaleTimer += Time.unscaledDeltaTime * outEffect.scale.Value.speed;
				label.cachedTransform.localScale = Vector3.one * Mathf.Lerp(outEffect.scale.Value.startScale, outEffect.scale.Value.endScale, scaleTimer);
			}
			
			if (outEffect.position.HasValue && positionTimer < 1f)
			{
				positionTimer += Time.unscaledDeltaTime * outEffect.position.Value.speed;
				label.cachedTransform.localPosition = Vector3.Lerp(sPos, ePos, positionTimer);
			}
			yield return null;
		}
		// Only disabled; the label stays in the pool for reuse.
		label.enabled = false;
	}
	
	/// <summary>
	/// Same phases as playLabel, except the label follows _transform: its position is re-projected
	/// every frame of a position tween and of the stay.
	/// </summary>
	IEnumerator playLabelOnTransform(Transform _transform, Camera transCam, Vector3 offset, UILabel label, TextEffectPackage inEffect, float stayTime, TextEffectPackage outEffect, float delay = 0f)
	{
		if (delay > 0f)
		{
			label.enabled = false;
			yield return new WaitForSeconds(delay);
		}
		label.enabled = true;
		
		label.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
		Vector3 sPos = Vector3.zero;
		Vector3 ePos = Vector3.zero;

		float colorTimer = 1f;
		float scaleTimer = 1f;
		float positionTimer = 1f;
		
		if (inEffect.color.HasValue)
		{
			colorTimer = 0f;
			label.color = inEffect.color.Value.startColor;
		}
		if (inEffect.scale.HasValue)
		{
			scaleTimer = 0f;
			label.cachedTransform.localScale = Vector3.one * inEffect.scale.Value.startScale;
		}
		else
		{
			label.cachedTransform.localScale = Vector3.one;
		}
		
		if (inEffect.position.HasValue)
		{
			positionTimer = 0f;
			// Raw offsets here, added to the freshly projected position on each frame.
			sPos = inEffect.position.Value.startPosition;
			ePos = inEffect.position.Value.endPosition;
		}
		
		while((colorTimer < 1f || scaleTimer < 1f || positionTimer < 1f) == true)
		{
			if (inEffect.color.HasValue && colorTimer < 1f)
			{
				colorTimer += Time.unscaledDeltaTime * inEffect.color.Value.speed;
				label.color = Color.Lerp(inEffect.color.Value.startColor, inEffect.color.Value.endColor, colorTimer);
			}
			
			if (inEffect.scale.HasValue && scaleTimer < 1f)
			{
				scaleTimer += Time.unscaledDeltaTime * inEffect.scale.Value.speed;
				label.cachedTransform.localScale = Vector3.one * Mathf.Lerp(inEffect.scale.Value.startScale, inEffect.scale.Value.endScale, scaleTimer);
			}
			
			if (inEffect.position.HasValue && positionTimer < 1f)
			{
				positionTimer += Time.unscaledDeltaTime * inEffect.position.Value.speed;
				// World position comes from the projection, then the lerped offset is added in
				// local space. Without a position tween the label does not follow during that
				// phase.
				label.cachedTransform.position = Cam.ScreenToWorldPoint(transCam.WorldToScreenPoint(_transform.position + offset));
				label.cachedTransform.localPosition += Vector3.Lerp(sPos, ePos, positionTimer);
			}
			yield return null;
		}
		// Unlike playLabel, the stay is counted frame by frame in unscaled time so the label can
		// track the transform meanwhile.
		float sTime = 0f;
		while(sTime < stayTime)
		{
			label.cachedTransform.position = Cam.ScreenToWorldPoint(transCam.WorldToScreenPoint(_transform.position + offset));
			yield return null;
			sTime += Time.unscaledDeltaTime;
		}
		
		colorTimer = 1f;
		scaleTimer = 1f;
		positionTimer = 1f;
		
		if (outEffect.color.HasValue)
		{
			colorTimer = 0f;
			label.color = outEffect.color.Value.startColor;
		}
		if (outEffect.scale.HasValue)
		{
			scaleTimer = 0f;
			label.cachedTransform.localScale = Vector3.one * outEffect.scale.Value.startScale;
		}
		else
		{
			label.cachedTransform.localScale = Vector3.one;
		}
		
		if (outEffect.position.HasValue)
		{
			positionTimer = 0f;
			sPos = outEffect.position.Value.startPosition;
			ePos = outEffect.position.Value.endPosition;
		}
		
		while((colorTimer < 1f || scaleTimer < 1f || positionTimer < 1f) == true)
		{
			if (outEffect.color.HasValue && colorTimer < 1f)
			{
				colorTimer += Time.unscaledDeltaTime * outEffect.color.Value.speed;
				label.color = Color.Lerp(outEffect.color.Value.startColor, outEffect.color.Value.endColor, colorTimer);
			}
			
			if (outEffect.scale.HasValue && scaleTimer < 1f)
			{
				scaleTimer += Time.unscaledDeltaTime * outEffect.scale.Value.speed;
				label.cachedTransform.localScale = Vector3.one * Mathf.Lerp(outEffect.scale.Value.startScale, outEffect.scale.Value.endScale, scaleTimer);
			}
			
			if (outEffect.position.HasValue && positionTimer < 1f)
			{
				positionTimer += Time.unscaledDeltaTime * outEffect.position.Value.speed;
				label.cachedTransform.position = Cam.ScreenToWorldPoint(transCam.WorldToScreenPoint(_transform.position + offset));
				label.cachedTransform.localPosition += Vector3.Lerp(sPos, ePos, positionTimer);
			}
			yield return null;
		}
		label.enabled = false;
	}
	/// <summary>
	/// Destroys the pool object kept alive by DontDestroyOnLoad. It does nothing when no instance
	/// has been set.
	/// </summary>
	public static void Release()
	{
		if (instance != null)
			Destroy(instance.gameObject);
	}
}
