/*
 * Holds one stockpile of a single resource kind: its current amount, a lifetime total, the amount
 * lost to caps, and the highest amount reached. The supertype from GetSuperType decides two
 * things: how Gain applies the cap, and which group modifier ConvertToGlobalModType returns.
 * Income goes through Gain. Spend, Discard and GainPercentage change the counters directly. The
 * cap field is not saved, so after a load it reads 0 until basic-type Gain or GetCap fills it in;
 * non-basic Gain reassigns it on every call. IncreaseTier rewrites the type in place, so later
 * lookups answer for the new tier.
 */
using UnityEngine;

/// <summary>
/// Unity saves the public fields and the two SerializeField private fields along with whatever
/// object holds this one; cap is left out of that.
/// </summary>
[System.Serializable]
public class Resource
{
    /// <summary>
    /// Every switch in the class keys on this value, and IncreaseTier can change it after
    /// construction.
    /// </summary>
    public ResourceType type;
    /// <summary>
    /// Current stock. Spend floors it at zero except for marketCredits, which can go below zero.
    /// Gain can push it above cap for basic types or when ignoreCap is set.
    /// </summary>
    public double amount;
    /// <summary>
    /// Running total of what Gain actually credited, after cap losses. GetGainedAllTime raises it
    /// to amount + discarded when it reads lower, and GainPercentage scales from it.
    /// </summary>
    public double gainedAllTime;
    /// <summary>
    /// Highest amount seen. Only the non-basic branch of Gain updates it, so for basic types it
    /// stays at whatever value was saved.
    /// </summary>
    [SerializeField]
    private double highWaterMark;
    /// <summary>
    /// Total lost to caps or to explicit Discard calls. It only grows in this class and feeds the
    /// lower bound in GetGainedAllTime.
    /// </summary>
    [SerializeField]
    private double discarded;
    /// <summary>
    /// Not saved, so it is 0 after a load. For basic types, 0 means "not computed yet": Gain and
    /// GetCap fill it from CustomFunx.DetermineResCap on first use and keep it after that.
    /// </summary>
    [System.NonSerialized]
    public double cap;

    //default constructor for null resources
    public Resource()
    {

    }

    /// <summary>
    /// amount and gainedAllTime are set to 0 explicitly; numeric fields already default to 0.
    /// </summary>
    public Resource(ResourceType type)
    {
        this.type = type;
        amount = 0;
        gainedAllTime = 0;
    }
    /// <summary>
    /// gainedAllTime stays 0 here even when amount is positive. GetGainedAllTime corrects this on
    /// first read; for example, a start amount of 50 makes it return 50.
    /// </summary>
    public Resource(ResourceType type, double amount)
    {
        this.type = type;
        this.amount = amount;
    }

