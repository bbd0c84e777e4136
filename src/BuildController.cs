/*
 * Drives the farm's build plots: it turns each plot's server record in GameServer.BuildList into
 * sprites, timers and markers on the matching Building, opens the right panel when a plot is
 * tapped, and sends build queries whose callbacks pay costs and redraw the plot. Open stores the
 * tapped index in lastOpen, and every later action, callback and static property reads that index,
 * so Open must run before any of them. Costs, durations and requirements come from rows of
 * GameServer.BuildReq["array"], which are matched on fromType and fromRank. The number of usable
 * plots comes from the rank of the building at index 0 and is recomputed after each completed
 * upgrade.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using ElbeTix;

public class BuildController : MonoBehaviour {
	
	/// <summary>
	/// Set in Awake. The static properties below, Building and BuyBuildingTab all reach the
	/// controller through it.
	/// </summary>
	public static BuildController instance;
	
	[System.Serializable]
	public struct SpriteSet{
		public Sprite[] Set;
	}
	
	public GameObject hammerPrefab;
	public GameObject coinPost;
	public GameObject gemPost;
	public GameObject donePost;
	public GameObject homePanel;
	public GameObject buildPanel;
	public GameObject genericBuilding;
	public GameObject warehouse;
	public GameObject workshop;
	public GameObject breedRoom;
	public GameObject altar;
	
	public Sprite landNew;
	public Sprite landEmpt;
	public Sprite underConst;
	
	/// <summary>
	/// Indexed first by building type number minus one, then by rank band 0 to 2 (see
	/// UpdateBuilding).
	/// </summary>
	public SpriteSet[] buildSprites = new SpriteSet[11];
	/// <summary>
	/// One entry per plot. Index i matches BuildList[i] and is given id i in Start.
	/// </summary>
	public Building[] buildings = new Building[15];
	
	/// <summary>
	/// Stays -1 until the first Open. The static properties index BuildList with it, so reading
	/// them before any plot is opened fails.
	/// </summary>
	private int lastOpen = -1;
	public int LastOpen{
		get{return lastOpen;}
	}
	/// <summary>
	/// Only plots with an index below this are clickable. It is 4 plus the rank of BuildList[0],
	/// with one extra plot once that rank is above 5.
	/// </summary>
	private int landUnlocked;
	
	private Build[] BuildList{
		get{return GameServer.BuildList;}
	}
	
	public static Build LastBuilding{
		get{return GameServer.BuildList[instance.lastOpen];}
	}
	
	public static ItemCost UpgradeCost{
		get{return instance.upgradeCost(LastBuilding.type, LastBuilding.rank);}
	}
	
	/// <summary>
	/// Returns -1 when no BuildReq row has a fromType and fromRank matching the open building.
	/// </summary>
	public static int UpgradeDuration{
		get{
			int brIDX = instance.GetBrIDX(LastBuilding.type, LastBuilding.rank);
			if(brIDX < 0) return -1;
			return GameServer.BuildReq["array"][brIDX]["buildSec"].AsInt;
		}
	}
	
	/// <summary>
	/// CanBuild returns false for index -1, so a missing row means no upgrade is allowed.
	/// </summary>
	public static bool CanUpgrade{
		get{return BuildController.CanBuild(instance.GetBrIDX(LastBuilding.type, LastBuilding.rank));}
	}
	
	void Awake(){
		instance = this;
	}
	
	// Use this for initialization
	void Start () {
	
		landUnlocked = 4;
		// Example: rank 3 gives 4 + 3 = 7 plots, and rank 6 gives 4 + 7 = 11.
		landUnlocked += BuildList[0].rank > 5 ? BuildList[0].rank+1 : BuildList[0].rank;
		// The id is assigned before UpdateBuilding so that each Building can pass its own index to
		// Open when it is pressed.
		for(int i = 0; i < buildings.Length; i++){
			buildings[i].id = i;
			UpdateBuilding(i);
		}
	}
	
	/// <summary>
	/// Redraws one plot from its server record, choosing by type. A four-character type is a
	/// building, "landEmpt" is cleared land, and any other type is land still for sale, which is
	/// priced by landCost and marked with a gem or coin post.
	/// </summary>
	void UpdateBuilding(int id){
		// A locked plot only loses its collider, and its sprites are left unchanged.
		if(id >= landUnlocked) {
			buildings[id].collider.enabled = false;
			return;
		}
		buildings[id].collider.enabled = true;
		string type = GetBuildType(id);
		int rank = GetBuildRank(id);
		// Ranks 1 to 4 use band 0, ranks 5 to 9 use band 1, and ranks 10 and up use band 2.
		int rankBand = 0;
		if(rank > 4) rankBand = 1;
		if(rank > 9) rankBand = 2;
		if(type.Length == 4 || type == "landEmpt"){
			buildings[id].ground.sprite = landEmpt;
			if(type.Length == 4){
				// Example: "BD03" gives "03", and 3 - 1 = 2 selects the third sprite set.
				int spriteSet = int.Parse(type.Substring(2))-1;
				buildings[id].building.sprite = buildSprites[spriteSet].Set[rankBand];
				buildings[id].building.enabled = true;
				buildings[id].upgradeCost = upgradeCost(type, rank);
				// A value of upgrade above 0 marks a running build. If its finish time has passed,
				// the done marker is shown instead of a countdown, so the next tap completes it.
				if(BuildList[id].upgrade > 0){
					double remaining = (BuildList[id].upgradeFinish - GameServer.ServerTime).TotalSeconds;
					if(remaining <= 0){
						buildings[id].effect = (GameObject)Instantiate(donePost, buildings[id].transform.position, buildings[id].transform.rotation);
					}else{
						buildings[id].ConstructionAnim((int)remaining);
					}
				}
			}else if(BuildList[id].upgrade > 0){
				// Cleared land with a build under way shows the construction sprite until the
				// build is completed.
				buildings[id].building.sprite = underConst;
				buildings[id].building.enabled = true;
				double remaining = (BuildList[id].upgradeFinish - GameServer.ServerTime).TotalSeconds;
				if(remaining <= 0){
					buildings[id].effect = (GameObject)Instantiate(donePost, buildings[id].transform.position, buildings[id].transform.rotation);
				}else{
					buildings[id].ConstructionAnim((int)remaining);
				}
			}else{
				buildings[id].building.enabled = false;
			}
		}else{
			buildings[id].ground.sprite = landNew;
			buildings[id].upgradeCost = landCost(type);
			// The post is created only when no effect exists, so redrawing an unsold plot several
			// times does not stack markers.
			if(buildings[id].effect == null) buildings[id].effect = (GameObject)Instantiate(buildings[id].upgradeCost.currency == InGameCurrency.gem ? gemPost : coinPost, buildings[id].transform.position, buildings[id].transform.rotation);
		}
	}
	
	public void OpenGeneric(){
		if(lastOpen != 0) OpenPanelButton.Open(genericBuilding);
	}
	
	public void Reopen(){
		Open(lastOpen);
	}
	
	/// <summary>
	/// Chooses by plot state. Finished timers are first completed on the server, buildings open
	/// their panel by type, idle cleared land opens the build panel, a running build on cleared
	/// land offers a gem speed-up, and unsold land asks to buy it.
	/// </summary>
	public void Open(int id){
		lastOpen = id;
		string type = GetBuildType(id);
		int rank = GetBuildRank(id);
		if(type.Length == 4){
			if(BuildList[id].upgrade > 0){
				double remaining = (BuildList[id].upgradeFinish - GameServer.ServerTime).TotalSeconds;
				if(remaining <= 0){
					Loading.Show();
					GameServer.buildQuery(new BuildQuery(BuildAction.complete, bID(lastOpen), 0), OnUpgradeComplete);
					// Returning here opens no panel; OnUpgradeComplete redraws the plot instead.
					return;
				}
			}
			if(type == "BD01") { OpenPanelButton.Open(homePanel); }
			else if(type == "BD02") { OpenPanelButton.Open(warehouse); }
			else if(type == "BD08" || type == "BD09") { OpenPanelButton.Open(workshop); }
			else if(type == "BD10") { OpenPanelButton.Open(breedRoom); }
			else if(type == "BD11") { OpenPanelButton.Open(altar); }
			else{ OpenPanelButton.Open(genericBuilding); }		
		}else if(type == "landEmpt"){
			if(BuildList[id].upgrade == 0){
				OpenPanelButton.Open(buildPanel);				
			}else{
				double remaining = (BuildList[id].upgradeFinish - GameServer.ServerTime).TotalSeconds;
				if(remaining <= 0){
					Loading.Show();
					GameServer.buildQuery(new BuildQuery(BuildAction.complete, bID(lastOpen), 0), OnUpgradeComplete);
				}else{
					// Charges one gem per started ten minutes. Example: 1500 s left gives 2.5,
					// rounded up to 3 gems.
					int gems = Mathf.CeilToInt((float)(remaining/600.0));
					ConfirmationWindow.Create(TextLocalization.Language.text("gemSpeed"), new ItemCost(InGameCurrency.gem, gems), OnGemSpeedUp);
				}
			}
		}else{
			ConfirmationWindow.Create(TextLocalization.Language.text("buyland"), buildings[id].upgradeCost, OnBuyLand);
		}
	}
	
	public void GemSpeed(){
		// Same price as in Open, written in minutes. Example: 25 minutes × 0.1 = 2.5, rounded up
		// to 3 gems.
		int gems = Mathf.CeilToInt(0.1f*(float)(BuildList[lastOpen].upgradeFinish - GameServer.ServerTime).TotalMinutes);
		if(!SaveData.canAfford(new ItemCost(InGameCurrency.gem, gems))){
			TextEffect.PlayAndForget(TextLocalization.Language.text("cannotAffordGem"), 120, new Vector3(0.5f*Screen.width, 0.8f*Screen.height),
        		new TextEffectPackage(new TextColorTween(new Color(1, 1, 1, 0), new Color(1, 0.2f, 0.2f, 1), 3.8f), new TextScaleTween(0.3f, 1, 3.8f), new TextPositionTween(new Vector3(0,50), Vector3.zero, 3.8f)),
        		0.7f,
        		new TextEffectPackage(new TextColorTween(new Color(1, 0.2f, 0.2f, 1), new Color(1, 0.5f, 0.5f, 0), 3)));
			return;
		}
		// Gems are taken locally before the server replies and are given back if the query
		// fails.
		SaveData.pay(new ItemCost(InGameCurrency.gem, gems));
		Loading.Show();
		GameServer.buildQuery(new BuildQuery(BuildAction.complete, bID(lastOpen), gems), (error, message) => { if(error != null) SaveData.earnCurrency(InGameCurrency.gem, gems); OnUpgradeComplete(error, message); });
	}
	
	private void OnGemSpeedUp(bool result){
		if(!result) return;
		
		// The price is recomputed from the time left when the dialog is accepted; it is not taken
		// from the amount the dialog showed.
		int gems = Mathf.CeilToInt(0.1f*(float)(BuildList[lastOpen].upgradeFinish - GameServer.ServerTime).TotalMinutes);
		if(!SaveData.canAfford(new ItemCost(InGameCurrency.gem, gems))){
			TextEffect.PlayAndForget(TextLocalization.Language.text("cannotAffordGem"), 120, new Vector3(0.5f*Screen.width, 0.8f*Screen.height),
        		new TextEffectPackage(new TextColorTween(new Color(1, 1, 1, 0), new Color(1, 0.2f, 0.2f, 1), 3.8f), new TextScaleTween(0.3f, 1, 3.8f), new TextPositionTween(new Vector3(0,50), Vector3.zero, 3.8f)),
        		0.7f,
        		new TextEffectPackage(new TextColorTween(new Color(1, 0.2f, 0.2f, 1), new Color(1, 0.5f, 0.5f, 0), 3)));
			return;
		}
		SaveData.pay(new ItemCost(InGameCurrency.gem, gems));
		Loading.Show();
		GameServer.buildQuery(new BuildQuery(BuildAction.complete, bID(lastOpen), gems), (error, message) => { if(error != null) SaveData.earnCurrency(InGameCurrency.gem, gems); OnUpgradeComplete(error, message); });
	}
	
	/// <summary>
	/// Runs after every completion query, including the gem-paid ones, whose wrapper has already
	/// returned the gems on error.
	/// </summary>
	private void OnUpgradeComplete(string error, string message){
		Loading.Hide();
		if(error != null) return;
		UpdateBuilding(lastOpen);
		buildings[lastOpen].ReleaseTimer();
		if(buildings[lastOpen].effect != null) Destroy(buildings[lastOpen].effect);
		SaveData.earnXp(0);
		OpenPanelButton.Open(null);
		BuySheepButton.UpdateBonus();
		Feed.UpdateBonus();
		Warehouse.UpdateSize();
		Sheep.UpdateBarn();
		
		// The rank of building 0 may have risen, so the plot count is recomputed and only the
		// newly unlocked plots are redrawn. Example: rank 5 to 6 moves landUnlocked from 9 to 11,
		// which redraws plots 9 and 10.
		int oldUnlocked = landUnlocked;
		landUnlocked = 4;
		landUnlocked += BuildList[0].rank > 5 ? BuildList[0].rank+1 : BuildList[0].rank;
		for(int i = oldUnlocked; i < landUnlocked; i++){
			UpdateBuilding(i);
		}
		
		TextEffect.PlayOnQueueAndForget(TextLocalization.Language.text("buildComplete"), 120, new Vector3(0.5f*Screen.width, 0.8f*Screen.height),
			new TextEffectPackage(new TextColorTween(new Color(1, 1, 1, 0), new Color(1, 0.2f, 0.2f, 1), 3.8f), new TextScaleTween(0.3f, 1, 3.8f), new TextPositionTween(new Vector3(0,50), Vector3.zero, 3.8f)),
			0.7f,
			new TextEffectPackage(new TextColorTween(new Color(1, 0.2f, 0.2f, 1), new Color(1, 0.5f, 0.5f, 0), 3)));
		// Completing a build during tutorial stage 7 moves the tutorial on to stage 8.
		if(SaveData.instance.tutorialStage == 7){
			SaveData.SetTutorialStage(8);
			ShepherdTutorial.instance.Load(8);
		}
	}
	
	/// <summary>
	/// Buying land takes two queries: an upgrade to "landEmpt", then an immediate complete.
	/// </summary>
	private void OnBuyLand(bool result){
		if(!result) return;
		
		if(!SaveData.canAfford(buildings[lastOpen].upgradeCost)){
			TextEffect.PlayAndForget(buildings[lastOpen].upgradeCost.currency == InGameCurrency.gem ? TextLocalization.Language.text("cannotAffordGem") : TextLocalization.Language.text("cannotAfford"), 120, new Vector3(0.5f*Screen.width, 0.8f*Screen.height),
        		new TextEffectPackage(new TextColorTween(new Color(1, 1, 1, 0), new Color(1, 0.2f, 0.2f, 1), 3.8f), new TextScaleTween(0.3f, 1, 3.8f), new TextPositionTween(new Vector3(0,50), Vector3.zero, 3.8f)),
        		0.7f,
        		new TextEffectPackage(new TextColorTween(new Color(1, 0.2f, 0.2f, 1), new Color(1, 0.5f, 0.5f, 0), 3)));
			return;
		}
		Loading.Show();
		GameServer.buildQuery(new BuildQuery(BuildAction.upgrade, bID(lastOpen), "landEmpt", 0), landEmptStart);
	}
	
	private void landEmptStart(string error, string message){
		if(error != null){
			Loading.Hide();
			return;
		}
		// The land cost is taken here, once the server has accepted the upgrade. The loading
		// screen stays up until landEmptComplete.
		SaveData.pay(buildings[lastOpen].upgradeCost);
		GameServer.buildQuery(new BuildQuery(BuildAction.complete, bID(lastOpen), 0), landEmptComplete);
		return;
	}
	
	private void landEmptComplete(string error, string message){
		Loading.Hide();
		if(error != null) return;
		UpdateBuilding(lastOpen);
		if(buildings[lastOpen].effect != null) Destroy(buildings[lastOpen].effect);

		TextEffect.PlayOnQueueAndForget(TextLocalization.Language.text("landBought"), 120, new Vector3(0.5f*Screen.width, 0.8f*Screen.height),
			new TextEffectPackage(new TextColorTween(new Color(1, 1, 1, 0), new Color(1, 0.2f, 0.2f, 1), 3.8f), new TextScaleTween(0.3f, 1, 3.8f), new TextPositionTween(new Vector3(0,50), Vector3.zero, 3.8f)),
			0.7f,
			new TextEffectPackage(new TextColorTween(new Color(1, 0.2f, 0.2f, 1), new Color(1, 0.5f, 0.5f, 0), 3)));
	}
	
	public void CancelOperation(){
		Loading.Show();
		GameServer.buildQuery(new BuildQuery(BuildAction.cancel, bID(lastOpen), 0), OnCancelOperation);
	}
	
	private void OnCancelOperation(string error, string message){
		Loading.Hide();
		if(error != null) return;
		int refund = 0;
		// The reply text is read as a coin refund. A non-numeric or empty reply gives 0, so
		// nothing is refunded.
		int.TryParse(message, out refund);
		if(refund > 0){
			SaveData.earnCurrency(InGameCurrency.coin, refund);
		}
		OpenPanelButton.Open(null);
		buildings[lastOpen].ReleaseTimer();
		if(buildings[lastOpen].effect != null) Destroy(buildings[lastOpen].effect);
		UpdateBuilding(lastOpen);
	}
	
	/// <summary>
	/// Acts on the plot opened last. On success, onBuildingBought has BuyBuildingTab pay the price
	/// it displayed.
	/// </summary>
	public void BuyBuilding(string type){
		Loading.Show();
		GameServer.buildQuery(new BuildQuery(BuildAction.upgrade, bID(lastOpen), type, 0), onBuildingBought);
	}
	
	/// <summary>
	/// Checks the cached cost and the requirements locally before asking the server. The cost is
	/// paid in onUpgradeBought, and only on success.
	/// </summary>
	public void UpgradeBuilding(){
		if(!SaveData.canAfford(buildings[lastOpen].upgradeCost)){
			TextEffect.PlayAndForget(buildings[lastOpen].upgradeCost.currency == InGameCurrency.gem ? TextLocalization.Language.text("cannotAffordGem") : TextLocalization.Language.text("cannotAfford"), 120, new Vector3(0.5f*Screen.width, 0.8f*Screen.height),
        		new TextEffectPackage(new TextColorTween(new Color(1, 1, 1, 0), new Color(1, 0.2f, 0.2f, 1), 3.8f), new TextScaleTween(0.3f, 1, 3.8f), new TextPositionTween(new Vector3(0,50), Vector3.zero, 3.8f)),
        		0.7f,
        		new TextEffectPackage(new TextColorTween(new Color(1, 0.2f, 0.2f, 1), new Color(1, 0.5f, 0.5f, 0), 3)));
			return;
		}
		int brIDX = GetBrIDX(BuildList[lastOpen].type, BuildList[lastOpen].rank);
		if(!BuildController.CanBuild(brIDX)) {
			TextEffect.PlayAndForget(TextLocalization.Language.text("reqNotMet"), 120, new Vector3(0.5f*Screen.width, 0.8f*Screen.height),
        		new TextEffectPackage(new TextColorTween(new Color(1, 1, 1, 0), new Color(1, 0.2f, 0.2f, 1), 3.8f), new TextScaleTween(0.3f, 1, 3.8f), new TextPositionTween(new Vector3(0,50), Vector3.zero, 3.8f)),
        		0.7f,
        		new TextEffectPackage(new TextColorTween(new Color(1, 0.2f, 0.2f, 1), new Color(1, 0.5f, 0.5f, 0), 3)));
			return;
		}
		Loading.Show();
		GameServer.buildQuery(new BuildQuery(BuildAction.upgrade, bID(lastOpen), BuildList[lastOpen].type, 0), onUpgradeBought);
	}
	
	private void onUpgradeBought(string error, string message){
		Loading.Hide();
		if(error != null) return;
		SaveData.pay(buildings[lastOpen].upgradeCost);
		OpenPanelButton.Open(null);
		UpdateBuilding(lastOpen);
	}
	
	public void DestroyBuilding(){
		Loading.Show();
		// Once the server accepts, the plot is redrawn from its record in onDestroyStart.
		GameServer.buildQuery(new BuildQuery(BuildAction.destroy, bID(lastOpen), 0), onDestroyStart);
	}
	
	private void onDestroyStart(string error, string message){
		Loading.Hide();
		if(error != null) return;
		OpenPanelButton.Open(null);
		UpdateBuilding(lastOpen);
	}
	
	private void onBuildingBought(string error, string message){
		Loading.Hide();
		if(error != null) return;
		BuyBuildingTab.instance.PayCost();
		OpenPanelButton.Open(null);
		UpdateBuilding(lastOpen);
	}
	
	/// <summary>
	/// Checks one BuildReq row against the player. It tests the level, up to two required buildings
	/// of a minimum rank (a required rank of 0 means none), and, for a rank-1 row of type 4 to 7,
	/// that no building of that type exists yet. Before tutorial stage 2, only BD02 passes.
	/// </summary>
	public static bool CanBuild(int brIDX){
		if(brIDX < 0) return false;
		if(SaveData.instance.level < GameServer.BuildReq["array"][brIDX]["lvReq"].AsInt) return false;
		if(GameServer.BuildReq["array"][brIDX]["bRankReqA"].AsInt > 0){
			bool met = false;
			for(int i = 0; i < GameServer.BuildList.Length; i++){
				if(GameServer.BuildList[i].type == (string)GameServer.BuildReq["array"][brIDX]["bTypeReqA"]
					&& GameServer.BuildList[i].rank >= GameServer.BuildReq["array"][brIDX]["bRankReqA"].AsInt){
					met = true;
					break;
				}
			}
			if(!met) return false;
		}
		if(GameServer.BuildReq["array"][brIDX]["bRankReqB"].AsInt > 0){
			bool met = false;
			for(int i = 0; i < GameServer.BuildList.Length; i++){
				if(GameServer.BuildList[i].type == (string)GameServer.BuildReq["array"][brIDX]["bTypeReqB"]
					&& GameServer.BuildList[i].rank >= GameServer.BuildReq["array"][brIDX]["bRankReqB"].AsInt){
					met = true;
					break;
				}
			}
			if(!met) return false;
		}
		if(GameServer.BuildReq["array"][brIDX]["rank"].AsInt == 1) {
			// Example: "BD05" gives 5, which is in the one-only range 4 to 7.
			int typeNumber = int.Parse(((string)GameServer.BuildReq["array"][brIDX]["type"]).Substring(2));
			if(typeNumber > 3 && typeNumber < 8) for(int i = 0; i < GameServer.BuildList.Length; i++){
				if(GameServer.BuildList[i].type == (string)GameServer.BuildReq["array"][brIDX]["type"])
					return false;
			}
		}
		if(SaveData.instance.tutorialStage < 2 && (string)GameServer.BuildReq["array"][brIDX]["type"] != "BD02") return false;
		return true;
	}
	
	private string GetBuildType(int id){
		return GameServer.BuildList[id].type;
	}
	
	private int GetBuildRank(int id){
		return GameServer.BuildList[id].rank;
	}
	
	private int bID(int id){
		return GameServer.BuildList[id].id;
	}
	
	/// <summary>
	/// Returns the cost of the first row whose fromType matches, or a zero coin cost when no row
	/// matches.
	/// </summary>
	ItemCost landCost(string type){
		for(int i = 0; i < GameServer.BuildReq["array"].Count; i++){
			if((string)GameServer.BuildReq["array"][i]["fromType"] == type){
				return CostAt(i);
			}
		}
		return new ItemCost(InGameCurrency.coin, 0);
	}
	
	/// <summary>
	/// Returns the cost of the first row matching both fromType and fromRank, or a zero coin cost
	/// when no row matches.
	/// </summary>
	ItemCost upgradeCost(string type, int rank){
		for(int i = 0; i < GameServer.BuildReq["array"].Count; i++){
			if((string)GameServer.BuildReq["array"][i]["fromType"] == type && GameServer.BuildReq["array"][i]["fromRank"].AsInt == rank){
				return CostAt(i);
			}
		}
		return new ItemCost(InGameCurrency.coin, 0);
	}
	
	/// <summary>
	/// Uses the same matching as upgradeCost but returns the row index, or -1 when no row matches.
	/// </summary>
	int GetBrIDX(string type, int rank){
		for(int i = 0; i < GameServer.BuildReq["array"].Count; i++){
			if((string)GameServer.BuildReq["array"][i]["fromType"] == type && GameServer.BuildReq["array"][i]["fromRank"].AsInt == rank){
				return i;
			}
		}
		return -1;
	}
	
	/// <summary>
	/// Any currency other than "gem" is treated as coins.
	/// </summary>
	ItemCost CostAt(int idx){
		return new ItemCost((string)GameServer.BuildReq["array"][idx]["currency"] == "gem" ? InGameCurrency.gem : InGameCurrency.coin, GameServer.BuildReq["array"][idx]["price"].AsInt);
	}
	
	
}
