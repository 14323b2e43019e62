/*
 * Pairs a resource type with an amount of it, as one entry of a cost.
 */
using System;

[Serializable]
public class ResourceCost
{
    public ResourceType type;
    public double amount;

    public ResourceCost() { }

    public ResourceCost(ResourceType type, double amount)
    {
        this.type = type;
        this.amount = amount;
    }
}
