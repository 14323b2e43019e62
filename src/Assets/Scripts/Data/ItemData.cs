/*
 * Builds id lists for a level range and answers questions about a single item's effects and
 * properties. GetMaterialList and GetUsableItemList add fixed blocks of ids for each whole level
 * their range covers, and the material list also filters each block by a rarity range. Three
 * static id lists sit alongside them, and IsCraftOnly checks one of them. The instance helpers
 * scan the item's combat effects or property lists and stop at the first match.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.Rendering;
using UnityEngine.Serialization;

public partial class ItemData
{
    public readonly int id; // the id of the item being described
    public readonly ItemType type; //what type of item this is
    public readonly List<SpecialProperty> mandatoryProperties; //what the item always has (if a recipe)
    public readonly List<SpecialProperty> optionalProperties; //what the item has a chance to add (if a recipe)
    /// <summary>
    /// The effect predicates below scan this list in order, so an empty list makes all of them
    /// return false.
    /// </summary>
    public readonly List<CombatEffect> combatEffects;


    #region GetInfo

    /// <summary>
    /// Level band N contributes ids when levelLow ≤ N ≤ levelHigh, and inside a band each id is
    /// gated by the rarity range. The bounds are doubles, so levelLow 2.5 and levelHigh 3.5 include
    /// only band 3.
    /// </summary>
    public static List<int> GetMaterialList(double levelLow, double levelHigh, Rarity minRarity, Rarity maxRarity, bool special = true, bool emblems = false)
    {
        List<int> materialList = new List<int>();
        //special materialList
        if (special)
        {
            // These are added whenever special is true, whatever the level or rarity.
            materialList.AddRange(new List<int> { 10050, 10051});
        }

        if (maxRarity == Rarity.awesome)
        {
            // These depend only on maxRarity being awesome, not on the level range.
            materialList.AddRange(new List<int> { 99900, 99901, 99902, 99903});
        }

        // Keeping levelLow below 9 makes the lower test pass for every band from 9 up, so those
        // bands are decided by levelHigh alone. For example, levelLow 12 and levelHigh 12 become
        // 8.9 and 12, which includes bands 9, 10, 11 and 12.
        if (levelLow >= 9.0)
            levelLow = 8.9;
        // The first entry needs only levelLow ≤ 1 and a minimum of common, and levelHigh is not
        // checked here.
        if (levelLow <= 1.0 && minRarity == Rarity.common)
        {
            materialList.Add(10100);
        }
        if (levelLow <= 2.0 && levelHigh >= 2.0)
        {
            // The first id of a band needs minRarity to be exactly common, while the later ids
            // compare integer rarity values instead.
            if (minRarity == Rarity.common)
            {
                materialList.Add(10200);
            }
            // Each test adds an id when its value k lies between minRarity and maxRarity as
            // integers. For example, minRarity 3 and maxRarity 5 add the band's k = 3, 4 and 5
            // entries.
            if ((int) minRarity <= 2 && (int) maxRarity >= 2)
            {
                materialList.Add(10201);
            }
            if ((int) minRarity <= 3 && (int) maxRarity >= 3)
            {
                materialList.Add(10202);
            }
            if ((int) minRarity <= 4 && (int) maxRarity >= 4)
            {
                materialList.Add(10203);
            }
            if ((int) minRarity <= 5 && (int) maxRarity >= 5)
            {
                materialList.Add(10204);
            }
            if ((int) minRarity <= 6 && (int) maxRarity >= 6)
            {
                materialList.Add(10205);
            }
            // Band 2 has checks only up to value 7, so a maxRarity of 8 adds nothing further in
            // this band.
            if ((int) minRarity <= 7 && (int) maxRarity >= 7)
            {
                materialList.Add(10206);
            }
        }
        // From band 3 on, each band adds an eighth check for value 8.
        if (levelLow <= 3.0 && levelHigh >= 3.0)
        {
            if (minRarity == Rarity.common)
            {
                materialList.Add(10300);
            }
            if ((int) minRarity <= 2 && (int) maxRarity >= 2)
            {
                materialList.Add(10301);
            }
            if ((int) minRarity <= 3 && (int) maxRarity >= 3)
            {
                materialList.Add(10302);
            }
            if ((int) minRarity <= 4 && (int) maxRarity >= 4)
            {
                materialList.Add(10303);
            }
            if ((int) minRarity <= 5 && (int) maxRarity >= 5)
            {
                materialList.Add(10304);
            }
            if ((int) minRarity <= 6 && (int) maxRarity >= 6)
            {
                materialList.Add(10305);
            }
            if ((int) minRarity <= 7 && (int) maxRarity >= 7)
            {
                materialList.Add(10306);
            }
            if ((int) minRarity <= 8 && (int) maxRarity >= 8)
            {
                materialList.Add(10307);
            }
        }
        if (levelLow <= 4.0 && levelHigh >= 4.0)
        {
            if (minRarity == Rarity.common)
            {
                materialList.Add(10400);
            }
            if ((int) minRarity <= 2 && (int) maxRarity >= 2)
            {
                materialList.Add(10401);
            }
            if ((int) minRarity <= 3 && (int) maxRarity >= 3)
            {
                materialList.Add(10402);
            }
            if ((int) minRarity <= 4 && (int) maxRarity >= 4)
            {
                materialList.Add(10403);
            }
            if ((int) minRarity <= 5 && (int) maxRarity >= 5)
            {
                materialList.Add(10404);
            }
            if ((int) minRarity <= 6 && (int) maxRarity >= 6)
            {
                materialList.Add(10405);
            }
            if ((int) minRarity <= 7 && (int) maxRarity >= 7)
            {
                materialList.Add(10406);
            }
            if ((int) minRarity <= 8 && (int) maxRarity >= 8)
            {
                materialList.Add(10407);
            }
        }
        if (levelLow <= 5.0 && levelHigh >= 5.0)
        {
            if (minRarity == Rarity.common)
            {
                materialList.Add(10500);
            }
            if ((int) minRarity <= 2 && (int) maxRarity >= 2)
            {
                materialList.Add(10501);
            }
            if ((int) minRarity <= 3 && (int) maxRarity >= 3)
            {
                materialList.Add(10502);
            }
            if ((int) minRarity <= 4 && (int) maxRarity >= 4)
            {
                materialList.Add(10503);
            }
            if ((int) minRarity <= 5 && (int) maxRarity >= 5)
            {
                materialList.Add(10504);
            }
            if ((int) minRarity <= 6 && (int) maxRarity >= 6)
            {
                materialList.Add(10505);
            }
            if ((int) minRarity <= 7 && (int) maxRarity >= 7)
            {
                materialList.Add(10506);
            }
            if ((int) minRarity <= 8 && (int) maxRarity >= 8)
            {
                materialList.Add(10507);
            }
        }
        if (levelLow <= 6.0 && levelHigh >= 6.0)
        {
            if (minRarity == Rarity.common)
            {
                materialList.Add(10600);
            }
            if ((int) minRarity <= 2 && (int) maxRarity >= 2)
            {
                materialList.Add(10601);
            }
            if ((int) minRarity <= 3 && (int) maxRarity >= 3)
            {
                materialList.Add(10602);
            }
            if ((int) minRarity <= 4 && (int) maxRarity >= 4)
            {
                materialList.Add(10603);
            }
            if ((int) minRarity <= 5 && (int) maxRarity >= 5)
            {
                materialList.Add(10604);
            }
            if ((int) minRarity <= 6 && (int) maxRarity >= 6)
            {
                materialList.Add(10605);
            }
            if ((int) minRarity <= 7 && (int) maxRarity >= 7)
            {
                materialList.Add(10606);
            }
            if ((int) minRarity <= 8 && (int) maxRarity >= 8)
            {
                materialList.Add(10607);
            }
        }
        if (levelLow <= 7.0 && levelHigh >= 7.0)
        {
            if (minRarity == Rarity.common)
            {
                materialList.Add(10700);
            }
            if ((int) minRarity <= 2 && (int) maxRarity >= 2)
            {
                materialList.Add(10701);
            }
            if ((int) minRarity <= 3 && (int) maxRarity >= 3)
            {
                materialList.Add(10702);
            }
            if ((int) minRarity <= 4 && (int) maxRarity >= 4)
            {
                materialList.Add(10703);
            }
            if ((int) minRarity <= 5 && (int) maxRarity >= 5)
            {
                materialList.Add(10704);
            }
            if ((int) minRarity <= 6 && (int) maxRarity >= 6)
            {
                materialList.Add(10705);
            }
            if ((int) minRarity <= 7 && (int) maxRarity >= 7)
            {
                materialList.Add(10706);
            }
            if ((int) minRarity <= 8 && (int) maxRarity >= 8)
            {
                materialList.Add(10707);
            }
        }
        // Band 8 is the last band a clamped levelLow can exclude, which happens when levelLow is
        // above 8 and at most 8.9.
        if (levelLow <= 8.0 && levelHigh >= 8.0)
        {
            if (minRarity == Rarity.common)
            {
                materialList.Add(10800);
            }
            if ((int) minRarity <= 2 && (int) maxRarity >= 2)
            {
                materialList.Add(10801);
            }
            if ((int) minRarity <= 3 && (int) maxRarity >= 3)
            {
                materialList.Add(10802);
            }
            if ((int) minRarity <= 4 && (int) maxRarity >= 4)
            {
                materialList.Add(10803);
            }
            if ((int) minRarity <= 5 && (int) maxRarity >= 5)
            {
                materialList.Add(10804);
            }
            if ((int) minRarity <= 6 && (int) maxRarity >= 6)
            {
                materialList.Add(10805);
            }
            if ((int) minRarity <= 7 && (int) maxRarity >= 7)
            {
                materialList.Add(10806);
            }
            if ((int) minRarity <= 8 && (int) maxRarity >= 8)
            {
                materialList.Add(10807);
            }
        }
        // Since levelLow is at most 8.9 after the clamp, this test reduces to levelHigh ≥ 9.
        if (levelLow <= 9.0 && levelHigh >= 9.0)
        {
            if (minRarity == Rarity.common)
            {
                materialList.Add(10900);
            }
            if ((int) minRarity <= 2 && (int) maxRarity >= 2)
            {
                materialList.Add(10901);
            }
            if ((int) minRarity <= 3 && (int) maxRarity >= 3)
            {
                materialList.Add(10902);
            }
            if ((int) minRarity <= 4 && (int) maxRarity >= 4)
            {
                materialList.Add(10903);
            }
            if ((int) minRarity <= 5 && (int) maxRarity >= 5)
            {
                materialList.Add(10904);
            }
            if ((int) minRarity <= 6 && (int) maxRarity >= 6)
            {
                materialList.Add(10905);
            }
            if ((int) minRarity <= 7 && (int) maxRarity >= 7)
            {
                materialList.Add(10906);
            }
            if ((int) minRarity <= 8 && (int) maxRarity >= 8)
            {
                materialList.Add(10907);
            }
        }
        // With the clamp, a range of 3 to 10 collects every band from 3 through 10.
        if (levelLow <= 10.0 && levelHigh >= 10.0)
        {
            if (minRarity == Rarity.common)
            {
                materialList.Add(11000);
            }
            if ((int) minRarity <= 2 && (int) maxRarity >= 2)
            {
                materialList.Add(11001);
            }
            if ((int) minRarity <= 3 && (int) maxRarity >= 3)
            {
                materialList.Add(11002);
            }
            if ((int) minRarity <= 4 && (int) maxRarity >= 4)
            {
                materialList.Add(11003);
            }
            if ((int) minRarity <= 5 && (int) maxRarity >= 5)
            {
                materialList.Add(11004);
            }
            if ((int) minRarity <= 6 && (int) maxRarity >= 6)
            {
                materialList.Add(11005);
            }
            if ((int) minRarity <= 7 && (int) maxRarity >= 7)
            {
                materialList.Add(11006);
            }
            if ((int) minRarity <= 8 && (int) maxRarity >= 8)
            {
                materialList.Add(11007);
            }
        }
        // A range of 10.5 to 11.5 becomes 8.9 to 11.5 after the clamp, so bands 9, 10 and 11 all
        // join, not only band 11.
        if (levelLow <= 11.0 && levelHigh >= 11.0)
        {
            if (minRarity == Rarity.common)
            {
                materialList.Add(11100);
            }
            if ((int) minRarity <= 2 && (int) maxRarity >= 2)
            {
                materialList.Add(11101);
            }
            if ((int) minRarity <= 3 && (int) maxRarity >= 3)
            {
                materialList.Add(11102);
            }
            if ((int) minRarity <= 4 && (int) maxRarity >= 4)
            {
                materialList.Add(11103);
            }
            if ((int) minRarity <= 5 && (int) maxRarity >= 5)
            {
                materialList.Add(11104);
            }
            if ((int) minRarity <= 6 && (int) maxRarity >= 6)
            {
                materialList.Add(11105);
            }
            if ((int) minRarity <= 7 && (int) maxRarity >= 7)
            {
                materialList.Add(11106);
            }
            if ((int) minRarity <= 8 && (int) maxRarity >= 8)
            {
                materialList.Add(11107);
            }
        }
        if (levelLow <= 12.0 && levelHigh >= 12.0)
        {
            if (minRarity == Rarity.common)
            {
                materialList.Add(11200);
            }
            if ((int) minRarity <= 2 && (int) maxRarity >= 2)
            {
                materialList.Add(11201);
            }
            if ((int) minRarity <= 3 && (int) maxRarity >= 3)
            {
                materialList.Add(11202);
            }
            if ((int) minRarity <= 4 && (int) maxRarity >= 4)
            {
                materialList.Add(11203);
            }
            if ((int) minRarity <= 5 && (int) maxRarity >= 5)
            {
                materialList.Add(11204);
            }
            if ((int) minRarity <= 6 && (int) maxRarity >= 6)
            {
                materialList.Add(11205);
            }
            if ((int) minRarity <= 7 && (int) maxRarity >= 7)
            {
                materialList.Add(11206);
            }
            if ((int) minRarity <= 8 && (int) maxRarity >= 8)
            {
                materialList.Add(11207);
            }
        }
        if (levelLow <= 13.0 && levelHigh >= 13.0)
        {
            if (minRarity == Rarity.common)
            {
                materialList.Add(11300);
            }
            if ((int) minRarity <= 2 && (int) maxRarity >= 2)
            {
                materialList.Add(11301);
            }
            if ((int) minRarity <= 3 && (int) maxRarity >= 3)
            {
                materialList.Add(11302);
            }
            if ((int) minRarity <= 4 && (int) maxRarity >= 4)
            {
                materialList.Add(11303);
            }
            if ((int) minRarity <= 5 && (int) maxRarity >= 5)
            {
                materialList.Add(11304);
            }
            if ((int) minRarity <= 6 && (int) maxRarity >= 6)
            {
                materialList.Add(11305);
            }
            if ((int) minRarity <= 7 && (int) maxRarity >= 7)
            {
                materialList.Add(11306);
            }
            if ((int) minRarity <= 8 && (int) maxRarity >= 8)
            {
                materialList.Add(11307);
            }
        }
        if (levelLow <= 14.0 && levelHigh >= 14.0)
        {
            if (minRarity == Rarity.common)
            {
                materialList.Add(11400);
            }
            if ((int) minRarity <= 2 && (int) maxRarity >= 2)
            {
                materialList.Add(11401);
            }
            if ((int) minRarity <= 3 && (int) maxRarity >= 3)
            {
                materialList.Add(11402);
            }
            if ((int) minRarity <= 4 && (int) maxRarity >= 4)
            {
                materialList.Add(11403);
            }
            if ((int) minRarity <= 5 && (int) maxRarity >= 5)
            {
                materialList.Add(11404);
            }
            if ((int) minRarity <= 6 && (int) maxRarity >= 6)
            {
                materialList.Add(11405);
            }
            if ((int) minRarity <= 7 && (int) maxRarity >= 7)
            {
                materialList.Add(11406);
            }
            if ((int) minRarity <= 8 && (int) maxRarity >= 8)
            {
                materialList.Add(11407);
            }
        }
        // This is the highest band, so a levelHigh above 15 adds no more material ids.
        if (levelLow <= 15.0 && levelHigh >= 15.0)
        {
            if (minRarity == Rarity.common)
            {
                materialList.Add(11500);
            }
            if ((int) minRarity <= 2 && (int) maxRarity >= 2)
            {
                materialList.Add(11501);
            }
            if ((int) minRarity <= 3 && (int) maxRarity >= 3)
            {
                materialList.Add(11502);
            }
            if ((int) minRarity <= 4 && (int) maxRarity >= 4)
            {
                materialList.Add(11503);
            }
            if ((int) minRarity <= 5 && (int) maxRarity >= 5)
            {
                materialList.Add(11504);
            }
            if ((int) minRarity <= 6 && (int) maxRarity >= 6)
            {
                materialList.Add(11505);
            }
            if ((int) minRarity <= 7 && (int) maxRarity >= 7)
            {
                materialList.Add(11506);
            }
            if ((int) minRarity <= 8 && (int) maxRarity >= 8)
            {
                materialList.Add(11507);
            }
        }
        // Sorting happens before the emblem ids are appended. Those ids are smaller than
        // everything added earlier, so with emblems on, the list ends with a low run after the
        // sorted part.
        materialList.Sort();

        if (emblems)
        {
            // These are appended whatever the level and rarity range.
            materialList.AddRange(new List<int> {10000, 10001, 10002, 10003, 10004, 10005, 10006, 10007, 10008, 10009});
        }

        return materialList;
    }

    /// <summary>
    /// Unlike the material list, levelLow is not clamped, so a range starting above a band always
    /// skips it. For levels 3 to 4, the result is the band 3 and band 4 ids merged and sorted.
    /// </summary>
    public static List<int> GetUsableItemList(double levelLow, double levelHigh)
    {
        List<int> usableList = new List<int>();
        // The first block needs only levelLow ≤ 1, so a range of 0 to 0 still returns it.
        if (levelLow <= 1.0)
        {
            usableList.AddRange(new List<int> { 1000, 1070, 1090, 1110,}); 
        }
        if (levelLow <= 2.0 && levelHigh >= 2.0)
        {
            usableList.AddRange(new List<int> {1010, 1030, 1050, 1091, 1111, 1600} );
        }
        if (levelLow <= 3.0 && levelHigh >= 3.0)
        {
            usableList.AddRange(new List<int> {1001, 1071, 1092, 1112, 1180, 1190, 1200, 1400, 1420, 1500, 1520, 1610 } );
            
        }
        if (levelLow <= 4.0 && levelHigh >= 4.0)
        {
            usableList.AddRange(new List<int> { 1011, 1031, 1051, 1072, 1093, 1113, 1130,1150,1170, 1401, 1421, 1510, 1530, 1601 } );
        }
        if (levelLow <= 5.0 && levelHigh >= 5.0)
        {
            usableList.AddRange(new List<int> {  1002, 1012, 1073, 1094, 1114, 1131, 1151, 1181, 1191, 1201} );
        }
        if (levelLow <= 6.0 && levelHigh >= 6.0)
        {
            usableList.AddRange(new List<int> {  1003, 1032, 1052, 1095, 1115, 1402, 1422, 1501, 1521, 1602, 1611 } );
        }
        if (levelLow <= 7.0 && levelHigh >= 7.0)
        {
            usableList.AddRange(new List<int> { 1013, 1074, 1096, 1116, 1132, 1152, 1171, 1182, 1192, 1202, 1403, 1423 } );
        }
        if (levelLow <= 8.0 && levelHigh >= 8.0)
        {
            usableList.AddRange(new List<int> { 1004, 1014, 1033, 1053, 1075, 1097, 1117, 1133, 1153, 1404, 1424, 1511, 1531, 1603 } );
        }
        if (levelLow <= 9.0 && levelHigh >= 9.0)
        {
            usableList.AddRange(new List<int> { 1005, 1076, 1183, 1193, 1203, 1502, 1522, 1612 } );
        }
        if (levelLow <= 10.0 && levelHigh >= 10.0)
        {
            usableList.AddRange(new List<int> { 1015, 1034, 1054, 1134, 1154, 1172, 1300, 1405, 1425, 1604 } );
        }
        if (levelLow <= 11.0 && levelHigh >= 11.0)
        {
            usableList.AddRange(new List<int> { 1006, 1077, 1135, 1155 } );
        }
        if (levelLow <= 12.0 && levelHigh >= 12.0)
        {
            usableList.AddRange(new List<int> { 1016, 1035, 1055, 1503, 1512, 1523, 1532, 1605, 1613 } );
        }
        if (levelLow <= 13.0 && levelHigh >= 13.0)
        {
            usableList.AddRange(new List<int> { 1007, 1136, 1156} );
        }
        if (levelLow <= 14.0 && levelHigh >= 14.0)
        {
            usableList.AddRange(new List<int> { 1017, 1036, 1056, 1137, 1157, 1406, 1426, 1606} );
        }
        if (levelLow <= 15.0 && levelHigh >= 15.0)
        {
            usableList.AddRange(new List<int> { 1301, 1614} );
        }
        if (levelLow <= 16.0 && levelHigh >= 16.0)
        {
            usableList.AddRange(new List<int> { 1018, 1037, 1057, 1513, 1533, 1607} );
        }
        // Above 16 only some levels add ids, so a range of 17 to 17 returns an empty list.
        if (levelLow <= 18.0 && levelHigh >= 18.0)
        {
            usableList.AddRange(new List<int> { 1615 } );
        }
        if (levelLow <= 20.0 && levelHigh >= 20.0)
        {
            usableList.AddRange(new List<int> { 1302 } );
        }
        if (levelLow <= 21.0 && levelHigh >= 21.0)
        {
            usableList.AddRange(new List<int> { 1616  } );
        }
        if (levelLow <= 24.0 && levelHigh >= 24.0)
        {
            usableList.AddRange(new List<int> { 1617 } );
        }
        if (levelLow <= 25.0 && levelHigh >= 25.0)
        {
            usableList.AddRange(new List<int> { 1303 } );
        }
        // Blocks from different bands interleave, and sorting restores ascending order.
        usableList.Sort();
        return usableList;
    }
    /// <summary>
    /// This list is public, static and mutable, and IsCraftOnly reads it at call time.
    /// </summary>
    public static List<int> craftOnlyEquips = new List<int>
        {8005, 8100, 8101, 8102, 8103, 8104, 8105, 8106, 8107, 8200, 8210, 8220, 8230, 8240, 8250, 8251, 8252, 8253, 8254, 8290, 8300, 8301, 8302};
    public static List<int> fuseOnlyEquips = new List<int> { 9000, 9010, 9011, 9012, 9013, 9020, 9030 };
    /// <summary>
    /// Every id here also appears in craftOnlyEquips, so IsCraftOnly returns true for each of them.
    /// </summary>
    public static List<int> expedOnlyRecipe = new List<int>
        { 8200, 8210, 8220, 8230, 8240, 8250, 8251, 8252, 8253, 8254, 8290 };
    #endregion

    #region HelperFunctions

    /// <summary>
    /// This returns at the first effect of the given type.
    /// </summary>
    public bool HasEffect(CombatEffectType useEffect)
    {
        foreach (var effect in combatEffects)
        {
            if (effect.effectType == useEffect)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Mandatory properties are searched first, so when both lists carry the bonus the mandatory
    /// one is returned. Null means neither list has it.
    /// </summary>
    public SpecialProperty HasProperty(GlobalModTypes type)
    {
        foreach (SpecialProperty property in mandatoryProperties)
        {
            if (property.bonus == type)
                return property;
        }

        foreach (var property in optionalProperties)
        {
            if (property.bonus == type)
                return property;
        }

        return null;
    }

    /// <summary>
    /// This is a linear scan, and any id not in craftOnlyEquips gives false.
    /// </summary>
    public static bool IsCraftOnly(int id)
    {
        foreach (int itemID in craftOnlyEquips)
        {
            if (id == itemID)
                return true;
        }

        return false;
    }

    /// <summary>
    /// This is the same test as HasEffect with cleanseNegStatus.
    /// </summary>
    public bool IsCureStatus()
    {
        foreach (var effect in combatEffects)
        {
            if (effect.effectType == CombatEffectType.cleanseNegStatus)
                return true;
        }

        return false;
    }

    /// <summary>
    /// This returns true if any effect qualifies, whatever its position in the list.
    /// </summary>
    public bool IsForCombatOnly()
    {
        foreach (CombatEffect effect in combatEffects)
        {
            switch (effect.effectType)
            {
                case CombatEffectType.bomb:
                case CombatEffectType.damage:
                case CombatEffectType.delay:
                    return true;
                case CombatEffectType.buff:
                    if (effect.effectTargetType == TargetType.adversary)
                        return true;
                    // Only a buff aimed at an adversary counts, and any other buff leaves the
                    // switch so the loop moves on to the next effect.
                    break;
                default:
                    break;
            }
        }

        return false;
    }

    /// <summary>
    /// This is the same test as HasEffect with heal.
    /// </summary>
    public bool IsHealing()
    {
        foreach (var effect in combatEffects)
        {
            if (effect.effectType == CombatEffectType.heal)
                return true;
        }

        return false;
    }

    /// <summary>
    /// This is the same test as HasEffect with resurrect.
    /// </summary>
    public bool IsResurrect()
    {
        foreach (var effect in combatEffects)
        {
            if (effect.effectType == CombatEffectType.resurrect)
                return true;
        }

        return false;
    }
    #endregion
}
