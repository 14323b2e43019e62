using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// the library: heroes study books to mastery, one chapter at a time
public class LibraryMgr : MonoBehaviour
{
    private float tickTime = 0f;
    public readonly float tickPeriod = 1f;

    public GameManager GM;
    public GameFeature libraryFeature;
    public Building libraryBldg;
    public Party studyParty;

    public Transform bookSlotContainer;
    private BookSlot[] bookSlots;
    public Transform upgradeSlotContainer;
    private LibraryUpgradeSlot[] upgradeSlots;

    public CanvasGroup bookDetailPanel;
    public Image detailBookImage;
    public TMP_Text detailNameText;
    public TMP_Text detailDescText;
    public TMP_Text detailBonusText;
    public TMP_Text detailReaderText;

    public bool overlayOpen = false;
    public CanvasGroup overlayPanel;
    public TMP_Text upgradePointsText;

    public Slider libraryXpBar;
    public TMP_Text libraryXpText;
    public TMP_Text libraryLevelText;

    [NonSerialized] public Book selectedBook;
    [NonSerialized] public BookData selectedData;
    [NonSerialized] public Hero selectedHero;

    public double globalStudyEffectBonus = 1;
    public double globalStudySpeedBonus = 1;
    public double libXpBonus = 1;
    public double mastery0Bonus = 1;
    public double mastery1Bonus = 1;
    public double mastery2Bonus = 1;
    public double mastery3Bonus = 1;
    public double mastery4Bonus = 1;
    public double masteryEffBonus = 2;
    public double masterySpeedBonus = 1.5;

    public void Awake()
    {
        bookSlots = bookSlotContainer.GetComponentsInChildren<BookSlot>(true);
        upgradeSlots = upgradeSlotContainer.GetComponentsInChildren<LibraryUpgradeSlot>(true);
    }

    public void SetupOnStartup()
    {
        libraryFeature = GM.player.GetFeature(Feature.library);
        if (!libraryFeature.unlocked)
            return;

        libraryBldg = GM.player.fortress.GetBuilding(45);
        studyParty = GM.heroMgr.GetParty(Activities.study);
        if (!GM.player.heroes.Contains(selectedHero) && GM.player.heroes.Count > 0)
            selectedHero = GM.player.heroes[0];

        UpdateBonuses();
        LoadBookSlots();
        GM.TabSwitcher(bookDetailPanel, false, true);
        GM.TabSwitcher(overlayPanel, false, true);
        overlayOpen = false;
        UpdateXpBar();
    }

    private void FixedUpdate()
    {
        if (!GM.gameIsRunning)
            return;

        tickTime += Time.fixedDeltaTime * GM.gameSpeed;
    }

    public void Update()
    {
        if (tickTime < tickPeriod * GM.gameSpeed)
            return;

        if (libraryFeature != null && libraryFeature.unlocked)
        {
            if (AdvanceLibraryProgress(tickTime) > 0 && GM.currentTab == GM.libraryGroup)
                LoadBookSlots();
            if (GM.currentTab == GM.libraryGroup)
                UpdateXpBar();
        }

        tickTime = 0f;
    }

    public void ActivateTab()
    {
        SetupOnStartup();
        BGMcontroller.Instance.SwapMusic(AudioTrack.library, GM.player.settings.audioVolume);
    }

    //returns the number of chapters finished
    public int AdvanceLibraryProgress(float duration)
    {
        int chapters = 0;
        foreach (Hero hero in GM.player.heroes)
        {
            Book book = hero.GetCurrentBook(GM);
            if (hero.activity == Activities.study && (book == null || book.IsMaxed()))
            {
                if (book != null)
                    hero.CheckInCurrentBook(GM);
                book = CheckOutNextBook(hero);
            }

            if (book == null)
                continue;

            int before = book.chaptersComplete;
            book.MakeStudyProgress(duration, hero, GM);
            chapters += book.chaptersComplete - before;

            if (book.IsMaxed())
                hero.CheckInCurrentBook(GM);
        }
        return chapters;
    }

    public float CalculateTotalStudyBonus(Hero hero)
    {
        //heroes who are not studying read in their spare time, a lot slower
        double activityMult = hero.activity == Activities.study ? 1 : .1 + GM.player.library.GetUpgradeValue(8);
        return (float)(globalStudySpeedBonus * hero.GetStudySpeedBonus(GM) * activityMult);
    }

    //the number of books studied to at least this many mastery stars, by the hero who got furthest in each
    public int GetAccountBookCompletion(int minStars)
    {
        int count = 0;
        foreach (Book book in GM.player.library.books)
        {
            int stars = book.DetermineMasteryStars();
            if (book.GetData().type == BookType.hero)
            {
                foreach (Hero hero in GM.player.heroes)
                {
                    Book heroBook = hero.books.Find(b => b.id == book.id);
                    if (heroBook != null && heroBook.DetermineMasteryStars() > stars)
                        stars = heroBook.DetermineMasteryStars();
                }
            }
            if (stars >= minStars)
                count++;
        }
        return count;
    }

