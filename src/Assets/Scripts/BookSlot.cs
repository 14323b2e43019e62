/*
 * Shows one library book as undiscovered, as a level with progress and mastery, or as "none".
 * LoadSlot stores the GameManager it is given, and ShowBookDetails and ShowNone use that stored
 * reference. Hero-type books read progress from the currently selected hero's copy. Other books
 * read from the account copy, which also names the hero reading it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System;
public class BookSlot : MonoBehaviour
{
	private GameManager GM;

	public Book playerLevelBook;
	public Book accountLevelBook;

	[NonSerialized]
	public BookData data;

	public Image bookImage;
	public Image heroImage;

	public Transform levelBG;

	public Slider progressSlider;

	public TextMeshProUGUI chapterText;
	public Image masteryImage;
	public Sprite none;

	public void LoadSlot(int id, GameManager GM)
    {
		gameObject.SetActive(true);

		this.GM = GM;

		data = BookDB.GetBookData(id);

		bookImage.sprite = data.bookImage;

		accountLevelBook = GM.player.library.GetBook(data.id);
		
		// A missing account copy means the book isn't owned yet, so it is blacked out, disabled
		// and given an unknown-name tooltip.
		if (accountLevelBook == null)
        {
			levelBG.gameObject.SetActive(false);
			chapterText.text = "-";
			bookImage.color = Color.black;
			bookImage.GetComponent<Button>().interactable = false;
			GM.tooltipPopup.tooltips[bookImage.name] = "????????";
			heroImage.color = Color.clear;
			masteryImage.gameObject.SetActive(false);
        }
        else
        {			
			bookImage.color = Color.white;
			bookImage.GetComponent<Button>().interactable = true;
			levelBG.gameObject.SetActive(true);

			int stars;

			// Hero books take their progress from the selected hero's own copy. The account copy
			// is still used below for the reader portrait.
			if (data.type == BookType.hero)
            {
				playerLevelBook = GM.libraryMgr.selectedHero.GetBook(id);
				
				stars = playerLevelBook.DetermineMasteryStars();
				// The chapter count wraps by chapters per level, so 12 chapters done out of 10
				// shows "2 / 10".
				chapterText.text = "Level\n" + ((playerLevelBook.chaptersComplete % playerLevelBook.GetData().numChapters)).ToString("n0") + " / " + playerLevelBook.GetData().numChapters.ToString();
				
				// A zero requirement is filled in before it is used as a divisor.
				if (playerLevelBook.currentChapterRequired == 0)
                {
					playerLevelBook.SetRequired(GM);
				}

				progressSlider.value = (float)(playerLevelBook.currentChapterProgress / playerLevelBook.currentChapterRequired);
			}
            else
            {
				playerLevelBook = null;
				
				stars = accountLevelBook.DetermineMasteryStars();
				chapterText.text = "Level\n" + ((accountLevelBook.chaptersComplete % accountLevelBook.GetData().numChapters)).ToString("n0") + " / " + accountLevelBook.GetData().numChapters.ToString();

				if (accountLevelBook.currentChapterRequired == 0)
				{
					accountLevelBook.SetRequired(GM);
				}

				progressSlider.value = (float)(accountLevelBook.currentChapterProgress / accountLevelBook.currentChapterRequired);
			}						

			// Five stars hides the level background.
			if (stars == 5)
            {
				levelBG.gameObject.SetActive(false);
			}
            else
            {
				levelBG.gameObject.SetActive(true);
			}

			if (stars == 0)
            {
				masteryImage.gameObject.SetActive(false);
            }
			else
            {
				masteryImage.gameObject.SetActive(true);
				// The mastery sprite is chosen by star count, for example "prestige3" for three
				// stars.
				masteryImage.sprite = Resources.Load<Sprite>("Icons/Upgrades/prestige" + stars.ToString());
			}

			// A reader id of 0 means no hero is reading the book.
			if (accountLevelBook.hero_reader_id == 0)
            {
				heroImage.color = Color.clear;
            }
            else
            {
				heroImage.color = Color.white;
				heroImage.sprite = Resources.Load<Sprite>("Avatars/" + GM.player.GetHero(accountLevelBook.hero_reader_id).avatar.ToString());
			}

			GM.tooltipPopup.tooltips[bookImage.name] = "<u>" + data.name + "</u>\n" + CustomFunx.GetGlobalModDescription(data.bonusType);
		}

	}

	public void ShowBookDetails()
    {
		// The account copy is passed even for hero books.
		GM.libraryMgr.selectedBook = accountLevelBook;
		GM.libraryMgr.selectedData = data;

		GM.libraryMgr.ShowBookDetailPanel();
    }

	/// <summary>
	/// Only changes the display and leaves data and the stored books untouched.
	/// </summary>
	public void ShowNone()
    {
		levelBG.gameObject.SetActive(false);
		bookImage.sprite = none;
		chapterText.text = "-";
		bookImage.GetComponent<Button>().interactable = false;
		masteryImage.gameObject.SetActive(false);

		heroImage.color = Color.clear;

		GM.tooltipPopup.tooltips[bookImage.name] = "No book!";
	}
}
