/*
 * Holds the player's unlocked interventions and the shared pool of intervention points they spend.
 * CheckUnlocks grants interventions in a fixed order, one more than a global flat mod. TimePasses
 * regenerates points up to maxIP, ticks every intervention's timers, and fires autocast ones
 * through combat while in a map. UpdateMaxIP recomputes the cap from mods.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class Interventions
{
    public List<Intervention> interventions = new List<Intervention>();
    public double currentIP;
    public double maxIP = 3;

    /// <summary>
    /// Unlocks follow this order, and ids 7 and 9 are not in it. For example, a mod of 2 gives 3
    /// unlocks: ids 1, 2 and 3.
    /// </summary>
    private static readonly int[] unlockOrder = { 1, 2, 3, 4, 5, 6, 8, 10, 11 };

    public Interventions() { }

    //every intervention particle milestone unlocks the next intervention
    public void CheckUnlocks(GameManager GM)
    {
        int unlocked = 1 + Convert.ToInt32(GM.GetGlobalModValue(GlobalModTypes.intervention, true, ModType.flat));
        // Stops at the end of the order, and the null check skips ids already owned, so repeated
        // calls add nothing twice.
        for (int i = 0; i < unlocked && i < unlockOrder.Length; i++)
        {
            if (GetIntervention(unlockOrder[i]) == null)
            {
                interventions.Add(new Intervention(unlockOrder[i]));
            }
        }
    }

    public Intervention GetIntervention(int id)
    {
        return interventions.Find(intervention => intervention.id == id);
    }

    public float GetInterventionBonus(int id, int which, GameManager GM)
    {
        Intervention intervention = GetIntervention(id);
        if (intervention == null)
        {
            // A missing intervention gives a neutral 1, so callers can multiply by the result
            // unconditionally.
            return 1f;
        }
        return intervention.GetBonus(which, GM);
    }

    public float GetTimePerIP(GameManager GM)
    {
        // At a regen mod of 1, one point takes 1800; a mod of 2 halves that to 900.
        return (float)(1800 / GM.GetGlobalModValue(GlobalModTypes.interventionPointRegen, true, ModType.mult));
    }

    public bool IsActive(int id)
    {
        Intervention intervention = GetIntervention(id);
        return intervention != null && intervention.activeTimer > 0;
    }

    public void TimePasses(float duration, GameManager GM)
    {
        // For example, a duration of 90 at 1800 per point adds 0.05 IP, and the total is then
        // clipped to the cap.
        currentIP += duration / GetTimePerIP(GM);
        if (currentIP > maxIP)
        {
            currentIP = maxIP;
        }

        foreach (Intervention intervention in interventions)
        {
            intervention.TimePasses(duration);
            if (intervention.autoCast && GM.adventureMgr.InMap() && intervention.CanCast(GM))
            {
                // The intervention is queued on combat before Intervene is called, and this
                // happens for each ready autocast intervention in list order.
                GM.combat.queuedIntervention = intervention;
                GM.combat.Intervene();
            }
        }
    }

    public void UpdateMaxIP(GameManager GM)
    {
        // Lowering the cap also trims the current points down to it.
        maxIP = 3 + GM.GetGlobalModValue(GlobalModTypes.maxInterventionPoints, true, ModType.flat);
        if (currentIP > maxIP)
        {
            currentIP = maxIP;
        }
    }
}
