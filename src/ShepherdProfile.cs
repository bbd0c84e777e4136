/*
 * Profile screen controller that fills labels with lifetime and daily revenue from SaveData, the
 * state of the last building from BuildController, and the player's most-sold sheep breed from
 * GameServer. OnEnable refreshes the stats and upgrade controls each time the object is activated.
 * Start picks the breed once and schedules its sprite. The public methods are button handlers:
 * sharing, inviting and account binding go through GameServer with callbacks, and upgrade, gem
 * speed-up and cancel each open a ConfirmationWindow whose callback calls
 * BuildController.instance. upgradeCost is filled in OnEnable and read by Upgrade, and
 * coinBonusLimit is lowered across invite callbacks.
 */
using UnityEngine;
using ElbeTix;

public class ShepherdProfile : MonoBehaviour {

	public UILabel playerStats;
	public UILabel farmStats;
	public SheepSprite sheepSprite;
	/// <summary>
	/// Key of the breed shown in farmStats and by sheepSprite; Start sets it and delaySpawnSheep
	/// reads it later.
	/// </summary>
	string sheepBreed;

	public UITexture profilePic;

	public UILabel buildingDesc;
	public UILabel upgradePrice;
	public UILabel upgradeDuration;
	public GameObject upgradeButton;
	public GameObject gemSpeedButton;

	/// <summary>
	/// Cached by OnEnable only when the building is below rank 10; Upgrade reads it for the
	/// affordability check and its message.
	/// </summary>
	ItemCost upgradeCost;

	public GameObject fbBindButton;
	public GameObject gBindButton;

	/// <summary>
	/// Number of invited friends that can still earn 100 coins each from this instance;
	/// reqCompleted lowers it and nothing shown here raises it.
	/// </summary>
	int coinBonusLimit = 20;

