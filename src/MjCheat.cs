/// <summary>
/// Holds a percent, a type, and minimum and maximum bounds for type, wind and pair.
/// </summary>
public struct MjCheat
{
	public float percent;
	public int type;
	public int typeMin;
	public int typeMax;
	public int windMin;
	public int windMax;
	public int pairMin;
	public int pairMax;
}
