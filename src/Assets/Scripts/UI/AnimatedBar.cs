/*
 * A progress bar whose fill image shows a value clamped to 0..1. While active, an optional shimmer
 * image sweeps from empty up to the filled amount, over and over. Activate restarts the sweep and
 * Deactivate hides it. SpeedUp and ResetSpeed switch the sweep rate between baseSpeed and
 * baseSpeed times speedUpMult.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimatedBar : MonoBehaviour
{
    public Image fillImage;
    public Image shimmerImage;
    public float baseSpeed = 0.5f;
    public float speedUpMult = 4f;
    public float currentSpeed;
    public bool active;
    public float value;

    private float shimmerPosition;

    void Awake()
    {
        currentSpeed = baseSpeed;
    }

    void Update()
    {
        if (!active)
        {
            return;
        }
        //the shimmer runs along the filled part of the bar, then starts over
        shimmerPosition += currentSpeed * Time.deltaTime;
        if (shimmerPosition > 1f)
        {
            // Subtracting keeps the overshoot, so a position of 1.02 goes on from 0.02.
            shimmerPosition -= 1f;
        }
        if (shimmerImage != null)
        {
            // Scaled by value so the shimmer never passes the fill; at value 0.6 and position 0.5
            // it covers 0.3.
            shimmerImage.fillAmount = shimmerPosition * value;
        }
    }

    public void Activate()
    {
        active = true;
        shimmerPosition = 0f;
    }

    public void Deactivate()
    {
        active = false;
        if (shimmerImage != null)
        {
            shimmerImage.fillAmount = 0f;
        }
    }

    public void UpdateValue(float newValue)
    {
        value = Mathf.Clamp(newValue, 0f, 1f);
        fillImage.fillAmount = value;
    }

    public void SpeedUp()
    {
        currentSpeed = baseSpeed * speedUpMult;
    }

    public void ResetSpeed()
    {
        currentSpeed = baseSpeed;
    }
}
