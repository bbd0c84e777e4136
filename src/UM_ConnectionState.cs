/// <summary>
/// State of room client
/// </summary>
public enum UM_ConnectionState {
	/// <summary>
	/// UNDEFINED is 0, so it is the default of an unset field.
	/// </summary>
	UNDEFINED, 
	CONNECTING, 
	CONNECTED, 
	DISCONNECTED
}
