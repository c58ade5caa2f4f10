/*
 * Compile-time string identifiers: one leaderboard for each level from 1 to 100, plus five
 * reach-level achievements for levels 10, 20, 30, 40 and 50. Every value is its constant's name in
 * upper case followed by _ID, and no two values repeat. Because they are const, the strings are
 * copied into calling code at compile time, so a changed value reaches other assemblies only after
 * they are rebuilt. Being const also lets them serve as switch case labels and attribute
 * arguments.
 */
using UnityEngine;


/// <summary>
/// The class is static, so it cannot be instantiated; callers read each constant directly as
/// LeaderboardIds plus the constant name.
/// </summary>
public static class LeaderboardIds
{
	/// <summary>
	/// Declaration order is not numeric: levels 20 to 39 come first and the achievements sit
	/// between blocks, so find a constant by name, not by position.
	/// </summary>
	public const string leaderboard_level_20 = "LEADERBOARD_LEVEL_20_ID";
	public const string leaderboard_level_21 = "LEADERBOARD_LEVEL_21_ID";
	public const string leaderboard_level_22 = "LEADERBOARD_LEVEL_22_ID";
	public const string leaderboard_level_23 = "LEADERBOARD_LEVEL_23_ID";
	public const string leaderboard_level_24 = "LEADERBOARD_LEVEL_24_ID";
	public const string leaderboard_level_25 = "LEADERBOARD_LEVEL_25_ID";
	public const string leaderboard_level_26 = "LEADERBOARD_LEVEL_26_ID";
	public const string leaderboard_level_27 = "LEADERBOARD_LEVEL_27_ID";
	public const string leaderboard_level_28 = "LEADERBOARD_LEVEL_28_ID";
	public const string leaderboard_level_29 = "LEADERBOARD_LEVEL_29_ID";
	public const string leaderboard_level_30 = "LEADERBOARD_LEVEL_30_ID";
	public const string leaderboard_level_31 = "LEADERBOARD_LEVEL_31_ID";
	public const string leaderboard_level_32 = "LEADERBOARD_LEVEL_32_ID";
	public const string leaderboard_level_33 = "LEADERBOARD_LEVEL_33_ID";
	public const string leaderboard_level_34 = "LEADERBOARD_LEVEL_34_ID";
	public const string leaderboard_level_35 = "LEADERBOARD_LEVEL_35_ID";
	public const string leaderboard_level_36 = "LEADERBOARD_LEVEL_36_ID";
	public const string leaderboard_level_37 = "LEADERBOARD_LEVEL_37_ID";
	public const string leaderboard_level_38 = "LEADERBOARD_LEVEL_38_ID";
	public const string leaderboard_level_39 = "LEADERBOARD_LEVEL_39_ID";
	/// <summary>
	/// The level 10 achievement is placed after the level 39 leaderboard rather than beside the
	/// other achievements; reordering const declarations changes nothing at runtime.
	/// </summary>
	public const string achievement_reach_level_10 = "ACHIEVEMENT_REACH_LEVEL_10_ID";
	public const string leaderboard_level_40 = "LEADERBOARD_LEVEL_40_ID";
	public const string leaderboard_level_41 = "LEADERBOARD_LEVEL_41_ID";
	public const string leaderboard_level_42 = "LEADERBOARD_LEVEL_42_ID";
	public const string leaderboard_level_43 = "LEADERBOARD_LEVEL_43_ID";
	public const string leaderboard_level_44 = "LEADERBOARD_LEVEL_44_ID";
	public const string leaderboard_level_45 = "LEADERBOARD_LEVEL_45_ID";
	public const string leaderboard_level_46 = "LEADERBOARD_LEVEL_46_ID";
	public const string leaderboard_level_47 = "LEADERBOARD_LEVEL_47_ID";
	public const string leaderboard_level_48 = "LEADERBOARD_LEVEL_48_ID";
	public const string leaderboard_level_49 = "LEADERBOARD_LEVEL_49_ID";
	public const string achievement_reach_level_20 = "ACHIEVEMENT_REACH_LEVEL_20_ID";
	public const string leaderboard_level_50 = "LEADERBOARD_LEVEL_50_ID";
	public const string leaderboard_level_51 = "LEADERBOARD_LEVEL_51_ID";
	public const string leaderboard_level_52 = "LEADERBOARD_LEVEL_52_ID";
	public const string leaderboard_level_53 = "LEADERBOARD_LEVEL_53_ID";
	public const string leaderboard_level_54 = "LEADERBOARD_LEVEL_54_ID";
	public const string leaderboard_level_55 = "LEADERBOARD_LEVEL_55_ID";
	public const string leaderboard_level_56 = "LEADERBOARD_LEVEL_56_ID";
	public const string leaderboard_level_57 = "LEADERBOARD_LEVEL_57_ID";
	public const string leaderboard_level_58 = "LEADERBOARD_LEVEL_58_ID";
	public const string leaderboard_level_59 = "LEADERBOARD_LEVEL_59_ID";
	/// <summary>
	/// Levels 98, 99 and 93 appear here out of sequence, while 94 to 97 and 100 are declared near
	/// the end.
	/// </summary>
	public const string leaderboard_level_98 = "LEADERBOARD_LEVEL_98_ID";
	public const string leaderboard_level_99 = "LEADERBOARD_LEVEL_99_ID";
	public const string leaderboard_level_93 = "LEADERBOARD_LEVEL_93_ID";
	/// <summary>
	/// Single-digit levels carry no leading zero, so level 1 maps to LEADERBOARD_LEVEL_1_ID, not a
	/// zero-padded form.
	/// </summary>
	public const string leaderboard_level_1 = "LEADERBOARD_LEVEL_1_ID";
	public const string leaderboard_level_2 = "LEADERBOARD_LEVEL_2_ID";
	public const string leaderboard_level_3 = "LEADERBOARD_LEVEL_3_ID";
	public const string leaderboard_level_4 = "LEADERBOARD_LEVEL_4_ID";
	public const string leaderboard_level_5 = "LEADERBOARD_LEVEL_5_ID";
	public const string leaderboard_level_6 = "LEADERBOARD_LEVEL_6_ID";
	public const string leaderboard_level_7 = "LEADERBOARD_LEVEL_7_ID";
	public const string leaderboard_level_8 = "LEADERBOARD_LEVEL_8_ID";
	public const string leaderboard_level_9 = "LEADERBOARD_LEVEL_9_ID";
	/// <summary>
	/// The level 30 achievement falls between the single-digit block and levels 60 to 69.
	/// </summary>
	public const string achievement_reach_level_30 = "ACHIEVEMENT_REACH_LEVEL_30_ID";
	public const string leaderboard_level_60 = "LEADERBOARD_LEVEL_60_ID";
	public const string leaderboard_level_61 = "LEADERBOARD_LEVEL_61_ID";
	public const string leaderboard_level_62 = "LEADERBOARD_LEVEL_62_ID";
	public const string leaderboard_level_63 = "LEADERBOARD_LEVEL_63_ID";
	public const string leaderboard_level_64 = "LEADERBOARD_LEVEL_64_ID";
	public const string leaderboard_level_65 = "LEADERBOARD_LEVEL_65_ID";
	public const string leaderboard_level_66 = "LEADERBOARD_LEVEL_66_ID";
	public const string leaderboard_level_67 = "LEADERBOARD_LEVEL_67_ID";
	public const string leaderboard_level_68 = "LEADERBOARD_LEVEL_68_ID";
	public const string leaderboard_level_69 = "LEADERBOARD_LEVEL_69_ID";
	/// <summary>
	/// This comes after levels 60 to 69; the block of 70s that follows stops at 78.
	/// </summary>
	public const string achievement_reach_level_40 = "ACHIEVEMENT_REACH_LEVEL_40_ID";
	public const string leaderboard_level_70 = "LEADERBOARD_LEVEL_70_ID";
	public const string leaderboard_level_71 = "LEADERBOARD_LEVEL_71_ID";
	public const string leaderboard_level_72 = "LEADERBOARD_LEVEL_72_ID";
	public const string leaderboard_level_73 = "LEADERBOARD_LEVEL_73_ID";
	public const string leaderboard_level_74 = "LEADERBOARD_LEVEL_74_ID";
	public const string leaderboard_level_75 = "LEADERBOARD_LEVEL_75_ID";
	public const string leaderboard_level_76 = "LEADERBOARD_LEVEL_76_ID";
	public const string leaderboard_level_77 = "LEADERBOARD_LEVEL_77_ID";
	public const string leaderboard_level_78 = "LEADERBOARD_LEVEL_78_ID";
	/// <summary>
	/// The level 50 achievement splits the 70s, sitting between levels 78 and 79.
	/// </summary>
	public const string achievement_reach_level_50 = "ACHIEVEMENT_REACH_LEVEL_50_ID";
	/// <summary>
	/// Levels 79 to 92 follow here without gaps.
	/// </summary>
	public const string leaderboard_level_79 = "LEADERBOARD_LEVEL_79_ID";
	public const string leaderboard_level_80 = "LEADERBOARD_LEVEL_80_ID";
	public const string leaderboard_level_81 = "LEADERBOARD_LEVEL_81_ID";
	public const string leaderboard_level_82 = "LEADERBOARD_LEVEL_82_ID";
	public const string leaderboard_level_83 = "LEADERBOARD_LEVEL_83_ID";
	public const string leaderboard_level_84 = "LEADERBOARD_LEVEL_84_ID";
	public const string leaderboard_level_85 = "LEADERBOARD_LEVEL_85_ID";
	public const string leaderboard_level_86 = "LEADERBOARD_LEVEL_86_ID";
	public const string leaderboard_level_87 = "LEADERBOARD_LEVEL_87_ID";
	public const string leaderboard_level_88 = "LEADERBOARD_LEVEL_88_ID";
	public const string leaderboard_level_89 = "LEADERBOARD_LEVEL_89_ID";
	public const string leaderboard_level_90 = "LEADERBOARD_LEVEL_90_ID";
	public const string leaderboard_level_91 = "LEADERBOARD_LEVEL_91_ID";
	public const string leaderboard_level_92 = "LEADERBOARD_LEVEL_92_ID";
	/// <summary>
	/// Levels 10 to 19 are declared here, after 92, and together with the blocks above and below
	/// they complete the run from 1 to 100.
	/// </summary>
	public const string leaderboard_level_10 = "LEADERBOARD_LEVEL_10_ID";
	public const string leaderboard_level_11 = "LEADERBOARD_LEVEL_11_ID";
	public const string leaderboard_level_12 = "LEADERBOARD_LEVEL_12_ID";
	public const string leaderboard_level_13 = "LEADERBOARD_LEVEL_13_ID";
	public const string leaderboard_level_14 = "LEADERBOARD_LEVEL_14_ID";
	public const string leaderboard_level_15 = "LEADERBOARD_LEVEL_15_ID";
	public const string leaderboard_level_16 = "LEADERBOARD_LEVEL_16_ID";
	public const string leaderboard_level_17 = "LEADERBOARD_LEVEL_17_ID";
	public const string leaderboard_level_18 = "LEADERBOARD_LEVEL_18_ID";
	public const string leaderboard_level_19 = "LEADERBOARD_LEVEL_19_ID";
	/// <summary>
	/// These are 96, 97, 94 and 95 in that order; together with 93, 98 and 99 above, they fill 93
	/// to 99.
	/// </summary>
	public const string leaderboard_level_96 = "LEADERBOARD_LEVEL_96_ID";
	public const string leaderboard_level_97 = "LEADERBOARD_LEVEL_97_ID";
	public const string leaderboard_level_94 = "LEADERBOARD_LEVEL_94_ID";
	public const string leaderboard_level_95 = "LEADERBOARD_LEVEL_95_ID";
	/// <summary>
	/// Level 100 is declared last; a new level needs its own constant, because the class offers no
	/// lookup by level number.
	/// </summary>
	public const string leaderboard_level_100 = "LEADERBOARD_LEVEL_100_ID";

}
