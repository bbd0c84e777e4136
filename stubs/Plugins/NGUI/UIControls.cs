// Stand-in for NGUI 3.x (Tasharen) controls and events: buttons, listeners, inputs, bars, lists, tooltip.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	[NonSerialized] Callback mCallback;

	public EventDelegate() { }
	public EventDelegate(Callback call) { mCallback = call; mTarget = call.Target as MonoBehaviour; mMethodName = call.Method.Name; }
	public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }

	public MonoBehaviour target { get { return mTarget; } set { mTarget = value; mCallback = null; } }
	public string methodName { get { return mMethodName; } set { mMethodName = value; mCallback = null; } }

	// Calls the delegate, or the target's parameterless method of that name (as NGUI binds inspector entries).
	public bool Execute()
	{
		if (mCallback == null && mTarget != null && !string.IsNullOrEmpty(mMethodName))
		{
			MethodInfo m = mTarget.GetType().GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (m != null) mCallback = (Callback)Delegate.CreateDelegate(typeof(Callback), mTarget, m);
		}
		if (mCallback == null) return false;
		mCallback();
		return true;
	}

	/// <summary>
	/// Every entry is kept after it runs; NGUI's list Execute also removes entries marked one-shot,
	/// which this stub has no flag for.
	/// </summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; ++i)
			if (list[i] != null) list[i].Execute();
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	/// <summary>
	/// Only the click delegate exists in this stub; NGUI's UIEventListener also forwards press,
	/// drag, hover, select and other events.
	/// </summary>
	public VoidDelegate onClick;

	void OnClick() { if (onClick != null) onClick(gameObject); }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener l = go.GetComponent<UIEventListener>();
		if (l == null) l = go.AddComponent<UIEventListener>();
		return l;
	}
}

public class UIWidgetContainer : MonoBehaviour { }

public class UIButtonColor : UIWidgetContainer
{
	public enum State { Normal, Hover, Pressed, Disabled }

	protected State mState = State.Normal;
	public State state { get { return mState; } set { SetState(value, false); } }

	/// <summary>
	/// Only stores the state; NGUI's UIButtonColor also tweens the target widget to that state's
	/// colour.
	/// </summary>
	public virtual void SetState(State state, bool instant) { mState = state; }
}

public class UIButton : UIButtonColor
{
	public static UIButton current;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	// NGUI needs an enabled collider; a button without any collider counts as enabled here.
	public bool isEnabled
	{
		get { if (!enabled) return false; Collider c = GetComponent<Collider>(); return c == null || c.enabled; }
	}

	protected virtual void OnClick()
	{
		if (current != null || !isEnabled) return;
		current = this;
		try { EventDelegate.Execute(onClick); } finally { current = null; }
	}
}

public class UIInput : MonoBehaviour
{
	public static UIInput current;
	public UILabel label;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	[SerializeField] string mValue = "";
	bool mSelected;

	public string value
	{
		get { return mValue; }
		set { mValue = value ?? ""; if (label != null) label.text = mValue; }
	}

	public bool isSelected { get { return mSelected; } set { mSelected = value; } }

	// Host helper (typed text + Enter): sets the value, then runs onSubmit and sends OnSubmit.
	public void Submit(string text)
	{
		value = text;
		current = this;
		try
		{
			EventDelegate.Execute(onSubmit);
			gameObject.SendMessage("OnSubmit", SendMessageOptions.DontRequireReceiver);
		}
		finally { current = null; }
	}
}

public class UIProgressBar : UIWidgetContainer
{
	[SerializeField] protected float mValue = 1f;
	/// <summary>
	/// Only clamps and stores the value; NGUI's UIProgressBar also redraws the bar and runs its
	/// onChange delegates when the value changes.
	/// </summary>
	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UISlider : UIProgressBar
{
	// dragging the thumb along a 200-pixel track moves the value
	void OnDrag(Vector2 delta) { value += delta.x / 200f; }
}

public class UIPopupList : UIWidgetContainer
{
	public static UIPopupList current;
	public List<string> items = new List<string>();
	public bool isLocalized;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] string mSelectedItem;
	bool mExecuting;

	// Selecting an item (the host sets value) runs onChange with current set, as NGUI does.
	public string value
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem == value) return;
			mSelectedItem = value;
			if (value == null || mExecuting) return;
			mExecuting = true;
			UIPopupList old = current;
			current = this;
			try { EventDelegate.Execute(onChange); } finally { current = old; mExecuting = false; }
		}
	}

	public void Clear() { items.Clear(); }
	public void AddItem(string text) { items.Add(text); }
}

public class UITextList : MonoBehaviour
{
	public UILabel textLabel;
	public int paragraphHistory = 100;
	readonly List<string> mLines = new List<string>();
	float mScroll;

	// The lines kept, oldest first.
	public List<string> paragraphs { get { return mLines; } }
	public float scrollValue { get { return mScroll; } set { mScroll = Mathf.Clamp01(value); } }

	public void Add(string text)
	{
		mLines.Add(text);
		if (mLines.Count > paragraphHistory) mLines.RemoveAt(0);
		UpdateLabel();
	}

	public void Clear() { mLines.Clear(); UpdateLabel(); }

	void UpdateLabel() { if (textLabel != null) textLabel.text = string.Join("\n", mLines); }
}

public class UITooltip : MonoBehaviour
{
	// The text on show, null when hidden.
	public static string text { get; private set; }
	public static bool isVisible { get { return text != null; } }

	public static void Show(string tooltipText) { text = string.IsNullOrEmpty(tooltipText) ? null : tooltipText; }
	public static void ShowText(string tooltipText) { Show(tooltipText); }
	public static void Hide() { text = null; }
}