    /// <summary>
    /// Maps this resource to the global modifier that scales it. The airship, dungeonDiver, salvage
    /// and plant families each share one family-wide modifier. Other kinds get a per-type modifier,
    /// or none when no case matches.
    /// </summary>
    public GlobalModTypes ConvertToGlobalModType()
    {
        // The supertype is checked first because every member of a grouped family shares one
        // modifier; only the remaining supertypes are resolved per type.
        ResourceSuperType superType = GetSuperType();
        switch (superType)
        {
            case ResourceSuperType.airship:
                return GlobalModTypes.allAirshipResources;
            case ResourceSuperType.dungeonDiver:
                return GlobalModTypes.allDungeonResources;
            case ResourceSuperType.salvage:
                return GlobalModTypes.allBlacksmithResources;
            case ResourceSuperType.plant:
                return GlobalModTypes.allGardenResources;
            // Reached by the basic, rare, premium, particle and chip supertypes.
            default:
                switch (type)
                {
                    case ResourceType.mullets: return GlobalModTypes.mullets;
                    case ResourceType.mullets2: return GlobalModTypes.mullets2;
                    case ResourceType.mullets3: return GlobalModTypes.mullets3;
                    case ResourceType.mullets4: return GlobalModTypes.mullets4;
                    case ResourceType.mullets5: return GlobalModTypes.mullets5;
                    // mulletsTime maps to the hourly time-mullet modifier rather than to a
                    // tier-numbered one.
                    case ResourceType.mulletsTime: return GlobalModTypes.timeMulletPerHour;
                    case ResourceType.portalKnowledge: return GlobalModTypes.portalKnowledge;

                    case ResourceType.ooze: return GlobalModTypes.ooze;
                    case ResourceType.ooze2: return GlobalModTypes.ooze2;
                    case ResourceType.ooze3: return GlobalModTypes.ooze3;
                    case ResourceType.ooze4: return GlobalModTypes.ooze4;
                    case ResourceType.ooze5: return GlobalModTypes.ooze5;
                    case ResourceType.ooze6: return GlobalModTypes.ooze6;

                    case ResourceType.wood: return GlobalModTypes.wood;
                    case ResourceType.wood2: return GlobalModTypes.wood2;
                    case ResourceType.wood3: return GlobalModTypes.wood3;
                    case ResourceType.wood4: return GlobalModTypes.wood4;
                    case ResourceType.wood5: return GlobalModTypes.wood5;
                    case ResourceType.wood6: return GlobalModTypes.wood6;

                    case ResourceType.ore: return GlobalModTypes.ore;
                    case ResourceType.ore2: return GlobalModTypes.ore2;
                    case ResourceType.ore3: return GlobalModTypes.ore3;
                    case ResourceType.ore4: return GlobalModTypes.ore4;
                    case ResourceType.ore5: return GlobalModTypes.ore5;
                    case ResourceType.ore6: return GlobalModTypes.ore6;

                    case ResourceType.gems: return GlobalModTypes.gems;
                    case ResourceType.gems2: return GlobalModTypes.gems2;
                    case ResourceType.gems3: return GlobalModTypes.gems3;
                    case ResourceType.gems4: return GlobalModTypes.gems4;
                    case ResourceType.gems5: return GlobalModTypes.gems5;
                    case ResourceType.gems6: return GlobalModTypes.gems6;

                    case ResourceType.runestones: return GlobalModTypes.runestones;
                    case ResourceType.runestones2: return GlobalModTypes.runestones2;
                    case ResourceType.runestones3: return GlobalModTypes.runestones3;
                    case ResourceType.runestones4: return GlobalModTypes.runestones4;
                    case ResourceType.runestones5: return GlobalModTypes.runestones5;
                    case ResourceType.runestones6: return GlobalModTypes.runestones6;

                    case ResourceType.prints: return GlobalModTypes.prints;
                    case ResourceType.prints2: return GlobalModTypes.prints2;
                    case ResourceType.prints3: return GlobalModTypes.prints3;
                    case ResourceType.prints4: return GlobalModTypes.prints4;
                    case ResourceType.prints5: return GlobalModTypes.prints5;
                    case ResourceType.prints6: return GlobalModTypes.prints6;

                    case ResourceType.turds: return GlobalModTypes.turds;
                    case ResourceType.turds2: return GlobalModTypes.turds2;
                    case ResourceType.turds3: return GlobalModTypes.turds3;
                    case ResourceType.turds4: return GlobalModTypes.turds4;
                    case ResourceType.turds5: return GlobalModTypes.turds5;
                    case ResourceType.turds6: return GlobalModTypes.turds6;
                }
                // Reached by any type without a case above. Examples are mullets6, marketCredits,
                // particles, QuestCrest, compute and the chips.
                return GlobalModTypes.none;
        }

    }

    /// <summary>
    /// Records a loss without touching amount. Callers that also want to reduce the stock must
    /// change amount themselves.
    /// </summary>
    public void Discard(double discardAmt)
    {
        discarded += discardAmt;
    }

