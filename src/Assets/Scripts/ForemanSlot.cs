/*
 * Shows one foreman's portrait, current activity and selection state, and publishes a tooltip
 * describing that activity. Awake gives the activity image a random numeric name. UpdateTooltip
 * stores its text in the shared tooltip dictionary under that name, so Awake must run before any
 * load. LoadForeman re-reads the foreman by slot id from the player's fortress and hides the slot
 * if that foreman is locked. Otherwise it sets the activity icon, tooltip and frame colour.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ForemanSlot : MonoBehaviour
{
    public GameManager GM;
    public int id;
    [SerializeField]
    private Foreman foreman;
    public Image foremanImage, frame, actyImage;
    public Sprite trainImage, buildImage, recoveryImage;

    void Awake(){
        actyImage.name = CustomFunx.GetRandomNumber(9581, 9583).ToString();
    }
    /// <summary>
    /// The frame turns green only when the foreman fetched by id is the one passed in as
    /// currentForeman; the parameter is used for nothing else. The portrait is loaded from
    /// Resources only when fresh is true.
    /// </summary>
    public void LoadForeman(Foreman currentForeman, bool fresh){
        foreman = GM.player.fortress.GetForeman(id);
        if(foreman.unlocked){
            gameObject.SetActive(true);
            if(fresh){
                foremanImage.sprite = Resources.Load<Sprite>("Icons/Foremen/foreman"+id);
            }
            switch(foreman.foremanMode){
                case ForemanMode.Recovery:
                    actyImage.sprite = recoveryImage;
                    break;
                case ForemanMode.Training:
                    actyImage.sprite = trainImage;
                    break;
                default:
                    actyImage.sprite = buildImage;
                    break;
            }
            UpdateTooltip();
            if(foreman == currentForeman){
                frame.color = Color.green;
            }else{
                frame.color = Color.gray;
            }
        }else{
            gameObject.SetActive(false);
        }
    }
    public void ShowForemanDetails(){
        GM.fortressMgr.ShowFormanPanel(id);
    }
    public void UpdateTooltip(){
        string info = "";
        switch(foreman.foremanMode){
            case ForemanMode.Recovery:
                info = "Recovering | Time left: "+DisplayConversions.FormatTime_D_H_M_S(foreman.activityTimer, 2);
                break;
            case ForemanMode.Training:
                ForemanUpgradeData upg = new ForemanUpgradeData(foreman.currentlyTraining);
                info = "Training | "+upg.upgradeDesc;
                break;
            default:
                BuildingData bd = BuildingDB2.GetBuildingData(foreman.buildingId);
                // Building ids below 13 are looked up in BuildingDB and all others in BuildingDB2.
                // For example, id 5 uses BuildingDB and id 20 uses BuildingDB2.
                if(foreman.buildingId < 13){bd = BuildingDB.GetBuildingData(foreman.buildingId);}
                info = "Building | "+bd.buildingName;
                break;
        }
        GM.tooltipPopup.tooltips[actyImage.name] = info;
    }
}
