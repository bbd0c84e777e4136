/*
 * Shows one trophy row. Setup reads GameServer.Trophy at an index for the icon, text, reward and
 * collect state, and Collect asks the server to claim that trophy. On success OnCollect credits
 * the reward through SaveData and greys the button. The index stored by Setup decides which
 * trophy's reward is paid.
 */
using UnityEngine;
using ElbeTix;

public class TrophyButt : MonoBehaviour {
	
	public UISprite sprite, collectButton;
	public UILabel desLabel, rewardLabel, collectLabel;
	int idx;

	public void Setup(int trophyIdx){
		idx = trophyIdx;
		sprite.spriteName = GameServer.Trophy[trophyIdx].TrophyName;
		desLabel.text = TextLocalization.Language.text( GameServer.Trophy[trophyIdx].TrophyName );

		// Reward codes 1 to 5 each pick a currency key, and any other value, including 0, falls
		// back to coin. OnCollect uses the same mapping to choose the currency it pays.
		string rwdString = "coin";
		if(GameServer.Trophy[trophyIdx].reward.rewardEnum == 1){
			rwdString = "credit";
		}
		if(GameServer.Trophy[trophyIdx].reward.rewardEnum == 2){
			rwdString = "gem";
		}
		if(GameServer.Trophy[trophyIdx].reward.rewardEnum == 3){
			rwdString = "tickC";
		}
		if(GameServer.Trophy[trophyIdx].reward.rewardEnum == 4){
			rwdString = "tickR";
		}
		if(GameServer.Trophy[trophyIdx].reward.rewardEnum == 5){
			rwdString = "tickG";
		}
		
		rewardLabel.text = TextLocalization.Language.text( new string[]{"reward", rwdString} )  + ' ' + GameServer.Trophy[trophyIdx].reward.amount.ToString("N0");

		// Trophies not yet achieved hide the button and draw the icon black. Achieved trophies
		// that are already collected keep a grey button that cannot be clicked.
		if(GameServer.Trophy[trophyIdx].achieved){
			collectButton.gameObject.SetActive(true);
			sprite.color = Color.white;
			
			if(GameServer.Trophy[trophyIdx].collected){
				collectLabel.text = TextLocalization.Language.text("collected");
				collectButton.color = Color.gray;
				collectButton.collider.enabled = false;
			}else{
				collectLabel.text = TextLocalization.Language.text("collect");
				collectButton.color = Color.white;
				collectButton.collider.enabled = true;
			}
		}else{
			collectButton.gameObject.SetActive(false);
			sprite.color = Color.black;
		}
	}
	
	public void Collect(){
		Loading.Show();
		// Setup set the sprite name to the trophy name, so it serves as the trophy's identifier in
		// the query.
		GameServer.trophyQuery(sprite.spriteName, OnCollect);
	}
	
	void OnCollect(string error, string message){
		Loading.Hide();

		// Cleared on every reply, including errors.
		TrophyPanel.alerted = false;

		if(error == null){
			InGameCurrency rw = InGameCurrency.coin;
			if(GameServer.Trophy[idx].reward.rewardEnum == 1){
				rw = InGameCurrency.credit;
			}
			if(GameServer.Trophy[idx].reward.rewardEnum == 2){
				rw = InGameCurrency.gem;
			}
			if(GameServer.Trophy[idx].reward.rewardEnum == 3){
				rw = InGameCurrency.tickC;
			}
			if(GameServer.Trophy[idx].reward.rewardEnum == 4){
				rw = InGameCurrency.tickR;
			}
			if(GameServer.Trophy[idx].reward.rewardEnum == 5){
				rw = InGameCurrency.tickG;
			}

			SaveData.earnCurrency(rw, GameServer.Trophy[idx].reward.amount);
			
			collectLabel.text = TextLocalization.Language.text("collected");
			collectButton.color = Color.gray;
			collectButton.collider.enabled = false;
		}
	}
}
