/// <summary>
/// Score type
/// </summary>
public enum UM_CollectionType {
	/// <summary>
	/// GLOBAL is declared first but FRIENDS is 0, so FRIENDS is the default.
	/// </summary>
	GLOBAL = 1,
	FRIENDS = 0
}

/// <summary>
/// Score time span.
/// </summary>
public enum UM_TimeSpan {
	ALL_TIME = 2,
	WEEK = 1,
	TODAY = 0
}
