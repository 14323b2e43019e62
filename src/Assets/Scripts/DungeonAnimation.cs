/*
 * Cycles a UI Image through a list of sprites, changing the sprite every spritePerFrame Update
 * calls, to animate a walking figure. ChangeAction picks the north, east, south or west walk list,
 * or shows the idle sprite and pauses. SetTentMode pauses on the tent sprite. While paused, Update
 * does not change the image.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof(Image))]
public class DungeonAnimation : MonoBehaviour
{
    public List<Sprite> currentSpriteList = new List<Sprite>();
    public List<Sprite> walkNorth = new List<Sprite>();
    public List<Sprite> walkEast = new List<Sprite>();
    public List<Sprite> walkSouth = new List<Sprite>();
    public List<Sprite> walkWest = new List<Sprite>();
    public Sprite idle;
    public Sprite tent;
    public int spritePerFrame;
    public bool loop = true;
    public bool destroyOnEnd;
    public bool hideOnEnd;
    public bool paused;

    int index = 0;
    Image image;
    int frame = 0;

    private void Awake()
    {
        image = GetComponent<Image>();
        currentSpriteList = walkNorth;
        // Awake forces three frames per sprite, overriding any Inspector value.
        spritePerFrame = 3;
    }

    void Update()
    {
        if (paused == true) {  return; }

        // A non-looping animation that has shown its last sprite stays on it.
        if (loop == false && index == currentSpriteList.Count)
        {
            return;
        }

        ++frame;

        // With spritePerFrame 3, the sprite changes on every third Update.
        if (frame < spritePerFrame) { return; }

        image.sprite = currentSpriteList[index];
        frame = 0;
        ++index;

        // At the end of the list a looping animation wraps to the first sprite; destroyOnEnd and
        // hideOnEnd act whether or not it loops.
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

    public void ChangeAction(int direction)
    {
        // Direction codes are 0 idle, 1 north, 2 east, 4 south and 8 west. Any other value keeps
        // the current list and play state but still resets the position.
        switch (direction)
        {
            case 0:
                Pause();
                image.sprite = idle;
                break;
            case 1:
                Unpause();
                currentSpriteList = walkNorth;
                break;
            case 2:
                Unpause();
                currentSpriteList = walkEast;
                break;
            case 4:
                Unpause();
                currentSpriteList = walkSouth;
                break;
            case 8:
                Unpause();
                currentSpriteList = walkWest;
                break;
        }

        if (direction != 0)
        {
            // The first frame is shown at once instead of waiting for Update.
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
        // Starting frame at 6 makes the next Update switch sprites at once when spritePerFrame is
        // 7 or less. ChangeAction resets frame to 0 after calling this.
        frame = 6;
    }

    public void Restart()
    {
        index = 0;
        frame = 0;
        paused = false;
    }

    public void SetTentMode()
    {
        Pause();
        image.sprite = tent;
    }
}
