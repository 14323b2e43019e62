/*
 * Tallies per-enemy-kind combat statistics in a serializable Metrics object, tagged with the enemy
 * ID and family. Each landed hit counts as an attack and adds its damage, while crits, kills and
 * overkills are counted only when their conditions hold.
 */
using System;

[Serializable]
public class EnemyKillInfo
{
    public int enemyID;
    public EnemyFamily family;
    public Metrics metrics = new Metrics();

    public EnemyKillInfo()
    {
    }

    public EnemyKillInfo(int enemyID, EnemyFamily family)
    {
        this.enemyID = enemyID;
        this.family = family;
    }

    // beastiary record of a hit landed on this kind of enemy
    public void UpdateAfterHit(double damage, Character enemy, int crit)
    {
        metrics.UpdateMetric(MetricType.attacks, 1);
        metrics.UpdateMetric(MetricType.damageTaken, damage);
        // Only a crit value of 3 or higher counts as a landed crit, so a crit value of 2 records
        // nothing here.
        if (crit >= 3)
        {
            metrics.UpdateMetric(MetricType.critsLanded, 1);
        }
        // The kill is credited to the hit that left the enemy dead, and overkill is only checked
        // for a dead enemy.
        if (enemy.status == CombatStatus.dead)
        {
            metrics.UpdateMetric(MetricType.kills, 1);
            if (enemy.Overkilled())
            {
                metrics.UpdateMetric(MetricType.overkills, 1);
            }
        }
    }
}
