/// <summary>
/// Picker mode.
/// </summary>
public enum IOSDateTimePickerMode {
	/// <summary>
	/// The time.
	/// </summary>
	Time = 1,
	
	/// <summary>
	/// The date.
	/// </summary>
	Date = 2,
	
	/// <summary>
	/// The date and time.
	/// </summary>
	DateAndTime = 3,
	
	/// <summary>
	/// The countdown timer.
	/// </summary>
	CountdownTimer = 4
};
