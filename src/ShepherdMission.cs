/*
 * Runs a one-at-a-time mission system whose current mission and progress counter live in SaveData.
 * Game events feed the Add methods, and each one acts only when the current mission is of its
 * kind. When the target is reached, it queues a completion dialog and a reward dialog, picks the
 * next mission with Generate (which queues its own announcement), and resets progress to 0. The
 * reward dialog calls Rewarded later, so the mission being credited is kept in a static field
 * before currentMission is replaced. Rewards add coins and experience locally and report the coin
 * gain to the game server.
 */
using UnityEngine;
using System;

public class ShepherdMission {
	/// <summary>
	/// Remembers the mission last progressed, because by the time the reward dialog calls Rewarded,
	/// currentMission already holds the newly generated mission; it is overwritten on every
	/// progress call, not only on completion.
	/// </summary>
	static ShepherdMissionEnum missionCompleted;

	public ShepherdMission() {

	}

	/// <summary>
	/// Picks a random mission and rerolls by recursion until the mission's required building is
	/// owned, then queues two dialogs announcing the mission's category and the specific mission.
	/// </summary>
	public static ShepherdMissionEnum Generate() {
		// Integer Random.Range excludes its upper bound, so this yields 1 to 17 inclusive.
		ShepherdMissionEnum result = (ShepherdMissionEnum)UnityEngine.Random.Range(1, 18);
		// Relies on enum declaration order: every value from breed1 upward is a breed mission
		// needing BD10, and each product mission except sellAny20 needs its own building, while
		// coin, grow, evolve and sellAny20 are never rerolled, so the recursion ends once one of
		// those comes up.
		if (result >= ShepherdMissionEnum.breed1 && !HasBuilding("BD10"))
			return ShepherdMission.Generate();
		else if (result == ShepherdMissionEnum.sellCheese5 && !HasBuilding("BD09"))
			return ShepherdMission.Generate();
		else if  (result == ShepherdMissionEnum.sellYarn5 && !HasBuilding("BD08"))
			return ShepherdMission.Generate();
		else if (result == ShepherdMissionEnum.sellMilk10 && !HasBuilding("BD07"))
			return ShepherdMission.Generate();
		else if (result == ShepherdMissionEnum.sellWool10 && !HasBuilding("BD06"))
			return ShepherdMission.Generate();
		string title;

		// These cutoffs also rely on declaration order, e.g. evolve3 lies past coin5k but not past
		// evolve15, so it gets the growMission title.
		if (result <= ShepherdMissionEnum.coin5k) {
			title = "coinMission";
		} else if (result <= ShepherdMissionEnum.evolve15) {
			title = "growMission";
		} else if (result <= ShepherdMissionEnum.sellCheese5) {
			title = "productMission";
		} else  {
			title = "breedMission";
		} 
		DialogWindow.Add(TextLocalization.Language.dialog("A059", TextLocalization.Language.text(title), null));
		// The enum name itself serves as the localization key for the mission description.
		DialogWindow.Add(TextLocalization.Language.dialog("A060", TextLocalization.Language.text(result.ToString()), null));

		return result;
	}

	/// <summary>
	/// Linear scan of the server's building list for an exact type match; an empty list gives
	/// false.
	/// </summary>
	static bool HasBuilding(string type) {
	for (int i = 0; i < ElbeTix.GameServer.BuildList.Length; i++) {
		if (ElbeTix.GameServer.BuildList[i].type == type) {
			return true;
		}
	}
	return false;
}

