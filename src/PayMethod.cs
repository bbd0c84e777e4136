/// <summary>
/// In game currency.
/// </summary>
public enum InGameCurrency{
	/// <summary>
	/// Only coin is set explicitly; later members count up from it, so gem is 2 and tickG is 5.
	/// </summary>
	coin = 0,
	credit,
	gem,
	tickC,
	tickR,
	tickG,
}

/// <summary>
/// Limit state.
/// </summary>
public enum LimitState
{
	None,
	Count,
	Time
};

/// <summary>
/// Sale state.
/// </summary>
public enum SaleState
{
	OnSale,
	SaleOut,
	IsBuy,
	NoSale
};

/// <summary>
/// Reward type.
/// </summary>
public enum RewardType{
	currency = 0,
	item,
	pet
};
