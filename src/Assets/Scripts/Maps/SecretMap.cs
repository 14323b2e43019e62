/*
 * Save entry for a secret map; it also sets the secret enemy stat bonus.
 */
using System;

[Serializable]
public class SecretMap : Map
{
    public float resupplyTimeLeft;

    public void CalcEnemyStatIncr(GameManager GM)
    {
        double perCompletion = GetData().CheckForModifier(MapModifier.strongerEnemies);
        if (perCompletion < 0)
        {
            perCompletion = 0;
        }
        // Modifier 0.1 with 5 completions gives 1.5; a negative modifier counts as 0.
        GM.adventureMgr.secretEnemyStatBonus = 1 + perCompletion * metrics.GetMetricValue(MetricType.completions);
    }
}
