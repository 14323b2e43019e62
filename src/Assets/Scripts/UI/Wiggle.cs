/*
 * Pulses an Image's local scale while wiggling is on. StartWiggling sets a duration, and each
 * Update frame moves the x and y scale by a fixed step, bouncing between minScale and maxScale.
 * When the duration runs out, both axes return to 1. With the default flags x grows while y
 * shrinks, giving a squash-and-stretch effect. GrowShrink is a separate uniform pulse that grows
 * both axes and then shrinks them.
 */
using UnityEngine;
using UnityEngine.UI;

public class Wiggle : MonoBehaviour
{

    public Image wiggleImage;

    public bool wiggling;
    public float durationLeft;

    public bool xGrow = true;
    public bool yGrow = false;

    public float minScale = 0.79f;
    public float maxScale = 1.21f;
    public float xSpeed = 0.05f;
    public float ySpeed = 0.05f;

    void Start()
    {
        if(wiggleImage == null)
        {
            wiggleImage = GetComponent<Image>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!wiggling) { return; }

        Wiggles();

        // The remaining time counts down in seconds of frame time; the final frame still runs
        // Wiggles before the reset.
        durationLeft -= Time.deltaTime;
        if (durationLeft < 0)
        {
            wiggling = false;
            ResetImage();
        }
    }

    public void ResetImage()
    {
        var scale = wiggleImage.transform.localScale;
        scale.x = 1;
        scale.y = 1;
        wiggleImage.transform.localScale = scale;
    }

    public void StartWiggling(float duration = 1)
    {
        durationLeft = duration;
        wiggling = true;
    }

    public void StopWiggling()
    {
        durationLeft = 0;
        wiggling = false;
    }

    /// <summary>
    /// Steps are taken per call and are not scaled by Time.deltaTime. From 1.0 with a step of 0.05,
    /// x reaches 1.20 (not above 1.21) and then 1.25, which flips it to shrinking. Because the
    /// limit check comes after the step, the scale can pass a bound by up to one step.
    /// </summary>
    public void Wiggles()
    {

        var scale = wiggleImage.transform.localScale;

        if (xGrow)
        {
            scale.x += xSpeed;

            if (scale.x > maxScale)
            {
                xGrow = !xGrow;
            }
            
        }
        else
        {
            scale.x -= xSpeed;

            if (scale.x < minScale)
            {
                xGrow = !xGrow;
            }
        }

        if (yGrow)
        {
            scale.y += ySpeed;

            if (scale.y > maxScale)
            {
                yGrow = !yGrow;
            }
        }
        else
        {
            scale.y -= ySpeed;

            if (scale.y < minScale)
            {
                yGrow = !yGrow;
            }
        }

        wiggleImage.transform.localScale = scale;
    }

    public void GrowShrink()
    {
        var scale = wiggleImage.transform.localScale;

        // Both axes grow by xSpeed per call; shrinking uses twice that step.
        if (xGrow)
        {
            scale.x += xSpeed;
            scale.y += xSpeed;

            if (scale.x > maxScale)     //contract the boundries of the animation
            {
                xGrow = !xGrow;
            }
            
        }
        else
        {
            // When the next double step would drop the scale below 1, wiggling is switched off.
            if(scale.x - xSpeed*2 < 1)  //this should not happen due to boundries tightening
            {
                scale.x = 1;
                scale.y = 1;
                wiggling = false;
            }

            scale.x -= xSpeed*2;
            scale.y -= xSpeed*2;
        }
        wiggleImage.transform.localScale = scale;
    }
}
