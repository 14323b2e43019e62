/*
 * A serializable pair holding a building id and an upgrade id.
 */
using System;

[Serializable]
public class QueuedBuild
{
    public int buildingID;
    public int upgradeID;

    public QueuedBuild() { }

    public QueuedBuild(int buildingID, int upgradeID)
    {
        this.buildingID = buildingID;
        this.upgradeID = upgradeID;
    }
}
