/*
 * Holds a list of tile groups built up while a hand is split into sets, along with counters for
 * pairs and leftover single tiles. Construct it with MjAiSet(bool), because default(MjAiSet)
 * leaves the list null. AddClone gives each search branch its own list, which holds the same group
 * arrays.
 */
using System.Collections.Generic;

public struct MjAiSet
{
	List<MjTile[]> sets;

	public bool deadPair;
	public bool hasPair;
	public int single;

	public MjTile[] this[int idx]
	{
		get { return sets[idx]; }
	}

	public int Count { get { return sets.Count; } }

	/// <summary>
	/// Groups of three with different first two faces count as straights, and groups with equal
	/// faces count as pongs.
	/// </summary>
	public bool hasStraight
	{
		get
		{
			for(int i = 0; i < sets.Count; i ++)
			{
				if(sets[i].Length == 3 && sets[i][0].face != sets[i][1].face) return true;
			}
			return false;
		}
	}

	public bool hasPong
	{
		get
		{
			for(int i = 0; i < sets.Count; i ++)
			{
				if(sets[i].Length == 3 && sets[i][0].face == sets[i][1].face) return true;
			}
			return false;
		}
	}

	/// <summary>
	/// The argument is ignored. The constructor only ensures the list exists and the counters start
	/// empty.
	/// </summary>
	public MjAiSet(bool unused)
	{
		sets = new List<MjTile[]>();
		deadPair = false;
		hasPair = false;
		single = 0;
	}

	public void Add(MjTile[] element)
	{
		sets.Add(element);
	}

	/// <summary>
	/// A pair value of 1 sets hasPair, 2 also sets deadPair, and -1 adds one to single. For
	/// example, pair=2 on a set with single=1 gives hasPair and deadPair both true, with single
	/// still 1.
	/// </summary>
	public MjAiSet AddClone(MjTile[] newSet, int pair = 0)
	{
		MjAiSet set = new MjAiSet(true);
		for(int i = 0; i < sets.Count; i ++)
		{
			set.Add(sets[i]);
		}
		set.Add(newSet);
		set.hasPair = hasPair;
		set.deadPair = deadPair;
		set.single = single;
		if(pair > 0)
		{
			set.hasPair = true;
			if(pair == 2) set.deadPair = true;
		}
		else if(pair == -1)
		{
			set.single ++;
		}
		return set;

	}
}
