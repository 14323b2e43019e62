/// <summary>
/// Holds three integer constants: tab is 0, upgrade is 1 and extra is 2.
/// </summary>
public static class FeatureAlert
{
    public const int tab = 0;
    public const int upgrade = 1;
    public const int extra = 2;
}
