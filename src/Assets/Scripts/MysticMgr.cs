using TMPro;
using UnityEngine;

public class MysticMgr : MonoBehaviour
{
    public GameManager GM;

    //gains raised in the tower make enemies tougher
    public double overworldEnemyStrength = 1;
    public double dungeonEnemyStrength = 1;

    public TMP_Text adjustersText;

    private void Update()
    {
        if (!GM.gameIsRunning) return;
        UpdateEnemyStrength();
    }

    public void ActivateTab()
    {
        UpdateEnemyStrength();
        Tower tower = GM.player.tower;
        adjustersText.text = DisplayConversions.Xmult(tower.heroXpAdjust, 2) + "\n" +
                             DisplayConversions.Xmult(tower.classXpAdjust, 2) + "\n" +
                             DisplayConversions.Xmult(tower.activityXpAdjust, 2) + "\n" +
                             DisplayConversions.Xmult(tower.resourceAdjust, 2) + "\n" +
                             DisplayConversions.Xmult(tower.advSpeedAdjust, 2) + "\n" +
                             DisplayConversions.Xmult(tower.equipmentAdjust, 2) + "\n" +
                             DisplayConversions.Xmult(tower.usableAdjust, 2) + "\n" +
                             DisplayConversions.Xmult(tower.materialsAdjust, 2) + "\n\n" +
                             DisplayConversions.Xmult(overworldEnemyStrength, 2) + "\n" +
                             DisplayConversions.Xmult(dungeonEnemyStrength, 2);
    }

    public double GetNerf(AdjusterType type)
    {
        switch (type)
        {
            case AdjusterType.activityXp:
                return GM.player.tower.activityXpAdjust;
            case AdjusterType.skillXp:
                return GM.player.tower.classXpAdjust;
            default:
                return 1;
        }
    }

    public void UpdateEnemyStrength()
    {
        Tower tower = GM.player.tower;
        overworldEnemyStrength = tower.heroXpAdjust * tower.classXpAdjust * tower.activityXpAdjust * tower.resourceAdjust * tower.advSpeedAdjust;
        dungeonEnemyStrength = tower.heroXpAdjust * tower.equipmentAdjust * tower.usableAdjust * tower.materialsAdjust;
    }
}
