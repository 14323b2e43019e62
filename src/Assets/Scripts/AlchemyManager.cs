/*
 * Runs the alchemy shop screen, where the player loads a stock of one resource into a vat and has
 * it converted over time into another for a fee. Unity calls FixedUpdate to advance three timers,
 * and Update acts on them: a long tick recomputes every rate and cap in UpdateBonuses, a normal
 * tick advances all loaded vats and the XP bar, and a short tick pulses vat colours while the
 * marketplace tab is showing. Selection is a staged flow (mode, basic type, source, amount,
 * target, then StartConversion), and each step reveals the next box and hides the later ones. The
 * fields selectedResToLoad, selectedResOut, enteredValue and currentConversionData carry the
 * choice between steps, and StartConversion rebuilds the whole screen through SetupOnStartup once
 * the vat is loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AlchemyManager : MonoBehaviour
{
    /// <summary>
    /// FixedUpdate counts the tick timers up and Update compares them against their periods; each
    /// timer resets to zero when its block runs.
    /// </summary>
    public readonly float tickPeriod = 5f;
    /// <summary>
    /// Starting at 4.42 means the first vat update comes about 0.58 seconds after start at game
    /// speed 1, rather than a full 5 seconds later.
    /// </summary>
    private float tickTime = 4.42f;

    public readonly float shortTickPeriod = 0.07f;
    private float shortTickTime;

    public readonly float longTickPeriod = 60f;
    /// <summary>
    /// Starting at 5 puts the first periodic UpdateBonuses 55 seconds out at game speed 1;
    /// SetupOnStartup also calls UpdateBonuses directly, so rates are ready before that.
    /// </summary>
    private float longTickTime = 5f; 

    public GameManager GM;

    [Header("XP Bar")]
    public GameFeature alchemyFeature;
    public Party alchemyParty;
    public BuildingUpgrade alchConvertSpeedUpgrade;
    public BuildingUpgrade alchConvertCostUpgrade;
    public Slider alchemyXpBar;
    public TMP_Text alchemyXpText;
    public TextMeshProUGUI alchemyLeveltext;
    public Image alchemyXpImage;

    public TextMeshProUGUI workerText;

    public TMP_Text alchemistChatText;

    public TextMeshProUGUI maxVatSizeText;

    [Header("Overlay Panel")]
    public bool overlayOpen;
    public Transform featureOverlayPanel;
    public TMP_Text activityNumHeroesText;
    public TMP_Text activityHeroesEffectText;
    public TMP_Text alchemyBonusesText;

    [Header("Exchange Rate Box")]
    public TMP_Text transmuteExchangeRateUpText;
    public TMP_Text transmuteExchangeRateDownText;
    public TMP_Text transmogrifyExchangeRateUpText;
    public TMP_Text transmogrifyExchangeRateDownText;

    [Header("Alchemizers")]
    public Transform alchemizerContainer;
    /// <summary>
    /// Filled in Awake from the container's children. SetupOnStartup pairs the slots in order with
    /// the saved vats, so slot i shows vat i.
    /// </summary>
    public AlchemizerSlot[] alchemizerSlot;
    public Button debugFinishAllBtn;

    [Header("Selected Resources")]
    public AlchemyVat selectedVat;
    /// <summary>
    /// The selection state for the staged flow: ResetResSelectionBox sets these back to none, and
    /// each Select method fills in one more.
    /// </summary>
    private AlchemyMode alchemyMode;
    private ResourceType selectedResToLoad;
    private ResourceType selectedResOut;
    /// <summary>
    /// Built by UpdateCostAndOutput from the current selection and amount. StartConversion reuses
    /// it for the fee check and hands it to the vat.
    /// </summary>
    private ConversionData currentConversionData;

    [Header("Selected Resources Box")]
    public Transform selectResUiBox;
    public Button transmuteButton;
    public Button transmogrifyButton;
    public Button redoLastButton;
    public Image redoLastFromRes;
    public Image redoLastToRes;

    [Header("Types Box")]
    public Transform resLoadTypesBox;
    public Transform[] resTypeBtn;
    public Transform[] resTypeBtnHighlight;
    private ResourceBasicType selectedBasicType = ResourceBasicType.wood;

    [Header("Actual Box")]
    public Transform resLoadActualBox;
    public Transform[] resActualBtn;
    public Transform[] resActualBtnHighlight;

    [Header("Number Entry Box")]
    public double enteredValue;
    public TMP_InputField resLoadInputText;

    [Header("Convert To Box")]
    public Transform resConvertToBox;
    public Transform[] resConvertToBtn;
    public Transform[] resConvertToBtnHighlight;

    public Transform finalStepsBox;
    public CostBoxSimple convertCostBox;
    public Button startConversionButton;
    public TextMeshProUGUI expectedOutputText;

    [Header("Resources Converstion Box")]
    public Transform resourcesConversionPanel;
    public Transform resourcesConsumedBox;
    public InventorySlot[] resourcesConsumed;
    public Transform resourcesCreatedBox;
    public InventorySlot[] resourcesCreated;
    public TextMeshProUGUI totalResConsumed;
    public TextMeshProUGUI totalResCreated;

    [Header("Global Mod Holders")]
    public double currentTransmuteExchangeUp;
    public double currentTransmuteExchangeDown;
    public double currentTransmogrifyExchangeUp;
    public double currentTransmogrifyExchangeDown;
    public double currentTransmuteSpeed;
    public double currentTransmogrifySpeed;
    public double currentTransmuteCost;
    public double currentTransmogrifyCost;
    /// <summary>
    /// The current vat capacity, which every branch of the amount entry uses as its upper clamp.
    /// </summary>
    public double currentMaxVatSize;

    /// <summary>
    /// Read by index through GetBaseAlchemyExchangeRate, so the valid indexes are 0 to 3.
    /// </summary>
    public readonly double[] baseAlchemyExchRate = { 3, 3, 3, 3 };

    /// <summary>
    /// Both counts are zeroed and recounted by UpdateVats on every normal tick.
    /// </summary>
    public int idleVats;
    public int completeVats;

    /// <summary>
    /// Replaced from the party on each UpdateBonuses; it holds 1 until the first call.
    /// </summary>
    public double passiveBonus = 1;

    [Header("Preloaded Images")]
    public Sprite questionMark;

    private void Awake()
    {
        // GetComponentsInChildren without the include-inactive flag finds only active components,
        // so these children must be active when Awake runs. SetupOnStartup hides the unused slots
        // afterwards.
        alchemizerSlot = alchemizerContainer.GetComponentsInChildren<AlchemizerSlot>();
        resourcesConsumed = resourcesConsumedBox.GetComponentsInChildren<InventorySlot>();
        resourcesCreated = resourcesCreatedBox.GetComponentsInChildren<InventorySlot>();
    }

    /// <summary>
    /// Rebuilds the screen from saved player data. It runs at startup and again after each
    /// conversion starts.
    /// </summary>
    public void SetupOnStartup()
    {
        alchemyFeature = GM.player.GetFeature(Feature.alchemy);
        alchemyParty = GM.heroMgr.GetParty(Activities.alchemy);

        // Both upgrades come from the same fortress building, and AdjustWorkers refreshes that
        // building's slot.
        alchConvertSpeedUpgrade = GM.player.fortress.GetBuilding(51).GetBuildingUpgrade(1);
        alchConvertCostUpgrade = GM.player.fortress.GetBuilding(51).GetBuildingUpgrade(2);

        UpdateBonuses();
        ResetResSelectionBox();

        // ConfirmNumberOfVats runs before the loop reads alchemyVats. The loop indexes
        // alchemizerSlot directly, so there must be no more saved vats than slots.
        GM.player.alchemist.ConfirmNumberOfVats(GM);

        //load in the vats in the player data that is saved
        int i = 0;
        // Vats fill the slots from index 0 upward, and i carries over so the next loop touches
        // only the leftover slots. Example: 3 saved vats and 8 slots show slots 0 to 2 and hide 3
        // to 7.
        foreach (AlchemyVat alchemyVat in GM.player.alchemist.alchemyVats)
        {
            alchemizerSlot[i].gameObject.SetActive(true);
            alchemizerSlot[i].LoadVat(alchemyVat);
            i++;
        }

        for(; i < alchemizerSlot.Length; i++)
        {
            // UpdateVats and AdjustWorkers skip any slot whose vat is null, so a hidden slot is
            // never advanced or recalculated.
            alchemizerSlot[i].alchemyVat = null;
            alchemizerSlot[i].gameObject.SetActive(false);
        }

        UpdateFeatureXpBar();

        CustomFunx.HideObject(selectResUiBox.gameObject, 0, GM.player.settings.IsEnabled(SettingType.leanTween));
        expectedOutputText.text = "";
        // Passing 0 only refreshes the worker text, bonuses, overlay and building slot. The vats'
        // conversion data is left as saved.
        AdjustWorkers(0);
        UpdateFeatureXpBar();
        // Set without notify so the input field's listeners don't fire during setup.
        resLoadInputText.SetTextWithoutNotify("0");

        alchemistChatText.text = "Welcome to my shop!  I can turn resources into other resources over time for a small fee.  Just click a vat to get started.\n\nI gain XP when I convert resources and gaining levels makes conversion a little cheaper and faster.";
    }

    /// <summary>
    /// Game-speed-scaled time feeds the long and normal tick timers. No timer accumulates while the
    /// game is not running.
    /// </summary>
    public void FixedUpdate()
    {
        if(!GM.gameIsRunning)
        {
            return;
        }

        float delta = Time.fixedDeltaTime * GM.gameSpeed;
        tickTime += delta;
        longTickTime += delta;
        // Because this timer is unscaled, ColorPulse keeps a 0.07 second cadence at any game
        // speed.
        shortTickTime += Time.fixedDeltaTime; //ignores gamespeed
    }

    /// <summary>
    /// Nothing ticks until the alchemy feature is unlocked.
    /// </summary>
    private void Update()
    {
        if(!alchemyFeature.unlocked)
        {
            return;
        }

        // The threshold is scaled by gameSpeed just as the accumulated time is, so the long tick
        // fires about every 60 real seconds at any speed.
        if(longTickTime >= longTickPeriod * GM.gameSpeed)
        {
            //Long tick actions
            UpdateBonuses();

            longTickTime = 0f;
        }

        // The timer and its threshold both scale with gameSpeed, so ticks come at a fixed
        // real-time rate while the game time passed on grows. Example: at gameSpeed 2, tickTime
        // gains 2 per second against a threshold of 10, so every 5 seconds UpdateVats receives 10
        // seconds of game time.
        if(tickTime >= tickPeriod * GM.gameSpeed)
        {
            //Tick actions
            UpdateVats(tickTime);
            UpdateFeatureXpBar();

            // Reset to zero instead of subtracting the period. Any overshoot has already been
            // passed to UpdateVats inside tickTime.
            tickTime = 0f;
        }

        if(shortTickTime >= shortTickPeriod)
        {
            // Reset before the tab check, so the timer restarts even when nothing is pulsed.
            shortTickTime = 0f;

            //this one needs to run even when the game is paused so just directly check if the page is open
            if (GM.currentTab != GM.marketplaceGroup)
            {
                // This return exits Update entirely. It works because the short tick is the last
                // block, but any code added below it would also be skipped whenever another tab is
                // open.
                return;
            }

            //short tick actions including settings checks
            for (int i = 0; i < alchemizerSlot.Length; i++)
            {
                alchemizerSlot[i].ColorPulse();
            }
            
        }
    }

    /// <summary>
    /// Any vat still working finishes on this call, because it is handed the largest float as its
    /// elapsed time.
    /// </summary>
    public void DebugFinishAllVats()
    {
        UpdateVats(float.MaxValue); //max duration completes anything that is working
    }

    /// <summary>
    /// Runs when the page opens, and shows the debug finish button only while the cheats setting is
    /// on.
    /// </summary>
    public void ActivatePage()
    {
        GM.headerMgr.EndSpecialRotation();

        if(GM.player.settings.GetSetting(SettingType.cheatsEnabled).value == true)
        {
            debugFinishAllBtn.gameObject.SetActive(true);
        }
        else
        {
            debugFinishAllBtn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Changes the assigned workers through GameManager, then refreshes everything that depends on
    /// them: the worker text, all bonuses, the overlay if open, the loaded vats and the fortress
    /// building slot.
    /// </summary>
    public void AdjustWorkers(int amount)
    {
        GM.AdjustWokers(alchemyFeature, amount);
        workerText.text = alchemyFeature.assignedWorkers.ToString("n0");
        UpdateBonuses();
        // Clearing the flag and then calling ShowFeatureOverlay reopens the overlay, which
        // recomputes its numbers from the new bonuses.
        if (overlayOpen)
        {
            overlayOpen = false;
            ShowFeatureOverlay();
        }

        //If the amount is 0 we are just confirming what is automatically assigned on load.  Otherwise, need to recalculate into the alchemizers
        if (amount != 0)
        {
            // Each loaded vat regenerates its conversion data so new speeds take effect.
            // UpdateVat(0) then refreshes the slot with zero elapsed time.
            foreach(AlchemizerSlot slot in alchemizerSlot)
            {
                if (slot.alchemyVat != null)
                {
                    slot.alchemyVat.GenerateConversionData(GM);
                    slot.UpdateVat(0);
                }
            }
        }

        GM.fortressMgr.GetBuildingSlot(51).UpdateWorkers();
    }

    /// <summary>
    /// Reads the typed amount and adjusts it by the pressed button's code, clamping it to the vat
    /// cap and the player's stock. It writes the amount back formatted, reveals or hides the target
    /// box, and refreshes the cost once a target is chosen.
    /// </summary>
    public void ChangeAmountToLoadButton(int button)
    {
        //0 = actual value box
        //1 = +1
        //10 = x10;
        //-1 = reset to 1
        //99 = max

        if(resLoadInputText.text == "")
        {
            // Empty text, or anything double.TryParse rejects, becomes 0. The default number style
            // accepts the current culture's group separators, so formatted text written back
            // below, such as "1,234", parses again.
            enteredValue = 0;
        }
        else if (!double.TryParse(resLoadInputText.text, out enteredValue))
        {
            enteredValue = 0;
        }

        double playerResourceAmount = GM.player.GetResource(selectedResToLoad).amount;

        switch (button)
        {
            case -1:
                enteredValue = 1;
                break;
            // Code 0 clamps to the cap and then to the stock, giving the smallest of the typed
            // value, the cap and the stock. Example: typed 9000, cap 6000 and stock 4000 gives
            // 6000, then 4000.
            case 0: //just checking if we are over a limit and fixing
                if (enteredValue > currentMaxVatSize)
                {
                    enteredValue = currentMaxVatSize;
                }
                if (enteredValue > playerResourceAmount)
                {
                    enteredValue = playerResourceAmount;
                }
                break;
            // Adds one. If that passes the cap the value becomes the cap; otherwise, if it passes
            // the stock, it becomes the stock. Example: value 5, cap 6000 and stock 5.5 gives 5.5.
            case 1:
                if (enteredValue + 1 > currentMaxVatSize)
                {
                    enteredValue = currentMaxVatSize;
                }
                else if (enteredValue + 1 > playerResourceAmount)
                {
                    enteredValue = playerResourceAmount;
                }
                else
                {
                    enteredValue++;
                }
                
                break;
            // Multiplies by ten, or jumps from zero to 10, then clamps. Example: value 50, stock
            // 300 and cap 6000 give compVal 500, which the stock cannot cover but the cap can, so
            // the value becomes 300. Value 1000, stock 20000 and cap 6000 give compVal 10000, so
            // the value becomes the cap.
            case 10:
                double compVal = enteredValue;
                if (enteredValue == 0)
                {
                    compVal = 10;
                }
                else
                {
                    compVal *= 10;
                }

                bool maxVatGreater = false;
                bool playerGreater = false;
                bool resGreateMax = false;
                if (playerResourceAmount >= compVal)
                {
                    playerGreater = true;
                }                
                if (currentMaxVatSize >= compVal)
                {
                    maxVatGreater = true;
                }
                if (playerResourceAmount >= currentMaxVatSize)
                {
                    resGreateMax = true;
                }

                if(playerGreater && maxVatGreater)
                {
                    enteredValue = compVal;
                }
                else if(playerGreater && !maxVatGreater)
                {
                    enteredValue = currentMaxVatSize;
                }
                else if (!playerGreater && maxVatGreater)
                {
                    enteredValue = playerResourceAmount;
                }
                else if(resGreateMax)
                {
                    // Reached only when compVal exceeds both limits, so the smaller of the cap and
                    // the stock is taken.
                    enteredValue = currentMaxVatSize;
                }
                else
                {
                    enteredValue = playerResourceAmount;
                }

                break;
            // The max button takes the smaller of the stock and the vat cap.
            case 99:
                if (playerResourceAmount > currentMaxVatSize)
                {
                    enteredValue = currentMaxVatSize;
                }
                else
                {
                    enteredValue = playerResourceAmount;
                }
                break;
        }

        // "n0" rounds to whole units and adds group separators, but enteredValue keeps any
        // fraction, and StartConversion later reads the text. Writing without notify keeps the
        // input's listeners from firing on this change.
        resLoadInputText.SetTextWithoutNotify(enteredValue.ToString("n0")); //formatted display without changing the event trigger

        // A positive amount reveals the target box. Zero, which every failed parse also produces,
        // hides it.
        if(enteredValue > 0)
        {
            ShowOutputResourceSelectionBox();
        }
        else
        {
            resConvertToBox.gameObject.SetActive(false);
        }

        // Cost and output are refreshed only once a target is chosen; until then selectedResOut is
        // none.
        if (selectedResOut != ResourceType.none)
        {
            UpdateCostAndOutput();
        }
    }

    /// <summary>
    /// Awards XP for a finished conversion and redraws the bar.
    /// </summary>
    public void GainAlchemyXP(double amoutConverted, ResourceType sourceType)
    {
        int sourceBasicTier = CustomFunx.GetBasicResourceTypeTier(CustomFunx.GetResourceBasicType(sourceType));
        int sourceTier = CustomFunx.GetResourceTier(sourceType);
        
        // XP grows fivefold per resource tier and doubles per basic-type tier above 1, and it is
        // divided by level + 1. Example: 1000 units at tier 1, basic tier 1 and level 4 give 1000
        // * 5 * 1 / 10 / 5 = 100 XP.
        double xpMod = amoutConverted * Math.Pow(5, sourceTier) * Math.Pow(2, sourceBasicTier - 1) / 10d / (alchemyFeature.level + 1);

        // A NaN result, such as one from a NaN amount, is dropped so it never reaches the
        // feature's XP.
        if(Double.IsNaN(xpMod))
        {
            return;
        }
        
        alchemyFeature.GainXP(xpMod, GM, GM.heroMgr.GetParty(Activities.alchemy));
        UpdateFeatureXpBar();
    }

    public double GetBaseAlchemyExchangeRate(int which)
    {
        return baseAlchemyExchRate[which];
    }

    public void HideResourcesPanel()
    {
        CustomFunx.HideObject(resourcesConversionPanel.gameObject, 0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));
    }

    /// <summary>
    /// Replays the stored conversion by driving the same selection steps a click would, in order:
    /// mode, basic type, source, amount, target. It needs previousContents to be set, and
    /// ShowSelectResourcesPanel disables the button while it is null.
    /// </summary>
    public void RedoLastConversion()
    {
        //Check transmute or transmogrify first
        ConversionData dataOne = new ConversionData(GM, GM.player.alchemist.previousContents.type, GM.player.alchemist.previousTarget, GM.player.alchemist.previousContents.amount);
        // dataOne is built only to read whether this source and target pair counts as a transmute,
        // which decides the mode.
        if(dataOne.transmute == true)
        {
            SelectAlchemyMode(0);
        }
        else
        {
            SelectAlchemyMode(1);
        }

        //find the basic res type of the material
        ResourceBasicType basicResType = CustomFunx.GetResourceBasicType(GM.player.alchemist.previousContents.type);
        // Maps the basic type back to the button index that SelectSourceResType expects. A basic
        // type outside these seven leaves selectedBasicType unchanged.
        switch (basicResType)
        {
            case ResourceBasicType.wood:
                SelectSourceResType(0);
                break;
            case ResourceBasicType.ooze:
                SelectSourceResType(1);
                break;
            case ResourceBasicType.ore:
                SelectSourceResType(2);
                break;
            case ResourceBasicType.gems:
                SelectSourceResType(3);
                break;
            case ResourceBasicType.runestones:
                SelectSourceResType(4);
                break;
            case ResourceBasicType.blueprints:
                SelectSourceResType(5);
                break;
            case ResourceBasicType.turds:
                SelectSourceResType(6);
                break;
        }

        //find and select the source resource type from the basic res type
        List<ResourceType> resType = CustomFunx.GetResourceTypeList(selectedBasicType);
        // Finds the stored source's position in this list and passes that index to
        // SelectSourceRes, which turns it back into a type through GetResourceTypeTier.
        int i = 0;
        foreach (ResourceType type in resType)
        {
            if (type == GM.player.alchemist.previousContents.type)
            {
                SelectSourceRes(i);
                break;
            }
            i++;
        }

        //load the amount and select it
        resLoadInputText.SetTextWithoutNotify(GM.player.alchemist.previousContents.amount.ToString());
        // Must run after SelectSourceRes, which resets the text to "0". Code 0 then clamps the old
        // amount to today's cap and stock and shows the target box. The ResourceType overload of
        // SelectOutputRes follows, setting the target without moving any highlight.
        ChangeAmountToLoadButton(0);

        //select the output type and show the converison info
        SelectOutputRes(GM.player.alchemist.previousTarget);
    }

    /// <summary>
    /// Returns the flow to its first stage: nothing selected, both mode buttons usable and every
    /// later box hidden. selectedBasicType becomes mullets, which is none of the seven types that
    /// SelectSourceResType sets.
    /// </summary>
    public void ResetResSelectionBox()
    {
        alchemyMode = AlchemyMode.none;
        selectedResOut = ResourceType.none;
        selectedResToLoad = ResourceType.none;
        selectedBasicType = ResourceBasicType.mullets;
        transmuteButton.interactable = true;
        transmogrifyButton.interactable = true;
        resLoadTypesBox.gameObject.SetActive(false);
        resLoadActualBox.gameObject.SetActive(false);
        resConvertToBox.gameObject.SetActive(false);
        resLoadInputText.gameObject.SetActive(false);
        finalStepsBox.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows one button per possible target, packed from the left and skipping the source.
    /// Transmute offers the same basic type, while transmogrify offers the same tier minus the
    /// list's first entry. Button i therefore matches index i of the list once the source is
    /// removed, and SelectOutputRes(int) relies on that.
    /// </summary>
    public void ShowOutputResourceSelectionBox()
    {
        resConvertToBox.gameObject.SetActive(true);

        List<ResourceType> resTypes;
        if (alchemyMode == AlchemyMode.transmute)
        {
            resTypes = CustomFunx.GetResourceTypeList(selectedBasicType);
        }
        else
        {
            resTypes = CustomFunx.GetResourceTierList(CustomFunx.GetResourceTier(selectedResToLoad));
            resTypes.Remove(resTypes[0]); //remove the 0 (can't be created normally)
        }

        int i = 0;
        foreach (ResourceType type in resTypes)
        {
            if (type != selectedResToLoad)
            {
                resConvertToBtn[i].gameObject.SetActive(true);
                resConvertToBtn[i].GetComponent<Image>().sprite = CustomFunx.GetResourceSprite(type);
                resConvertToBtnHighlight[i].gameObject.SetActive(false);
                i++;
            }
        }

        // Buttons past the filled ones are hidden, so the number of visible buttons follows the
        // list length.
        for(; i < resConvertToBtn.Length; i++)
        {
            resConvertToBtn[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Opens the selection box. The redo button appears only if purchase 162 is owned, and it stays
    /// disabled with placeholder icons until a first conversion has stored previousContents.
    /// </summary>
    public void ShowSelectResourcesPanel()
    {
        CustomFunx.ShowObject(selectResUiBox.gameObject, 0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));

        if(GM.player.GetPurchase(162).purchased > 0) //redo last convert is unlocked
        {
            //if the player hasn't done a conversion then don't let him redo it
            redoLastButton.gameObject.SetActive(true);
            if(GM.player.alchemist.previousContents == null)
            {
                redoLastButton.interactable = false;
                redoLastFromRes.sprite = Resources.Load<Sprite>("Icons/UI/NotFound");
                redoLastToRes.sprite = Resources.Load<Sprite>("Icons/UI/NotFound");
            }
            else
            {
                redoLastButton.interactable = true;
                redoLastFromRes.sprite = CustomFunx.GetResourceSprite(GM.player.alchemist.previousContents.type);
                redoLastToRes.sprite = CustomFunx.GetResourceSprite(GM.player.alchemist.previousTarget);
            }
        }
        else
        {
            redoLastButton.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Mode 0 or 1 picks transmute or transmogrify and disables that mode's button, so only the
    /// other can be clicked. Any other value keeps the mode but still resets the later boxes.
    /// </summary>
    public void SelectAlchemyMode(int mode)
    {
        switch (mode)
        {
            case 0: //transmute
                alchemyMode = AlchemyMode.transmute;
                transmuteButton.interactable = false; //disable transmute, make sure transmogrify is enabled
                transmogrifyButton.interactable = true;
                break;
            case 1: //transmogrify
                alchemyMode = AlchemyMode.transmogrify;
                transmogrifyButton.interactable = false; //disable transmogrify, make sure transmute is enabled
                transmuteButton.interactable = true;
                break;
        }

        // Fixed at 7 to match the basic-type buttons, so resTypeBtnHighlight needs at least seven
        // entries.
        for (int i = 0; i < 7; i++)
        {
            resTypeBtnHighlight[i].gameObject.SetActive(false);
        }
        resLoadTypesBox.gameObject.SetActive(true); //trigger showing the next phase

       
        resLoadActualBox.gameObject.SetActive(false); //reset box
        resConvertToBox.gameObject.SetActive(false); //reset box
        resLoadInputText.gameObject.SetActive(false); //reset box
        finalStepsBox.gameObject.SetActive(false); //reset box
    }

    /// <summary>
    /// The index is a position within the selected basic type. The amount is clamped before the
    /// highlight moves, then the text goes back to "0" and the final box is hidden until a new
    /// amount and target are chosen.
    /// </summary>
    public void SelectSourceRes(int type)
    {
        selectedResToLoad = CustomFunx.GetResourceTypeTier(selectedBasicType, type);

        ChangeAmountToLoadButton(0);

        for (int i = 0; i < 6; i++)
        {
            if (i == type)
            {
                resActualBtnHighlight[i].gameObject.SetActive(true);
            }
            else
            {
                resActualBtnHighlight[i].gameObject.SetActive(false);
            }
        }

        // Unlike SetTextWithoutNotify, setting text directly lets the input field's change
        // listeners run.
        resLoadInputText.text = "0";
        resLoadInputText.gameObject.SetActive(true);
        finalStepsBox.gameObject.SetActive(false);
    }

    /// <summary>
    /// Indexes 0 to 6 map to the seven basic types in button order. An index outside that range
    /// keeps selectedBasicType but still rebuilds the source buttons from it.
    /// </summary>
    public void SelectSourceResType(int source)
    {
        switch (source)
        {
            case 0:
                selectedBasicType = ResourceBasicType.wood;
                break;
            case 1:
                selectedBasicType = ResourceBasicType.ooze;
                break;
            case 2:
                selectedBasicType = ResourceBasicType.ore;
                break;
            case 3:
                selectedBasicType = ResourceBasicType.gems;
                break;
            case 4:
                selectedBasicType = ResourceBasicType.runestones;
                break;
            case 5:
                selectedBasicType = ResourceBasicType.blueprints;
                break;
            case 6:
                selectedBasicType = ResourceBasicType.turds;
                break;
        }

        for (int i = 0; i < 7; i++)
        {
            if (i == source)
            {
                resTypeBtnHighlight[i].gameObject.SetActive(true);
            }
            else
            {
                resTypeBtnHighlight[i].gameObject.SetActive(false);
            }
        }

        //get the resource list using the selectedBasicType
        List<ResourceType> resTypes = CustomFunx.GetResourceTypeList(selectedBasicType);

        //set up the 6 buttons with the resources of the selected type
        for (int i2 = 0; i2 < 6; i2++)
        {
            // Always fills six buttons, so GetResourceTypeList must return at least six entries
            // for every basic type. Each button shows the player's current stock in short form.
            resActualBtn[i2].gameObject.SetActive(true);
            resActualBtn[i2].GetComponent<Image>().sprite = CustomFunx.GetResourceSprite(resTypes[i2]);
            resActualBtn[i2].GetComponentInChildren<TMP_Text>().text = DisplayConversions.Display_KMBT(GM.player.GetResource(resTypes[i2]).amount);
            resActualBtnHighlight[i2].gameObject.SetActive(false);
        }

        resLoadActualBox.gameObject.SetActive(true); //trigger showing next box
        resLoadInputText.gameObject.SetActive(false); //reset box visuals
        resConvertToBox.gameObject.SetActive(false); //reset box visuals
        finalStepsBox.gameObject.SetActive(false); //reset box visuals
    }

    /// <summary>
    /// Rebuilds the same list that ShowOutputResourceSelectionBox used, removes the source and
    /// takes the clicked index, so the button order and this list have to stay in step.
    /// </summary>
    public void SelectOutputRes(int type)
    {
        List<ResourceType> resTypes = new List<ResourceType>();
        switch (alchemyMode)
        {
            case AlchemyMode.transmute:
                resTypes = CustomFunx.GetResourceTypeList(selectedBasicType);
                break;
            case AlchemyMode.transmogrify:
                resTypes = CustomFunx.GetResourceTierList(CustomFunx.GetResourceTier(selectedResToLoad));
                resTypes.Remove(resTypes[0]); //remove the 0 (can't be created normally)
                break;
        }

        resTypes.Remove(selectedResToLoad);
        // Example: in transmute mode, with the source at position 2 of six, button 2 maps to the
        // resource at original list position 3.
        selectedResOut = resTypes[type];

        //update highlight to selected
        for (int i = 0; i < 6; i++)
        {
            if (i == type)
            {
                resConvertToBtnHighlight[i].gameObject.SetActive(true);
            }
            else
            {
                resConvertToBtnHighlight[i].gameObject.SetActive(false);
            }
        }

        finalStepsBox.gameObject.SetActive(true); //trigger to show next panel
        UpdateCostAndOutput();
    }

    /// <summary>
    /// Used by RedoLastConversion. It sets the target by value and leaves the target highlights
    /// untouched.
    /// </summary>
    public void SelectOutputRes(ResourceType type)
    {
        selectedResOut = type;

        finalStepsBox.gameObject.SetActive(true); //trigger to show next panel
        UpdateCostAndOutput();
    }

    /// <summary>
    /// Toggles the overlay. Opening it recomputes both exchange bonuses and lists the speeds, the
    /// cost bonuses as reciprocals, the exchange bonuses, and then the party's size and effect.
    /// </summary>
    public void ShowFeatureOverlay()
    {
        if (overlayOpen)
        {
            CustomFunx.HideObject(featureOverlayPanel.gameObject, 0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));
            overlayOpen = false;
        }
        else
        {
            CustomFunx.ShowObject(featureOverlayPanel.gameObject, 0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));

            // Each exchange bonus is the global multiplier raised 0.75% per level. Example: a
            // multiplier of 1.2 at level 10 gives 1.2 * 1.075 = 1.29.
            double buildingXchangeMod = GM.GetGlobalModValue(GlobalModTypes.alchTransmuteExchange, true, ModType.mult) * (1 + alchemyFeature.level * 0.0075);
            double buildingYchangeMod = GM.GetGlobalModValue(GlobalModTypes.alchTransmogrifyExchange, true, ModType.mult) * (1 + alchemyFeature.level * 0.0075);

            alchemyBonusesText.text = DisplayConversions.Xmult(currentTransmuteSpeed, 2) + "\n" +
                    DisplayConversions.Xmult((1 / currentTransmuteCost), 2) + "\n" +
                    DisplayConversions.Xmult(buildingXchangeMod, 2) + "\n" +
                    DisplayConversions.Xmult(currentTransmogrifySpeed, 2) + "\n" +
                    DisplayConversions.Xmult((1 / currentTransmogrifyCost), 2) + "\n" +
                    DisplayConversions.Xmult(buildingYchangeMod, 2) + "\n";

            activityNumHeroesText.text = alchemyParty.heroes.Count.ToString();
            activityHeroesEffectText.text = DisplayConversions.Xmult(alchemyParty.CalculatePartyEffect(GM), 2);

            overlayOpen = true;
        }
        
    }

    public void ShowResourcesBox()
    {
        CustomFunx.ShowObject(resourcesConversionPanel.gameObject, 0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));
        UpdateResourcesBox();
    }

    /// <summary>
    /// Starts the chosen conversion in selectedVat. It expects the flow to have set the vat, source
    /// and target, and the fee check uses currentConversionData from the last UpdateCostAndOutput.
    /// </summary>
    public void StartConversion()
    {
        double amountConverted;
        // The text is parsed again here; an invalid value resets it to "0" and ends the call after
        // a popup.
        if(!double.TryParse(resLoadInputText.text, out amountConverted))
        {
            GM.PopUpBox("Invalid Number Detected", "The amount box has an invalid value in it - please fix it and try again", 3, Feature.alchemy, "Icons/UI/exclamation");

            resLoadInputText.text = "0";
            return;
        }

        //load the resource
        Resource loadedRes = new Resource(selectedResToLoad, amountConverted);


        //double check that we have at least enough resources to convert the amount

        Resource playerRes = GM.player.GetResource(selectedResToLoad);
        // The load is capped at the player's current stock, so the spend below never exceeds what
        // the player holds.
        if (loadedRes.amount > playerRes.amount)
        {
            loadedRes.amount = playerRes.amount;
        }

        // Only the fee from the conversion data is checked here; the source amount was capped
        // above.
        if (GM.player.CanAffordResource(currentConversionData.totalCost))
        {
            //then start the conversion

            //load the resource into the selected vat
            selectedVat.LoadVat(loadedRes, selectedResOut, currentConversionData);

            //update the previous resource settings so the player can repeat
            GM.player.alchemist.previousContents = new Resource(loadedRes.type, loadedRes.amount);
            // Stored before spending, so the redo button can later replay this exact source,
            // amount and target.
            GM.player.alchemist.previousTarget = selectedResOut;

            //take the resource from the player
            GM.player.SpendResource(loadedRes.type, loadedRes.amount);
            // Two separate spends: the loaded source amount, then the fee.
            GM.player.SpendResource(currentConversionData.totalCost.type, currentConversionData.totalCost.amount);

            // Reloads every slot from the saved vats and resets the selection flow, so the new
            // contents appear and the next conversion starts from the first stage.
            SetupOnStartup();

            GM.marketplaceMgr.CheckNotifications();
        }
        else
        {
            //tell the play that it cannot afford this conversion
            //some button should have been disabled, but just in case we can't afford it we will still check here
            GM.PopUpBox("You Can't Afford That", "You don't have enough mullets to fund that conversion!", 3, Feature.alchemy, "Icons/UI/exclamation");
        }

        alchemistChatText.text = "The conversion process has started!  Come back to claim your new resources later!";
    }

    /// <summary>
    /// Recomputes every alchemy rate from level, workers, party, talents, market building upgrades
    /// and global mods, then writes the exchange-rate texts. It runs on each long tick, at setup
    /// and whenever workers change.
    /// </summary>
    public void UpdateBonuses()
    {
        //Max Vat Size
        currentMaxVatSize = (alchemyFeature.level * 250 + 5000d + GM.GetGlobalModValue(GlobalModTypes.alchMaxVatCapacity, true, ModType.flat)) * GM.GetGlobalModValue(GlobalModTypes.alchMaxVatCapacity, true, ModType.mult);
        // Capacity is 5000 plus 250 per level plus flat mods, times the multiplier. Example: level
        // 4 with no mods gives 6000.
        maxVatSizeText.text = DisplayConversions.ConvertNumberForDisplay(currentMaxVatSize);

        //Calculate all the individual modifiers
        double heroEffect = alchemyParty.CalculatePartyEffect(GM);
        double workerSpeedMod = alchemyFeature.GetWorkerBonus(0.05, GM);
        //scaferhino bonus
        double scafHerBon = GM.player.TalentBonusRollUp(GM, alchemyParty.heroes, 7021, 1, 1);
        // Subtracting 1 means a second roll-up of 1 adds nothing. Example: a second roll-up of 1.1
        // raises the sum by 0.1.
        scafHerBon += GM.player.TalentBonusRollUp(GM, GM.player.heroes, 7021, 0, 1) - 1d;

        // Two market building upgrades multiply into one speed factor shared by both modes.
        double allMarketSpeed = GM.marketplaceMgr.marketBuilding.GetUpgradeAmount(1, false) * GM.marketplaceMgr.marketBuilding.GetUpgradeAmount(4, false);


        //set the simple values first
        //speed mods (alchemy level + hero effect + worker effect + global mod)
        double heroWorkerMod = heroEffect * workerSpeedMod;
        // Speed multiplies the global mods, heroes times workers, the talent sum, 4% per level and
        // the market factor. Example: with every other factor at 1, level 5 gives 1.2.
        currentTransmuteSpeed = GM.GetGlobalModValue(GlobalModTypes.alchAllSpeed, true, ModType.mult) * GM.GetGlobalModValue(GlobalModTypes.alchTransmuteSpeed, true, ModType.mult) * heroWorkerMod * scafHerBon * (1 + alchemyFeature.level * 0.04) * allMarketSpeed;
        // Cost rises 2% per level and is divided by a market upgrade amount; the overlay shows its
        // reciprocal. Example: level 10, mods of 1 and an upgrade amount of 1.5 give 1.2 / 1.5 =
        // 0.8.
        currentTransmuteCost = GM.GetGlobalModValue(GlobalModTypes.alchAllCost, true, ModType.mult) * GM.GetGlobalModValue(GlobalModTypes.alchTransmuteCost, true, ModType.mult) * (1 + alchemyFeature.level * 0.02) / GM.marketplaceMgr.marketBuilding.GetUpgradeAmount(2, false);

        //Now get the exchange rate

        currentTransmuteExchangeUp = 16.666667 / GM.GetGlobalModValue(GlobalModTypes.alchTransmuteExchange, true, ModType.mult) / (1 + alchemyFeature.level * 0.009);
        // A larger exchange mod or level lowers this ratio, but never below 10. Example: mods of 1
        // at level 0 give 16.7 : 1, while at level 75 the divisor 1.675 would give about 9.95, so
        // the ratio is held at 10.
        if (currentTransmuteExchangeUp < 10d)
        {
            currentTransmuteExchangeUp = 10d;
        }

        currentTransmuteExchangeDown = 6d * GM.GetGlobalModValue(GlobalModTypes.alchTransmuteExchange, false, ModType.mult) * (1 + alchemyFeature.level * 0.009);
        // The Down ratio rises with mods and level and is capped at 10. At level 0 with mods of 1
        // it is 6 : 1.
        if (currentTransmuteExchangeDown > 10d)
        {
            currentTransmuteExchangeDown = 10d;
        }


        //Now transmogrify
        currentTransmogrifySpeed = GM.GetGlobalModValue(GlobalModTypes.alchAllSpeed, false, ModType.mult) * GM.GetGlobalModValue(GlobalModTypes.alchTransmogrifySpeed, true, ModType.mult) * heroWorkerMod * scafHerBon * (1 + alchemyFeature.level * 0.03) * allMarketSpeed;
        // Transmogrify uses 3% speed and 1.5% cost per level, where transmute uses 4% and 2%.
        currentTransmogrifyCost = GM.GetGlobalModValue(GlobalModTypes.alchAllCost, false, ModType.mult) * GM.GetGlobalModValue(GlobalModTypes.alchTransmogrifyCost, true, ModType.mult) * (1 + alchemyFeature.level * 0.015) / GM.marketplaceMgr.marketBuilding.GetUpgradeAmount(2, false);

        //Now get the exchange rate

        currentTransmogrifyExchangeUp = 2.66666667 / GM.GetGlobalModValue(GlobalModTypes.alchTransmogrifyExchange, true, ModType.mult) / (1 + alchemyFeature.level * 0.0075);
        // Floored at 2, starting from about 2.67 with no mods at level 0. Example: level 20 with
        // mods of 1 divides by 1.15, giving about 2.32.
        if (currentTransmogrifyExchangeUp < 2d)
        {
            currentTransmogrifyExchangeUp = 2d;
        }

        currentTransmogrifyExchangeDown = 1.5 * GM.GetGlobalModValue(GlobalModTypes.alchTransmogrifyExchange, false, ModType.mult) * (1 + alchemyFeature.level * 0.0075);
        // Capped at 2; at level 0 with mods of 1 it is 1.5.
        if (currentTransmogrifyExchangeDown > 2d)
        {
            currentTransmogrifyExchangeDown = 2d;
        }

        //update passive bonuses
        passiveBonus = alchemyParty.GetPassiveBonus(8);
        
        //update text
        transmuteExchangeRateUpText.text = currentTransmuteExchangeUp.ToString("n1") + " : 1";
        // Each ratio is shown to one decimal place as "x : 1".
        transmuteExchangeRateDownText.text = currentTransmuteExchangeDown.ToString("n1") + " : 1";
        transmogrifyExchangeRateUpText.text = currentTransmogrifyExchangeUp.ToString("n1") + " : 1";
        transmogrifyExchangeRateDownText.text = currentTransmogrifyExchangeDown.ToString("n1") + " : 1";
    }

    /// <summary>
    /// Rebuilds currentConversionData from the selection and entered amount and shows its fee in
    /// the cost box. Start is enabled only when AddResourceCost returns true and at least one unit
    /// will come out.
    /// </summary>
    public void UpdateCostAndOutput()
    {
        currentConversionData = new ConversionData(GM, selectedResToLoad, selectedResOut, enteredValue);

        if(convertCostBox.AddResourceCost(currentConversionData.totalCost))
        {
            startConversionButton.interactable = true;
        }
        else
        {
            startConversionButton.interactable = false;
        }

        // Checked after the cost result, so an output below 1 keeps Start disabled even when the
        // fee is affordable.
        if(currentConversionData.amountOut < 1)
        {
            startConversionButton.interactable = false;
            expectedOutputText.text = "Not enough input resources to generate 1 converted resource";
        }
        else
        {
            // A Resource built from the type alone supplies the display name for the message.
            Resource res = new Resource(selectedResOut);
            expectedOutputText.text = "Expected output: " + DisplayConversions.Display_KMBT(currentConversionData.amountOut) + " " + res.DisplayName() + " in " + DisplayConversions.FormatTime_D_H_M_S(currentConversionData.totalTime, 2);
        }
    }

    public void UpdateFeatureXpBar()
    {
        alchemyXpBar.value = alchemyFeature.GetXpPercentage();
        alchemyXpText.text = alchemyFeature.GetXpString();
        alchemyLeveltext.text = alchemyFeature.level.ToString("n0");
    }

    /// <summary>
    /// Fills the consumed and created panels from the alchemist's running totals, largest first,
    /// and sums every entry of at least 1 into the totals.
    /// </summary>
    public void UpdateResourcesBox()
    {
        double consumed = 0;
        double created = 0;

        //sort the resource lists in desc. order
        GM.player.alchemist.resourcesConvertedFrom = GM.player.alchemist.resourcesConvertedFrom.OrderByDescending(res => res.amount).ToList();
        // The sorted list replaces the stored one, so the saved history keeps this order. i counts
        // only entries of at least 1, so it is both the next slot to fill and the number already
        // filled.
        int i = 0;
        foreach (Resource res in GM.player.alchemist.resourcesConvertedFrom)
        {
            // A NaN amount is overwritten in the stored entry itself, so the change persists in
            // player data.
            if(Double.IsNaN(res.amount))
            {
                res.amount = 69;
            }
            if(res.amount >= 1)
            {
                // Entries beyond the slot count get no slot but still add to the total, so the
                // total can exceed what the visible slots show.
                if (i < resourcesConsumed.Length)
                {
                    resourcesConsumed[i].gameObject.SetActive(true);
                    resourcesConsumed[i].AddResource(res);
                }
                consumed += res.amount;
                i++;
            }
            
        }
        // Slots from i onward held nothing this time and are hidden.
        for(; i < resourcesConsumed.Length; i++)
        {
            resourcesConsumed[i].gameObject.SetActive(false);
        }

        GM.player.alchemist.resourcesConvertedTo = GM.player.alchemist.resourcesConvertedTo.OrderByDescending(res => res.amount).ToList();
        i = 0;
        foreach (Resource res in GM.player.alchemist.resourcesConvertedTo)
        {
            if (Double.IsNaN(res.amount))
            {
                res.amount = 69;
            }

            if(res.amount >= 1)
            {
                if (i < resourcesCreated.Length)
                {
                    resourcesCreated[i].gameObject.SetActive(true);
                    resourcesCreated[i].AddResource(res);
                }
                created += res.amount;
                i++;
            }       
        }
        for (; i < resourcesCreated.Length; i++)
        {
            resourcesCreated[i].gameObject.SetActive(false);
        }

        totalResConsumed.text = "Total Resources Consumed: " + DisplayConversions.Display_KMBT(consumed);
        totalResCreated.text = "Total Resources Created: " + DisplayConversions.Display_KMBT(created);
    }

    /// <summary>
    /// Advances every loaded vat by duration seconds of game time and recounts idle (status 0) and
    /// complete (status 2) vats; any other status is counted in neither. Empty slots are skipped.
    /// </summary>
    public void UpdateVats(float duration)
    {
        idleVats = 0;
        completeVats = 0;
        for (int i = 0; i < alchemizerSlot.Length; i++)
        {
            if(alchemizerSlot[i].alchemyVat != null)
            {
                int status = alchemizerSlot[i].UpdateVat(duration); //passes the time that has passed
                if (status == 0)
                {
                    idleVats++;
                }
                else if (status == 2)
                {
                    completeVats++;
                }
            } 
        }
    }
}
