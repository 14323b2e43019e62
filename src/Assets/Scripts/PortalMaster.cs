/*
 * Drives the portal room screen. SetUpOnStartUp caches the portal building, feature, party,
 * knowledge resource and upgrade nodes. After that, Update refreshes the knowledge display and
 * next-world progress every 60 seconds while the game runs, and ActivateTab refreshes them
 * whenever the tab opens. Progress toward the next overworld compares all-time knowledge gained
 * against a fixed threshold for each map level, and reaching it unlocks that world. SetUpOnStartUp
 * must run before either refresh path, because UpdateKnowledge reads the resource and node array
 * it fills. Worker changes go through the game manager, then the counter and building slot are
 * refreshed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PortalMaster : MonoBehaviour
{
    public GameManager GM;

    /// <summary>
    /// Seconds between the automatic refreshes done in Update.
    /// </summary>
    private readonly float tickPeriod = 60f;
    /// <summary>
    /// Reset to 0 after each refresh, so time beyond 60 seconds in the refreshing frame is dropped
    /// rather than carried over.
    /// </summary>
    private float tickTime = 0;

    public Transform workerBox;
    public TMPro.TMP_Text workerAmount;
    public TMPro.TMP_Text portalChat;
    public GameFeature portalFeature;
    public Party mapMakingParty;
    public Building portalRoom;
    [NonSerialized]
    public BuildingData portalRoomData;
    public BuildingUpgrade buildingUpgradeOdds;
    public Resource portalKnowledge;
    public Transform upgNodeContainer;
    private PortalUpgNode[] portalUpgNodes;

    [Header("Next World Unlock Area")]
    public TMPro.TMP_Text portalKnowledgeAmt;
    /// <summary>
    /// Total all-time knowledge the next world needs, set per level in UpdateKnowledge. It becomes
    /// double.MaxValue when no world remains, so the unlock check can never pass.
    /// </summary>
    public double nextMapReq = 1; // target req knowledge
    public Slider nextWorldSlider;
    public TMPro.TMP_Text sliderText;

        public void Update()
    {
        if (!GM.gameIsRunning)
        {
            return;
        }

        tickTime += Time.deltaTime;
        if (tickTime > tickPeriod)
        {
            UpdateKnowledge();
            tickTime = 0;
        }
    }

    public void SetUpOnStartUp()
    {
        // grab buildings n stuff
        portalRoom = GM.player.fortress.GetBuilding(15);
        portalRoomData = GM.fortressMgr.GetBuildingData(15);
        portalFeature = GM.player.GetFeature(Feature.portalMaster);
        mapMakingParty = GM.heroMgr.GetParty(Activities.portaling);
        buildingUpgradeOdds = portalRoom.GetBuildingUpgrade(1);

        portalKnowledge = GM.player.GetResource(ResourceType.portalKnowledge);
        
        // Also picks up a PortalUpgNode on the container itself; inactive children are skipped
        // because includeInactive is not passed.
        portalUpgNodes = upgNodeContainer.GetComponentsInChildren<PortalUpgNode>();
        foreach (PortalUpgNode node in portalUpgNodes)
        {
            node.LoadUpgrade();
        }

        UpdateWorkerAmount();
    }

    public void ActivateTab()
    {
        BGMcontroller.Instance.SwapMusic(AudioTrack.portals, GM.player.settings.audioVolume);

        // hint!
        Hint hint = GM.player.GetHint(136);
        // Hint 136 comes first. Hint 135 can only show on a later opening, once 136 is done and
        // workers are unlocked, so at most one hint appears per opening.
        if (!hint.completed)
        {
            GM.GenHintBox(ArrowDir.none, 0, 0, "In the Portal Room you can spend the portal knowledge you've accumulated on these upgrades", "", 70);
            hint.CompleteHint();
        }
        else if (GM.player.IsUnlocked(Unlocks.workers))
        {
            Hint hint2 = GM.player.GetHint(135);
            if (!hint2.completed)
            {
                GM.GenHintBox(ArrowDir.up, 493, 124, "Workers emplyed here will increase the amount of portal knowledge you get from completing maps", "Look\nHere", 0);
                hint2.CompleteHint();
            }
        }

        // workers
        if (GM.player.IsUnlocked(Unlocks.workers))
        {
            workerBox.gameObject.SetActive(true);
        }
        else
        {
            workerBox.gameObject.SetActive(false);
        }

        // cheesy chat
        portalChat.text = RandGen.GetCartographerTalk();
        // Refreshes on opening instead of waiting for the next 60-second tick.
        UpdateKnowledge();
    }

    public void AdjustWorkers(int amount)
    {
        GM.AdjustWokers(portalFeature, amount);
        UpdateWorkerAmount();
    }

    public void UpdateKnowledge()
    {
        portalKnowledgeAmt.text = DisplayConversions.Display_KMBT(portalKnowledge.amount);

        // calc nextworld progress
        float gained = (float)portalKnowledge.gainedAllTime;
        Map nextWorld = FindNextWorldToUnlock();
        if (nextWorld == null)
        {
            // no more worlds to unlock!
            sliderText.text = "N/A";
            nextWorldSlider.value = 0;
            nextMapReq = double.MaxValue;
            return;
        }
        else
        {
            int mapLevel = nextWorld.mapLevel;
            // nextMapReq is the total needed, while the slider only spans the gap from the
            // previous threshold. For example, level 5 needs 100 and its slider runs from 35,
            // giving a max of 65; with 60 gained it shows 25 / 65.
            switch (mapLevel)
            {
                case 3:
                    nextMapReq = 10;
                    nextWorldSlider.maxValue = 9;
                    nextWorldSlider.value = gained - 1;
                    break;
                case 4:
                    nextMapReq = 35;
                    nextWorldSlider.maxValue = 25;
                    nextWorldSlider.value = gained - 10;
                    break;
                case 5:
                    nextMapReq = 100;
                    nextWorldSlider.maxValue = 65;
                    nextWorldSlider.value = gained - 35;
                    break;
                case 6:
                    nextMapReq = 300;
                    nextWorldSlider.maxValue = 200;
                    nextWorldSlider.value = gained - 100;
                    break;
                case 7:
                    nextMapReq = 700;
                    nextWorldSlider.maxValue = 400;
                    nextWorldSlider.value = gained - 300;
                    break;
                case 8:
                    nextMapReq = 2000;
                    nextWorldSlider.maxValue = 1300;
                    nextWorldSlider.value = gained - 700;
                    break;
                case 9:
                    nextMapReq = 5000;
                    nextWorldSlider.maxValue = 3000;
                    nextWorldSlider.value = gained - 2000;
                    break;
                case 10:
                    nextMapReq = 10000;
                    nextWorldSlider.maxValue = 5000;
                    nextWorldSlider.value = gained - 5000;
                    break;
                case 11:
                    nextMapReq = 20000;
                    nextWorldSlider.maxValue = 10000;
                    nextWorldSlider.value = gained - 10000;
                    break;
                case 12:
                    nextMapReq = 40000;
                    nextWorldSlider.maxValue = 20000;
                    nextWorldSlider.value = gained - 20000;
                    break;
                case 13:
                    nextMapReq = 80000;
                    nextWorldSlider.maxValue = 40000;
                    nextWorldSlider.value = gained - 40000;
                    break;
                case 14:
                    nextMapReq = 160000;
                    nextWorldSlider.maxValue = 80000;
                    nextWorldSlider.value = gained - 80000;
                    break;
                case 15:
                    nextMapReq = 320000;
                    nextWorldSlider.maxValue = 160000;
                    nextWorldSlider.value = gained - 160000;
                    break;
                // For levels outside 3 to 15 nothing is assigned, so nextMapReq and the slider
                // keep the values from the previous refresh.
                default:
                    break;
            }
            sliderText.text = DisplayConversions.Display_KMBT(nextWorldSlider.value) + " / " + DisplayConversions.Display_KMBT(nextWorldSlider.maxValue);
            // The recursive call looks up the next world again from the new state, so one refresh
            // can pass several thresholds. Each nested call also runs the cost check below, so the
            // outer call repeats it.
            if (gained >= nextMapReq)
            {
                nextWorld.Unlock(GM, true);
                UpdateKnowledge(); // just to recalculate evertyhing again
            }
        }

        // cost check
        foreach (PortalUpgNode node in portalUpgNodes)
        {
            node.CheckCost();
        }
    }

    public Map FindNextWorldToUnlock()
    {
        // Assumes at least one overworld is unlocked, since the result's mapLevel is read next.
        Map currentMap = GetHighestAreaMapLevel();

        // An empty name for the next level's overworld is taken as the end of the world list.
        MapData nextOWData = new(currentMap.mapLevel + 1, MapType.overworld);
        if (nextOWData.mapName == "")
        {
            return null;
        }
        return GM.player.maps.GetMap(MapType.overworld, currentMap.mapLevel + 1);
    }

    public Map GetHighestAreaMapLevel()
    {
        int highestLevel = 0;
        Map target = null;
        // Only unlocked overworlds with a level above 0 count. Because the test is a strict >, the
        // first of two equal levels wins.
        foreach (Overworld ow in GM.player.maps.overworlds)
        {
            if (ow.mapLevel > highestLevel && ow.unlocked)
            {
                target = ow;
                highestLevel = ow.mapLevel;
            }
        }
        return target;
    }

    public void UpdateWorkerAmount()
    {
        // The "n0" format groups thousands and drops decimals, e.g. 1234 shows as "1,234" under a
        // culture that uses commas.
        workerAmount.text = portalFeature.assignedWorkers.ToString("n0");
        // The fortress slot for building 15 also displays the worker count, so it is refreshed
        // along with the label.
        GM.fortressMgr.GetBuildingSlot(15).UpdateWorkers();
    }

}