    /// <summary>
    /// Returns the player-facing label for the current type. Because the switch reads the live
    /// type, a name taken before IncreaseTier will not match after it.
    /// </summary>
    public string DisplayName()
    {
        switch (type)
        {

            case ResourceType.mullets:
                return "Golden Mullets";
            case ResourceType.mullets2:
                return "Ginger Mullets";
            case ResourceType.mullets3:
                return "Ghost Mullets";
            case ResourceType.mullets4:
                return "Anime Mullets";
            case ResourceType.mullets5:
                return "Platinum Mullets";
            case ResourceType.mullets6:
                return "Dragon Mullets";

            case ResourceType.ooze:
                return "Ooze";
            case ResourceType.ooze2:
                return "Amoebic Ooze";
            case ResourceType.ooze3:
                return "Phlegm Ingot";
            case ResourceType.ooze4:
                return "Viscous Bile";
            case ResourceType.ooze5:
                return "Gelatinous Cube";
            case ResourceType.ooze6:
                return "Vile Ooze";

            case ResourceType.wood:
                return "Oak Logs";
            case ResourceType.wood2:
                return "Marrow Logs";
            case ResourceType.wood3:
                return "Leprilogs";
            case ResourceType.wood4:
                return "Frozen Logs";
            case ResourceType.wood5:
                return "Nether Logs";
            case ResourceType.wood6:
                return "Possessed Logs";

            case ResourceType.ore:
                return "Iron Ore";
            case ResourceType.ore2:
                return "Musgravite Ore";
            case ResourceType.ore3:
                return "Malachite Ore";
            case ResourceType.ore4:
                return "Azurite Ore";
            case ResourceType.ore5:
                return "Cinnabar Ore";
            case ResourceType.ore6:
                return "Brimstone Ore";

            case ResourceType.gems:
                return "Aqua Gems";
            case ResourceType.gems2:
                return "Lucent Jewels";
            case ResourceType.gems3:
                return "Auroralcite";
            case ResourceType.gems4:
                return "Sun Shards";
            case ResourceType.gems5:
                return "Dark Crystals";
            case ResourceType.gems6:
                return "Soulstones";

            case ResourceType.runestones:
                return "Ordinary Runestones";
            case ResourceType.runestones2:
                return "Mystic Runestones";
            case ResourceType.runestones3:
                return "Occult Runestones";
            case ResourceType.runestones4:
                return "Arcane Runestones";
            case ResourceType.runestones5:
                return "Hex Runestones";
            case ResourceType.runestones6:
                return "Crystal Runestones";

            case ResourceType.prints:
                return "Blueprints";
            case ResourceType.prints2:
                return "Map Prints";
            case ResourceType.prints3:
                return "Letter Prints";
            case ResourceType.prints4:
                return "Chart Prints";
            case ResourceType.prints5:
                return "Illuminati Prints";
            case ResourceType.prints6:
                return "Redprints";

            case ResourceType.turds:
                return "Turds";
            case ResourceType.turds2:
                return "Bubblegum Turds";
            case ResourceType.turds3:
                return "Alien Turds";
            case ResourceType.turds4:
                return "Turdcicles";
            case ResourceType.turds5:
                return "Flaming Turds";
            case ResourceType.turds6:
                return "Cubic Turdconia";

            case ResourceType.portalKnowledge:
                return "Portal Knowledge";
            case ResourceType.marketCredits:
                return "Market Credits";
            case ResourceType.particles:
                return "Awesome Particles";
            case ResourceType.QuestCrest:
                return "Quest Crests";

            //airship
            case ResourceType.airship1:
                return "Sprockets";
            case ResourceType.airship2:
                return "Sproings";
            case ResourceType.airship3:
                return "Canvas";
            case ResourceType.airship4:
                return "Floatstones";
            case ResourceType.airship5:
                return "Focusing Lens";
            case ResourceType.airship6:
                return "Power Spheres";

            //blacksmith
            case ResourceType.salvage1:
                return "Kraptonite";
            case ResourceType.salvage2:
                return "Mystic Topaz";
            case ResourceType.salvage3:
                return "Aqua Slab";
            case ResourceType.salvage4:
                return "Living Jade";
            case ResourceType.salvage5:
                return "Carbonized Rosite";
            case ResourceType.salvage6:
                return "Golden Spherite";
            case ResourceType.salvage7:
                return "Rainbow Shale";
            case ResourceType.salvage8:
                return "Lazulite";
            case ResourceType.salvage9:
                return "Stratified Magmite";
            case ResourceType.salvage10:
                return "Fractured Moonstone";
            case ResourceType.salvage11:
                return "Hellstone";
            case ResourceType.salvage12:
                return "Unicorn Tear";
            case ResourceType.salvage13:
                return "Galaxite";
            case ResourceType.salvage14:
                return "Voidstone";
            case ResourceType.salvage15:
                return "Unvibemantium";

            //marketbasket
            case ResourceType.diving1:
                return "Berries";
            case ResourceType.diving2:
                return "Yarn";
            case ResourceType.diving3:
                return "Salt";
            case ResourceType.diving4:
                return "Brooms";
            case ResourceType.diving5:
                return "Lead";
            case ResourceType.diving6:
                return "Bells";
            case ResourceType.diving7:
                return "Coins";
            case ResourceType.diving8:
                return "Horseshoes";
            case ResourceType.diving9:
                return "Easter Eggs";
            case ResourceType.diving10:
                return "Chalices";

            //herb garden
            case ResourceType.garden1:
                return "Cobbed Corn";
            case ResourceType.garden2:
                return "Mullet Blossoms";
            case ResourceType.garden3:
                return "Warty Mushroom";
            case ResourceType.garden4:
                return "Skull Fruit";
            case ResourceType.garden5:
                return "Fluffy Nuggs";
            case ResourceType.garden6:
                return "Booty Pepper";
            case ResourceType.garden7:
                return "Wheatloaf";
            case ResourceType.garden8:
                return "Popping Fruit";
            case ResourceType.garden9:
                return "Mullet Wood";
            case ResourceType.garden10:
                return "Garlick";
            case ResourceType.garden11:
                return "Eyeball Cabbage";
            case ResourceType.garden12:
                return "Dong Fruit";
            case ResourceType.garden13:
                return "Plumpkin";
            case ResourceType.garden14:
                return "Care Rots";
            case ResourceType.garden15:
                return "Waturdmelon";
            case ResourceType.garden16:
                return "Bass Fruit";
            case ResourceType.garden17:
                return "Gem Root";
            case ResourceType.garden18:
                return "Bernerners";
            case ResourceType.garden19:
                return "Key Thistle";
            case ResourceType.garden20:
                return "Hat Mushroom";
            case ResourceType.garden21:
                return "Cedarapple";
            case ResourceType.garden22:
                return "Tumor Gourd";
            case ResourceType.garden23:
                return "Moon Pepper";
            case ResourceType.garden24:
                return "Cakeroot";
            case ResourceType.garden25:
                return "Lady Blossom";
            case ResourceType.garden26:
                return "Onion Rings";
            case ResourceType.garden27:
                return "Wasp Jellyfish";
            case ResourceType.garden28:
                return "Cupcake";
            case ResourceType.garden29:
                return "Ruby Fruit";
            case ResourceType.garden30:
                return "Diamond Root";

            case ResourceType.compute:
                return "Compute";
            case ResourceType.chip1:
                return "286 Chip";
            case ResourceType.chip2:
                return "Analog Chip";
            case ResourceType.chip3:
                return "Credit Card Chip";
            case ResourceType.chip4:
                return "Poker Chip";
            case ResourceType.chip5:
                return "Key Chip";
            case ResourceType.chip6:
                return "Micro Chip";
            case ResourceType.chip7:
                return "Mr. Roboto Chip";
            case ResourceType.chip8:
                return "Awesome Integrated Chip";

            case ResourceType.equipmentSlot:
                return "Equipment Slot";
            case ResourceType.materialSlot:
                return "Material Slot";
            case ResourceType.usableSlot:
                return "item Slot";

            default:
                // Types without a case, such as mulletsTime, chip9 and chip10, get the enum name
                // itself; for example, "No name for mulletsTime".
                return "No name for " + type.ToString();
        }

    }

