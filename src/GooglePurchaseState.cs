/// <summary>
/// Lists Google purchase outcomes; PURCHASED is 0 and so the default value.
/// </summary>
public enum GooglePurchaseState
{
	/// <summary>
	/// The purchase completed
	/// </summary>
	PURCHASED,
	
	/// <summary>
	/// A user cancelled
	/// </summary>
	CANCELED,
	
	/// <summary>
	/// Google refunded
	/// </summary>
	REFUNDED
}
