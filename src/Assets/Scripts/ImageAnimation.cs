/*
 * Plays a sprite list on the attached Image, showing the next sprite once every spritePerFrame
 * Update calls. ChangeAction picks one of the named lists as current and restarts it from its
 * first sprite, while an unknown action name pauses and shows the still sprite instead. At the end
 * of a list the animation wraps when looping or stops advancing otherwise, and it can also destroy
 * or deactivate its GameObject at that point.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof(Image))]
public class ImageAnimation : MonoBehaviour
{
    public List<Sprite> currentSpriteList = new List<Sprite>();
    public List<Sprite> idle = new List<Sprite>();
    public List<Sprite> walk = new List<Sprite>();
    public List<Sprite> run = new List<Sprite>();
    public List<Sprite> engineer = new List<Sprite>();
    public List<Sprite> grow = new List<Sprite>();
    public List<Sprite> prep = new List<Sprite>();
    public Sprite still;
    public int spritePerFrame = 3;
    public bool loop = true;
    public bool destroyOnEnd;
    public bool hideOnEnd;
    public bool paused;

    /// <summary>
    /// index is the next sprite to show, and frame counts the Updates since the last change.
    /// </summary>
    int index = 0;
    Image image;
    int frame = 0;

    private void Awake()
    {
        image = GetComponent<Image>();
    }

    void Update()
    {
        if (paused == true || currentSpriteList.Count == 0) { return; }

        // A non-looping list that has run out keeps its last sprite until ChangeAction or Restart
        // resets index.
        if (loop == false && index >= currentSpriteList.Count)
        {
            return;
        }

        ++frame;

        // Example: with spritePerFrame 3, frame goes 1, 2, 3, so the sprite changes on every third
        // Update.
        if (frame < spritePerFrame) { return; }

        if (image != null) { image.sprite = currentSpriteList[index]; }
        frame = 0;
        ++index;

        if (index >= currentSpriteList.Count)
        {
            if (loop == true)
            {
                index = 0;
            }

            if (destroyOnEnd == true)
            {
                Destroy(gameObject);
            }

            if (hideOnEnd == true)
            {
                gameObject.SetActive(false);
            }
        }
    }

    public void ChangeAction(string action)
    {
        switch (action)
        {
            case "idle":
                currentSpriteList = idle;
                break;
            case "walk":
                currentSpriteList = walk;
                break;
            case "run":
                currentSpriteList = run;
                break;
            case "engineer":
                currentSpriteList = engineer;
                break;
            case "grow":
                currentSpriteList = grow;
                break;
            case "prep":
                currentSpriteList = prep;
                break;
            default:
                Pause();
                if (image != null) { image.sprite = still; }
                index = 0;
                frame = 0;
                return;
        }

        Unpause();
        // The first sprite is shown at once instead of after the first interval, and an empty list
        // leaves the current sprite in place.
        if (image != null && currentSpriteList.Count > 0)
        {
            image.sprite = currentSpriteList[0];
        }
        index = 0;
        frame = 0;
    }

    public void Pause()
    {
        paused = true;
    }

    public void Unpause()
    {
        paused = false;
        // Setting frame to spritePerFrame makes the next Update change the sprite right away when
        // Unpause is called alone; ChangeAction sets frame back to 0 straight after.
        frame = spritePerFrame;
    }

    public void Restart()
    {
        // Only hideOnEnd deactivates the object at the end of a list, so only then does Restart
        // reactivate it.
        if (hideOnEnd == true)
        {
            gameObject.SetActive(true);
        }
        index = 0;
        frame = 0;
        paused = false;
    }
}
