/*
 * Shows one combat helper character in a battle slot and spawns short-lived effect objects over
 * it. LoadSlot binds a Character, gives the character a reference back to this slot and picks the
 * avatar and attack sprites by type, then calls UpdateDetails and UpdateBoost. UpdateDetails
 * refreshes the HP bar, the action gauge and the tooltip text stored in the game manager's tooltip
 * table under this object's name. Attack, Damaged, Dead, Explode and NoItemToDispense each build
 * an effect through GenerateEffectPrefab and start a Fade on it in a different mode. The slot is
 * emptied by ClearSlot and by Dead, and also by UpdateDetails when the character no longer
 * converts to its declared type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CombatHelperSlot : MonoBehaviour
{
    public GameManager GM;
    /// <summary>
    /// The bound character; null means the slot is empty, and Attack and UpdateDetails return early
    /// in that case.
    /// </summary>
    Character combatHelper;

    public Image helperAvatar;
    public Slider hpBar;
    public Image actionGuage;

    public int battleSlot;
    
    public Transform boostBg;
    public TMPro.TMP_Text boostedText;

    public GameObject effectPrefab;

    /// <summary>
    /// Sprite used by the Attack effect; LoadSlot replaces it only for Animal, MedicTent and Turret
    /// helpers, so other types keep whatever it last held.
    /// </summary>
    public Sprite attackImage;

    /// <summary>
    /// Spawns the attack effect with blank text and puts attackImage on it. For Turret and Launcher
    /// helpers it also sets floatLeft and floatUp to 20 and moves the effect to (-60, 25); other
    /// helper types leave it at the spawn point.
    /// </summary>
    public void Attack()
    {
        if(combatHelper == null) { return; }

        GameObject fade = GenerateEffectPrefab();
        Fade fadeScript = fade.GetComponent<Fade>();
        fadeScript.fadingText.text = "";
        fadeScript.StartFade(GM, true, FadeMode.helperAttack, 0f, 1.5f);

        fade.GetComponent<Image>().sprite = attackImage;

        switch(combatHelper.type)
        {
            case CombatantType.Turret:
                // Turret shots get a random jitter so successive shots land at slightly different
                // points: an x offset of 2.5 and a y offset of -1 place the effect at (-57.5, 24).
                float xOffsetTurret = UnityEngine.Random.Range(-5f, 5f);
                float yOffsetTurret = UnityEngine.Random.Range(-3f, 3f);

                fadeScript.floatLeft = 20f;
                fadeScript.floatUp = 20f;

                fadeScript.ModifyObjectPosition(fadeScript.gameObject, -60f + xOffsetTurret, 25f + yOffsetTurret);
                break;
            case CombatantType.Launcher:
                fadeScript.floatLeft = 20f;
                fadeScript.floatUp = 20f;

                fadeScript.ModifyObjectPosition(fadeScript.gameObject, -60f, 25f);
                break;
        }
    }

    /// <summary>
    /// Drops the character reference, hides the avatar and the boost badge, zeroes the gauge and
    /// blanks the tooltip under this object's name; the HP bar keeps its last value.
    /// </summary>
    public void ClearSlot()
    {
        combatHelper = null;
        helperAvatar.gameObject.SetActive(false);
        actionGuage.fillAmount = 0;
        GM.tooltipPopup.tooltips[this.name] = "";
        boostBg.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the damage as floating text rounded by the F0 format, so 12.6 reads 13.
    /// </summary>
    public void Damaged(double damage)
    {
        GameObject fade = GenerateEffectPrefab();
        Fade fadeScript = fade.GetComponent<Fade>();
        fadeScript.fadingText.text = damage.ToString("F0");

        fadeScript.StartFade(GM, false, FadeMode.hit, 0.1f, 1.5f);
    }

    /// <summary>
    /// The death effect is a child of the slot rather than of the avatar, so hiding the avatar in
    /// ClearSlot does not hide the effect.
    /// </summary>
    public void Dead()
    {
        GameObject dead = GenerateEffectPrefab();
        Fade deadFade = dead.GetComponent<Fade>();
        deadFade.fadingText.text = "";

        deadFade.StartFade(GM, true, FadeMode.dead, 0.1f, 1.5f);

        ClearSlot();
    }

    public void Explode()
    {
        // Explosion and no-item effects are spawned only while the explore tab is the current tab.
        if(GM.currentTab != GM.exploreGroup) { return; }

        GameObject explosion = GenerateEffectPrefab();
        Fade expFade = explosion.GetComponent<Fade>();
        expFade.fadingText.text = "";
        expFade.StartFade(GM, true, FadeMode.explode, 0.2f, 1.5f);
    }

    /// <summary>
    /// Parents the new effect to this slot with worldPositionStays false, so the spawn point (0, 0,
    /// 1) becomes an offset from the slot rather than a world position.
    /// </summary>
    public GameObject GenerateEffectPrefab()
    {
        Vector3 worldPos = new Vector3(0f, 0f, 1);
        GameObject prefab = Instantiate(effectPrefab, worldPos, Quaternion.identity);
        prefab.transform.SetParent(transform, false);

        return prefab;
    }

    public Character GetCharacter()
    {
        return combatHelper;
    }

    /// <summary>
    /// The avatar path is chosen by type, and some types also use their level: a level 3 animal
    /// loads Icons/Summons/Animal/3. If the character does not convert to its declared type, the
    /// slot is cleared and the method returns before UpdateDetails and UpdateBoost run.
    /// </summary>
    public void LoadSlot(Character loadedChar)
    {
        combatHelper = loadedChar;
        combatHelper.SetCombatHelperSlot(this);
        helperAvatar.gameObject.SetActive(true);

        switch(combatHelper.type)
        {
            case CombatantType.Animal:
                Animal animal = combatHelper.ConvertToAnimal();
                if(animal == null) { ClearSlot(); return; }
                helperAvatar.sprite = Resources.Load<Sprite>("Icons/Summons/Animal/" + animal.level.ToString());

                attackImage = animal.GetAttackSprite();
                break;
            case CombatantType.Banner:
                Banner banner = combatHelper.ConvertToBanner();
                if (banner == null) { ClearSlot(); return; }
                helperAvatar.sprite = Resources.Load<Sprite>("Icons/Summons/Banner/" + banner.level.ToString());
                break;
            case CombatantType.Launcher:
                Launcher launcher = combatHelper.ConvertToLauncher();
                if (launcher == null) { ClearSlot(); return; }
                helperAvatar.sprite = Resources.Load<Sprite>("Icons/Summons/launcher");
                break;
            case CombatantType.MedicTent:
                MedicalTent heal = combatHelper.ConvertToMedicalTent();
                if (heal == null) { ClearSlot(); return; }
                helperAvatar.sprite = Resources.Load<Sprite>("Icons/Summons/tent");

                attackImage = Resources.Load<Sprite>("Icons/Roamers/combatHeal");
                break;
            case CombatantType.Totem:
                Totem totem = combatHelper.ConvertToTotem();
                if(totem == null) { ClearSlot(); return; }
                helperAvatar.sprite = Resources.Load<Sprite>("Icons/Summons/Totem/" + totem.level.ToString());
                break;
            case CombatantType.Turret:
                Turret turret = combatHelper.ConvertToTurret();
                if(turret == null) { ClearSlot(); return; }
                // The turret loads its data before its level is read for the sprite path.
                turret.LoadData();
                helperAvatar.sprite = Resources.Load<Sprite>("Icons/Summons/Turret/" + turret.level.ToString());

                attackImage = Resources.Load<Sprite>("Icons/Summons/Turret/bullet");
                break;
        }

        UpdateDetails();
        UpdateBoost();
    }

    public void NoItemToDispense()
    {
        if(GM.currentTab != GM.exploreGroup) { return; }

        GameObject noItem = GenerateEffectPrefab();
        Fade noItemScript = noItem.GetComponent<Fade>();
        noItemScript.fadingText.text = "No Item!";

        noItemScript.StartFade(GM, true, FadeMode.canx, 0.2f, 1.5f);
    }

    /// <summary>
    /// Shows a badge such as +2 for timesBoosted 2, but only for Animal, MedicTent and Turret
    /// helpers with a count above zero; every other case hides it. It reads combatHelper without a
    /// null check, so it expects a bound character, as after LoadSlot.
    /// </summary>
    public void UpdateBoost()
    {
        int boost = 0;

        switch (combatHelper.type)
        {
            case CombatantType.Animal:
                boost = combatHelper.ConvertToAnimal().timesBoosted;
                if (boost > 0)
                {
                    boostBg.gameObject.SetActive(true);
                    boostedText.text = "+" + boost.ToString();
                }
                else { boostBg.gameObject.SetActive(false); }
                break;
            case CombatantType.MedicTent:
                boost = combatHelper.ConvertToMedicalTent().timesBoosted;
                if (boost > 0)
                {
                    boostBg.gameObject.SetActive(true);
                    boostedText.text = "+" + boost.ToString();
                }
                else { boostBg.gameObject.SetActive(false); }
                break;
            case CombatantType.Turret:
                boost = combatHelper.ConvertToTurret().timesBoosted;
                if (boost > 0)
                {
                    boostBg.gameObject.SetActive(true);
                    boostedText.text = "+" + boost.ToString();
                }
                else { boostBg.gameObject.SetActive(false); }
                break;
            default: boostBg.gameObject.SetActive(false); break;
        }
    }

    /// <summary>
    /// Does nothing for an empty slot or a character whose id is 0. The Banner, MedicTent and Totem
    /// tooltips look up a hero by that id. A character that fails to convert is removed from the
    /// player's combatHelpers before the slot is cleared.
    /// </summary>
    public void UpdateDetails()
    {
        if (combatHelper == null) { return; }
        if (combatHelper.id == 0) { return; }

        switch (combatHelper.type)
        {
            case CombatantType.Animal:
                Animal animal = combatHelper.ConvertToAnimal();
                if(animal == null) { GM.player.combatHelpers.Remove(combatHelper); ClearSlot(); return; }
                hpBar.value = animal.durationRemaining / animal.durationMax;

                // The gauge fills as the battle timer runs down: curBattleTimer 2 with battleTimer
                // 8 gives 1 - 0.25 = 0.75.
                actionGuage.fillAmount = 1 - (combatHelper.curBattleTimer / combatHelper.battleTimer);

                // The n0 format prints whole numbers with group separators, so 1234.6 seconds
                // shows as 1,235.
                GM.tooltipPopup.tooltips[this.name] = combatHelper.name + "\n" +
                    "Loyalty Remaining: " + (animal.durationRemaining).ToString("n0") + " seconds" + "\n" +
                    "Combat Power: " + DisplayConversions.Percentage(animal.GetDamageRating(GM), 0) + "\n" +
                    "Called by " + animal.GetOwner(GM).name;
                break;
            case CombatantType.Banner:
                Banner banner = combatHelper.ConvertToBanner();
                if (banner == null) { GM.player.combatHelpers.Remove(combatHelper); ClearSlot(); return; }
                hpBar.value = banner.durationRemaining / banner.durationMax;

                GM.tooltipPopup.tooltips[this.name] = banner.name + "\n\n" +
                    DisplayConversions.FormatBonusForDisplay(banner.bonusType, banner.bonusAmount, UpgradeDisplayType.xMultiplier, 2) + " " + CustomFunx.GetGlobalModDescription(banner.bonusType) + "\n\n" +
                    banner.durationRemaining.ToString("n0") + " seconds remaining" + "\n" +
                    "Raised by " + GM.player.GetHero(combatHelper.id).name;
                break;
            case CombatantType.Launcher:
                Launcher launch = combatHelper.ConvertToLauncher();
                if (launch == null) { GM.player.combatHelpers.Remove(combatHelper); ClearSlot(); return; }
                actionGuage.fillAmount = 1 - (combatHelper.curBattleTimer / combatHelper.battleTimer);
                // The float casts keep the ratio fractional: 3 of 4 launches left gives 0.75.
                hpBar.value = ((float)launch.launchesLeft / (float)launch.launchesMax);

                GM.tooltipPopup.tooltips[this.name] = "Lv" + launch.level.ToString("n0") + " " + combatHelper.name + "\n" +
                    "Launches Remaining: " + launch.launchesLeft.ToString("n0") + "\n" +
                    "Deployed by " + launch.GetOwner(GM).name;
                break;
            case CombatantType.MedicTent:
                MedicalTent heal = combatHelper.ConvertToMedicalTent();
                if (heal == null) { GM.player.combatHelpers.Remove(combatHelper); ClearSlot(); return; }
                hpBar.value = heal.durationRemaining / heal.durationMax;

                GM.tooltipPopup.tooltips[this.name] = heal.name + "\n\n" +
                    "Healing Power: " + DisplayConversions.Percentage(heal.healStrength, 0) + "\n" +
                    heal.durationRemaining.ToString("n0") + " seconds remaining" + "\n" +
                    "Erected by " + GM.player.GetHero(combatHelper.id).name;
                break;
            case CombatantType.Totem:
                Totem totem = combatHelper.ConvertToTotem();
                if (totem == null) { GM.player.combatHelpers.Remove(combatHelper); ClearSlot(); return; }
                hpBar.value = totem.durationRemaining / totem.durationMax;

                GM.tooltipPopup.tooltips[this.name] = totem.name + "\n\n" +
                    "Afflicts Enemies with " + DisplayConversions.FormatBonusForDisplay(totem.bonusType, totem.bonusAmount, UpgradeDisplayType.xMultiplier, 2) + " " + CustomFunx.GetGlobalModDescription(totem.bonusType) +
                    "\n\n" +
                    totem.durationRemaining.ToString("n0") + " seconds remaining" + "\n" +
                    "Conjured by " + GM.player.GetHero(combatHelper.id).name;
                break;
            case CombatantType.Turret:
                Turret turret = combatHelper.ConvertToTurret();
                if (turret == null) { GM.player.combatHelpers.Remove(combatHelper); ClearSlot(); return; }
                // The HP bar shows the rounds left in the current salvo, so 2 of 5 gives 0.4.
                hpBar.value = ((float)turret.roundsLeft / (float)turret.roundsPerSalvo);

                GM.tooltipPopup.tooltips[this.name] = turret.name + "\n" +
                    "Salvos Remaining: " + turret.salvosLeft.ToString() + "\n" +
                    "Rounds per Salvo: " + turret.roundsPerSalvo.ToString() + "\n" +
                    "Constructed by " + turret.GetOwner(GM).name;

                float guageTime;
                // A full salvo means the turret is waiting between salvos, so the gauge is
                // measured against that delay; otherwise it uses the delay between rounds. For
                // example, timeUntilNextAction 1 against a delay of 4 fills 0.75.
                if(turret.roundsLeft == turret.roundsPerSalvo) { guageTime = turret.delayBetweenSalvos; }
                else { guageTime = turret.delayBetweenRounds; }

                actionGuage.fillAmount = 1 - (turret.timeUntilNextAction / guageTime );
                break;
        }
    }
}
