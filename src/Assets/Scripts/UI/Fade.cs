/*
 * Animates a text and images that drift, may scale, then fade from full opacity to none and stop,
 * removing the object if destroyOnFaded is set. StartFade or SetUpFade arm it by setting alpha to
 * 1 and fading to true. Update then applies movement every frame, counts down the fade delay and
 * runs a linear fade over timeToFade seconds. StartFade picks movement and removal from the fade
 * mode, while SetUpFade throws the object in a random direction.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Fade : MonoBehaviour
{
    public GameManager GM;
    public TextMeshProUGUI fadingText;
    public Image FadingImage;
    public List<Image> extraFadingImages = new List<Image>();
    public FadeMode mode;

    public bool fading;
    public bool fadeImage = true;
    public bool destroyOnFaded;
    public float fadingDelayLeft;
    public float timeToFade = 1f;
    public float fadeTimeLeft;

    //movement in units per second while the object is fading
    public float floatUp;
    public float floatDown;
    public float floatLeft;
    public float floatRight;
    /// <summary>
    /// Counted in frames, not seconds: Update lowers it by one per frame before movement begins.
    /// </summary>
    public int movingDelayLeft;

    public bool grow;
    public float growShrinkRate;
    /// <summary>
    /// The target scale. Growth stops here from either direction, depending on the sign of
    /// growShrinkRate.
    /// </summary>
    public float growStop = 1.5f;

    /// <summary>
    /// Marks that the countdown has been set up, so fadeTimeLeft is reset to timeToFade only on the
    /// first frame after the delay ends.
    /// </summary>
    private bool fadeStarted;

    void Update()
    {
        if (!fading)
        {
            return;
        }
        float delta = Time.deltaTime;

        if (movingDelayLeft > 0)
        {
            movingDelayLeft--;
        }
        else
        {
            Vector3 pos = transform.localPosition;
            // Opposite directions cancel, so floatUp 40 with floatDown 10 moves the object up 30
            // units per second.
            transform.localPosition = new Vector3(pos.x + (floatRight - floatLeft) * delta, pos.y + (floatUp - floatDown) * delta, pos.z);
        }

        if (grow && growShrinkRate != 0f)
        {
            Vector3 scale = transform.localScale;
            // Only the x scale is read, and the new value is written to both x and y, so a
            // non-uniform start becomes uniform.
            float newScale = scale.x + growShrinkRate * delta;
            if ((growShrinkRate > 0f && newScale >= growStop) || (growShrinkRate < 0f && newScale <= growStop))
            {
                newScale = growStop;
                grow = false;
            }
            transform.localScale = new Vector3(newScale, newScale, scale.z);
        }

        if (fadingDelayLeft > 0f)
        {
            fadingDelayLeft -= delta;
            fadeStarted = false;
            return;
        }

        if (!fadeStarted)
        {
            fadeStarted = true;
            fadeTimeLeft = timeToFade;
        }
        fadeTimeLeft -= delta;
        // A linear fade: with timeToFade 1, half a second after the delay alpha is 0.5. A zero or
        // negative timeToFade goes straight to alpha 0 on the first frame.
        float alpha = timeToFade > 0f ? fadeTimeLeft / timeToFade : 0f;
        if (alpha < 0f)
        {
            alpha = 0f;
        }
        SetAlpha(alpha);

        if (alpha <= 0f)
        {
            fading = false;
            fadeStarted = false;
            if (destroyOnFaded)
            {
                DestroyFadeObject();
            }
        }
    }

    public void StartFade(GameManager GM, bool fadeImage, FadeMode mode, float delay = 0f, float duration = 1f)
    {
        this.GM = GM;
        this.fadeImage = fadeImage;
        this.mode = mode;
        gameObject.SetActive(true);
        fadingDelayLeft = delay;
        timeToFade = duration;
        fadeStarted = false;
        SetAlpha(1f);

        switch (mode)
        {
            // These modes leave movement and destroyOnFaded as they were already set.
            case FadeMode.none:
            case FadeMode.combatStartGrower:
                break;
            case FadeMode.hit:
            case FadeMode.crit:
            case FadeMode.dodge:
            case FadeMode.heal:
            case FadeMode.splash:
            case FadeMode.thorns:
            case FadeMode.canx:
            case FadeMode.delay:
            case FadeMode.explode:
                // Combat text rises at 40 units per second and is removed once it has faded.
                floatUp = 40f;
                destroyOnFaded = true;
                break;
            default:
                destroyOnFaded = true;
                break;
        }
        fading = true;
    }

    //random burst away from the spawn point, then fade out and remove
    public void SetUpFade()
    {
        // One roll picks both axes. At or below 0.5 the object goes down, otherwise up. At or
        // below 0.25, or at or above 0.75, it goes left, otherwise right.
        double direction = CustomFunx.GetRandomNumber(0, 1);
        float sideways;
        float upDown;
        if (direction <= 0.5)
        {
            floatDown = (float)CustomFunx.GetRandomNumber(30f, 80f);
            upDown = -floatDown;
        }
        else
        {
            floatUp = (float)CustomFunx.GetRandomNumber(20f, 80f);
            upDown = floatUp;
        }
        if (direction <= 0.25 || direction >= 0.75)
        {
            // Sideways speed is 80 minus the vertical speed, so the two always add up to 80; an
            // upward 50 gives 30 sideways.
            floatLeft = 80f - Mathf.Abs(upDown);
            sideways = -floatLeft;
        }
        else
        {
            floatRight = 80f - Mathf.Abs(upDown);
            sideways = floatRight;
        }
        // The same values also move the object once right away, so it jumps off the spawn point
        // before drifting.
        ModifyObjectPosition(gameObject, sideways, upDown);

        fadingDelayLeft = 0.25f;
        timeToFade = 1f;
        destroyOnFaded = true;
        fadeStarted = false;
        SetAlpha(1f);
        fading = true;
    }

    public void ModifyObjectPosition(GameObject obj, float x, float y)
    {
        Vector3 pos = obj.transform.localPosition;
        obj.transform.localPosition = new Vector3(pos.x + x, pos.y + y, pos.z);
    }

    public void DestroyFadeObject()
    {
        fading = false;
        Destroy(gameObject);
    }

    private void SetAlpha(float alpha)
    {
        if (fadingText != null)
        {
            Color textColor = fadingText.color;
            textColor.a = alpha;
            fadingText.color = textColor;
        }
        // The text always fades; the images fade only when fadeImage is set.
        if (!fadeImage)
        {
            return;
        }
        if (FadingImage != null)
        {
            Color imageColor = FadingImage.color;
            imageColor.a = alpha;
            FadingImage.color = imageColor;
        }
        foreach (Image image in extraFadingImages)
        {
            Color extraColor = image.color;
            extraColor.a = alpha;
            image.color = extraColor;
        }
    }
}
