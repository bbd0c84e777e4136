/// <summary>
/// Timer event
/// </summary>
public delegate void timerEvent(float time);
