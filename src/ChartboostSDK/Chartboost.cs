namespace ChartboostSDK
{
	/// <summary>
	/// Status bar behavior.
	/// </summary>
	public enum CBStatusBarBehavior
	{
		/// <summary>
		/// Ignore the status bar.  The SDK will do nothing with the status bar.  This is the behavior you might want
		/// if you have disabled the status bar entirely in your Info.plist.
		/// </summary>
		Ignore,
		
		/// <summary>
		/// Respect the status bar with a fade only (no translation).  The SDK will hide the status bar with a fade animation
		/// when interstitials are displayed, and re-show the status bar after they are dismissed.  This is the recommended
		/// behavior for iOS 6 and lower if you are using the status bar.
		/// </summary>
		RespectButtons,
		
		/// <summary>
		/// Respect the status bar with a fade and translation.  The SDK will slide the status bar up and hide it
		/// with a fade animation when interstitials are displayed, and then show it with a fade and slide down
		/// animation after they are dismissed.  This is the recommended behavior for iOS 7 and above.
		/// </summary>
		Respect,
	}

	/// <summary>
	/// Chartboost click error codes.
	/// </summary>
	public enum CBClickError
	{
		/// <summary>
		/// Generic uri error: the click URL was incorrectly formatted.
		/// </summary>
		UriInvalid,
		
		/// <summary>
		/// The URI scheme is not supported.  The URI scheme is either non-native (ie. not App Store, Twitter, Facebook or HTTP(S)),
		/// or you have not included the required framework into your project (ie. StoreKit, twitter, or facebook), or your device does not
		/// support the URI.  The simulator does not support store URIs and will always return this error.
		/// </summary>
		UriUnrecognized,
		
		/// <summary>
		/// Age Gate failed.
		/// </summary>
		AgeGateFailure,

		/// <summary>
		/// Chartboost SDK internal error.
		/// </summary>
		Internal
	}

	/// <summary>
	/// Chartboost level types used in level tracking.
	/// </summary>
	public enum CBLevelType
	{
		/// <summary>
		/// Use for games that have a highest level.
		/// </summary>
		HIGHEST_LEVEL_REACHED = 1,
		
		/// <summary>
		/// Use for exploration-style games to represent exploring a new area.
		/// </summary>
		CURRENT_AREA,
		
		/// <summary>
		/// Use for RPG style games that go up in numeric levels.
		/// </summary>
		CHARACTER_LEVEL,
		
		/// <summary>
		/// Use for any other style games that have sequential levels.
		/// </summary>
		OTHER_SEQUENTIAL,
		
		/// <summary>
		/// Use for any other type of event that you'd like to track.
		/// </summary>
		OTHER_NONSEQUENTIAL
	}
}
