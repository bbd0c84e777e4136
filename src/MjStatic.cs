/*
 * Extension helpers on tile arrays for hand search: find a face, drop tiles by index, copy a tail,
 * and list the faces that complete a two-tile partial group.
 */
using System;

public static class MjStatic
{
	public static int FindIndexOfFace(this MjTile[] list, int face, int start = 0)
	{
		for(int i = start; i < list.Length; i ++)
		{
			if(list[i].face == face) return i;
		}
		return -1;
	}

	public static MjTile[] ChopList(this MjTile[] list, int[] toRemove)
	{
		// The result is sized assuming toRemove holds distinct indices inside the list. Duplicates
		// or out-of-range indices make the array too short, and filling it then throws.
		MjTile[] chopped = new MjTile[list.Length - toRemove.Length];
		int idx = 0;
		for(int i = 0; i < list.Length; i ++)
		{
			if(!Array.Exists<int>(toRemove, element => element == i))
			{
				chopped[idx] = list[i];
				idx ++;
			}
		}
		return chopped;
	}

	public static MjTile[] CloneList(this MjTile[] list, int start)
	{
		MjTile[] clone = new MjTile[list.Length - start];
		for(int i = start; i < list.Length; i ++)
		{
			clone[i - start] = list[i];
		}
		return clone;
	}

	/// <summary>
	/// Expects two sorted tiles from one suit. Faces 3,5 give 4, and faces 0,1 give 2. Faces 7,8
	/// (first face %9 is 7) give 6. Faces 3,4 give 2 and 5.
	/// </summary>
	public static int[] CallingFace(this MjTile[] list)
	{
		if(list[0].face == list[1].face) return new int[]{list[0].face};
		if(list[0].face + 2 == list[1].face) return new int[]{list[0].face + 1};
		if(list[0].face % 9 == 0) return new int[]{list[0].face + 2};
		if(list[0].face % 9 == 7) return new int[]{list[0].face - 1};
		return new int[]{list[0].face - 1, list[0].face + 2};
	}
}
