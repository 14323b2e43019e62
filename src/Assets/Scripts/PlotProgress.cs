/// <summary>
/// Serializable record of whether the plot point with this id is unlocked; CompletePlotPoint only
/// sets it.
/// </summary>
[System.Serializable]
public class PlotProgress
{
    public int id;
    public bool unlocked;

    public PlotProgress(int id)
    {
        this.id = id;
    }

    public PlotProgress()
    {
    }

    public void CompletePlotPoint()
    {
        unlocked = true;
    }

}
