/// <summary>
/// WP8 purchase codes.
/// </summary>
public enum WP8PurchaseCodes
{
	/// <summary>
	/// The succeeded.
	/// </summary>
	Succeeded,
	
	/// <summary>
	/// The already purchased.
	/// </summary>
	AlreadyPurchased,
	
	/// <summary>
	/// The not fulfilled.
	/// </summary>
	NotFulfilled,
	
	/// <summary>
	/// The not purchased.
	/// </summary>
	NotPurchased
}

/// <summary>
/// WP8 consume codes.
/// </summary>
public enum WP8ConsumeCodes
{
	/// <summary>
	/// The succeeded.
	/// </summary>
	Succeeded,
	
	/// <summary>
	/// The nothing to fulfill.
	/// </summary>
	NothingToFulfill,
	
	/// <summary>
	/// The purchase pending.
	/// </summary>
	PurchasePending,
	
	/// <summary>
	/// The purchase reverted.
	/// </summary>
	PurchaseReverted,
	
	/// <summary>
	/// The server error.
	/// </summary>
	ServerError	
}

/// <summary>
/// U m_ wp8 purchase product type.
/// </summary>
public enum WP8PurchaseProductType {
	/// <summary>
	/// Consumable.
	/// </summary>
	Consumable,
	
	/// <summary>
	/// Durable.
	/// </summary>
	Durable
}

/// <summary>
/// WP8 dialog result.
/// </summary>
public enum WP8DialogResult
{
	/// <summary>
	/// YES.
	/// </summary>
	YES,
	
	/// <summary>
	/// N o.
	/// </summary>
	NO,
	
	/// <summary>
	/// RATED.
	/// </summary>
	RATED,
	
	/// <summary>
	/// Remind.
	/// </summary>
	REMIND,
	
	/// <summary>
	/// Declined.
	/// </summary>
	DECLINED,
}
