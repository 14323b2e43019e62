using System;

[Serializable]
public class Tower
{
    //multipliers the mystic tower puts on gains; 1 means no change
    public double heroXpAdjust = 1;
    public double classXpAdjust = 1;
    public double activityXpAdjust = 1;
    public double resourceAdjust = 1;
    public float advSpeedAdjust = 1;
    public double equipmentAdjust = 1;
    public double usableAdjust = 1;
    public double materialsAdjust = 1;

    public Tower() { }
}