	/// <summary>
	/// Adds earned coins toward a coin mission; any other current mission, including none, is
	/// ignored.
	/// </summary>
	public static void AddCoinEarned(int coin) {
		if (SaveData.instance.currentMission > ShepherdMissionEnum.none && SaveData.instance.currentMission <= ShepherdMissionEnum.coin5k) {
			SaveData.instance.missionProgress += coin;
			// Set before Generate replaces currentMission, so Rewarded credits the finished
			// mission.
			missionCompleted = SaveData.instance.currentMission;
			switch (SaveData.instance.currentMission) {
			
			case ShepherdMissionEnum.coin1k:
				if (SaveData.instance.missionProgress >= 1000) {
					DialogWindow.Add(TextLocalization.Language.dialog("A061", null));
					// The two strings passed to the reward dialog are the experience and coin
					// amounts, in the order of GetReward's xp and coin parameters, and must match
					// the values in Rewarded, which does the granting.
					DialogWindow.Add(TextLocalization.Language.dialog("A062", "10", "50", Rewarded));
					// Generate queues the next mission's dialogs behind these two; progress is
					// reset afterwards, so the new mission starts at 0.
					SaveData.instance.currentMission = Generate();
					SaveData.instance.missionProgress = 0;
				}
				break;

			case ShepherdMissionEnum.coin2k:
				// Example: 1,800 saved plus 300 earned gives 2,100, which completes coin2k; the
				// 100 over target is dropped by the reset.
				if (SaveData.instance.missionProgress >= 2000) {
					DialogWindow.Add(TextLocalization.Language.dialog("A061", null));
					DialogWindow.Add(TextLocalization.Language.dialog("A062", "30", "150", Rewarded));
					SaveData.instance.currentMission = Generate();
					SaveData.instance.missionProgress = 0;
				}
				break;

			case ShepherdMissionEnum.coin3k:
				if (SaveData.instance.missionProgress >= 3000) {
					DialogWindow.Add(TextLocalization.Language.dialog("A061", null));
					DialogWindow.Add(TextLocalization.Language.dialog("A062", "50", "250", Rewarded));
					SaveData.instance.currentMission = Generate();
					SaveData.instance.missionProgress = 0;
				}
				break;

			case ShepherdMissionEnum.coin4k:
				if (SaveData.instance.missionProgress >= 4000) {
					DialogWindow.Add(TextLocalization.Language.dialog("A061", null));
					DialogWindow.Add(TextLocalization.Language.dialog("A062", "70", "350", Rewarded));
					SaveData.instance.currentMission = Generate();
					SaveData.instance.missionProgress = 0;
				}
				break;

			case ShepherdMissionEnum.coin5k:
				if (SaveData.instance.missionProgress >= 5000) {
					DialogWindow.Add(TextLocalization.Language.dialog("A061", null));
					DialogWindow.Add(TextLocalization.Language.dialog("A062", "100", "500", Rewarded));
					SaveData.instance.currentMission = Generate();
					SaveData.instance.missionProgress = 0;
				}
				break;
			}
		}
	}

	/// <summary>
	/// Counts one animal grown toward a grow mission.
	/// </summary>
	public static void AddGrow() {
		if (SaveData.instance.currentMission == ShepherdMissionEnum.grow5 || SaveData.instance.currentMission == ShepherdMissionEnum.grow20) {
			SaveData.instance.missionProgress += 1;
			missionCompleted = SaveData.instance.currentMission;
			switch (SaveData.instance.currentMission) {
					
			case ShepherdMissionEnum.grow5:
				if (SaveData.instance.missionProgress >= 5) {
					DialogWindow.Add(TextLocalization.Language.dialog("A061", null));
					DialogWindow.Add(TextLocalization.Language.dialog("A062", "20", "100", Rewarded));
					SaveData.instance.currentMission = Generate();
					SaveData.instance.missionProgress = 0;
				}
				break;
					
			case ShepherdMissionEnum.grow20:
				if (SaveData.instance.missionProgress >= 20) {
					DialogWindow.Add(TextLocalization.Language.dialog("A061", null));
					DialogWindow.Add(TextLocalization.Language.dialog("A062", "100", "700", Rewarded));
					SaveData.instance.currentMission = Generate();
					SaveData.instance.missionProgress = 0;
				}
				break;
			}
		}
	}

	/// <summary>
	/// Counts one evolution toward an evolve mission.
	/// </summary>
	public static void AddEvolve() {
		if (SaveData.instance.currentMission == ShepherdMissionEnum.evolve3 || SaveData.instance.currentMission == ShepherdMissionEnum.evolve15) {
			SaveData.instance.missionProgress += 1;
			missionCompleted = SaveData.instance.currentMission;
			switch (SaveData.instance.currentMission) {
							
			case ShepherdMissionEnum.evolve3:
				if (SaveData.instance.missionProgress >= 3) {
					DialogWindow.Add(TextLocalization.Language.dialog("A061", null));
					DialogWindow.Add(TextLocalization.Language.dialog("A062", "60", "300", Rewarded));
					SaveData.instance.currentMission = Generate();
					SaveData.instance.missionProgress = 0;
				}
				break;
							
			case ShepherdMissionEnum.evolve15:
				if (SaveData.instance.missionProgress >= 15) {
					DialogWindow.Add(TextLocalization.Language.dialog("A061", null));
					DialogWindow.Add(TextLocalization.Language.dialog("A062", "250", "1200", Rewarded));
					SaveData.instance.currentMission = Generate();
					SaveData.instance.missionProgress = 0;
				}
				break;
			}
		}
	}

