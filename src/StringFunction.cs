/*
 * Number formatting for the mahjong screens.
 */
using System.Text;

public static class StringFunction
{
	/// <summary>
	/// A coin amount with thousands separators.
	/// </summary>
	public static string MjCoinString(long amount)
	{
		return amount.ToString("N0");
	}

	/// <summary>
	/// A signed change of coins, e.g. +1,200 or -300; no change is 0.
	/// </summary>
	public static string MjStringChange(int amount)
	{
		return amount > 0 ? "+" + amount.ToString("N0") : amount.ToString("N0");
	}

	/// <summary>
	/// The number in full-width digits, as the score lines are written.
	/// </summary>
	public static string toFullWidthString(int number)
	{
		StringBuilder sb = new StringBuilder();
		foreach (char c in number.ToString())
			sb.Append(c >= '0' && c <= '9' ? (char)('０' + c - '0') : c == '-' ? '－' : c);
		return sb.ToString();
	}
}
