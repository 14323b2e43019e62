/*
 * Holds the saved artifact state: unlocked artifacts, the chargers, and purchased upgrades in the
 * artifact grid. Lookups find entries by id and return null or 0 when none exists, except
 * GetFeatureUpgrade, which creates a missing entry. Unlocking adds artifacts in discovery order
 * and chargers in a fixed color order, then hands setup to ArtifactMgr.
 */
using System;
using System.Collections.Generic;
using System.Linq;

[Serializable]
public class Artifactory
{
    public List<Artifact> artifacts = new List<Artifact>();
    public List<ArtifactCharger> chargers = new List<ArtifactCharger>();
    public List<FeatureUpgrade> artUpgrades = new List<FeatureUpgrade>();
    /// <summary>
    /// ResetUpgrades restores this same starting value; ArtifactMgr counts it down each charge
    /// tick.
    /// </summary>
    public float upgradeGridResetTimer = (float)604800;
    public bool confirmUpgrades = true;

    /// <summary>
    /// A new charger's color comes from its position here, so the third charger is green; there can
    /// be at most eight.
    /// </summary>
    private static readonly ArtifactColor[] chargerColors =
    {
        ArtifactColor.red, ArtifactColor.blue, ArtifactColor.green, ArtifactColor.yellow,
        ArtifactColor.orange, ArtifactColor.purple, ArtifactColor.white, ArtifactColor.black
    };

    public Artifactory() { }

    public Artifact GetArtifact(int id)
    {
        // Returns null for an id that has not been unlocked.
        return artifacts.Find(artifact => artifact.id == id);
    }

    public double GetArtifactBonus(int id, GameManager GM)
    {
        Artifact artifact = GetArtifact(id);
        if (artifact == null)
        {
            return 0;
        }
        return artifact.GetBonusValue(GM);
    }

    public int GetAscensionCount()
    {
        return artifacts.Sum(artifact => artifact.ascensions);
    }

    public FeatureUpgrade GetFeatureUpgrade(int id)
    {
        // Because a missing upgrade is added, repeated calls for the same id return the same
        // instance.
        FeatureUpgrade localUpgrade = artUpgrades.Find(upg => upg.id == id);

        //If player doesn't have this upgrade in the list, they haven't upgraded it at all.  Add it at level 0.
        if (localUpgrade == null)
        {
            localUpgrade = new FeatureUpgrade(FeatureUpgradeData.GetFeatureUpgradeData(Feature.artifacts, id));
            artUpgrades.Add(localUpgrade);
        }

        return localUpgrade;
    }

    public double GetFeatureUpgValue(int id)
    {
        return GetFeatureUpgrade(id).UpdateValue(FeatureUpgradeData.GetFeatureUpgradeData(Feature.artifacts, id));
    }

    public ArtifactCharger GetRandomChargingArtifact()
    {
        // Only enabled chargers that hold an artifact count; returns null when there are none.
        List<ArtifactCharger> charging = chargers.FindAll(charger => charger.enabled && charger.artifactId > 0);
        if (charging.Count == 0)
        {
            return null;
        }
        return charging.GetRandomItemInList();
    }

    public ArtifactCharger IsInCharger(int id)
    {
        // Empty chargers keep artifactId 0, so an id of 0 or below would match any empty charger.
        if (id <= 0)
        {
            return null;
        }
        return chargers.Find(charger => charger.artifactId == id);
    }

    public void ResetUpgrades()
    {
        foreach (FeatureUpgrade upgrade in artUpgrades)
        {
            upgrade.ResetUpgrade(FeatureUpgradeData.GetFeatureUpgradeData(Feature.artifacts, upgrade.id));
        }
        upgradeGridResetTimer = (float)604800;
    }

    public void UnlockArtifactory(GameManager GM)
    {
        GM.player.GetFeature(Feature.artifacts).Unlock(GM, false);
        // The first charger and artifact are granted only when the lists are empty, so calling
        // this on a loaded save adds nothing.
        if (chargers.Count == 0)
        {
            UnlockNextCharger(GM);
        }
        if (artifacts.Count == 0)
        {
            UnlockNextArtifact(0);
        }
        GM.artifactMgr.SetupOnStartup();
    }

    //id 0 unlocks the next artifact in discovery order; returns null when there is nothing left to unlock
    public Artifact UnlockNextArtifact(int id = 0)
    {
        if (id == 0)
        {
            // Takes the first id in discovery order that has not been unlocked yet.
            foreach (int artId in ArtifactData.GetArtifactIdList(true))
            {
                if (GetArtifact(artId) == null)
                {
                    id = artId;
                    break;
                }
            }
            if (id == 0)
            {
                return null;
            }
        }
        else if (GetArtifact(id) != null)
        {
            return null;
        }

        Artifact artifact = new Artifact(id);
        artifacts.Add(artifact);
        return artifact;
    }

    public void UnlockNextCharger(GameManager GM)
    {
        if (chargers.Count >= chargerColors.Length)
        {
            return;
        }
        chargers.Add(new ArtifactCharger(chargerColors[chargers.Count]));
    }
}
