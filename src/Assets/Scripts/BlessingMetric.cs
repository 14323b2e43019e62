/*
 * Accumulates, per global modifier type, the total time blessings have run and how many times one
 * was granted.
 */
using System;
[Serializable]
public class BlessingMetric
{
    public BlessingMetric()
    {
    }
    public BlessingMetric(GlobalModTypes type)
    {
        this.type = type;
    }
    public void AddTime(float time)
    {
        this.duration += time;
    }

    public void NewBlessing()
    {
        this.times++;
    }

    public GlobalModTypes type;

    public float duration;

    public int times;
}
