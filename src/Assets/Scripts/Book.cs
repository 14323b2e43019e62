/*
 * Tracks one library book's study progress for a hero reader. Study time, scaled by library
 * bonuses and the current mastery tier, fills the current chapter. Each completed chapter grants a
 * particle and recomputes the next chapter's requirement. Every full pass through numChapters
 * earns a mastery star, capped at five; at five stars the book is maxed and stops progressing.
 * Book definition data and the chapter requirement are not serialized, so GetData reloads the data
 * from BookDB lazily and MakeStudyProgress rebuilds a non-positive requirement.
 */
using System;
    using UnityEngine;
    using TMPro;

[Serializable]
public class Book
{
    public Book(int id)
    {
        this.id = id;
        this.data = BookDB.GetBookData(id);
        this.currentChapterRequired = data.baseTimePerChapter;
    }

    public Book()
    { }

    public void CheckIn() { this.hero_reader_id = 0; }

    public void CompleteChapter(GameManager GM)
    {
        chaptersComplete++;
        currentChapterProgress = 0;
        if (GetData().bonusType == GlobalModTypes.workerGainTime)
        {
            GM.player.fortress.GetBuilding(500).DetermineWorkerGainTime(GM);
        }
        GM.player.GainResource(ResourceType.particles, 1, GM);
        SetRequired(GM);
        if (GetData().type == BookType.event_)
        {
            GM.UpdateFeatureBonuses(CustomFunx.GetRequiredFeatureUpdate(GetData().bonusType));
        }
    }

    public double DetermineBonus(GameManager GM)
    {
        BookData data = GetData();
        // Before any chapter is complete the bonus is neutral: 0 for flat books and 1 for
        // multiplicative ones.
        if (chaptersComplete == 0)
        {
            if (data.modType == ModType.flat)
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }
        // Books that themselves raise study effect are not scaled by the global study bonus.
        double bonus = GM.libraryMgr.globalStudyEffectBonus;
        if (data.bonusType == GlobalModTypes.studyEffect)
        {
            bonus = 1;
        }

        double ret = 0;
        if (GetData().modType == ModType.mult)
        {
            ret = 1;
        }
        int tempChapters = chaptersComplete;
        double masteryDenominator = 1;
        // Each full pass adds its chapters at a reduced rate, dividing the per-chapter bonus by
        // masteryEffBonus once per earlier pass. For example, a multiplicative book with
        // numChapters 10, bonusPerLevel 1, masteryEffBonus 2 and 25 chapters gives 1 + 10 + 10/2 +
        // 5/4 = 17.25.
        while (tempChapters > 0)
        {
            if (tempChapters > data.numChapters)
            {
                ret += data.numChapters * (data.bonusPerLevel / masteryDenominator);
                masteryDenominator *= GM.libraryMgr.masteryEffBonus;
                tempChapters -= data.numChapters;
                continue;
            }
            else
            {
                ret += tempChapters * (data.bonusPerLevel / masteryDenominator);
                tempChapters = 0;
                break;
            }
        }
        if (GetData().modType == ModType.flat)
            return Math.Floor(ret * bonus);
        else
            return ret * bonus;
    }

    public int DetermineMasteryStars()
    {
        int stars = 0;
        int tempChapters = chaptersComplete;
        // Counts completed full passes; 25 chapters at 10 per pass gives 2 stars.
        while (tempChapters >= GetData().numChapters)
        {
            stars += 1;
            tempChapters -= data.numChapters;
        }
        if (stars > 5)
            stars = 5;
        return stars;
    }

    public BookData GetData()
    {
        if (data == null)
            data = BookDB.GetBookData(id);
        return data;
    }

    public bool IsMaxed()
    {
        if (DetermineMasteryStars() < 5)
            return false;
        return true;
    }

    public void MakeStudyProgress(float duration, Hero reader, GameManager GM)
    {
        // Maxed books gain nothing, not even library XP.
        if (IsMaxed()) { return; }
        double progress = duration * GM.libraryMgr.CalculateTotalStudyBonus(reader);
        int stars = DetermineMasteryStars();
        // The IsMaxed return keeps five stars from reaching this switch, so only tiers 0 to 4 need
        // a multiplier.
        switch (stars)
        {
            case 0:
                progress *= GM.libraryMgr.mastery0Bonus;
                break;
            case 1:
                progress *= GM.libraryMgr.mastery1Bonus;
                break;
            case 2:
                progress *= GM.libraryMgr.mastery2Bonus;
                break;
            case 3:
                progress *= GM.libraryMgr.mastery3Bonus;
                break;
            case 4:
                progress *= GM.libraryMgr.mastery4Bonus;
                break;
        }
        currentChapterProgress += progress;
        // After loading, the requirement is 0 because it is not serialized, and the parameterless
        // constructor does not set it, so it is rebuilt here before the completion loop.
        if (currentChapterRequired <= 0)
        {
            SetRequired(GM);
        }
        // Overflow carries into the next chapter, so one large duration can complete several
        // chapters. Because the comparison is strict, progress exactly equal to the requirement
        // waits for a later call.
        while (currentChapterProgress > currentChapterRequired)
        {
            double leftover = currentChapterProgress - currentChapterRequired;
            CompleteChapter(GM);
            if (data.type == BookType.event_)
                GM.cheevMgr.CheckCheevProgress(10050, 0);
            // Reaching five stars discards any leftover progress.
            if (IsMaxed())
            {
                currentChapterProgress = 0;
                break;
            }
            currentChapterProgress = leftover;
        }
        // XP uses the full progress of this call, scaled by libXpBonus and divided by 600, even
        // when part of it was discarded on maxing.
        GM.libraryMgr.libraryFeature.GainXP(progress * GM.libraryMgr.libXpBonus/600, GM);
    }

    public void SetReader(int heroId)
    {
        hero_reader_id = heroId;
    }

    public void SetRequired(GameManager GM)
    {
        // stars counts passes started, rounded up, and tempChapters is the position within the
        // current pass. With 10 chapters per book, 15 complete chapters give stars 2 and position
        // 5, while exactly 10 give stars 1 and position 10.
        int stars = (int)Math.Ceiling((double)chaptersComplete / (double)GetData().numChapters);
        int tempChapters = chaptersComplete;
        while (tempChapters > data.numChapters)
        {
            tempChapters -= data.numChapters;
        }
        // tempChapters/8 is integer division, so the factor rises by one every eight chapters into
        // a pass: 5 chapters give 1 and 8 give 2. The result is then multiplied by
        // masterySpeedBonus raised to stars.
        this.currentChapterRequired = data.baseTimePerChapter * (1+tempChapters/8) * Math.Pow(GM.libraryMgr.masterySpeedBonus, stars);
    }

    public int id;

    public int chaptersComplete;

    public double currentChapterProgress;

    [NonSerialized]
    public double currentChapterRequired;

    public int hero_reader_id;

    [NonSerialized]
    public BookData data;

}
