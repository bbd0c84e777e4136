/// <summary>
/// enum of mall panel
/// </summary>
public enum MallItemType
{
	/// <summary>
	/// ALL is first, so an unset MallItemType field reads as ALL.
	/// </summary>
	ALL,
	Coin,
	Stone,
	Desk,
	Flower,
	Title,
	ExpUP,
	GoldUp,
};
