/*
 * A price: an in-game currency with an amount.
 */
using UnityEngine;

public struct ItemCost
{
	public InGameCurrency currency;
	public int amount;
	public ItemCost(InGameCurrency c,int a){
		currency = c;
		amount = a;
	}
}
