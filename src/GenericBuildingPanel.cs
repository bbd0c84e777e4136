/*
 * Fills a building detail panel from the building last chosen in BuildController and sends its
 * buttons back to that controller. OnEnable looks up the requirement row for the building's next
 * rank. It shows that row's price and build time, and picks which buttons appear from whether the
 * row exists and from the building's status. Demolish, upgrade, gem speed-up and cancel each open
 * a confirmation window first, and they call the controller only when the player accepts.
 */
using UnityEngine;
using SimpleJSON;

public class GenericBuildingPanel : MonoBehaviour
{
	public UILabel 		title, message, priceLabel, timeLabel;
	/// <summary>
	/// Copy of BuildController.LastBuilding taken in OnEnable; Demolish and SpeedUp read
	/// LastBuilding again directly.
	/// </summary>
	private ElbeTix.Build 	building;
	public 		string 	chosenItem;
	/// <summary>
	/// Index into BuildReq["array"] of the next-rank row, or -1 when no such row exists.
	/// </summary>
	private 	int		BrIDX;
	
	public 		GameObject 	upgradeButton, destroyButton, gemSpeedButton;
	public 		GameObject 	enterButton, sheepbarnButton, breedButton;

	public UISprite[] 	buildingSprite = new UISprite[5];
	private int 		spriteID;
	private ItemCost	upgradeCost;
	
	private void OnEnable()
	{
		building = BuildController.LastBuilding;
		
		BrIDX = GetBrIDX();
		upgradeCost = BuildController.UpgradeCost;
		// Characters 2-3 of the type code must be digits, e.g. "BD08" gives 8-2 = 6. Only the
		// sprite at that index is enabled, so an index past the array leaves every sprite off.
		spriteID = int.Parse(building.type.Substring(2,2))-2;
		for(int i=0; i<buildingSprite.Length; i++)
		{
			buildingSprite[i].enabled = (i==spriteID);
		}

		message.text = TextLocalization.Language.text(building.type+building.rank);
		title.text = TextLocalization.Language.text(building.type);
		enterButton.SetActive( spriteID==0 || spriteID==6 || spriteID==7 || spriteID==9);
		sheepbarnButton.SetActive( spriteID==1);
		breedButton.SetActive( spriteID==8);

		// With a next rank, status 1 offers upgrade and demolish, and any other status offers only
		// the gem speed-up.
		if(BrIDX>-1)
		{
			priceLabel.text = ElbeTix.GameServer.BuildReq["array"][BrIDX]["price"].AsInt.ToString("N0");
			timeLabel.text = TextLocalization.Language.duration(ElbeTix.GameServer.BuildReq["array"][BrIDX]["buildSec"].AsInt);
			if(building.status==1)
			{
				upgradeButton.SetActive(true);
				destroyButton.SetActive(true);
				gemSpeedButton.SetActive(false);
			}
			else{//GEM
				upgradeButton.SetActive(false);
				destroyButton.SetActive(false);
				gemSpeedButton.SetActive(true);
			}
		}
		else{
			// No next rank: price and time show dashes, and upgrade stays hidden whatever the
			// status.
			priceLabel.text = "--";
			timeLabel.text = "--";
			if(building.status==1)
			{
				upgradeButton.SetActive(false);
				destroyButton.SetActive(true);
				gemSpeedButton.SetActive(false);
			}
			else{//GEM
				upgradeButton.SetActive(false);				
				destroyButton.SetActive(false);
				gemSpeedButton.SetActive(true);
			}
		}

	}
	private int GetBrIDX()
	{
		// Linear search for the row with the same type and a rank one above the current one; the
		// first match wins.
		for(int i=0;i<ElbeTix.GameServer.BuildReq["array"].Count;i++)
		{
			if((string)ElbeTix.GameServer.BuildReq["array"][i]["type"] == building.type && 
					ElbeTix.GameServer.BuildReq["array"][i]["rank"].AsInt == (building.rank)+1)
			{
				return i;
			}
		}
		return -1;
	}

