using System;

[Serializable]
public class Stance
{
    public int id;
    public bool unlocked;
    public float currentDuration;

    public Stance()
    {
    }

    public Stance(int id)
    {
        this.id = id;
        unlocked = id <= 3; // the four basic stances are known from the start, the rest come from talents
    }

    public void AddDuration(float duration)
    {
        currentDuration += duration;
    }

    public void SwitchToStance()
    {
        currentDuration = 0;
    }

    public void Unlock()
    {
        unlocked = true;
    }
}
