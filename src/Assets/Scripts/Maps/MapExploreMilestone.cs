using System;

[Serializable]
public class MapExploreMilestone
{
    public float requiredExplore;
    public ExploreMilestoneType type;
    public double value;
    public double chance;
}
