/*
 * Shows queued messages from GM.popupMessages one at a time, with the head of the list as the
 * message on screen. ShowBox reveals the canvas and shows the head, so the list must hold at least
 * one message. NextPopup removes the head and shows the next message, hiding the box when the list
 * runs empty. DismissAll clears the whole list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

[RequireComponent(typeof(CanvasGroup))]


public class PopupBox : MonoBehaviour
{
    public GameManager GM;
    public Image border;
    public TMP_Text popupTitle;
    public Image popupImage;
    public TMP_Text popupText;
    public Transform dismissButton;
    public TMP_Text dismissBtnText;

    private CanvasGroup canvas;

    void Awake()
    {
        this.gameObject.SetActive(false);
        this.gameObject.SetActive(true);
        // RequireComponent ensures this CanvasGroup exists, and TabSwitcher uses it to show and
        // hide the box.
        canvas = GetComponent<CanvasGroup>();
    }

    public void DismissAll()
    {
        GM.popupMessages.Clear();
        GM.TabSwitcher(canvas, false, false);
    }

    public void DisplayNextPopup(PopUpMessage message)
    {
        if (message.customSprite != null)
        {
            popupImage.sprite = message.customSprite;
        }
        else
        {
            popupImage.sprite = Resources.Load<Sprite>(message.customImage);
        }
        popupTitle.text = message.title;
        popupText.text = message.message;

        // Importance of 3 or more gives a red border, 2 gives yellow, and anything lower gives the
        // default dark blue.
        if (message.importance >= 3)
        {
            border.color = Color.red;
        }
        else if (message.importance >= 2)
        {
            border.color = Color.yellow;
        }
        else
        {
            border.color = new Color(0.2117f, 0.2431f, 0.4352f);
        }
    }

    public void NextPopup()
    {
        if(GM.popupMessages.Count == 0)
        {
            DismissAll();
            return;
        }

        // With 3 queued, removing the head leaves 2: the next one is shown and the button reads
        // Dismiss All (2). With only 1 left the button is hidden, since dismissing one is the same
        // as dismissing all.
        GM.popupMessages.Remove(GM.popupMessages[0]);

        if (GM.popupMessages.Count > 0)
        {
            DisplayNextPopup(GM.popupMessages[0]);
            if (GM.popupMessages.Count > 1)
            {
                UpdateDismissButton();
            }
            else
            {
                dismissButton.gameObject.SetActive(false);
            }
        }
        else
        {
            DismissAll();
        }
    }

    public void ShowBox()
    {
        GM.TabSwitcher(canvas, true, false);
        dismissButton.gameObject.SetActive(false);
        DisplayNextPopup(GM.popupMessages[0]);
    }

    public void UpdateDismissButton()
    {
        dismissButton.gameObject.SetActive(true);
        dismissBtnText.text = "Dismiss All (" + GM.popupMessages.Count + ")"; 
    }

}
