/*
 * A serializable record of one modifier: its ModType, value, source Feature and a detail string.
 */
using System;

[Serializable]
public class ModEntry
{
    public ModType modType;
    public double value;
    public Feature feature;
    public string deets;

    public ModEntry() { }

    public ModEntry(ModType modType, double value, Feature feature, string deets)
    {
        this.modType = modType;
        this.value = value;
        this.feature = feature;
        this.deets = deets;
    }
}
