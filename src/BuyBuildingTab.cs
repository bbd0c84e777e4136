/*
 * Shows and confirms the purchase of a new building type. Refresh reads the rank-1 BuildReq row
 * for chosenItem into the labels and the cached cost. confirmBuy checks funds, the one-of-each
 * rule and CanBuild, then opens a confirmation dialog that hands off to
 * BuildController.BuyBuilding. The cached cost is paid through PayCost only after the server
 * accepts the build.
 */
using UnityEngine;
using ElbeTix;

public class BuyBuildingTab : MonoBehaviour {
	
	public static BuyBuildingTab instance;
	
	/// <summary>
	/// Row index of chosenItem's rank-1 entry in BuildReq, updated by Refresh.
	/// </summary>
	private int BrIDX;
	private ItemCost cost;
	public UILabel priceLabel;
	public UILabel timeLabel;
	public UILabel itemDescription;
	public string chosenItem;
	
	void Awake(){
		instance = this;
	}
	
	void OnEnable(){
		// Refreshes each time the tab is opened, so the labels match the current chosenItem.
		Refresh();
	}
	
	public void Refresh() {
		BrIDX = GetBrIDX(chosenItem);
		cost = new ItemCost((string)GameServer.BuildReq["array"][BrIDX]["currency"] == "gem" ? InGameCurrency.gem : InGameCurrency.coin, GameServer.BuildReq["array"][BrIDX]["price"].AsInt);
		priceLabel.text = GameServer.BuildReq["array"][BrIDX]["price"].AsInt.ToString("N0");
		timeLabel.text = TextLocalization.Language.duration(GameServer.BuildReq["array"][BrIDX]["buildSec"].AsInt);
		itemDescription.text = TextLocalization.Language.text(chosenItem+"des");
	}
	
	/// <summary>
	/// Matches on type and rank rather than fromType. When no row matches it returns 0, so the
	/// labels then show row 0.
	/// </summary>
	int GetBrIDX(string type){
		for(int i = 0; i < GameServer.BuildReq["array"].Count; i++){
			if((string)GameServer.BuildReq["array"][i]["type"] == type && GameServer.BuildReq["array"][i]["rank"].AsInt == 1){
				return i;
			}
		}
		return 0;
	}
	
	public void confirmBuy(){
		if(!SaveData.canAfford(cost)){
			TextEffect.PlayAndForget(cost.currency == InGameCurrency.gem ? TextLocalization.Language.text("cannotAffordGem") : TextLocalization.Language.text("cannotAfford"), 120, new Vector3(0.5f*Screen.width, 0.8f*Screen.height),
        		new TextEffectPackage(new TextColorTween(new Color(1, 1, 1, 0), new Color(1, 0.2f, 0.2f, 1), 3.8f), new TextScaleTween(0.3f, 1, 3.8f), new TextPositionTween(new Vector3(0,50), Vector3.zero, 3.8f)),
        		0.7f,
        		new TextEffectPackage(new TextColorTween(new Color(1, 0.2f, 0.2f, 1), new Color(1, 0.5f, 0.5f, 0), 3)));
			return;
		}
		
		// Types 4 to 7 may be owned only once. This repeats CanBuild's rank-1 check so that a
		// specific message can be shown.
		if(chosenItem == "BD04" || chosenItem == "BD05" || chosenItem == "BD06" || chosenItem == "BD07") {
			for(int i = 0; i < GameServer.BuildList.Length; i++){
				if(GameServer.BuildList[i].type == chosenItem) {
					TextEffect.PlayAndForget(TextLocalization.Language.text("oneOnly"), 120, new Vector3(0.5f*Screen.width, 0.8f*Screen.height),
		        		new TextEffectPackage(new TextColorTween(new Color(1, 1, 1, 0), new Color(1, 0.2f, 0.2f, 1), 3.8f), new TextScaleTween(0.3f, 1, 3.8f), new TextPositionTween(new Vector3(0,50), Vector3.zero, 3.8f)),
		        		0.7f,
		        		new TextEffectPackage(new TextColorTween(new Color(1, 0.2f, 0.2f, 1), new Color(1, 0.5f, 0.5f, 0), 3)));
					return;
				}
			}
		}
		if(!BuildController.CanBuild(BrIDX)) {
			TextEffect.PlayAndForget(TextLocalization.Language.text("reqNotMet"), 120, new Vector3(0.5f*Screen.width, 0.8f*Screen.height),
        		new TextEffectPackage(new TextColorTween(new Color(1, 1, 1, 0), new Color(1, 0.2f, 0.2f, 1), 3.8f), new TextScaleTween(0.3f, 1, 3.8f), new TextPositionTween(new Vector3(0,50), Vector3.zero, 3.8f)),
        		0.7f,
        		new TextEffectPackage(new TextColorTween(new Color(1, 0.2f, 0.2f, 1), new Color(1, 0.5f, 0.5f, 0), 3)));
			return;
		}
		ConfirmationWindow.Create(TextLocalization.Language.text("confirmBuy"), cost, OnDialogue);
	}
	
	/// <summary>
	/// Called from BuildController.onBuildingBought after the server accepts the build, so the
	/// price is taken only on success.
	/// </summary>
	public void PayCost(){
		SaveData.pay(cost);
	}
	
	private void OnDialogue(bool result){
		if(result) BuildController.instance.BuyBuilding(chosenItem);
	}
}
