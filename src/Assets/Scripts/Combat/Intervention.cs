/*
 * Tracks one intervention's runtime state: an active timer, a cooldown timer, an autocast flag and
 * a cast count, with its static definition built lazily from its id. Cast spends intervention
 * points from the player's shared pool and starts both timers together. TimePasses drains the
 * active timer first and lets the cooldown drain only once the active timer has reached zero, so
 * the cooldown effectively begins when the effect ends. Duration, cooldown and bonus strength are
 * read through global mods each time they are asked for.
 */
using System;

[Serializable]
public class Intervention
{
    public int id;
    public float activeTimer;
    public float cooldownTimer;
    public bool autoCast;
    public double cast; //how many times it has been cast
    /// <summary>
    /// Not saved; GetData rebuilds it from id after loading.
    /// </summary>
    [NonSerialized] private InterventionData data;

    public Intervention() { }

    public Intervention(int id)
    {
        this.id = id;
    }

    //start-of-battle effect of an intervention that is running
    public void Activate(GameManager GM)
    {
        // Only id 3 has a start-of-battle effect here; every other id does nothing. Dead and fled
        // heroes are skipped, and the huge amount heals the rest to full.
        switch (id)
        {
            case 3:
                foreach (Hero hero in GM.adventureMgr.adventureParty.heroes)
                {
                    if (hero.status != CombatStatus.dead && hero.status != CombatStatus.fled)
                    {
                        hero.RestoreHP(9999999, GM);
                    }
                }
                break;
        }
    }

    public bool CanCast(GameManager GM)
    {
        // A cast needs both timers at zero and enough points in the player's pool.
        return activeTimer <= 0 && cooldownTimer <= 0 && GM.player.interventions.currentIP >= GetData().cost;
    }

    public void Cast(GameManager GM)
    {
        GM.player.interventions.currentIP -= GetData().cost;
        // Both timers are set at once, but the cooldown stays frozen until the active timer runs
        // out, because TimePasses drains only one of them per call.
        activeTimer = GetActiveTimer(GM);
        cooldownTimer = GetCooldown(GM);
        cast++;
    }

    public float GetActiveTimeLeft(GameManager GM)
    {
        return activeTimer;
    }

    public float GetActiveTimer(GameManager GM)
    {
        return (float)(GetData().baseDuration * GM.GetGlobalModValue(GlobalModTypes.interventionDuration, true, ModType.mult));
    }

    public float GetBonus(int which, GameManager GM)
    {
        if (which >= GetData().bonuses.Count)
        {
            // An index past the defined bonuses gives a neutral 1x.
            return 1f;
        }
        // Only the part above 1 is scaled by the power mod: a bonus of 1.5 with a mod of 2 gives 1
        // + 0.5 × 2 = 2.
        return (float)(1 + (GetData().bonuses[which] - 1) * GM.GetGlobalModValue(GlobalModTypes.interventionPower, true, ModType.mult));
    }

    public float GetCooldown(GameManager GM)
    {
        // A higher cooldown mod shortens the wait: a 3600 base with a mod of 1.5 gives 2400.
        return (float)(GetData().baseCooldown / GM.GetGlobalModValue(GlobalModTypes.interventionCooldown, true, ModType.mult));
    }

    public InterventionData GetData()
    {
        if (data == null)
        {
            data = new InterventionData(id);
        }
        return data;
    }

    public string GetDescription(GameManager GM)
    {
        // Descriptions with fewer placeholders ignore the extra arguments, and missing bonuses are
        // passed as 1x.
        return string.Format(GetData().desc, DisplayConversions.Xmult(GetBonus(0, GM), 2), DisplayConversions.Xmult(GetBonus(1, GM), 2));
    }

    public void TimePasses(float duration)
    {
        // Time left over after the active timer hits zero is not carried into the cooldown. For
        // example, active 5 with a duration of 10 ends at 0, and the cooldown is untouched until
        // the next call.
        if (activeTimer > 0)
        {
            activeTimer -= duration;
            if (activeTimer < 0) activeTimer = 0;
        }
        else if (cooldownTimer > 0)
        {
            cooldownTimer -= duration;
            if (cooldownTimer < 0) cooldownTimer = 0;
        }
    }
}
