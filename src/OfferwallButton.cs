/*
 * When the button is released, first reports which previously offered app packages are now
 * installed, then opens an offerwall page in a web view. Package names the page opens are saved in
 * PlayerPrefs. On the next press, CheckInstall checks each one, posts the installed ones, and
 * keeps only the missing ones. Page messages close the view, then pay out gems through the static
 * callback, start a rewarded ad, show the Tapjoy offerwall, or open a link.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TapjoyUnity;
using UnityEngine;

public class OfferwallButton : MonoBehaviour
{
    UniWebView _webView;
    /// <summary>
    /// Static, so one callback serves every button. It is set by SetGemCallback and called with the
    /// count from a collect message.
    /// </summary>
    static GenericCallback<int> gemDispatchCallback;
    static GenericTrigger tapjoyClosed;
    /// <summary>
    /// Created by PreloadTapjoy; the tapjoy message uses it, so PreloadTapjoy must have run first.
    /// </summary>
    static TJPlacement tjOfferwall;
    /// <summary>
    /// Number of package checks still awaited; CheckInstall waits until it reaches zero.
    /// </summary>
    int bundleCount;
    List<string> bundleLeft;
    List<string> bundleInstalled;
    int adsGem;

    public static void SetGemCallback(GenericCallback<int> callback)
    {
        gemDispatchCallback = callback;
    }

    public static void SetTapjoyCallback(GenericTrigger callback)
    {
        tapjoyClosed = callback;
    }

    void Awake()
    {
        // With an empty IMEI the button is hidden, but Awake still goes on to attach the Tapjoy
        // handlers.
        if(ElbeTix.GameServer.IMEI == string.Empty)
            gameObject.SetActive(false);

        // The handlers are static, but each instance adds them in Awake and removes them in
        // OnDestroy. So with two live buttons, the dismiss callback runs twice.
        TJPlacement.OnRequestSuccess += HandlePlacementRequestSuccess;
        TJPlacement.OnRequestFailure += HandlePlacementRequestFailure;
        TJPlacement.OnContentReady += HandlePlacementContentReady;
        TJPlacement.OnContentShow += HandlePlacementContentShow;
        TJPlacement.OnContentDismiss += HandlePlacementContentDismiss;
    }

    void OnDestroy()
    {
        TJPlacement.OnRequestSuccess -= HandlePlacementRequestSuccess;
        TJPlacement.OnRequestFailure -= HandlePlacementRequestFailure;
        TJPlacement.OnContentReady -= HandlePlacementContentReady;
        TJPlacement.OnContentShow -= HandlePlacementContentShow;
        TJPlacement.OnContentDismiss -= HandlePlacementContentDismiss;
    }

    /// <summary>
    /// Static and tied to no button. It requests content now if Tapjoy is connected; otherwise it
    /// connects and requests in OnTapjoyConnect.
    /// </summary>
    public static void PreloadTapjoy()
    {
        tjOfferwall = TJPlacement.CreatePlacement("offerwall");

        if (Tapjoy.IsConnected)
        {
            tjOfferwall.RequestContent();
        }
        else
        {
            Tapjoy.OnConnectSuccess += OnTapjoyConnect;
            Tapjoy.OnConnectFailure += OnTapjoyConnectF;
            Tapjoy.Connect();
        }
    }

    private static void HandlePlacementRequestSuccess(TJPlacement placement)
    {
        
    }

    private static void HandlePlacementRequestFailure(TJPlacement placement, string error)
    {
        
    }

    private static void HandlePlacementContentReady(TJPlacement placement)
    {
        
    }

    private static void HandlePlacementContentShow(TJPlacement placement)
    {

    }

    private static void HandlePlacementContentDismiss(TJPlacement placement)
    {
        if (tapjoyClosed != null)
            tapjoyClosed();
    }

    private static void OnTapjoyConnectF()
    {
        
    }

    private static void OnTapjoyConnect()
    {
        // Only the success handler is removed; the failure handler stays attached.
        Tapjoy.OnConnectSuccess -= OnTapjoyConnect;
        tjOfferwall.RequestContent();
    }

    /// <summary>
    /// Acts on release only. Loading stays shown until the page fails to load, sends a handled
    /// message, or closes.
    /// </summary>
    void OnPress(bool pressed)
    {
        if (pressed)
            return;

        Loading.Show();

        StartCoroutine(CheckInstall());
    }

    IEnumerator CheckInstall()
    {
        // Saved packages are comma-separated. With no saved key, the checks are skipped and the
        // web view opens at once.
        string[] bundles = new string[0];

        if(PlayerPrefs.HasKey("zalladexOfferBundle"))
        {
            bundles = PlayerPrefs.GetString("zalladexOfferBundle").Split(',');
        }

        bundleCount = bundles.Length;

        if (bundleCount > 0)
        {
            bundleLeft = new List<string>();
            bundleInstalled = new List<string>();

            // The handler is attached before any check is requested, so even a result that comes
            // back at once is counted.
            AndroidNativeUtility.OnPackageCheckResult += OnPackageCheckResult;

            for (int i = 0; i < bundles.Length; i++)
            {
                AndroidNativeUtility.instance.CheckIsPackageInstalled(bundles[i]);
            }

            // Waits one frame at a time until every package has reported, installed or not.
            while (bundleCount > 0)
            {
                yield return null;
            }

            AndroidNativeUtility.OnPackageCheckResult -= OnPackageCheckResult;

            if (bundleInstalled.Count > 0)
            {
                // Installed names were stored in single quotes, so the list reads 'a.b','c.d' and
                // goes into one JSON string value.
                string installs = string.Join(",", bundleInstalled.ToArray());

                WWWForm form = new WWWForm();
                // The IMEI is written without quotes, so it goes in as a bare JSON value.
                installs = "{\"game\":\"" + ElbeTix.GameServer.GameID + "\",\"imei\":" + ElbeTix.GameServer.IMEI +
                    ",\"bundle\":\"" + installs + "\"}";
                form.AddField("data", GameSecurity.postData.Encrypt(installs));

                WWW request = new WWW("http://www.offerportal.example/offerwall/update.php", form);

                yield return request;

                float timer = 0;

                while (timer < 15f && !request.isDone)
                {
                    yield return null;
                    timer += Time.unscaledDeltaTime;
                }

                //문제가 생겼을 때 대처 방법이 없으니..
                if (!request.isDone || request.error != null)
                {
                    // The saved list is left unchanged on failure, so the same packages are
                    // checked and reported again on the next press.
                    Loading.Hide();
                    yield break;
                }
            }

            // Only packages not yet installed stay saved. Installed ones are dropped after a
            // successful report, or at once when none were installed.
            if (bundleLeft.Count < 1)
            {
                PlayerPrefs.DeleteKey("zalladexOfferBundle");
            }
            else
            {
                PlayerPrefs.SetString("zalladexOfferBundle", string.Join(",", bundleLeft.ToArray()));
            }
        }

        // The web view is made once and reused while it exists. Each handled message and
        // OnWebViewShouldClose clear _webView, so the next press builds a new view.
        if (_webView == null)
        {
            _webView = gameObject.AddComponent<UniWebView>();
            _webView.OnReceivedMessage += OnReceivedMessage;
            _webView.OnLoadComplete += OnLoadComplete;
            _webView.OnWebViewShouldClose += OnWebViewShouldClose;
            _webView.OnEvalJavaScriptFinished += OnEvalJavaScriptFinished;
            _webView.InsetsForScreenOreitation += InsetsForScreenOreitation;
        }
        //languages - http://www.rapidtables.com/web/html/language_subtag_lookup_table.htm
        _webView.url = "https://www.offerportal.example/offerwall/list2.php?game=" + ElbeTix.GameServer.GameID + "&imei=" + ElbeTix.GameServer.IMEI
            + "&lang=" + SystemSettings.SettingData.instance.language.Replace("-", string.Empty);
        // The URL above sends the language with dashes removed, so en-US goes as enUS. Load
        // reports back through OnLoadComplete.
        _webView.Load();
    }

    /// <summary>
    /// Either way bundleCount drops by one. Installed names are quoted for the report; missing ones
    /// stay plain so they can be saved back.
    /// </summary>
    void OnPackageCheckResult(AN_PackageCheckResult res)
    {
        if(res.IsSucceeded)
        {
            bundleInstalled.Add('\'' + res.packageName + '\'');
            bundleCount--;
        }
        else
        {
            bundleLeft.Add(res.packageName);
            bundleCount--;
        }
    }

    /// <summary>
    /// On success the page is shown and Loading stays up until a message or close hides it. On
    /// failure only Loading is hidden and nothing is shown.
    /// </summary>
    void OnLoadComplete(UniWebView webView, bool success, string errorMessage)
    {
        if (success)
        {
            webView.Show();
        }
        else
        {
            Loading.Hide();
        }
    }

    /// <summary>
    /// Each known path hides and destroys the view, detaches every handler and clears _webView
    /// before acting; an unknown path does nothing.
    /// </summary>
    void OnReceivedMessage(UniWebView webView, UniWebViewMessage message)
    {
        if (string.Equals(message.path, "video"))
        {
            // adsGem becomes 0 when gem does not parse; then the rewarded ad is started.
            int.TryParse(message.args["gem"], out adsGem);
            TelroTro.AdsController.showRewardedAd();
            webView.Hide();
            Destroy(webView);
            webView.OnReceivedMessage -= OnReceivedMessage;
            webView.OnLoadComplete -= OnLoadComplete;
            webView.OnWebViewShouldClose -= OnWebViewShouldClose;
            webView.OnEvalJavaScriptFinished -= OnEvalJavaScriptFinished;
            webView.InsetsForScreenOreitation -= InsetsForScreenOreitation;
            _webView = null;
            Loading.Hide();
        }
        else if (string.Equals(message.path, "collect"))
        {
            int gem = 0;
            int.TryParse(message.args["gem"], out gem);
            webView.Hide();
            Destroy(webView);
            webView.OnReceivedMessage -= OnReceivedMessage;
            webView.OnLoadComplete -= OnLoadComplete;
            webView.OnWebViewShouldClose -= OnWebViewShouldClose;
            webView.OnEvalJavaScriptFinished -= OnEvalJavaScriptFinished;
            webView.InsetsForScreenOreitation -= InsetsForScreenOreitation;
            _webView = null;
            Loading.Hide();

            // The count goes to the static callback only after the view is gone; a gem value that
            // does not parse sends 0.
            if (gemDispatchCallback != null)
                gemDispatchCallback(gem);
        }
        else if (string.Equals(message.path, "close"))
        {
            webView.Hide();
            Destroy(webView);
            webView.OnReceivedMessage -= OnReceivedMessage;
            webView.OnLoadComplete -= OnLoadComplete;
            webView.OnWebViewShouldClose -= OnWebViewShouldClose;
            webView.OnEvalJavaScriptFinished -= OnEvalJavaScriptFinished;
            webView.InsetsForScreenOreitation -= InsetsForScreenOreitation;
            _webView = null;
            Loading.Hide();
        }
        else if (string.Equals(message.path, "tapjoy"))
        {
            webView.Hide();
            Destroy(webView);
            webView.OnReceivedMessage -= OnReceivedMessage;
            webView.OnLoadComplete -= OnLoadComplete;
            webView.OnWebViewShouldClose -= OnWebViewShouldClose;
            webView.OnEvalJavaScriptFinished -= OnEvalJavaScriptFinished;
            webView.InsetsForScreenOreitation -= InsetsForScreenOreitation;
            _webView = null;
            Loading.Hide();

            // If the placement has no content ready, the view still closes and nothing else
            // appears.
            if (tjOfferwall.IsContentReady())
            {
                tjOfferwall.ShowContent();
            }
        }
        else if (string.Equals(message.path, "open"))
        {
            webView.Hide();
            Destroy(webView);
            webView.OnReceivedMessage -= OnReceivedMessage;
            webView.OnLoadComplete -= OnLoadComplete;
            webView.OnWebViewShouldClose -= OnWebViewShouldClose;
            webView.OnEvalJavaScriptFinished -= OnEvalJavaScriptFinished;
            webView.InsetsForScreenOreitation -= InsetsForScreenOreitation;
            _webView = null;
            Loading.Hide();

            // The bundle is appended to the saved list so the next press checks whether it got
            // installed: saved a,b plus c becomes a,b,c. Duplicates are kept.
            if (message.args.ContainsKey("bundle"))
            {
                string[] bundles = new string[0];

                if (PlayerPrefs.HasKey("zalladexOfferBundle"))
                {
                    bundles = PlayerPrefs.GetString("zalladexOfferBundle").Split(',');
                }

                string[] newBundle = new string[bundles.Length + 1];

                for (int i = 0; i < bundles.Length; i++)
                {
                    newBundle[i] = bundles[i];
                }

                newBundle[newBundle.Length - 1] = message.args["bundle"];

                PlayerPrefs.SetString("zalladexOfferBundle", string.Join(",", newBundle));
            }

            // The link opens whether or not a bundle was given.
            Application.OpenURL(message.args["url"]);
        }
    }

    /// <summary>
    /// Calls the page's sample function only when first is true, and needs a live _webView. The
    /// time is written in invariant culture, so 1.5 stays 1.5 and not 1,5.
    /// </summary>
    public void ShowAlertInWebview(float time, bool first)
    {
        if(first)
        {
            _webView.EvaluatingJavaScript("sample(" + time.ToString(System.Globalization.CultureInfo.InvariantCulture) + ")");
        }
    }

    void OnEvalJavaScriptFinished(UniWebView webView, string result) 
    {
    }

    /// <summary>
    /// Only the current view may close. Closing it hides Loading and clears _webView, so the next
    /// press builds a new one.
    /// </summary>
    bool OnWebViewShouldClose(UniWebView webView)
    {
        if (webView == _webView)
        {
            _webView = null;
            Loading.Hide();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Zero insets leave no margin on any edge in every orientation.
    /// </summary>
    UniWebViewEdgeInsets InsetsForScreenOreitation(UniWebView webView, UniWebViewOrientation orientation)
    {
        return new UniWebViewEdgeInsets(0, 0, 0, 0);
    }
}