    /// <summary>
    /// Sprite lookup is delegated entirely to CustomFunx, keyed on the current type.
    /// </summary>
    public Sprite DisplaySprite()
    {
        return CustomFunx.GetResourceSprite(type);
    }

    //gain function, takes in an amount, determines overcap and either discards or gainedalltime+amount
    public double Gain(double gainAmount, GameManager GM, bool ignoreCap = false)
    {
        // Returns the amount actually credited, which can be less than gainAmount once the cap
        // applies. Zero and negative inputs credit nothing and change no counter.
        if (gainAmount <= 0)
        {
            return 0;
        }
        // Needed as a separate test because NaN <= 0 is false, so NaN gets past the first check
        // and would otherwise poison amount and the totals.
        if (double.IsNaN(gainAmount))
        {
            return 0;
        }
        // Basic types take a soft cap: overflow shrinks steeply instead of being cut. Every other
        // supertype takes a hard cap.
        switch (GetSuperType())
        {
            case ResourceSuperType.basic:
                // The cap is computed once and cached. It is redone only when it reads 0, which
                // happens after a load, so a change in GM.resourceCap does not reach a basic
                // resource that already holds a cap.
                if (cap == 0)
                {
                    cap = CustomFunx.DetermineResCap(type, GM.resourceCap);
                }
                double gainedToCap = 0;
                // The part of the gain that fills up to the cap is credited in full before any
                // reduction. For example, cap 100, amount 90, gain 30: gainedToCap becomes 10,
                // amount becomes 100, and 20 is left to scale.
                if (amount < cap && amount + gainAmount > cap)
                {
                    gainedToCap = cap - amount;
                    amount = cap;
                    gainAmount -= gainedToCap;
                }
                // With ignoreCap set, the overflow passes unreduced. Amount was still moved to cap
                // above, so the sum is the same.
                if (amount >= cap && ignoreCap == false)
                {
                    // The reduction grows with the fourth power of how far past the cap the stock
                    // already is. At amount 100 and cap 100 the ratio is 1, so nothing is lost. At
                    // amount 120 the ratio is 1.2^4 = 2.0736, so a gain of 30 becomes about 14.47
                    // and about 15.53 is added to discarded.
                    double capRatio = System.Math.Pow(amount / cap, 4);
                    double newGain = gainAmount / capRatio;
                    discarded += gainAmount - newGain;
                    gainAmount = newGain;
                }
                amount = amount + gainAmount;
                // The filled-to-cap part is added back so the return value and gainedAllTime cover
                // everything credited this call. In the 90/100/30 example, 10 + 20 = 30 is
                // returned.
                gainAmount += gainedToCap;
                // Discarded overflow is not counted; only what reached amount goes into the
                // lifetime total.
                gainedAllTime += gainAmount;
                return gainAmount;
            // Each listed supertype, and premium, which is not listed, falls into the default
            // branch; the labels mark which kinds land here.
            case ResourceSuperType.salvage:
            case ResourceSuperType.particle:
            case ResourceSuperType.airship:
            case ResourceSuperType.plant:
            case ResourceSuperType.dungeonDiver:

            case ResourceSuperType.chip:
            case ResourceSuperType.rare:
            default:
                // Unlike the basic branch, the cap is reassigned on every call, so changes to the
                // player's storage or to GM.resourceCap take effect at once. This also overwrites
                // whatever GetCap cached.
                switch (type)
                {
                    case ResourceType.compute:
                        // Compute storage comes from the player's computing system and can differ
                        // from the shared resource cap.
                        cap = GM.player.computing.GetStorageCap(GM);
                        break;
                    case ResourceType.portalKnowledge:
                        // double.MaxValue makes amount + gainAmount > cap false for any finite
                        // sum, so portalKnowledge is effectively uncapped.
                        cap = double.MaxValue;
                        break;
                    case ResourceType.mulletsTime:
                        cap = GM.GetTimeMulletCap();
                        break;
                    default:
                        // The raw shared cap is used here, not CustomFunx.DetermineResCap as in
                        // the basic branch.
                        cap = GM.resourceCap;
                        break;
                }
                double over = 0;
                // Hard cap: anything past the cap is dropped into discarded. ignoreCap skips this
                // and credits the whole gain.
                if (amount + gainAmount > cap && !ignoreCap)
                {
                    // The Min keeps the loss within this gain when the stock is already above cap,
                    // and amount is never reduced. Example: cap 100, amount 80, gain 50 loses 30
                    // and credits 20. At amount 120, gain 50 would give an overflow of 70, which
                    // Min limits to 50, so nothing is credited.
                    over = System.Math.Min(gainAmount, (amount + gainAmount) - cap);
                    discarded += over;
                    amount += gainAmount - over;
                }
                else
                {
                    amount += gainAmount;
                }
                // Only the credited part joins the lifetime total, matching the return value
                // below.
                gainedAllTime += gainAmount - over;

                // The high-water mark is kept only in this branch; basic-type gains never move it.
                if (amount > highWaterMark)
                {
                    highWaterMark = amount;
                }
                return gainAmount - over;
        }
    }

