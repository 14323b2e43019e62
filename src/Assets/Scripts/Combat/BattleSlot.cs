/*
 * Drives the on-screen card for one combatant in a battle: portrait, HP bar, action gauge, status
 * and buff icons, a hover tooltip, a rez countdown, an XP box, a hero stance panel and floating
 * effect popups. AddCharacter binds a Character and gives it a back reference through
 * SetBattleSlot, and ClearBattleSlot removes both links and hides the card. UpdateSlot refreshes
 * bars, icons, tooltip and stance panel, while Update redraws the action gauge every frame during
 * combat. Most event methods (Damaged, Healed, CastSkill and others) spawn a prefab through
 * GenerateEffectPrefab and start its Fade, and return early when the explore tab is not showing.
 * Status and buff icons are rebuilt only when the cached counts differ from the character's
 * current list sizes.
 */
using System;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;



public class BattleSlot : MonoBehaviour{

    public int slotId;

    /// <summary>
    /// The combatant being displayed. Null means the slot is empty, but many methods read it
    /// without a null check, so they must only run while a character is bound.
    /// </summary>
    public Character character;
    public Transform formationContainer;
    public Image charImage;
    public Slider hpBar;
    public Image classImage;
    /// <summary>
    /// SetStatus always touches indexes 0 to 2, so this array needs at least three entries.
    /// </summary>
    public Image[] statusImage;
    public TextMeshProUGUI extraStatusText;
    /// <summary>
    /// SetGuage picks its sprite from the character's status, and UpdateActionGuage sets its fill
    /// amount and colour.
    /// </summary>
    public Image actionGuage;
    public Image targetedImage;

    public GameObject effectPrefab;
    public GameObject damagePrefab;

    /// <summary>
    /// UpdateBuff always touches indexes 0 to 2 of these three arrays, so each needs at least three
    /// entries, with matching positions for icon, up arrow and down arrow.
    /// </summary>
    public Image[] buffImage;
    public Image[] buffUpArrows;
    public Image[] buffDownArrows;
    public TextMeshProUGUI extraBuffText;

    /// <summary>
    /// Counts shown the last time the icons were drawn. UpdateBuff and SetStatus compare them with
    /// the live list sizes and rebuild only on a mismatch, which is why AddCharacter seeds them
    /// with 99.
    /// </summary>
    int numberOfBuffs = 0;
    int numberOfStatusEffects = 0;



    public Image infoButton;

    [Header("Rez Box Stuff")]
    public Transform rezBox;

    public TMP_Text timerText;
    public Image zombieHand;



    [Header("DPS Stuff")]
    public Transform dpsContainer;
    public TMP_Text dpsText;

    [Header("XP Display Stuff")]
    public Transform xpBox;
    public TMP_Text xpText;
    public Slider xpSlider;
    public Transform levelUpBox;




    public GameManager GM;

    /// <summary>
    /// Sprite shown by GenerateAttackFade. It stays null until UpdateAttackSprite sets it.
    /// </summary>
    Sprite weaponImage;



    [Header("Cached Images")]
    public Sprite waitingForTurn;
    public Sprite casting;
    public Sprite attacking;
    public Sprite defending;
    public Sprite usingItem;
    public Sprite waiting;
    public Sprite fleeing;
    public Sprite open;
    public Sprite close;
    public Sprite locked;

    public Sprite deadImage;
    public Sprite fledImage;




    //Stances
    [Header("Stance Panel")]
    public GameObject stancePanel;
    public Image currentStanceImage;
    public TextMeshProUGUI currentStaceTime;
    public Image[] availableStanceImages;
    /// <summary>
    /// True while this slot's stance panel is visible. UpdateSlot refreshes stance and cooldown
    /// text only when it is set, GenerateAttackFade is skipped while it is set, and
    /// ToggleStancePanel reads it on other slots so only one panel stays open.
    /// </summary>
    bool stancePanelOpen = false;
    public Transform itemCooldownOverlay;
    public TextMeshProUGUI itemCooldownText;
    /// <summary>
    /// ShowStancePanel fills or hides entries up to index 5, so skillImages needs six entries.
    /// UpdateSkills indexes cooldownOverlay and skillCooldownText by each skill's position in the
    /// equipped list.
    /// </summary>
    public Image[] skillImages;
    public Transform[] cooldownOverlay;
    public TextMeshProUGUI[] skillCooldownText;

    [Header("Monster Info Box")]
    public Transform enemyInfoBox;
    public TextMeshProUGUI enemyNameText;
    public TextMeshProUGUI enemyAttText;
    public TextMeshProUGUI enemyDefText;





    [Header("Tracking rotation of attack sprite")]
    bool rotate;



    /// <summary>
    /// Gauge animation runs only while a battle is active and the explore tab is on screen.
    /// Otherwise the gauge is forced empty so a stale fill is not left showing.
    /// </summary>
    public void Update()
    {
        if (GM.combat.inCombat && GM.currentTab == GM.exploreGroup)
        {
            UpdateActionGuage();
        }
        else
        {
            actionGuage.fillAmount = 0;
        }
    }


    /// <summary>
    /// Binding is two-way: the slot stores the character and the character is told about this slot.
    /// The cached counts are invalidated so the first UpdateBuff and SetStatus calls redraw every
    /// icon.
    /// </summary>
    public void AddCharacter(Character character)
    {
        CustomFunx.ShowObject(gameObject);
        this.character = character;
        character.SetBattleSlot(this);
        SetCharImage();
        SetBars();
        actionGuage.fillAmount = 0;

        numberOfBuffs = 99; //all to force refresh
        numberOfStatusEffects = 99;

        charImage.color = Color.white;
        hpBar.gameObject.SetActive(true);
        infoButton.gameObject.SetActive(true);
        // SetCharImage may have just shown the rez box for a dead character. It is hidden again
        // here, and Dead below brings it back only when a rez timer is running.
        HideRezBox();
        // For a character that is already dead this replays the death popup and also clears its
        // status effects.
        if (character.status == CombatStatus.dead)
        {
            Dead();
        }
        if (character.status == CombatStatus.fled)
        {
            Flee();
        }

        // Only enemies get the info box. Its attack and defence lines show formatted averages of
        // the character's damage and block values.
        if(character.type == CombatantType.Enemy)
        {
            enemyInfoBox.gameObject.SetActive(true);
            enemyNameText.text = character.name;
            enemyAttText.text = DisplayConversions.FormatDamageAverage(character.damage);
            enemyDefText.text = DisplayConversions.FormatDamageAverage(character.block);
        }

        // Runs last so the gauge sprite and fill match the status the character already had when
        // it was bound.
        SetGuage();
    }

