/// <summary>
/// Names a player class ID so code can refer to that class without the bare number.
/// </summary>
public static class PlayerClassConstants
{
    public const int classIDMidgetWrestler = 15;
}