	public void	Enter()
	{
		BuildController.instance.Reopen();
	}
	public void	Demolish()
	{
		// Refused when LastOpen is 0 or the building has a task running.
		if(BuildController.instance.LastOpen == 0 || BuildController.LastBuilding.task != 0)
		{
			TextEffect.PlayAndForget(TextLocalization.Language.text("cannotDestroy"), 120, new Vector3(.5f*Screen.width,.8f*Screen.height), new TextEffectPackage(new TextColorTween(new Color(1f, 1f, 1f, 0f), new Color(1f, .2f, .2f, 1f), 3.8f), new TextScaleTween(.3f, 1f, 3.8f), new TextPositionTween(new Vector3(0f, 50f), Vector3.zero, 3.8f)), 0.7f, new TextEffectPackage(new TextColorTween(new Color(1f, .2f, .2f, 1f), new Color(1f, .5f, .5f, 0f), 3f)));
			return;
		}

		ConfirmationWindow.Create(TextLocalization.Language.text("confirmDemolish"), OnDemolish);
	}
	private void OnDemolish(bool result)
	{
		if(result)
		{
			BuildController.instance.DestroyBuilding();
		}
	}
	public void	Upgrade()
	{
		// The cost is the value cached in OnEnable. Affordability is checked before the upgrade
		// requirements, so a player who fails both sees only the cost message.
		if(!SaveData.canAfford(upgradeCost))
		{
			TextEffect.PlayAndForget(upgradeCost.currency==InGameCurrency.gem
										? TextLocalization.Language.text("cannotAffordGem")
										: TextLocalization.Language.text("cannotAfford")
										, 120, new Vector3(.5f*Screen.width,.8f*Screen.height), new TextEffectPackage(new TextColorTween(new Color(1f, 1f, 1f, 0f), new Color(1f, .2f, .2f, 1f), 3.8f), new TextScaleTween(.3f, 1f, 3.8f), new TextPositionTween(new Vector3(0f, 50f), Vector3.zero, 3.8f)), 0.7f, new TextEffectPackage(new TextColorTween(new Color(1f, .2f, .2f, 1f), new Color(1f, .5f, .5f, 0f), 3f)));
			return;
		}
		if(!BuildController.CanUpgrade)
		{
			TextEffect.PlayAndForget(TextLocalization.Language.text("reqNotMet"), 120, new Vector3(.5f*Screen.width,.8f*Screen.height), new TextEffectPackage(new TextColorTween(new Color(1f, 1f, 1f, 0f), new Color(1f, .2f, .2f, 1f), 3.8f), new TextScaleTween(.3f, 1f, 3.8f), new TextPositionTween(new Vector3(0f, 50f), Vector3.zero, 3.8f)), 0.7f, new TextEffectPackage(new TextColorTween(new Color(1f, .2f, .2f, 1f), new Color(1f, .5f, .5f, 0f), 3f)));
			return;
		}
		ConfirmationWindow.Create(TextLocalization.Language.text("confirmUpgrade"), OnConfirmUpgrade);
	}
	private void OnConfirmUpgrade(bool result)
	{
		if(result)
		{
			BuildController.instance.UpgradeBuilding();
		}
	}
	public void EnterBarn()
	{
		OpenPanelButton.Open(null);
		ZoneSwitcher.EnterThirdZone();
	}
	public void SpeedUp()
	{
		// One gem per started ten minutes left: 25 minutes remaining gives ceil(2.5) = 3 gems.
		int cost = Mathf.CeilToInt(.1f*((float)(BuildController.LastBuilding.upgradeFinish-ElbeTix.GameServer.ServerTime).TotalMinutes));
		ConfirmationWindow.Create(TextLocalization.Language.text("gemSpeed"), new ItemCost(InGameCurrency.gem, cost), OnGemSpeedUp);
	}
	private void OnGemSpeedUp(bool result)
	{
		if(result)
		{
			BuildController.instance.GemSpeed();
		}
	}
	public void CxlOperation()
	{
		ConfirmationWindow.Create(TextLocalization.Language.text("confirmCancel"), OnCxl);
	}
	private void OnCxl(bool result)
	{
		if(result)
		{
			BuildController.instance.CancelOperation();
		}
	}
}
