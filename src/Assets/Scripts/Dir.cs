/// <summary>
/// Direction constants are distinct single bits (1, 2, 4, 8). OpposingDir maps each one to its
/// opposite, for example east (2) to west (8), and returns 0 for any other input, including
/// combined flags.
/// </summary>
public static class Dir {
    public static int OpposingDir(int dir)
    {
        switch (dir)
        {
            case north:
                return south;

            case east:
                return west;

            case south:
                return north;

            case west:
                return east;

            default:
                return 0;
        }
    }
    public const int north = 1;
    public const int east  = 2;
    public const int south = 4;
    public const int west  = 8;
}
