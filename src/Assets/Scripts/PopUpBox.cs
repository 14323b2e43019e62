/// <summary>
/// Groups popup type codes as int constants; none is zero.
/// </summary>
public static class PopUpBox
{
    public static class PopUpType
    {
        public const int none = 0;
    }
}