    /// <summary>
    /// Only the explore tab updates the card. A missing character or one with id 0 empties the
    /// slot. A fled character returns before any drawing, so its card keeps what Flee last set.
    /// </summary>
    public void UpdateSlot()
    {
        if (GM.currentTab != GM.exploreGroup)
        {
            return;
        }
        if (character == null)
        {
            ClearBattleSlot();
            return;
        }

        // An id of 0 is treated the same as having no character at all.
        if(character.id == 0)
        {
            ClearBattleSlot();
            return;
        }

        if (character.status == CombatStatus.fled)
        {
            return;
        }

        SetBars();

        SetStatus();

        // The countdown text changes only while the timer is positive. ShowRezBox and HideRezBox
        // control whether the box itself is visible.
        if (character.rezTimer > 0)
        {
            UpdateRezTimer();
        }

        UpdateBuff();

        BuildTooltip();

        // Stance duration, item cooldown and skill cooldowns are only recalculated while this
        // panel is open, and only for heroes.
        if (stancePanelOpen)
        {
            if (character.type == CombatantType.Hero)
            {
                Hero hero = character.ConvertToHero();
                currentStaceTime.text = DisplayConversions.FormatTimeWithColons(hero.GetStance(hero.currentBattleStance).currentDuration);
                if (hero.itemCooldownTimer <= 0)
                {
                    itemCooldownOverlay.gameObject.SetActive(false);
                }
                else
                {
                    itemCooldownOverlay.gameObject.SetActive(true);
                    // The shown cooldown is the raw timer scaled by the current stance's
                    // item-cooldown multiplier. For example, a timer of 10 with a multiplier of
                    // 1.5 shows "15".
                    itemCooldownText.text = ((hero.itemCooldownTimer * hero.stanceData.itemCooldown).ToString("n0"));
                }
                UpdateSkills();

            }
        }

    }

    /// <summary>
    /// Shows the modifier's icon as a short fade, then calls UpdateBuff so the buff row catches up
    /// if the buff list changed size.
    /// </summary>
    public void BuffTrigger(GlobalModTypes effect)
    {
        if (GM.currentTab != GM.exploreGroup)
        {
            return;
        }
        GameObject go = GenerateEffectPrefab();
        Fade fade = go.GetComponent<Fade>();
        fade.fadingText.text = "";
        fade.StartFade(GM, true, FadeMode.buff, 0.5f);
        go.GetComponent<Image>().sprite = CustomFunx.GetGlobalModIcon(effect);
        
        UpdateBuff();
    }

    /// <summary>
    /// Appends one tooltip line per buff to the builder passed in and returns that same builder.
    /// Amounts below 1 are wrapped in red. Battle-limited buffs show the battles left, and others
    /// show their remaining duration rounded to whole seconds, so 12.6 appears as "13s".
    /// </summary>
    public StringBuilder BuildBuffTooltip(Buff buff, StringBuilder builder)
    {
        builder.Append(CustomFunx.GetGlobalModDescription(buff.buff));
        builder.Append(": ");
        if (buff.modAmount < 1)
        {
            builder.Append("<color=red>");
        }
        builder.Append(DisplayConversions.FormatBonusForDisplay(buff.buff, buff.modAmount, UpgradeDisplayType.xMultiplier));
        if (buff.modAmount < 1)
        {
            builder.Append("</color>");
        }
        if (buff.battlesRemaining > 0)
        {
            builder.Append(" for ");
            builder.Append(buff.battlesRemaining);
            builder.AppendLine(" more battle" + CustomFunx.PluralOrNot(buff.battlesRemaining));
        }
        else
        {
            builder.Append(" for ");
            builder.Append((buff.buffDuration).ToString("F0"));
            builder.AppendLine("s");
        }
        return builder;
    }

    /// <summary>
    /// Builds rich-text tooltip content: name (with level for heroes), then either a dead or fled
    /// label, or HP, attack interval, status stacks and buff lines. The result is stored in the
    /// shared tooltip table rather than shown directly.
    /// </summary>
    public void BuildTooltip()
    {
        if (character == null)
        {
            return;
        }
        StringBuilder builder = new StringBuilder();
        builder.Append("<u><smallcaps><size=24>");
        builder.Append(character.name);
        if (character.type == CombatantType.Hero)
        {
            builder.Append(" - Lv " + character.ConvertToHero().level.ToString());
        }

        builder.AppendLine("</size></smallcaps></u>");

        // Dead heroes are labelled "Mostly Dead" because they can still be revived through the rez
        // timer. Dead enemies are simply "Dead".
        if(character.status == CombatStatus.dead && character.type == CombatantType.Hero)
        {
            builder.AppendLine("<size=26>Mostly Dead</size>");
        }
        else if (character.status == CombatStatus.dead)
        {
            builder.AppendLine("<size=26>Dead</size>");
        }
        else if (character.status == CombatStatus.fled)
        {
            builder.AppendLine("<size=26>Ran Away</size>");
        }
        else
        {

            Stat hp = character.GetStat(Stats.maxHP);
            builder.Append("HP: ");
            builder.Append(hp.amountLeft.ToString("n0"));
            builder.Append(" / ");
            builder.AppendLine(hp.calculatedValue.ToString("n0"));

            // The attack interval only means something while a battle is running, so it is left
            // out otherwise.
            if (GM.combat.inCombat)
            {
                builder.Append("Acts Every ");
                builder.Append(character.battleTimer.ToString("F2"));
                builder.AppendLine("s");
            }

            foreach (StatusEffect statEffect in character.statusEffects)
            {
                // Stacks are shown with one decimal, but any value at or below 1 reads as "1". For
                // example, 2.5 shows "2.5" and 0.4 shows "1".
                string stacks = (statEffect.stacks).ToString("n1");
                if (statEffect.stacks <= 1)
                {
                    stacks = "1";
                }
                builder.Append(stacks).Append(" stacks of ");
                builder.AppendLine(statEffect.GetToolTipDisplayText());
            }

            foreach (Buff buff in character.buffs)
            {
                builder = BuildBuffTooltip(buff, builder);
            }

        }

        // Entries are keyed by the info button's object name, so two slots whose buttons share a
        // name would overwrite each other's tooltip.
        GM.tooltipPopup.tooltips[infoButton.name] = builder.ToString();
    }

