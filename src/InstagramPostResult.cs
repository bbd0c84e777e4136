/// <summary>
/// Instagram post result.
/// </summary>
public enum InstagramPostResult 
{
	/// <summary>
	/// Instagram posting complete.
	/// </summary>
	RESULT_OK,
	
	/// <summary>
	/// Instagram not installed.
	/// </summary>
	NO_APPLICATION_INSTALLED,
	
	/// <summary>
	/// The user cancelled.
	/// </summary>
	USER_CANCELLED,
	
	/// <summary>
	/// The system version error.
	/// </summary>
	SYSTEM_VERSION_ERROR,

	/// <summary>
	/// The internal exception.
	/// </summary>
	INTERNAL_EXCEPTION
}
