/*
 * Lets the player choose which chip type one foundry produces, and shows its progress bar and time
 * left. Every change of type is followed by the same refresh: chip sprite, arrow button states,
 * then progress bar. The upper limit is the highest chip the player's computing allows, and it is
 * queried afresh on each check.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class FoundrySlot : MonoBehaviour
{
    public GameManager GM;
	public Foundry foundry;

	public AnimatedBar animatedBar;

	public Image chipImage;

	public TMP_Text durationLeftText;

	public Button downButton, upButton;

	public void ChangeAllProduction(){
		GM.computingMgr.SetAllFoundryProduction((int)(foundry.currentlyProducing));
	}

	public void ChangeProduction(int direction){
		if(foundry == null){return;}
		// ++ and -- step the enum's underlying integer, moving between adjacent chip types. A zero
		// direction changes nothing but still refreshes the display.
		if(direction > 0){
			if(foundry.currentlyProducing == GM.player.computing.GetMaxChip(GM.computingMgr.computingFeature))
			{
				return;
			}else
			{
				foundry.currentlyProducing ++;
			}
		}else if(direction < 0){
			if(foundry.currentlyProducing == ResourceType.chip1)
			{
				return;
			}
			else
			{
				foundry.currentlyProducing --;
			}			
		}
		SetImage();
		SetButtons();
		UpdateBar();
		
	}
	public void ChangeProduction(ResourceType type){
		if(foundry == null){return;}
		// Types whose super type is not chip are ignored. This overload does not compare against
		// the maximum chip.
		if(new Resource(type).GetSuperType() != ResourceSuperType.chip){return;}
		foundry.currentlyProducing = type;
		SetImage();
		SetButtons();
		UpdateBar();
	}

	public void LoadFoundry(Foundry _foundry){
		gameObject.SetActive(true);
		foundry = _foundry;
		SetImage();
		SetButtons();
		UpdateBar();
	}
	public void SetButtons(){
		if(foundry.currentlyProducing == ResourceType.chip1){
			downButton.interactable = false;
		}else{
			downButton.interactable = true;
		}
		if(foundry.currentlyProducing == GM.player.computing.GetMaxChip(GM.computingMgr.computingFeature)){
			upButton.interactable = false;
		}else{
			upButton.interactable = true;
		}
	}
	public void SetImage(){
		chipImage.sprite = CustomFunx.GetResourceSprite(foundry.currentlyProducing);
	}
	public void ShowMetrics(){
		GM.computingMgr.ShowFoundryMetricsPanel(this);
	}
	public void UpdateBar(){
		if(foundry == null){return;}
		animatedBar.UpdateValue(foundry.GetPercentComplete());
		durationLeftText.text = DisplayConversions.FormatTime_D_H_M_S(foundry.GetTimeLeft(GM), 2);
	}
}
