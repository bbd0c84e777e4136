/// <summary>
/// Lists which button closed a native alert, or CLOSED; YES is 0 and thus the default value.
/// </summary>
public enum MNDialogResult
{
	/// <summary>
	/// Yes button was clicked.
	/// </summary>
	YES,
	
	/// <summary>
	/// No button was clicked.
	/// </summary>
	NO,
	
	/// <summary>
	/// Rate button was clicked.
	/// </summary>
	RATED,
	
	/// <summary>
	/// Later button was clicked.
	/// </summary>
	REMIND,
	
	/// <summary>
	/// Never button was clicked.
	/// </summary>
	DECLINED,
	
	/// <summary>
	/// Alert dialog was closed
	/// </summary>
	CLOSED
}
