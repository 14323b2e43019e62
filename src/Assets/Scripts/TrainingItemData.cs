/*
 * A static table of training item definitions, built by a switch on id. Each known id yields a
 * fresh object holding a display name, a description, one trained global modifier, its effect per
 * level and a base effort. TrainingItem reads baseEffort through GetEffortToLevel for its wear and
 * repair pool, and CalculateEffect turns a level into a modifier amount. GetTrainingItemIdList
 * names every id the switch knows, twenty in all. Nothing is cached, so every lookup allocates a
 * new object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TrainingItemData
{
    public int id;
    public string name;
    public string desc;
    /// <summary>
    /// Parallel to effectPerLevel: entry i of this list is the modifier raised by entry i of that
    /// one. Every known id adds exactly one entry to each.
    /// </summary>
    public List<GlobalModTypes> trainedMod = new List<GlobalModTypes>();
    /// <summary>
    /// Read through CalculateEffect by the same index as trainedMod.
    /// </summary>
    public List<double> effectPerLevel = new List<double>();
    public float baseEffort; //effort for a hero's first level in this training, and for the item's first maintenance cycle

    //the order training items are discovered in
    public static List<int> GetTrainingItemIdList()
    {
        // A new list on each call, so a caller may change it without affecting later calls.
        return new List<int> { 10, 100, 105, 110, 111, 120, 130, 150, 170, 200, 210, 211, 250, 251, 270, 271, 272, 273, 400, 410 };
    }

    /// <summary>
    /// Any int is accepted; ids outside the table fall to the default case instead of failing.
    /// </summary>
    public static TrainingItemData GetTrainingItemData(int id)
    {
        TrainingItemData data = new TrainingItemData();
        data.id = id;
        // The base efforts form five tiers of 600, 1200, 1800, 2400 and 3000, with four ids per
        // tier in the same order as GetTrainingItemIdList.
        switch (id)
        {
            case 10:
                data.name = "Dough Lifting";
                data.desc = "Lift heavy balls of dough until your heroes can take a beating.";
                data.trainedMod.Add(GlobalModTypes.maxHP);
                // A flat stat: each level adds 5 to maxHP, so level 4 gives 20.
                data.effectPerLevel.Add(5);
                data.baseEffort = 600f;
                break;
            case 100:
                data.name = "Kneading Drills";
                data.desc = "Knead dough until your arms are made of pure strength.";
                data.trainedMod.Add(GlobalModTypes.strength);
                data.effectPerLevel.Add(1);
                data.baseEffort = 600f;
                break;
            case 105:
                data.name = "Rolling Pin Sparring";
                data.desc = "Get whacked with rolling pins until it stops hurting.";
                data.trainedMod.Add(GlobalModTypes.toughness);
                data.effectPerLevel.Add(1);
                data.baseEffort = 600f;
                break;
            case 110:
                data.name = "Yeast Studies";
                data.desc = "Study the ancient science of why bread rises.";
                data.trainedMod.Add(GlobalModTypes.intelligence);
                data.effectPerLevel.Add(1);
                data.baseEffort = 600f;
                break;
            case 111:
                data.name = "Sourdough Meditation";
                data.desc = "Meditate while the starter bubbles.  Very spiritual.";
                data.trainedMod.Add(GlobalModTypes.spirit);
                data.effectPerLevel.Add(1);
                data.baseEffort = 1200f;
                break;
            case 120:
                data.name = "Crumb Spotting";
                data.desc = "Spot every crumb on the floor from across the room.";
                data.trainedMod.Add(GlobalModTypes.perception);
                data.effectPerLevel.Add(1);
                data.baseEffort = 1200f;
                break;
            case 130:
                data.name = "Baguette Dodging";
                data.desc = "Dodge baguettes thrown by an angry baker.";
                data.trainedMod.Add(GlobalModTypes.agility);
                data.effectPerLevel.Add(1);
                data.baseEffort = 1200f;
                break;
            case 150:
                data.name = "Recipe Memorizing";
                data.desc = "Memorize a thousand recipes to sharpen the mind.";
                data.trainedMod.Add(GlobalModTypes.aptitude);
                data.effectPerLevel.Add(1);
                data.baseEffort = 1200f;
                break;
            case 170:
                data.name = "Fortune Cookie Reading";
                data.desc = "Read fortune cookies until the fortunes start coming true.";
                data.trainedMod.Add(GlobalModTypes.luck);
                data.effectPerLevel.Add(1);
                data.baseEffort = 1800f;
                break;
            case 200:
                data.name = "Mullet Braiding";
                data.desc = "Braid dough mullets to honor the mighty mullet.";
                data.trainedMod.Add(GlobalModTypes.mulletude);
                data.effectPerLevel.Add(1);
                data.baseEffort = 1800f;
                break;
            case 210:
                data.name = "Pretzel Punching";
                data.desc = "Punch pretzels into shape for extra damage.";
                data.trainedMod.Add(GlobalModTypes.damage);
                // Half a point per level; level 3 gives 1.5.
                data.effectPerLevel.Add(0.5);
                data.baseEffort = 1800f;
                break;
            case 211:
                data.name = "Bread Shield Training";
                data.desc = "Block incoming bread loaves with a bread shield.";
                data.trainedMod.Add(GlobalModTypes.block);
                data.effectPerLevel.Add(0.5);
                data.baseEffort = 1800f;
                break;
            case 250:
                data.name = "Bagel Tossing";
                data.desc = "Toss bagels at targets to hit harder with basic attacks.";
                data.trainedMod.Add(GlobalModTypes.damageRegular);
                // Small per-level steps: level 10 gives 0.1 through CalculateEffect.
                data.effectPerLevel.Add(0.01);
                data.baseEffort = 2400f;
                break;
            case 251:
                data.name = "Muffin Blocking";
                data.desc = "Take muffins to the face to shrug off basic attacks.";
                data.trainedMod.Add(GlobalModTypes.defendRegular);
                data.effectPerLevel.Add(0.01);
                data.baseEffort = 2400f;
                break;
            case 270:
                data.name = "Croissant Crushing";
                data.desc = "Crush croissants with your bare hands for more physical damage.";
                data.trainedMod.Add(GlobalModTypes.damagePhysical);
                data.effectPerLevel.Add(0.01);
                data.baseEffort = 2400f;
                break;
            case 271:
                data.name = "Enchanted Eclairs";
                data.desc = "Channel magic through eclairs for more magical damage.";
                data.trainedMod.Add(GlobalModTypes.damageMagical);
                data.effectPerLevel.Add(0.01);
                data.baseEffort = 2400f;
                break;
            case 272:
                data.name = "Toughened Toast";
                data.desc = "Toast so hard it blocks physical hits.";
                data.trainedMod.Add(GlobalModTypes.defendPhysical);
                data.effectPerLevel.Add(0.01);
                data.baseEffort = 3000f;
                break;
            case 273:
                data.name = "Garlic Bread Wards";
                data.desc = "Garlic bread keeps magic (and vampires) away.";
                data.trainedMod.Add(GlobalModTypes.defendMagical);
                data.effectPerLevel.Add(0.01);
                data.baseEffort = 3000f;
                break;
            case 400:
                data.name = "Critical Crusts";
                data.desc = "Find the weak spot in every crust.";
                data.trainedMod.Add(GlobalModTypes.chanceCrit);
                // 0.002 per level, so level 25 gives 0.05.
                data.effectPerLevel.Add(0.002);
                data.baseEffort = 3000f;
                break;
            case 410:
                data.name = "Dodgy Donuts";
                data.desc = "Jump through donuts without touching the sides.";
                data.trainedMod.Add(GlobalModTypes.chanceDodge);
                data.effectPerLevel.Add(0.002);
                data.baseEffort = 3000f;
                break;
            // An unknown id gets empty text, no modifier and a baseEffort of 0. GetEffortToLevel
            // then returns 0 for every level, and CalculateEffect returns 0.
            default:
                data.name = "";
                data.desc = "";
                break;
        }
        return data;
    }

    /// <summary>
    /// Linear in level, with no cap: the per-level effect times the level. An index past the end of
    /// effectPerLevel yields 0 instead of throwing.
    /// </summary>
    public double CalculateEffect(int index, int level)
    {
        if (index >= effectPerLevel.Count)
            return 0;
        return effectPerLevel[index] * level;
    }

    /// <summary>
    /// Grows 15% per level from baseEffort: a base of 600 gives 600 at level 0, 690 at level 1 and
    /// 793.5 at level 2. TrainingItem multiplies this by 4 for its pool.
    /// </summary>
    public float GetEffortToLevel(int level)
    {
        return baseEffort * Mathf.Pow(1.15f, level);
    }
}
