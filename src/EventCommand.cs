/// <summary>
/// Declares ShepardEvent, a parameterless callback with no return value.
/// </summary>
public delegate void ShepardEvent();
