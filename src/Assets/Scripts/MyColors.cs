/*
 * Holds a fixed palette of named Unity colors, plus light and dark pairs for several groups. Every
 * field is readonly and is assigned once, in the static constructor, which runs before any field
 * is first read.
 */
using UnityEngine;

public static class MyColors
{
    public static readonly Color crappy;
    public static readonly Color common;
    public static readonly Color uncommon;
    public static readonly Color rare;
    public static readonly Color uber;
    public static readonly Color epic;
    public static readonly Color legendary;
    public static readonly Color mythic;
    public static readonly Color divine;
    public static readonly Color awesome;
    public static readonly Color empty;

    public static readonly Color fortressLight;
    public static readonly Color fortressDark;

    public static readonly Color artifactLight;
    public static readonly Color artifactDark;
    
    public static readonly Color expedLight;
    public static readonly Color expedDark;

    public static readonly Color relicsLight;
    public static readonly Color relicsDark;
    
    /// <summary>
    /// common and epic use Unity's built-in constants. Each other field is parsed from a hex
    /// literal and written through an out parameter, which is allowed here because static readonly
    /// fields stay assignable inside the static constructor.
    /// </summary>
    static MyColors()
    {
        common = Color.white;
        epic = Color.red;

        // The bool returned by TryParseHtmlString is discarded, so each field depends on its
        // literal being valid; the six-digit "#RRGGBB" form gives full alpha.
        ColorUtility.TryParseHtmlString("#9A6324", out crappy);
        ColorUtility.TryParseHtmlString("#A9A9A9", out uncommon);
        ColorUtility.TryParseHtmlString("#1E90FF", out rare);
        ColorUtility.TryParseHtmlString("#32CD32", out uber);
        ColorUtility.TryParseHtmlString("#CB1EF5", out legendary);
        ColorUtility.TryParseHtmlString("#FFE119", out mythic);
        ColorUtility.TryParseHtmlString("#FABED4", out divine);
        ColorUtility.TryParseHtmlString("#42D4F4", out awesome);
        ColorUtility.TryParseHtmlString("#363E6F", out empty);

        // Each pair below keeps the same hue, with the dark value well below the light one, for
        // example #0824F0 and #000E76.
        ColorUtility.TryParseHtmlString("#0824F0", out fortressLight);
        ColorUtility.TryParseHtmlString("#000E76", out fortressDark);

        ColorUtility.TryParseHtmlString("#FFE78B", out artifactLight);
        ColorUtility.TryParseHtmlString("#978A59", out artifactDark);
        
        ColorUtility.TryParseHtmlString("#ECAA01", out expedLight);
        ColorUtility.TryParseHtmlString("#715100", out expedDark);

        ColorUtility.TryParseHtmlString("#FF003F", out relicsLight);
        ColorUtility.TryParseHtmlString("#820020", out relicsDark);
        
    }
}
