using System;

public static class Epoch
{
    /// <returns>seconds since 1 Jan 1970 (UTC)</returns>
    public static int Current()
    {
        return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }
}
