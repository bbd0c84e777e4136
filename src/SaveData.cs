/*
 * Keeps the player's progress in one lazily created SaveData object: currencies, tutorial stage,
 * farm events, item flags and the list of live sheep. save() builds a JSON snapshot of that state
 * plus the sound, language and name tag settings, stores it encrypted in PlayerPrefs under "data",
 * and uploads the same text through GameServer. load() reads the local copy, falls back to
 * "backup" if needed, and hands the result to Restore; CloudLoad's callback uses Restore as well.
 * The kept JSON then feeds AddSheep, which rebuilds each sheep's needs from the time passed since
 * the saved timestamp. Currency and level changes refresh the farm HUD when a FarmController
 * exists.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;
using SimpleJSON;
using GameSecurity;

public class SaveData
{
	/// <summary>
	/// Set while a cloud download is pending. Its callback clears it whether or not the download
	/// succeeded.
	/// </summary>
	public static bool cloudLoading = false;
	private static SaveData _instance;
	/// <summary>
	/// Per-event counters, written to and read from the "eventOccurred" JSON array by index. The
	/// array length fixes how many are saved and restored.
	/// </summary>
	public int[] eventOccurred = new int[10];
	/// <summary>
	/// Last loaded save. Only its "sheepData" part is read later, by AddSheep through sheepJSON. It
	/// starts empty, so before a load no sheep finds stored data.
	/// </summary>
	private JSONClass saveJSON;
	
	public string playerID;
	public string playerName;
	public string fbID;
	public string googleID;

	#region CurrencyAndResource
	/// <summary>
	/// SetTutorialStage only moves this forward, while UpdateStats and load overwrite it directly.
	/// </summary>
	public int tutorialStage = 0;
	public safeInt level;
	public safeInt xp; // read only, for update level and xp
	public safeInt coin;
	public safeInt gem;
	public safeInt ticketC;
	public safeInt ticketG;
	public safeInt dailyRevenueHi;
	public safeInt dailyRevenue;
	public string salesDate;
	public safeInt sheepSoldTotal = 0;
	public safeInt revenueTotal = 0;

	public LogTime totalPlayingTime;
	
	public ShepherdMissionEnum currentMission;
	public safeInt missionProgress = 0;

	public List<Sheep> Sheeps = new List<Sheep>();

	/// <summary>
	/// Bit set of owned FarmItem values, one bit per enum value; see HasItem.
	/// </summary>
	public int items = 0;
	public DateTime foodExpire;

	/// <summary>
	/// Added to each restored sheep's feed time and to the saved timestamp in AddSheep. Both move
	/// later, so less time counts as passed.
	/// </summary>
	public double minutesFed = 0;

	public DateTime timeStamp; // Server time stamp at last save, to estimate time passed.
	/// <summary>
	/// Set to device time by save() and not written into the JSON.
	/// </summary>
	public DateTime saveTime;

	#region FarmEvents
	public FarmEventEnum currentEvent;
	public int eventArg; // Arguement for event. e.g. +food, floating current.
	public DateTime eventTime;
	public int curse;
	public DateTime curseTime;

	public bool noHarvest;
	#endregion

	#endregion

	/// <summary>
	/// Starting values for a new player: level 1, 1000 coins, 10 gems, empty IDs and an empty saved
	/// JSON.
	/// </summary>
	public SaveData() {
		playerID = string.Empty;
		playerName = string.Empty;
		fbID = string.Empty;
		googleID = string.Empty;
		level = 1;
		coin = 1000;
		gem = 10;
		xp = 0;
		ticketC = 0;
		ticketG = 0;
		dailyRevenueHi = 0;
		dailyRevenue = 0;
		sheepSoldTotal = 0;
		revenueTotal = 0;
		items = 0;
		totalPlayingTime = new LogTime(36f, 0.01f);
		totalPlayingTime.renameLooper("Total Playing Time");
		saveJSON = new JSONClass();
	}

	/// <summary>
	/// Created on first access. Nothing in this class replaces it afterwards; Release only swaps
	/// the sheep list.
	/// </summary>
	public static SaveData instance
	{
		get {
			if (_instance == null) {
				_instance = new SaveData();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Stored sheep records keyed by sheep ID as text, as written by save().
	/// </summary>
	public JSONNode sheepJSON { get { return saveJSON["sheepData"]; } }

	public static void Release() {
		// Drops the references without calling RemoveSheep, so the sheep objects are not sold or
		// otherwise touched.
		instance.Sheeps = new List<Sheep>();
	}

	public int TrophyCount {
		get {
			// Reports 0 when offline or when there is no Google player info, instead of querying
			// achievements.
			if (Application.internetReachability == NetworkReachability.NotReachable || ElbeTix.GameServer.playerGoogleInfo == null) {
				return 0;
			}
			int unlockedCount = 0;
			// Treats each index of TrophyClass.list as a TrophyEnum value and looks up that
			// achievement by name in GooglePlayManager.
			for (int i = 0; i < TrophyClass.list.Length; i++)
			{
				if (SA_Singleton<GooglePlayManager>.instance.GetAchievement(TrophyClass.getName((TrophyEnum)i)).state == GPAchievementState.STATE_UNLOCKED)
					unlockedCount++;
			}
			return unlockedCount;
		}
	}

	public int sheepUnlocked {
		get {
			// Taken from the server's gallery list, not from Sheeps.
			return ElbeTix.GameServer.GalleryList.Count;
		}
	}
	
	public static void levelUp() {
		instance.level++;
	}

	/// <summary>
	/// Only coin and gem costs are checked; any other currency reports false.
	/// </summary>
	public static bool canAfford(ItemCost cost) {
		switch (cost.currency) {
		case InGameCurrency.coin:
			return instance.coin >= cost.amount;
		case InGameCurrency.gem:
			return instance.gem >= cost.amount;
		default: 
			return false;
		}
	}

	/// <summary>
	/// Deducts without checking the balance; canAfford is the check for coin and gem costs. An
	/// unmatched currency changes nothing but still refreshes the HUD.
	/// </summary>
	public static void pay(ItemCost cost) {
		switch (cost.currency) {
		case InGameCurrency.coin:
			instance.coin -= cost.amount;
			break;
		case InGameCurrency.gem:
			instance.gem -= cost.amount;
			break;
		case InGameCurrency.tickC:
			instance.ticketC -= cost.amount;
			break;
		case InGameCurrency.tickG:
			instance.ticketG -= cost.amount;
			break;
		}

		if (FarmController.instance != null) {
			FarmController.instance.updateHUD();
		}
	}

	/// <summary>
	/// Adds to the matching balance, so negative amounts subtract. An unmatched currency changes
	/// nothing.
	/// </summary>
	public static void earnCurrency(InGameCurrency currency, int amount) {
		switch (currency) {
		case InGameCurrency.coin:
			instance.coin += amount;
			break;
		case InGameCurrency.gem:
			instance.gem += amount;
			break;
		case InGameCurrency.tickC:
			instance.ticketC += amount;
			break;
		case InGameCurrency.tickG:
			instance.ticketG += amount;
			break;
		}

		if (FarmController.instance != null) {
			FarmController.instance.updateHUD();
		}
	}

	/// <summary>
	/// XP is not added locally. The server applies it, and onXpUpdated then copies level and xp
	/// back from the server's player stats.
	/// </summary>
	public static void earnXp(int _xp) {
		ElbeTix.GameServer.addXP(_xp, instance.onXpUpdated);
	}

	public static void SetTutorialStage(int stage) {
		// Stages only move forward, and a stage at or below the current one is ignored with
		// nothing sent. At stage 3, SetTutorialStage(2) returns at once, while SetTutorialStage(4)
		// sets 4 and sends a set query for tutorialStage.
		if (stage <= instance.tutorialStage) { return; }
		instance.tutorialStage = stage;
		ElbeTix.GameServer.statsQuery(new ElbeTix.StatsQuery(ElbeTix.StatsAction.set, "tutorialStage", stage), instance.OnCloudSaveComplete);
	}

	/// <summary>
	/// Reads the level and xp from GameServer.playerStats rather than from the reply arguments. It
	/// then saves, so the new values reach both local and cloud storage.
	/// </summary>
	void onXpUpdated(string error, string message) {
		level = ElbeTix.GameServer.playerStats["playerLvl"].AsInt;
		xp = ElbeTix.GameServer.playerStats["xp"].AsInt;
		if (FarmController.instance != null) {
			FarmController.instance.updateHUD();
		}
		save();
	}

	public bool HasItem(FarmItem item) {
		// food2 and food1 share one bit, so owning either one counts as owning both.
		if (item == FarmItem.food2) {
			item = FarmItem.food1;
		}
		// An item whose enum value is 3 uses mask 8 (binary 1000), and it is owned when that bit
		// is set in items.
		int mask = 1 << (int)item; 
		return (mask & items) == mask;
	}

	public void AddItem(FarmItem item) {
		if (item == FarmItem.food2) {
			item = FarmItem.food1;
		}
		int mask = 1 << (int)item; 
		// Setting a bit that is already set has no further effect, so adding an item twice changes
		// nothing.
		items |= mask;
	}

	public void RemoveItem(FarmItem item) {
		if (item == FarmItem.food2) {
			item = FarmItem.food1;
		}
		int mask = 1 << (int)item; 
		// Clears only this item's bit. Removing an item that is not owned leaves items unchanged.
		items &= ~mask;
	}

	/// <summary>
	/// Registers a sheep under the ID as text and fills it in layers. Breed and gender come from
	/// GameServer.LastPet, then breed, gender, status and cooldowns from the matching PetList
	/// entry, then stored stats from sheepJSON, with needs aged by the time passed. A sheep without
	/// a stored name gets a random name, starting health and happiness, and sometimes favourite
	/// foods. The method ends by creating a name tag, so FarmController.instance must exist.
	/// </summary>
	public void AddSheep(Sheep newSheep, int id) {
		string sheepID = id.ToString();
		Sheeps.Add(newSheep);
		newSheep.sheepID = sheepID;

		if (ElbeTix.GameServer.LastPet.id == id) {
			newSheep.breedName = ElbeTix.GameServer.LastPet.type;
			newSheep.gender = ElbeTix.GameServer.LastPet.gender;
		}
		// Birth time starts at the current server time and is replaced only if the save holds a
		// birthtime.
		newSheep.birthtime = ElbeTix.GameServer.ServerTime;

		// A PetList match overrides LastPet's breed and gender, and the loop stops at the first
		// match.
		for (int i = 0; i < ElbeTix.GameServer.PetList.Length; i ++) {
			if (ElbeTix.GameServer.PetList[i].id == id) {
				newSheep.breedName = ElbeTix.GameServer.PetList[i].type;
				newSheep.gender = ElbeTix.GameServer.PetList[i].gender;
				newSheep.status = ElbeTix.GameServer.PetList[i].status;
				newSheep.wooltime = ElbeTix.GameServer.PetList[i].cooldown1;
				newSheep.milktime = ElbeTix.GameServer.PetList[i].cooldown2;
				break;
			}
		}

		// Stored data is used only when the save has a record under this ID.
		if (sheepJSON[sheepID] != null) {
			newSheep.sheepName = (string)sheepJSON[sheepID]["sheepName"];
			newSheep.hunger = sheepJSON[sheepID]["hunger"].AsFloat;
			newSheep.happiness = sheepJSON[sheepID]["happiness"].AsFloat;
			newSheep.health = sheepJSON[sheepID]["health"].AsFloat;
			newSheep.age = sheepJSON[sheepID]["age"].AsFloat;
			newSheep.eaten = sheepJSON[sheepID]["eaten"].AsInt;
			newSheep.petted = sheepJSON[sheepID]["petted"].AsInt;
			newSheep.zone = sheepJSON[sheepID]["zone"].AsInt;

			newSheep.favefood = new int[sheepJSON[sheepID]["favefood"].Count];
			for (int i = 0; i < newSheep.favefood.Length; i++)
				newSheep.favefood[i] = sheepJSON[sheepID]["favefood"][i].AsInt;
			for (int i = 0; i < sheepJSON[sheepID]["favefood"].Count; i++) {
				newSheep.knownfood[i] = sheepJSON[sheepID]["knownfood"][i].AsInt;
			}

			if (sheepJSON[sheepID]["birthtime"] != null) {
				newSheep.birthtime = DateTime.ParseExact(sheepJSON[sheepID]["birthtime"], "MM-dd-yyyy HH:mm:ss", System.Globalization.DateTimeFormatInfo.CurrentInfo, System.Globalization.DateTimeStyles.None);
			}
			// Dates use the same MM-dd-yyyy HH:mm:ss form that save() writes.
			newSheep.feedtime = DateTime.ParseExact(sheepJSON[sheepID]["feedtime"], "MM-dd-yyyy HH:mm:ss", System.Globalization.DateTimeFormatInfo.CurrentInfo, System.Globalization.DateTimeStyles.None);
			// Calculate for happiness and health
			if (minutesFed > 0) {
				newSheep.feedtime = newSheep.feedtime.AddMinutes(minutesFed);
			}
			// A feed time later than now is clamped, so the minutes computed below are never
			// negative.
			if (newSheep.feedtime > ElbeTix.GameServer.ServerTime) {
				newSheep.feedtime = ElbeTix.GameServer.ServerTime;
			}
			double minutes = (ElbeTix.GameServer.ServerTime - newSheep.feedtime).TotalMinutes;
			// hungerTime is compared with elapsed minutes, so the breed's "hunger" entry is the
			// number of minutes from full to empty.
			float hungerTime = ShephardConfig.SheepCfg[newSheep.breedName]["hunger"].AsFloat;

			// Each hour since the saved timestamp (shifted by minutesFed) costs 0.015 happiness
			// and health. For example, 10 hours away lowers both by 0.15.
			double hours = (ElbeTix.GameServer.ServerTime - instance.timeStamp.AddMinutes(minutesFed)).TotalHours;
			if (hours > 0) {
				newSheep.happiness -= (float)hours * 0.015f;
				newSheep.health -= (float)hours * 0.015f;
			}
			// Hunger runs from 1 (just fed) down to 0. With hungerTime 120 and 30 minutes since
			// feeding, hunger is 1 - 30/120 = 0.75; 120 or more minutes gives 0.
			if (minutes >= hungerTime) {
				newSheep.hunger = 0;
			} else {
				newSheep.hunger = 1 - ((float)minutes / hungerTime);
				newSheep.hungerUpdate();
			}
			// A nearly empty sheep loses a further 0.05 per hour over the same hours. Ten hours
			// then cost 0.15 + 0.5 = 0.65 in total, and both values are floored at 0 just below.
			if (newSheep.hunger < 0.05f) {
				newSheep.happiness -= (float)hours * 0.05f;
				newSheep.health -= (float)hours * 0.05f;
			}
			if (newSheep.happiness < 0) { newSheep.happiness = 0; }
			if (newSheep.health < 0) { newSheep.health = 0; }
			
			
			// Sheep stored in zone 1 are placed at a random point within radius 4 of a fixed spot.
			// TouchBackground then moves them to the nearest free position, and their z is kept.
			if (newSheep.zone == 1) {
				Vector2 pos = UnityEngine.Random.insideUnitCircle * 4 + new Vector2(-35.77f, -9.72f);
				Vector3 pos3 = TouchBackground.ClosestMovableNonStack(newSheep.draggable, new Vector3(pos.x, pos.y, newSheep.transform.position.z)
				                                                      , 0.5f, 2, true); 
				newSheep.transform.position = new Vector3(pos3.x, pos3.y, newSheep.transform.position.z);
			}
		}
		if (newSheep.sheepName == null || newSheep.sheepName == String.Empty) {
			newSheep.sheepName = SheepFunction.RandomName(newSheep.gender);
			int breedQuality = ShephardConfig.SheepCfg[newSheep.breedName]["star"].AsInt;
			newSheep.health = 0.4f + BuySheepButton.BuildingBonus;
			newSheep.happiness = 0.4f + BuySheepButton.BuildingBonus;
			// Favourite foods are picked only for breeds above one star once the tutorial has
			// started, or for any breed at tutorial stage 6. One of two groups is chosen, then one
			// food for each slot, giving results such as {2, 9} or {5, 6} but never mixing the
			// groups.
			if ((breedQuality > 1 && tutorialStage > 0) || (tutorialStage == 6)) {
				newSheep.favefood = new int[2];
				if (UnityEngine.Random.value > 0.5f) {
					newSheep.favefood[0] = UnityEngine.Random.value > 0.5f ? 2 : 4;
					newSheep.favefood[1] = UnityEngine.Random.value > 0.5f ? 7 : 9;
				} else {
					newSheep.favefood[0] = UnityEngine.Random.value > 0.5f ? 3 : 5;
					newSheep.favefood[1] = UnityEngine.Random.value > 0.5f ? 6 : 8;
				}
			}
		}
		
		// The name tag is cloned from FarmController's template and given the template's parent
		// and scale.
		UILabel nameTag = UnityEngine.Object.Instantiate(FarmController.instance.nameTagTemplate).GetComponent<UILabel>();
		nameTag.transform.parent = FarmController.instance.nameTagTemplate.transform.parent;
		nameTag.transform.localScale = FarmController.instance.nameTagTemplate.transform.localScale;
		
		NameTagLabel ntl = newSheep.gameObject.AddComponent<NameTagLabel>();
		// The label text is the sheep's name prefixed with [000000] colour markup. The tag follows
		// the sheep at an offset of 1.5 upward.
		ntl.setup(nameTag, "[000000]" + newSheep.sheepName, Camera.main, FarmController.instance.UiCamera, new UnityEngine.Vector3(0, 1.5f, 0));
	}

	/// <summary>
	/// Replaces a sheep with a fresh one of the same breed from SheepSpawner, under the same ID.
	/// Stats, times and food lists are carried across, the new sheep is marked free, and the old
	/// one goes through RemoveSheep. The values copied after AddSheep override whatever AddSheep
	/// loaded from the save for that ID.
	/// </summary>
	public Sheep SpeedGrow(Sheep sheep) {
		// sheepID must be the decimal text that AddSheep stored, or int.Parse throws.
		int id = int.Parse(sheep.sheepID);
		Sheep newSheep = SheepSpawner.AddSheep(sheep.breedName);
		// The name goes first, so AddSheep keeps it and its name tag shows it.
		newSheep.sheepName = sheep.sheepName;
		instance.AddSheep(newSheep, id);
		newSheep.breedName = sheep.breedName;
		newSheep.happiness = sheep.happiness;
		newSheep.hunger = sheep.hunger;
		newSheep.health = sheep.health;
		newSheep.eaten = sheep.eaten;
		newSheep.petted = sheep.petted;
		newSheep.feedtime = sheep.feedtime;
		newSheep.birthtime = sheep.birthtime;
		newSheep.favefood = sheep.favefood;
		newSheep.knownfood = sheep.knownfood;
		newSheep.status = (int)Sheep.Status.Free;
		newSheep.hungerUpdate();
		// The old sheep is removed last, after the new one is already in Sheeps, so both briefly
		// share the ID in the list.
		RemoveSheep(sheep);
		return newSheep;
	}

	/// <summary>
	/// Removing the sheep from the list first means a later save() no longer writes it. GetSold is
	/// then called whether or not the sheep was in the list.
	/// </summary>
	public void RemoveSheep(Sheep sheep) {
		Sheeps.Remove(sheep);
		sheep.GetSold();
	}

	/// <summary>
	/// Builds a fresh JSON on every call, so any field not written here is dropped from the save.
	/// Version 2 is what load() compares against. Sheep records are keyed by sheepID, so if two
	/// sheep share an ID, the later one's values overwrite the earlier one's.
	/// </summary>
	public static void save() {
		JSONClass json = new JSONClass();
		json["saveVersion"].AsInt = 2;

		json["playerID"] = (JSONData)instance.playerID;
		json["playerName"] = (JSONData)instance.playerName;
		json["fbID"] = (JSONData)instance.fbID;
		json["googleID"] = (JSONData)instance.googleID;

		// CurrencyAndResource
		json["level"].AsInt = instance.level;
		json["xp"].AsInt = instance.xp;
		json["coin"].AsInt = instance.coin;
		json["gem"].AsInt = instance.gem;
		json["ticketC"].AsInt = instance.ticketC;
		json["ticketG"].AsInt = instance.ticketG;
		json["sheepSoldTotal"].AsInt = instance.sheepSoldTotal;
		json["dailyRevenue"].AsInt = instance.dailyRevenue;
		json["dailyRevenueHi"].AsInt = instance.dailyRevenueHi;
		json["salesDate"] = (JSONData)instance.salesDate;
		json["revenueTotal"].AsInt = instance.revenueTotal;
		json["items"].AsInt = instance.items;
		// Dates are written as text in MM-dd-yyyy HH:mm:ss, the form every ParseExact call in this
		// class expects.
		json["foodExpire"] = (JSONData)instance.foodExpire.ToString("MM-dd-yyyy HH:mm:ss");

		//EventOccurred
		for (int i = 0; i < instance.eventOccurred.Length; i ++) {
			json["eventOccurred"][i].AsInt = instance.eventOccurred[i];
		}

		json["currentEvent"].AsInt = (int)instance.currentEvent;
		json["eventArg"].AsInt = instance.eventArg;
		json["eventTime"] = (JSONData)instance.eventTime.ToString("MM-dd-yyyy HH:mm:ss");
		json["curse"].AsInt = instance.curse;
		json["curseTime"] = (JSONData)instance.curseTime.ToString("MM-dd-yyyy HH:mm:ss");

		json["tutorialStage"].AsInt = instance.tutorialStage;


		json["totalPlayingTime"].AsFloat = (float)instance.totalPlayingTime;
		json["currentMission"].AsInt = (int)instance.currentMission;
		json["missionProgress"].AsInt = (int)instance.missionProgress;
		// saveTime uses device time, while the timeStamp below uses server time. Only timeStamp is
		// saved, and it later drives how much the sheep's needs decay.
		instance.saveTime = DateTime.Now;

		json["timeStamp"] = (JSONData)ElbeTix.GameServer.ServerTime.ToString("MM-dd-yyyy HH:mm:ss");

		// Save SheepData:
		for (int i = 0; i < instance.Sheeps.Count; i ++) {
			string sid = instance.Sheeps[i].sheepID;
			json["sheepData"][sid]["sheepName"] = (JSONData)instance.Sheeps[i].sheepName;
			json["sheepData"][sid]["breedName"] = (JSONData)instance.Sheeps[i].breedName;
			json["sheepData"][sid]["gender"].AsInt = instance.Sheeps[i].gender;
			json["sheepData"][sid]["status"].AsInt = instance.Sheeps[i].status;
			json["sheepData"][sid]["hunger"].AsFloat = instance.Sheeps[i].hunger;
			json["sheepData"][sid]["happiness"].AsFloat = instance.Sheeps[i].happiness;
			json["sheepData"][sid]["health"].AsFloat = instance.Sheeps[i].health;
			json["sheepData"][sid]["age"].AsFloat = instance.Sheeps[i].age;
			json["sheepData"][sid]["eaten"].AsInt = instance.Sheeps[i].eaten;
			json["sheepData"][sid]["petted"].AsInt = instance.Sheeps[i].petted;
			json["sheepData"][sid]["zone"].AsInt = instance.Sheeps[i].zone;

			for (int j = 0; j < instance.Sheeps[i].favefood.Length; j++)
				json["sheepData"][sid]["favefood"][j].AsInt = instance.Sheeps[i].favefood[j];
			for (int j = 0; j < instance.Sheeps[i].knownfood.Length; j++) {
				json["sheepData"][sid]["knownfood"][j].AsInt = instance.Sheeps[i].knownfood[j];
			}

			json["sheepData"][sid]["feedtime"] = (JSONData)instance.Sheeps[i].feedtime.ToString("MM-dd-yyyy HH:mm:ss");
			json["sheepData"][sid]["birthtime"] = (JSONData)instance.Sheeps[i].birthtime.ToString("MM-dd-yyyy HH:mm:ss");
		}

		json["sound"].AsFloat = SystemSettings.SettingData.instance.sfxVolume;
		json["music"].AsFloat = SystemSettings.SettingData.instance.musicVolume;
		json["lang"] = (JSONData)SystemSettings.SettingData.instance.language;

		json["cloudSave"].AsInt = SystemSettings.SettingData.instance.cloudSave;
		json["nametag"].AsInt = SystemSettings.SettingData.instance.nametag;

		// MD5 of the player ID, name and daily revenue high score joined together. This class
		// writes it but never reads it back.
		json["hash"] = (JSONData)EncryptionHash.Md5Sum(instance.playerID + instance.playerName + instance.dailyRevenueHi.ToString());
		try {
			// The local copy is stored encrypted, while the uploaded text is the plain JSON. An
			// exception from either step ends save() with nothing reported.
			PlayerPrefs.SetString("data", StringCipher.Encrypt(json.ToString()));
			ElbeTix.GameServer.uploadSave(json.ToString(), instance.OnCloudSaveComplete);
		} catch (System.Exception e) {
			// Do nothing;
		}
	}

	/// <summary>
	/// Callback for cloud uploads and tutorial stats queries; the result is ignored.
	/// </summary>
	void OnCloudSaveComplete(string error, string message) {
	}

	public static void CloudLoad() {
		// Downloads only when cloud save is set to 1 and the server holds an access token.
		if (SystemSettings.SettingData.instance.cloudSave != 1 || ElbeTix.GameServer.AccessToken == null) {
			return;
		}
		// Load data
		cloudLoading = true;
		ElbeTix.GameServer.downloadSave(instance.OnCloudLoadComplete);
	}

	void OnCloudLoadComplete(string error, string message) {
		cloudLoading = false;
		// Replies that are errors, null or shorter than 10 characters are dropped without changing
		// any state.
		if (error != null || message == null || message.Length < 10) {
			return;
		}
		JSONClass json = JSONNode.Parse(message) as JSONClass;
		Restore(json);
	}

	// What a save holds, restored by both the cloud load and the local load.
	static void Restore(JSONClass json) {
		instance.playerID = (string)json["playerID"];
		instance.playerName = (string)json["playerName"];
		instance.dailyRevenueHi = json["dailyRevenueHi"].AsInt;
		// Only saves that hold a "lang" entry are restored past the identity fields. Without it,
		// only the player ID, name and revenue high score change.
		if (json["lang"] != null) {
			instance.items = json["items"].AsInt;
			// A missing date keeps its current value rather than being parsed.
			if (json["foodExpire"] != null) {
				instance.foodExpire = DateTime.ParseExact(json["foodExpire"], "MM-dd-yyyy HH:mm:ss", System.Globalization.DateTimeFormatInfo.CurrentInfo, System.Globalization.DateTimeStyles.None);
			}
			instance.currentEvent = (FarmEventEnum)json["currentEvent"].AsInt;
			instance.eventArg = json["eventArg"].AsInt;
			if (json["eventTime"] != null) {
				instance.eventTime = DateTime.ParseExact(json["eventTime"], "MM-dd-yyyy HH:mm:ss", System.Globalization.DateTimeFormatInfo.CurrentInfo, System.Globalization.DateTimeStyles.None);
			}
			instance.curse = json["curse"].AsInt;
			if (json["curseTime"] != null) {
				instance.curseTime = DateTime.ParseExact(json["curseTime"], "MM-dd-yyyy HH:mm:ss", System.Globalization.DateTimeFormatInfo.CurrentInfo, System.Globalization.DateTimeStyles.None);
			}

			for (int i = 0; i < instance.eventOccurred.Length; i++) {
				instance.eventOccurred[i] = json["eventOccurred"][i].AsInt;
			}


			instance.dailyRevenue = (safeInt)json["dailyRevenue"].AsInt;
			instance.dailyRevenueHi = (safeInt)json["dailyRevenueHi"].AsInt;
			instance.salesDate = (string)json["salesDate"];
			instance.sheepSoldTotal = (safeInt)json["sheepSoldTotal"].AsInt;
			instance.revenueTotal = (safeInt)json["revenueTotal"].AsInt;
			instance.currentMission = (ShepherdMissionEnum)json["currentMission"].AsInt;
			instance.missionProgress = (safeInt)json["missionProgress"].AsInt;
			instance.totalPlayingTime.setTime(json["totalPlayingTime"].AsFloat);
			// A save without a timestamp counts from the current server time, so AddSheep measures
			// time away from this restore.
			if (json["timeStamp"] == null) {
				instance.timeStamp = ElbeTix.GameServer.ServerTime;
			} else {
				instance.timeStamp = DateTime.ParseExact(json["timeStamp"], "MM-dd-yyyy HH:mm:ss", System.Globalization.DateTimeFormatInfo.CurrentInfo, System.Globalization.DateTimeStyles.None);
			}

			SystemSettings.SettingData.instance.sfxVolume = json["sound"].AsFloat;
			SystemSettings.SettingData.instance.musicVolume = json["music"].AsFloat;
			SystemSettings.SettingData.instance.language = (string)json["lang"];

			SystemSettings.SettingData.instance.cloudSave = json["cloudSave"].AsInt;
			if (json["nametag"] != null) {
				SystemSettings.SettingData.instance.nametag = json["nametag"].AsInt;
			}

			// Applies the restored volumes at once.
			SystemSettings.SoundSettings.updateVolume();
			// Keeping the JSON makes its sheepData available to AddSheep, so sheep must be added
			// after a restore to pick up their stored stats.
			instance.saveJSON = json;
		}
	}

	/// <summary>
	/// Copies server stats into the save. The server keys playerLvl, tickC and tickG differ from
	/// the names save() writes. A null argument changes nothing.
	/// </summary>
	public static void UpdateStats(JSONClass json) {
		if (json == null) {
			return;
		}
		instance.level = (safeInt)json["playerLvl"].AsInt;
		instance.xp = (safeInt)json["xp"].AsInt;
		instance.coin = (safeInt)json["coin"].AsInt;
		instance.gem = (safeInt)json["gem"].AsInt;
		instance.ticketC = (safeInt)json["tickC"].AsInt;
		instance.ticketG = (safeInt)json["tickG"].AsInt;
		instance.tutorialStage = json["tutorialStage"].AsInt;
	}

	public static void load() {
		// With no "data" key, nothing happens. A save that decrypts and parses is also copied to
		// "backup". If it fails, "backup" is tried and, when that works, written back over "data".
		// If both fail, load returns and the current state is kept.
		if (PlayerPrefs.HasKey("data")) {
			string encryptedTxt = PlayerPrefs.GetString("data");
			string txt;
			JSONClass json = new JSONClass();

			try {
				txt = StringCipher.Decrypt(encryptedTxt);
				json = JSONNode.Parse(txt) as JSONClass;
				// Reading fields here makes a parse that returns null throw inside the try, which
				// sends control to the backup.
				instance.playerID = (string)json["playerID"];
				instance.playerName = (string)json["playerName"];
				instance.dailyRevenueHi = json["dailyRevenueHi"].AsInt;
				PlayerPrefs.SetString("backup", encryptedTxt);
			} catch (System.Exception e) {
				if (PlayerPrefs.HasKey("backup")) {
					encryptedTxt = PlayerPrefs.GetString("backup");
					try {
						txt = StringCipher.Decrypt(encryptedTxt);
						json = JSONNode.Parse(txt) as JSONClass;
						PlayerPrefs.SetString("data", encryptedTxt);
					} catch (System.Exception e2) {
						// Do nothing.
						return;
					}
				} else {
					return;
				}
			}




			// Restore sets most of these fields again. fbID, googleID and tutorialStage are set
			// only here, with missing IDs turned into empty strings.
			if (json != null && json["lang"] != null) {
				instance.playerID = (string)json["playerID"];
				instance.playerName = (string)json["playerName"];
				instance.fbID = (string)json["fbID"];
				instance.googleID = (string)json["googleID"];
				if (instance.fbID == null) instance.fbID = string.Empty;
				if (instance.googleID == null) instance.googleID = string.Empty;
				SystemSettings.SettingData.instance.sfxVolume = json["sound"].AsFloat;
				SystemSettings.SettingData.instance.musicVolume = json["music"].AsFloat;
				SystemSettings.SettingData.instance.language = (string)json["lang"];

				SystemSettings.SettingData.instance.cloudSave = json["cloudSave"].AsInt;
				if (json["nametag"] != null) {
					SystemSettings.SettingData.instance.nametag = json["nametag"].AsInt;
				}

				instance.tutorialStage = json["tutorialStage"].AsInt;

				instance.saveJSON = json;
				Restore(json);
			}

			// For saves older than version 2, and only while no "log" key exists, a "log" value is
			// made from the player ID with dots removed plus an MD5 of a random number, then
			// encrypted by postData.
			if (json["saveVersion"].AsInt < 2 && !PlayerPrefs.HasKey("log")) {
				string playerID = instance.playerID.Replace(".", string.Empty);
				playerID += EncryptionHash.Md5Sum(UnityEngine.Random.Range(1, 999999999).ToString());
				playerID = postData.Encrypt(playerID);
				PlayerPrefs.SetString("log", playerID);
			}
		}
	}


	
}
