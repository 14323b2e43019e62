/*
 * Holds a titled pop-up message with an importance value and an icon given either as a resource
 * path or as a sprite.
 */
using UnityEngine;

public class PopUpMessage
{
    public string title;
    public string message;
    public int importance;
    public string customImage;
    public Sprite customSprite;

    /// <summary>
    /// Both icon fields are stored exactly as given; nothing here picks between them.
    /// </summary>
    public PopUpMessage(string title, string message, int importance, string customImage = "Icons/UI/exclamation", Sprite customSprite = null)
    {
        this.title = title;
        this.message = message;
        this.importance = importance;
        this.customImage = customImage;
        this.customSprite = customSprite;
    }
}
