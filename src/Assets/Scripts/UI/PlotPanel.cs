/*
 * Fills and removes a plot popup. DisplayPlot shows a story point with an image loaded by its id
 * from Resources under Plot/. DisplayArtifactPlot and DisplayBookPlot show a found item with a
 * fixed title and its icon in the second image. Each display method stores the GameManager that
 * CloseBox later uses.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PlotPanel : MonoBehaviour
{
    public GameManager GM;

    public TextMeshProUGUI plotTitleText;
    public TextMeshProUGUI plotContentText;
    public TextMeshProUGUI plotQuoteText;

    public Image plotImage;

    public Image subPlotImage;


    

    /// <summary>
    /// Any value at or below zero means no countdown is running. StartDestroyCountDown sets it to
    /// one second, and Update subtracts frame time until it reaches zero, then destroys the panel
    /// once.
    /// </summary>
    public float destroyCountdown = -1;

    public void Update()
    {
        if (destroyCountdown > 0)
        {
            destroyCountdown -= Time.deltaTime;
            if(destroyCountdown <= 0)
            {
                Destroy(this.gameObject);
            }
        }
    }


    public void CloseBox()
    {
        GM.ClosePlotBox(this);
    }

    public void DisplayArtifactPlot(GameManager GM, ArtifactData artData, string quote )
    {
        this.GM = GM;
        plotTitleText.text = "You found an Artifact!";
        plotImage.sprite = Resources.Load<Sprite>("Plot/artifact");
        plotQuoteText.text = quote;

        subPlotImage.gameObject.SetActive(true);
        subPlotImage.sprite = artData.icon;
        plotContentText.text = "At the end of this map you found an artifact -" + artData.name + "- just laying around.  How lucky!  Go visit the Artifactory to see what it does and charge that sucker!";
    }

    public void DisplayBookPlot(GameManager GM, BookData bookData, string quote)
    {
        this.GM = GM;
        plotTitleText.text = "You found a Book!";
        plotImage.sprite = Resources.Load<Sprite>("Plot/book");
        plotQuoteText.text = quote;

        subPlotImage.gameObject.SetActive(true);
        subPlotImage.sprite = bookData.bookImage;
        plotContentText.text = "At the end of this map you found a book -" + bookData.name + "- just laying around.  How lucky!  Go visit the Library to start studying that boring dusty tome!";
    }


    public void DisplayPlot(PlotPoint plotPoint, GameManager GM)
    {
        this.GM = GM;
        plotTitleText.text = plotPoint.title;
        plotContentText.text = plotPoint.description;
        plotQuoteText.text = plotPoint.plotQuote;
        plotImage.sprite = Resources.Load<Sprite>("Plot/" + plotPoint.id.ToString());
    }


    public void StartDestroyCountDown()
    {
        destroyCountdown = 1f;
    }
}
