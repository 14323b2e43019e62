/*
 * Runs the banker tab, which exchanges one mullet tier for another at rates that depend on the
 * banker level. SetupOnStartup binds the banker feature and has to run before anything that reads
 * it. ActivateTab then builds the rate tables that CalculateExchangeAmount indexes into. Tier
 * toggles and amount buttons all go through ChangeAmount, which parses, clamps and re-prices the
 * input. ExecuteConversion checks everything again, may detour through the confirmation panel,
 * moves the resources, records lifetime totals, grants XP and resets the form, using the selected
 * tiers, amount and output held in shared fields.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BankerMgr : MonoBehaviour
{
    public GameManager GM;

    [Header("STATS")]
    GameFeature bankerFeature;
    /// <summary>
    /// Hard ceiling on a single conversion's input. ChangeAmount clamps to it before clamping to
    /// the player's wallet.
    /// </summary>
    readonly double maxConvertAmount = 1e6;
    [SerializeField] private TMP_Text bankerLevelText;
    [SerializeField] private Slider bankerXpBar;
    [SerializeField] private TMP_Text bankerXpText;
    [SerializeField] private Toggle confirmToggle;
    [SerializeField] private TMP_Text bankerChat;

    [Header("Exchange Rates")]
    [SerializeField] private TMP_Text[] upRates;
    [SerializeField] private TMP_Text[] downRates;
    /// <summary>
    /// Divisors for upward steps: index 0 is mullets to mullets2, 1 is mullets2 to mullets3, 2 is
    /// mullets3 to mullets4. Both lists stay empty until UpdateExchangeRates runs, so pricing
    /// before that would index out of range.
    /// </summary>
    private List<double> upRateValue = new();
    /// <summary>
    /// Multipliers for downward steps: index 0 is mullets6 to mullets5, down to index 4 for
    /// mullets2 to mullets.
    /// </summary>
    private List<double> downRateValue = new();
    [SerializeField] private Toggle[] sourceMulletBtn, targetMulletBtn;

    [Header("Money Conversion")]
    [SerializeField] TMP_InputField mulletLoadInputText;
    [SerializeField] private TMP_Text outputAmountText;
    [SerializeField] private Button convertBtn;
    /// <summary>
    /// Set by the confirmation panel so the re-run of ExecuteConversion skips showing the panel
    /// again.
    /// </summary>
    bool confirmed;

    [Header("Confirmation Panel")]
    [SerializeField] private Transform confirmationPanel;
    [SerializeField] private Image sourceMulletImage;
    [SerializeField] private TMP_Text sourceMulletText;
    [SerializeField] private Image targetMulletImage;
    [SerializeField] private TMP_Text targetMulletText;

    /// <summary>
    /// ResourceType.none marks "not selected" for either side.
    /// </summary>
    ResourceType selSourceMullet, selTargetMullet;
    double amountToConvert;
    double outputAmount;

    public void SetupOnStartup()
    {
        // Later methods read bankerFeature's level and XP, so this must come before UpdateXp here
        // and before any rate update.
        bankerFeature = GM.player.GetFeature(Feature.banker);
        outputAmountText.text = "--";
        convertBtn.interactable = false;
        UpdateXp();
        UpdateToggle();
    }
    public void ActivateTab()
    {
        // Rates are rebuilt on every visit because the banker level may have risen since they were
        // last computed.
        UpdateExchangeRates();
        bankerChat.text = "Welcome to the mullet changer!  Yes, I am an actual demon.  No, that should not concern you.  Let's exchange mullets!  I'll only take a small cut, I promise!";
        GM.headerMgr.InitiateSpecialRotation(0);
    }
    /// <summary>
    /// Prices amountToConvert into outputAmount by chaining per-step rates across each tier
    /// crossed. Unsupported pairs leave it at zero.
    /// </summary>
    public void CalculateExchangeAmount()
    {
        outputAmount = 0;
        if (amountToConvert <= 0) { return; }
        // Relies on ResourceType ordering: a source below the target is an upward conversion and
        // divides. Everything else falls through to the multiplying branch.
        if (selSourceMullet < selTargetMullet)
        {
            switch (selSourceMullet)
            {
                default: return;
                case ResourceType.mullets:
                    {
                        switch (selTargetMullet)
                        {
                            default: return;
                            case ResourceType.mullets2: { outputAmount = amountToConvert / upRateValue[0]; } return;
                            // Two steps up, for example at level 0: 1000 / 20 / 22 ≈ 2.27
                            // mullets3.
                            case ResourceType.mullets3: { outputAmount = amountToConvert / upRateValue[0] / upRateValue[1]; } return;
                            // Only three up rates exist, so upward targets of mullets5 or mullets6
                            // hit a default and yield zero.
                            case ResourceType.mullets4: { outputAmount = amountToConvert / upRateValue[0] / upRateValue[1] / upRateValue[2]; } return;
                        }
                    }
                case ResourceType.mullets2:
                    {
                        switch (selTargetMullet)
                        {
                            case ResourceType.mullets3: { outputAmount = amountToConvert / upRateValue[1]; } break;
                            case ResourceType.mullets4: { outputAmount = amountToConvert / upRateValue[1] / upRateValue[2]; } break;
                        }
                    }
                    return;
                case ResourceType.mullets3:
                    {
                        if (selTargetMullet == ResourceType.mullets4) { outputAmount = amountToConvert / upRateValue[2]; }
                    }
                    return;
            }
        }
        // Downward branch: each step multiplies by its rate, starting at the index for the
        // source's own step.
        switch (selSourceMullet)
        {
            default: return;
            case ResourceType.mullets6:
                {
                    switch (selTargetMullet)
                    {
                        default: return;
                        case ResourceType.mullets5: { outputAmount = amountToConvert * downRateValue[0]; } return;
                        // At level 0, 10 mullets6 give 10 × 4 × 4 = 160 mullets4.
                        case ResourceType.mullets4: { outputAmount = amountToConvert * downRateValue[0] * downRateValue[1]; } return;
                        case ResourceType.mullets3: { outputAmount = amountToConvert * downRateValue[0] * downRateValue[1] * downRateValue[2]; } return;
                        case ResourceType.mullets2: { outputAmount = amountToConvert * downRateValue[0] * downRateValue[1] * downRateValue[2] * downRateValue[3]; } return;
                        case ResourceType.mullets: { outputAmount = amountToConvert * downRateValue[0] * downRateValue[1] * downRateValue[2] * downRateValue[3] * downRateValue[4]; } return;
                    }
                }
            case ResourceType.mullets5:
                {
                    switch (selTargetMullet)
                    {
                        default: return;
                        case ResourceType.mullets4: { outputAmount = amountToConvert * downRateValue[1]; } return;
                        case ResourceType.mullets3: { outputAmount = amountToConvert * downRateValue[1] * downRateValue[2]; } return;
                        case ResourceType.mullets2: { outputAmount = amountToConvert * downRateValue[1] * downRateValue[2] * downRateValue[3]; } return;
                        case ResourceType.mullets: { outputAmount = amountToConvert * downRateValue[1] * downRateValue[2] * downRateValue[3] * downRateValue[4]; } return;
                    }
                }
            case ResourceType.mullets4:
                {
                    switch (selTargetMullet)
                    {
                        default: return;
                        case ResourceType.mullets3: { outputAmount = amountToConvert * downRateValue[2]; } return;
                        // Level 0 example: 2 mullets4 × 5 × 5.5 = 55 mullets2.
                        case ResourceType.mullets2: { outputAmount = amountToConvert * downRateValue[2] * downRateValue[3]; } return;
                        case ResourceType.mullets: { outputAmount = amountToConvert * downRateValue[2] * downRateValue[3] * downRateValue[4]; } return;
                    }
                }
            case ResourceType.mullets3:
                {
                    switch (selTargetMullet)
                    {
                        case ResourceType.mullets: { outputAmount = amountToConvert * downRateValue[3] * downRateValue[4]; } break;
                        case ResourceType.mullets2: { outputAmount = amountToConvert * downRateValue[3]; } break;
                    }
                }
                break;
            case ResourceType.mullets2:
                {
                    outputAmount = amountToConvert * downRateValue[4];
                }
                break;
        }
    }
    /// <summary>
    /// Re-reads the input field, applies the button action, clamps and re-prices. Button codes: -1
    /// clears, 1 adds one, 10 multiplies by ten, 99 jumps to the max. Other values, such as the 0
    /// passed internally, only re-validate.
    /// </summary>
    public void ChangeAmount(int button)
    {
        // The field is rewritten with "n0" group separators, and double.TryParse's default style
        // accepts thousands separators, so its own output parses back. Unparseable text falls back
        // to zero.
        if (mulletLoadInputText.text == "") { amountToConvert = 0; }
        else if (!double.TryParse(mulletLoadInputText.text, out amountToConvert)) { amountToConvert = 0; }
        if (amountToConvert < 0) { amountToConvert = 0; }

        switch (button)
        {
            case -1: { amountToConvert = 0; } break;
            case 1: { amountToConvert += 1; } break;
            // Multiplying zero would stay zero, so an empty amount jumps to 10 instead. For
            // example, 200,000 × 10 becomes 2e6 and is clamped to 1e6 below.
            case 10: { if (amountToConvert <= 0) { amountToConvert = 10; } else { amountToConvert *= 10; } } break;
            case 99: { amountToConvert = maxConvertAmount; } break;
        }
        if (amountToConvert > maxConvertAmount) { amountToConvert = maxConvertAmount; }
        if (amountToConvert <= 0) { convertBtn.interactable = false; }

        // With no source there is no wallet to clamp against, so only the tidied input is shown
        // and pricing is skipped.
        if (selSourceMullet == ResourceType.none)
        {
            mulletLoadInputText.SetTextWithoutNotify(amountToConvert.ToString("n0"));
            outputAmountText.text = "--";
            return;
        }
        double sourceWallet = GM.player.GetResource(selSourceMullet).amount;
        // Clamps to what the player holds, so the later affordability check normally passes.
        if (amountToConvert > sourceWallet) { amountToConvert = sourceWallet; }

        mulletLoadInputText.SetTextWithoutNotify(amountToConvert.ToString("n0"));

        CheckEnableConvertButton();

        if (selTargetMullet == ResourceType.none) { return; }
        CalculateExchangeAmount();
        // Small results show one decimal so fractions such as 0.5 aren't shown as zero. Larger
        // ones use the K/M/B/T short form.
        if (outputAmount < 10)
        {
            outputAmountText.text = outputAmount.ToString("n1");
        }
        else
        {
            outputAmountText.text = DisplayConversions.Display_KMBT(outputAmount);
        }
    }
    public void CheckEnableConvertButton()
    {
        // Enables conversion only when both tiers are chosen and the amount is positive.
        if (selSourceMullet == ResourceType.none || selTargetMullet == ResourceType.none || amountToConvert <= 0) { convertBtn.interactable = false; return; }
        convertBtn.interactable = true;
    }
    public void CloseConfirmationPanel()
    {
        // Animation is used only when the player's leanTween setting is enabled.
        CustomFunx.HideObject(confirmationPanel.gameObject, .5f, GM.player.settings.IsEnabled(SettingType.leanTween));
    }
    public void ConfirmConversion()
    {
        confirmed = true;
        // ExecuteConversion runs again with the flag set, so the confirmation gate lets it through
        // this time.
        ExecuteConversion();
        CloseConfirmationPanel();
    }
    public void ExecuteConversion()
    {
        // Re-reading the field ensures the amount and output match the current text and wallet
        // before anything is spent.
        ChangeAmount(0);
        if (selSourceMullet == ResourceType.none || selTargetMullet == ResourceType.none || amountToConvert <= 0 || outputAmount <= 0)
        {
            convertBtn.interactable = false;
            GM.PopUpMessage("Source or Target mullet type isn't set, or input amount is zero - cannot convert!");
            return;
        }
        if (selSourceMullet == selTargetMullet)
        {
            convertBtn.interactable = false;
            GM.PopUpMessage("Source and target mullets cannot be the same thing ya dingus!");
            return;
        }
        if (!GM.player.CanAffordResource(new(selSourceMullet, amountToConvert)))
        {
            convertBtn.interactable = false;
            GM.PopUpMessage("You cannot afford that conversion Mr. Cheatypants!");
            return;
        }
        // When the player asks to confirm, the first call only opens the panel and returns.
        // ConfirmConversion completes the exchange.
        if (GM.player.alchemist.confirmBankerActions && !confirmed) { ShowConfirmationPanel(); return; }

        Resource sourceMullet = new(selSourceMullet, amountToConvert);
        Resource targetMullet = new(selTargetMullet, outputAmount);

        // Spending happens before gaining, and both use the amounts already validated above.
        GM.player.SpendResource(sourceMullet.type, sourceMullet.amount);
        GM.player.GainResource(targetMullet, GM, true);

        bool found = false;
        // Lifetime totals per tier: an existing entry of the same type is increased, otherwise the
        // new resource becomes the entry.
        foreach (var item in GM.player.alchemist.mulletsConvertedFrom)
        {
            if (item.type == sourceMullet.type)
            {
                item.amount += sourceMullet.amount;
                found = true;
            }
        }
        if (found == false) { GM.player.alchemist.mulletsConvertedFrom.Add(sourceMullet); }
        found = false;
        foreach (var item in GM.player.alchemist.mulletsConvertedTo)
        {
            if (item.type == targetMullet.type)
            {
                item.amount += targetMullet.amount;
                found = true;
            }
        }
        if (found == false) { GM.player.alchemist.mulletsConvertedTo.Add(targetMullet); }

        // XP is 1% of the input, weighted by source tier. For example, 1000 mullets2 earn 10 × 4 =
        // 40 XP, while 1000 mullets earn only 5.
        double xpGain = amountToConvert / 100;

        switch (selSourceMullet)
        {
            case ResourceType.mullets: xpGain *= .5f; break;
            case ResourceType.mullets2: xpGain *= 4; break;
            case ResourceType.mullets3: xpGain *= 8; break;
            case ResourceType.mullets4: xpGain *= 16; break;
            case ResourceType.mullets5: xpGain *= 64; break;
            case ResourceType.mullets6: xpGain *= 256; break;
        }
        bankerFeature.GainXP(xpGain, GM);

        GM.PopUpMessage("Converted " + DisplayConversions.Display_KMBT(amountToConvert) + " " + sourceMullet.DisplayName() + " into " + DisplayConversions.Display_KMBT(outputAmount) + " " + targetMullet.DisplayName());
        ResetConversion();
        // Rates and the XP display are refreshed because the XP gain may have raised the banker
        // level.
        UpdateExchangeRates();
        bankerChat.text = "Thanks for exchange, sucka... err... I mean, valued customer.  Exchange again soon, I need another yacht.";
        UpdateXp();

        GM.cheevMgr.CheckCheevProgress(4100);
    }
    /// <summary>
    /// Sums raw input units across all source tiers, with no weighting by tier.
    /// </summary>
    public double GetTotalConverted()
    {
        double sum = 0;
        foreach (var item in GM.player.alchemist.mulletsConvertedFrom)
        {
            sum += item.amount;
        }
        return sum;
    }
    public void ResetConversion()
    {
        UnsetSourceMullet();
        UnsetTargetMullet();
        amountToConvert = 0;
        // With the source cleared, ChangeAmount takes its no-source path, rewriting the input
        // field and showing "--" for output.
        ChangeAmount(0);
    }
    /// <summary>
    /// Maps toggle index 0–5 to mullets through mullets6. Any other index leaves the previous
    /// selection unchanged. The index must also be within sourceMulletBtn's bounds.
    /// </summary>
    public void SelectSourceMullet(int type)
    {
        sourceMulletBtn[type].SetIsOnWithoutNotify(true);
        switch (type)
        {
            case 0: selSourceMullet = ResourceType.mullets; break;
            case 1: selSourceMullet = ResourceType.mullets2; break;
            case 2: selSourceMullet = ResourceType.mullets3; break;
            case 3: selSourceMullet = ResourceType.mullets4; break;
            case 4: selSourceMullet = ResourceType.mullets5; break;
            case 5: selSourceMullet = ResourceType.mullets6; break;
        }
        // Picking the tier already chosen as target clears the target, so the pair can never
        // match.
        if (selSourceMullet == selTargetMullet) { UnsetTargetMullet(); }
        bankerChat.text = RandGen.GetBankerQuip();
        CheckEnableConvertButton();
        ChangeAmount(0);
    }
    public void SelectTargetMullet(int type)
    {
        targetMulletBtn[type].SetIsOnWithoutNotify(true);
        switch (type)
        {
            case 0: selTargetMullet = ResourceType.mullets; break;
            case 1: selTargetMullet = ResourceType.mullets2; break;
            case 2: selTargetMullet = ResourceType.mullets3; break;
            case 3: selTargetMullet = ResourceType.mullets4; break;
            case 4: selTargetMullet = ResourceType.mullets5; break;
            case 5: selTargetMullet = ResourceType.mullets6; break;
        }
        // Mirrors SelectSourceMullet: choosing the current source as target clears the source
        // instead.
        if (selSourceMullet == selTargetMullet) { UnsetSourceMullet(); }
        bankerChat.text = RandGen.GetBankerQuip();
        CheckEnableConvertButton();
        ChangeAmount(0);
    }
    public void ShowConfirmationPanel()
    {
        CustomFunx.ShowObject(confirmationPanel.gameObject, .5f, GM.player.settings.IsEnabled(SettingType.leanTween));
        sourceMulletImage.sprite = CustomFunx.GetResourceSprite(selSourceMullet);
        sourceMulletText.text = DisplayConversions.Display_KMBT(amountToConvert);
        targetMulletImage.sprite = CustomFunx.GetResourceSprite(selTargetMullet);
        // The panel shows two decimals for small outputs, one more than the main output text.
        if (outputAmount < 10)
        {
            targetMulletText.text = outputAmount.ToString("n2");
        }
        else
        {
            targetMulletText.text = DisplayConversions.Display_KMBT(outputAmount);
        }
    }
    public void ToggleConfirmation()
    {
        GM.player.alchemist.confirmBankerActions = !GM.player.alchemist.confirmBankerActions;
        UpdateToggle();
    }
    /// <summary>
    /// Rebuilds both rate tables from base values, compounding once per banker level, and writes
    /// them to the labels. upRates needs at least three entries and downRates at least five.
    /// </summary>
    public void UpdateExchangeRates()
    {
        upRateValue = new() { 20, 22, 24 };
        // Each level multiplies every up rate by the modifier, which then weakens. Level 1 gives
        // 19, 20.9, 22.8, and the next factor is about 0.955.
        double rateModifier = .95;
        for (int i = 0; i < bankerFeature.level; i++)
        {
            for (int j = 0; j < upRateValue.Count; j++)
            {
                upRateValue[j] *= rateModifier;
            }
            rateModifier = Math.Pow(rateModifier, .9);
        }
        for (int j = 0; j < upRateValue.Count; j++)
        {
            // Floor of 12 per up step, however high the level.
            if (upRateValue[j] < 12) { upRateValue[j] = 12; }
            upRates[j].text = upRateValue[j].ToString("n1") + " : 1";
        }
        downRateValue = new() { 4, 4, 5, 5.5f, 6 };
        // Down rates grow instead. Level 1 gives 4.16, 4.16, 5.2, 5.72, 6.24, and the next factor
        // is about 1.038.
        rateModifier = 1.04;
        for (int i = 0; i < bankerFeature.level; i++)
        {
            for (int j = 0; j < downRateValue.Count; j++)
            {
                downRateValue[j] *= rateModifier;
            }
            rateModifier = Math.Pow(rateModifier, .95);
        }
        for (int j = 0; j < downRateValue.Count; j++)
        {
            // Cap of 8 per down step.
            if (downRateValue[j] > 8) { downRateValue[j] = 8; }
            downRates[j].text = "1 : " + downRateValue[j].ToString("n1");
        }
    }
    public void UpdateToggle()
    {
        // SetIsOnWithoutNotify keeps this sync from raising the toggle's onValueChanged event.
        confirmToggle.SetIsOnWithoutNotify(GM.player.alchemist.confirmBankerActions);
    }
    public void UnsetSourceMullet()
    {
        selSourceMullet = ResourceType.none;
        // Clears every toggle without notifying, so deselection triggers no selection callbacks.
        foreach (Toggle item in sourceMulletBtn)
        {
            item.SetIsOnWithoutNotify(false);
        }
    }
    public void UnsetTargetMullet()
    {
        selTargetMullet = ResourceType.none;
        foreach (Toggle item in targetMulletBtn)
        {
            item.SetIsOnWithoutNotify(false);
        }
    }
    public void UpdateXp()
    {
        bankerLevelText.text = bankerFeature.level.ToString("n0");
        // The bar's value comes straight from the feature's XP percentage.
        bankerXpBar.value = bankerFeature.GetXpPercentage();
        bankerXpText.text = bankerFeature.GetXpString();
    }
}