    /// <summary>
    /// Adds a fraction of the lifetime total straight to amount. For example, percentage 0.1 with
    /// gainedAllTime 5000 adds 500. It applies no cap and leaves gainedAllTime, discarded and the
    /// high-water mark unchanged.
    /// </summary>
    public double GainPercentage(double percentage)
    {
        // Reads the field directly, not GetGainedAllTime, so an uncorrected lifetime total (such
        // as 0 after the two-argument constructor) yields a gain of 0.
        double gain = gainedAllTime * percentage;
        amount += gain;
        return gain;
    }

    /// <summary>
    /// baseCap is used only when no cap is cached yet. After that the cached value is returned
    /// whatever is passed, until a load clears it or non-basic Gain overwrites it.
    /// </summary>
    public double GetCap(double baseCap)
    {
        if (cap == 0)
        {
            // For a non-basic type, the value cached here lasts only until the next Gain, which
            // replaces it with that type's own cap.
            cap = CustomFunx.DetermineResCap(type, baseCap);
        }
        return cap;
    }

    /// <summary>
    /// Total lost to caps and to Discard calls; it is never reset in this class.
    /// </summary>
    public double GetDiscarded()
    {
        return discarded;
    }

    /// <summary>
    /// Returns the lifetime total, never less than amount + discarded, and saves that lower bound
    /// back into the field.
    /// </summary>
    public double GetGainedAllTime()
    {
        // Stock that entered without Gain, such as a constructor amount or GainPercentage, would
        // otherwise be missing. For example, gainedAllTime 0 with amount 50 and discarded 10
        // becomes 60. Spending lowers amount but never lowers this total.
        if (gainedAllTime < amount + discarded)
        {
            gainedAllTime = amount + discarded;
        }

        return gainedAllTime;
    }

    /// <summary>
    /// Highest amount recorded by non-basic Gain, including any value restored from a save.
    /// </summary>
    public double GetHighWaterMark()
    {
        return highWaterMark;
    }

