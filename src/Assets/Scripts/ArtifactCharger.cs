/*
 * Charges one colored artifact slot. Each call to Charge turns elapsed time into charge, using the
 * slot's level and the manager's bonuses. The charge goes to the artifact in the slot, or into the
 * slot's own capped store when the slot is empty. The stored artifact is saved only by id, and the
 * object reference is re-resolved when it is needed.
 */
using System;

[Serializable]
public class ArtifactCharger
{
    public ArtifactColor color;
    public int level = 1;
    public bool enabled = true;
    public int artifactId;
    public float storedCharge;
    /// <summary>
    /// Not saved, so it is null after loading until Charge or ArtifactMgr.SetupOnStartup looks it
    /// up again from artifactId.
    /// </summary>
    [NonSerialized] public Artifact artifact;

    public ArtifactCharger() { }

    public ArtifactCharger(ArtifactColor color)
    {
        this.color = color;
    }

    //returns 0 when disabled, 1 while charging or storing charge, 2 when the artifact in it is ready to level
    public int Charge(float duration, GameManager GM, bool updateSlot = true, bool showPopUp = true)
    {
        if (!enabled)
        {
            return 0;
        }

        // An id above 0 with a null reference means the object was not serialized, so it is
        // resolved again before charging.
        if (artifactId > 0 && artifact == null)
        {
            artifact = GM.player.artifactory.GetArtifact(artifactId);
        }

        // For example, 10 seconds in a level 3 slot with both bonuses at 1 gives 10 × 1.21 = 12.1
        // charge.
        float amount = duration * GetChargeSpeed(GM);
        int result = 1;

        if (artifact != null)
        {
            if (!artifact.GetData().DoesColorMatch(color))
            {
                // Off-color charging is halved, then scaled by the mod; 12.1 becomes 6.05 when the
                // mod is 1.
                amount *= 0.5f * (float)GM.GetGlobalModValue(GlobalModTypes.artOffColorCharge, true, ModType.mult);
            }

            bool wasReady = artifact.ReadyToLevel();
            if (artifact.GainCharge(amount, GM))
            {
                result = 2;
                // The pop-up fires only on the call where the artifact turns ready, not on every
                // later tick while it stays ready.
                if (!wasReady && showPopUp && artifact.GetData().maxLevel > 0)
                {
                    GM.PopUpBox("Artifact Fully Charged", artifact.GetData().name + " is fully charged and ready to be upgraded!", 2, Feature.artifacts, "", artifact.GetData().icon);
                }
            }
        }
        else
        {
            // An empty slot banks charge at a separate rate, clamped to GetMaxStorage;
            // LevelUpSelectedCharger needs this store to be full.
            storedCharge += amount * (float)GM.GetGlobalModValue(GlobalModTypes.artOverchangeSpeed, true, ModType.mult);
            float max = GetMaxStorage(GM);
            if (storedCharge > max)
            {
                storedCharge = max;
            }
        }

        if (updateSlot)
        {
            foreach (ArtifactChargerSlot slot in GM.artifactMgr.chargerSlots)
            {
                if (slot.charger == this)
                {
                    slot.UpdateCharge();
                }
            }
        }

        return result;
    }

    public float GetChargeSpeed(GameManager GM)
    {
        // Each level above 1 adds 10% compounded (level 3 gives 1.1² = 1.21), times the global and
        // per-color bonuses.
        return (float)(Math.Pow(1.1, level - 1) * GM.artifactMgr.chargeSpeedBonus * GM.artifactMgr.GetColorChargeBonus(color));
    }

    public float GetMaxStorage(GameManager GM)
    {
        // Capacity grows linearly with level: with a mod of 1, level 2 holds 172800.
        return (float)(86400 * level * GM.GetGlobalModValue(GlobalModTypes.artSlotChargeCapacity, true, ModType.mult));
    }

    public void RemoveArtifact()
    {
        artifact = null;
        artifactId = 0;
    }
}