	// Use this for initialization
	void OnEnable () {
		// A non-empty ID means the account is already bound, so the matching bind button is
		// hidden; an empty ID leaves the button as it is.
		if(GameServer.playerInfo.fbID.Length > 0){
			fbBindButton.SetActive(false);
		}

		if(GameServer.playerInfo.googleID.Length > 0){
			gBindButton.SetActive(false);
		}

		// The picture is applied only when one exists; otherwise the texture already on profilePic
		// stays.
		Texture2D pro = GameServer.ProfilePic;
		if(pro != null){
			profilePic.mainTexture = pro;
		}

		// Each stat becomes a localized heading line followed by its value on an indented line,
		// and N0 adds group separators, e.g. 1234567 shows as 1,234,567 in cultures that use
		// commas.
		System.Text.StringBuilder builder = new System.Text.StringBuilder();
		builder.Append(TextLocalization.Language.text("revenueTtl"));
		builder.Append("\n   ");
		builder.Append(SaveData.instance.revenueTotal.ToString("N0"));
		builder.Append("\n");
		builder.Append(TextLocalization.Language.text("sheepSold"));
		builder.Append("\n   ");
		builder.Append(SaveData.instance.sheepSoldTotal.ToString("N0"));
		builder.Append("\n");
		builder.Append(TextLocalization.Language.text("revenueDaily"));
		builder.Append("\n   ");
		builder.Append(SaveData.instance.dailyRevenue.ToString("N0"));
		builder.Append("\n");
		builder.Append(TextLocalization.Language.text("revenueDailyHi"));
		builder.Append("\n   ");
		builder.Append(SaveData.instance.dailyRevenueHi.ToString("N0"));

		playerStats.text = builder.ToString();

		// The description key is the fixed prefix followed by the rank, so rank 3 reads the key
		// BD013.
		buildingDesc.text = TextLocalization.Language.text("BD01" + BuildController.LastBuilding.rank.ToString());

		// Rank 10 or above is treated as the top: no price or duration is shown, both buttons are
		// hidden, and upgradeCost keeps its previous value.
		if(BuildController.LastBuilding.rank >= 10){
			upgradePrice.text = "--";
			upgradeDuration.text = "--";
			upgradeButton.SetActive(false);
			gemSpeedButton.SetActive(false);
		}else{
			upgradeCost = BuildController.UpgradeCost;
			upgradePrice.text = upgradeCost.amount.ToString("N0");
			upgradeDuration.text = TextLocalization.Language.duration(BuildController.UpgradeDuration);
			if(BuildController.LastBuilding.status == 1){	//complete
				upgradeButton.SetActive(true);
				gemSpeedButton.SetActive(false);
			}else{
				// Any status other than 1 shows the gem speed-up button in place of the upgrade
				// button.
				upgradeButton.SetActive(false);
				gemSpeedButton.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Picks the gallery entry with the highest count. Because the test is &gt;=, a tie goes to the
	/// later entry, so for counts {A:5, B:9, C:9} C wins with 9. An empty GalleryList keeps the
	/// default key with a count of 0.
	/// </summary>
	void Start () {
		sheepBreed = "AA01001";
		int mostSold = 0;

		for(int c = 0; c < GameServer.GalleryList.Count; c++){
			if(GameServer.GalleryList[c].AsInt >= mostSold){
				mostSold = GameServer.GalleryList[c].AsInt;
				sheepBreed = GameServer.GalleryList.getKeyAt(c);
			}
		}

		System.Text.StringBuilder builder = new System.Text.StringBuilder();
		builder.Append(TextLocalization.Language.text("sheepBreed"));
		builder.Append(TextLocalization.Language.text(sheepBreed));
		builder.Append("\n\n");
		builder.Append(TextLocalization.Language.text("sheepRank"));
		// The rank text is the breed's star value, read from ShephardConfig.SheepCfg under the
		// same key.
		builder.Append((string)ShephardConfig.SheepCfg[sheepBreed]["star"]);
		builder.Append("\n\n");
		builder.Append(TextLocalization.Language.text("sheepSold"));
		builder.Append(mostSold.ToString("N0"));
		
		farmStats.text = builder.ToString();
		// Invoke finds the method by this name string, so renaming delaySpawnSheep without
		// changing the string stops the sheep from appearing.
		Invoke("delaySpawnSheep", 0.3f);
	}

	void delaySpawnSheep(){
		sheepSprite.Show(sheepBreed, false);
	}

	/// <summary>
	/// Builds the same four stats as OnEnable, but as one line with each heading and value joined
	/// and commas between stats. It passes that line with a localized title and caption to
	/// GameServer.shareToFB.
	/// </summary>
	public void shareFB(){
		System.Text.StringBuilder builder = new System.Text.StringBuilder();
		builder.Append(TextLocalization.Language.text("revenueTtl"));
		builder.Append(SaveData.instance.revenueTotal.ToString("N0"));
		builder.Append(",");
		builder.Append(TextLocalization.Language.text("sheepSold"));
		builder.Append(SaveData.instance.sheepSoldTotal.ToString("N0"));
		builder.Append(",");
		builder.Append(TextLocalization.Language.text("revenueDaily"));
		builder.Append(SaveData.instance.dailyRevenue.ToString("N0"));
		builder.Append(",");
		builder.Append(TextLocalization.Language.text("revenueDailyHi"));
		builder.Append(SaveData.instance.dailyRevenueHi.ToString("N0"));

		GameServer.shareToFB(
			"https://play.google.com/store/apps/details?id=com.zalladex.hitsujikaimonogatari2",
			TextLocalization.Language.text("shareTitle"),
			TextLocalization.Language.text("shareCaption"),
			builder.ToString(),
			"http://www.shepherd-farm.example/shepherd.jpg");
	}

	/// <summary>
	/// Builds the same summary as shareFB and sends it through GameServer.shareToGoogle, which
	/// takes a title, the text and an image but no caption or store link.
	/// </summary>
	public void shareG(){
		System.Text.StringBuilder builder = new System.Text.StringBuilder();
		builder.Append(TextLocalization.Language.text("revenueTtl"));
		builder.Append(SaveData.instance.revenueTotal.ToString("N0"));
		builder.Append(",");
		builder.Append(TextLocalization.Language.text("sheepSold"));
		builder.Append(SaveData.instance.sheepSoldTotal.ToString("N0"));
		builder.Append(",");
		builder.Append(TextLocalization.Language.text("revenueDaily"));
		builder.Append(SaveData.instance.dailyRevenue.ToString("N0"));
		builder.Append(",");
		builder.Append(TextLocalization.Language.text("revenueDailyHi"));
		builder.Append(SaveData.instance.dailyRevenueHi.ToString("N0"));
		
		GameServer.shareToGoogle(
			TextLocalization.Language.text("shareTitle"),
			builder.ToString(),
			"http://www.shepherd-farm.example/shepherd.jpg");
	}

	/// <summary>
	/// Opens the invite flow; reqCompleted receives the result.
	/// </summary>
	public void reqFB(){
		GameServer.inviteFB(TextLocalization.Language.text("inviteTitle"), reqCompleted);
	}

	/// <summary>
	/// A reply counts only when the error is null and the list is non-null. The bonus is clamped to
	/// coinBonusLimit: with 20 left, inviting 15 pays 1,500 coins and leaves 5, and inviting 8 next
	/// pays 500 and leaves 0. After that, any invite shows the quota message, and so does an empty
	/// list.
	/// </summary>
	void reqCompleted(string err, string[] friends){
		if(err == null && friends != null){
			int reqs = friends.Length;
			
			if(reqs > coinBonusLimit){
				reqs = coinBonusLimit;
				coinBonusLimit = 0;
			}else{
				coinBonusLimit -= reqs;
			}
			
			if(reqs > 0){
				SaveData.earnCurrency(InGameCurrency.coin, 100 * reqs);
				
				// The local balance is raised first, then the same earn of 100 per friend is
				// reported to the server; onCoinUpdate does nothing with the reply.
				GameServer.statsQuery(new StatsQuery(StatsAction.earn, "coin", 100 * reqs), onCoinUpdate);
				
				TextEffect.PlayOnQueueAndForget("FB Bonus Coin: " + (100 * reqs).ToString("N0"), 
				                                120,
				                                new Vector3(0.5f * Screen.width, 0.8f * Screen.height),
				                                new TextEffectPackage(
					new TextColorTween(new Color(1, 1, 1, 0), new Color(1, 0.2f, 0.2f, 1), 3.8f),
					new TextScaleTween(0.3f, 1, 3.8f),
					new TextPositionTween(new Vector3(0, 50f), Vector3.zero, 3.8f))
				                                ,
				                                0.7f,
				                                new TextEffectPackage(
					new TextColorTween(new Color(1, 0.2f, 0.2f, 1), new Color(1, 0.5f, 0.5f, 0), 3f)
					)
				                                );
			}else{
				TextEffect.PlayOnQueueAndForget("FB Bonus Today Quota Reached", 
				                                120,
				                                new Vector3(0.5f * Screen.width, 0.8f * Screen.height),
				                                new TextEffectPackage(
					new TextColorTween(new Color(1, 1, 1, 0), new Color(1, 0.2f, 0.2f, 1), 3.8f),
					new TextScaleTween(0.3f, 1, 3.8f),
					new TextPositionTween(new Vector3(0, 50f), Vector3.zero, 3.8f))
				                                ,
				                                0.7f,
				                                new TextEffectPackage(
					new TextColorTween(new Color(1, 0.2f, 0.2f, 1), new Color(1, 0.5f, 0.5f, 0), 3f)
					)
				                                );
			}
		}
	}
	
	void onCoinUpdate(string error, string message){
	}

	/// <summary>
	/// Affordability is checked before the building's own requirements, so a player lacking both
	/// sees only the cost message. That message names gems when upgradeCost is priced in gems.
	/// </summary>
	public void Upgrade(){
		if(!SaveData.canAfford(upgradeCost)){
			TextEffect.PlayOnQueueAndForget(upgradeCost.currency == InGameCurrency.gem ? TextLocalization.Language.text("cannotAffordGem") : TextLocalization.Language.text("cannotAfford"), 
			                                120,
			                                new Vector3(0.5f * Screen.width, 0.8f * Screen.height),
			                                new TextEffectPackage(
				new TextColorTween(new Color(1, 1, 1, 0), new Color(1, 0.2f, 0.2f, 1), 3.8f),
				new TextScaleTween(0.3f, 1, 3.8f),
				new TextPositionTween(new Vector3(0, 50f), Vector3.zero, 3.8f))
			                                ,
			                                0.7f,
			                                new TextEffectPackage(
				new TextColorTween(new Color(1, 0.2f, 0.2f, 1), new Color(1, 0.5f, 0.5f, 0), 3f)
				)
			                                );
		}else if(!BuildController.CanUpgrade){
			TextEffect.PlayOnQueueAndForget(TextLocalization.Language.text("reqNotMet"), 
			                                120,
			                                new Vector3(0.5f * Screen.width, 0.8f * Screen.height),
			                                new TextEffectPackage(
				new TextColorTween(new Color(1, 1, 1, 0), new Color(1, 0.2f, 0.2f, 1), 3.8f),
				new TextScaleTween(0.3f, 1, 3.8f),
				new TextPositionTween(new Vector3(0, 50f), Vector3.zero, 3.8f))
			                                ,
			                                0.7f,
			                                new TextEffectPackage(
				new TextColorTween(new Color(1, 0.2f, 0.2f, 1), new Color(1, 0.5f, 0.5f, 0), 3f)
				)
			                                );
		}else{
			ConfirmationWindow.Create(TextLocalization.Language.text("confirmUpgrade"), OnConfirmUpgrade);
		}
	}

	/// <summary>
	/// Called by ConfirmationWindow; only a true result starts the upgrade, so declining leaves
	/// everything unchanged.
	/// </summary>
	void OnConfirmUpgrade(bool result){
		if(result){
			BuildController.instance.UpgradeBuilding();
		}
	}

	/// <summary>
	/// Charges one gem per started ten minutes left: 25 minutes remaining gives ceil(2.5) = 3 gems,
	/// shown in the confirmation window before GemSpeed runs.
	/// </summary>
	public void SpeedUp(){
		int gems = Mathf.CeilToInt(0.1f * (float)(BuildController.LastBuilding.upgradeFinish - GameServer.ServerTime).TotalMinutes);
		ConfirmationWindow.Create(TextLocalization.Language.text("gemSpeed"), new ItemCost(InGameCurrency.gem, gems), OnGemSpeedUp);
	}

	void OnGemSpeedUp(bool result){
		if(result){
			BuildController.instance.GemSpeed();
		}
	}

	/// <summary>
	/// Asks for confirmation before BuildController cancels the current operation.
	/// </summary>
	public void CxlOperation(){
		ConfirmationWindow.Create(TextLocalization.Language.text("confirmCancel"), OnCxl);
	}

	void OnCxl(bool result){
		if(result){
			BuildController.instance.CancelOperation();
		}
	}

	/// <summary>
	/// The loading overlay stays up until fbBound runs, and fbBound hides it whether or not binding
	/// failed. On error the bind button stays visible.
	/// </summary>
	public void bindFB(){
		Loading.Show();
		GameServer.bindFB(fbBound);
	}

	void fbBound(string error, string message){
		Loading.Hide();
		if(error != null){
			return;
		}
		
		fbBindButton.SetActive(false);
	}

	/// <summary>
	/// Same flow as bindFB for the Google account, ending in GBound.
	/// </summary>
	public void bindG(){
		Loading.Show();
		GameServer.bindG(GBound);
	}
	
	void GBound(string error, string message){
		Loading.Hide();
		if(error != null){
			return;
		}
		
		gBindButton.SetActive(false);
	}
}