    /// <summary>
    /// Sorts the current type into a family that controls Gain's cap rule and
    /// ConvertToGlobalModType's grouping. Tiers of the same name can land in different families.
    /// </summary>
    public ResourceSuperType GetSuperType()
    {
        switch (type)
        {
            case ResourceType.mullets: return ResourceSuperType.basic;
            case ResourceType.mullets2: return ResourceSuperType.basic;
            case ResourceType.mullets3: return ResourceSuperType.basic;
            case ResourceType.mullets4: return ResourceSuperType.basic;
            // mullets5 is rare, not basic, so it takes the hard cap in Gain and has no per-type
            // modifier check in the basic sense.
            case ResourceType.mullets5: return ResourceSuperType.rare;
            // premium has no case of its own in Gain, so it reaches the default hard-cap branch.
            case ResourceType.mullets6: return ResourceSuperType.premium;
            // Being rare sends mulletsTime to the hard-cap branch, where its cap comes from
            // GM.GetTimeMulletCap.
            case ResourceType.mulletsTime: return ResourceSuperType.rare;

            case ResourceType.ooze: return ResourceSuperType.basic;
            case ResourceType.ooze2: return ResourceSuperType.basic;
            case ResourceType.ooze3: return ResourceSuperType.basic;
            case ResourceType.ooze4: return ResourceSuperType.basic;
            case ResourceType.ooze5: return ResourceSuperType.basic;
            case ResourceType.ooze6: return ResourceSuperType.basic;

            case ResourceType.wood: return ResourceSuperType.basic;
            case ResourceType.wood2: return ResourceSuperType.basic;
            case ResourceType.wood3: return ResourceSuperType.basic;
            case ResourceType.wood4: return ResourceSuperType.basic;
            case ResourceType.wood5: return ResourceSuperType.basic;
            case ResourceType.wood6: return ResourceSuperType.basic;

            case ResourceType.ore: return ResourceSuperType.basic;
            case ResourceType.ore2: return ResourceSuperType.basic;
            case ResourceType.ore3: return ResourceSuperType.basic;
            case ResourceType.ore4: return ResourceSuperType.basic;
            case ResourceType.ore5: return ResourceSuperType.basic;
            case ResourceType.ore6: return ResourceSuperType.basic;

            case ResourceType.gems: return ResourceSuperType.basic;
            case ResourceType.gems2: return ResourceSuperType.basic;
            case ResourceType.gems3: return ResourceSuperType.basic;
            case ResourceType.gems4: return ResourceSuperType.basic;
            case ResourceType.gems5: return ResourceSuperType.basic;
            case ResourceType.gems6: return ResourceSuperType.basic;

            case ResourceType.runestones: return ResourceSuperType.basic;
            case ResourceType.runestones2: return ResourceSuperType.basic;
            case ResourceType.runestones3: return ResourceSuperType.basic;
            case ResourceType.runestones4: return ResourceSuperType.basic;
            case ResourceType.runestones5: return ResourceSuperType.basic;
            case ResourceType.runestones6: return ResourceSuperType.basic;

            case ResourceType.prints: return ResourceSuperType.basic;
            case ResourceType.prints2: return ResourceSuperType.basic;
            case ResourceType.prints3: return ResourceSuperType.basic;
            case ResourceType.prints4: return ResourceSuperType.basic;
            case ResourceType.prints5: return ResourceSuperType.basic;
            case ResourceType.prints6: return ResourceSuperType.basic;

            case ResourceType.turds: return ResourceSuperType.basic;
            case ResourceType.turds2: return ResourceSuperType.basic;
            case ResourceType.turds3: return ResourceSuperType.basic;
            case ResourceType.turds4: return ResourceSuperType.basic;
            case ResourceType.turds5: return ResourceSuperType.basic;
            case ResourceType.turds6: return ResourceSuperType.basic;


            case ResourceType.portalKnowledge: return ResourceSuperType.rare;
            case ResourceType.marketCredits: return ResourceSuperType.rare;
            case ResourceType.particles: return ResourceSuperType.particle;
            case ResourceType.QuestCrest: return ResourceSuperType.rare;

            //blacksmith
            case ResourceType.salvage1: return ResourceSuperType.salvage;
            case ResourceType.salvage2: return ResourceSuperType.salvage;
            case ResourceType.salvage3: return ResourceSuperType.salvage;
            case ResourceType.salvage4: return ResourceSuperType.salvage;
            case ResourceType.salvage5: return ResourceSuperType.salvage;
            case ResourceType.salvage6: return ResourceSuperType.salvage;
            case ResourceType.salvage7: return ResourceSuperType.salvage;
            case ResourceType.salvage8: return ResourceSuperType.salvage;
            case ResourceType.salvage9: return ResourceSuperType.salvage;
            case ResourceType.salvage10: return ResourceSuperType.salvage;
            case ResourceType.salvage11: return ResourceSuperType.salvage;
            case ResourceType.salvage12: return ResourceSuperType.salvage;
            case ResourceType.salvage13: return ResourceSuperType.salvage;
            case ResourceType.salvage14: return ResourceSuperType.salvage;
            case ResourceType.salvage15: return ResourceSuperType.salvage;

            //airship
            case ResourceType.airship1: return ResourceSuperType.airship;
            case ResourceType.airship2: return ResourceSuperType.airship;
            case ResourceType.airship6: return ResourceSuperType.airship;
            case ResourceType.airship3: return ResourceSuperType.airship;
            case ResourceType.airship4: return ResourceSuperType.airship;
            case ResourceType.airship5: return ResourceSuperType.airship;

            //herb garden
            case ResourceType.garden1: return ResourceSuperType.plant;
            case ResourceType.garden2: return ResourceSuperType.plant;
            case ResourceType.garden3: return ResourceSuperType.plant;
            case ResourceType.garden4: return ResourceSuperType.plant;
            case ResourceType.garden5: return ResourceSuperType.plant;
            case ResourceType.garden6: return ResourceSuperType.plant;
            case ResourceType.garden7: return ResourceSuperType.plant;
            case ResourceType.garden8: return ResourceSuperType.plant;
            case ResourceType.garden9: return ResourceSuperType.plant;
            case ResourceType.garden10: return ResourceSuperType.plant;
            case ResourceType.garden11: return ResourceSuperType.plant;
            case ResourceType.garden12: return ResourceSuperType.plant;
            case ResourceType.garden13: return ResourceSuperType.plant;
            case ResourceType.garden14: return ResourceSuperType.plant;
            case ResourceType.garden15: return ResourceSuperType.plant;
            case ResourceType.garden16: return ResourceSuperType.plant;
            case ResourceType.garden17: return ResourceSuperType.plant;
            case ResourceType.garden18: return ResourceSuperType.plant;
            case ResourceType.garden19: return ResourceSuperType.plant;
            case ResourceType.garden20: return ResourceSuperType.plant;
            case ResourceType.garden21: return ResourceSuperType.plant;
            case ResourceType.garden22: return ResourceSuperType.plant;
            case ResourceType.garden23: return ResourceSuperType.plant;
            case ResourceType.garden24: return ResourceSuperType.plant;
            case ResourceType.garden25: return ResourceSuperType.plant;
            case ResourceType.garden26: return ResourceSuperType.plant;
            case ResourceType.garden27: return ResourceSuperType.plant;
            case ResourceType.garden28: return ResourceSuperType.plant;
            case ResourceType.garden29: return ResourceSuperType.plant;
            case ResourceType.garden30: return ResourceSuperType.plant;

            case ResourceType.diving1: return ResourceSuperType.dungeonDiver;
            case ResourceType.diving2: return ResourceSuperType.dungeonDiver;
            case ResourceType.diving3: return ResourceSuperType.dungeonDiver;
            case ResourceType.diving4: return ResourceSuperType.dungeonDiver;
            case ResourceType.diving5: return ResourceSuperType.dungeonDiver;
            case ResourceType.diving6: return ResourceSuperType.dungeonDiver;
            case ResourceType.diving7: return ResourceSuperType.dungeonDiver;
            case ResourceType.diving8: return ResourceSuperType.dungeonDiver;
            case ResourceType.diving9: return ResourceSuperType.dungeonDiver;
            case ResourceType.diving10: return ResourceSuperType.dungeonDiver;

            // compute shares the chip family with the chip tiers, so Gain reaches its special
            // storage-cap case through the default branch.
            case ResourceType.compute: return ResourceSuperType.chip;
            case ResourceType.chip1: return ResourceSuperType.chip;
            case ResourceType.chip2: return ResourceSuperType.chip;
            case ResourceType.chip3: return ResourceSuperType.chip;
            case ResourceType.chip4: return ResourceSuperType.chip;
            case ResourceType.chip5: return ResourceSuperType.chip;
            case ResourceType.chip6: return ResourceSuperType.chip;
            case ResourceType.chip7: return ResourceSuperType.chip;
            case ResourceType.chip8: return ResourceSuperType.chip;
            case ResourceType.chip9: return ResourceSuperType.chip;
            case ResourceType.chip10: return ResourceSuperType.chip;
        }
        // Any type not listed, such as the slot types, counts as basic and gets the soft cap with
        // a lazily computed cap.
        return ResourceSuperType.basic;
    }

