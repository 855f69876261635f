/// <summary>
/// The PlayerPrefs key names.
/// </summary>
public static class MyPlayerPrefs
{
    /// <summary>
    /// Each key's string equals its constant's name; renaming a constant keeps the stored key only
    /// if the string is left unchanged.
    /// </summary>
    public const string playingForTheFirstTime = "playingForTheFirstTime";
    public const string coins = "coins";
    public const string doubleHealth = "doubleHealth";
    public const string doubleTime = "doubleTime";
    public const string doubleStamina = "doubleStamina";
    public const string LevelsUnlocked = "LevelsUnlocked";
}
