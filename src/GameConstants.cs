using System;

/// <summary>
/// State shared by the scripts for the whole run, and the achievement ids.
/// </summary>
public static class GameConstants
{
    public static bool adjustTimer;
    public static long gameStartTime;
    public static TimeSpan difference;
    public static int currentLevel;
    public static bool isFlying;
    public static bool levelFailed;
    public static bool levelComplete;
    public static int levelFailCount;

    // The number of the last level.
    public const int TotalLevels = 12;

    public const string tutorialAchievement = "achievement_tutorial";
    public const string achievement1 = "achievement_1";
    public const string achievement2 = "achievement_2";
    public const string achievement3 = "achievement_3";
    public const string achievement4 = "achievement_4";
}
