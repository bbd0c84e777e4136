/*
 * Sells the sheep shown in ObservePanel. A release asks for confirmation, which computes price and
 * xp and asks the server to set the pet's status to 99. On success the callback credits coins and
 * revenue stats, removes the sheep locally, opens the sold panel, moves tutorial stage 2 on to 3,
 * and saves.
 */
using UnityEngine;

using TextLocalization;
using ElbeTix;

public class SellSheepButton : MonoBehaviour {

	public GameObject soldPanel;

	UISprite mySprite;
	int price, xp;
	string breedName;

	void Start(){
		mySprite = GetComponent<UISprite>();
	}

	void OnPress(bool pressed){
		//use as hover instead
		if(pressed){
			mySprite.color = Color.gray;
		}else{
			mySprite.color = Color.white;
			DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
			
			if(ObservePanel.subject == null){
				TextEffect.PlayOnQueueAndForget(Language.text("No Sheep selected"), 120, new Vector3(Screen.width * 0.5f,Screen.height * 0.8f), 
			                new TextEffectPackage(new TextColorTween(new Color(1,1,1,0), new Color(1,0.2f,0.2f,1), 3.8f),
			                          new TextScaleTween(0.3f, 1f, 3.8f), new TextPositionTween(new Vector3(0,50,0), Vector3.zero, 3.8f)),
			                0.7f, new TextEffectPackage(new TextColorTween(new Color(1,0.2f,0.2f,1), new Color(1,0.5f,0.5f,0), 3.0f)));
			}else{
				ConfirmationWindow.Create(Language.text("confirmSell"), OnDialogue);
			}
		}
	}

	void OnDialogue(bool result){
		if(result){
			price = 0;
			breedName = ObservePanel.subject.breedName;
			//xp
			int star = ShephardConfig.SheepCfg[ObservePanel.subject.breedName]["star"].AsInt;
			// Xp rises by 3 for every two stars: 1 and 2 stars give 5, 3 and 4 give 8, and 5 gives
			// 11.
			xp = 3 * ((star - 1)/2) + 5;
			// Only a sheep with Free status earns coins; any other status sells for 0, which also
			// skips coins and xp in onPetSold.
			if(ObservePanel.subject.status == (int)Sheep.Status.Free){
				price = ShephardConfig.SheepCfg[ObservePanel.subject.breedName]["price"].AsInt;
				// A curse halves the price by integer division, so 151 becomes 75.
				if(SaveData.instance.curse > 0){
					//half price due to curse
					price /= 2;
				}
			}

			// price, xp and breedName are kept in fields because onPetSold and onCoinUpdate read
			// them when the server answers.
			GameServer.petQuery(new PetQuery(PetAction.updateStatus, int.Parse(ObservePanel.subject.sheepID), 99), onPetSold);

			Loading.Show();
		}
	}

	void onPetSold(string error, string message){
		Loading.Hide();
		// A failed sale leaves the sheep and the save data unchanged.
		if(error != null){
			return;
		}else{
			if(price > 0){
				//Coin earned missions done here:
				SaveData.earnCurrency(InGameCurrency.coin, price);
				GameServer.statsQuery(new StatsQuery(StatsAction.earn, "coin", price), onCoinUpdate);
				//release Market>Pets
				GameServer.galleryQuery(breedName, onGalleryUpdate);

				// Daily revenue resets when the stored sales date differs from today's server date
				// in MM-dd-yyyy format; the daily high keeps the best day.
				if(SaveData.instance.salesDate != GameServer.ServerTime.ToString("MM-dd-yyyy")) SaveData.instance.dailyRevenue = 0;
				SaveData.instance.dailyRevenue += price;
				if(SaveData.instance.dailyRevenue > SaveData.instance.dailyRevenueHi){
					SaveData.instance.dailyRevenueHi = SaveData.instance.dailyRevenue;
				}
				SaveData.instance.revenueTotal += price;

				SaveData.instance.salesDate = GameServer.ServerTime.ToString("MM-dd-yyyy");

				// The server's dailyRevenue stat receives the daily high, not today's total.
				GameServer.statsQuery(new StatsQuery(StatsAction.set, "dailyRevenue", SaveData.instance.dailyRevenueHi), onUpdate);

				SaveData.earnXp(xp);
			}
			
			//open sold panel
			SoldPanel.sellingPrice = price;
			OpenPanelButton.Open(soldPanel);
			
			//set SaveData
			SaveData.instance.RemoveSheep(ObservePanel.subject);
			SaveData.instance.sheepSoldTotal += 1;
			GameServer.statsQuery(new StatsQuery(StatsAction.set, "sheepSold", SaveData.instance.sheepSoldTotal), onUpdate);
			
			// Selling a sheep is the step that moves tutorial stage 2 on to 3.
			if(SaveData.instance.tutorialStage == 2){
				SaveData.SetTutorialStage(3);
				ShepherdTutorial.instance.Load(3);
			}

			FarmController.instance.UpdateLocalNotifications();

			SaveData.save();
		}
	}

	void onCoinUpdate(string error, string message){
		ShepherdMission.AddCoinEarned(price);
	}

	void onGalleryUpdate(string error, string message){
		GameServer.statsQuery(new StatsQuery(StatsAction.set, "sheepUnlocked", SaveData.instance.sheepUnlocked), onUpdate);
	}

	void onUpdate(string error, string message){
	}
}
