/// <summary>
/// Enums for Game Center leaderboards, invitations, match data delivery, match types, photo sizes,
/// connection states, and turn-based results and statuses.
/// </summary>
public enum GK_CollectionType {
	/// <summary>
	/// The explicit numbers put FRIENDS at 0 and GLOBAL at 1, so the listed order is not the value
	/// order.
	/// </summary>
	GLOBAL = 1,
	FRIENDS = 0
}

public enum GK_InviteRecipientResponse {
	Accepted,
	Declined,
	Failed,
	Incompatible,
	UnableToConnect,
	NoAnswer
}

public enum GK_MatchSendDataMode {
	RELIABLE,
	UNRELIABLE
}

public enum GK_MatchType {
	TurnBased,
	RealTime
}

public enum GK_PhotoSize {
	GKPhotoSizeSmall,
	GKPhotoSizeNormal
}

public enum GK_PlayerConnectionState {
	Unknown,
	Connected,
	Disconnected
}

/// <summary>
/// TODAY is 0, WEEK is 1 and ALL_TIME is 2, whatever the listed order.
/// </summary>
public enum GK_TimeSpan {
	ALL_TIME = 2,
	WEEK = 1,
	TODAY = 0
}

public enum GK_TurnBasedMatchOutcome {
	None,
	Quit,
	Won,
	Lost,
	Tied,
	TimeExpired,
	First,
	Second,
	Third,
	Fourth
}

public enum GK_TurnBasedMatchStatus {
	Unknown,
	Open,
	Ended,
	Matching
}

public enum GK_TurnBasedParticipantStatus {
	Unknown,
	Invited,
	Declined,
	Matching,
	Active,
	Done
}
