using System;

[Serializable]
public class Dungeon : Map
{
    public float cooldown; //Seconds until the dungeon can be run again

    public float GetCooldown(GameManager GM, bool setCooldown)
    {
        float newCooldown = 3600f * (1f + mapLevel * 0.25f) / (float)GM.GetGlobalModValue(GlobalModTypes.dungeonCooldown, true, ModType.mult);
        if (setCooldown)
        {
            cooldown = newCooldown;
        }
        return newCooldown;
    }
}
