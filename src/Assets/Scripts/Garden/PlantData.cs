/*
 * Builds a fixed catalogue of thirty garden plant tiers and derives timings from it. GetPlantData
 * maps an id from 1 to 30 to a freshly built PlantData holding that tier's resource type, name,
 * growth amount and minimum duration, and returns null for any other id. The two timing helpers
 * look up a plant by id and scale its minimum duration by a global and a per-plot bonus, each with
 * its own fixed divisor. Nothing is cached or shared between calls, so each lookup allocates a new
 * object and changes to a returned instance never affect later lookups.
 */
using UnityEngine;

public class PlantData
{
    /// <summary>
    /// Always set equal to the id passed to GetPlantData, so tier and lookup id are interchangeable
    /// for every plant built here.
    /// </summary>
    public int tier;
    /// <summary>
    /// Each tier N is paired with ResourceType.gardenN, so the id, tier and resource enum name line
    /// up one-to-one.
    /// </summary>
    public ResourceType type;
    /// <summary>
    /// Shown to players by name, while lookups go by id, so a name can change without breaking
    /// lookups.
    /// </summary>
    public string displayName;
    public string desc;
    /// <summary>
    /// Falls steadily from 12 at tier 1 to 0.5 at tier 30, so higher tiers carry a smaller base
    /// amount; it is a double while the duration is a float.
    /// </summary>
    public double baseGrowthAmount;
    /// <summary>
    /// Filled from CustomFunx.TimeInSeconds and used as the base that both timing helpers scale by
    /// their bonuses.
    /// </summary>
    public float minimumGrowthDuration;