    /// <summary>
    /// Shows a "CANX" popup, then re-runs SetGuage so the gauge sprite follows whatever status the
    /// character now has.
    /// </summary>
    public void Canx()
    {
        if (GM.currentTab != GM.exploreGroup)
        {
            return;
        }
        GameObject go = GenerateEffectPrefab();
        Fade fade = go.GetComponent<Fade>();
        fade.fadingText.text = "CANX";
        fade.StartFade(GM, true, FadeMode.canx, 0.2f);
        SetGuage();
    }

    /// <summary>
    /// Hero skill popups are placed under the formation container, and all others on the slot
    /// itself. Boss and miniboss casts also grow and wait 0.4 before fading so they stand out.
    /// </summary>
    public void CastSkill(SkillData data)
    {
        if (GM.currentTab != GM.exploreGroup)
        {
            return;
        }
        Transform tform = transform;
        if (character.type == CombatantType.Hero)
        {
            tform = formationContainer;
        }
        GameObject go = GenerateEffectPrefab(tform);
        Fade fade = go.GetComponent<Fade>();
        fade.fadingText.text = data.skillName;
        fade.StartFade(GM, true, FadeMode.skill, 0.1f);
        go.GetComponent<Image>().sprite = data.icon;
        if (character.enemyType == EnemyType.boss || character.enemyType == EnemyType.miniboss)
        {
            fade.grow = true;
            fade.growShrinkRate = 0.4f;
            fade.fadingDelayLeft = 0.4f;
        }
        SetGuage();
    }

    /// <summary>
    /// A stance change is refused for non-heroes, for the stance already active, and while the
    /// current stance has run for less than 300 seconds. Only after those checks does the hero
    /// switch, the panel close and the new stance icon pop up.
    /// </summary>
    public void ChangeStance(int stanceID)
    {

        Hero hero  = character.ConvertToHero();
        if (hero == null)
        {
            return;
        }

        if (hero.currentBattleStance == stanceID)
        {
            return;
        }

        if (hero.GetStance(hero.currentBattleStance).currentDuration < 300)
        {
            GM.PopUpMessage("You have to be in a stance for at least 5 minutes to change");
            return;
        }




        hero.ChangeBattleStance(stanceID, GM);



        HideStancePanel();


        GameObject go = GenerateEffectPrefab();
        // The icon path uses currentBattleStance, so this line must run after ChangeBattleStance,
        // or it would show the old stance.
        go.GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Battle/Stance/" + character.ConvertToHero().currentBattleStance.ToString());
        Fade fade = go.GetComponent<Fade>();
        fade.StartFade(GM, true, FadeMode.stance);
        fade.growShrinkRate = 0.8f;



    }

    /// <summary>
    /// Plays only the popup. The status icons are redrawn the next time SetStatus runs and sees a
    /// different count.
    /// </summary>
    public void CleanseStatus()
    {
        if (GM.currentTab != GM.exploreGroup)
        {
            return;
        }
        GameObject go = GenerateEffectPrefab();
        Fade fade = go.GetComponent<Fade>();
        fade.fadingText.text = "Cleansed";
        fade.StartFade(GM, false, FadeMode.cleanse, 0.1f);
    }

    /// <summary>
    /// The character's back reference is cleared before the slot forgets it, so the character is
    /// not left pointing at a hidden card.
    /// </summary>
    public void ClearBattleSlot()
    {
        if (character != null)
        {
            character.SetBattleSlot(null);
        }
        character = null;
        CustomFunx.HideObject(gameObject);
    }

    public void CooldownItem()
    {
        if (GM.currentTab != GM.exploreGroup)
        {
            return;
        }
        GameObject go = GenerateEffectPrefab();
        Fade fade = go.GetComponent<Fade>();
        fade.fadingText.text = "";
        fade.StartFade(GM, true, FadeMode.cooldownItem, 0.2f);
    }

    /// <summary>
    /// The sign of the amount picks the popup style. Positive values use the good variant, while
    /// zero and negative values use the bad one.
    /// </summary>
    public void CooldownSkill(double amount)
    {
        if (GM.currentTab != GM.exploreGroup)
        {
            return;
        }
        GameObject go = GenerateEffectPrefab();
        Fade fade = go.GetComponent<Fade>();
        fade.fadingText.text = "";
        if (amount > 0)
        {
            fade.StartFade(GM, true, FadeMode.cooldownGood, 0.2f);
        }
        else
        {
            fade.StartFade(GM, true, FadeMode.cooldownBad, 0.2f);
        }
    }

