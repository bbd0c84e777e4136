/*
 * The records ElbeTix.GameServer keeps from the server's replies (buildings, pets, friends, mail,
 * trophies and their rewards) and the queries it sends for buildings, items, pets and stats.
 * Like the structs in GameClientDefine.cs they are value types with public fields.
 */
namespace ElbeTix
{
	/// <summary>
	/// One building slot. type is "BD01".."BD11", "landEmpt" (empty plot), a plot for sale, or
	/// "coinProd" (the mahjong bank). status 1 = idle; upgrade > 0 while building until
	/// upgradeFinish; task != 0 while a task (rID, breeding) runs until taskFinish; cooldown is the
	/// bank's last collection.
	/// </summary>
	public struct Build
	{
		public int id;
		public string type;
		public int rank;
		public int status;
		public int upgrade;
		public System.DateTime upgradeFinish;
		public int task;
		public System.DateTime taskFinish;
		public int rID;
		public System.DateTime cooldown;
	};
	/// <summary>
	/// One sheep. status: 0 lamb, 1 adult, 2 old, 3 sick, 4 ghost, 100 + building id while
	/// breeding; cooldown1/cooldown2 are the next wool and milk harvests.
	/// </summary>
	public struct Pet
	{
		public int id;
		public string type;
		public int gender;
		public int status;
		public System.DateTime cooldown1;
		public System.DateTime cooldown2;
	};
	/// <summary>
	/// friendship: 2 friends, 1 asked by this player, 0 asking this player. nick is "name|title".
	/// </summary>
	public struct Friend
	{
		public int id;
		public string nick;
		public string fbid;
		public int level;
		public Pet hero;
		public int friendship;
		public System.DateTime lastSeen;
	};
	/// <summary>
	/// rewardType is a RewardType (-1 = none); rewardEnum an InGameCurrency for currency rewards.
	/// </summary>
	public struct Reward
	{
		public int rewardType;
		public int rewardEnum;
		public string item;
		public int amount;
	};
	public struct Mail
	{
		public int mid;
		public string sender;
		public string subject;
		public string date;
		public string message;
		public string url;
		public bool isRead;
		public bool isCollected;
		public Reward reward;
	};
	public struct Trophy
	{
		public string TrophyName;
		public bool achieved;
		public bool collected;
		public Reward reward;
	};
	/// <summary>
	/// target is a building type (upgrade), a recipe id (workshop task) or a sheep id (breeding,
	/// altar); arg is gems (complete), a count (task) or the ewe id (breeding task).
	/// </summary>
	public struct BuildQuery
	{
		public BuildAction action;
		public int id;
		public string target;
		public int arg;

		public BuildQuery(BuildAction action, int id, int arg)
		{
			this.action = action;
			this.id = id;
			this.target = string.Empty;
			this.arg = arg;
		}

		public BuildQuery(BuildAction action, int id, string target, int arg)
		{
			this.action = action;
			this.id = id;
			this.target = target;
			this.arg = arg;
		}
	};
	public struct ItemQuery
	{
		public ItemAction action;
		public string item;
		public int qty;

		public ItemQuery(ItemAction action, string item, int qty)
		{
			this.action = action;
			this.item = item;
			this.qty = qty;
		}
	};
	/// <summary>
	/// value is the new status or the harvest kind (1 wool, 2 milk); type the new breed.
	/// </summary>
	public struct PetQuery
	{
		public PetAction action;
		public int petID;
		public int value;
		public string type;

		public PetQuery(PetAction action, int petID, int value)
		{
			this.action = action;
			this.petID = petID;
			this.value = value;
			this.type = string.Empty;
		}

		public PetQuery(PetAction action, int petID, string value)
		{
			this.action = action;
			this.petID = petID;
			this.value = 0;
			this.type = value;
		}
	};
	public struct StatsQuery
	{
		public StatsAction action;
		public string stat;
		public int value;

		public StatsQuery(StatsAction action, string stat, int value)
		{
			this.action = action;
			this.stat = stat;
			this.value = value;
		}
	};
}
