/*
 * Holds one exploration pop-up's text, icon and fade delay, substituting a default icon from
 * Resources when none is given.
 */
using UnityEngine;

public class ExplorePopUpMessage
{
    public string message;
    public float delayUntilFade;
    public Sprite customImage;

    public ExplorePopUpMessage(string message, Sprite customImage = null, float delayUntilFade = 2)
    {
        // Resources.Load returns null if that asset is missing.
        if (customImage == null)
        {
            this.customImage = Resources.Load<Sprite>("Icons/UI/exclamation");
        }
        else
        {
            this.customImage = customImage;
        }
        this.message = message;
        this.delayUntilFade = delayUntilFade;
    }
}
