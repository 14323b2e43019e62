/*
 * Shows a small hero portrait with an HP bar. LoadHero binds a hero and caches its max-HP stat,
 * and UpdateSlot refreshes the bar and uses the dead sprite while the hero is dead.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiniHeroSlot : MonoBehaviour
{
    public Hero hero;
    public Image heroAvatar;
    public Stat heroHP;
    public Slider hpBar;
    public Sprite deadSprite;
    public void ClearHero()
    {
        hero = null;
        gameObject.SetActive(false);
    }
    public void LoadHero(Hero hero)
    {
        // A null hero is ignored and the slot stays as it was.
        if (hero == null)
        {
            return;
        }
        gameObject.SetActive(true);
        this.hero = hero;
        SetAvatar();
        heroHP = hero.GetStat(Stats.maxHP);
        UpdateSlot();
    }
    public void SetAvatar()
    {
        heroAvatar.sprite = Resources.Load<Sprite>("Avatars/" + hero.avatar.ToString());
    }
    public void UpdateSlot()
    {
        if (hero == null)
        {
            return;
        }
        hpBar.value = heroHP.CurrentPercentage();
        if (hero.status == CombatStatus.dead)
        {
            heroAvatar.sprite = deadSprite;
        }
        else if (heroAvatar.sprite == deadSprite)
        {
            // Reloads only when the slot still shows the dead sprite, so a hero that is no longer
            // dead gets its portrait back without a load on every update.
            heroAvatar.sprite = Resources.Load<Sprite>("Avatars/" + hero.avatar.ToString());
        }
    }
}
