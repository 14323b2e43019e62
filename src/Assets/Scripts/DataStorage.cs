//hands the chosen save (or the new game's choices) from the menu scene to the game scene
public static class DataStorage
{
    public static Save Save;
    public static double TimeStamp;
    public static string Username;
    public static Hero StarterHero;
    public static bool Authenticated;
    public static float Volume = 0.5f;
    public static bool SkipOfflineTime;
}
