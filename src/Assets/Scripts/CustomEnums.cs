/// <summary>
/// Holds named numbers shared across the game: integer alert codes and several enums. Two of the
/// enums pin their first member to an explicit value, while the plot unlock list numbers its
/// members from zero in declaration order.
/// </summary>
public static class CustomEnums
{
    public static class GeneralAlerts
    {
        public const int idleHeroes = 5;
        public const int deadHeroes = 6;
        public const int restlessHero = 7;
    }

    public enum QuestUpgrade
    {
        crazyLearner
    }

    public enum ComputerTowerUpgrades
    {
        maxHeroesSoft = 1
    }

    public enum NetworthMilestones
    {
        extraHeroSlots = 100
    }

    public enum PlotUnlockList
    {
        brokeSofter,
        voteSlot,
        cardinal,
        dreadPirateCove,
        stuckDweller,
        slugRemeddy,
        freeFall,
        scienceExperiment,
        allAsOne,
        infinityMachineResearch,
        deepHacking,
        crazedCreator,
        conquerYendor
    }
}
