/*
 * Drives one fortress building's slot in the UI. InitializeBuilding resolves the Building from the
 * player's fortress by buildingId and loads its BuildingData from one of two databases. It then
 * sets the icon, level, workers, production icons and construction state. UpdateBuilding is called
 * with an elapsed duration from elsewhere, not from Update, and it advances construction, the
 * worker-gaining timer and producer gains. Update only refreshes the cached construction speed
 * every 30 seconds while an upgrade runs. That cached speed is shared by
 * MakeBuildingConstructionProgress and the progress text. UpdateProductionValues rebuilds
 * gainPerSecond from scratch and multiplies each slot's base yield by worker, upgrade, global and
 * per-slot feature modifiers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class BuildingSlot : MonoBehaviour
{
    /// <summary>
    /// Seconds since the last speed refresh. It is reset to 0 after each refresh, so any time
    /// beyond the 30-second period is dropped rather than carried over.
    /// </summary>
    private float updateSpeedTime = 0f;
    private readonly float updateSpeedPeriod = 30f;

    public GameManager GM;

    public int buildingId;
    public Building building;

    /// <summary>
    /// Set by InitializeBuilding and set to null when there is no building to show. UpdateBuilding
    /// and UpdateProductionDisplayNumbers return early on null.
    /// </summary>
    [System.NonSerialized]
    public BuildingData data;

    public Image buildingImage;

    public TMP_Text buildingNameText;
    public TMP_Text levelText;

    public Image foremanImage;
    public Transform queuedBldgImage;

    public Image[] productionImage;
    public TMP_Text[] productionAmount;

    public Transform workerImage;
    public TMP_Text workerAmount;
    public TMP_Text nextWorkerTime;

    public Transform constructionImage;
    public Slider progressBar;
    public TMP_Text progressBarText;

    public float buildingSpaceUsed = 0;
    /// <summary>
    /// Multiplier applied to construction time. It stays 0 until the first UpdateBuildingSpeed,
    /// which both construction paths call lazily whenever it is 0 or less.
    /// </summary>
    private float buildingSpeedUsed = 0f;

    public void Awake()
    {
        // The queued marker starts hidden. Only SetAsQueued turns it on and only
        // SetAsUnderConstruction turns it off.
        queuedBldgImage.gameObject.SetActive(false);
    }

    public void Update()
    {
        if (building == null || buildingId == 0)
            return;

        // The timer only accumulates while an upgrade is in progress (currentlyUpgrading >= 0).
        if (building.currentlyUpgrading < 0)
            return;

        updateSpeedTime += Time.deltaTime;
        if (updateSpeedTime >= updateSpeedPeriod)
        {
            UpdateBuildingSpeed();
            updateSpeedTime = 0f;
        }
    }

    public void InitializeBuilding()
    {
        // Re-fetch when no building is assigned or the assigned one is a placeholder with id 0.
        if (building == null)
            building = GM.player.fortress.GetBuilding(buildingId);
        else if (building.id == 0)
            building = GM.player.fortress.GetBuilding(buildingId);


        if (building == null || buildingId == 0)
        {
            data = null;
            CustomFunx.HideObject(gameObject);
            return;
        }

        // Ids below 13 are looked up in BuildingDB and ids 13 and up in BuildingDB2.
        if(buildingId < 13)
            data = BuildingDB.GetBuildingData(buildingId);
        else
            data = BuildingDB2.GetBuildingData(buildingId);

        // This runs before any display or production code below reads the building's upgrades,
        // such as GetBuildingUpgrade(2) in SetProductionIcons.
        building.ConfirmAllBuildingUpgradeValues(data);

        buildingImage.sprite = Resources.Load<Sprite>("Icons/Buildings/" + building.id);
        buildingNameText.text = data.buildingName;
        levelText.text = building.BuildingLevel().ToString();

        // The name and icon are already set at this point, but any negative level hides the whole
        // slot.
        if (building.level <= -1)
        {
            CustomFunx.HideObject(gameObject);
            return; //do not display locked building
        }

        CustomFunx.ShowObject(gameObject);

        // Level 0 means unlocked but not built. The icon is darkened to 15% grey, and the worker,
        // progress and production icons are hidden.
        if (building.level == 0)
        {
            levelText.text = "0";
            buildingImage.color = new Color(0.15f, 0.15f, 0.15f, 1.0f);

            if (workerImage != null)
                workerImage.gameObject.SetActive(false);

            progressBar.gameObject.SetActive(false);

            if (data.buildingType == BuildingType.Producer)
                for (int i2 = 0; i2 < productionImage.Length; i2++)
                    productionImage[i2].gameObject.SetActive(false);
        }
        else
        {
            levelText.text = building.BuildingLevel().ToString();

            // Built buildings with id above 12 use full white, while ids 1–12 are slightly dimmed
            // to 80% grey.
            if (building.id > 12)
                buildingImage.color = Color.white;
            else
                buildingImage.color = new Color(0.80f, 0.80f, 0.80f, 1.0f);

            if (data.buildingType == BuildingType.Producer)
            {
                UpdateProductionValues();
            }

            UpdateWorkers();

            SetProductionIcons();
        }

        // Active construction wins over the queue. A foreman id of 0 or more means the building is
        // queued with that foreman, and a negative id means it is not queued.
        int foremanId = GM.fortressMgr.AlreadyInQueue(buildingId);
        if (building.currentlyUpgrading >= 0)
        {
            SetAsUnderConstruction();
        }
        else if (foremanId >= 0)
        {
            SetAsQueued(foremanId);
        }
        else SetAsNotUnderConstruction();
    }

    /// <summary>
    /// Only the first entry of a matching type is increased. If no entry matches, for example a
    /// type past the cap applied in InitializeGainPerSecondList, the amount is dropped.
    /// </summary>
    public void AddResourceToGainPerSecond(ResourceType type,double amount)
    {
        foreach(Resource gpsEntry in building.gainPerSecond)
        {
            if (gpsEntry.type == type)
            {
                gpsEntry.amount += amount;
                return;
            }
        }
    }

    public void GoToFeature()
    {
        // Unbuilt buildings open nothing, and ids not listed in the switch also do nothing.
        if (building.level == 0) return;

        switch (buildingId)
        {
            case 13:
                GM.ChangeTabs(GM.tavernGroup);
                break;
            case 15:
                GM.ChangeTabs(GM.portalRoomGroup);
                break;
            case 20:
                GM.ChangeTabs(GM.blacksmithGroup);
                break;
            case 25:
                GM.ChangeTabs(GM.artifactsGroup);
                break;
            case 30:
                GM.ChangeTabs(GM.expeditionGroup);
                break;
            case 35:
                GM.ChangeTabs(GM.researchGroup);
                break;
            case 40:
                GM.ChangeTabs(GM.blessingsGroup);
                break;
            case 45:
                GM.ChangeTabs(GM.libraryGroup);
                break;
            case 48:
                GM.ChangeTabs(GM.gardenGroup);
                break;
            case 49:
                GM.ChangeTabs(GM.dojoGroup);
                break;
            case 51:
                GM.ChangeTabs(GM.marketplaceGroup);
                break;
            case 52:
                GM.ChangeTabs(GM.computingGroup);
                break;
            case 67:
                GM.ChangeTabs(GM.dungeonDiveGroup);
                break;
            case 75:
                GM.ChangeTabs(GM.towerGroup);
                break;
        }
    }

    public void InitializeGainPerSecondList()
    {
        // Rebuilds the list with one new entry per produced type, capped by upgrade 2's effect.
        // Because the loop stops only when used > maxAmount, it keeps maxAmount + 1 entries. For
        // example, an effect of 2 keeps three types.
        building.gainPerSecond = new List<Resource>();

        int maxAmount = System.Convert.ToInt32(building.GetBuildingUpgrade(2).effectAmount);

        int used = 0;
        foreach(ResourceType restype in data.resourceProduced)
        {
            if (used > maxAmount)
                return;
            
            building.gainPerSecond.Add(new Resource(restype));
            used++;
        }
    }

    public void SetAsNotUnderConstruction()
    {
        constructionImage.gameObject.SetActive(false);
        progressBar.gameObject.SetActive(false);
        foremanImage.gameObject.SetActive(false);
    }

    public void SetAsQueued(int foremanId)
    {
        constructionImage.gameObject.SetActive(false);
        progressBar.gameObject.SetActive(false);
        foremanImage.gameObject.SetActive(true);

        foremanImage.sprite = Resources.Load<Sprite>("Icons/Foremen/foreman" + foremanId);
        queuedBldgImage.gameObject.SetActive(true);
    }

    /// <summary>
    /// UpdateBuilding(0.01f) fills the progress text and bar right away. It also advances
    /// construction, and any producer gains, by that 0.01 s.
    /// </summary>
    public void SetAsUnderConstruction()
    {
        constructionImage.gameObject.SetActive(true);
        progressBar.gameObject.SetActive(true);
        foremanImage.gameObject.SetActive(true);

        foremanImage.sprite = Resources.Load<Sprite>("Icons/Foremen/foreman" + building.buildForeman.id);
        queuedBldgImage.gameObject.SetActive(false);

        UpdateBuilding(0.01f);
    }

    public void SetProductionIcons()
    {
        if (data.buildingType != BuildingType.Producer)
            return;

        int slot = 0;
        // Uses the same cap as InitializeGainPerSecondList, so icon slots 0..extraProductionSlots
        // match the gainPerSecond entries.
        int extraProductionSlots = System.Convert.ToInt32(building.GetBuildingUpgrade(2).effectAmount);
        foreach (ResourceType restype in data.resourceProduced)
        {
            if (slot > extraProductionSlots)
                break;

            productionImage[slot].gameObject.SetActive(true);
            productionImage[slot].sprite = CustomFunx.GetResourceSprite(restype);
            slot++;
        }

        // Hides the remaining icons up to index 5, so productionImage needs at least six elements.
        for(int i=slot;i<6;i++)
            productionImage[i].gameObject.SetActive(false);
        
    }

    public void MakeBuildingConstructionProgress(float duration)
    {
        if (buildingSpeedUsed <= 0)
            UpdateBuildingSpeed();

        // Progress is elapsed time scaled by speed. For example, 2 s at speed 1.5 gives 3 s of
        // progress.
        building.ConstructionProgress(duration * buildingSpeedUsed);

        if (building.buildTimeToGo <= 0.1f)
        {
            SetAsNotUnderConstruction();

            // FinishConstruction and UpdateBonuses run only while an upgrade is still marked in
            // progress. The level text is refreshed either way.
            if(building.currentlyUpgrading >= 0)
            {
                GM.fortressMgr.FinishConstruction(building);
                GM.fortressMgr.UpdateBonuses();
            }
            levelText.text = building.BuildingLevel().ToString();
        }
    }

    public void UpdateBuilding(float duration)
    {
        if (data == null)
            return;

        // A zero or negative duration does nothing, so no progress, metrics or gains are recorded
        // for it.
        if (duration <= 0f)
            return;

        if (building.level < 0)
            return;

        if (building.currentlyUpgrading >= 0)
        {
            MakeBuildingConstructionProgress(duration);

            GM.player.metrics.UpdateMetric(MetricType.buildTime, duration);

            if(buildingSpeedUsed <= 0)
                UpdateBuildingSpeed();
            // Remaining time is shown in real seconds: 600 s left at speed 2 shows 300 s. The bar
            // shows the completed fraction: buildTime 1000 with 250 left gives 0.75.
            progressBarText.text = DisplayConversions.FormatTime_D_H_M_S(building.buildTimeToGo / buildingSpeedUsed);

            progressBar.value = (building.buildTime-building.buildTimeToGo)/building.buildTime;
        }

        // Worker gain and production need a built building (level 1 or more), even after the
        // construction step above.
        if (building.level <= 0)
            return;

        // Any overshoot carries into the next period. With 0.5 s left and a duration of 2, the
        // time left becomes −1.5. If the new period is 60, the next worker comes in 58.5 s. Only
        // one worker is granted per call, however large the overshoot.
        if (building.id == 500 && building.level > 0)//worker gainer
        {
            building.productionTimeLeft -= duration;
            if(building.productionTimeLeft <= 0)
            {
                GM.player.fortress.GainNewWorker(GM,1);
                float timeOver = -1f*building.productionTimeLeft;

                building.productionTime = building.DetermineWorkerGainTime(GM,false);
                building.productionTimeLeft = building.productionTime;
                building.productionTimeLeft -= timeOver;
            }
            nextWorkerTime.text = DisplayConversions.FormatTime_D_H_M_S(building.productionTimeLeft);
        }

        if(data.buildingType == BuildingType.Producer)
        {
            building.ProcessGains(duration,GM);
        }
    }

    public float UpdateBuildingSpeed()
    {
        if (building == null)
            return 0f;

        // Effort type is 0 for a first build (level 0 or less), 1 when currentlyUpgrading is 5,
        // and 2 otherwise.
        int effortType = 2;
        if(building.level <= 0)
            effortType = 0;
        else if(building.currentlyUpgrading == 5)
            effortType = 1;

        // Looks up the foreman by building id only when none is attached yet. The result is cached
        // in buildingSpeedUsed and also returned.
        if (building.buildForeman == null)
            building.buildForeman = GM.foremanMgr.GetForemanByBuildingId(building.id);

        buildingSpeedUsed = (float) GM.fortressMgr.GetConstructionSpeedBonus(building.buildForeman, effortType);

        return buildingSpeedUsed;
    }

    public void UpdateProductionDisplayNumbers()
    {
        if(data == null) return;

        if(data.buildingType != BuildingType.Producer) return;

        // Texts are written by index, so productionAmount must have at least as many elements as
        // gainPerSecond.
        for(int i=0;i<building.gainPerSecond.Count;i++)
            productionAmount[i].text = DisplayConversions.Production(building.gainPerSecond[i].amount, GM.player.fortress.timerPerSetting);
    }

    public void UpdateProductionValues()
    {
        if (data.buildingType != BuildingType.Producer)
            return;

        // The slots are confirmed and the list rebuilt before any gains are added, so every call
        // starts from fresh entries instead of accumulating.
        building.ConfirmProductionSlots();

        InitializeGainPerSecondList();

        //check resource modifiers
        GM.player.UpdateResourceModifiers(data.resBasicType,GM);

        // Each assigned worker adds 2% scaled by effectiveness. For example, 10 workers at
        // effectiveness 1.5 give 1 + 0.02 × 10 × 1.5 = 1.3.
        double workerMod = (1.0 + 0.02*building.workersAssigned * GM.fortressMgr.workerEffectiveness);

        // The type produced by slot 0. It is the reference for the all-same-type bonus below.
        ResourceType basicTypeCheck = data.resourceProduced[building.currentlyProducing[0]];
        int wildGatherFound = 0;

        // One combined factor shared by every slot: workers × upgrade 0 × upgrade 3 × the global
        // gather bonus.
        double gainModifier = workerMod * 
            building.GetUpgradeAmount(0,false) * 
            building.GetUpgradeAmount(3,false) *
            GM.fortressMgr.globalGatherBonus;
        
        for(int i=0;i<building.GetProductionSlots();i++)
        {
            ResourceType currentType = data.resourceProduced[building.currentlyProducing[i]];
            double amountMade = data.GetBaseGainAmount(building.currentlyProducing[i]);
            // The base amount for mullets5 is divided by 25, so a base of 50 becomes 2.
            if(currentType == ResourceType.mullets5)
                amountMade /= 25.0;

            double gainAmount = amountMade*gainModifier;

            foreach (GlobalModTypes globalMod in CustomFunx.GetResourceGlobalMods(currentType))
                gainAmount *= GM.GetGlobalModValue(globalMod, false, ModType.mult);

            // Each slot index picks its feature upgrade. Slots 4–5, 6–7 and 8–9 each share one
            // value, and slots past 9 get no per-slot multiplier.
            switch(i)
            {
                case 0:
                    gainAmount *= GM.player.fortress.GetFeatureUpgradeValue(500);
                    break;
                case 1:
                    gainAmount *= GM.player.fortress.GetFeatureUpgradeValue(501);
                    break;
                case 2:
                    gainAmount *= GM.player.fortress.GetFeatureUpgradeValue(502);
                    break;
                case 3:
                    gainAmount *= GM.player.fortress.GetFeatureUpgradeValue(503);
                    break;
                case 4:
                case 5:
                    gainAmount *= GM.player.fortress.GetFeatureUpgradeValue(505);
                    break;
                case 6:
                case 7:
                    gainAmount *= GM.player.fortress.GetFeatureUpgradeValue(506);
                    break;
                case 8:
                case 9:
                    gainAmount *= GM.player.fortress.GetFeatureUpgradeValue(507);
                    break;
            }

            // Counts slots that match slot 0's type. A single differing slot drops the count to
            // −99, so it cannot reach 4 afterwards.
            if(currentType == basicTypeCheck) wildGatherFound += 1;
            else wildGatherFound = -99;

            if(building.currentlyUpgrading >= 0)
                gainAmount *= GM.fortressMgr.globalGatherConstructionNerf;

            AddResourceToGainPerSecond(currentType,gainAmount);
        }

        
        // For example, four or more slots all producing the same type multiply every gain entry by
        // feature upgrade 504.
        if(wildGatherFound >= 4)
        {
            double multiplier = GM.player.fortress.GetFeatureUpgradeValue(504);

            foreach(Resource gain in building.gainPerSecond) gain.amount *= multiplier;
        }

        UpdateProductionDisplayNumbers();
    }

    public void UnlockBuilding()
    {
        building.Unlock();
        // Reinitializing loads data before the popup reads its building name.
        InitializeBuilding();

        GM.PopUpBox("Building Unlocked","The "+data.buildingName+" building has been unlocked!  Go construct it right meow!",3,Feature.fortress,"Icons/UI/exclamation",null);
        if(data.buildingType == BuildingType.Producer)
            GM.fortressMgr.UpdateBuildingHintBoxes();
    }

    public void UpdateWorkers()
    {
        // Special buildings always show the worker icon and skip the count.
        if(data.buildingType == BuildingType.Special)
        {
            workerImage.gameObject.SetActive(true);
            return;
        }

        int amount = 0;

        switch(building.id)
        {
            case 13: amount = GM.player.GetFeature(Feature.tavern).assignedWorkers; break;
            case 15: amount = GM.player.GetFeature(Feature.portalMaster).assignedWorkers; break;
            case 20: amount = GM.player.GetFeature(Feature.blacksmith).assignedWorkers; break;
            case 25: amount = GM.player.GetFeature(Feature.artifacts).assignedWorkers; break;
            case 30: amount = GM.expeditionMgr.GetTotalExpedWorkers(); break;
            case 35: amount = GM.researchMgr.GetTotalResearchWorkers(); break;
            case 40: amount = GM.player.GetFeature(Feature.blessings).assignedWorkers; break;
            case 45: amount = GM.player.GetFeature(Feature.library).assignedWorkers; break;
            case 48: amount = GM.player.GetFeature(Feature.garden).assignedWorkers; break;
            case 49: amount = GM.player.GetFeature(Feature.dojo).assignedWorkers; break;
            // Building 51 shows the sum of the alchemy, apothecary and bazaar workers. Ids not
            // listed use the building's own workersAssigned.
            case 51: amount = GM.player.GetFeature(Feature.alchemy).assignedWorkers + GM.player.GetFeature(Feature.apothecary).assignedWorkers + GM.player.GetFeature(Feature.bazaar).assignedWorkers; break;
            case 52: amount = GM.player.GetFeature(Feature.computing).assignedWorkers; break;
            case 67: amount = GM.player.GetFeature(Feature.dungeonDiving).assignedWorkers; break;
            default: amount = building.workersAssigned; break;
        }

        // A count of zero hides the worker icon.
        if(amount > 0)
        {
            workerImage.gameObject.SetActive(true);
            workerAmount.text = amount.ToString("n0");
        } else
        {
            workerImage.gameObject.SetActive(false);
        }
    }

    public void PressManageButton()
    {
        GM.fortressMgr.ShowManageBuildingPanel(building,this);
    }
}
