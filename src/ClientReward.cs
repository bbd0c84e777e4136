/*
 * A reward value carries a type, an enum code, text and an amount; collect credits only in-game
 * currency, treating rewardEnum as an InGameCurrency, and does nothing for other types.
 */
using UnityEngine;

public struct ClientReward
{
	public RewardType type;
	public int rewardEnum;
	public string rewardString;
	public int amount;
	
	public ClientReward(RewardType t,int e,int a){
		type = t;
		rewardEnum = e;
		amount = a;
		rewardString = string.Empty;
	}
	public void collect(){
		if(type == RewardType.currency){
			MjSave.earnCurrency((InGameCurrency)rewardEnum, amount);
		}
	}
}
