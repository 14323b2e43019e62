/*
 * Unity component for the tower tab. It mirrors the player's tower adjusters into sliders and a
 * text panel, and writes slider changes back to the tower. From those adjusters it derives two
 * enemy strength multipliers, recomputing them every frame while the game is running. GetNerf
 * exposes two of the adjusters to other code as multipliers.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MysticMgr : MonoBehaviour
{
    public GameManager GM;

    //gains raised in the tower make enemies tougher
    public double overworldEnemyStrength = 1;
    public double dungeonEnemyStrength = 1;

    public TMP_Text adjustersText;
    //hero xp, class xp, activity xp, resources, adventure speed, equipment, usables, materials
    public Slider[] adjusterSliders;

    private void Update()
    {
        // Nothing is recomputed until the game manager reports the game as running.
        if (!GM.gameIsRunning) return;
        UpdateEnemyStrength();
    }

    public void ActivateTab()
    {
        UpdateEnemyStrength();
        Tower tower = GM.player.tower;
        // The order must match the slider order noted on adjusterSliders, because entry i feeds
        // slider i.
        double[] adjusts = { tower.heroXpAdjust, tower.classXpAdjust, tower.activityXpAdjust, tower.resourceAdjust, tower.advSpeedAdjust, tower.equipmentAdjust, tower.usableAdjust, tower.materialsAdjust };
        for (int i = 0; i < adjusterSliders.Length; i++)
        {
            // SetValueWithoutNotify keeps the sliders' change handler from firing, which would
            // call AdjustersChanged and loop back here.
            adjusterSliders[i].SetValueWithoutNotify((float)adjusts[i]);
        }
        // Text lines hold the eight adjusters in slider order, then a blank line, then overworld
        // and dungeon enemy strength.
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

    //the sliders' handler: the tower takes the adjusters the player set
    public void AdjustersChanged()
    {
        Tower tower = GM.player.tower;
        tower.heroXpAdjust = adjusterSliders[0].value;
        tower.classXpAdjust = adjusterSliders[1].value;
        tower.activityXpAdjust = adjusterSliders[2].value;
        tower.resourceAdjust = adjusterSliders[3].value;
        tower.advSpeedAdjust = adjusterSliders[4].value;
        tower.equipmentAdjust = adjusterSliders[5].value;
        tower.usableAdjust = adjusterSliders[6].value;
        tower.materialsAdjust = adjusterSliders[7].value;
        // Recomputes the strengths and refreshes the sliders and text with the new values.
        ActivateTab();
    }

    public double GetNerf(AdjusterType type)
    {
        // Only activity xp and skill xp map to adjusters (skill reads the class adjuster); any
        // other type returns a neutral 1.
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
        // Plain products: hero 2 and class 1.5 with the others at 1 gives an overworld strength of
        // 3. The hero xp adjuster feeds both strengths.
        overworldEnemyStrength = tower.heroXpAdjust * tower.classXpAdjust * tower.activityXpAdjust * tower.resourceAdjust * tower.advSpeedAdjust;
        dungeonEnemyStrength = tower.heroXpAdjust * tower.equipmentAdjust * tower.usableAdjust * tower.materialsAdjust;
    }
}
