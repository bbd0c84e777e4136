/*
 * Result of TouchBackground.CloseWalkable: a position and whether a clear spot was found.
 */
using UnityEngine;

public struct Walkable 
{
	public bool canWalk;
	public Vector3 position;

	public Walkable(bool c, Vector3 p)
	{
		canWalk = c;
		position = p;
	}
}
