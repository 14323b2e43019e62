using UnityEngine;

public class BookData
{
    public int              id;
    public string           name;
    public BookType         type;
    public string           flavorText;
    public Sprite           bookImage;
    public int              numChapters;                 // how many chapters to finish the book
    public double           baseTimePerChapter;
    public GlobalModTypes   bonusType;                   // which global mod it feeds
    public ModType          modType;
    public double           bonusPerLevel;
    public UpgradeDisplayType upgradeDisplayType = UpgradeDisplayType.xMultiplier;
}
