/*
 * Button for one plot entry. SetUpButton keeps the game manager and progress record; an unlocked
 * plot gets an enabled button, a title from a PlotPoint built from its id and the unlocked sprite,
 * while a locked one gets a disabled button and a masked label. ShowPlotBox asks GM to open that
 * plot's box.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PlotButtonSlot : MonoBehaviour
{
    public GameManager GM;

    public PlotProgress plotProgress;

    public Button showPlotWindowButton;



    public TextMeshProUGUI plotLabel;


    public Image lockedImage;

    public Sprite unlockedImage;

    public void SetUpButton(PlotProgress plot, GameManager GM)
    {
        this.GM = GM;
        plotProgress = plot;

        if (plot.unlocked == true)
        {
            showPlotWindowButton.interactable = true;
            PlotPoint plotPoint = new PlotPoint(plot.id);
            plotLabel.text = plotPoint.title;
            lockedImage.sprite = unlockedImage;
        }
        else
        {
            showPlotWindowButton.interactable = false;
            plotLabel.text = "?????????";
        }
 
    }

    public void ShowPlotBox()
    {
        GM.GeneratePlotBox(plotProgress.id, false, true, true);
    }
}
