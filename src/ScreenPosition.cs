/// <summary>
/// Nine three-by-three screen grid positions, row by row from UpperLeft.
/// </summary>
public enum ScreenPosition
{
	UpperLeft,
    UpperMiddle,
    UpperRight,
    Left ,
    Middle,
    Right ,
    LowerLeft ,
    LowerMiddle ,
    LowerRight ,
};
