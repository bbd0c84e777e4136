// Stand-in for the AppLovin Unity plug-in: records each interstitial; ads close at once.
public static class AppLovin
{
	public static int InterstitialsShown;

	public static void ShowInterstitial() { InterstitialsShown++; }
}