    /// <summary>
    /// Damage below 1 is shown as "&lt;1" instead of rounding to zero. For example, 0.3 displays
    /// "&lt;1".
    /// </summary>
    public void Crit(double damage)
    {
        if (GM.currentTab != GM.exploreGroup)
        {
            return;
        }
        GameObject go = GenerateEffectPrefab();
        Fade fade = go.GetComponent<Fade>();
        if(damage < 1)
        {
            fade.fadingText.text = "<1";
        }
        else
        {
            fade.fadingText.text = DisplayConversions.ConvertNumberForDisplay(damage);
        }
        fade.StartFade(GM, false, FadeMode.crit, 0.1f);
        fade.FadingImage.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
    }

    /// <summary>
    /// Uses the separate damage-bubble prefab. Its first extra image carries the element icon,
    /// loaded by element name, and is hidden when the element is none.
    /// </summary>
    public void Damaged(double damage, Element element)
    {
        if (GM.currentTab != GM.exploreGroup)
        {
            return;
        }
        GameObject go = GenerateDamageBubblePrefab();
        Fade fade = go.GetComponent<Fade>();
        if (damage < 1)
        {
            fade.fadingText.text = "<1";
        }
        else
        {
            fade.fadingText.text = DisplayConversions.ConvertNumberForDisplay(damage);
        }
        fade.StartFade(GM, false, FadeMode.hit, 0.1f);
        if(element == Element.none)
        {
            fade.extraFadingImages[0].gameObject.SetActive(false);
        }
        else
        {
            fade.extraFadingImages[0].sprite = Resources.Load<Sprite>("Icons/Elements/" + element.ToString());
        }
        fade.FadingImage.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
        
    }

    /// <summary>
    /// Created at z = 1, then parented with worldPositionStays false, so that point becomes a local
    /// offset inside this slot.
    /// </summary>
    public GameObject GenerateDamageBubblePrefab()
    {
        Vector3 spot = new Vector3(0, 0, 1.0f);
        GameObject popUp = Instantiate(damagePrefab, spot, Quaternion.identity);
        popUp.transform.SetParent(transform, false);

        return popUp;
    }

    /// <summary>
    /// Runs without the tab check. It clears the character's actual status-effect list and then
    /// calls SetStatus so the icons empty, and it swaps the portrait for the dead sprite.
    /// </summary>
    public void Dead()
    {
        GameObject go = GenerateEffectPrefab();
        Fade fade = go.GetComponent<Fade>();
        fade.fadingText.text = "";
        fade.fadingText.text = "";
        fade.StartFade(GM, true, FadeMode.dead, 0.1f);
        character.statusEffects.Clear();
        SetStatus();
        actionGuage.fillAmount = 0;
        charImage.sprite = deadImage;
        // A dead enemy loses its info box and its targeting, so it can no longer stay the current
        // target. Overkilled enemies get an OVERKILL label on the popup.
        if (character.type == CombatantType.Enemy)
        {
            if (character.Overkilled())
            {
                fade.fadingText.text = "<color=red><b>OVERKILL</b></color>";
            }
            enemyInfoBox.gameObject.SetActive(false);
            Untargeted();
        }
        if (character.rezTimer>0)
        {
            ShowRezBox();
            UpdateRezTimer();
        }
        
    }

    /// <summary>
    /// Plays a growing icon popup for the chosen modifier type. Unlike most effects here, it runs
    /// on any tab.
    /// </summary>
    public void DefendRoamerClicked(GlobalModTypes type)
    {
        GameObject go = GenerateEffectPrefab();
        go.GetComponent<Image>().sprite = CustomFunx.GetGlobalModIcon(type);
        Fade fade = go.GetComponent<Fade>();
        fade.StartFade(GM, true, FadeMode.stance);
        fade.growShrinkRate = 0.8f;
        fade.fadingText.text = "";
    }

    /// <summary>
    /// The delay is written with one decimal and a seconds suffix. For example, 1.5 shows "1.5s".
    /// </summary>
    public void Delayed(float amount)
    {
        if (GM.currentTab != GM.exploreGroup)
        {
            return;
        }
        GameObject go = GenerateEffectPrefab();
        Fade fade = go.GetComponent<Fade>();
        fade.fadingText.text = amount.ToString("F1") + "s";
        fade.StartFade(GM, true, FadeMode.delay, 0.1f);
    }

    public void Deflect()
    {
        if (GM.currentTab != GM.exploreGroup)
        {
            return;
        }
        GameObject go = GenerateEffectPrefab();
        Fade fade = go.GetComponent<Fade>();
        fade.fadingText.text = "";
        fade.StartFade(GM, false, FadeMode.status, 0.2f);
        fade.FadingImage.sprite = Resources.Load<Sprite>("Icons/Bonuses/chanceDeflect");
    }

    /// <summary>
    /// Explosion damage is shown rounded to a whole number with no "&lt;1" handling, so 0.3 shows
    /// "0".
    /// </summary>
    public void Explode(double damage)
    {
        if (GM.currentTab != GM.exploreGroup)
        {
            return;
        }
        GameObject go = GenerateEffectPrefab();
        Fade fade = go.GetComponent<Fade>();
        fade.fadingText.text = damage.ToString("F0");
        fade.StartFade(GM, true, FadeMode.explode, 0.2f);
    }

    /// <summary>
    /// Sets the fled status on the character itself and clears its status effects and buffs, then
    /// rebuilds the tooltip so it reads "Ran Away". Fled enemies are also untargeted and added to
    /// the active battle's runAwayCharHoldList.
    /// </summary>
    public void Flee()
    {
        character.status = CombatStatus.fled;
        charImage.sprite = fledImage;
        character.statusEffects.Clear();
        character.buffs.Clear();
        BuildTooltip();
        if (character.type == CombatantType.Enemy)
        {
            enemyInfoBox.gameObject.SetActive(false);
            Untargeted();

            GM.adventureMgr.activeEvent.battle.runAwayCharHoldList.Add(character);
        }
    }

