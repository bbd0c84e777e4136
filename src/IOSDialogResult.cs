/// <summary>
/// IOS dialog result.
/// </summary>
public enum IOSDialogResult
{
	/// <summary>
	/// YES.
	/// </summary>
	YES,
	
	/// <summary>
	/// No.
	/// </summary>
	NO,
	
	/// <summary>
	/// Rated.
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