    /// <summary>
    /// Acts as a lookup table keyed by id; a switch rebuilds the object on every call, so callers
    /// that need it often should keep their own reference.
    /// </summary>
    public static PlantData GetPlantData(int id)
    {
        // Ids 1 to 30 are handled; zero, negatives and anything above 30 reach the default branch.
        switch(id)
        {
            // Tier 1 has the largest growth amount and the smallest duration arguments; down the
            // table the amount shrinks and the duration arguments rise.
            case 1:
                return new PlantData{
                    tier = id,
                    type = ResourceType.garden1,
                    displayName = "Cobbed Corn",
                    baseGrowthAmount = 12,
                    minimumGrowthDuration = CustomFunx.TimeInSeconds(0, 0, 30, 0)
                };            
            case 2:
                return new PlantData{
                    tier = id,
                    type = ResourceType.garden2,
                    displayName = "Mullet Blossom",
                    baseGrowthAmount = 11,
                    minimumGrowthDuration = CustomFunx.TimeInSeconds(0, 0, 45, 0)
                };            
            case 3:
                return new PlantData{
                    tier = id,
                    type = ResourceType.garden3,
                    displayName = "Warty Mushroom",
                    baseGrowthAmount = 10,
                    minimumGrowthDuration = CustomFunx.TimeInSeconds(0, 1, 0, 0)
                };            
            case 4:
                return new PlantData{
                    tier = id,
                    type = ResourceType.garden4,
                    displayName = "Skullberry",
                    baseGrowthAmount = 9,
                    minimumGrowthDuration = CustomFunx.TimeInSeconds(0, 1, 30, 0)
                };            
            case 5:
                return new PlantData{
                    tier = id,
                    type = ResourceType.garden5,
                    displayName = "Fluffy Nuggs",
                    baseGrowthAmount = 8,
                    minimumGrowthDuration = CustomFunx.TimeInSeconds(0, 2, 0, 0)
                };            
            case 6:
                return new PlantData{
                    tier = id,
                    type = ResourceType.garden6,
                    displayName = "Booty Pepper",
                    baseGrowthAmount = 7.5,
                    minimumGrowthDuration = CustomFunx.TimeInSeconds(0, 2, 30, 0)
                };            
            case 7:
                return new PlantData{
                    tier = id,
                    type = ResourceType.garden7,
                    displayName = "Wheatloaf",
                    baseGrowthAmount = 7,
                    minimumGrowthDuration = CustomFunx.TimeInSeconds(0, 3, 0, 0)
                };            
            case 8:
                return new PlantData{
                    tier = id,
                    type = ResourceType.garden8,
                    displayName = "Popped Fruit",
                    baseGrowthAmount = 6.5,
                    minimumGrowthDuration = CustomFunx.TimeInSeconds(0, 3, 20, 0)
                };            
            case 9:
                return new PlantData{
                    tier = id,
                    type = ResourceType.garden9,
                    displayName = "Mulletwood",
                    baseGrowthAmount = 6,
                    minimumGrowthDuration = CustomFunx.TimeInSeconds(0, 3, 40, 0)
                };            
            case 10:
                return new PlantData{
                    tier = id,
                    type = ResourceType.garden10,
                    displayName = "Garlick",
                    baseGrowthAmount = 5.5,
                    minimumGrowthDuration = CustomFunx.TimeInSeconds(0, 4, 0, 0)
                };
            case 11:
                return new PlantData{
                    tier = id,
                    type = ResourceType.garden11,
                    displayName = "Eyeball Cabbage",
                    baseGrowthAmount = 5,
                    minimumGrowthDuration = CustomFunx.TimeInSeconds(0, 4, 20, 0)
                };            
            // Tiers 12 and 13 use rounded thirds (4.667, 4.333) to keep even steps between the
            // neighbouring values 5 and 4.
            case 12:
                return new PlantData{
                    tier = id,
                    type = ResourceType.garden12,
                    displayName = "Dong Fruit",
                    baseGrowthAmount = 4.667,
                    minimumGrowthDuration = CustomFunx.TimeInSeconds(0, 4, 40, 0)
                };            
            case 13:
                return new PlantData{
                    tier = id,
                    type = ResourceType.garden13,
                    displayName = "Jerk-O'-Lantern",
                    baseGrowthAmount = 4.333,
                    minimumGrowthDuration = CustomFunx.TimeInSeconds(0, 5, 0, 0)
                };            
            case 14:
                return new PlantData{
                    tier = id,
                    type = ResourceType.garden14,
                    displayName = "Care Rots",
                    baseGrowthAmount = 4,
                    minimumGrowthDuration = CustomFunx.TimeInSeconds(0, 5, 20, 0)
                };            
            case 15:
                return new PlantData{
                    tier = id,
                    type = ResourceType.garden15,
                    displayName = "Waturdmelon",
                    baseGrowthAmount = 3.75,
                    minimumGrowthDuration = CustomFunx.TimeInSeconds(0, 5, 40, 0)
                };            
            case 16:
                return new PlantData{
                    tier = id,
                    type = ResourceType.garden16,
                    displayName = "Bass Fruit",
                    baseGrowthAmount = 3.5,
                    minimumGrowthDuration = CustomFunx.TimeInSeconds(0, 6, 0, 0)
                };            
            case 17:
                return new PlantData{
                    tier = id,
                    type = ResourceType.garden17,
                    displayName = "Gem Root",
                    baseGrowthAmount = 3.25,
                    minimumGrowthDuration = CustomFunx.TimeInSeconds(0, 6, 20, 0)
                };            
            case 18:
                return new PlantData{
                    tier = id,
                    type = ResourceType.garden18,
                    displayName = "Bernerner",
                    baseGrowthAmount = 3,
                    minimumGrowthDuration = CustomFunx.TimeInSeconds(0, 6, 40, 0)
                };            
            case 19:
                return new PlantData{
                    tier = id,
                    type = ResourceType.garden19,
                    displayName = "Key Thistle",
                    baseGrowthAmount = 2.8,
                    minimumGrowthDuration = CustomFunx.TimeInSeconds(0, 7, 0, 0)
                };            
            case 20:
                return new PlantData{
                    tier = id,
                    type = ResourceType.garden20,
                    displayName = "Hat Mushroom",
                    baseGrowthAmount = 2.6,
                    minimumGrowthDuration = CustomFunx.TimeInSeconds(0, 7, 20, 0)
                };            
            case 21:
                return new PlantData{
                    tier = id,
                    type = ResourceType.garden21,
                    displayName = "Cedarapple",
                    baseGrowthAmount = 2.4,
                    minimumGrowthDuration = CustomFunx.TimeInSeconds(0, 7, 40, 0)
                };            
            case 22:
                return new PlantData{
                    tier = id,
                    type = ResourceType.garden22,
                    displayName = "Tumor Fruit",
                    baseGrowthAmount = 2.2,
                    minimumGrowthDuration = CustomFunx.TimeInSeconds(0, 8, 0, 0)
                };            
            case 23:
                return new PlantData{
                    tier = id,
                    type = ResourceType.garden23,
                    displayName = "Moon Pepper",
                    baseGrowthAmount = 2,
                    minimumGrowthDuration = CustomFunx.TimeInSeconds(0, 8, 20, 0)
                };            
            case 24:
                return new PlantData{
                    tier = id,
                    type = ResourceType.garden24,
                    displayName = "Cake Root",
                    baseGrowthAmount = 1.8,
                    minimumGrowthDuration = CustomFunx.TimeInSeconds(0, 8, 40, 0)
                };
            // From here the growth amount drops by 0.2 per tier until tier 28 reaches 1, while the
            // duration arguments keep rising in equal steps.
            case 25:
                return new PlantData{
                    tier = id,
                    type = ResourceType.garden25,
                    displayName = "Lady Blossom",
                    baseGrowthAmount = 1.6,
                    minimumGrowthDuration = CustomFunx.TimeInSeconds(0, 9, 0, 0)
                };            
            case 26:
                return new PlantData{
                    tier = id,
                    type = ResourceType.garden26,
                    displayName = "Onion Rings",
                    baseGrowthAmount = 1.4,
                    minimumGrowthDuration = CustomFunx.TimeInSeconds(0, 9, 20, 0)
                };            
            case 27:
                return new PlantData{
                    tier = id,
                    type = ResourceType.garden27,
                    displayName = "Wasp Jellyfish",
                    baseGrowthAmount = 1.2,
                    minimumGrowthDuration = CustomFunx.TimeInSeconds(0, 9, 40, 0)
                };            
            case 28:
                return new PlantData{
                    tier = id,
                    type = ResourceType.garden28,
                    displayName = "Cupcake",
                    baseGrowthAmount = 1,
                    minimumGrowthDuration = CustomFunx.TimeInSeconds(0, 10, 0, 0)
                };            
            // The last two tiers break the even step pattern: the growth amount falls by 0.25 per
            // tier and the duration arguments rise by a larger step than before.
            case 29:
                return new PlantData{
                    tier = id,
                    type = ResourceType.garden29,
                    displayName = "Ruby Fruit",
                    baseGrowthAmount = 0.75,
                    minimumGrowthDuration = CustomFunx.TimeInSeconds(0, 11, 0, 0)
                };            
            case 30:
                return new PlantData{
                    tier = id,
                    type = ResourceType.garden30,
                    displayName = "Diamond Root",
                    baseGrowthAmount = 0.5,
                    minimumGrowthDuration = CustomFunx.TimeInSeconds(0, 12, 0, 0)
                };            
            // Returning null rather than throwing means the caller must check the result before
            // reading any field.
            default:
                return null;         
        }
    }

