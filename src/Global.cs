/*
 * Holds the game's fixed tuning values and lookup tables as static read-only data, which other
 * classes such as Level and MoPubAdaptor read by index. Colour tables are read by level modulo
 * their own length, so they repeat once the level passes the last entry. The stage table maps each
 * of the first 50 levels to the prefab names loaded for it. The readonly modifier only stops the
 * array fields from being reassigned: their elements can still be overwritten, and every reader
 * sees the same arrays.
 */
using UnityEngine;

public static class Global
{
    public const string PREF_HAPTIC = "haptic";
    public const string PREF_LOWPOLY = "lowpoly";
    public const string PREF_NOTIFICATION = "notification";
    public const string DB_FILE = "game.save";

    /// <summary>
    /// Evaluated once, when the class is first used. It is true when the operating system string
    /// contains "Mac OS", and MoPubAdaptor uses it to turn on log output and the SDK's debug log
    /// level.
    /// </summary>
    public static readonly bool debug = SystemInfo.operatingSystem.Contains("Mac OS");
    public static readonly int startGoal = 10;
    public static readonly int goalIncrease = 10;
    public static readonly int maxGoal = 50;
    public static readonly int bonusLevel = 5;
    public static readonly int unlockLevel = 3;
    public static readonly int colorWorld = 5;

    public static readonly int notificationTime = 1;
    public static readonly float ballWakeUpDistance = 8f;
    public static readonly float droneWakeUpDistance = 8f;

    public static readonly Vector3 pickerPos = new Vector3(0f, 0.3f, 2.83f);
    public static readonly Vector3 cameraDist = new Vector3(0f, 6.1f, -6.46f);

    /// <summary>
    /// Twelve per-ball scale vectors. All are the identity except the second, third and fifth, and
    /// only the third is non-uniform.
    /// </summary>
    public static readonly Vector3[] ballScaleFact = new Vector3[]
    {
        new Vector3(1, 1, 1),
        new Vector3(0.73f, 0.73f, 0.73f),
        new Vector3(0.83f, 0.6f, 0.83f),
        new Vector3(1, 1, 1),
        new Vector3(0.73f, 0.73f, 0.73f),
        new Vector3(1, 1, 1),
        new Vector3(1, 1, 1),
        new Vector3(1, 1, 1),
        new Vector3(1, 1, 1),
        new Vector3(1, 1, 1),
        new Vector3(1, 1, 1),
        new Vector3(1, 1, 1)
    };

    public static readonly string[] notificationMsg = new string[]
    {
        "New balls are ready, pick up NOW!",
        "Hey! take a break and pick up the balls NOW!",
        "Lots of balls are waiting for you, pick up NOW!",
    };
    public static readonly string[] greeting = new string[]
    {
        "AMAZING!",
        "AWESOME!",
        "PERFECT!",
        "SUPER!",
        "GOOD JOB!"
    };

    public static readonly string[] rewardedTitle = new string[]
    {
        "NEW SKIN",
        "NEW POWERUP",
        "EMOJI BALL",
        "NEW OCEAN"
    };

    public static readonly string[] adjustToken = new string[]
    {
        "ADJUST_EVENT_TOKEN_01",
        "ADJUST_EVENT_TOKEN_02",
        "ADJUST_EVENT_TOKEN_03",
        "ADJUST_EVENT_TOKEN_04",
        "ADJUST_EVENT_TOKEN_05",
        "ADJUST_EVENT_TOKEN_06",
        "ADJUST_EVENT_TOKEN_07",
        "ADJUST_EVENT_TOKEN_08",
        "ADJUST_EVENT_TOKEN_09",
        "ADJUST_EVENT_TOKEN_10",
        "ADJUST_EVENT_TOKEN_11",
        "ADJUST_EVENT_TOKEN_12",
        "ADJUST_EVENT_TOKEN_13",
        "ADJUST_EVENT_TOKEN_14",
    };

    /// <summary>
    /// Twenty-five road colours. Level.Build reads index (level - 1) % 25 for the current road and
    /// level % 25 for the next road and tunnel, so the next road already wears the following
    /// level's colour. Level 25 uses index 24 now and 0 next, and level 26 starts again at index 0.
    /// </summary>
    public static readonly Color[] roadColors = new Color[]
    {
        new Color32(65, 135, 71, 255),
        new Color32(40, 26, 109, 255),
        new Color32(215, 100, 30, 255),
        new Color32(31, 71, 204, 255),
        new Color32(131, 34, 50, 255),
        new Color32(57, 176, 122, 255),
        new Color32(57, 86, 177, 255),
        new Color32(172, 57, 176, 255),
        new Color32(102, 0, 197, 255),
        new Color32(1, 118, 197, 255),
        new Color32(42, 129, 122, 255),
        new Color32(70, 49, 150, 255),
        new Color32(84, 23, 31, 255),
        new Color32(48, 86, 149, 255),
        new Color32(125, 43, 130, 255),
        new Color32(25, 228, 242, 255),
        new Color32(135, 26, 243, 255),
        new Color32(24, 223, 104, 255),
        new Color32(242, 201, 25, 255),
        new Color32(115, 77, 58, 255),
        new Color32(74, 0, 141, 255),
        new Color32(121, 0, 141, 255),
        new Color32(0, 66, 140, 255),
        new Color32(142, 0, 74, 255),
        new Color32(239, 159, 36, 255),
    };

