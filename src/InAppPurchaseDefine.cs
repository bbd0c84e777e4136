/// <summary>
/// In app purchase state.
/// </summary>
public enum InAppPurchaseState
{
	/// <summary>
	/// The purchased state.
	/// </summary>
	Purchased = 0,
	
	/// <summary>
	/// The failed state.
	/// </summary>
	Failed = 1,
	
	/// <summary>
	/// The deferred state.
	/// </summary>
	Deferred = 2,
	
	/// <summary>
	/// The restored state.
	/// </summary>
	Restored = 3
};

/// <summary>
/// In app type for iOS.
/// </summary>
public enum ISN_InAppType
{
	/// <summary>
	/// The consumable.
	/// </summary>
	Consumable 	= 0,

	/// <summary>
	/// The 'non consumable'.
	/// </summary>
	NonConsumable = 1
}
