/// <summary>
/// State of room client
/// </summary>
public enum MNT_RoomState 
{
	/// <summary>
	/// EMPTY is 0, so a room state that was never set reads as EMPTY.
	/// </summary>
	EMPTY, 
	CREATED, 
	CONNECTED, 
	GAME_STARTED,
	CLOSED
}

/// <summary>
/// State of client in room
/// </summary>
public enum MNT_PlayerState {
	Connecting,
	Connected,
	Disconnected
}

/// <summary>
/// Type of transport layer
/// </summary>
public enum MNT_DataType {
	Reliable, 
	Unreliable
}

/// <summary>
/// Connection type of transport layer
/// </summary>
public enum MNT_ConnectionType {
	Bluetooth, 
	WiFi
}

/// <summary>
/// Type of host
/// </summary>
public enum MNT_PeerType {
	/// <summary>
	/// NotDefined is 0, so an unset MNT_PeerType is neither Client nor Server.
	/// </summary>
	NotDefined,
	Client,
	Server,
}
