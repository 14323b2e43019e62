/*
 * Save entry for an overworld map, adding a resupply countdown to Map.
 */
using System;

[Serializable]
public class Overworld : Map
{
    public float resupplyTimeLeft;
}
