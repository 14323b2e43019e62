/*
 * Holds one queued popup's title, text, importance and optional image path or sprite for
 * GameManager.PopUpBox.
 */
using UnityEngine;

public class PopUpMessage
{
    public string title;
    public string message;
    public string customImage;
    public Sprite customSprite;
    public int importance;


    public PopUpMessage(string subject, string msg, int imp = 1, string img = "blank", Sprite sprite = null)
    {
        title = subject;
        message = msg;
        importance = imp;
        customImage = img;
        if(sprite != null)
        {
            customSprite = sprite;
        }
    }
}
