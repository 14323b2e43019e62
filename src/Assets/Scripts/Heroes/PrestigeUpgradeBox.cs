/*
 * Drives one hero prestige-upgrade panel in which the player queues extra levels before they are
 * bought. LoadUpgrade binds a hero and its PrestigeUpgrade, shows or hides the panel by the level
 * of the sanctum building's upgrade 0, clears the selection and refreshes the display. AddLevel,
 * RemoveLevel and ResetLevels change currentLevelsSelected, call UpdateValues and then notify the
 * prestige manager. UpdateValues picks the display format and the cost curve by upgradeType. The
 * GetPrestigePointCost method it chooses writes nextCost and currentSpent as a side effect, so
 * those two fields are current only after an UpdateValues call.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PrestigeUpgradeBox : MonoBehaviour
{
    public GameManager GM;
    public PrestigeUpgradeType upgradeType;
    Hero hero;
    PrestigeUpgrade upgrade;

    /// <summary>
    /// Which hero stat the base-stat cases in UpdateValues read; assigned in the inspector.
    /// </summary>
    public Stats stat;
    /// <summary>
    /// Affinity element read by the elemental cases of UpdateValues and by
    /// GetPrestigePointCostElemental.
    /// </summary>
    public Element element;

    /// <summary>
    /// For passive upgrades this sprite is replaced by the hero's passive icon, and the image
    /// object's name becomes the tooltip key.
    /// </summary>
    public Image upgImage;
    public TMP_Text baseValue;
    /// <summary>
    /// valueIncBox and resetButton are optional; UpdateValues null-checks them and shows them only
    /// while at least one level is selected.
    /// </summary>
    public Transform valueIncBox;
    public TMP_Text increaseValue;
    public TMP_Text previousLevel;
    public TMP_Text levelsAdded;
    public TMP_Text upgCost;
    public TMP_Text totalCost;
    public Transform resetButton;

    public int currentLevelsSelected; //0 means no points are being spent here
    /// <summary>
    /// Sum of the costs of the currently selected levels, rebuilt by every cost method and shown in
    /// totalCost.
    /// </summary>
    public int currentSpent;
    /// <summary>
    /// Cost of one more level on top of the current selection; AddLevel compares it with the
    /// manager's remaining points.
    /// </summary>
    public int nextCost;
    double passivePerLevelIncrease;
    /// <summary>
    /// Cap on selectable passive levels, set in CalculateMaxPassiveLevels; it stays 0 until that
    /// method runs.
    /// </summary>
    int maxPassiveUpgradesAllowed;

    /// <summary>
    /// Adds one queued level only if the remaining points cover nextCost, which the last
    /// UpdateValues call set to the price of the next level; passive upgrades are also capped at
    /// maxPassiveUpgradesAllowed.
    /// </summary>
    public void AddLevel()
    {
        if (nextCost <= GM.presitgeMgr.remainingPoints)
        {
            if (upgradeType == PrestigeUpgradeType.passive)
            {
                if (currentLevelsSelected >= maxPassiveUpgradesAllowed) return;
            }            
            currentLevelsSelected++;
            // UpdateValues runs first, so nextCost and currentSpent already reflect the new level
            // when IncreaseBoughtPoints is called.
            UpdateValues();
            GM.presitgeMgr.IncreaseBoughtPoints();
        }
    }

    /// <summary>
    /// Counts the levels needed to lift the passive from its current value to the highest value for
    /// the hero's rarity, rounding up. Example: highest 0.5, current 0.32 and 0.05 per level give
    /// 0.18 / 0.05 = 3.6, so 4 levels; the last one overshoots, which UpdateValues shows as the
    /// capped gap.
    /// </summary>
    public void CalculateMaxPassiveLevels()
    {
        double maxValue = hero.passiveAbility.GetData().GetHighestPossibleValue(hero.heroRarity);
        passivePerLevelIncrease = hero.passiveAbility.GetData().GetPerLevelPassiveIncrease(hero.heroRarity);
        double levelsToMaxPassive = (maxValue - hero.passiveAbility.value) / passivePerLevelIncrease;
        maxPassiveUpgradesAllowed = Convert.ToInt32(Math.Ceiling(levelsToMaxPassive));
    }

    /// <summary>
    /// All cost methods share one shape: baseLevelCost is the price at the owned level, the loop
    /// adds the price of each selected level from upgrade.level to upgrade.level + selected - 1,
    /// and subtracting baseLevelCost leaves just that sum in currentSpent; nextCost is the price at
    /// upgrade.level + selected. Here a level costs ceil(20 × 1.11^level): at level 0 with 2
    /// selected, 20 + ceil(22.2) = 43 is spent and ceil(24.64) = 25 is next.
    /// </summary>
    public int GetPrestigePointCostDamage()
    {
        double baseLevelCost = Math.Ceiling(20d * Math.Pow(1.11, upgrade.level));
        double newTotal = baseLevelCost;
        for (int i = 0; i < currentLevelsSelected; i++)
        {
            newTotal += Math.Ceiling(20d * Math.Pow(1.11, upgrade.level + i));
        }
        nextCost = Convert.ToInt32(Math.Ceiling(20d * Math.Pow(1.11, upgrade.level + currentLevelsSelected)));
        // Convert.ToInt32 rounds to the nearest integer, which absorbs any floating-point residue
        // from adding and then subtracting baseLevelCost.
        currentSpent = Convert.ToInt32(newTotal - baseLevelCost);
        return nextCost;
    }

    /// <summary>
    /// baseCost grows as the hero's base affinity for the element falls below 1.5: at a base of 1.0
    /// it is ceil(50^0.75) = ceil(18.8) = 19, and each level multiplies it by 1.15, so level 0 with
    /// 1 selected spends 19 and prices the next at 22. A base above 1.5 makes the power's base
    /// negative, for which Math.Pow returns NaN.
    /// </summary>
    public int GetPrestigePointCostElemental()
    {
        double baseCost = Math.Ceiling(Math.Pow((1.5 - hero.GetBaseAffinityValue(element)) * 100d, 0.75));

        double baseLevelCost = baseCost * Math.Pow(1.15, upgrade.level);
        double newTotal = baseLevelCost;
        for (int i = 0; i < currentLevelsSelected; i++)
        {
            newTotal += Math.Ceiling(baseCost * Math.Pow(1.15, upgrade.level + i));
        }
        nextCost = Convert.ToInt32(Math.Ceiling(baseCost * Math.Pow(1.15, upgrade.level + currentLevelsSelected)));
        currentSpent = Convert.ToInt32(newTotal - baseLevelCost);
        return nextCost;
    }

    /// <summary>
    /// Each selected level costs ceil(20 × 1.20^level); baseLevelCost only cancels out of
    /// currentSpent. At level 0 with 1 selected, 20 is spent.
    /// </summary>
    public int GetPrestigePointCostExp()
    {
        double baseLevelCost = 20d * Math.Pow(1.22, upgrade.level);
        double newTotal = baseLevelCost;
        for (int i = 0; i < currentLevelsSelected; i++)
        {
            newTotal += Math.Ceiling(20d * Math.Pow(1.20d, upgrade.level + i));
        }
        nextCost = Convert.ToInt32(Math.Ceiling(20d * Math.Pow(1.20, upgrade.level + currentLevelsSelected)));
        currentSpent = Convert.ToInt32(newTotal - baseLevelCost);
        return nextCost;
    }

    /// <summary>
    /// Polynomial rather than exponential curve: each level costs ceil(8 + level^1.6). At level 0
    /// with 1 selected, 8 is spent and 9 is next; at level 4 one level costs ceil(8 + 9.19) = 18.
    /// </summary>
    public int GetPrestigePointCostPassive()
    {
        double baseLevelCost = 8 + Math.Pow(upgrade.level, 1.6);
        double newTotal = baseLevelCost;
        for (int i = 0; i < currentLevelsSelected; i++)
        {
            newTotal += Math.Ceiling(8 + Math.Pow(upgrade.level + i, 1.6));
        }
        nextCost = Convert.ToInt32(Math.Ceiling(8 + Math.Pow(upgrade.level + currentLevelsSelected, 1.6)));
        currentSpent = Convert.ToInt32(newTotal - baseLevelCost);
        return nextCost;
    }

    /// <summary>
    /// Used by the chanceCrit, chanceDodge, chanceCanx and speedRez cases: each level costs ceil(25
    /// × 1.1^level), so at level 0 with 2 selected 25 + 28 = 53 is spent and ceil(30.25) = 31 is
    /// next.
    /// </summary>
    public int GetPrestigePointCostProp()
    {
        double baseLevelCost = 25 * Math.Pow(1.1, upgrade.level);
        double newTotal = baseLevelCost;
        for (int i = 0; i < currentLevelsSelected; i++)
        {
            newTotal = newTotal + Math.Ceiling(25 * Math.Pow(1.1, upgrade.level + i));
        }
        nextCost = Convert.ToInt32(Math.Ceiling(25 * Math.Pow(1.1,  upgrade.level + currentLevelsSelected)));
        currentSpent = Convert.ToInt32(newTotal - baseLevelCost);
        return nextCost;
    }    

    /// <summary>
    /// Used by damage, block and the ten base-stat cases: each level costs ceil(10 × 1.1^level),
    /// for example ceil(12.1) = 13 at level 2.
    /// </summary>
    public int GetPrestigePointCostStat()
    {
        double baseLevelCost = 10 * Math.Pow(1.1, upgrade.level);
        double newTotal = baseLevelCost;
        for (int i = 0; i < currentLevelsSelected; i++)
        {
            newTotal += Math.Ceiling(10 * Math.Pow(1.1, upgrade.level + i));
        }
        nextCost = Convert.ToInt32(Math.Ceiling(10 * Math.Pow(1.1, upgrade.level + currentLevelsSelected)));
        currentSpent = Convert.ToInt32(newTotal - baseLevelCost);
        return nextCost;
    }

    /// <summary>
    /// Integer-only linear curve with no rounding: each level costs 2 × (5 + level). At level 0
    /// with 2 selected, 10 + 12 = 22 is spent and 14 is next.
    /// </summary>
    public int GetPrestigePointCostTalent()
    {
        int baseLevelCost = (5 + upgrade.level) * 2;
        int newTotal = baseLevelCost;
        for (int i = 0; i < currentLevelsSelected; i++)
        {
            newTotal = newTotal + (5 + upgrade.level + i) * 2;
        }
        nextCost = (5 + upgrade.level + currentLevelsSelected) * 2;
        currentSpent = Convert.ToInt32(newTotal - baseLevelCost);
        return nextCost;
    }

    public void LoadUpgrade(Hero hero)
    {
        this.hero = hero;
        upgrade = hero.GetPrestigeUpgrade(upgradeType);

        // Each pair of types unlocks at a level of the sanctum building's upgrade 0, from 2 for
        // damage and block up to 10 for the psionic pair; types not listed here keep whatever
        // active state the object already has.
        switch (upgradeType)
        {
            case PrestigeUpgradeType.damage:
            case PrestigeUpgradeType.block:

                if (GM.presitgeMgr.sanctumBuilding.GetBuildingUpgrade(0).level >= 2)
                {
                    this.gameObject.SetActive(true);
                }
                else
                {
                    this.gameObject.SetActive(false);
                }

                break;
            case PrestigeUpgradeType.heroXP:
            case PrestigeUpgradeType.classXP:

                if (GM.presitgeMgr.sanctumBuilding.GetBuildingUpgrade(0).level >= 3)
                {
                    this.gameObject.SetActive(true);
                }
                else
                {
                    this.gameObject.SetActive(false);
                }

                break;
            case PrestigeUpgradeType.activityXP:
            case PrestigeUpgradeType.skillXP:

                if (GM.presitgeMgr.sanctumBuilding.GetBuildingUpgrade(0).level >= 4)
                {
                    this.gameObject.SetActive(true);
                }
                else
                {
                    this.gameObject.SetActive(false);
                }

                break;


            case PrestigeUpgradeType.damagePhysical:
            case PrestigeUpgradeType.defendPhysical:

                if (GM.presitgeMgr.sanctumBuilding.GetBuildingUpgrade(0).level >= 5)
                {
                    this.gameObject.SetActive(true);
                }
                else
                {
                    this.gameObject.SetActive(false);
                }

                break;
            case PrestigeUpgradeType.damageMagical:
            case PrestigeUpgradeType.defendMagical:

                if (GM.presitgeMgr.sanctumBuilding.GetBuildingUpgrade(0).level >= 6)
                {
                    this.gameObject.SetActive(true);
                }
                else
                {
                    this.gameObject.SetActive(false);
                }

                break;

            case PrestigeUpgradeType.speedRez:
            case PrestigeUpgradeType.speedHealing:

                if (GM.presitgeMgr.sanctumBuilding.GetBuildingUpgrade(0).level >= 7)
                {
                    this.gameObject.SetActive(true);
                }
                else
                {
                    this.gameObject.SetActive(false);
                }

                break;

            case PrestigeUpgradeType.damageBoss:
            case PrestigeUpgradeType.defendBoss:

                if (GM.presitgeMgr.sanctumBuilding.GetBuildingUpgrade(0).level >= 8)
                {
                    this.gameObject.SetActive(true);
                }
                else
                {
                    this.gameObject.SetActive(false);
                }

                break;

            case PrestigeUpgradeType.damagePsionic:
            case PrestigeUpgradeType.defendPsionic:

                if (GM.presitgeMgr.sanctumBuilding.GetBuildingUpgrade(0).level >= 10)
                {
                    this.gameObject.SetActive(true);
                }
                else
                {
                    this.gameObject.SetActive(false);
                }

                break;
        }
        previousLevel.text = upgrade.level.ToString();
        // Clears any selection left over from a previously shown hero before the display is
        // rebuilt.
        currentLevelsSelected = 0;
        UpdateValues();

        // Runs after UpdateValues, so maxPassiveUpgradesAllowed is not yet set during that first
        // refresh; the passive case of UpdateValues does not read it.
        if (upgradeType == PrestigeUpgradeType.passive)
        {
            CalculateMaxPassiveLevels();
            // The icon is loaded by the passive type's enum name; Resources.Load returns null when
            // no sprite exists at that path.
            upgImage.sprite = Resources.Load<Sprite>("Icons/Passives/" + hero.passiveAbility.passiveType.ToString());
            GM.tooltipPopup.tooltips[upgImage.name] = hero.passiveAbility.GenerateTooltipDisplayString();
        }
    }

    /// <summary>
    /// Drops one queued level, never going below zero, then tells the manager.
    /// </summary>
    public void RemoveLevel()
    {
        if (currentLevelsSelected > 0)
        {
            currentLevelsSelected--;
            UpdateValues();
            GM.presitgeMgr.DecreaseBoughtPoints();
        }
    }

    /// <summary>
    /// Clears all queued levels at once, but calls DecreaseBoughtPoints only once however many
    /// levels were cleared.
    /// </summary>
    public void ResetLevels()
    {
        if (currentLevelsSelected > 0)
        {
            currentLevelsSelected = 0;
            UpdateValues();
            GM.presitgeMgr.DecreaseBoughtPoints();
        }
    }

    /// <summary>
    /// Rebuilds every text on the panel for the current selection. The cost method each case calls
    /// also writes nextCost and currentSpent, so totalCost at the end shows the sum for the case
    /// just taken; a type with no case leaves both fields as they were.
    /// </summary>
    public void UpdateValues()
    {
        levelsAdded.text = currentLevelsSelected.ToString();
        if (valueIncBox != null)
        {
            if (currentLevelsSelected == 0)
            {
                valueIncBox.gameObject.SetActive(false);
            }
            else
            {
                valueIncBox.gameObject.SetActive(true);
            }
        }

        if (resetButton != null)
        {
            if (currentLevelsSelected == 0)
            {
                resetButton.gameObject.SetActive(false);
            }
            else
            {
                resetButton.gameObject.SetActive(true);
            }
        }

        // Per-level increment for the cases that show their gain as selected levels × this value.
        double perLevelValue = PrestigeUpgrade.GetPerLevelValue(upgradeType);

        switch (upgradeType)
        {
            case PrestigeUpgradeType.damage:
            case PrestigeUpgradeType.block:

                baseValue.text = upgrade.GetValue(0).ToString("n1");
                increaseValue.text = "+" + (currentLevelsSelected * perLevelValue).ToString("n1");
                upgCost.text = GetPrestigePointCostStat().ToString("n0");
                break;

            case PrestigeUpgradeType.maxHP:
            case PrestigeUpgradeType.strength:
            case PrestigeUpgradeType.toughness:
            case PrestigeUpgradeType.intelligence:
            case PrestigeUpgradeType.spirit:
            case PrestigeUpgradeType.aptitude:
            case PrestigeUpgradeType.perception:
            case PrestigeUpgradeType.agility:
            case PrestigeUpgradeType.mulletude:
            case PrestigeUpgradeType.luck:

                Stat stat = hero.GetStat(this.stat);
                baseValue.text = stat.GetAfterPrestigeBase(hero, upgradeType).ToString("n1");
                increaseValue.text = "+" + (currentLevelsSelected * perLevelValue).ToString("n1");
                upgCost.text = GetPrestigePointCostStat().ToString("n0");
                break;

            // The shown base adds a fixed 5% to the upgrade's value; chanceDodge does the same and
            // chanceCanx adds 10%.
            case PrestigeUpgradeType.chanceCrit:

                baseValue.text = DisplayConversions.Percentage(0.05f + upgrade.GetValue(0), 2);
                increaseValue.text = "+" + DisplayConversions.Percentage(currentLevelsSelected * perLevelValue, 2);
                upgCost.text = GetPrestigePointCostProp().ToString("n0");

                break;

            case PrestigeUpgradeType.damageCrit:

                baseValue.text = DisplayConversions.Xmult(upgrade.GetValue(0), 2);
                increaseValue.text = "+" + DisplayConversions.Xmult(currentLevelsSelected * perLevelValue, 2);
                upgCost.text = GetPrestigePointCostDamage().ToString("n0");

                break;

            case PrestigeUpgradeType.chanceDodge:

                baseValue.text = DisplayConversions.Percentage(0.05f + upgrade.GetValue(0), 2);
                increaseValue.text = "+" + DisplayConversions.Percentage(currentLevelsSelected * perLevelValue, 2);
                upgCost.text = GetPrestigePointCostProp().ToString("n0");

                break;

            case PrestigeUpgradeType.damageSplash:

                baseValue.text = DisplayConversions.Xmult(upgrade.GetValue(0), 2);
                increaseValue.text = "+" + DisplayConversions.Xmult(currentLevelsSelected * perLevelValue, 2);
                upgCost.text = GetPrestigePointCostDamage().ToString("n0");

                break;

            case PrestigeUpgradeType.chanceCanx:

                baseValue.text = DisplayConversions.Percentage(0.1f + upgrade.GetValue(0), 1);
                increaseValue.text = "+" + DisplayConversions.Percentage(currentLevelsSelected * perLevelValue, 1);
                upgCost.text = GetPrestigePointCostProp().ToString("n0");
                break;

            // Shows the resulting value rather than a "+" delta: GetValue is asked for the
            // selected level count, and a base of exactly 1 prints as "100%".
            case PrestigeUpgradeType.speedRez:
                double basevalue = upgrade.GetValue(0);
                double incrValue = upgrade.GetValue(currentLevelsSelected);
                if (basevalue == 1)
                {
                    baseValue.text = "100%";
                }
                else
                {
                    baseValue.text = DisplayConversions.Percentage(basevalue, 1);
                }
                increaseValue.text = DisplayConversions.Percentage(incrValue, 1);

                upgCost.text = GetPrestigePointCostProp().ToString("n0");
                break;

            case PrestigeUpgradeType.heroXP:
            case PrestigeUpgradeType.classXP:
            case PrestigeUpgradeType.activityXP:
            case PrestigeUpgradeType.skillXP:

                baseValue.text = DisplayConversions.Xmult(upgrade.GetValue(0), 2);
                increaseValue.text = "+" + DisplayConversions.Xmult(currentLevelsSelected * perLevelValue, 2);
                upgCost.text = GetPrestigePointCostExp().ToString("n0");

                break;

            case PrestigeUpgradeType.talentPoints:

                baseValue.text = upgrade.GetValue(0).ToString("n0");
                increaseValue.text = "+" + (currentLevelsSelected * perLevelValue).ToString("n0");
                upgCost.text = GetPrestigePointCostTalent().ToString("n0");

                break;

            case PrestigeUpgradeType.air:
            case PrestigeUpgradeType.awesome:
            case PrestigeUpgradeType.earth:
            case PrestigeUpgradeType.fire:
            case PrestigeUpgradeType.holy:
            case PrestigeUpgradeType.lightning:
            case PrestigeUpgradeType.pizza:
            case PrestigeUpgradeType.stupid:
            case PrestigeUpgradeType.@void:
            case PrestigeUpgradeType.water:
                // For the increase box the upgrade value is added to the hero's affinity without
                // equipment; a total within 0.005 of 1 prints as a white "0%" instead of going
                // through the resistance formatter.
                baseValue.text = DisplayConversions.FormatResistanceValue(hero.GetAffinityValueNoEquip(element), false, false);
                double total = (upgrade.GetValue(currentLevelsSelected - upgrade.level) + hero.GetAffinityValueNoEquip(element));
                string newText;
                if (total > 0.995d && total < 1.005d)
                {
                    newText = "<color=white>0%</color>";
                }
                else
                {
                    newText = DisplayConversions.FormatResistanceValue((float)total, false, false);
                }
                increaseValue.text = newText;
                upgCost.text = GetPrestigePointCostElemental().ToString("n0");
                break;

            case PrestigeUpgradeType.passive:
                HeroPassiveData data = HeroPassiveData.GetHeroPassiveData(hero.passiveAbility.passiveType);
                double highestValue = data.GetHighestPossibleValue(hero.heroRarity);
                double perLevel = data.GetPerLevelPassiveIncrease(hero.heroRarity);
                // With nothing selected only the cost is refreshed; the increase box is already
                // hidden by the code above.
                if (currentLevelsSelected == 0)
                {
                    upgCost.text = GetPrestigePointCostPassive().ToString("n0");
                }
                else if ((hero.passiveAbility.value + (perLevel * currentLevelsSelected)) > highestValue)
                {
                    increaseValue.text = "+" + DisplayConversions.Percentage(highestValue - hero.passiveAbility.value, 2);
                    upgCost.text = "--";
                }
                else
                {
                    increaseValue.text = "+" + DisplayConversions.Percentage(currentLevelsSelected * perLevel, 2);
                    upgCost.text = GetPrestigePointCostPassive().ToString("n0");                    
                }


                baseValue.text = DisplayConversions.Percentage(hero.passiveAbility.value, 1);
                break;

            case PrestigeUpgradeType.damageRegular:
            case PrestigeUpgradeType.damageSkill:
            case PrestigeUpgradeType.damagePhysical:
            case PrestigeUpgradeType.damageMagical:
            case PrestigeUpgradeType.damagePsionic:
            case PrestigeUpgradeType.damageAOE:
            case PrestigeUpgradeType.damageBoss:
            case PrestigeUpgradeType.defendRegular:
            case PrestigeUpgradeType.defendSkill:
            case PrestigeUpgradeType.defendPhysical:
            case PrestigeUpgradeType.defendMagical:
            case PrestigeUpgradeType.defendPsionic:
            case PrestigeUpgradeType.defendCrit:
            case PrestigeUpgradeType.defendSplash:
            case PrestigeUpgradeType.defendAOE:
            case PrestigeUpgradeType.defendBoss:
            case PrestigeUpgradeType.chanceSplash:
            case PrestigeUpgradeType.chanceDeflect:
            case PrestigeUpgradeType.speedHealing:

                baseValue.text = DisplayConversions.Xmult(upgrade.GetValue(0), 2);
                increaseValue.text = "+" + DisplayConversions.Xmult(currentLevelsSelected * perLevelValue, 2);
                upgCost.text = GetPrestigePointCostDamage().ToString("n0");

                break;
        }
        // Printed without number formatting, unlike the other cost texts.
        totalCost.text = currentSpent.ToString();
    }
}
