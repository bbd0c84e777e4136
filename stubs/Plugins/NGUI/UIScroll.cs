// Stand-in for NGUI 3.x (Tasharen) scrolling: UIScrollView, UICenterOnChild, SpringPanel.
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
	public delegate void OnDragNotification();

	public Movement movement = Movement.Horizontal;
	public Vector2 customMovement = new Vector2(1f, 0f);
	public float scrollWheelFactor = 0.25f;
	public UIProgressBar horizontalScrollBar;
	public OnDragNotification onStoppedMoving;

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	void Start() { UpdateScrollbars(); }

	public virtual bool canMoveHorizontally
	{
		get { return movement == Movement.Horizontal || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.x != 0f); }
	}

	public virtual bool canMoveVertically
	{
		get { return movement == Movement.Vertical || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.y != 0f); }
	}

	// A wheel step moves the content at once, about as far as NGUI's wheel momentum carries it
	// (400 px per unit of delta * factor); positive delta moves it left/down.
	public void Scroll(float delta)
	{
		if (!enabled || !gameObject.activeInHierarchy || scrollWheelFactor == 0f) return;
		float d = -delta * scrollWheelFactor * 400f;
		MoveRelative(new Vector3(canMoveHorizontally ? d : 0f, canMoveHorizontally ? 0f : (canMoveVertically ? d : 0f), 0f));
		if (onStoppedMoving != null) onStoppedMoving();
	}

	// A drag moves the content with the touch, along the axes it may move (no momentum here).
	public void Drag(Vector2 delta)
	{
		if (!enabled || !gameObject.activeInHierarchy) return;
		MoveRelative(new Vector3(canMoveHorizontally ? delta.x : 0f, canMoveVertically ? delta.y : 0f, 0f));
	}

	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		UIPanel p = panel;
		if (p != null) p.clipOffset -= new Vector2(relative.x, relative.y);
		UpdateScrollbars();
	}

	// Bar value = share of the content hidden on the left of the clip region (NGUI's rule),
	// content being the widgets under the view, measured in panel space.
	public void UpdateScrollbars()
	{
		UIPanel p = panel;
		if (horizontalScrollBar == null || p == null || p.clipping == UIDrawCall.Clipping.None) return;
		float min = float.MaxValue, max = float.MinValue;
		foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
		{
			float x = transform.InverseTransformPoint(w.transform.position).x;
			min = Mathf.Min(min, x - w.width * 0.5f);
			max = Mathf.Max(max, x + w.width * 0.5f);
		}
		if (min > max) return;
		Vector4 clip = p.finalClipRegion;
		float hidLeft = Mathf.Max(0f, clip.x - clip.z * 0.5f - min), hidRight = Mathf.Max(0f, max - clip.x - clip.z * 0.5f);
		if (hidLeft + hidRight > 0f) horizontalScrollBar.value = hidLeft / (hidLeft + hidRight);
	}
}

// Hands a drag on a child (a row) to the scroll view it sits in.
public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	void OnDrag(Vector2 delta) { if (scrollView != null) scrollView.Drag(delta); }
}

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public float springStrength = 8f;
	public OnCenterCallback onCenter;
	GameObject mCenteredObject;

	public GameObject centeredObject { get { return mCenteredObject; } }

	// Springs the parent scroll view (if any) so the target sits at the clip centre, then reports it.
	public void CenterOn(Transform target)
	{
		mCenteredObject = target != null ? target.gameObject : null;
		UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
		UIPanel p = sv != null ? sv.panel : null;
		if (target != null && p != null)
		{
			Transform pt = p.cachedTransform;
			Vector4 clip = p.finalClipRegion;
			Vector3 offset = pt.InverseTransformPoint(target.position) - new Vector3(clip.x, clip.y, 0f);
			if (!sv.canMoveHorizontally) offset.x = 0f;
			if (!sv.canMoveVertically) offset.y = 0f;
			offset.z = 0f;
			SpringPanel.Begin(p.cachedGameObject, pt.localPosition - offset, springStrength);
		}
		if (onCenter != null) onCenter(mCenteredObject);
	}
}

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}

	// NGUI's spring: per frame the gap shrinks by (1 - 0.001*strength)^ms, on unscaled time; the panel's
	// clipOffset follows the move so the same content stays in view.
	void Update()
	{
		float dt = Mathf.Min(Time.unscaledDeltaTime, 1f);
		float k = 1f - Mathf.Pow(1f - 0.001f * strength, Mathf.Round(dt * 1000f));
		Vector3 before = transform.localPosition;
		Vector3 after = Vector3.Lerp(before, target, k);
		bool done = (after - target).sqrMagnitude < 0.01f;
		if (done) after = target;
		transform.localPosition = after;
		UIPanel p = GetComponent<UIPanel>();
		if (p != null) p.clipOffset -= new Vector2(after.x - before.x, after.y - before.y);
		UIScrollView sv = GetComponent<UIScrollView>();
		if (sv != null) sv.UpdateScrollbars();
		if (!done) return;
		enabled = false;
		if (onFinished != null) onFinished();
		if (sv != null && sv.onStoppedMoving != null) sv.onStoppedMoving();
	}
}
