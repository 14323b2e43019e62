/*
 * Shows one garden plot as a card, with its activity icon, animation and harvest figures, and a
 * slide-out panel of quick actions. LoadGardenPlot binds the plot and must come first, because
 * every other method reads gardenPlot. UpdateBox is called with elapsed time; it advances the
 * plot, rebuilds the activity display when the advance returns a positive value, and rewrites the
 * text for the current activity. The quick actions change the plot, then call SetNewPlotActivity
 * to resync the card. SwapOpenClosed keeps at most one card's panel open across the manager's
 * gardenPlotBoxes.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GardenPlotBox : MonoBehaviour
{
    public GameManager GM;
    public GardenPlot gardenPlot;
    /// <summary>
    /// Set only when the growing activity is displayed; QuickHarvest hands the last value set to
    /// the manager.
    /// </summary>
    private PlantData plantData;
    public AdvancedButton OpenPanelButton;
    public Sprite openImage, closeImage;
    public bool isOpen;
    public Transform buttonPanel;
    public Image activityImage;
    public ImageAnimation gardenAnimation;
    public TextMeshProUGUI activityText, durationText, harvestQtyText, harvestPerHourText;
    /// <summary>
    /// Both axes tween to 0 over 0.33 seconds, but isOpen changes at once, before the tween ends.
    /// </summary>
    public void HideButtonPanel(){
        LeanTween.scaleY(buttonPanel.gameObject, 0, 0.33f).setEase(LeanTweenType.easeInOutSine);
        LeanTween.scaleX(buttonPanel.gameObject, 0, 0.33f).setEase(LeanTweenType.easeInOutSine);
        OpenPanelButton.GetComponent<Image>().sprite = openImage;
        isOpen = false;
    }
    public void LoadGardenPlot(GardenPlot plot){
        gardenPlot = plot;
        SetNewPlotActivity();
        gameObject.SetActive(true);
    }
    /// <summary>
    /// Idle plots are ignored. A growing plot is harvested before engineering starts.
    /// </summary>
    public void QuickEngineer(){
        if(gardenPlot.currentActivity == GardenPlotFunction.none){
            return;
        }
        if(gardenPlot.currentActivity == GardenPlotFunction.grow){
            gardenPlot.Harvest(GM);
        }
        gardenPlot.StartEngineering();
        SwapOpenClosed();
        SetNewPlotActivity();
    }
    public void QuickHarvest(){
        // Harvesting works through the manager's selected-plot state, so this overwrites whatever
        // plot and plant were selected.
        GM.gardenMgr.selectedPlot = gardenPlot;
        GM.gardenMgr.selectedPlantData = plantData;
        GM.gardenMgr.HarvestSelectedPlot();
        SetNewPlotActivity();
    }
    /// <summary>
    /// Only growing plots are replanted, but the display refreshes and the panel toggles in every
    /// case.
    /// </summary>
    public void QuickReplant(){
        if(gardenPlot.currentActivity == GardenPlotFunction.grow){
            gardenPlot.Replant(GM);
        }
        SetNewPlotActivity();
        SwapOpenClosed();
    }
    public void SetNewPlotActivity(){
        switch(gardenPlot.currentActivity){
            case GardenPlotFunction.engineer:
                // Below 30, the next plant is previewed in black; for example, highest 12 shows
                // plant 13. From 30 on, the bonuses icon is shown instead.
                if(GM.player.garden.highestUnlockedPlant < 30){
                    activityImage.sprite = CustomFunx.GetResourceSprite(PlantData.GetPlantData(GM.player.garden.highestUnlockedPlant+1).type);
                    activityImage.color = Color.black;
                }else{
                    activityImage.sprite = Resources.Load<Sprite>("Icons/UI/Garden/gardenBonusesIcon");
                    activityImage.color = Color.white;
                }
                activityText.text = "Bioengineering";
                GM.gardenMgr.UpdateBonuses();
                break;
            case GardenPlotFunction.grow:
                plantData = PlantData.GetPlantData(gardenPlot.currentlyGrowing);
                activityImage.sprite = CustomFunx.GetResourceSprite(plantData.type);  
                activityImage.color = Color.white;
                activityText.text = "Growing";
                break;
            case GardenPlotFunction.none:
                activityImage.color = Color.clear;
                activityText.text = "Idle";
                break;
            case GardenPlotFunction.replant:
                activityImage.sprite = CustomFunx.GetResourceSprite(PlantData.GetPlantData(gardenPlot.currentlyGrowing).type);  
                activityImage.color = Color.gray;
                activityText.text = "Replanting";
                break;
            case GardenPlotFunction.transition:
                activityImage.sprite = CustomFunx.GetResourceSprite(PlantData.GetPlantData(gardenPlot.currentlyGrowing).type);  
                activityImage.color = Color.gray;
                activityText.text = "Preparing Plot";
                break;
        }
        GM.gardenMgr.SetBioengineeringHeader();
        // Animation starts only when the garden tab is the current one.
        if(GM.currentTab == GM.gardenGroup){
            StartAnimation();
        }
    }
    public void ShowButtonPanel(){
        LeanTween.scaleY(buttonPanel.gameObject, 1, 0.33f).setEase(LeanTweenType.easeInOutSine);
        LeanTween.scaleX(buttonPanel.gameObject, 1, 0.33f).setEase(LeanTweenType.easeInOutSine);
        OpenPanelButton.GetComponent<Image>().sprite = closeImage;
        isOpen = true;
    }
    public void ShowManagePlotPanel(){
        GM.gardenMgr.ShowManagePlotPanel(gardenPlot);
    }
    /// <summary>
    /// Replant and transition share the prep action. The none case leaves spritePerFrame at its
    /// previous value, and every case ends unpaused.
    /// </summary>
    public void StartAnimation(){
        switch(gardenPlot.currentActivity){
            case GardenPlotFunction.engineer:
                gardenAnimation.ChangeAction("engineer");
                gardenAnimation.spritePerFrame = 1;
                break;
            case GardenPlotFunction.grow:
                gardenAnimation.ChangeAction("grow");
                gardenAnimation.spritePerFrame = 2;
                break;
            case GardenPlotFunction.none:
                gardenAnimation.ChangeAction("none");
                break;
            case GardenPlotFunction.replant:
            case GardenPlotFunction.transition:
                gardenAnimation.ChangeAction("prep");
                gardenAnimation.spritePerFrame = 1;
                break;

        }
        gardenAnimation.Unpause();
    }
    public void StopAnimation(){
        gardenAnimation.Pause();
    }
    public void SwapOpenClosed(){
        if(isOpen){
            HideButtonPanel();
        }else{
            ShowButtonPanel();
        }
        // Closes every other open card, so opening this one leaves it the only open panel.
        foreach(GardenPlotBox gpb in GM.gardenMgr.gardenPlotBoxes){
            if(gpb == this){continue;}
            if(gpb.isOpen == true){gpb.HideButtonPanel();}
        }
    }
    public void UpdateBox(float duration){
        if(gardenPlot.GrowOrEngineer(duration, GM) > 0){
            SetNewPlotActivity();
        }
        switch(gardenPlot.currentActivity){
            case GardenPlotFunction.grow:
                double amt = gardenPlot.GetCurrentHarvestAmount(GM);
                // Per-hour rate is the amount divided by duration in hours; for example, 500 over
                // 7200 seconds is 500 / 2 = 250.0 / hr.
                double amtHr = amt / (gardenPlot.duration / 3600f);
                harvestPerHourText.text = "("+amtHr.ToString("n1")+" / hr)";
                harvestQtyText.text = amt.ToString("n0");
                durationText.text = DisplayConversions.FormatTime_D_H_M_S(gardenPlot.duration, 2);
                break;
            case GardenPlotFunction.none:
                durationText.text = "for "+DisplayConversions.FormatTime_D_H_M_S(gardenPlot.duration, 2);
                harvestPerHourText.text ="";
                harvestQtyText.text = "";
                break;
            case GardenPlotFunction.engineer:
                durationText.text = "";
                harvestPerHourText.text = "";
                harvestQtyText.text = "";
                break;
            case GardenPlotFunction.replant:
                // Remaining time is duration divided by the regrow multiplier, times the upgrade
                // value; for example, 600 / 2 × 0.5 = 150 seconds.
                durationText.text = DisplayConversions.FormatTime_D_H_M_S((gardenPlot.duration / (float)GM.gardenMgr.regrowRedutionMult) * (float)gardenPlot.GetUpgradeValue(3), 2)+" left";
                harvestPerHourText.text ="";
                harvestQtyText.text = "";
                break;
            case GardenPlotFunction.transition:
                // Same formula as replanting, but divided by the prep multiplier.
                durationText.text = DisplayConversions.FormatTime_D_H_M_S((gardenPlot.duration / (float)GM.gardenMgr.prepRedutionMult) * (float)gardenPlot.GetUpgradeValue(3), 2)+" left";
                harvestPerHourText.text ="";
                harvestQtyText.text = "";
                break;
        }

    }
}
