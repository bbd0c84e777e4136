// Stand-in for Stan's Assets native plug-ins (Android Native with its Google Play part, Ultimate Mobile):
// dialogs wait for the host's answer, package checks answer from InstalledPackages, sign-in is a local
// test player, ads and the camera answer at once. src holds the plug-ins' enums (AndroidEnums.cs, GoogleEnums.cs, UM_*.cs).
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class SA_Singleton<T> where T : SA_Singleton<T>, new()
{
	static T _instance;
	public static T instance { get { return _instance ?? (_instance = new T()); } }
}

public class AndroidDialog
{
	// The last dialog created and not yet answered; the host answers it with Answer.
	public static AndroidDialog Current;
	public string title, message, yes, no;
	public event Action<AndroidDialogResult> ActionComplete;

	public static AndroidDialog Create(string title, string message, string yes, string no) {
		return Current = new AndroidDialog { title = title, message = message, yes = yes, no = no };
	}

	public void Answer(AndroidDialogResult result) {
		if (Current == this) Current = null;
		var done = ActionComplete;
		ActionComplete = null;
		if (done != null) done(result);
	}
}

public class AN_PackageCheckResult
{
	public readonly string packageName;
	public bool IsSucceeded { get; private set; }
	public AN_PackageCheckResult(string packageName, bool installed) { this.packageName = packageName; IsSucceeded = installed; }
}

public class AndroidNativeUtility : SA_Singleton<AndroidNativeUtility>
{
	public static event Action<AN_PackageCheckResult> OnPackageCheckResult;
	// Packages the device holds; empty by default.
	public static readonly HashSet<string> InstalledPackages = new HashSet<string>();

	public void CheckIsPackageInstalled(string packageName) {
		if (OnPackageCheckResult != null) OnPackageCheckResult(new AN_PackageCheckResult(packageName, InstalledPackages.Contains(packageName)));
	}
}

public class GooglePlayerTemplate
{
	public string playerId { get; private set; }
	public string name { get; private set; }
	public GooglePlayerTemplate(string playerId, string name) { this.playerId = playerId; this.name = name; }
}

public class GPAchievement
{
	public string id;
	public GPAchievementState state = GPAchievementState.STATE_REVEALED;
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
	readonly Dictionary<string, GPAchievement> achievements = new Dictionary<string, GPAchievement>();
	public GooglePlayerTemplate player { get; private set; }
	public int achievementsUIShown;

	// Sign-in (GooglePlayConnection in the plug-in): always succeeds as the local test player.
	public void Connect() {
		if (player == null) player = new GooglePlayerTemplate("local-test-player", "Test Player");
	}

	public void ShowAchievementsUI() { achievementsUIShown++; Debug.Log("[Google Play] achievements shown"); }

	public void UnlockAchievementById(string achievementId) { GetAchievement(achievementId).state = GPAchievementState.STATE_UNLOCKED; }

	public GPAchievement GetAchievement(string achievementId) {
		GPAchievement a;
		if (!achievements.TryGetValue(achievementId, out a)) achievements[achievementId] = a = new GPAchievement { id = achievementId };
		return a;
	}
}

public static class UM_AdManager
{
	// banner id -> on screen
	static readonly Dictionary<int, bool> banners = new Dictionary<int, bool>();
	static int lastId;
	// "banner ID shown/hidden/refreshed" and "interstitial", in call order.
	public static readonly List<string> Shown = new List<string>();

	public static void Init() { }

	// A banner loads at once and shows on load, as the plug-in's banners do by default.
	public static int CreateAdBanner(TextAnchor anchor) {
		banners[++lastId] = true;
		Shown.Add("banner " + lastId + " shown");
		return lastId;
	}

	public static bool IsBannerLoaded(int id) { return banners.ContainsKey(id); }

	public static bool IsBannerOnScreen(int id) { bool on; return banners.TryGetValue(id, out on) && on; }

	public static void ShowBanner(int id) { SetOnScreen(id, true, "shown"); }

	public static void HideBanner(int id) { SetOnScreen(id, false, "hidden"); }

	public static void RefreshBanner(int id) { if (banners.ContainsKey(id)) Shown.Add("banner " + id + " refreshed"); }

	public static void StartInterstitialAd() { Shown.Add("interstitial"); }

	static void SetOnScreen(int id, bool on, string what) {
		if (!banners.ContainsKey(id)) return;
		banners[id] = on;
		Shown.Add("banner " + id + " " + what);
	}
}

public class UM_ImageSaveResult
{
	public bool IsSucceeded { get; private set; }
	public UM_ImageSaveResult(bool succeeded) { IsSucceeded = succeeded; }
}

public class UM_Camera : SA_Singleton<UM_Camera>
{
	public event Action<UM_ImageSaveResult> OnImageSaved;

	public void SaveScreenshotToGallery() {
		if (OnImageSaved != null) OnImageSaved(new UM_ImageSaveResult(true));
	}
}
