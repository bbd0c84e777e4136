/// <summary>
/// U m_ t b m_ match status.
/// </summary>
public enum UM_TBM_MatchStatus {
	/// <summary>
	/// The unknown.
	/// </summary>
	Unknown = 0,
	
	/// <summary>
	/// The active.
	/// </summary>
	Active = 1,
	
	/// <summary>
	/// The ended.
	/// </summary>
	Ended = 2,
	
	/// <summary>
	/// The matching.
	/// </summary>
	Matching = 3,
}

/// <summary>
/// U m_ t b m_ outcome.
/// </summary>
public enum UM_TBM_Outcome {
	/// <summary>
	/// None.
	/// </summary>
	None = 0,
	
	/// <summary>
	/// Won.
	/// </summary>
	Won = 1,
	
	/// <summary>
	/// Lost.
	/// </summary>
	Lost = 2,
	
	/// <summary>
	/// Tied.
	/// </summary>
	Tied = 3,
	
	/// <summary>
	/// Disconnected.
	/// </summary>
	Disconnected = 4,
}

/// <summary>
/// U m_ t b m_ participant status.
/// </summary>
public enum UM_TBM_ParticipantStatus {
	/// <summary>
	/// The unknown.
	/// </summary>
	Unknown = 0,
	
	/// <summary>
	/// The invited.
	/// </summary>
	Invited = 1,
	
	/// <summary>
	/// The declined.
	/// </summary>
	Declined = 2,
	
	/// <summary>
	/// The active.
	/// </summary>
	Active = 4,
	
	/// <summary>
	/// The done.
	/// </summary>
	Done = 5,
}