    /// <summary>
    /// Gives the prep time for a plant; the id must be in 1 to 30, because the result of
    /// GetPlantData is dereferenced without a null check.
    /// </summary>
    public static float GetEffectivePrepTime(int id, double globalBonus, double plotBonus)
    {
        // Evaluates left to right as ((duration / global) * plot) / 0.5, which doubles the scaled
        // duration; for example, with global 2 and plot 1 the result equals the base duration, and
        // with both bonuses at 1 it is twice the base. Raising globalBonus shortens the time while
        // raising plotBonus lengthens it. Both bonuses are cast from double to float before use,
        // and a globalBonus of zero gives float infinity instead of an exception.
        return (GetPlantData(id).minimumGrowthDuration / (float)globalBonus * (float)plotBonus) / .5f;
    }

    /// <summary>
    /// Shares its scaling with GetEffectivePrepTime and differs only in the final divisor, so for
    /// the same inputs the replant time is always 0.4 times the prep time (0.5 / 1.25).
    /// </summary>
    public static float GetEffectiveReplantTime(int id, double globalBonus, double plotBonus)
    {
        // Dividing by 1.25 is the same as multiplying by 0.8; with both bonuses at 1 the result is
        // 0.8 times the base duration, and with global 2 and plot 1 it is 0.4 times the base.
        return (GetPlantData(id).minimumGrowthDuration / (float)globalBonus * (float)plotBonus) / 1.25f;
    }
}
