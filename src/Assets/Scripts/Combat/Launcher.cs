/*
 * Runs a summoned combatant that fires consumable items during battle on behalf of the hero who
 * summoned it. The constructor rolls a level and a launch cap, refills the launches and sets the
 * countdown. Each UseItem call spends a launch, takes an item from combat and may destroy one
 * copy. owner is not serialized, so GetOwner restores it from the id copied from the summoner.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;

[Serializable]
public class Launcher : Character
{
    public int timesBoosted;

    /// <summary>
    /// UseItem counts this down and Resupply refills it to launchesMax.
    /// </summary>
    public int launchesLeft;
    public int launchesMax;

    [NonSerialized]
    public Hero owner = null;
    public float level = 1;

    public Launcher()
    {

    }
    
    public Launcher(GameManager GM, Hero summoner, double summonPower)
    {
        id = summoner.id;
        name = "Item Launcher";
        type = CombatantType.Launcher;
        owner = summoner;
        // The level must be rolled first, because the launch cap and SetBattleTimer both read it.
        level = (float) CustomFunx.GetRandomNumber(1, summoner.currentClass.level);
        // For example, level 3 and summonPower 2 draw from 0 to 6, and a draw of 1.1 rounds up to
        // 2. The clamp below then raises it to 4, so the cap always ends between 4 and 10.
        launchesMax = Convert.ToInt32(Math.Ceiling(CustomFunx.GetRandomNumber(0, level * summonPower)));
        if (launchesMax < 4)
            launchesMax = 4;
        if (launchesMax > 10)
            launchesMax = 10;
        Resupply();
        SetBattleTimer(GM);
    }

    #region GetSet
    public Hero GetOwner(GameManager GM)
    {
        // This restores owner after loading, and the first hero is the fallback when no hero
        // matches the id.
        if (owner == null)
        {
            owner = GM.player.GetHero(id);
        }

        if (owner == null)
        {
            owner = GM.player.heroes[0];
        }

        return owner;
    }
    #endregion

    #region CombatFunctions

    public void Resupply()
    {
        launchesLeft = launchesMax;
    }

    public void SetBattleTimer(GameManager GM)
    {
        // For example, level 11 with a bonus of 1 gives 120 × 0.99^10 ≈ 108.5.
        battleTimer = 120 * Mathf.Pow(0.99f, level - 1) / (float) GM.adventureMgr.adventureParty.GetPassiveBonus(18, 2, null);
        curBattleTimer = battleTimer;
    }

    public void UseItem(GameManager GM)
    {
        if (launchesLeft <= 0)
            return;
        // A launch and a timer reset are spent even when no item turns up.
        launchesLeft--;
        curBattleTimer = battleTimer;
        Item item = GM.combat.GetItemToUse();
        CombatHelperSlot slot = GetBattleHelperSlot(GM.exploreUI);
        if (item == null)
        {
            slot.NoItemToDispense();
            return;
        }
        else
        {
            GM.combat.useItem.UseItemInBattle(this, item.id, false, true);
            // This reads the owner field directly. With a keep chance of 0.25, a roll of 0.6
            // destroys one item and a roll of 0.1 keeps it.
            double chanceToKeepItem = owner.currentClassData.GetPassiveChance(3, owner.currentClass);
            double check = CustomFunx.GetRandomNumber(0, 1);
            if (check > chanceToKeepItem)
                GM.inventoryMgr.DestroyConsumable(item.id, 1, Feature.adventure);
            slot.attackImage = item.GetData().image;
            slot.Attack();
        }
    }
}
#endregion
