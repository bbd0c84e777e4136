// Stand-in for NGUI 3.x (Tasharen) helpers and input: NGUITools, NGUIText, Localization, UICamera.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public static class NGUITools
{
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}
}

public static class NGUIText
{
	static readonly Regex Symbol = new Regex(@"\[(?:[0-9a-fA-F]{6}|[0-9a-fA-F]{8}|-|/?[bius]|/?sub|/?sup|/?c|url=[^\]]*|/url)\]");

	// Removes NGUI's [bbcode]: colours [rrggbb] [-], [b] [i] [u] [s] [sub] [sup] [c], [url=..][/url].
	public static string StripSymbols(string text) { return text == null ? null : Symbol.Replace(text, ""); }
}

// NGUI's own table is not used (the project's TextLocalization holds the texts): keys come back as they are.
public static class Localization
{
	public static string Get(string key) { return key; }
}

public class UICamera : MonoBehaviour
{
	public static GameObject fallThrough;
	public static Vector2 lastTouchPosition = Vector2.zero;
	public static List<UICamera> list = new List<UICamera>();
	static GameObject mPressed, mReleased;

	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }

	// Host/test input (NGUI input contract). Widgets (layers 0-7) get the messages themselves; world
	// objects (layer 8+) are reached as when no widget is hit: through fallThrough, with
	// lastTouchPosition at their screen point (Camera.main). While pressed, Input holds one touch.
	public static void Press(GameObject go, bool pressed)
	{
		if (pressed)
		{
			lastTouchPosition = ScreenPoint(go);
			mPressed = go;
			mReleased = null;
			Input.SetTouch(lastTouchPosition, TouchPhase.Began);
			Notify(Receiver(go), "OnPress", true);
		}
		else
		{
			Input.SetTouch(lastTouchPosition, TouchPhase.Ended);
			Notify(Receiver(go), "OnPress", false);
			Input.ClearTouches();
			mPressed = null;
			mReleased = go;
		}
	}

	// A whole tap: press, release, then OnClick (right after Press(go, false) only OnClick is sent).
	public static void Click(GameObject go)
	{
		if (mReleased != go)
		{
			Press(go, true);
			Press(go, false);
		}
		mReleased = null;
		Notify(Receiver(go), "OnClick", null);
	}

	// Moves the touch by delta (from go's screen point unless go is the one pressed) and sends OnDrag.
	public static void Drag(GameObject go, Vector2 delta)
	{
		if (mPressed != go) lastTouchPosition = ScreenPoint(go);
		lastTouchPosition += delta;
		if (mPressed == go) Input.SetTouch(lastTouchPosition, TouchPhase.Moved);
		Notify(Receiver(go), "OnDrag", delta);
	}

	static GameObject Receiver(GameObject go)
	{
		if (go.layer >= 8) return fallThrough;
		Collider c = go.GetComponent<Collider>();
		return c != null && !c.enabled ? null : go;
	}

	// World objects: Camera.main (the world camera); widgets: the camera carrying a UICamera, if any.
	static Vector2 ScreenPoint(GameObject go)
	{
		Camera cam = Camera.main;
		if (go.layer < 8)
		{
			cam = list.Count > 0 ? list[0].GetComponent<Camera>() : null;
		}
		if (cam == null) return lastTouchPosition;
		Vector3 p = cam.WorldToScreenPoint(go.transform.position);
		return new Vector2(p.x, p.y);
	}

	static void Notify(GameObject go, string msg, object arg)
	{
		if (go == null || !go.activeInHierarchy) return;
		if (arg == null) go.SendMessage(msg, SendMessageOptions.DontRequireReceiver);
		else go.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
	}
}
