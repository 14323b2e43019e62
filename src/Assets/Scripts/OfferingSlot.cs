/*
 * Drives one offering slot in the blessings screen. LoadOffering decides from the slot index
 * whether the slot is open. It then fetches or generates the blessing for that index and fills in
 * its name, effect, duration, value range, cost, and the count of active blessings sharing its
 * bonus. ConfirmOferring and LockOffering act on the offering that LoadOffering stored, so
 * LoadOffering has to run first. Effect values and costs are scaled by blessing manager bonuses
 * only for display.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class OfferingSlot : MonoBehaviour //??? but this one is Offering Slot, which puts the offerings in those slots .  Offering Slot = the object: name/cost/locked ; Offering = the data: duration/name/ItemCost.  you could pull the effect from the offering too if needed
{
    //called AvailableBlessingSlot in clicker heroes

    public GameManager GM;
    /// <summary>
    /// The blessing shown here, set by LoadOffering and read later by ConfirmOferring and
    /// LockOffering.
    /// </summary>
    public Blessing offering;
    /// <summary>
    /// Index into the player's available blessings, also compared with blessingAvailableSlots to
    /// decide whether the slot is locked.
    /// </summary>
    public int slot;

    public Transform entireSlotImage; //the image that is the container for the slot - used to hide and show the texts/images belonging to this slot in case its locked or unlocked.
    public TextMeshProUGUI nameText;
    public Image lockOffering;
    public CostBoxSimple offeringCostBox;
    public Image offeringEffectIcon;
    public TextMeshProUGUI offeringEffectText;
    public TextMeshProUGUI durationText;
    public Transform blessingImage;  //borrowed from hero placeholder update - refactor may be needed for many multi-hero mount ups...  but for now, this works to show you how many blessings you have active with this offering's bonus
    public TMP_Text blessingNumText;

    public TMP_Text valueRangeText;

    public Image lockImage;
    public Sprite locked;
    public Sprite unlocked;


    void Awake()
    {
        // Both objects get numeric names from two separate ranges, and LoadOffering uses each name
        // as the key for its tooltip text in GM.tooltipPopup.tooltips.
        offeringEffectIcon.name = CustomFunx.GetRandomNumber(1947, 1949).ToString();
        blessingImage.name = CustomFunx.GetRandomNumber(1950, 1952).ToString();
    }


    public void LoadOffering()
    {
        // With 3 available slots, indices 0 to 2 are shown and index 3 stops here, leaving
        // offering untouched.
        if (slot >= GM.blessingMgr.blessingAvailableSlots)
        {
            entireSlotImage.gameObject.SetActive(false);
            lockImage.gameObject.SetActive(true);
            return;
        }
            entireSlotImage.gameObject.SetActive(true);
            lockImage.gameObject.SetActive(false);
        


        // A missing blessing is generated, and an existing one whose bonus is blessingSlots is
        // replaced by a newly generated one rather than shown.
        offering = GM.player.blessings.GetAvailableBlessing(slot);
        if(offering == null)
        {
            offering = GM.blessingMgr.GenerateNewAvailableBlessing(slot);
        }
        else
        {
            if( GM.player.blessings.GetAvailableBlessing(slot).bonusType == GlobalModTypes.blessingSlots)
            {
                offering = GM.blessingMgr.GenerateNewAvailableBlessing(slot);
            }
        }
        

        nameText.text = offering.name;
        offeringEffectIcon.sprite = CustomFunx.GetGlobalModIcon(offering.bonusType);
        GM.tooltipPopup.tooltips[offeringEffectIcon.name] = CustomFunx.GetGlobalModDescription(offering.bonusType);

        // blessingPower offerings are scaled by workerHeroTalentBonus and all others by
        // blessingPowerBonus, so a bonusAmount of 0.1 with blessingPowerBonus 1.5 is formatted as
        // 0.15.
        double factor = GM.blessingMgr.blessingPowerBonus;
        if (offering.bonusType == GlobalModTypes.blessingPower)
        {
            factor = GM.blessingMgr.workerHeroTalentBonus;
        }



        offeringEffectText.text = DisplayConversions.FormatBonusForDisplay(offering.bonusType, offering.bonusAmount * factor, UpgradeDisplayType.percent);
        durationText.text = GM.blessingMgr.FormatBlessingTime(offering.totalDuration, false);

        // The two flag pairs give the low and high ends, which are then scaled with the same
        // factor choice as the effect text above.
        double low = offering.DetermineBlessingValue(GM, false, true);
        double high = offering.DetermineBlessingValue(GM, true, false);

        if (offering.bonusType == GlobalModTypes.blessingPower)
        {
            low *= GM.blessingMgr.workerHeroTalentBonus;
            high *= GM.blessingMgr.workerHeroTalentBonus;
        }
        else
        {
            low *= GM.blessingMgr.blessingPowerBonus;
            high *= GM.blessingMgr.blessingPowerBonus;
        }

        valueRangeText.text = DisplayConversions.FormatBonusForDisplay(offering.bonusType, low, UpgradeDisplayType.percent) + " - " + DisplayConversions.FormatBonusForDisplay(offering.bonusType, high, UpgradeDisplayType.percent);


        //display an item if it has an item cost, otherwise resource
        if (offering.itemCost == null & offering.resCost == null)
        {
            // The resource cost is determined only when the offering has neither an item cost nor
            // a resource cost yet.
            offering.DetermineResourceCostAmount();
        }
        
        // A missing item or an item id of 0 falls back to the resource cost, divided by
        // blessingCostReduxBonus, so 1000 with a bonus of 2 shows 500.
        if(offering.itemCost == null)
        {
            Resource res = new Resource(offering.resCost.type, offering.resCost.amount / GM.blessingMgr.blessingCostReduxBonus);
            offeringCostBox.AddResourceCost(res);
        }
        else if(offering.itemCost.id == 0)
        {
            Resource res = new Resource(offering.resCost.type, offering.resCost.amount / GM.blessingMgr.blessingCostReduxBonus);
            offeringCostBox.AddResourceCost(res);
        }
        else
        {
            // Item quantity is divided by the same bonus and rounded up, so 5 items with a bonus
            // of 2 cost 3.
            Item item = new Item(offering.itemCost.id, System.Convert.ToInt32( System.Math.Ceiling(offering.itemCost.quantity / GM.blessingMgr.blessingCostReduxBonus) ));

            offeringCostBox.AddItemCost(item);
        }

        offeringCostBox.CanAfford();

        // Once active blessings fill blessingCurrentSlots, the buy button is disabled so no
        // further blessing can be started from this slot.
        if (GM.player.blessings.activeBlessings.Count >= GM.blessingMgr.blessingCurrentSlots)
        {
            offeringCostBox.DisableButton();
        }




        //the code for showing you how many blessings have the same bonus and how long they have left.
        string blessingTip = " active blessings have this bonus\n";
        // Each active blessing with the same bonus type adds one to the badge count and one
        // tooltip line with its effective value and time left; with no match the badge is hidden.
        int numOfSameBonusBlessing = 0;
        foreach (Blessing blessing in GM.player.blessings.activeBlessings)
        {
            if (blessing.bonusType == offering.bonusType)
            {
                numOfSameBonusBlessing++;
                blessingTip += "\n" + DisplayConversions.FormatBonusForDisplay(blessing.bonusType, blessing.GetEffectiveBonusValue(GM), UpgradeDisplayType.percent) + " - expires in " + DisplayConversions.FormatTime_D_H_M_S(blessing.GetEffectiveTimeLeft(GM), 2);
            }
            
        }

        if(numOfSameBonusBlessing >0)
        {
            blessingImage.gameObject.SetActive(true);
            blessingNumText.text = numOfSameBonusBlessing.ToString();
            GM.tooltipPopup.tooltips[blessingImage.gameObject.name] = blessingTip;
        }
        else
        {
            blessingImage.gameObject.SetActive(false);
        }

        // The lock sprite mirrors autoRenew, so a locked offering shows the locked sprite.
        if (offering.autoRenew == true)
        {
            lockOffering.sprite = locked;
        }
        else
        {
            lockOffering.sprite = unlocked;
        }

        
    }

    
        public void ConfirmOferring()
     {

        // Affordability is checked again at click time; then the player's confirmOfferings setting
        // decides whether the manager asks for confirmation first or enacts the blessing at once.
        if (offeringCostBox.CanAfford() == false)
        {
            GM.PopUpMessage("You can't afford that!  " + RandGen.GetRejection());
            return;
        }
        if (GM.player.blessings.confirmOfferings == true)
        {
            GM.blessingMgr.ConfirmOferring(offering);
        }
        else
        {
            GM.blessingMgr.EnactBlessing(offering);
            
        }
    }
     public void LockOffering()
    {

        // How many offerings may be locked depends on how many are available: 4 or 5 allow 2, 6
        // allows 3, and any other count allows 1.
        float numOffering = GM.player.blessings.availableBlessings.Count;
        float lockedNum = 0;
        foreach(Blessing bless in GM.player.blessings.availableBlessings)
        {
            if (bless.autoRenew == true)
                lockedNum += 1;
        }

        int divider = 1;
        if (numOffering == 4 || numOffering == 5)
            divider = 2;
        else if (numOffering == 6)
            divider = 3;
                        
        // With 5 offerings and 2 already locked, locking a third is refused, but unlocking always
        // passes because the check applies only when autoRenew is false.
        if (lockedNum >= divider && offering.autoRenew == false)
        {
            GM.PopUpMessage("You can only lock " + divider.ToString() + " offerings at a time!");
            return;
        }


        // The flag is toggled and the sprite updated to match.
        offering.autoRenew = !offering.autoRenew;

        if (offering.autoRenew == true)
        {
            lockOffering.sprite = locked;
        }
        else
        {
            lockOffering.sprite = unlocked;
        }
    }

    
}
