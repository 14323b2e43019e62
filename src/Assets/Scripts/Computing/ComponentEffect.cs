/*
 * Bundles one modifier that a component applies: what it affects, how it combines, its amount, the
 * application pattern number, and the component id it comes from.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
public class ComponentEffect
{
    public ComponentType effectType;
    public ModType modType;
    public float amount;
    public int applicationPattern;
    public int fromCompID;
    public ComponentEffect(ComponentType type, float amount, int appPattern, int fromCompID, ModType modType = ModType.flat)
    {
        effectType = type;
        this.amount = amount;
        this.modType = modType;
        applicationPattern = appPattern;
        this.fromCompID = fromCompID;
    }
}