    /// <summary>
    /// Skipped while the stance panel is open. Each call mirrors the popup on alternate turns via
    /// rotate and shows the sprite chosen by UpdateAttackSprite.
    /// </summary>
    public void GenerateAttackFade()
    {
        if (GM.currentTab != GM.exploreGroup)
        {
            return;
        }

        if (stancePanelOpen)
        {
            return;
        }


        GameObject go = GenerateEffectPrefab(formationContainer);
        if (rotate)
        {
            go.transform.Rotate(0, 180, 0);
        }
        rotate = !rotate;
        Fade fade = go.GetComponent<Fade>();
        fade.fadingText.text = "";
        fade.StartFade(GM, true, FadeMode.attack);
        go.GetComponent<Image>().sprite = weaponImage;
        // Turret attack popups get a floatLeft value of 1.0, which the other combatant types do
        // not.
        if (character.type == CombatantType.Turret)
        {
            fade.floatLeft = 1.0f;
        }




    }

    /// <summary>
    /// Without an explicit parent the popup goes on the slot itself. Like the damage bubble, it
    /// uses z = 1 as a local offset.
    /// </summary>
    public GameObject GenerateEffectPrefab(Transform tform = null)
    {
        if(tform == null)
        {
            tform = transform;
        }
        Vector3 spot = new Vector3(0, 0, 1.0f);
        GameObject popUp = Instantiate(effectPrefab, spot, Quaternion.identity);
        popUp.transform.SetParent(tform, false);

        return popUp;
    }

    /// <summary>
    /// Healing is rounded to a whole number for display.
    /// </summary>
    public void Healed(double amount)
    {
        if (GM.currentTab != GM.exploreGroup)
        {
            return;
        }
        GameObject go = GenerateEffectPrefab();
        Fade fade = go.GetComponent<Fade>();
        fade.fadingText.text = amount.ToString("F0");
        fade.StartFade(GM, true, FadeMode.heal, 0.1f);
    }

    /// <summary>
    /// The rez box and zombie hand are optional, so each is null-checked before use.
    /// </summary>
    public void HideRezBox()
    {
        if(rezBox != null)
        {
            rezBox.gameObject.SetActive(false);
            if (zombieHand != null)
            {
                zombieHand.GetComponent<Wiggle>().StopWiggling();
            }
        }
    }

    /// <summary>
    /// The hide animation uses LeanTween only when that player setting is on. The info button goes
    /// back to its "open" sprite, and the flag clears so UpdateSlot stops refreshing panel text.
    /// </summary>
    public void HideStancePanel()
    {
        CustomFunx.HideObject(stancePanel, 0.25f, GM.player.settings.IsEnabled(SettingType.leanTween));
        infoButton.sprite = open;
        stancePanelOpen = false;
    }

    /// <summary>
    /// Hides the XP box with the same optional tween and always turns off the level-up badge.
    /// </summary>
    public void HideXpGain()
    {
        CustomFunx.HideObject(xpBox.gameObject, 0.33f, GM.player.settings.IsEnabled(SettingType.leanTween));
        levelUpBox.gameObject.SetActive(false);
    }

    /// <summary>
    /// Dodges show a popup with no text.
    /// </summary>
    public void Dodged()
    {
        if (GM.currentTab != GM.exploreGroup)
        {
            return;
        }
        GameObject go = GenerateEffectPrefab();
        Fade fade = go.GetComponent<Fade>();
        fade.fadingText.text = "";
        fade.StartFade(GM, false, FadeMode.dodge, 0.2f);
    }

    /// <summary>
    /// The index which selects both the passive's name in data.passives and its icon, loaded from
    /// the class id joined to that index with an underscore.
    /// </summary>
    public void PassiveTrigger(ClassData data, int which = 0)
    {
        if (GM.currentTab != GM.exploreGroup)
        {
            return;
        }
        GameObject go = GenerateEffectPrefab();
        Fade fade = go.GetComponent<Fade>();
        fade.fadingText.text = data.passives[which].name;
        fade.StartFade(GM, true, FadeMode.skill, 0.1f);
        go.GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Classes/Passives/" + data.id.ToString() + "_" + which.ToString());

    }

    /// <summary>
    /// Popup with no text for a reduced rez count. Like ReduceRezTimer, it ignores which tab is
    /// visible.
    /// </summary>
    public void ReduceRezCount()
    {
        GameObject go = GenerateEffectPrefab();
        Fade fade = go.GetComponent<Fade>();
        fade.fadingText.text = "";
        fade.StartFade(GM, true, FadeMode.rezCount, 0.1f);
    }

    public void ReduceRezTimer()
    {
        GameObject go = GenerateEffectPrefab();
        Fade fade = go.GetComponent<Fade>();
        fade.fadingText.text = "";
        fade.StartFade(GM, true, FadeMode.rezTime, 0.1f);
    }

    /// <summary>
    /// Empties the gauge without changing its sprite or colour.
    /// </summary>
    public void ResetActionGuage()
    {
        actionGuage.fillAmount = 0;
    }

