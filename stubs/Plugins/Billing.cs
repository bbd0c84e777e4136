// Stand-in for the app store's in-app billing (Google Play / App Store). There is no store here:
// every purchase ends unpaid. Only tests may set Paid. Prices: the store listing, as the host enters it.
using System;
using System.Collections.Generic;

public static class Billing
{
	public static bool Paid;
	public static Dictionary<string, string> Prices = new Dictionary<string, string>();

	public static string GetPrice(string sku) { string p; return Prices.TryGetValue(sku, out p) ? p : null; }

	public static void Purchase(string sku, Action<bool> done) { done(Paid); }
}