	/// <summary>
	/// Adds sold products toward a selling mission: sellAny20 counts every sale, the other sell
	/// missions count only items whose ID starts with their product code, and the completion check
	/// runs either way.
	/// </summary>
	public static void AddProductSold(string item, int count) {
		if (SaveData.instance.currentMission >= ShepherdMissionEnum.sellAny20 && SaveData.instance.currentMission <= ShepherdMissionEnum.sellCheese5) {
			missionCompleted = SaveData.instance.currentMission;
			switch (SaveData.instance.currentMission) {
				
			case ShepherdMissionEnum.sellAny20:
				SaveData.instance.missionProgress += count;
				if (SaveData.instance.missionProgress >= 20) {
					DialogWindow.Add(TextLocalization.Language.dialog("A061", null));
					DialogWindow.Add(TextLocalization.Language.dialog("A062", "20", "250", Rewarded));
					SaveData.instance.currentMission = Generate();
					SaveData.instance.missionProgress = 0;
				}
				break;
				
			case ShepherdMissionEnum.sellWool10:
				// Substring(0, 4) throws if the item ID is shorter than four characters, so
				// callers must pass full product IDs while a specific sell mission is active.
				if (item.Substring(0, 4) == "W001") {
					SaveData.instance.missionProgress += count;
				}
				if (SaveData.instance.missionProgress >= 10) {
					DialogWindow.Add(TextLocalization.Language.dialog("A061", null));
					DialogWindow.Add(TextLocalization.Language.dialog("A062", "30", "300", Rewarded));
					SaveData.instance.currentMission = Generate();
					SaveData.instance.missionProgress = 0;
				}
				break;
				
			case ShepherdMissionEnum.sellMilk10:
				if (item.Substring(0, 4) == "P101") {
					SaveData.instance.missionProgress += count;
				}
				if (SaveData.instance.missionProgress >= 10) {
					DialogWindow.Add(TextLocalization.Language.dialog("A061", null));
					DialogWindow.Add(TextLocalization.Language.dialog("A062", "45", "500", Rewarded));
					SaveData.instance.currentMission = Generate();
					SaveData.instance.missionProgress = 0;
				}
				break;
				
			case ShepherdMissionEnum.sellYarn5:
				// Example: with sellYarn5 at 3, selling 2 items starting with W002 brings progress
				// to 5 and completes it, while selling 2 items starting with W001 leaves it at 3.
				if (item.Substring(0, 4) == "W002") {
					SaveData.instance.missionProgress += count;
				}
				if (SaveData.instance.missionProgress >= 5) {
					DialogWindow.Add(TextLocalization.Language.dialog("A061", null));
					DialogWindow.Add(TextLocalization.Language.dialog("A062", "50", "500", Rewarded));
					SaveData.instance.currentMission = Generate();
					SaveData.instance.missionProgress = 0;
				}
				break;
				
			case ShepherdMissionEnum.sellCheese5:
				if (item.Substring(0, 4) == "P102") {
					SaveData.instance.missionProgress += count;
				}
				if (SaveData.instance.missionProgress >= 5) {
					DialogWindow.Add(TextLocalization.Language.dialog("A061", null));
					DialogWindow.Add(TextLocalization.Language.dialog("A062", "80", "800", Rewarded));
					SaveData.instance.currentMission = Generate();
					SaveData.instance.missionProgress = 0;
				}
				break;
			}
		}
	}

