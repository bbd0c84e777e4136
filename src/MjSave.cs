using UnityEngine;
using System;
using SimpleJSON;
using GameSecurity;

/// <summary>
/// The mahjong player's progress, the twin of SaveData. It is written locally as encrypted JSON
/// under the "mjdata" key; level, xp and currencies come from the server's stats at login.
/// </summary>
public class MjSave
{
	private static MjSave _instance;

	public string playerName;
	public string playerTitle; // title key, null for none
	public safeInt level;
	public safeInt xp;
	public safeInt coin;
	public safeInt gem;
	public safeInt win;
	public safeInt topCoin;
	public safeInt topPoint;
	public string coinUp; // owned coin booster key, null for none
	public string xpUp; // owned xp booster key, null for none
	public string wallpaper;
	public string tileback;

	public MjSave() {
		playerName = string.Empty;
		level = 1;
		xp = 0;
		coin = 0;
		gem = 0;
		win = 0;
		topCoin = 0;
		topPoint = 0;
	}

	public static MjSave instance
	{
		get {
			if (_instance == null) {
				_instance = new MjSave();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Drops the loaded progress; the next read of instance starts blank until load.
	/// </summary>
	public static void Reset() {
		_instance = null;
	}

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

	public static void pay(ItemCost cost) {
		earnCurrency(cost.currency, -cost.amount);
	}

	public static void earnCurrency(InGameCurrency currency, int amount) {
		switch (currency) {
		case InGameCurrency.coin:
			instance.coin += amount;
			break;
		case InGameCurrency.gem:
			instance.gem += amount;
			break;
		}
		if (MjHUD.instance != null) {
			MjHUD.instance.updateHUD();
		}
	}

	/// <summary>
	/// Game speed 1 to 3 as the time scale.
	/// </summary>
	public static void SetGameSpeed(float speed) {
		Time.timeScale = speed;
	}

	/// <summary>
	/// Takes the boosters the player owns from the server's item list (the best of each kind).
	/// </summary>
	public void FetchItem() {
		coinUp = null;
		xpUp = null;
		foreach (string key in P5UI_210_Mall.coinUp) {
			if (ElbeTix.GameServer.ItemList[key] != null && ElbeTix.GameServer.ItemList[key].AsInt > 0) coinUp = key;
		}
		foreach (string key in P5UI_210_Mall.xpUp) {
			if (ElbeTix.GameServer.ItemList[key] != null && ElbeTix.GameServer.ItemList[key].AsInt > 0) xpUp = key;
		}
	}

	/// <summary>
	/// Level, currencies and records from the server's playerStats; name and title from the nick
	/// "name|title".
	/// </summary>
	public static void UpdateStats(JSONNode json, string nick) {
		if (json != null) {
			instance.level = (safeInt)json["playerLvl"].AsInt;
			instance.xp = (safeInt)json["xp"].AsInt;
			instance.coin = (safeInt)json["coin"].AsInt;
			instance.gem = (safeInt)json["gem"].AsInt;
			instance.win = (safeInt)json["win"].AsInt;
			instance.topCoin = (safeInt)json["topCoin"].AsInt;
			instance.topPoint = (safeInt)json["topPoint"].AsInt;
		}
		if (nick != null) {
			string[] parts = nick.Split('|');
			instance.playerName = parts[0];
			instance.playerTitle = parts.Length > 1 && parts[1].Length > 0 ? parts[1] : null;
		}
	}

	public static void save() {
		JSONClass json = new JSONClass();
		json["playerName"] = (JSONData)instance.playerName;
		if (instance.playerTitle != null) json["playerTitle"] = (JSONData)instance.playerTitle;
		json["level"].AsInt = instance.level;
		json["xp"].AsInt = instance.xp;
		json["coin"].AsInt = instance.coin;
		json["gem"].AsInt = instance.gem;
		json["win"].AsInt = instance.win;
		json["topCoin"].AsInt = instance.topCoin;
		json["topPoint"].AsInt = instance.topPoint;
		if (instance.wallpaper != null) json["wallpaper"] = (JSONData)instance.wallpaper;
		if (instance.tileback != null) json["tileback"] = (JSONData)instance.tileback;
		json["sound"].AsFloat = SystemSettings.SettingData.instance.sfxVolume;
		json["music"].AsFloat = SystemSettings.SettingData.instance.musicVolume;
		json["speed"].AsFloat = SystemSettings.SettingData.instance.sensitivity;
		PlayerPrefs.SetString("mjdata", StringCipher.Encrypt(json.ToString()));
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Restores the local save; a save that does not decrypt or parse is ignored.
	/// </summary>
	public static void load() {
		if (!PlayerPrefs.HasKey("mjdata")) {
			return;
		}
		JSONNode json;
		try {
			json = JSONNode.Parse(StringCipher.Decrypt(PlayerPrefs.GetString("mjdata")));
		} catch (Exception) {
			return;
		}
		if (json == null) {
			return;
		}
		instance.playerName = (string)json["playerName"];
		instance.playerTitle = (string)json["playerTitle"];
		instance.level = (safeInt)json["level"].AsInt;
		instance.xp = (safeInt)json["xp"].AsInt;
		instance.coin = (safeInt)json["coin"].AsInt;
		instance.gem = (safeInt)json["gem"].AsInt;
		instance.win = (safeInt)json["win"].AsInt;
		instance.topCoin = (safeInt)json["topCoin"].AsInt;
		instance.topPoint = (safeInt)json["topPoint"].AsInt;
		instance.wallpaper = (string)json["wallpaper"];
		instance.tileback = (string)json["tileback"];
		SystemSettings.SettingData.instance.sfxVolume = json["sound"].AsFloat;
		SystemSettings.SettingData.instance.musicVolume = json["music"].AsFloat;
		SystemSettings.SettingData.instance.sensitivity = json["speed"].AsFloat;
	}
}