    /// <summary>
    /// SetCharImage restores the living portrait and, once the status is no longer dead, also hides
    /// the rez box. Enemies get their info box back.
    /// </summary>
    public void Rez()
    {
        GameObject go = GenerateEffectPrefab();
        Fade fade = go.GetComponent<Fade>();
        fade.fadingText.text = "";
        fade.StartFade(GM, true, FadeMode.rez, 0.1f);
        SetCharImage();
        if (character.type == CombatantType.Enemy)
        {
            enemyInfoBox.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The portrait is loaded by avatar id for heroes and by enemy id for enemies. Other types keep
    /// their current sprite. The rez box follows the dead status.
    /// </summary>
    public void SetCharImage()
    {
        if (character == null)
        {
            ClearBattleSlot();
            return;
        }
        if (character.type == CombatantType.Hero)
        {
            Hero hero = character.ConvertToHero();
            charImage.sprite = Resources.Load<Sprite>("Avatars/" + hero.avatar.ToString());
            classImage.sprite = Resources.Load<Sprite>("Icons/Classes/" + hero.currentClass.id.ToString());
        }
        else if (character.type == CombatantType.Enemy)
        {
            charImage.sprite = Resources.Load<Sprite>("Enemies/" + character.enemyID.ToString());
        }
        if (character.status == CombatStatus.dead)
        {
            ShowRezBox();
        }
        else
        {
            HideRezBox();
        }

    }

    /// <summary>
    /// Rebuilds only when the number of effects has changed, so a swap that keeps the count the
    /// same is not redrawn here. The first three effects get icons, unused icons up to index 2 are
    /// hidden, and any extras show as a counter.
    /// </summary>
    public void SetStatus()
    {
        if (numberOfStatusEffects != character.statusEffects.Count)
        {
            int displayCounter = 0;
            foreach (StatusEffect newStatus in character.statusEffects)
            {
                if (displayCounter < 3)
                {
                    CustomFunx.ShowObject(statusImage[displayCounter].gameObject, 0f, false);
                    statusImage[displayCounter].sprite = Resources.Load<Sprite>("Icons/Status/" + character.statusEffects[displayCounter].statusEffect.ToString());
                }
                displayCounter++;
            }

            for (; displayCounter <= 2; displayCounter++)
            {
                CustomFunx.HideObject(statusImage[displayCounter].gameObject, 0f, false);
            }

            int statusCount = character.statusEffects.Count;
            if (statusCount <= 3)
            {
                extraStatusText.text = "";
            }
            else
            {
                // Effects beyond the three icons are summarised. For example, five effects show
                // "+2".
                extraStatusText.text = "+" + (statusCount - 3).ToString("n0");
            }
        }
        // The count is stored on every call, so the next call skips the rebuild unless the list
        // size moves again.
        numberOfStatusEffects = character.statusEffects.Count;

    }

    public void SetBars()
    {
        // The HP bar uses the maxHP stat's current percentage, so the slider range is expected to
        // match that scale.
        hpBar.value = (float)character.GetStat(Stats.maxHP).CurrentPercentage();
    }

    /// <summary>
    /// Maps the status to its gauge sprite. Statuses not listed keep the previous sprite. The fill
    /// is then recomputed straight away.
    /// </summary>
    public void SetGuage()
    {
        if (character == null)
        {
            return;
        }
        switch (character.status)
        {
            case CombatStatus.waitingForTurn:
                actionGuage.sprite = waitingForTurn;
                break;
            case CombatStatus.casting:
                actionGuage.sprite = casting;
                break;
            case CombatStatus.attacking:
                actionGuage.sprite = attacking;
                break;
            case CombatStatus.fleeing:
                actionGuage.sprite = fleeing;
                break;
            case CombatStatus.usingItem:
                actionGuage.sprite = usingItem;
                break;
            case CombatStatus.waiting:
                actionGuage.sprite = waiting;
                break;
            default:
                break;
        }
        UpdateActionGuage();
    }

    /// <summary>
    /// Shows or hides the DPS box. UpdateDps is what writes its text.
    /// </summary>
    public void ShowDps(bool show)
    {
        if (show)
        {
            dpsContainer.gameObject.SetActive(true);
        }
        else
        {
            dpsContainer.gameObject.SetActive(false);
        }
    }

    public void ShowRezBox()
    {
        if (rezBox != null)
        {
            rezBox.gameObject.SetActive(true);
            if (zombieHand != null)
            {
                // Starts the zombie hand wiggling with a value of 99 while the box is visible.
                // HideRezBox stops it.
                zombieHand.GetComponent<Wiggle>().StartWiggling(99f);
            }
        }
    }

    /// <summary>
    /// Hides any open tooltip, opens the panel and fills in the current stance. Each stance button
    /// is indexed by stance id, so availableStanceImages must cover every id. Locked stances show
    /// the locked sprite with an empty tooltip, and the active stance's button is disabled.
    /// </summary>
    public void ShowStancePanel()
    {
        GM.tooltipPopup.HideInfo();
        CustomFunx.ShowObject(stancePanel, 0.25f, GM.player.settings.IsEnabled(SettingType.leanTween));
        infoButton.sprite = close;
        stancePanelOpen = true;



        Hero hero = character.ConvertToHero();
        StanceData stanceData = StanceData.GetStanceData(hero.currentBattleStance);
        currentStanceImage.sprite = stanceData.stanceImage;
        GM.tooltipPopup.tooltips[currentStanceImage.name] = "<size=22>" + stanceData.displayName + " </size>\n" + stanceData.desc;


        foreach (Stance stance in hero.battleStances)
        {
            if (stance.unlocked)
            {
                StanceData temp = StanceData.GetStanceData(stance.id);
                availableStanceImages[stance.id].sprite = temp.stanceImage;
                GM.tooltipPopup.tooltips[availableStanceImages[stance.id].name] = "<size=22>" + temp.displayName + "</size>\n" + temp.desc + "\n\n<b>Change Bonus</b>: " + temp.changeEffect;
                if (stance.id == hero.currentBattleStance)
                {
                    availableStanceImages[stance.id].GetComponent<Button>().interactable = false;
                }
                else
                {
                    availableStanceImages[stance.id].GetComponent<Button>().interactable = true;
                }
            }
            else
            {
                availableStanceImages[stance.id].sprite = locked;
                GM.tooltipPopup.tooltips[availableStanceImages[stance.id].name] = "";
                availableStanceImages[stance.id].GetComponent<Button>().interactable = false;
            }
        }

        // Equipped skills with a non-zero id are packed into consecutive images, skipping empty
        // entries. The rest are hidden up to the sixth image.
        int equippedSkillCounter = 0;
        foreach (Skill skill in hero.equippedSkills)
        {
            if (skill.id > 0)
            {
                skillImages[equippedSkillCounter].gameObject.SetActive(true);
                skillImages[equippedSkillCounter].sprite = skill.GetData().icon;
                equippedSkillCounter++;
            }
        }
        for (; equippedSkillCounter < 6; equippedSkillCounter++)
        {
            skillImages[equippedSkillCounter].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the last XP gain and sets the bar from the previous, next and current XP values. The
    /// leveledUp flag is reset once the badge is shown, so each level-up is shown only once.
    /// </summary>
    public void ShowXpGain()
    {
        Hero hero = character.ConvertToHero();

        CustomFunx.ShowObject(xpBox.gameObject, 0.33f, GM.player.settings.IsEnabled(SettingType.leanTween));
        xpText.text = DisplayConversions.Display_KMBT(hero.lastExpAmountGained);
        CustomFunx.SetExpBar(xpSlider, hero.expLast, hero.expNext, hero.exp, false);
        if (hero.leveledUp)
        {
            levelUpBox.gameObject.SetActive(true);
            hero.leveledUp = false;
        }
    }

    public void SplashDamage(double damage)
    {
        if (GM.currentTab != GM.exploreGroup)
        {
            return;
        }
        GameObject go = GenerateEffectPrefab();
        Fade fade = go.GetComponent<Fade>();
        // Splash damage is rounded to a whole number.
        fade.fadingText.text = damage.ToString("F0");
        fade.StartFade(GM, false, FadeMode.splash, 0.1f);
    }

    /// <summary>
    /// Shows the effect's icon, loaded by effect name, then calls SetStatus so a newly added effect
    /// gets its icon.
    /// </summary>
    public void StatusTrigger(StatusEffects effect)
    {
        if (GM.currentTab != GM.exploreGroup)
        {
            return;
        }
        GameObject go = GenerateEffectPrefab();
        Fade fade = go.GetComponent<Fade>();
        fade.fadingText.text = "";
        fade.StartFade(GM, true, FadeMode.status, 0.1f);
        go.GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Status/" + effect.ToString());
        SetStatus();
    }

    /// <summary>
    /// The panel is closed before the tab change so it is not left open on return. The hero is
    /// selected before switching to the overview page.
    /// </summary>
    public void SwitchToHeroDetails()
    {
        HideStancePanel();
        GM.ChangeTabs(GM.heroesGroup);
        GM.heroMgr.selectedHero = character.ConvertToHero();
        GM.heroMgr.SwitchHeroDetailsPanel("overview");
    }

    /// <summary>
    /// Popup icon is loaded by talent id with no text.
    /// </summary>
    public void TalentTrigger(int talentID)
    {

        if(GM.currentTab != GM.exploreGroup)
        {
            return;
        }
        GameObject go = GenerateEffectPrefab();
        Fade fade = go.GetComponent<Fade>();
        fade.fadingText.text = "";
        fade.StartFade(GM, true, FadeMode.skill, 0.1f);
        go.GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Talents/" + talentID.ToString());
    }

    /// <summary>
    /// Sets the flag on the enemy and makes it the combat's current target. It assumes an enemy is
    /// bound.
    /// </summary>
    public void Targeted()
    {
        targetedImage.gameObject.SetActive(true);
        character.ConvertToEnemy().targeted = true;
        GM.combat.currentTargetedEnemy = character.ConvertToEnemy();
    }

    /// <summary>
    /// Clicking a live enemy toggles its target. A new target first clears every slot of the active
    /// event's group (enemy or boss slots), then adds one targetEnemies quest progress, then
    /// targets this slot.
    /// </summary>
    public void TargetMe()
    {
        if (character.type == CombatantType.Enemy)
        {
            if (character.status != CombatStatus.dead && character.status != CombatStatus.fled)
            {
                if (character.ConvertToEnemy().targeted)
                {
                    Untargeted();
                }
                else
                {
                    //untarget current one
                    if (GM.adventureMgr.activeEvent.eventType == EventType.enemies)
                    {
                        foreach (BattleSlot b in GM.exploreUI.enemyBattleSlots)
                        {
                            b.Untargeted();
                        }
                    }
                    else if (GM.adventureMgr.activeEvent.eventType == EventType.boss)
                    {
                        foreach (BattleSlot b in GM.exploreUI.bossBattleSlots)
                        {
                            b.Untargeted();
                        }
                    }
                    GM.player.quester.ApplyQuestProgress(QuestType.targetEnemies, 1);
                    // This must come after the untarget loop, because each Untargeted call also
                    // clears the combat's current target.
                    Targeted();
                }
            }
        }
    }

    public void Thorns()
    {
        if (GM.currentTab != GM.exploreGroup)
        {
            return;
        }
        GameObject go = GenerateEffectPrefab();
        Fade fade = go.GetComponent<Fade>();
        fade.fadingText.text = "";
        fade.StartFade(GM, true, FadeMode.thorns, 0.1f);
    }

    /// <summary>
    /// Opening one hero's panel closes any other hero slot's open panel first, so at most one is
    /// visible.
    /// </summary>
    public void ToggleStancePanel()
    {
        if (!stancePanelOpen)//if not open, open it
        {
            //but close all the others
            foreach (BattleSlot b in GM.exploreUI.heroBattleSlots)
            {
                if (b.stancePanelOpen)
                {
                    b.HideStancePanel();
                }
            }
            ShowStancePanel();
        }
        else
        {
            HideStancePanel();
        }
    }

    /// <summary>
    /// Clears the combat's current target even if another enemy held it. TargetMe relies on calling
    /// Targeted after its loop to set it again.
    /// </summary>
    public void Untargeted()
    {
        if (character == null)
        {
            return;
        }
        targetedImage.gameObject.SetActive(false);
        character.ConvertToEnemy().targeted = false;
        GM.combat.currentTargetedEnemy = null;
    }

    /// <summary>
    /// The fill is the fraction of the timer left, going from full at 0 to empty at the limit. For
    /// example, battleTimer 2 and curBattleTimer 0.5 gives 1 - 0.25 = 0.75 in white. Past the limit
    /// the gauge turns red and refills: 3 against 2 gives 2 - 1.5 = 0.5.
    /// </summary>
    public void UpdateActionGuage()
    {
        if(character == null)
        {
            return;
        }


        if(character.status == CombatStatus.dead || character.status == CombatStatus.fled)
        {
            actionGuage.fillAmount = 0;
        }
        else if(character.status == CombatStatus.waitingForTurn)
        {
            if (character.curBattleTimer <= character.battleTimer)
            {
                actionGuage.color = Color.white;
                actionGuage.fillAmount = 1 - (character.curBattleTimer / character.battleTimer);
            }
            else
            {
                actionGuage.color = Color.red;
                actionGuage.fillAmount = 2 - (character.curBattleTimer / character.battleTimer);
            }
        }
        else
        {
            if (character.actionDelay <= character.actionDelayMax)
            {
                actionGuage.color = Color.white;
                actionGuage.fillAmount = 1 - (character.actionDelay / character.actionDelayMax);
            }
            else
            {
                actionGuage.color = Color.red;
                actionGuage.fillAmount = 2 - (character.actionDelay / character.actionDelayMax);
            }
        }
    }

    /// <summary>
    /// Picks the weapon's image for attack popups. If no weapon is equipped, or the equipped one
    /// has id 0, the explore UI's fist sprite is used.
    /// </summary>
    public void UpdateAttackSprite()
    {
        Equipment equipment = character.ConvertToHero().GetEquipped(EquipSlot.weapon);
        if (equipment == null)
        {
            weaponImage = GM.exploreUI.noWeaponFist;
            return;
        }
        if (equipment.id > 0)
        {
            weaponImage = equipment.GetData().image;
        }
        else
        {
            weaponImage = GM.exploreUI.noWeaponFist;
        }
    }

    /// <summary>
    /// Follows the same count-cached rebuild as SetStatus. Buffs with an amount above 1 get an up
    /// arrow, and all others (including exactly 1) get a down arrow. Beyond three, a counter such
    /// as "+2" is shown.
    /// </summary>
    public void UpdateBuff()
    {
        if (numberOfBuffs != character.buffs.Count)
        {
            int displayCounter = 0;
            foreach (Buff buff in character.buffs)
            {
                if (displayCounter <= 2)
                {
                    CustomFunx.ShowObject(buffImage[displayCounter].gameObject, 0f, false);
                    buffImage[displayCounter].sprite = CustomFunx.GetGlobalModIcon(character.buffs[displayCounter].buff);
                    if (buff.modAmount > 1)
                    {
                        CustomFunx.ShowObject(buffUpArrows[displayCounter].gameObject, 0f, false);
                        CustomFunx.HideObject(buffDownArrows[displayCounter].gameObject, 0f, false);
                    }
                    else
                    {
                        CustomFunx.HideObject(buffUpArrows[displayCounter].gameObject, 0f, false);
                        CustomFunx.ShowObject(buffDownArrows[displayCounter].gameObject, 0f, false);
                    }
                }
                displayCounter++;
            }

            for (; displayCounter <= 2; displayCounter++)
            {
                CustomFunx.HideObject(buffImage[displayCounter].gameObject, 0f, false);
            }

            int buffCount = character.buffs.Count;
            if (buffCount <= 3)
            {
                extraBuffText.text = "";
            }
            else
            {
                extraBuffText.text = "+" + (buffCount - 3).ToString("n0");
            }
        }
        numberOfBuffs = character.buffs.Count;

    }

    /// <summary>
    /// Shows the hero's damage this combat divided by the battle duration, so 1200 damage over 60
    /// seconds shows 20. When no damage has been dealt it writes "0" without dividing.
    /// </summary>
    public void UpdateDps()
    {
        if (character != null)
        {
            if (character.type == CombatantType.Hero)
            {
                if (character.ConvertToHero().curCombatDamage > 0)
                {
                    dpsText.text = DisplayConversions.Display_KMBT(character.ConvertToHero().curCombatDamage / GM.adventureMgr.activeEvent.battle.duration);
                }
                else
                {
                    dpsText.text = "0";
                }
            }
        }
    }

    /// <summary>
    /// The label is optional and only written when it exists. It shows the remaining rez time.
    /// </summary>
    public void UpdateRezTimer()
    {
        if (timerText != null)
        {
            timerText.text = (DisplayConversions.FormatTime_D_H_M_S(character.rezTimer, 2));
        }
    }

    /// <summary>
    /// The overlay index advances for every equipped entry, empty ones included, so it is the
    /// skill's position in the list. Cooldowns are scaled by the stance's skill-cooldown multiplier
    /// before display.
    /// </summary>
    public void UpdateSkills()
    {
        Hero hero = character.ConvertToHero();
        int equippedSkillCounter = 0;
        foreach (Skill skill in hero.equippedSkills)
        {
            if (skill.id > 0)
            {
                if (skill.coolDown > 0)
                {
                    cooldownOverlay[equippedSkillCounter].gameObject.SetActive(true);
                    skillCooldownText[equippedSkillCounter].text = DisplayConversions.FormatTime_D_H_M_S(skill.coolDown * hero.stanceData.skillCooldown, 1);
                }
                else
                {
                    cooldownOverlay[equippedSkillCounter].gameObject.SetActive(false);
                }
            }
            equippedSkillCounter++;
        }
    }

    /// <summary>
    /// Shows the item's name and image, then refreshes the gauge for the character's current
    /// status.
    /// </summary>
    public void UseItem(ItemData data)
    {
        if (GM.currentTab != GM.exploreGroup)
        {
            return;
        }
        GameObject go = GenerateEffectPrefab();
        Fade fade = go.GetComponent<Fade>();
        fade.fadingText.text = data.name;
        fade.StartFade(GM, true, FadeMode.skill, 0.1f);
        go.GetComponent<Image>().sprite = data.image;
        SetGuage();
    }

}
