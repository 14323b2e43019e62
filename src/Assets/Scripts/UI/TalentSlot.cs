/*
 * Draws one talent node and reacts to clicks. SetUpTalentSlot must run first: it stores the
 * GameManager, the talent and its data, and caches the talent manager. It then sets the lock,
 * level text, frame colours and tooltip. A negative level marks a locked talent, which ignores
 * clicks and whose tooltip lists its unlock requirements. Clicking an unlocked node marks it
 * selected and hands it to the talent manager, and DeselectTalent clears that frame again.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class TalentSlot : MonoBehaviour
{
    public int slotID;                      //slot number
    public Talent talent;                         //cache this talent in case the talent slot selected
    GameManager GM;

    public bool selected = false;                    //keeps track of whether this talent slot was selected (i.e. show selection frame)

    public AdvancedButton talentButton;
    public Image talentImage;             //image of the talent level
    public Image talentLockImage;
    public Image talentFrame;             //border frame around the talent
    public Transform levelBox;
    public Image levelFrame;             //border around the level text
    public TMP_Text talentLevelText;     //used to display level of the talent
    public TMP_Text talentIDtext;         //for dev purposes only (used to show talent ID)
    public Transform permanentLabel;    //used to indicate that the passive is permanent (generally used for pet passives)

    TalentManager talentManager;

    public void SetTooltip(GameManager GM)
    {
        this.GM = GM;

        // Unlocked talents (level zero or more) get an empty tooltip; only locked ones explain how
        // to unlock.
        if (talent.level >= 0)
        {
            GM.tooltipPopup.tooltips[gameObject.name] = "";
            return;
        }

        var nodeDetails = "";

        if (talent.data.unlockNodeRequired.Count > 0)
        {
            nodeDetails = "Required to Unlock";

            var i = 0;
            // unlockLevelsRequired is indexed in step with unlockNodeRequired, so it needs at
            // least as many entries. For example, two nodes give "Required to Unlock", "Lv 3 of
            // A", "AND", "Lv 5 of B" on separate lines.
            foreach(var rnac in talent.data.unlockNodeRequired)
            {
                nodeDetails += "\nLv "+ talent.data.unlockLevelsRequired[i] +" of <smallcaps>" +TalentDB.GetTalentData(rnac).talentName +"</smallcaps>";
                i++;

                if(i < talent.data.unlockNodeRequired.Count)
                {
                    nodeDetails += "\nAND";
                }
            }
        }

        if (talent.data.unlockNodeOption.Count > 0)
        {
            // A blank line separates the AND block from the OR block when both exist.
            if(talent.data.unlockNodeRequired.Count > 0)
            {
                nodeDetails += "\n\n";
            }

            nodeDetails += "Required to Unlock";

            var i = 0;

            foreach (var rnac in talent.data.unlockNodeOption)
            {
                nodeDetails += "\nLv " + talent.data.unlockLevelsOption[i] + " of <smallcaps>" + TalentDB.GetTalentData(rnac).talentName +"</smallcaps>";
                i++;

                if (i < talent.data.unlockNodeOption.Count)
                {
                    nodeDetails += "\nOR";
                }
            }
        }

        

        // The tooltip is keyed by this GameObject's name, so slots sharing a name overwrite each
        // other's text.
        GM.tooltipPopup.tooltips[gameObject.name] = nodeDetails;
    }

    public void SetUpTalentSlot(GameManager GM, Talent talent, TalentData data)
    {
        this.GM = GM;
        this.talent = talent;
        // Writes the data onto the talent object itself, so SetFrame and SetTooltip can read it
        // through talent.data.
        this.talent.data = data;
        talentManager = GM.heroMgr.talentManager;

        talentIDtext.text = "";

        //further conditionals
        if (talent.level < 0)
        {
            talentLockImage.gameObject.SetActive(true);
            // Locked talents are dimmed to dark gray and their button cannot be pressed.
            talentImage.color = new Color(0.25f, 0.25f, 0.25f);
            talentLevelText.text = "";

            talentButton.interactable = false;
        }
        else
        {
            talentLockImage.gameObject.SetActive(false);
            talentImage.color = Color.white;

            if (talent.level >= talent.data.maxLevel)
            {
                talentLevelText.text = "Maxxed";
            }
            else
            {
                talentLevelText.text = "Lv " + talent.level.ToString() + "/" + data.maxLevel.ToString();
            }
            talentButton.interactable = true;
        }

        // SetFrame and SetTooltip both read the talent and data assigned above, so they must come
        // after those assignments.
        SetFrame();
        SetTooltip(GM);
    }

    public void ClickTalent()
    {
        if(talent.level < 0)        //invalid talent
        {
            return;
        }

        selected = true;

        SetFrame();

        talentManager.DisplaySelectedTalent(this);
    }

    public void DeselectTalent()
    {
        selected = false;
        SetFrame();
    }

    /// <summary>
    /// ClickTalent first makes this slot the manager's displayed talent, then the manager is asked
    /// to upgrade its selected talent.
    /// </summary>
    public void QuickLevel()
    {
        if(talent.level < 0)        //invalid talent
        {
            return;
        }

        ClickTalent();
        GM.heroMgr.talentManager.UpgradeSelectedTalent();
    }

    public void SetFrame()
    {
        // The selection colour takes priority over the locked, maxed and normal colours, and this
        // branch leaves levelBox visibility as it was.
        if (selected)
        {
            talentFrame.color = Color.red;
            levelFrame.color = Color.red;
        }
        else if (talent.level < 0)
        {
            // levelFrame keeps its previous colour because the level box is hidden here.
            talentFrame.color = Color.gray;
            levelBox.gameObject.SetActive(false);
        }
        else if (talent.level >= talent.data.maxLevel)
        {
            talentFrame.color = Color.turquoise;
            levelFrame.color = Color.turquoise;
            levelBox.gameObject.SetActive(true);
        }
        else
        {
            talentFrame.color = Color.darkGreen;
            levelFrame.color = Color.darkGreen;
            levelBox.gameObject.SetActive(true);
        }

        //for permanent passives hide level box show permanent indicator
        if (talent.data.permanent)                      //certain passives (not necessary all) are permanent
        {
            levelBox.gameObject.SetActive(false);
            permanentLabel.gameObject.SetActive(true);
        }else
        {
            permanentLabel.gameObject.SetActive(false);
        }
    }
}
