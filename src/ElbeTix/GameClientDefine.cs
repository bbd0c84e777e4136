/*
 * Declares, inside the ElbeTix namespace, the plain data structs, action enums and callback
 * signatures the game client uses for player, ranking, mission, battle and exchange data and for
 * mail, building, friend, item, pet and trophy requests. The structs are value types with public
 * fields and no constructors, so a default instance has null strings and arrays and zero numbers.
 * The four ZallaDex delegates all take an error string first, followed by the payload.
 */
namespace ElbeTix
{
	/// <summary>
	/// spend is 0, so it is the default of an unset StatsAction.
	/// </summary>
	public enum StatsAction
	{
		spend,
		set,
		earn
	};
	public struct QnA
	{
		public string message;
		public bool isQuery;
	};
	public struct Ranking
	{
		public int rank;
		public string nick;
		public long score;
		public bool isMe;
	};
	public struct PlayerInfo
	{
		public string pid;
		public string nick;
		public string pass;
		public string googleID;
		public string fbID;
		public int checkinRow;
		public int checkinTotal;
		public int checkinRewardO;
		public string checkinReward;
		public bool canCheckin;
		public int nextCheckin;
		public int friendCount;
	};
	public struct ExtraLevel
	{
		public string levelID;
		public string levelData;
		public float remainingSeconds;
		public int taken;
	};
	public struct Battle
	{
		public int id;
		public int friend;
		public int map;
		public string config;
		public string reward;
		public int xp;
	};
	public struct ExchangeRate
	{
		public string from;
		public string to;
		public int pay;
		public int receive;
		public string remarks;
	};
	public struct Mission
	{
		public int missionID;
		public string mName;
		public string objective;
		public int count;
		public int complete;
		public int xp;
		public int coin;
	};
	public struct Deck
	{
		public int id;
		public int hero;
		/// <summary>
		/// Because pets is an array inside a struct, copying a Deck copies only the reference, so
		/// both copies share and modify the same pets array.
		/// </summary>
		public int[] pets;
	};
	public enum MailAction
	{
		SetRead,
		Delete,
		CollectAttachment
	};
	public enum BuildAction
	{
		list,
		listReq,
		upgrade,
		destroy,
		cancel,
		complete,
		task,
		cxltask,
		comtask,
		collect
	};
	public enum AlchemyAction
	{
		list
	};
	public enum FriendAction
	{
		suggest,
		search,
		add,
		cxlAdd,
		confirm,
		delete
	};
	public enum ItemAction
	{
		list,
		listPrice,
		sell,
		buy,
		use
	};
	public enum PetAction
	{
		list,
		updateType,
		updateStatus,
		harvest
	};
	public enum TrophyAction
	{
		listDef,
		listAchieve,
		collect
	};
	public delegate void ZallaDexLootCallback (string err, string message, ElbeTix.Reward reward);
	public delegate void ZallaDexFbInviteCallback (string err, string[] friends);
	public delegate void ZallaDexPictureCallback (string err, UnityEngine.Texture2D pic);
	public delegate void ZallaDexProfileCallback (string err, string message);
}
