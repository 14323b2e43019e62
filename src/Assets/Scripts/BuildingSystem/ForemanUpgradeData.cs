/*
 * Static description of the eight foreman training books, built from the id. It holds the display
 * text, the level cap, the linear value curve read by GetValue, and the training-time curve
 * ForemanUpgrade uses. The fields before the switch are defaults that most books keep; only the
 * queue book changes the cap and the times.
 */
using System;

public class ForemanUpgradeData
{
    public int id;
    public string name;
    public string author;
    public string desc;
    public string upgradeDesc;
    /// <summary>
    /// Default cap of 30 levels, which ForemanUpgrade.IsMaxed compares against.
    /// </summary>
    public int maxLevel = 30;
    /// <summary>
    /// Every book starts at 1, so an untrained effect returns 1 from GetValue.
    /// </summary>
    public double startingValue = 1;
    public double perLevelValue;
    public float baseTrainingTime = 600f; //time to learn the first level, in seconds
    public float trainingTimeMult = 1.25f; //each level takes this much longer than the last

    public ForemanUpgradeData(int id)
    {
        this.id = id;
        switch (id)
        {
            case 0:
                name = "Hammer Time";
                author = "M.C. Nailer";
                desc = "A classic on swinging a hammer faster without hitting your thumb (as often).";
                upgradeDesc = "Build speed";
                perLevelValue = .05;
                break;
            case 1:
                name = "Measure Twice, Cut Once";
                author = "Penny Pincher";
                desc = "Wasting less material means building costs less.";
                upgradeDesc = "Resource cost reduction";
                perLevelValue = .03;
                break;
            case 2:
                name = "Managing the Unmanageable";
                author = "Boss Hoss";
                desc = "How to get more out of every worker in the fortress.";
                upgradeDesc = "Build speed bonus per worker";
                perLevelValue = .1;
                break;
            case 3:
                name = "The Art of the Docket";
                author = "Lista Makerson";
                desc = "Plan ahead - every level lets this foreman queue one more build.";
                upgradeDesc = "Build queue size";
                // The queue book has ten levels, each costing 1800 × 1.5^level, so the last one
                // (level 9 to 10) needs about 69,198.
                maxLevel = 10;
                perLevelValue = 1;
                baseTrainingTime = 1800f;
                trainingTimeMult = 1.5f;
                break;
            case 4:
                name = "Juggling Jobsites";
                author = "Multi Tasker";
                desc = "Lessens the slowdown when many buildings are being built at once.";
                upgradeDesc = "Concurrent build penalty reduction";
                perLevelValue = .02;
                break;
            case 5:
                name = "Speed Reading for Foremen";
                author = "Page Turner";
                desc = "Read the other books faster.  Yes, really.";
                upgradeDesc = "Training speed";
                perLevelValue = .05;
                break;
            case 6:
                name = "Power Naps";
                author = "Snooze McGee";
                desc = "Recover from the last build faster so you can start the next one sooner.";
                upgradeDesc = "Recovery speed";
                perLevelValue = .05;
                break;
            case 7:
                name = "Heroes Make Good Helpers";
                author = "Sir Liftsalot";
                desc = "Get more out of the heroes helping on the build crew.";
                upgradeDesc = "Build party hero power";
                perLevelValue = .02;
                break;
            // Unknown ids keep perLevelValue 0 and get empty text, so GetValue returns 1 at any
            // level.
            default:
                name = "";
                author = "";
                desc = "";
                upgradeDesc = "";
                break;
        }
    }

    public double GetValue(int level)
    {
        // Negative levels are treated as 0. The value grows linearly: perLevelValue 0.05 at level
        // 30 gives 1 + 1.5 = 2.5.
        if (level < 0)
            level = 0;
        return startingValue + perLevelValue * level;
    }
}