    public void ShowBookDetailPanel()
    {
        if (selectedBook == null || selectedData == null)
            return;

        GM.TabSwitcher(bookDetailPanel, true, false);
        detailBookImage.sprite = selectedData.bookImage;
        detailNameText.text = selectedData.name;
        detailDescText.text = selectedData.flavorText;

        Book progressBook = selectedData.type == BookType.hero && selectedHero != null ? selectedHero.GetBook(selectedData.id) : selectedBook;
        detailBonusText.text = CustomFunx.GetGlobalModDescription(selectedData.bonusType) + "\n" + DisplayConversions.FormatBonusForDisplay(selectedData.bonusType, progressBook.DetermineBonus(GM), selectedData.upgradeDisplayType);

        if (selectedBook.hero_reader_id > 0)
            detailReaderText.text = "Being read by " + GM.player.GetHero(selectedBook.hero_reader_id).name;
        else
            detailReaderText.text = "On the shelf";
    }

    public void HideBookDetailPanel()
    {
        GM.TabSwitcher(bookDetailPanel, false, false);
    }

    //the selected hero puts down their book and starts on the selected one
    public void StudySelectedBook()
    {
        if (selectedHero == null || selectedBook == null || selectedBook.hero_reader_id > 0)
            return;

        selectedHero.CheckInCurrentBook(GM);
        selectedHero.currentBook = selectedBook.id;
        selectedBook.SetReader(selectedHero.id);
        if (selectedData.type == BookType.hero)
            selectedHero.GetBook(selectedBook.id).SetReader(selectedHero.id);

        ShowBookDetailPanel();
        LoadBookSlots();
    }

    public void ToggleOverlay()
    {
        overlayOpen = !overlayOpen;
        GM.TabSwitcher(overlayPanel, overlayOpen, false);
        if (!overlayOpen)
            return;

        UpdateBonuses();
        upgradePointsText.text = GM.player.library.GetAvailableUpgradePoints(GM).ToString("n0");
        foreach (LibraryUpgradeSlot slot in upgradeSlots)
        {
            slot.LoadUpgrade();
        }
    }

    public void UpdateBonuses()
    {
        if (libraryBldg == null)
            libraryBldg = GM.player.fortress.GetBuilding(45);

        Library library = GM.player.library;
        globalStudyEffectBonus = GM.GetGlobalModValue(GlobalModTypes.studyEffect, true, ModType.mult);
        globalStudySpeedBonus = GM.GetGlobalModValue(GlobalModTypes.studySpeed, true, ModType.mult);
        libXpBonus = library.GetUpgradeValue(9) * GM.GetGlobalModValue(GlobalModTypes.libraryXpBoost, true, ModType.mult);
        mastery0Bonus = library.GetUpgradeValue(1) * GM.GetGlobalModValue(GlobalModTypes.mastery0Speed, true, ModType.mult);
        mastery1Bonus = library.GetUpgradeValue(2) * GM.GetGlobalModValue(GlobalModTypes.mastery1Speed, true, ModType.mult);
        mastery2Bonus = library.GetUpgradeValue(3) * GM.GetGlobalModValue(GlobalModTypes.mastery2Speed, true, ModType.mult);
        mastery3Bonus = library.GetUpgradeValue(4) * GM.GetGlobalModValue(GlobalModTypes.mastery3Speed, true, ModType.mult);
        mastery4Bonus = library.GetUpgradeValue(5) * GM.GetGlobalModValue(GlobalModTypes.mastery4Speed, true, ModType.mult);
        masteryEffBonus = library.GetUpgradeValue(6) / GM.GetGlobalModValue(GlobalModTypes.masterEffMult, true, ModType.mult);
        masterySpeedBonus = library.GetUpgradeValue(7) / GM.GetGlobalModValue(GlobalModTypes.masteryTimeMult, true, ModType.mult);
    }

    public void UpdateXpBar()
    {
        libraryLevelText.text = libraryFeature.level.ToString("n0");
        libraryXpBar.value = libraryFeature.GetXpPercentage();
        libraryXpText.text = libraryFeature.GetXpString();
    }

    private Book CheckOutNextBook(Hero hero)
    {
        //make sure the hero has their own copy of every book on the shelves
        foreach (Book book in GM.player.library.books)
        {
            if (book.GetData().type == BookType.hero)
                hero.GetBook(book.id);
        }

        Book next = hero.GetBookLowest(GM);
        if (next == null)
            return null;

        hero.currentBook = next.id;
        GM.player.library.GetBook(next.id).SetReader(hero.id);
        return next;
    }

    private void LoadBookSlots()
    {
        List<int> ids = BookDB.GetBookIdList();
        for (int i = 0; i < bookSlots.Length; i++)
        {
            if (i < ids.Count)
                bookSlots[i].LoadSlot(ids[i], GM);
            else
                bookSlots[i].ShowNone();
        }
    }
}
