/*
 * Builds the fixed profile of a foreman from its id: display name, description, and the
 * learnTimeMult that ForemanUpgrade multiplies into every training time.
 */
using System;

public class ForemanData
{
    public int id;
    public string name;
    public string desc;
    public float learnTimeMult = 1f; //how long this foreman takes to learn from the training books

    public ForemanData(int id)
    {
        this.id = id;
        // Ids 0 to 6 match the seven foremen the fortress creates. Foreman 0 keeps the default
        // learnTimeMult of 1.
        switch (id)
        {
            case 0:
                name = "Gus the Foreman";
                desc = "Your first foreman.  He has built more outhouses than anyone alive and is not shy about telling you so.";
                break;
            case 1:
                name = "Wendy the Weaponsmith";
                desc = "A smith who got bored of swords and started hammering whole buildings together instead.";
                learnTimeMult = 0.9f;
                break;
            case 2:
                name = "Minibot";
                desc = "A tiny construction robot found in the overworld.  Never sleeps, never complains, occasionally beeps.";
                learnTimeMult = 1.2f;
                break;
            case 3:
                name = "Ezra the Explotioner";
                desc = "An explorer who clears building sites the fast way - with explosions.";
                learnTimeMult = 1.1f;
                break;
            case 4:
                name = "Trash Bunny";
                desc = "A rabbit who builds surprisingly sturdy things out of whatever junk is lying around.";
                // This is the lowest multiplier, so this foreman learns fastest: a 600 first level
                // takes 480.
                learnTimeMult = 0.8f;
                break;
            case 5:
                name = "Clara the Cleric Incineriter";
                desc = "Blesses every foundation, then sets fire to whatever was there before.";
                learnTimeMult = 1f;
                break;
            case 6:
                name = "Mort the Corpse Handler";
                desc = "Used to carry bodies out of dungeons, now carries lumber into the fortress.  Same muscles.";
                learnTimeMult = 0.95f;
                break;
            default:
                // Unknown ids still produce an object, with placeholder text and a multiplier of
                // 1, rather than null.
                name = "Unknown Foreman";
                desc = "";
                break;
        }
    }
}
