using System.Collections.Generic;
using UnityEngine;

public partial class ArtifactData{
    public readonly int id;
    public readonly string name;
    public readonly string desc;
    public readonly Sprite icon;
    public readonly double baseBonus = 1d;
    public readonly GlobalModTypes bonusType;
    public readonly ModType modType = ModType.mult;
    public readonly UpgradeDisplayType upgDisplayType = UpgradeDisplayType.xMultiplier;
    public readonly IncreaseType bonusIncreaseMethod;
    public readonly double perLevelIncrease;
    public List<ArtifactColor> colors = new();
    //charge
    public float chargeForFirstLevel;
    public float chargeIncreaseAmount;
    public IncreaseType chargeIncPerLvl = IncreaseType.multiplicative;
    public int maxLevel;
    //checks
    public bool ascendable = true;
    public readonly List<UpgradeCost> upgradeCosts = new();

    public static List<int> GetArtifactIdList(bool unlock = false, bool infinity = false){
        List<int> toRun = new();
        if(infinity){
            toRun.AddRange(GetInfArtifactList());
        }
        toRun.AddRange(new List<int>{
            80, 90, 94, 100, 103, 105, 101, 102,
            110, 112, 115, 116, 119, 120, 134, 135, 136,
            121, 126, 137, 141, 608, 150, 151, 155,
            190, 191, 192, 193, 609,
            122, 160, 161, 162, 200, 209, 167, 211, 168, 210, 169, 123, 212, 170, 172, 610, 500,
            124, 171, 181, 182, 300, 501, 
            220, 550, 551, 650, 660, 661, 600,
            250
        });
        if(!unlock){
            toRun.AddRange(new List<int>{
                1000
            });
        }
        return toRun;
    }
    public static List<int> GetInfArtifactList(){
        return new(){
            10, 11, 12, 13, 14, 15, 16, 17
        };
    }
}
