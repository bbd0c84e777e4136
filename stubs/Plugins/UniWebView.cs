// Stand-in for UniWebView 2.x: a web view that loads nothing and reports every load complete at once.
// The host "clicks inside the page" with SendMessageFromPage. src/UniWebView.cs holds its enums.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UniWebView : MonoBehaviour
{
	public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);
	public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);
	public delegate void EvalJavaScriptFinishedDelegate(UniWebView webView, string result);
	public delegate bool WebViewShouldCloseDelegate(UniWebView webView);
	public delegate UniWebViewEdgeInsets InsetsForScreenOreitationDelegate(UniWebView webView, UniWebViewOrientation orientation);

	public event LoadCompleteDelegate OnLoadComplete;
	public event ReceivedMessageDelegate OnReceivedMessage;
	public event EvalJavaScriptFinishedDelegate OnEvalJavaScriptFinished;
	public event WebViewShouldCloseDelegate OnWebViewShouldClose;
	public event InsetsForScreenOreitationDelegate InsetsForScreenOreitation;

	public string url;
	public bool toolBarShow;
	// What the host can see: the HTML string last loaded, the insets asked for, whether it is on screen.
	public string html { get; private set; }
	public UniWebViewEdgeInsets insets { get; private set; }
	public bool visible { get; private set; }

	public void Load() {
		html = null;
		if (OnLoadComplete != null) OnLoadComplete(this, true, null);
	}

	public void LoadHTMLString(string htmlString, string baseUrl) {
		html = htmlString;
		url = baseUrl;
		if (OnLoadComplete != null) OnLoadComplete(this, true, null);
	}

	// No script engine: the result is empty.
	public void EvaluatingJavaScript(string javaScript) {
		if (OnEvalJavaScriptFinished != null) OnEvalJavaScriptFinished(this, "");
	}

	public void Show(bool fade = false, UniWebViewTransitionEdge direction = UniWebViewTransitionEdge.None, float duration = 0.4f, Action finishAction = null) {
		if (InsetsForScreenOreitation != null)
			insets = InsetsForScreenOreitation(this, Screen.width > Screen.height ? UniWebViewOrientation.LandScape : UniWebViewOrientation.Portrait);
		visible = true;
		if (finishAction != null) finishAction();
	}

	public void Hide(bool fade = false, UniWebViewTransitionEdge direction = UniWebViewTransitionEdge.None, float duration = 0.4f, Action finishAction = null) {
		visible = false;
		if (finishAction != null) finishAction();
	}

	// Host side: the user closes the view (back key or toolbar); it goes if the handler agrees.
	public void Close() {
		if (OnWebViewShouldClose != null && !OnWebViewShouldClose(this)) return;
		visible = false;
		Destroy(this);
	}

	// Host side: the page navigates to rawUrl, e.g. "uniwebview://collect?gem=5".
	public void SendMessageFromPage(string rawUrl) {
		if (OnReceivedMessage != null) OnReceivedMessage(this, new UniWebViewMessage(rawUrl));
	}
}

public struct UniWebViewMessage
{
	public string rawMessage { get; private set; }
	public string scheme { get; private set; }
	public string path { get; private set; }
	public Dictionary<string, string> args { get; private set; }

	// "scheme://path?k=v&k2=v2": values are URL-unescaped; a repeated key joins its values with ','.
	public UniWebViewMessage(string rawMessage) : this() {
		this.rawMessage = rawMessage;
		args = new Dictionary<string, string>();
		int s = rawMessage.IndexOf("://", StringComparison.Ordinal);
		scheme = s < 0 ? "" : rawMessage.Substring(0, s);
		string rest = s < 0 ? rawMessage : rawMessage.Substring(s + 3);
		int q = rest.IndexOf('?');
		path = (q < 0 ? rest : rest.Substring(0, q)).TrimEnd('/');
		if (q < 0) return;
		foreach (string pair in rest.Substring(q + 1).Split('&')) {
			int e = pair.IndexOf('=');
			if (e < 0) continue;
			string key = Unescape(pair.Substring(0, e)), value = Unescape(pair.Substring(e + 1));
			string old;
			args[key] = args.TryGetValue(key, out old) ? old + "," + value : value;
		}
	}

	static string Unescape(string s) { return Uri.UnescapeDataString(s.Replace('+', ' ')); }
}

public class UniWebViewEdgeInsets
{
	public int top, left, bottom, right;

	public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight) {
		top = aTop;
		left = aLeft;
		bottom = aBottom;
		right = aRight;
	}
}