    /// <summary>
    /// Moves this object's type to the next tier in its chain and returns true, or returns false
    /// and changes nothing when there is no next tier. amount and the counters carry over
    /// unchanged.
    /// </summary>
    public bool IncreaseTier()
    {
        // cap is not reset here. A basic type keeps the previous tier's cached cap in Gain, while
        // a non-basic type gets a fresh cap on its next Gain.
        switch (type)
        {
            case ResourceType.mullets: type = ResourceType.mullets2; break;
            case ResourceType.mullets2: type = ResourceType.mullets3; break;
            // The mullet chain stops at mullets4, so mullets4, mullets5, mullets6 and mulletsTime
            // all return false.
            case ResourceType.mullets3: type = ResourceType.mullets4; break;

            case ResourceType.ooze: type = ResourceType.ooze2; break;
            case ResourceType.ooze2: type = ResourceType.ooze3; break;
            case ResourceType.ooze3: type = ResourceType.ooze4; break;
            case ResourceType.ooze4: type = ResourceType.ooze5; break;
            case ResourceType.ooze5: type = ResourceType.ooze6; break;

            case ResourceType.wood: type = ResourceType.wood2; break;
            case ResourceType.wood2: type = ResourceType.wood3; break;
            case ResourceType.wood3: type = ResourceType.wood4; break;
            case ResourceType.wood4: type = ResourceType.wood5; break;
            case ResourceType.wood5: type = ResourceType.wood6; break;

            case ResourceType.ore: type = ResourceType.ore2; break;
            case ResourceType.ore2: type = ResourceType.ore3; break;
            case ResourceType.ore3: type = ResourceType.ore4; break;
            case ResourceType.ore4: type = ResourceType.ore5; break;
            case ResourceType.ore5: type = ResourceType.ore6; break;

            case ResourceType.gems: type = ResourceType.gems2; break;
            case ResourceType.gems2: type = ResourceType.gems3; break;
            case ResourceType.gems3: type = ResourceType.gems4; break;
            case ResourceType.gems4: type = ResourceType.gems5; break;
            case ResourceType.gems5: type = ResourceType.gems6; break;

            case ResourceType.runestones: type = ResourceType.runestones2; break;
            case ResourceType.runestones2: type = ResourceType.runestones3; break;
            case ResourceType.runestones3: type = ResourceType.runestones4; break;
            case ResourceType.runestones4: type = ResourceType.runestones5; break;
            case ResourceType.runestones5: type = ResourceType.runestones6; break;

            case ResourceType.prints: type = ResourceType.prints2; break;
            case ResourceType.prints2: type = ResourceType.prints3; break;
            case ResourceType.prints3: type = ResourceType.prints4; break;
            case ResourceType.prints4: type = ResourceType.prints5; break;
            case ResourceType.prints5: type = ResourceType.prints6; break;

            case ResourceType.turds: type = ResourceType.turds2; break;
            case ResourceType.turds2: type = ResourceType.turds3; break;
            case ResourceType.turds3: type = ResourceType.turds4; break;
            case ResourceType.turds4: type = ResourceType.turds5; break;
            case ResourceType.turds5: type = ResourceType.turds6; break;

            //blacksmith
            case ResourceType.salvage1: type = ResourceType.salvage2; break;
            case ResourceType.salvage2: type = ResourceType.salvage3; break;
            case ResourceType.salvage3: type = ResourceType.salvage4; break;
            case ResourceType.salvage4: type = ResourceType.salvage5; break;
            case ResourceType.salvage5: type = ResourceType.salvage6; break;
            case ResourceType.salvage6: type = ResourceType.salvage7; break;
            case ResourceType.salvage7: type = ResourceType.salvage8; break;
            case ResourceType.salvage8: type = ResourceType.salvage9; break;
            case ResourceType.salvage9: type = ResourceType.salvage10; break;
            case ResourceType.salvage10: type = ResourceType.salvage11; break;
            case ResourceType.salvage11: type = ResourceType.salvage12; break;
            case ResourceType.salvage12: type = ResourceType.salvage13; break;
            case ResourceType.salvage13: type = ResourceType.salvage14; break;
            case ResourceType.salvage14: type = ResourceType.salvage15; break;

            //herb garden
            case ResourceType.garden1: type = ResourceType.garden2; break;
            case ResourceType.garden2: type = ResourceType.garden3; break;
            case ResourceType.garden3: type = ResourceType.garden4; break;
            case ResourceType.garden4: type = ResourceType.garden5; break;
            case ResourceType.garden5: type = ResourceType.garden6; break;
            case ResourceType.garden6: type = ResourceType.garden7; break;
            case ResourceType.garden7: type = ResourceType.garden8; break;
            case ResourceType.garden8: type = ResourceType.garden9; break;
            case ResourceType.garden9: type = ResourceType.garden10; break;
            case ResourceType.garden10: type = ResourceType.garden11; break;
            case ResourceType.garden11: type = ResourceType.garden12; break;
            case ResourceType.garden12: type = ResourceType.garden13; break;
            case ResourceType.garden13: type = ResourceType.garden14; break;
            case ResourceType.garden14: type = ResourceType.garden15; break;
            case ResourceType.garden15: type = ResourceType.garden16; break;
            case ResourceType.garden16: type = ResourceType.garden17; break;
            case ResourceType.garden17: type = ResourceType.garden18; break;
            case ResourceType.garden18: type = ResourceType.garden19; break;
            case ResourceType.garden19: type = ResourceType.garden20; break;
            case ResourceType.garden20: type = ResourceType.garden21; break;
            case ResourceType.garden21: type = ResourceType.garden22; break;
            case ResourceType.garden22: type = ResourceType.garden23; break;
            case ResourceType.garden23: type = ResourceType.garden24; break;
            case ResourceType.garden24: type = ResourceType.garden25; break;
            case ResourceType.garden25: type = ResourceType.garden26; break;
            case ResourceType.garden26: type = ResourceType.garden27; break;
            case ResourceType.garden27: type = ResourceType.garden28; break;
            case ResourceType.garden28: type = ResourceType.garden29; break;
            case ResourceType.garden29: type = ResourceType.garden30; break;

            case ResourceType.diving1: type = ResourceType.diving2; break;
            case ResourceType.diving2: type = ResourceType.diving3; break;
            case ResourceType.diving3: type = ResourceType.diving4; break;
            case ResourceType.diving4: type = ResourceType.diving5; break;
            case ResourceType.diving5: type = ResourceType.diving6; break;
            case ResourceType.diving6: type = ResourceType.diving7; break;
            case ResourceType.diving7: type = ResourceType.diving8; break;
            case ResourceType.diving8: type = ResourceType.diving9; break;
            case ResourceType.diving9: type = ResourceType.diving10; break;

            // Reached by top tiers (ooze6, salvage15, garden30, diving10 and so on) and by
            // untiered kinds, including every airship type.
            default: return false;
        }
        return true;
    }

    /// <summary>
    /// Removes up to spendAmount and returns how much was actually taken, so callers can compare
    /// the result with what they asked for. gainedAllTime and discarded are not touched.
    /// </summary>
    public double Spend(double spendAmount)
    {
        // marketCredits is exempt from the floor: the full amount is always taken, and the balance
        // may go below zero.
        if (type == ResourceType.marketCredits)
        {
            amount -= spendAmount;
            return spendAmount;
        }

        // An empty or negative stock yields nothing and is left as it is.
        if (amount <= 0)
        {
            return 0;
        }

        if (amount >= spendAmount)
        {
            amount -= spendAmount;
            return spendAmount;
        }
        // Partial spend: the stock is emptied and its old value returned. For example, amount 30
        // with a request of 50 returns 30 and leaves 0.
        spendAmount = amount;
        amount = 0;
        return spendAmount;
    }
}
