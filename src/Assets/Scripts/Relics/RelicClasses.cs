/*
 * Tracks one relic's progress and turns it into game effects. Charge of the relic's own charge
 * mode raises its level. Elapsed time counts down a trigger timer that grants resources each time
 * it runs out, and equip and activation cooldowns tick down between uses. Static numbers come from
 * RelicDB through GetData, which loads them lazily because the data reference and the charge
 * threshold are not serialized, while per-save progress lives in the public fields.
 * Level-dependent values read the GM.relicMgr bonuses at call time, so the tooltip production
 * figures and the actual gains share one formula.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Relic
{
    [NonSerialized]
    public float chargeRequired;
    [NonSerialized]
    private RelicData data;
    public float equipCooldown;
    public bool active;
    [NonSerialized]
    public Hero assignedHero;
    public int id;
    public int level;
    public float activeCooldown;
    /// <summary>
    /// Countdown to the next production trigger; TriggerTime fires when it drops below zero, and
    /// each trigger adds the full activation time back, so any overshoot carries into the next
    /// cycle.
    /// </summary>
    public float triggerTime;
    public float charge;
    public int triggers;
    public float totalActivatedTime;
    public float currentActivatedTime;
    /// <summary>
    /// Parameterless constructor for deserialization; data stays null until GetData loads it from
    /// id.
    /// </summary>
    public Relic() {}

    public Relic(int id)
    {
        data = RelicDB.GetRelicData(id);
        this.id = id;
        level = 0;
        charge = 0;
        SetChargeRequired();
        // triggerTime starts at zero here, so adding the activation time sets the first full
        // countdown.
        ResetTriggerTime();
    }

    /// <summary>
    /// Pays out one production cycle: for each resource in productionRes, the amount at the same
    /// index is computed like GetProduction, and only the part above 1 is scaled by
    /// relicProductionBonus. Additive example: base 2, perLevel 0.5, level 2 and bonus 1.5 give ((2
    /// + 1 - 1) * 1.5) + 1 = 4.
    /// </summary>
    public void Trigger(GameManager GM)
    {
        int index = 0;
        // GetData makes sure data is loaded before the switch below reads the field directly.
        foreach (ResourceType res in GetData().productionRes)
        {
            double prodAmount = 0;
            switch (data.productionIncreaseMethod)
            {
                case IncreaseType.additive:
                    prodAmount = ((data.baseProduction[index] + level * data.productionPerLevel[index]-1)* GM.relicMgr.relicProductionBonus)+1;
                    break;
                case IncreaseType.multiplicative:
                    prodAmount = ((data.baseProduction[index] * System.Math.Pow(data.productionPerLevel[index], level)-1)* GM.relicMgr.relicProductionBonus) + 1;
                    break;
                // Exponential raises the base to perLevel once per level: base 2, perLevel 1.5 and
                // level 2 give 2^1.5 ≈ 2.83, then ≈ 4.76.
                case IncreaseType.exponential:
                    double bonus = data.baseProduction[index];
                    for (int x = 0; x < level; x++)
                    {
                        bonus = System.Math.Pow(bonus, data.productionPerLevel[index]);
                    }

                    prodAmount = ((bonus - 1) * GM.relicMgr.relicProductionBonus) + 1;
                    break;
            }
            GM.player.GainResource(new Resource(res, prodAmount), GM, true);
            index++;
        }
        // Feature XP grows with level, starting at 1 for a level 0 relic.
        GM.relicMgr.GainRelicFeatureXP(level + 1);
        triggers++;

        GM.cheevMgr.CheckCheevProgress(13100, 0);
        GM.cheevMgr.CheckCheevProgress(13110, 0);
        // Adds rather than sets, keeping any negative remainder so TriggerTime's loop can fire
        // again in the same call.
        ResetTriggerTime();
    }
	/// <summary>
	/// Advances the countdown by amount scaled by relicTriggerCycleBonus and fires as many triggers
	/// as that time covers. Example: activationTimeReqd 100, triggerTime 30, amount 250 and bonus 1
	/// take triggerTime to -220, then -120, -20 and 80, so three triggers are returned. A countdown
	/// of exactly zero does not fire.
	/// </summary>
	public int TriggerTime(float amount, GameManager GM)
	{
		int triggersHappened = 0;
        currentActivatedTime += amount;
        totalActivatedTime += amount;
		triggerTime -= amount * (float)GM.relicMgr.relicTriggerCycleBonus;
		while(triggerTime < 0)
		{
			Trigger(GM);
			triggersHappened++;
		}
		return triggersHappened;
	}
    /// <summary>
    /// True only when a hero is set and its id is above zero; a hero with id 0 or less counts as
    /// unassigned.
    /// </summary>
    public bool AssignedToHero()
    {
        if(assignedHero == null)
        {
            return false;
        }
        if (assignedHero.id > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Builds tooltip text with an activated-bonus section and a production section, each added
    /// only when the data lists entries for it, with a blank line between them when both appear.
    /// </summary>
    public string BonusTipString(GameManager GM)
    {
        string tip = "";
        if (GetData().bonusType.Count > 0)
        {
            tip += "<smallcaps>Activated Bonuses</smallcaps>\n";
            foreach (GlobalModTypes type in GetData().bonusType)
            {
                tip += DisplayConversions.Xmult(GetBonus(type, GM), 2) + " " + CustomFunx.GetGlobalModDescription(type) + "\n";
            }
        }
        if (GetData().productionRes.Count > 0)
        {
            if(tip != "")
            {
                tip += "\n";
            }
            tip += "<smallcaps>Relic Production</smallcaps>\n";
            foreach (ResourceType type in GetData().productionRes)
            {
                Resource relicRes = new Resource(type, GetProduction(type, GM));
                // The period shown divides activationTimeReqd by the cycle bonus, matching how
                // TriggerTime speeds up the countdown.
                tip += DisplayConversions.Display_KMBT(relicRes.amount) + " " + relicRes.DisplayName() + " produced per " + DisplayConversions.FormatTime_D_H_M_S((float)(GetData().activationTimeReqd)/((float)GM.relicMgr.relicTriggerCycleBonus), 2) + "\n";
            }
        }
        tip += "\n";
        return tip;
    }

    /// <summary>
    /// Each cooldown only ticks while positive, so it can end slightly below zero; elapsed time is
    /// scaled by the matching relicMgr bonus.
    /// </summary>
    public void Cooldown(float amount, GameManager GM)
    {
        if (activeCooldown > 0)
        {
            activeCooldown -= amount * (float)GM.relicMgr.relicActivateCooldownBonus;
        }
        if(equipCooldown > 0)
        {
            equipCooldown -= amount * (float)GM.relicMgr.relicUnequipCooldownBonus;
        }
    }
    public void Deactivate(GameManager GM)
    {
        // Starts the activation cooldown from the level-based duration that GetActivationCooldown
        // computes.
        activeCooldown = GetActivationCooldown(GM);
        currentActivatedTime = 0;
        active = false;
    }
    public string DrawbackTipString(GameManager GM)
    {
        string tip = "";
        int index = 0;
        foreach (GlobalModTypes type in GetData().heroDrawback)
        {
                tip += DisplayConversions.Xmult(GetDrawback(type, GM), 2) + " " + CustomFunx.GetGlobalModDescription(type) + "\n";
            index++;
        }
        return tip;
    }

    /// <summary>
    /// Charge from any mode other than the relic's chargeMode is ignored. Extra charge can raise
    /// several levels with one popup: first level 10, additive increase 5, charge 0 and amount 27
    /// give level 1 with 17 left, then level 2 with 2 left against a new requirement of 20.
    /// </summary>
    public void GainCharge(RelicChargeMode mode, float amount, GameManager GM)
    {
        if(mode != GetData().chargeMode)
        {
            return;
        }
        charge += amount;
        // chargeRequired is not serialized, so after loading it is recalculated here before the
        // comparison.
        if (chargeRequired <= 0)
        {
            SetChargeRequired();
        }
        int levelsGained = 0;
        while (charge >= chargeRequired)
        {
            level++;
            levelsGained++;
            charge -= chargeRequired;
            SetChargeRequired();
        }
        if(levelsGained > 0)
        {
            GM.PopUpBox("A Relic Leveled Up!", "The relic, " + data.name + " has reached level " + level, 2, Feature.relics, "", data.icon);
        }
    }

    /// <summary>
    /// Duration grows 2.5% per level from 129600 and shrinks with the activate-cooldown bonus:
    /// level 10 with bonus 1 gives about 165900.
    /// </summary>
    public float GetActivationCooldown(GameManager GM)
    {
        return Mathf.Pow(1.025f, level) * 129600f / (float)GM.relicMgr.relicActivateCooldownBonus;
    }
    public float GetCurrentActivationCooldown(GameManager GM)
    {
        // Divides the stored value by the same bonus that Cooldown multiplies elapsed time by.
        return activeCooldown / (float)GM.relicMgr.relicActivateCooldownBonus;
    }

    /// <summary>
    /// Returns the multiplier for the first matching bonusType entry, using the values at that
    /// entry's index and scaling only the part above 1 by relicPowerBonus; a type the relic does
    /// not list yields the neutral 1.
    /// </summary>
    public double GetBonus(GlobalModTypes type, GameManager GM)
    {
        int index = 0;
        foreach (GlobalModTypes gType in GetData().bonusType)
        {
            if (gType == type)
            {
                switch (data.bonusIncreaseMethod)
                {
                    case IncreaseType.additive:
                        return ((data.baseBonus[index] + level * data.bonusPerLevel[index] - 1) * GM.relicMgr.relicPowerBonus) + 1;
                    case IncreaseType.multiplicative:
                        return ((data.baseBonus[index] * System.Math.Pow(data.bonusPerLevel[index], level) - 1) * GM.relicMgr.relicPowerBonus) + 1;
                    case IncreaseType.exponential:
                        double bonus = data.baseBonus[index];
                        for (int x = 0; x < level; x++)
                        {
                            bonus = System.Math.Pow(bonus, data.bonusPerLevel[index]);
                        }

                        return ((bonus - 1) * GM.relicMgr.relicPowerBonus) + 1;
                }
            }
            index++;
        }
        return 1;
    }
    public double GetDrawback(GlobalModTypes type, GameManager GM)
    {
        int index = 0;
        foreach (GlobalModTypes gType in GetData().heroDrawback)
        {
            if (gType == type)
            {
                // Divides the loss below 1 by relicDrawbackReduction: base 0.8 with reduction 2
                // gives 1 - 0.2 / 2 = 0.9.
                return 1 - (1 - GetData().baseDrawback[index]) / GM.relicMgr.relicDrawbackReduction;
            }
            index++;
        }
        // Types the relic does not list carry no drawback, so the neutral multiplier 1 is
        // returned.
        return 1;
    }
    public float GetCurrentEquipCooldown(GameManager GM)
    {
        // ResetEquipCooldown stores equipCooldown without the bonus and Cooldown drains it at the
        // bonus rate, so dividing by the bonus gives the remaining time.
        return equipCooldown / (float)GM.relicMgr.relicUnequipCooldownBonus;
    }
    public float GetEquipCooldownValue(GameManager GM)
    {
        // Full equip cooldown after the bonus, from the same 1.025^level * 129600 base that
        // ResetEquipCooldown stores.
        return Mathf.Pow(1.025f, level) * 129600f / (float)GM.relicMgr.relicUnequipCooldownBonus;
    }
    public double GetProduction(ResourceType type, GameManager GM)
    {
        int index = 0;
        foreach (ResourceType res in GetData().productionRes)
        {
            if (res == type)
            {
                switch (data.productionIncreaseMethod)
                {
                    case IncreaseType.additive:
                        return ((data.baseProduction[index] + level * data.productionPerLevel[index]-1)* GM.relicMgr.relicProductionBonus) + 1;
                    case IncreaseType.multiplicative:
                        return ((data.baseProduction[index] * System.Math.Pow(data.productionPerLevel[index], level) -1)* GM.relicMgr.relicProductionBonus) + 1;
                    case IncreaseType.exponential:
                        double bonus = data.baseProduction[index];
                        for (int x = 0; x < level; x++)
                        {
                            bonus = System.Math.Pow(bonus, data.productionPerLevel[index]);
                        }

                        return ((bonus-1) * GM.relicMgr.relicProductionBonus) + 1;
                }
            }
            index++;
        }
        // Unlike GetBonus, a resource the relic does not produce gives 0, since this is an amount
        // rather than a multiplier.
        return 0;
    }
    /// <summary>
    /// Loads data lazily from id because the field is not serialized.
    /// </summary>
    public RelicData GetData()
    {
        if(data == null)
        {
            data = RelicDB.GetRelicData(id);
        }
        return data;
    }
    public void ResetEquipCooldown()
    {
        equipCooldown = Mathf.Pow(1.025f, level) * 129600f;
    }
    public void ResetTriggerTime()
    {
        triggerTime += GetData().activationTimeReqd;
    }
    /// <summary>
    /// Rebuilds the requirement from chargeForFirstLevel by applying the increase once per current
    /// level: multiplicative 10 with 1.5 at level 2 gives 22.5.
    /// </summary>
    public void SetChargeRequired()
    {
        // Loads data so the field reads below have it.
        GetData();
        chargeRequired = data.chargeForFirstLevel;
        for (int x = 0; x < level; x++)
        {
            switch (data.chargeIncreaseMethod)
            {
                case IncreaseType.additive:
                    chargeRequired += data.chargeIncreaseAmount;
                    break;
                case IncreaseType.multiplicative:
                    chargeRequired *= data.chargeIncreaseAmount;
                    break;
                case IncreaseType.exponential:
                    chargeRequired =  Mathf.Pow(chargeRequired, data.chargeIncreaseAmount);
                    break;
            }
        }
    }
}
