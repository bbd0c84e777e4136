// Stand-in for the Tapjoy Unity SDK (TapjoyUnity): connects at once; placement content is ready at once and closes at once.
using System.Collections.Generic;

#pragma warning disable 67
namespace TapjoyUnity
{
	public static class Tapjoy
	{
		public delegate void OnConnectSuccessHandler();
		public delegate void OnConnectFailureHandler();
		public static event OnConnectSuccessHandler OnConnectSuccess;
		/// <summary>
		/// No code here raises this event, so connecting never fails, while the SDK raises it when
		/// a connection attempt fails.
		/// </summary>
		public static event OnConnectFailureHandler OnConnectFailure;
		public static bool IsConnected { get; private set; }

		public static void Connect() {
			IsConnected = true;
			if (OnConnectSuccess != null) OnConnectSuccess();
		}
	}

	public class TJPlacement
	{
		public delegate void OnRequestSuccessHandler(TJPlacement placement);
		public delegate void OnRequestFailureHandler(TJPlacement placement, string error);
		public delegate void OnContentReadyHandler(TJPlacement placement);
		public delegate void OnContentShowHandler(TJPlacement placement);
		public delegate void OnContentDismissHandler(TJPlacement placement);
		public static event OnRequestSuccessHandler OnRequestSuccess;
		public static event OnRequestFailureHandler OnRequestFailure;
		public static event OnContentReadyHandler OnContentReady;
		public static event OnContentShowHandler OnContentShow;
		public static event OnContentDismissHandler OnContentDismiss;
		// Names of the placements shown, in order.
		public static readonly List<string> Shown = new List<string>();

		readonly string name;
		bool ready;

		TJPlacement(string placementName) { name = placementName; }

		public static TJPlacement CreatePlacement(string placementName) { return new TJPlacement(placementName); }

		public void RequestContent() {
			if (!Tapjoy.IsConnected) {
				if (OnRequestFailure != null) OnRequestFailure(this, "Tapjoy is not connected");
				return;
			}
			ready = true;
			if (OnRequestSuccess != null) OnRequestSuccess(this);
			if (OnContentReady != null) OnContentReady(this);
		}

		public bool IsContentReady() { return ready; }

		public void ShowContent() {
			if (!ready) return;
			ready = false;
			Shown.Add(name);
			if (OnContentShow != null) OnContentShow(this);
			if (OnContentDismiss != null) OnContentDismiss(this);
		}
	}
}
