/*
 * Shows battle and exploration state in on-screen slots. Calls for damage, healing, delay or
 * cooldown find the character's BattleSlot through GetBattleSlot and forward the effect to it. The
 * Populate methods fill the hero, enemy, boss and combat-helper slots from the adventure party,
 * the active event's battle enemies and the player's helpers, then clear or hide unused slots.
 * PopulateHeroSlots ends by calling PopulateCombatHelpers, which also prunes the player's helper
 * list. The Update methods refresh slots that are already filled.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Formatters;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ExploreUI : MonoBehaviour
{
    public Transform exploreHeroesBox;
    public Transform monsterEventPanel;
    public GameManager GM;
    public TooltipPopup toolTipPopup;
    public Inventory inventoryScript;
    public BattleSlot[] heroBattleSlots;
    public BattleSlot[] enemyBattleSlots;
    public BattleSlot[] bossBattleSlots;
    [Header("Mini Hero Slots")]
    public MiniHeroSlot[] miniHeroSlots;
    public TextMeshProUGUI noExplorersText;
    public CombatHelperSlot[] combatHelperSlots;
    public Transform combatHelpersPanel;
    public Sprite noWeaponFist;

    public void CanxCharacter(Character character)
    {
        BattleSlot slot = character.GetBattleSlot(this);
        slot.Canx();
    }
    public void DamageCharacter(Character character, double damage, int crit, Element element = Element.none)
    {
        // A crit level of 3 or more plays the critical hit, which takes no element. Lower levels,
        // such as 2, go to Damaged along with the element.
        if (crit >= 3)
        {
            BattleSlot slot = character.GetBattleSlot(this);
            slot.Crit(damage);
        }
        else
        {
            BattleSlot slot = character.GetBattleSlot(this);
            slot.Damaged(damage, element);
        }
    }

    public void DelayCharacter(Character character, float duration)
    {
        BattleSlot slot = character.GetBattleSlot(this);
        slot.Delayed(duration);
    }

    public void HealCharacter(Character character, double amount)
    {
        BattleSlot slot = character.GetBattleSlot(this);
        slot.Healed(amount);
    }

    public void PopulateEnemies()
    {
        // Expects at most seven enemies, the number of slots this method fills or clears. The info
        // tooltip of each unused slot is blanked.
        int i = 0;
        foreach (Enemy battleEnemy in GM.adventureMgr.activeEvent.battle.battleEnemies)
        {
            enemyBattleSlots[i].AddCharacter(battleEnemy);
            i++;
        }
        for (; i < 7; i++)
        {
            enemyBattleSlots[i].ClearBattleSlot();
            toolTipPopup.tooltips[enemyBattleSlots[i].infoButton.name] = "";
        }
    }

    public void PopulateCombatHelpers()
    {
        if (!GM.player.IsUnlocked(Unlocks.combatHelpers))
        {
            this.combatHelpersPanel.gameObject.SetActive(false);
            return;
        }
        else
        {
            this.combatHelpersPanel.gameObject.SetActive(true);
        }

        // maxCombatHelpers is recalculated first, and then helpers are dropped from the end until
        // the list fits. For example, five helpers with a maximum of 3 lose the last two.
        GM.combat.CalculateMaxHelper();
        while (GM.player.combatHelpers.Count > GM.combat.maxCombatHelpers)
        {
            GM.player.combatHelpers.Remove(GM.player.combatHelpers[^1]);
        }
        // Helpers whose type-specific conversion returns null are collected here and removed after
        // the loop, because removing from a List during foreach throws. Types not listed in the
        // switch are kept.
        var removeCharacter = new List<Character>();
        foreach (var character in GM.player.combatHelpers)
        {
            switch (character.type)
            {
                case CombatantType.Animal:
                    if (character.ConvertToAnimal() == null)
                    {
                        removeCharacter.Add(character);
                    }
                    break;
                case CombatantType.Banner:
                    if (character.ConvertToBanner() == null)
                    {
                        removeCharacter.Add(character);
                    }
                    break;
                case CombatantType.Launcher:
                    if (character.ConvertToLauncher() == null)
                    {
                        removeCharacter.Add(character);
                    }
                    break;
                case CombatantType.MedicTent:
                    if (character.ConvertToMedicalTent() == null)
                    {
                        removeCharacter.Add(character);
                    }
                    break;
                case CombatantType.Totem:
                    if (character.ConvertToTotem() == null)
                    {
                        removeCharacter.Add(character);
                    }
                    break;
                case CombatantType.Turret:
                    if (character.ConvertToTurret() == null)
                    {
                        removeCharacter.Add(character);
                    }
                    break;
                default:
                    break;
            }
        }
        foreach (var item in removeCharacter)
        {
            GM.player.combatHelpers.Remove(item);
        }

        int i = 0;
        foreach (Character character in GM.player.combatHelpers)
        {
            // Helpers with id 0 get no slot and are removed after the loop. removeCharacter still
            // holds the earlier entries, and List.Remove just returns false for ones already gone.
            if (character.id == 0)
            {
                removeCharacter.Add(character);
                continue;
            }

            combatHelperSlots[i].ClearSlot();
            combatHelperSlots[i].gameObject.SetActive(true);
            combatHelperSlots[i].LoadSlot(character);
            i++;
        }
        foreach (var item in removeCharacter)
        {
            GM.player.combatHelpers.Remove(item);
        }

        // Slots still allowed by the maximum are shown empty, limited by the slot count, and the
        // rest are hidden. For example, two helpers, a maximum of 3 and five slots give slots 0
        // and 1 loaded, slot 2 empty, and slots 3 and 4 hidden.
        for (; i < GM.combat.maxCombatHelpers; i++)
        {

            if (i >= combatHelperSlots.Length)
            {
                break;
            }
            combatHelperSlots[i].gameObject.SetActive(true);
            combatHelperSlots[i].ClearSlot();
        }

        for (; i < combatHelperSlots.Length; i++)
        {
            combatHelperSlots[i].gameObject.SetActive(false);
        }
    }

    public void PopulateHeroSlots()
    {
        int i = 0;
        foreach (Hero hero in GM.adventureMgr.adventureParty.heroes)
        {
            // Only the first five party heroes get slots, and any further heroes are not shown.
            if (i >= 5)
            {
                break;
            }
            heroBattleSlots[i].gameObject.SetActive(true);
            miniHeroSlots[i].LoadHero(hero);
            heroBattleSlots[i].AddCharacter(hero);
            heroBattleSlots[i].UpdateAttackSprite();
            i++;
        }

        // Each unused hero slot is cleared, its tooltip (keyed by slot name) is blanked, and the
        // slot is hidden.
        for (; i < 5; i++)
        {
            miniHeroSlots[i].ClearHero();
            heroBattleSlots[i].ClearBattleSlot();
            toolTipPopup.tooltips[heroBattleSlots[i].name] = "";
            heroBattleSlots[i].gameObject.SetActive(false);
        }
        if (GM.adventureMgr.adventureParty.heroes.Count == 0)
        {
            noExplorersText.gameObject.SetActive(true);
        }
        else
        {
            noExplorersText.gameObject.SetActive(false);
        }
        PopulateCombatHelpers();

    }

    public void ResetAllGuages()
    {
        foreach (var slot in heroBattleSlots)
        {
            slot.SetGuage();
        }
    }

    public void CooldownCharacterSkills(Character character, double amount)
    {
        BattleSlot slot = character.GetBattleSlot(this);
        slot.CooldownSkill(amount);
    }

    public void PopulateMiniBoss()
    {
        int i = 0;
        foreach (Enemy battleEnemy in GM.adventureMgr.activeEvent.battle.battleEnemies)
        {
            bossBattleSlots[i].gameObject.SetActive(true);
            bossBattleSlots[i].AddCharacter(battleEnemy);
            i++;
        }
        // Slots 1 and 2 are cleared after filling, whatever the enemy count. Only slot 0 keeps a
        // character, and it is the only slot UpdateMiniBoss refreshes.
        bossBattleSlots[1].ClearBattleSlot();
        bossBattleSlots[2].ClearBattleSlot();
    }

    public void PopulateBosses()
    {
        int i = 0;
        // Boss slots without an enemy are left as they were.
        foreach (Enemy battleEnemy in GM.adventureMgr.activeEvent.battle.battleEnemies)
        {
            bossBattleSlots[i].gameObject.SetActive(true);
            bossBattleSlots[i].AddCharacter(battleEnemy);

            i++;
        }
    }

    public void ResetHeroActionGuages()
    {
        foreach (BattleSlot slot in heroBattleSlots)
        {
            slot.ResetActionGuage();
        }
    }

    public void UpdateAllEnemies()
    {
        foreach (BattleSlot slot in enemyBattleSlots)
        {
            slot.UpdateSlot();
        }
    }

    public void UpdateAllBosses()
    {
        foreach (BattleSlot slot in bossBattleSlots)
        {
            slot.UpdateSlot();
        }
    }

    public void UpdateAllHeroes()
    {
        foreach (BattleSlot slot in heroBattleSlots)
        {
            // Only hero slots holding a character are refreshed. The enemy and boss update loops
            // do not make this check.
            if (slot.character != null)
            {
                slot.UpdateSlot();
            }
        }
    }

    public void UpdateMiniHeroAvatars()
    {
        foreach (MiniHeroSlot slot in this.miniHeroSlots)
        {
            slot.SetAvatar();
        }
    }

    public void UpdateMiniHeroes()
    {
        foreach (MiniHeroSlot hero in miniHeroSlots)
        {
            hero.UpdateSlot();
        }
    }

    public void UpdateMiniBoss()
    {
        bossBattleSlots[0].UpdateSlot();
    }
}
