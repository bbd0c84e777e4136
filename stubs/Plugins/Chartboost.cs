// Stand-in for the Chartboost Unity SDK (ChartboostSDK): initializes on first use, caches at once, ads close at once.
// src/ChartboostSDK/Chartboost.cs holds the SDK's enums.
using System;
using System.Collections.Generic;

namespace ChartboostSDK
{
	public class CBLocation
	{
		readonly string name;
		CBLocation(string name) { this.name = name; }
		public static readonly CBLocation Default = new CBLocation("Default");
		public override string ToString() { return name; }
	}

	public class Chartboost
	{
		public static event Action<bool> didInitialize;
		public static event Action<CBLocation> didDismissInterstitial;
		// "interstitial LOCATION" per ad shown.
		public static readonly List<string> Shown = new List<string>();
		static bool initialized;
		static readonly HashSet<CBLocation> cached = new HashSet<CBLocation>();

		static void Init() {
			if (initialized) return;
			initialized = true;
			if (didInitialize != null) didInitialize(true);
		}

		public static void cacheInterstitial(CBLocation location) {
			Init();
			cached.Add(location);
		}

		public static bool hasInterstitial(CBLocation location) { return cached.Contains(location); }

		public static void showInterstitial(CBLocation location) {
			Init();
			cached.Remove(location);
			Shown.Add("interstitial " + location);
			if (didDismissInterstitial != null) didDismissInterstitial(location);
		}
	}
}
