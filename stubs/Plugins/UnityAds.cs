// Stand-in for Unity Ads (legacy SDK, UnityEngine.Advertisements): records each ad shown; ads end at once.
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
	public class ShowOptions
	{
		public string gamerSid;
	}

	public static class Advertisement
	{
		// "ZONE gamerSid" per ad shown.
		public static readonly List<string> Shown = new List<string>();
		static string appId;

		public static void Initialize(string appId) { Advertisement.appId = appId; }

		public static void Show(string zoneId, ShowOptions options) {
			if (appId == null) return;
			Shown.Add(zoneId + " " + (options != null ? options.gamerSid : ""));
		}
	}
}
