/*
 * Renders one trainable upgrade for the foreman selected in the foreman manager, with its
 * description, level, progress and a start button. AddTraining must run before the other methods
 * are useful. It fetches the upgrade by trainingID and stores the learn speed. It then shows
 * either the start button or the currently-training marker, depending on whether the foreman is
 * training this upgrade.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ForemanTrainingBox : MonoBehaviour
{
    public GameManager GM;
    public int trainingID;
    public Image trainingImage;
    public Slider trainingProgressSlider;
    public TMP_Text trainingNameLabel, trainerLabel, trainingFor, trainingProgressLabel, upgradeLevelText;
    public Transform startTrainingButton, currentlyTraining;
    public Image tooltipImage;
    public ForemanUpgrade upgrade;
    private float learnSpeed;

    public void Awake(){
        // The random name is the key under which FillTrainingData stores the description tooltip.
        tooltipImage.name = CustomFunx.GetRandomNumber(111, 112).ToString();
    }
    public void AddTraining(float learnSpeed){
        upgrade = GM.foremanMgr.selectedForeman.GetForemanUpgrade(trainingID);
        this.learnSpeed = learnSpeed;
        trainingImage.sprite = GM.foremanMgr.GetTrainingSprite(upgrade.id);
        FillTrainingData();
        if(GM.foremanMgr.selectedForeman.currentlyTraining == upgrade.id){
            startTrainingButton.gameObject.SetActive(false);
            currentlyTraining.gameObject.SetActive(true);
        }else{
            startTrainingButton.gameObject.SetActive(true);
            currentlyTraining.gameObject.SetActive(false);
        }
        upgradeLevelText.text = upgrade.level.ToString("n0");
        UpdateTimeLeft();
    }
    public void UpdateTimeLeft(){
        if(upgrade == null){
            return;
        }
        // Both times are divided by learnSpeed, so the slider ratio is unchanged and only the
        // displayed time differs. For upgradeTime 100, upgradeTimeLeft 25 and learnSpeed 2, the
        // slider reads 0.75 and the label shows 12.5 seconds.
        float maxTime = upgrade.upgradeTime / learnSpeed;
        float currTime = upgrade.upgradeTimeLeft / learnSpeed;
        trainingProgressSlider.value = 1-(currTime/maxTime);
        trainingProgressLabel.text = DisplayConversions.FormatTime_D_H_M_S(currTime, 2);
    }
    public void FillTrainingData(){
        ForemanUpgradeData data = new ForemanUpgradeData(trainingID);
        trainerLabel.text = "By: "+data.author;
        trainingNameLabel.text = data.name;
        trainingFor.text = data.upgradeDesc;
        GM.tooltipPopup.tooltips[tooltipImage.name] = data.desc;
    }
    public void StartTraining(){
        GM.foremanMgr.selectedForeman.StartTraining(upgrade.id);
        GM.foremanMgr.ShowForemanDetails(GM.foremanMgr.selectedForeman.id);
    }


}
