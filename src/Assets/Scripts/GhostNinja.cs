/*
 * A short-lived floating image that drifts at a random velocity, fades over a random time and then
 * destroys itself. A roll in Start may give it one of two sprites and a click mode; ClickMe then
 * adds to or subtracts from the player's wipeout timer, and if that reaches zero it opens the
 * wipeout panel and calls SetUpOnStartup.
 */
using UnityEngine;
using UnityEngine.UI;

public class GhostNinja : MonoBehaviour
{
    public GameManager GM;

    private Image ghostNinja;
    private Button button;
    public Sprite angelWings;
    public Sprite deadImage;
    public float x_vel;
    public float y_vel;
    public float timeToFade;
    private readonly float tickPeriod = .05f; // update ghost twenty times per second
    public string mode;
    private float tickTime;

    private void Start()
    {
        ghostNinja = GetComponent<Image>();
        button = GetComponent<Button>();
        float rand = Random.Range(0f, 1f);
        // Below 0.16 the ghost subtracts time and above 0.88 it adds; between them mode and button
        // keep their inspector values.
        if (rand < .16)
        {
            ghostNinja.sprite = angelWings;
            mode = "subtract";
            button.interactable = true;
        }
        else if (rand > .88f)
        {
            ghostNinja.sprite = deadImage;
            mode = "add";
            button.interactable = true;
        }
        x_vel = Random.Range(-10f, 10f);
        y_vel = Random.Range(.1f, 10f);
        timeToFade = Random.Range(1.5f, 6f);
    }
    private void Update()
    {
        tickTime += Time.deltaTime; // add real time since last update
        if (tickTime >= tickPeriod)
        {
            var tempColor = ghostNinja.color;
            // Alpha drops by elapsed time over timeToFade, so from full opacity it fades in about
            // timeToFade seconds; e.g. 0.05 s with timeToFade 2 removes 0.025.
            tempColor.a -= tickTime / timeToFade;
            ghostNinja.color = tempColor;
            if (tempColor.a <= 0)
            {
                Destroy(ghostNinja.gameObject);
            }
            Vector3 position = ghostNinja.transform.localPosition;
            // Movement is a fixed step per tick, not scaled by elapsed time.
            position.y += y_vel;
            position.x += x_vel;
            ghostNinja.transform.localPosition = position;
            tickTime = 0f;
        }
    }

    public void ClickMe()
    {
        if (mode == "add")
        {
            GM.player.wipeoutTimer += 5f;
        }
        else if (mode == "subtract")
        {
            GM.player.wipeoutTimer -= 20f;
        }
        if (GM.player.wipeoutTimer <= 0)
        {
            GM.TabSwitcher(GM.adventureMgr.wipeoutPanel, false);
            GM.adventureMgr.SetUpOnStartup();
        }
        Destroy(ghostNinja.gameObject);
    }
}
