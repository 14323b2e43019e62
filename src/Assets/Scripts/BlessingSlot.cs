/*
 * Shows one blessing slot in one of three layouts: active, empty or locked. While an active
 * blessing is visible on the blessings tab, a glow pulses every frame. Clicking selects the
 * blessing in the blessing manager and opens its details.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
public class BlessingSlot : MonoBehaviour
{
	public GameManager GM;
	public Blessing blessing;

	public Image blessingImage;
	public Image autoRenewImage;
	public Image lockImage;
	public Button button;
	public TextMeshProUGUI effectText;
	public TextMeshProUGUI durationText;

	public Image glow;

	public bool fading = true;
	/// <summary>
	/// Each slot draws its own random step, so several glows pulse out of step with each other.
	/// </summary>
	public float changeRate = (float)CustomFunx.GetRandomNumber(.040, .090);

	public void Update()
    {		
		// color pulse while an active blessing is shown on the blessings tab
		if (GM.currentTab == GM.blessingsGroup && blessing != null && blessing.bonusAmount > 0)
        {
			ColorPulse();
        }
	}

	/// <summary>
	/// Moves alpha by changeRate each frame and bounces between 0.1 and 1. For example, an alpha of
	/// 0.15 with a rate of 0.08 would fall below 0.1, so it is clamped to 0.1 and the direction
	/// flips.
	/// </summary>
	public void ColorPulse()
    {
		Color tempColor = glow.color;

		if (fading)
        {
			if (tempColor.a - changeRate < 0.1f)
			{
				tempColor.a = 0.1f;
				fading = false;
			}
			else
			{
				tempColor.a -= changeRate;
			}
		}
		else
        {
			if (tempColor.a + changeRate > 1f)
			{
				tempColor.a = 1f;
				fading = true;
			}
			else
			{
				tempColor.a += changeRate;
			}
		}

		glow.color = tempColor;
	}

	public void LoadBlessing(Blessing blessing)
    {
		this.blessing = blessing;

		blessingImage.color = Color.white;
		blessingImage.sprite = CustomFunx.GetGlobalModIcon(blessing.bonusType);

		UpdateBlessing();

		lockImage.gameObject.SetActive(false);

		button.interactable = true;

		// Tooltips are keyed by the image's object name, so each slot's image needs a distinct
		// name.
		GM.tooltipPopup.tooltips[blessingImage.name] = blessing.name + "\n\nClick to see blessing details";
	}

	public void ShowBlessingDetails()
    {
		GM.blessingMgr.selectedBlessing = blessing;
		GM.blessingMgr.LoadBlessingDetails();
	}

	public void ShowEmptySlot()
	{
		// Clearing the blessing also stops the pulse, because Update checks for null.
		blessing = null;

		blessingImage.color = Color.clear;
		lockImage.gameObject.SetActive(false);
		effectText.text = "EMPTY";

		GM.tooltipPopup.tooltips[blessingImage.name] = "No blessing... consider putting one here, maybe?";

		button.interactable = false;
		durationText.text = "";
		autoRenewImage.gameObject.SetActive(false);

		Color tempColor = glow.color;
		tempColor.a = 0;
		glow.color = tempColor;
	}

	public void ShowLockedSlot()
    {
		blessingImage.color = Color.clear;
		lockImage.gameObject.SetActive(true);

		GM.tooltipPopup.tooltips[blessingImage.name] = "";

		effectText.text = "";
		durationText.text = "";
		button.interactable = false;
		autoRenewImage.gameObject.SetActive(false);

		Color tempColor = glow.color;
		tempColor.a = 0;
		glow.color = tempColor;
	}

	public void UpdateBlessing()
    {
		durationText.text = GM.blessingMgr.FormatBlessingTime(blessing.durationRemaining, false);

		// The shown effect is the stored amount times a multiplier. Blessing-power blessings use
		// the worker hero talent bonus in place of the blessing power bonus.
		double conversion = GM.blessingMgr.blessingPowerBonus;

		if (blessing.bonusType == GlobalModTypes.blessingPower)
        {
			conversion = GM.blessingMgr.workerHeroTalentBonus;
        }

		effectText.text = DisplayConversions.FormatBonusForDisplay(blessing.bonusType, blessing.bonusAmount * conversion, UpgradeDisplayType.percent, 1);

		if (blessing.autoRenew)
        {
			autoRenewImage.gameObject.SetActive(true);
        }
        else
        {
			autoRenewImage.gameObject.SetActive(false);
		}

		// An expired blessing switches the slot to the empty layout after its texts are set.
		if (blessing.durationRemaining <= 0)
        {
			ShowEmptySlot();
        }
	}
}
