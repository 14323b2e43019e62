/*
 * Serves as the static catalogue of relics: which ids a new player starts with, which ids are
 * shown and in what order, and the full definition for any id. GetRelicData makes a fresh
 * RelicData on every call. It first fills in the values that all relics share. A switch on the id
 * then adds the name and description, plus the bonus, production, drawback and charge entries for
 * that relic. Reliquary.UnlockRelic walks GetRelicDisplayList in order to pick the next relic to
 * hand out.
 */
using System.Collections.Generic;
using UnityEngine;

public static class RelicDB
{
    /// <summary>
    /// Returns a new list on each call, so a caller can change it without affecting later calls.
    /// </summary>
    public static List<int> GetInitialUnlockedList()
    {
        return new List<int> { 1, 2 };
    }

    /// <summary>
    /// UnlockRelic() with no id hands relics out in this order. An id missing from this list is
    /// never chosen that way.
    /// </summary>
    public static List<int> GetRelicDisplayList()
    {
        return new List<int> { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
    }

    public static RelicData GetRelicData(int id)
    {
        // Shared defaults: bonus and production grow additively, and charge grows multiplicatively
        // by 1.2. None of the cases below overrides the activation requirement or the first-level
        // charge, so every relic keeps these values.
        RelicData data = new RelicData
        {
            id = id,
            icon = Resources.Load<Sprite>("Icons/Relics/" + id),
            bonusIncreaseMethod = IncreaseType.additive,
            productionIncreaseMethod = IncreaseType.additive,
            chargeIncreaseMethod = IncreaseType.multiplicative,
            chargeIncreaseAmount = 1.2f,
            activationTimeReqd = 3600f,
            chargeForFirstLevel = 100f
        };

        // Each case appends to parallel lists. Entry i of bonusType, baseBonus and bonusPerLevel
        // describes one bonus, and the same holds for
        // productionRes/baseProduction/productionPerLevel and heroDrawback/baseDrawback. Adding to
        // one list without its partners would misalign the entries.
        switch (id)
        {
            case 1:
                data.name = "Cracked Mullet Chalice";
                data.desc = "A chalice that spills mullets whenever it triggers.";
                data.bonusType.Add(GlobalModTypes.allMullets); data.baseBonus.Add(1.1); data.bonusPerLevel.Add(0.02);
                data.productionRes.Add(ResourceType.mullets); data.baseProduction.Add(500); data.productionPerLevel.Add(100);
                // Drawbacks get only a base value here, with no per-level entry.
                data.heroDrawback.Add(GlobalModTypes.agility); data.baseDrawback.Add(0.95);
                data.chargeMode = RelicChargeMode.kills;
                break;
            case 2:
                data.name = "Dripping Ooze Skull";
                data.desc = "A skull that never stops dripping ooze.";
                data.bonusType.Add(GlobalModTypes.allOoze); data.baseBonus.Add(1.1); data.bonusPerLevel.Add(0.02);
                data.productionRes.Add(ResourceType.ooze); data.baseProduction.Add(200); data.productionPerLevel.Add(40);
                data.heroDrawback.Add(GlobalModTypes.toughness); data.baseDrawback.Add(0.95);
                data.chargeMode = RelicChargeMode.hits;
                break;
            case 3:
                data.name = "Petrified Branch";
                data.desc = "A branch of a tree that was old when the world was young.";
                data.bonusType.Add(GlobalModTypes.allWood); data.baseBonus.Add(1.1); data.bonusPerLevel.Add(0.02);
                data.productionRes.Add(ResourceType.wood); data.baseProduction.Add(200); data.productionPerLevel.Add(40);
                data.heroDrawback.Add(GlobalModTypes.intelligence); data.baseDrawback.Add(0.95);
                data.chargeMode = RelicChargeMode.gainMaterial;
                break;
            // Relics 4, 5, 6 and 9 add no production entries, so their production lists stay as
            // RelicData creates them.
            case 4:
                data.name = "Rusted Crown";
                data.desc = "The crown of a forgotten king makes heroes stronger in every way.";
                data.bonusType.Add(GlobalModTypes.allstats); data.baseBonus.Add(1.05); data.bonusPerLevel.Add(0.01);
                data.heroDrawback.Add(GlobalModTypes.luck); data.baseDrawback.Add(0.9);
                data.chargeMode = RelicChargeMode.heroXP;
                break;
            case 5:
                data.name = "Bloodstone Dagger";
                data.desc = "A dagger that thirsts for critical hits.";
                data.bonusType.Add(GlobalModTypes.damageCrit); data.baseBonus.Add(1.1); data.bonusPerLevel.Add(0.02);
                data.heroDrawback.Add(GlobalModTypes.defendAll); data.baseDrawback.Add(0.9);
                data.chargeMode = RelicChargeMode.critsDealt;
                break;
            case 6:
                data.name = "Tortoise Idol";
                data.desc = "A stone tortoise that makes heroes sturdy.";
                data.bonusType.Add(GlobalModTypes.defendAll); data.baseBonus.Add(1.1); data.bonusPerLevel.Add(0.02);
                data.heroDrawback.Add(GlobalModTypes.speedAttackExecution); data.baseDrawback.Add(0.9);
                data.chargeMode = RelicChargeMode.damageReceived;
                break;
            case 7:
                data.name = "Scholar's Lost Tome";
                data.desc = "A tome full of notes in the margins.";
                data.bonusType.Add(GlobalModTypes.xpSkill); data.baseBonus.Add(1.1); data.bonusPerLevel.Add(0.02);
                data.productionRes.Add(ResourceType.prints); data.baseProduction.Add(50); data.productionPerLevel.Add(10);
                data.heroDrawback.Add(GlobalModTypes.strength); data.baseDrawback.Add(0.95);
                data.chargeMode = RelicChargeMode.skillUse;
                break;
            case 8:
                data.name = "Gilded Shovel";
                data.desc = "A shovel that digs up gems wherever it goes.";
                data.bonusType.Add(GlobalModTypes.allGems); data.baseBonus.Add(1.1); data.bonusPerLevel.Add(0.02);
                data.productionRes.Add(ResourceType.gems); data.baseProduction.Add(100); data.productionPerLevel.Add(20);
                data.heroDrawback.Add(GlobalModTypes.spirit); data.baseDrawback.Add(0.95);
                data.chargeMode = RelicChargeMode.dungeonEventSuccess;
                break;
            case 9:
                data.name = "Wanderer's Lantern";
                data.desc = "A lantern that always points toward the next adventure.";
                data.bonusType.Add(GlobalModTypes.adventureSpeed); data.baseBonus.Add(1.05); data.bonusPerLevel.Add(0.01);
                data.heroDrawback.Add(GlobalModTypes.perception); data.baseDrawback.Add(0.9);
                data.chargeMode = RelicChargeMode.overworldsCompleted;
                break;
            case 10:
                data.name = "Runed Anchor";
                data.desc = "An anchor carved with runes that hum when heroes dodge.";
                data.bonusType.Add(GlobalModTypes.chanceDodge); data.baseBonus.Add(1.05); data.bonusPerLevel.Add(0.01);
                data.productionRes.Add(ResourceType.runestones); data.baseProduction.Add(50); data.productionPerLevel.Add(10);
                data.heroDrawback.Add(GlobalModTypes.aptitude); data.baseDrawback.Add(0.9);
                data.chargeMode = RelicChargeMode.dodge;
                break;
        }

        // An id outside 1 to 10 skips every case. It still returns a RelicData with its id and the
        // shared values, never null.
        return data;
    }
}
