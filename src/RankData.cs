/*
 * Converts server rankings into display rows. Each nick is split at '|' into a player name and a
 * title id, with a fixed default title when none is given. The score becomes coin text or a plain
 * number.
 */
using UnityEngine;
using ElbeTix;

public struct RankData {
	public int Rank;
	public Texture Head;
	public string PlayerName;
	public string TitleID;
	public string CompareValue;
	
	public static RankData[] Parse(Ranking[] input, bool isCoin = false){
		RankData[] result = new RankData[input.Length];
		for(int i = 0; i < result.Length; ++i){
			result[i].Rank = input[i].rank;
			result[i].Head = null;
			
			string[] nickParts = input[i].nick.Split('|');
			result[i].PlayerName = nickParts[0];
			if(nickParts.Length > 1){
				result[i].TitleID = nickParts[1];
			}else{
				result[i].TitleID = "TLE00000";
			}
			
			result[i].CompareValue = isCoin ? StringFunction.MjCoinString(input[i].score) : input[i].score.ToString();
		}
		return result;
	}
}
