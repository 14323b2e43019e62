/*
 * Shows one resource's icon and amount, refreshes the amount on a timer and hides itself when
 * there is nothing to show. AssignResource binds the resource and decides whether the box may be
 * hidden. Update polls every updateFrequency seconds and calls UpdateAmountDisplayed. That method
 * hides never-gained resources, colors amounts that reach their cap and handles market credits
 * separately. Hiding sets updateFrequency to 0, which stops polling until ShowThis runs again.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ResourceBox : MonoBehaviour
{

    public GameManager GM;
    public Resource resource;
    public Image image;
    public TextMeshProUGUI text;
    public float updateFrequency;
    private float tickTime;
    private bool hideable = true;

    private bool showEvenIfNeverGained;

    private void Start()
    {
        text.text = "0";
    }

    // Update is called once per frame
    public void Update()
    {
        // A frequency of 0, as HideThis sets, turns polling off.
        if(updateFrequency <= 0f) { return; }
        tickTime += Time.deltaTime;
        // With a frequency of 0.5 and 0.2-second frames, the third frame reaches 0.6 and
        // refreshes. Resetting to 0 drops the 0.1 surplus.
        if(tickTime > updateFrequency)
        {
            UpdateAmountDisplayed();
            tickTime = 0f;
        }
    }

    public void AssignResource(Resource res, float updateFreq = 0.5f, bool makeSureThisShows = false)
    {
        ShowThis(updateFreq);
        // One flag both forces display of never-gained resources and makes the box unhideable.
        showEvenIfNeverGained = makeSureThisShows;
        if (makeSureThisShows)
        {
            hideable = false;
        }
        else
        {
            hideable = true;
        }
        resource = res;
        image.color = Color.white;
        UpdateImage();
        UpdateAmountDisplayed();
    }

    public void ClearResource()
    {
        resource = null;
        text.text = "";
        hideable = true;
        HideThis();
    }

    public void UpdateAmountDisplayed()
    {
        if (resource == null)
        {
            HideThis();
        }
        else
        {
            // A resource never gained is hidden unless the box was told to show it anyway.
            if(resource.GetGainedAllTime() <= 0d && !showEvenIfNeverGained)
            {
                HideThis();
            }
            else
            {
                if(resource.type == ResourceType.marketCredits)
                {
                    ShowThis(updateFrequency);
                    // Market credits get their cap zeroed on every refresh, so they never take the
                    // capped color.
                    resource.cap = 0d;
                    text.color = Color.white;
                    text.text = DisplayConversions.Display_KMBT(resource.amount);
                }
                else
                {
                    // A hideable box with zero amount is not re-shown here, and it isn't hidden
                    // either, so its visibility stays as it was.
                    if (!hideable || resource.amount > 0d) { ShowThis(updateFrequency); }
                    // Orange only when a positive cap is reached. For example, 100 of a 100 cap
                    // turns orange, while a 0 cap never does.
                    if(resource.amount >= resource.cap && resource.cap > 0d)
                    {
                        text.color = Color.orange;
                    }else
                    {
                        text.color = Color.white;
                    }
                    text.text = DisplayConversions.Display_KMBT(resource.amount);
                }
                
                
            }  
        }
    }

    public void HideThis()
    {
        // ClearResource sets hideable to true first, so clearing hides even boxes that were forced
        // to show.
        if (!hideable) { return; }
        CustomFunx.HideObject(gameObject);
        updateFrequency = 0f;
    }

    public void ShowLocked(Sprite lockSprite, int level)
    {
        // UpdateImage later renames the image to the resource type, replacing this name.
        image.gameObject.name = "locked";
        image.sprite = lockSprite;
        text.text = "Lvl " + level.ToString();
    }

    public void ShowThis(float updateFreq)
    {
        CustomFunx.ShowObject(gameObject);
        updateFrequency = updateFreq;
    }

    public void UpdateImage()
    {
        image.sprite = CustomFunx.GetResourceSprite(resource.type);
        image.gameObject.name = resource.type.ToString();
    }
}
