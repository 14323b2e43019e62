/*
 * Builds the stat and display record for a battle stance from a numeric id, and rolls that
 * stance's chances to defend or wait. GetStanceData maps ids 0 to 7 to a fresh StanceData holding
 * its multipliers, chances, text and icon, and gives null for any other id. GoingToDefend and
 * GoingToWait read the chance fields of such a record each time they are called, so each call is
 * an independent roll.
 */
using UnityEngine;

public class StanceData {
        public int stanceID;
        public BattleStance stanceType;
        public Sprite stanceImage;
        public string displayName;
        public string desc;
        public string changeEffect;
        /// <summary>
        /// The three multipliers default to 1, so a stance that leaves one out keeps that neutral
        /// value.
        /// </summary>
        public float actionGuageMult = 1f;
        public float skillCooldown = 1f;
        public float itemCooldown = 1f;
        /// <summary>
        /// These are probabilities from 0 to 1. The default of 0 makes the matching roll method
        /// return false without drawing a random number. Only stances 5 and 7 set defendChance, and
        /// only stance 7 sets waitChance.
        /// </summary>
        public double defendChance = 0f;
        public double waitChance = 0f;
        /// <summary>
        /// Returns a new instance on every call, so changing one result does not affect later
        /// lookups. The icon is loaded with Resources.Load from a path built from the id; for
        /// example, id 3 loads Icons/Battle/Stance/3. The pairing of id and stanceType is fixed
        /// only by this switch.
        /// </summary>
        public static StanceData GetStanceData(int id) {
            switch (id) {
                case 0 :
                    return new StanceData() {
                        stanceID = id,
                        stanceType = BattleStance.smash,
                        stanceImage = Resources.Load<Sprite>("Icons/Battle/Stance/"+id),
                        displayName = "Smash Stance",
                        desc = "10x skill/item cooldown\n+10% attack damage",
                        changeEffect = "If in combat, reduces delay between attacks for the current battle only",
                        actionGuageMult = 1f,
                        skillCooldown = 10f,
                        itemCooldown = 10f,
                    };
                case 1 :
                    return new StanceData() {
                        stanceID = id,
                        stanceType = BattleStance.balanced,
                        stanceImage = Resources.Load<Sprite>("Icons/Battle/Stance/"+id),
                        displayName = "Balanced Stance",
                        desc = "1x skill/item cooldown\nNo bonus or handicap",
                        changeEffect = "Reduces the duration of negative status effects and buffs and increases the duration of positive ones",
                        actionGuageMult = 1f,
                        skillCooldown = 1f,
                        itemCooldown = 1f
                    };
                case 2 :
                    return new StanceData() {
                        stanceID = id,
                        stanceType = BattleStance.fire,
                        stanceImage = Resources.Load<Sprite>("Icons/Battle/Stance/"+id),
                        displayName = "Fire Stance",
                        desc = "0.75x skill, 2x item cooldown\n+10% skill damage | -20% attack damage",
                        changeEffect = "Reduces all skill cooldowns and buffs skill damage for a time",
                        actionGuageMult = 1f,
                        skillCooldown = 0.75f,
                        itemCooldown = 2f,
                    };
                case 3 :
                    return new StanceData() {
                        stanceID = id,
                        stanceType = BattleStance.utility,
                        stanceImage = Resources.Load<Sprite>("Icons/Battle/Stance/"+id),
                        displayName = "Utility Stance",
                        desc = "0.5x item, 1.75x skill cooldown\n+20% item effectiveness | +20% item use speed",
                        changeEffect = "If in combat, uses 1+ items in the adventure bag instantly without consuming them or invoking their cooldown",
                        actionGuageMult = 1f,
                        skillCooldown = 1.75f,
                        itemCooldown = 0.5f,
                    };
                // Smoke and stone are the stances with actionGuageMult above 1 (1.1 and 1.5).
                // Lightning is the only one below 1, at 0.7.
                case 4 :
                    return new StanceData() {
                        stanceID = id,
                        stanceType = BattleStance.smoke,
                        stanceImage = Resources.Load<Sprite>("Icons/Battle/Stance/"+id),
                        displayName = "Smoke Stance",
                        desc = "1.25x skill/item cooldown\n5x dodge | -30% attack damage",
                        changeEffect = "Provides a short dodge chance buff for the entire party",
                        actionGuageMult = 1.1f,
                        skillCooldown = 1.25f,
                        itemCooldown = 1.25f,
                    };
                // Stone is the only stance that sets defendChance without waitChance, giving
                // GoingToDefend a 0.3 threshold.
                case 5 :
                    return new StanceData() {
                        stanceID = id,
                        stanceType = BattleStance.stone,
                        stanceImage = Resources.Load<Sprite>("Icons/Battle/Stance/"+id),
                        displayName = "Stone Stance",
                        desc = "1.5x attack/skill/item cooldown\n-50% all damage received | 30% defend chance",
                        changeEffect = "Provides a buff to defense and spirit to the hero",
                        actionGuageMult = 1.5f,
                        skillCooldown = 1.5f,
                        itemCooldown = 1.5f,
                        defendChance = 0.3,
                    };
                case 6 :
                    return new StanceData() {
                        stanceID = id,
                        stanceType = BattleStance.lightning,
                        stanceImage = Resources.Load<Sprite>("Icons/Battle/Stance/"+id),
                        displayName = "Lightning Stance",
                        desc = "0.7x skill/item cooldown\n-50% all damage dealt",
                        changeEffect = "If in combat, inflicts daze and/or delays all enemies",
                        actionGuageMult = 0.7f,
                        skillCooldown = 0.7f,
                        itemCooldown = 0.7f,
                    };
                // Meditative sets both chances, so it is the only stance for which GoingToWait can
                // return true.
                case 7 :
                    return new StanceData() {
                        stanceID = id,
                        stanceType = BattleStance.meditative,
                        stanceImage = Resources.Load<Sprite>("Icons/Battle/Stance/"+id),
                        displayName = "Meditative Stance",
                        desc = "0.8x skill/item cooldown\n30% wait, 25% defend chance | +30% HP regen | +20% all damage | -20% all damage received",
                        changeEffect = "Gives entire party the regen and inspired status effects",
                        skillCooldown = 0.8f,
                        itemCooldown = 0.8f,
                        actionGuageMult = 1f,
                        defendChance = 0.25,
                        waitChance = 0.3,
                    };
            }
            // Ids outside 0 to 7, including negatives, fall through to null, so callers must check
            // the result before reading its fields.
            return null;
        }
        /// <summary>
        /// For a nonzero chance, draws a double from CustomFunx.GetRandomNumber with bounds 0 and 1
        /// and returns true when the draw is below the chance. With defendChance 0.3, a draw of
        /// 0.25 gives true and a draw of 0.4 gives false.
        /// </summary>
        public bool GoingToDefend()=>defendChance==0?false:CustomFunx.GetRandomNumber(0d,1d)<defendChance;
        /// <summary>
        /// Follows the same rule as GoingToDefend but uses waitChance. Only stance 7 sets it, to
        /// 0.3, so every other stance returns false here.
        /// </summary>
        public bool GoingToWait()=>waitChance==0?false:CustomFunx.GetRandomNumber(0d,1d)<waitChance;
    }
