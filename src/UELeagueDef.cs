/*
 * Static lookup tables and constants for leagues: UELeagueDetail.GetDefaultSetting reads
 * LEAGUE_RIGTH_DICT to build default caste permissions, and UELeagueDetail.DoHaveRight tests
 * server right words against LEAGUE_RIGHT_MASK.
 */
using UnityEngine;

public class UELeagueDef
{
    /// <summary>
    /// One row per right: column 0 is the right index, and caste j gets the right by default when
    /// column 2 &lt;= j &lt;= column 1; row 1, {1, 5, 2}, grants castes 2 through 5.
    /// </summary>
    public static int[,] LEAGUE_RIGTH_DICT = 
    {
        { 0, 5, 0 },

        { 1, 5, 2 },
        { 2, 5, 3 },
        { 3, 5, 3 },
        { 4, 5, 2 },

        { 5, 5, 4 },
        { 6, 5, 4 },
        { 7, 5, 3 },
        { 8, 5, 3 },
        { 9, 5, 2 },

        { 10, 5, 5 },
        { 11, 5, 3 },
        { 12, 5, 5 },
        { 13, 5, 3 },
        { 14, 5, 5 },

        { 15, 4, 0 },
        { 16, 5, 5 },
    };

    /// <summary>
    /// One bit per right, indexed by right number.
    /// </summary>
    public static int[] LEAGUE_RIGHT_MASK = {
            0x00000001, /* 0 */
            0x00000004, // 1
            0x00000008, // 2
            0x00000010, // 3
            0x00000020, // 4
            0x00000040, // 5
            0x00000080, // 6
            0x00000100, // 7
            0x00000200, // 8
            0x00000400, // 9
            0x00004000, // 10
            0x00008000, // 11
            0x00100000, // 12
            0x00200000, // 13
            0x00400000, // 14
            0x00800000, // 15
            0x04000000  // 16
    };

    public const int LEAGUE_LEVEL_PRE = 0;
    public const int LEAGUE_LVL_FULL = 10;
    public const int LEAGUE_DATA_RELOAD_TIME_THRESHOLD = 60; // s
    public const int LEAGUE_DISMISS_BUFF = 1296000;// 15 days 60 * 60 * 24 * 15 = 1,296,000
    public const int LEAGUE_REFERENCEE_NUM = 3; // 媒介数量

    public const int LEAGUE_REPUTATION_MAX_COUNT = 4;
}

public class LEAGUE_REQ
{
    private const int LEAGUE_JOIN_LEVEL = 20;
    private const int CREATE_LEAGUE_PLAYER_LEVEL_REQ = 35;
    private const int CREATE_LEAGUE_MONEY_REQ = 3000000;
    private const int CREATE_LEAGUE_ITEM_REQ = 20850;
}
