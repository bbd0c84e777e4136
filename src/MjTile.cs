/*
 * Represents a tile as an integer value and derives its face, suit, name and sprite from that
 * value. Implicit conversions let tiles and ints be used in place of each other.
 */
using System.Collections.Generic;
using UnityEngine;

public struct MjTile : System.IComparable<MjTile>
{
	/// <summary>
	/// Values 1–136 map four at a time to faces 0–33, so each such face has four copies. Values
	/// 137–144 map one each to faces 34–41, and 0 maps to 999.
	/// </summary>
	public static Dictionary<int, int> faceDict = new Dictionary<int, int>()
	{
		{0, 999},
		{1, 0}, {2, 0}, {3, 0}, {4, 0},
		{5, 1}, {6, 1}, {7, 1}, {8, 1},
		{9, 2}, {10, 2}, {11, 2}, {12, 2},
		{13, 3}, {14, 3}, {15, 3}, {16, 3},
		{17, 4}, {18, 4}, {19, 4}, {20, 4},
		{21, 5}, {22, 5}, {23, 5}, {24, 5},
		{25, 6}, {26, 6}, {27, 6}, {28, 6},
		{29, 7}, {30, 7}, {31, 7}, {32, 7},
		{33, 8}, {34, 8}, {35, 8}, {36, 8},
		{37, 9}, {38, 9}, {39, 9}, {40, 9},
		{41, 10}, {42, 10}, {43, 10}, {44, 10},
		{45, 11}, {46, 11}, {47, 11}, {48, 11},
		{49, 12}, {50, 12}, {51, 12}, {52, 12},
		{53, 13}, {54, 13}, {55, 13}, {56, 13},
		{57, 14}, {58, 14}, {59, 14}, {60, 14},
		{61, 15}, {62, 15}, {63, 15}, {64, 15},
		{65, 16}, {66, 16}, {67, 16}, {68, 16},
		{69, 17}, {70, 17}, {71, 17}, {72, 17},
		{73, 18}, {74, 18}, {75, 18}, {76, 18},
		{77, 19}, {78, 19}, {79, 19}, {80, 19},
		{81, 20}, {82, 20}, {83, 20}, {84, 20},
		{85, 21}, {86, 21}, {87, 21}, {88, 21},
		{89, 22}, {90, 22}, {91, 22}, {92, 22},
		{93, 23}, {94, 23}, {95, 23}, {96, 23},
		{97, 24}, {98, 24}, {99, 24}, {100, 24},
		{101, 25}, {102, 25}, {103, 25}, {104, 25},
		{105, 26}, {106, 26}, {107, 26}, {108, 26},
		{109, 27}, {110, 27}, {111, 27}, {112, 27},
		{113, 28}, {114, 28}, {115, 28}, {116, 28},
		{117, 29}, {118, 29}, {119, 29}, {120, 29},
		{121, 30}, {122, 30}, {123, 30}, {124, 30},
		{125, 31}, {126, 31}, {127, 31}, {128, 31},
		{129, 32}, {130, 32}, {131, 32}, {132, 32},
		{133, 33}, {134, 33}, {135, 33}, {136, 33},
		{137, 34}, {138, 35}, {139, 36}, {140, 37}, {141, 38}, {142, 39}, {143, 40}, {144, 41},
	};

	/// <summary>
	/// Indexed by face: 0–8, 9–17 and 18–26 are the three numbered suits, 27–33 are honours, and
	/// 34–41 are flowers.
	/// </summary>
	public static string[] LogName = new string[]
	{
		"一萬", "二萬", "三萬", "四萬", "五萬", "六萬", "七萬", "八萬", "九萬",
		"1索", "2索", "3索", "4索", "5索", "6索", "7索", "8索", "9索",
		"1筒", "2筒", "3筒", "4筒", "5筒", "6筒", "7筒", "8筒", "9筒",
		"東", "南", "西", "北", "中", "發", "白",
		"花1", "花2", "花3", "花4", "花A", "花B", "花C", "花D"
	};

	public int value;

	/// <summary>
	/// The values of the eight flower tiles: seasons 1-4, then flowers A-D.
	/// </summary>
	public const int z_F1 = 137, z_F2 = 138, z_F3 = 139, z_F4 = 140, z_F5 = 141, z_F6 = 142, z_F7 = 143, z_F8 = 144;

	/// <summary>
	/// Throws KeyNotFoundException for values outside 0–144.
	/// </summary>
	public int face { get { return faceDict[value]; } }

	public Sprite sprite { get { return TileSprite.instance.sprites[face]; } }

	public string log { get { return LogName[face]; } }

	/// <summary>
	/// Value 0 also counts as a character here, although suit returns -1 for it.
	/// </summary>
	public bool isCharacter { get { return value <= 36; } }

	public bool isBamboo { get { return (value >= 37 && value <= 72); } }

	public bool isCircle { get { return (value >= 73 && value <= 108); } }

	public bool isWind { get { return (value >= 109 && value <= 136); } }

	public bool isFlower { get { return (value >= 137); } }

	/// <summary>
	/// For example, value 40 gives 1 and 137 gives 4, and any value from 137 up gives 4.
	/// </summary>
	public int suit
	{
		get
		{
			if(value == 0) return -1;
			if(value < 37) return 0;
			if(value < 73) return 1;
			if(value < 109) return 2;
			if(value < 137) return 3;
			return 4;
		}
	}

	public MjTile(int _value)
	{
		value = _value;
	}

	/// <summary>
	/// Each step adds four to the value, which moves the face by one. Value 5 (face 1) shifted by 1
	/// gives 9 (face 2). Suit edges are not checked, so value 33 (face 8) shifted by 1 becomes face
	/// 9.
	/// </summary>
	public MjTile shift(int _value)
	{
		return new MjTile(value + _value * 4);
	}

	/// <summary>
	/// Value 0 is ranked as 256, so it sorts after every real tile.
	/// </summary>
	public int CompareTo(MjTile other)
	{
		int val1 = (value == 0 ? 256 : value);
		int val2 = (other.value == 0 ? 256 : other.value);
		return val1 - val2;
	}

	/// <summary>
	/// Flowers never match, not even with each other.
	/// </summary>
	public bool isSameType(MjTile other)
	{
		return	(isCharacter && other.isCharacter)
			||	(isBamboo && other.isBamboo)
			||	(isCircle && other.isCircle)
			||	(isWind && other.isWind);
	}

	public static implicit operator MjTile(int _val)
	{
		return new MjTile(_val);
	}

	public static implicit operator int(MjTile _tile)
	{
		return _tile.value;
	}
}