	/// <summary>
	/// Counts one breeding; the &gt;= breed1 check covers every breed mission, so breed1 completes
	/// on the first breeding.
	/// </summary>
	public static void AddBreed() {
		if (SaveData.instance.currentMission >= ShepherdMissionEnum.breed1) {
			SaveData.instance.missionProgress += 1;
			missionCompleted = SaveData.instance.currentMission;
			switch (SaveData.instance.currentMission) {
				
			case ShepherdMissionEnum.breed1:
				if (SaveData.instance.missionProgress >= 1) {
					DialogWindow.Add(TextLocalization.Language.dialog("A061", null));
					DialogWindow.Add(TextLocalization.Language.dialog("A062", "15", "300", Rewarded));
					SaveData.instance.currentMission = Generate();
					SaveData.instance.missionProgress = 0;
				}
				break;
				
			case ShepherdMissionEnum.breed3:
				if (SaveData.instance.missionProgress >= 3) {
					DialogWindow.Add(TextLocalization.Language.dialog("A061", null));
					DialogWindow.Add(TextLocalization.Language.dialog("A062", "60", "1200", Rewarded));
					SaveData.instance.currentMission = Generate();
					SaveData.instance.missionProgress = 0;
				}
				break;
				
			case ShepherdMissionEnum.breed5:
				if (SaveData.instance.missionProgress >= 5) {
					DialogWindow.Add(TextLocalization.Language.dialog("A061", null));
					DialogWindow.Add(TextLocalization.Language.dialog("A062", "120", "1800", Rewarded));
					SaveData.instance.currentMission = Generate();
					SaveData.instance.missionProgress = 0;
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// Callback from the reward dialog; the reward is chosen from missionCompleted alone, and each
	/// pair of amounts mirrors the strings shown in that mission's A062 dialog.
	/// </summary>
	static void Rewarded(bool result) {
		switch (missionCompleted) {
		case ShepherdMissionEnum.coin1k:
			GetReward(10, 50);
			break;
			
		case ShepherdMissionEnum.coin2k:
			GetReward(30, 150);
			break;
			
		case ShepherdMissionEnum.coin3k:
			GetReward(50, 250);
			break;
			
		case ShepherdMissionEnum.coin4k:
			GetReward(70, 350);
			break;
			
		case ShepherdMissionEnum.coin5k:
			GetReward(100, 500);
			break;
			
		case ShepherdMissionEnum.grow5:
			GetReward(20, 100);
			break;
			
		case ShepherdMissionEnum.grow20:
			GetReward(100, 700);
			break;
			
		case ShepherdMissionEnum.evolve3:
			GetReward(60, 300);
			break;
			
		case ShepherdMissionEnum.evolve15:
			GetReward(250, 1200);
			break;
			
		case ShepherdMissionEnum.sellAny20:
			GetReward(20, 250);
			break;
			
		case ShepherdMissionEnum.sellWool10:
			GetReward(30, 300);
			break;
			
		case ShepherdMissionEnum.sellMilk10:
			GetReward(45, 500);
			break;
			
		case ShepherdMissionEnum.sellYarn5:
			GetReward(50, 500);
			break;
			
		case ShepherdMissionEnum.sellCheese5:
			GetReward(80, 800);
			break;
			
		case ShepherdMissionEnum.breed1:
			GetReward(15, 300);
			break;
			
		case ShepherdMissionEnum.breed3:
			GetReward(60, 1200);
			break;
			
		case ShepherdMissionEnum.breed5:
			GetReward(120, 1800);
			break;
		}
	}

	/// <summary>
	/// Credits coins locally, reports the coin gain to the server stats, then adds experience.
	/// </summary>
	static void GetReward(int xp, int coin) {
		SaveData.earnCurrency(InGameCurrency.coin, coin);
		ElbeTix.GameServer.statsQuery(new ElbeTix.StatsQuery(ElbeTix.StatsAction.earn, "coin", coin), onUpdate);
		SaveData.earnXp(xp);
	}

	/// <summary>
	/// Completion callback for the stats report; it takes no action on the reply.
	/// </summary>
	static void onUpdate(string error, string message) {
		
	}
	
	/// <summary>
	/// Target for the current mission as display text, with thousands separators for coin missions;
	/// none or any unlisted value gives 0.
	/// </summary>
	public static string ProgressTotal { 
		get {
			switch (SaveData.instance.currentMission) {
				
			case ShepherdMissionEnum.coin1k:
				return "1,000";
				
			case ShepherdMissionEnum.coin2k:
				return "2,000";
				
			case ShepherdMissionEnum.coin3k:
				return "3,000";
				
			case ShepherdMissionEnum.coin4k:
				return "4,000";
				
			case ShepherdMissionEnum.coin5k:
				return "5,000";
				
			case ShepherdMissionEnum.grow5:
				return "5";
				
			case ShepherdMissionEnum.grow20:
				return "20";
				
			case ShepherdMissionEnum.evolve3:
				return "3";
				
			case ShepherdMissionEnum.evolve15:
				return "15";
				
			case ShepherdMissionEnum.sellAny20:
				return "20";
				
			case ShepherdMissionEnum.sellWool10:
				return "10";
				
			case ShepherdMissionEnum.sellMilk10:
				return "10";
				
			case ShepherdMissionEnum.sellYarn5:
				return "5";
				
			case ShepherdMissionEnum.sellCheese5:
				return "5";
				
			case ShepherdMissionEnum.breed1:
				return "1";
				
			case ShepherdMissionEnum.breed3:
				return "3";
				
			case ShepherdMissionEnum.breed5:
				return "5";
				
			default:
				return "0";

			}
		}
	}
}
