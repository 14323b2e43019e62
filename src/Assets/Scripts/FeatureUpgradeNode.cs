/*
 * Drives one clickable node in an upgrade tree for the player or for one of the player's features.
 * Awake takes the node's ID from its GameObject name and then renames the object. LoadUpgrade must
 * run before the other methods, because they all read the player's upgrade state (`upgrade`) and
 * its static definition (`data`) that it fetches. LoadUpgrade then sets the lock display, level
 * text, tooltip, frame colour and icon. A click goes through UpgradeConfirmation, which checks the
 * feature's points and either opens that feature's confirmation box or calls Upgrade. Upgrade
 * spends a level, lets the feature manager unlock dependants and refresh, then reloads this node.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FeatureUpgradeNode : MonoBehaviour
{
    /// <summary>
    /// Read from the object's original name in Awake, and used as the key for both the player's
    /// upgrade state and the static definition.
    /// </summary>
    private int upgradeID;
    public GameManager GM;
    [NonSerialized]
    public FeatureUpgradeData data;
    public FeatureUpgrade upgrade;
    /// <summary>
    /// Chooses which player sub-object GetUpgrade queries, so it must be set before LoadUpgrade.
    /// </summary>
    public Feature feature;
    public Image frameImage, upgradeImage;
    public Button upgButton;
    public TMP_Text levelText;
    public Image lockImage;
    /// <summary>
    /// Icons used only for upgrades whose type is none, picked by whether the level has reached
    /// maxLevel.
    /// </summary>
    public Sprite yup, nope;

    /// <summary>
    /// The object name must parse as an int, or int.Parse throws. The name is then replaced with a
    /// random number string, and SetTooltip keys the tooltip text by that new name.
    /// </summary>
    void Awake(){
        upgradeID = int.Parse(gameObject.name);
        gameObject.name = CustomFunx.GetRandomNumber(9493, 9707).ToString();
    }
    /// <summary>
    /// Feature.none maps to the player's own upgrades and each listed feature maps to its
    /// sub-object; any other feature, portalMaster included, returns null.
    /// </summary>
    public FeatureUpgrade GetUpgrade(Feature feature, int upgId){
        FeatureUpgrade up;
		switch(feature){
            case Feature.none:
                up = GM.player.GetFeatureUpgrade(upgId);
                break;
            case Feature.artifacts:
                up = GM.player.artifactory.GetFeatureUpgrade(upgId);
                break;
			case Feature.blacksmith:
				up = GM.player.blacksmith.GetFeatureUpgrade(upgId);
				break;
            case Feature.fortress:
                up = GM.player.fortress.GetFeatureUpgrade(upgId);
                break;
            case Feature.relics:
                up = GM.player.reliquary.GetFeatureUpgrade(upgId);
                break;
            case Feature.portalMaster:
                up = GM.player.maps.GetFeatureUpgrade(upgId);
                break;
			default:
				up = null; 
			break;
		}
		return up;
	}
    public void LoadUpgrade(){
        upgrade = GetUpgrade(feature, upgradeID);
        data = FeatureUpgradeData.GetFeatureUpgradeData(feature, upgradeID);
        
        // A node shows as unlocked only if it is itself unlocked and its requirement is met. When
        // both reqdUnlock and reqdFeature are set, only reqdUnlock is checked.
        if(upgrade.unlocked){
            if(data.reqdUnlock != Unlocks.none){
            if(GM.player.IsUnlocked(data.reqdUnlock)){
                ShowUnlocked();
            }else{
                ShowLocked();
            }
            }else if(data.reqdFeature != Feature.none){
                if(GM.player.GetFeature(data.reqdFeature).unlocked){
                    ShowUnlocked();
                }else{
                    ShowLocked();
                }
            }else{
                ShowUnlocked();
            }
        }else{
            ShowLocked();
        }
        // Both calls read `upgrade` and `data`, so they come after the lookups above.
        UpdateLevel();
        SetTooltip();
        // Frame colour priority is permanent first, then maxed, then the feature colour. A
        // maxLevel of 0 never counts as maxed here, and features without a case fall back to
        // white.
        if(data.permanent == true){
            frameImage.color = Color.mediumPurple;
        }else{
          if(upgrade.level >= data.maxLevel && data.maxLevel > 0){
              frameImage.color = Color.green;
          }else{
            switch(data.feature){
            case Feature.none:
                frameImage.color = Color.blue;
                break;
            case Feature.artifacts:
                frameImage.color = MyColors.artifactLight;
                break;
            case Feature.blacksmith:
                frameImage.color = Color.gray;
                break;
            case Feature.relics:
                frameImage.color = MyColors.relicsLight;
                break;
            case Feature.fortress:
                frameImage.color = MyColors.fortressLight;
                break;
            default:
                frameImage.color = Color.white;
                break;
            }
         }
        }
        // Unlike the frame check, this has no maxLevel > 0 guard, so a level-0 upgrade with
        // maxLevel 0 already shows the yup icon.
        if(data.upgradeType == GlobalModTypes.none){
            if(upgrade.level >= data.maxLevel){
                upgradeImage.sprite = yup;
            }else{
                upgradeImage.sprite = nope;
            }
        }
    }
    /// <summary>
    /// Builds the rich-text tooltip from the name, description, current value and any requirement
    /// notes, then stores it under this object's randomized name.
    /// </summary>
    public void SetTooltip(){
        string info = "<smallcaps>"+data.name+"</smallcaps>\n\n"+data.desc+"\n\nCurrent value: ";
        switch(data.upgradeType){
            case GlobalModTypes.none:
                if(upgrade.level >= data.maxLevel){
                    info = info + "Yup!";
                }else{
                    info = info + "Still Nope!";
                }
                break;
            case GlobalModTypes.unlock:
                if(upgrade.level >= data.maxLevel){
                    info = info + "Unlocked!";
                }else{
                    info = info + "Locked";
                }
                break;
            default:
                info = info + upgrade.GetFormattedBonus(data);
                break;
        }
        // The shown decay is 1 - perLevelDecay; for example, 0.9 passes 0.1 to the percentage
        // formatter. The next increase is printed to three decimals.
        if(data.perLevelDecay < 1){
            info = info + "\n\n<b>The bonus increase decays by "+ DisplayConversions.Percentage(1-data.perLevelDecay, 0) + " per level.  "+
            "Next level increase is: "+data.GetNextLevelDecayValue(upgrade.level).ToString("n3") + "</b>";  
        }
        if(data.reqdUnlock != Unlocks.none){
            info = info + "\n\nThis upgrade requires something else to be unlocked before it will become available";
        }
        if(data.reqdFeature != Feature.none){
            info = info + "\n\nThis upgrade requires a feature to be unlocked before it will become available";
        }
        if(upgrade.level >= data.maxLevel && data.maxLevel != 0){
            info = info + "\n\nMaxed Level";
        }
        // unlockNodeRequired and unlockLevelsRequired are parallel lists walked with one shared
        // index, so the levels list needs at least as many entries as the nodes list. Each line is
        // green when the current level already meets the requirement and red otherwise.
        if(!upgrade.unlocked){
            info = info + "\n";
            int i = 0;
            FeatureUpgradeData dataLocker;
            foreach(int reqdNode in data.unlockNodeRequired){
                int reqdLevel = data.unlockLevelsRequired[i];
                // The prerequisite's definition is looked up by data.feature, while its level
                // comes from this node's feature field.
                dataLocker = FeatureUpgradeData.GetFeatureUpgradeData(data.feature,reqdNode);
                int currLevel = GetUpgrade(feature,reqdNode).level;
                string color = "<color=red>";
                if(currLevel >= reqdLevel){color = "<color=green>";}
                info = info + "\n"+color+"Requires lvl "+reqdLevel+" in <smallcaps>"+dataLocker.name+"</smallcaps></color>";
                i++;
            }
        }
        if(data.permanent == true){
            info = info + "\n\n<b>This upgrade is permanent - it cannot be reset</b>";
        }
        // Overwrites any earlier tooltip stored for this node.
        GM.tooltipPopup.tooltips[gameObject.name] = info;
    }
    public void ShowLocked(){
        upgButton.interactable = false;
        upgradeImage.color = Color.gray;
        lockImage.gameObject.SetActive(true);
    }
    public void ShowUnlocked(){
        upgButton.interactable = true;
        upgradeImage.color = Color.white;
        lockImage.gameObject.SetActive(false);
    }
    /// <summary>
    /// The feature parameter hides the field and is only passed to the popup.
    /// </summary>
    public void UnlockNode(Feature feature){
        upgrade.Unlock();
        ShowUnlocked();
        GM.PopUpBox("Upgrade Unlocked",
        "<smallcaps>"+data.name+"</smallcaps> has been unlocked!",
        2, feature, "Icons/UI/exclamation", null);
        SetTooltip();
    }
    /// <summary>
    /// A locked node shows blank text, and a maxLevel of 0 shows the bare level. Otherwise "Max"
    /// appears only on an exact match: level 5 of max 5 shows "Max", and level 6 would show "6".
    /// </summary>
    public void UpdateLevel(){
        if(!upgrade.unlocked)
        {
            levelText.text ="";
            return;
        }
        if(data.maxLevel == 0){
            levelText.text = upgrade.level.ToString();
            return;
        }
        if(upgrade.level == data.maxLevel){
            levelText.text ="Max";
        }else{
            levelText.text = upgrade.level.ToString();
        }
    }
    /// <summary>
    /// Each branch rechecks its own point pool. When no points are left nothing is spent, but
    /// LoadUpgrade still refreshes the node. CheckForUnlocks gets the new level's id before the
    /// manager refreshes, so dependent nodes can unlock on this click.
    /// </summary>
    public void Upgrade(){
        switch(data.feature){
            case Feature.artifacts:
                if(GM.artifactMgr.availableUpgPoints >= 1)
                {
                    upgrade.Upgrade(data);
                    GM.artifactMgr.CheckForUnlocks(upgrade.id);
                    GM.artifactMgr.UpdateUpgradePoints();
                    GM.artifactMgr.UpdateBonuses();
                    GM.artifactMgr.UpdateOverlayBonuses();
                    GM.artifactMgr.UpdateOverlayChargerBox();
                }
				break;
			case Feature.blacksmith:
				if(GM.blacksmithMgr.availableUpgPoints >= 1)
                { 
					upgrade.Upgrade(data);
					GM.blacksmithMgr.CheckForUnlocks(upgrade.id);
					GM.blacksmithMgr.UpdateBonuses();
					GM.blacksmithMgr.UpdateBlacksmithUpgradePoints();
					GM.blacksmithMgr.UpdateOverlayBonuses();
                }
				break;
			case Feature.fortress:
                if(GM.fortressMgr.availableUpgPoints >= 1)
                { 
                    upgrade.Upgrade(data);
                    GM.fortressMgr.CheckForUnlocks(upgrade.id);
                    // The overlay flag is cleared just before the toggle, so the toggle starts
                    // from the closed state.
                    GM.fortressMgr.overlayOpen = false;
                    GM.fortressMgr.ToggleFeatureOverlay();
                    GM.fortressMgr.UpdateUpgradePoints();
                } 
                break;
            case Feature.none:
                // Player-wide points are computed as earned minus used, not read from a pool.
                if((GM.pointsEarned - GM.pointsUsed) >= 1)
                {
                    upgrade.Upgrade(data);
                    GM.CheckForUnlocks(upgrade.id);
                    GM.overlayOpen = false;
                    GM.ToggleOverlay();
                }
                break;
            case Feature.relics:
                if(GM.relicMgr.availableUpgPoints >= 1)
                {
                    upgrade.Upgrade(data);
                    GM.relicMgr.CheckForUnlocks(upgrade.id);
                    GM.relicMgr.UpdateRelicUpgradePoints();
                    GM.relicMgr.UpdateBonuses();
                    GM.relicMgr.UpdateOverlayBonuses();
                }
                break;
        }
        LoadUpgrade();
    }
    /// <summary>
    /// Entry point for a click. It returns early with no points, and features without a case do
    /// nothing. The confirmation box receives this node rather than upgrading at once.
    /// </summary>
    public void UpgradeConfirmation(){
        switch(data.feature){
            case Feature.none:
                if((GM.pointsEarned - GM.pointsUsed) <= 0){return;}
                // The player-wide confirmation flag comes from settings, while each feature keeps
                // its own confirmUpgrades flag.
                if(GM.player.settings.GetSetting(SettingType.playerUpgConf).value == true){
                    GM.ShowUpgradeConfirmationBox(this);
                }else{
                    Upgrade();
                }
                break;
            case Feature.artifacts:
                if(GM.artifactMgr.availableUpgPoints < 1){return;}
                if(GM.player.artifactory.confirmUpgrades == true){
                    GM.artifactMgr.ShowUpgradeConfirmationBox(this);
                }else{
                    Upgrade();
                }
				break;
			case Feature.blacksmith:
				if(GM.blacksmithMgr.availableUpgPoints < 1){return;}
				if(GM.player.blacksmith.confirmUpgrades == true){
					GM.blacksmithMgr.ShowUpgradeConfirmationBox(this);
				}else{
					Upgrade();
				}
				break;
			case Feature.fortress:
                if(GM.fortressMgr.availableUpgPoints < 1){return;}
                if(GM.player.fortress.confirmUpgrades == true){
                    GM.fortressMgr.ShowUpgradeConfirmationBox(this);
                }else{
                    Upgrade();
                }
                break;
            case Feature.relics:
                if(GM.relicMgr.availableUpgPoints < 1){return;}
                if(GM.player.reliquary.confirmUpgrades == true){
                    GM.relicMgr.ShowUpgradeConfirmationBox(this);
                }else{
                    Upgrade();
                }
                break;
        }
    }
}
