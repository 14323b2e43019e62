/*
 * Fills one hero-class slot in the class panel. LoadClass first unlocks a level-0 class if its
 * specific condition is met. It then either hides the slot with the class hint as tooltip, or
 * builds a rich-text tooltip from the description, passives, colored requirements and a max-level
 * notice. If any required class level is unmet, the slot hides its level and XP bar and disables
 * comparing. CompareClass passes the slot's class and data to the class manager.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ClassSlot : MonoBehaviour
{
    public GameManager GM;

    public int slotID;

    public HeroClass heroClass;
    [System.NonSerialized]
    public ClassData data;

    public Image classImage;
    public Image classFrame;
    public Image lockedImage;
    public Image LevelBg;
    public TextMeshProUGUI levelText;

    public Slider classXpBar;

    public TextMeshProUGUI currentClassLabel;
    public Button compareClassButton;

    public void LoadClass(Hero hero,HeroClass heroClass,int maxLevel)
    {
        this.heroClass = heroClass;
        data = new ClassData(heroClass.id);

        // Only classes 13, 15, 18, 19 and 21 have unlock conditions here. heroClass.level is read
        // again after these checks.
        if(heroClass.level == 0)
        {
            switch(heroClass.id)
            {
                case 13://Paladin
                    if(hero.GetPrestigeUpgrade(PrestigeUpgradeType.unlockPaladin).GetValue(0) > 0)
                        heroClass.Unlock(hero.heroRarity);
                    break;
                case 15:
                    if(GM.player.dungeonDivers.GetDiverUpgrade(3025).level >= 1)
                        heroClass.Unlock(hero.heroRarity);
                    break;
                case 18:
                    Artifact mjollnir = GM.player.artifactory.GetArtifact(1000);
                    // The artifact must exist and have reached its data's maxLevel.
                    if(mjollnir != null && mjollnir.level >= mjollnir.GetData().maxLevel)
                        heroClass.Unlock(hero.heroRarity);
                    break;
                case 19://berzerker
                    if(GM.player.IsUnlocked(Unlocks.berzerker))
                        heroClass.Unlock(hero.heroRarity);
                    break;
                case 21:
                    Research spaceflight = GM.player.researchLab.GetResearch(401);
                    if(spaceflight != null && spaceflight.level >= 1)
                        heroClass.Unlock(hero.heroRarity);
                    break;
            }
        }

        // The frame is reset to grey on every load, and only the hero's current class turns it
        // green.
        classFrame.color = Color.gray;
        if(heroClass.level == 0)
        {
            HideSlot();
            // Tooltips are keyed by the compare button's name. A locked slot shows only the class
            // hint, at size 18.
            GM.tooltipPopup.tooltips[compareClassButton.name] = "<size=18>"+data.hint+"</size>";
        } else
        {
            classImage.color = Color.white;

            int i=0;
            bool reqMet = true;
            string reqsListed = "\nRequirement(s) to switch to this class:\n";
            // requiredClassID and requiredClassLevel are read in parallel by index i. For example,
            // IDs {3} with levels {20} and class 3 at level 15 give a red "Level 20" line and
            // reqMet false.
            foreach (int id in heroClass.GetData().requiredClassID)
            {
                HeroClass reqClass = hero.GetClass(id);

                string colorText = "<color=green>";
                if(reqClass.level < heroClass.GetData().requiredClassLevel[i])
                {
                    reqMet = false;
                    colorText = "<color=red>";
                }

                reqsListed += colorText+"Level "+heroClass.GetData().requiredClassLevel[i]+" "+reqClass.GetData().className+"</color>\n";
                i++;
            }
            // A class with no requirements lists "None".
            if(i == 0)
            {
                reqsListed += "None\n\n";
            } else{
                reqsListed += "\n";
            }

            if(reqMet)
            {
                // The current class is checked against the selected hero, not the hero parameter.
                if(GM.heroMgr.selectedHero.currentClass.id == data.id)
                {
                    currentClassLabel.gameObject.SetActive(true);
                    classFrame.color = Color.green;

                    compareClassButton.interactable = false;
                } else{
                    currentClassLabel.gameObject.SetActive(false);
                    compareClassButton.interactable = true;
                }
                levelText.text = heroClass.level.ToString("n0");

                LevelBg.color = Color.white;
                lockedImage.gameObject.SetActive(false);
                classXpBar.gameObject.SetActive(true);
                CustomFunx.SetExpBar(classXpBar,heroClass.expLast,heroClass.expNext,heroClass.GetExp(GM.heroMgr.selectedHero.heroRarity,GM),false,false);
            } else
            {
                compareClassButton.interactable = false;
                LevelBg.color = Color.clear;
                levelText.text = "";
                currentClassLabel.gameObject.SetActive(false);
                classXpBar.gameObject.SetActive(false);
            }

            string desc = "<size=22><smallcaps><b>"+data.className+"</b></smallcaps></size>\n"+
                data.description+
                "\n\n<size=20><smallcaps><b>Passives:</b></smallcaps></size>\n";
            i=0;
            foreach(ClassPassive passive in data.passives)
            {
                desc += passive.GetPassiveDesc(heroClass,hero,i)+"\n";
                i++;
            }

            desc += reqsListed;

            // maxLevel comes from the caller, and the notice is appended once the class reaches
            // it.
            if(heroClass.level >= maxLevel)
            {
                desc += "\n\nThis class has reached the maximum level.  Upgrade the Training Hall to increase this.";
            }
            GM.tooltipPopup.tooltips[compareClassButton.name] = desc;
        }
    }

    public void CompareClass()
    {
        GM.heroMgr.classManager.CompareClass(heroClass,data);
    }

    public void HideSlot()
    {
        // Shows the locked look with no level and no XP bar, and leaves the tooltip untouched.
        compareClassButton.interactable = false;

        classImage.color = Color.clear;
        LevelBg.color = Color.clear;
        levelText.text = "";
        currentClassLabel.gameObject.SetActive(false);
        classXpBar.gameObject.SetActive(false);
        lockedImage.gameObject.SetActive(true);
    }
}