    /// <summary>
    /// Shoulder colour per level, taken as (level - 1) % 25 like the road.
    /// </summary>
    public static readonly Color[] shoulderColors = new Color[]
    {
        new Color32(205, 226, 243, 255),
        new Color32(205, 226, 243, 255),
        new Color32(205, 226, 243, 255),
        new Color32(205, 226, 243, 255),
        new Color32(205, 226, 243, 255),
        new Color32(62, 99, 82, 255),
        new Color32(55, 54, 96, 255),
        new Color32(95, 54, 86, 255),
        new Color32(74, 0, 141, 255),
        new Color32(0, 72, 120, 255),
        new Color32(20, 75, 70, 255),
        new Color32(173, 240, 248, 255),
        new Color32(53, 49, 50, 255),
        new Color32(159, 247, 209, 255),
        new Color32(55, 54, 96, 255),
        new Color32(67, 247, 42, 255),
        new Color32(66, 189, 231, 255),
        new Color32(251, 209, 99, 255),
        new Color32(251, 42, 117, 255),
        new Color32(242, 201, 25, 255),
        new Color32(170, 86, 244, 255),
        new Color32(219, 86, 244, 255),
        new Color32(86, 160, 246, 255),
        new Color32(245, 86, 170, 255),
        new Color32(125, 87, 64, 255)
    };

    public static readonly Color[] propellerColors = new Color[]
    {
        new Color32(0, 102, 255, 255),
        new Color32(255, 156, 0, 255),
        new Color32(255, 255, 255, 255),
        new Color32(255, 0, 192, 255),
        new Color32(247, 0, 255, 255),
        new Color32(216, 255, 0, 255)
    };

    public static readonly Color[] droneColors = new Color[]
    {
        new Color32(255, 255, 10, 255),
        new Color32(247, 0, 255, 255),
        new Color32(255, 0, 0, 255),
        new Color32(0, 120, 255, 255),
        new Color32(0, 255, 138, 255),
        new Color32(128, 0, 255, 255)
    };

    /// <summary>
    /// Five city tints, one per block of colorWorld levels, read as (level / colorWorld) % 5 with
    /// integer division. Levels 6 to 9 use index 1, and levels 26 to 29 wrap back to index 0.
    /// Levels that are multiples of colorWorld never set the city colour.
    /// </summary>
    public static readonly Color[] cityColors = new Color[]
    {
        new Color32(180, 180, 180, 255),
        new Color32(105, 176, 255, 255),
        new Color32(180, 100, 180, 255),
        new Color32(100, 100, 100, 255),
        new Color32(180, 255, 180, 255)
    };

    /// <summary>
    /// Ocean tint per colour world; Level.txtOcean picks the texture by its own length.
    /// </summary>
    public static readonly Color[] oceanColors = new Color[]
    {
        new Color32(250, 212, 110, 255),
        new Color32(102, 102, 102, 255),
        new Color32(191, 241, 220, 255),
        new Color32(53, 213, 242, 255),
        new Color32(218, 178, 253, 255)
    };

    /// <summary>
    /// Six ball colours, the same count as the drone and propeller tables.
    /// </summary>
    public static readonly Color[] ballColors = new Color[]
    {
        new Color32(255, 0, 0, 255),
        new Color32(197, 0, 255, 255),
        new Color32(0, 74, 255, 255),
        new Color32(0, 180, 160, 255),
        new Color32(0, 210, 14, 255),
        new Color32(255, 222, 0, 255)
    };

    /// <summary>
    /// One row per level for levels 1 to 50, read as stages[level - 1, column]. Level.AddStages
    /// loads "Stages/" plus each of the three columns, while Level.AddBonusStages loads "Bonus/"
    /// plus column 0 only. Every fifth row (levels 5, 10, ..., 50) holds zeros in columns 1 and 2,
    /// and its first column counts 1 to 10, the same range the bonus loader picks from at random
    /// past level 50. Levels above 50 never read this table.
    /// </summary>
    public static readonly int[,] stages = new int[50, 3]
    {  
        {1,9,50},{2,10,54},{3,11,57},{4,12,52},
        {1,0,0},{5,13,60},{6,14,51},{7,15,70},{8,16,53},
        {2,0,0},{9,17,52},{10,18,61},{11,19,50},{12,20,66},
        {3,0,0},{13,21,57},{14,22,71},{15,23,52},{16,24,51},
        {4,0,0},{17,25,62},{18,26,53},{19,27,52},{20,28,67},
        {5,0,0},{21,29,50},{22,30,58},{23,31,54},{24,32,52},
        {6,0,0},{25,33,63},{26,34,51},{27,35,70},{28,36,53},
        {7,0,0},{29,37,52},{30,38,64},{31,39,50},{32,40,68},
        {8,0,0},{33,41,59},{34,42,71},{35,43,52},{36,44,51},
        {9,0,0},{37,45,65},{38,46,53},{39,47,52},{40,48,69},
        {10,0,0}
    };
}
