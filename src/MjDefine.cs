/// <summary>
/// Declares three enums: replay identifiers, eighty-eight sequentially numbered achievement
/// identifiers, and the three leaderboard scopes. None sets explicit values, so each member's value
/// is its zero-based position; for example tut1 is 0, achievement_001 is 0 and achievement_088 is
/// 87.
/// </summary>
public enum ReplayEnum
{
	tut1,
	tut2,
	tut3,
	tut4,
	tut5,
	tut6,
	questlog,
};

/// <summary>
/// Member order fixes the numeric values, so inserting an entry anywhere but the end shifts every
/// later achievement by one, and any stored or cast integer would then name a different
/// achievement.
/// </summary>
public enum TrophyEnum
{
	achievement_001,
	achievement_002,
	achievement_003,
	achievement_004,
	achievement_005,
	achievement_006,
	achievement_007,
	achievement_008,
	achievement_009,
	achievement_010,
	achievement_011,
	achievement_012,
	achievement_013,
	achievement_014,
	achievement_015,
	achievement_016,
	achievement_017,
	achievement_018,
	achievement_019,
	achievement_020,
	achievement_021,
	achievement_022,
	achievement_023,
	achievement_024,
	achievement_025,
	achievement_026,
	achievement_027,
	achievement_028,
	achievement_029,
	achievement_030,
	achievement_031,
	achievement_032,
	achievement_033,
	achievement_034,
	achievement_035,
	achievement_036,
	achievement_037,
	achievement_038,
	achievement_039,
	achievement_040,
	achievement_041,
	achievement_042,
	achievement_043,
	achievement_044,
	achievement_045,
	achievement_046,
	achievement_047,
	achievement_048,
	achievement_049,
	achievement_050,
	achievement_051,
	achievement_052,
	achievement_053,
	achievement_054,
	achievement_055,
	achievement_056,
	achievement_057,
	achievement_058,
	achievement_059,
	achievement_060,
	achievement_061,
	achievement_062,
	achievement_063,
	achievement_064,
	achievement_065,
	achievement_066,
	achievement_067,
	achievement_068,
	achievement_069,
	achievement_070,
	achievement_071,
	achievement_072,
	achievement_073,
	achievement_074,
	achievement_075,
	achievement_076,
	achievement_077,
	achievement_078,
	achievement_079,
	achievement_080,
	achievement_081,
	achievement_082,
	achievement_083,
	achievement_084,
	achievement_085,
	achievement_086,
	achievement_087,
	achievement_088,
};

/// <summary>
/// friend is 0, so it is the default of an unset leaderboardType field.
/// </summary>
public enum leaderboardType
{
	friend,
	me,
	top,
};
