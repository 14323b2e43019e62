/*
 * Keeps one quest upgrade's level and value; cost is baseCost × costMult^level, rounded, and each
 * level-up sets value to baseValue + level × valuePerLevel and then refills the player's quest
 * lists.
 */
using System;

[Serializable]
public class QuestUpgrade
{
    public int id;
    public int level;
    public double value;

    public QuestUpgrade() { }

    public QuestUpgrade(QuestUpgradeData data)
    {
        id = data.id;
        value = data.baseValue;
    }

    public double GetUpgradeCost(QuestUpgradeData data)
    {
        return Math.Round(data.baseCost * Math.Pow(data.costMult, level));
    }

    public void LevelUp(QuestUpgradeData data, GameManager GM)
    {
        if (level >= data.maxLevel)
        {
            return;
        }
        level++;
        value = data.baseValue + level * data.valuePerLevel;
        GM.player.quester.PopulateQuests(GM);
    }
}
