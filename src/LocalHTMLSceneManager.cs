/*
 * Opens a UniWebView showing either a file bundled in streaming assets or an HTML string set in
 * the inspector. Both public methods use CreateWebView, which reuses or creates a GameObject named
 * WebView and attaches a UniWebView with its toolbar shown. A new component is added on every
 * call, even when the object already exists.
 */
using UnityEngine;

public class LocalHTMLSceneManager : MonoBehaviour {
    // File path relative to Application.streamingAssetPath.
    public string fileName;

    // Html text that will be loaded.
    public string htmlText;
    
    public void LoadFromFile() {
        UniWebView webView = CreateWebView();
        // The helper builds an Android asset path here on every platform.
        webView.url = UniWebViewHelper.streamingAssetURLForPath(fileName);
        webView.Load();
        webView.Show(false, UniWebViewTransitionEdge.None, 0.4f, null);
    }
    
    public void LoadFromText() {
        UniWebView webView = CreateWebView();
        webView.LoadHTMLString(htmlText, null);
        webView.Show(false, UniWebViewTransitionEdge.None, 0.4f, null);
    }

    private UniWebView CreateWebView() {
        // Find the GameObject named "WebView", or create it
        GameObject webViewObject = GameObject.Find("WebView");
        if (webViewObject == null) {
            webViewObject = new GameObject("WebView");
        }
        // Add UniWebView and show its tool bar.
        UniWebView webView = webViewObject.AddComponent<UniWebView>();
        webView.toolBarShow = true;
        return webView;
    }
}
