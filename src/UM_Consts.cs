/// <summary>
/// IOS ad engine oprions.
/// </summary>
public enum UM_IOSAdEngineOprions
{
	/// <summary>
	/// The iA d_ ap p_ network.
	/// </summary>
	iAdAppNetwork,
	
	/// <summary>
	/// The google m_ mobil e_ ad.
	/// </summary>
	GoogleMobileAd
}

/// <summary>
/// GoogleMobileAd is its only member and, being value 0, also the default of any unset
/// UM_WP8AdEngineOprions field.
/// </summary>
public enum UM_WP8AdEngineOprions
{
	GoogleMobileAd
}

/// <summary>
/// Gravity.
/// </summary>
public enum iAdGravity {
	/// <summary>
	/// The top.
	/// </summary>
	TOP,
	
	/// <summary>
	/// The bottom.
	/// </summary>
	BOTTOM
}
