// Stand-in for the app store's in-app billing (Google Play / App Store). There is no store here:
// no prices are known and every purchase ends unpaid. Only tests may set Paid.
using System;

public static class Billing
{
	public static bool Paid;

	public static string GetPrice(string sku) { return null; }

	public static void Purchase(string sku, Action<bool> done) { done(Paid); }
}
