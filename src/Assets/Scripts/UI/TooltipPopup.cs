/*
 * Looks up the text stored under the hovered object's name and shows it in the popup, or hides the
 * popup when there is no entry or the text is null or empty.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class TooltipPopup : MonoBehaviour
{
    public GameObject popupCanvasObject;
    public TMP_Text infoText;

    //tooltip text by the name of the object the pointer is over
    public Dictionary<string, string> tooltips = new Dictionary<string, string>();

    public void DisplayInfo(string objectName)
    {
        string info;
        if (!tooltips.TryGetValue(objectName, out info) || string.IsNullOrEmpty(info))
        {
            HideInfo();
            return;
        }
        infoText.text = info;
        popupCanvasObject.SetActive(true);
    }

    public void HideInfo()
    {
        popupCanvasObject.SetActive(false);
    }
}
