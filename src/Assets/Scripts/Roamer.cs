/*
 * Drives one clickable floating icon that drifts around a fixed rectangle in its parent's local
 * space, bounces off the edges, spins and pulses in size, and when clicked hands out a reward or
 * effect chosen by its RoamerType. StartRoamer activates the object, picks the type, sets the
 * sprite, and places and launches the icon; it sets started last, and Update then moves the icon
 * each frame. ClickRoamer runs on a click or from the auto-click check in Update. It first calls
 * StopRoamer, which deactivates the object, and then applies the effect and posts a message.
 * NewVelocity, ApplyAcceleration and Wiggle are the per-frame and per-bounce motion helpers that
 * share the velocity, rotation and growth fields.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class Roamer : MonoBehaviour
{
    public GameManager GM;
    /// <summary>
    /// Replaced from the player's settings on every StartRoamer call, before started is set, so
    /// Update always reads a fetched setting.
    /// </summary>
    public Setting autoClickRoamers;
    /// <summary>
    /// StartRoamer sets its sprite from the type, and ClickRoamer uses that sprite as the default
    /// image for the result message.
    /// </summary>
    public Image roamerImage;
    /// <summary>
    /// Set by StartRoamer and read by Update, NewVelocity and ClickRoamer, so a change of type
    /// takes effect on the next start.
    /// </summary>
    public RoamerType type;
    /// <summary>
    /// Only recomputed when StartRoamer is asked for a random type; an explicit type keeps whatever
    /// level the field already held, and the salvage, explore-speed and treasure rewards read it.
    /// </summary>
    public int roamerLevel;

    /// <summary>
    /// Bounds of the roaming rectangle in local coordinates; the start point is drawn inside them,
    /// and Update turns a velocity back inward once the icon passes one.
    /// </summary>
    float roamingXmin = -724;
    float roamingXmax = 718;
    float roamingYmin = -262;
    float roamingYmax = 262;
    /// <summary>
    /// Only used inside StartRoamer to build the start position.
    /// </summary>
    float startX;
    float startY;
    /// <summary>
    /// Speeds in local units per second, because Update multiplies them by Time.deltaTime.
    /// </summary>
    float velocityX;
    float velocityY;
    /// <summary>
    /// Spin in degrees per second about the local z axis; each NewVelocity call replaces it with a
    /// value of 50 to 249 with a random sign.
    /// </summary>
    float rotation3 = 1.5f;

    /// <summary>
    /// Horizontal and vertical scale start in opposite phases, so Wiggle widens the icon while it
    /// flattens it, and the reverse.
    /// </summary>
    bool latGrow = true;
    bool vertGrow = false;

    /// <summary>
    /// Gates all movement in Update; StartRoamer sets it only after position and velocities are
    /// ready, and StopRoamer clears it.
    /// </summary>
    bool started;
    /// <summary>
    /// Set true by ClickRoamer and back to false by StartRoamer.
    /// </summary>
    public bool clicked;
    /// <summary>
    /// The auto-click timer accumulates game-speed-scaled time, and each time it passes this
    /// interval one 10% auto-click roll is made.
    /// </summary>
    public float clickCheckInterval = 1;
    public float clickCheckTime = 0;

    /// <summary>
    /// Extra speed per second added to each axis's magnitude; it climbs at 0.015 per second while
    /// below 0.04 and is zeroed by StopRoamer.
    /// </summary>
    float acceleration;

    /// <summary>
    /// Message image used when a reward has nothing to act on, such as no charging artifact or no
    /// active dive.
    /// </summary>
    public Sprite nope;
    public Sprite mullet;
    public Sprite monster;
    public Sprite cooldown;
    public Sprite HP;
    public Sprite particle;
    public Sprite treasure;
    public Sprite newEvent;
    public Sprite exploreSpeed;
    public Sprite buff;
    public Sprite damage;
    public Sprite portal;
    public Sprite crate;
    public Sprite fang;
    public Sprite potion;
    public Sprite equipment;
    public Sprite blacksmith;
    public Sprite chargeArtifact;
    public Sprite garden;
    public Sprite combatRewards;
    public Sprite medTent;
    public Sprite animal;
    public Sprite banner;
    public Sprite turret;
    public Sprite totem;
    public Sprite diver;
    public Sprite research;
    public Sprite rez;
    public Sprite cart;
    public Sprite timeMullets;
    public Sprite slurry;
    /// <summary>
    /// Pool for resupply roamers, drawn from both at start and on click; it must hold at least one
    /// sprite, since with an empty array the index lookup throws.
    /// </summary>
    public Sprite[] resupplyIcons;

    private void Update()
    {
        // Nothing moves until StartRoamer has run; StopRoamer also deactivates the object, so
        // Update stops being called at all.
        if (started)
        {
            if (autoClickRoamers.IsEnabled() == true)
            {
                // The timer uses game speed but movement does not. With gameSpeed 2 and an
                // interval of 1, a roll happens about every 0.5 real seconds.
                clickCheckTime += Time.deltaTime * GM.gameSpeed;
                if(clickCheckTime > clickCheckInterval)
                {
                    // A 10% chance per check. With the default interval of 1 this averages about
                    // ten game-seconds before an automatic click.
                    if(CustomFunx.GetRandomNumber(0, 1) < 0.10)
                    {
						ClickRoamer();
					}
                    // Resetting and returning skip this frame's movement whether or not the roll
                    // hit; after a hit the object is already stopped or, for resupply, restarted
                    // at a new spot.
                    clickCheckTime = 0;
                    return;
                }
            }

            Vector3 position = gameObject.transform.localPosition;

            // Both factors are drawn every frame but only used at a bounce, where they vary the
            // speed after rebounding by up to 15% either way.
            float reverse2Chance = (float)CustomFunx.GetRandomNumber(0.85, 1.15);
            float reverse1Chance = (float)CustomFunx.GetRandomNumber(0.85, 1.15);

            // While outside the x bounds, the icon gets a fresh random speed forced to point back
            // inside, and the y speed is rescaled. Example: at x = -730 a roll of -200 becomes 200
            // × 1.1 = 220. A roll already pointing inward is kept as drawn, and y is left as is.
            if (position.x < roamingXmin || position.x > roamingXmax)
            {
                // NewVelocity also rerolls the spin, so every bounce changes the rotation speed
                // and direction.
                velocityX = NewVelocity();
                if (position.x < roamingXmin && velocityX < 0) { velocityX = Mathf.Abs(velocityX) * reverse2Chance; velocityY *= reverse1Chance; }
                else if (position.x > roamingXmax && velocityX > 0) { velocityX *= -1 * reverse2Chance; velocityY *= reverse1Chance; }
            }
            // The same inward-rebound rule on the y axis, rescaling the x speed instead.
            if (position.y < roamingYmin || position.y > roamingYmax)
            {
                velocityY = NewVelocity();
                if (position.y < roamingYmin && velocityY < 0) { velocityY = Mathf.Abs(velocityY) * reverse2Chance; velocityX *= reverse1Chance; }
                else if (position.y > roamingYmax && velocityY > 0) { velocityY *= -1 * reverse2Chance; velocityX *= reverse1Chance; }
            }

            // The position moves with the current velocities before acceleration is applied, so a
            // change in acceleration shows up from the next frame.
            position.x += velocityX * Time.deltaTime;
            position.y += velocityY * Time.deltaTime;
            // ApplyAcceleration is skipped until acceleration has grown above zero, which is never
            // the case on the first moving frame after a stop.
            if (acceleration > 0)
            {
                ApplyAcceleration();
            }
            // Resupply roamers are never sped up here. Others reach the 0.04 cap after about 2.7
            // seconds, adding at most 0.015 × deltaTime past it.
            if(type != RoamerType.resupplyMinigame && acceleration < 0.04)
            {
                acceleration += 0.015f * Time.deltaTime;
            }
            // The x and y components are the only ones changed, so the local z position is
            // preserved.
            gameObject.transform.localPosition = position;
            gameObject.transform.Rotate(0, 0, rotation3 * Time.deltaTime, Space.Self);

            // Wiggle steps a fixed amount per call rather than per second, so the pulse rate
            // follows the frame rate.
            Wiggle();
        }
    }

    /// <summary>
    /// Can be called on a roamer that is already running to restart it; ClickRoamer does this for
    /// resupply roamers. The type, sprite, position, velocities and spin are all reassigned, but
    /// the current scale and acceleration are not.
    /// </summary>
    public void StartRoamer(RoamerType whatType)
    {
        gameObject.SetActive(true);
        autoClickRoamers = GM.player.settings.GetSetting(SettingType.autoClickRoamers);
        // The random path first works out a level, then builds a weighted pool of types and draws
        // one from it.
        if (whatType == RoamerType.random)
        {
            // The level is the map level plus a bonus for harder map types. Example: a level 5
            // secret map gives 7, and other map types add nothing.
            roamerLevel = GM.adventureMgr.curMap.mapLevel;

            switch(GM.adventureMgr.curMap.mapType)
            {
                case MapType.dungeon:
                    roamerLevel += 1;
                    break;
                case MapType.secret:
                    roamerLevel += 2;
                    break;
                case MapType.tunnel:
                    roamerLevel += 3;
                    break;
            }


            // Works as a weighted pool: each entry is one ticket, so a type added twice is twice
            // as likely. The loop below gives twelve base entries, so the pool is never empty.
            List<RoamerType> options = new List<RoamerType>();

            for(int i = 0; i < 2; i++)
            {
                options.Add(RoamerType.HP);
                options.Add(RoamerType.treasure);
                options.Add(RoamerType.mullets);
                options.Add(RoamerType.exploreSpeed);
                options.Add(RoamerType.buff);
                options.Add(RoamerType.combatRewards);
            }

            // At level 2 the pool holds 16 entries, each base type has a 2/16 chance and each new
            // type has 1/16. Higher levels dilute the earlier types further.
            if(roamerLevel >= 2)
            {
                options.Add(RoamerType.monster);
                options.Add(RoamerType.portalKnowledge);
                options.Add(RoamerType.damage);
                options.Add(RoamerType.timeMullets);
            }

            if(roamerLevel >= 4)
            {
                // Feature-tied types enter the pool only once that feature is unlocked; the other
                // types in each level band are added regardless.
                if (GM.player.GetFeature(Feature.blacksmith).unlocked == true)
                {
                    options.Add(RoamerType.blackmithMats);
                }
                options.Add(RoamerType.cooldown);
            }

            if(roamerLevel >= 5)
            {
                if (GM.player.GetFeature(Feature.artifacts).unlocked == true)
                {
                    options.Add(RoamerType.artifactCharge);
                }
                options.Add(RoamerType.newEvent);
            }

            if(roamerLevel >= 6)
            {
                if (GM.player.GetFeature(Feature.expedition).unlocked == true)
                {
                    options.Add(RoamerType.exped);
                }
                // Materials, status effects and consumables get two tickets each, doubling their
                // weight against single-entry types of the same band.
                for(int i = 0; i < 2; i++)
                {
                    options.Add(RoamerType.material);
                }
            }

            if(roamerLevel >= 7)
            {
                if (GM.player.GetFeature(Feature.research).unlocked == true)
                {
                    options.Add(RoamerType.research);
                    options.Add(RoamerType.slurry);
                }
                options.Add(RoamerType.medicalTent);
            }

            if(roamerLevel >= 8)
            {
                if (GM.player.GetFeature(Feature.dungeonDiving).unlocked == true)
                {
                    options.Add(RoamerType.diver);
                }
                for (int i = 0; i < 2; i++)
                {
                    options.Add(RoamerType.statusEffect);
                }
            }

            if(roamerLevel >= 9)
            {
                for (int i = 0; i < 2; i++)
                {
                    options.Add(RoamerType.consumable);
                }
                options.Add(RoamerType.turret);
            }
            
            if(roamerLevel >= 10)
            {
                if(GM.player.GetFeature(Feature.garden).unlocked == true)
                {
                    options.Add(RoamerType.garden);
                }
                options.Add(RoamerType.equipment);
                options.Add(RoamerType.banner);
            }
            
            if(roamerLevel >= 11)
            {
                options.Add(RoamerType.particle);
            }

            if(roamerLevel >= 12)
            {
                options.Add(RoamerType.animal);
            }

            if(roamerLevel >= 13)
            {
                options.Add(RoamerType.totem);
            }

            // Adds one rez ticket per hero whose rezTimer is above 5, so the more heroes waiting
            // to revive, the likelier this type is.
            foreach(Hero h in GM.player.heroes)
            {
                if(h.rezTimer > 5)
                {
                    options.Add(RoamerType.rez);
				}
            }

            type = CustomFunx.GetRandomItemInList(options);
        }
        else
        {
            // An explicit type skips the level calculation, so roamerLevel is left as it was.
            type = whatType;

            
        }

        // Maps the type to its sprite. A type with no case here leaves the sprite from the
        // previous start in place.
        switch (type)
        {
            case RoamerType.animal:

                roamerImage.sprite = animal;
                break;
            case RoamerType.banner:
                roamerImage.sprite = banner;
                break;
            case RoamerType.combatRewards:
                roamerImage.sprite = combatRewards;
                break;
            case RoamerType.cooldown:

                roamerImage.sprite = cooldown;
                break;
            case RoamerType.artifactCharge:
                roamerImage.sprite = chargeArtifact;
                break;
            case RoamerType.buff:
                roamerImage.sprite = buff;
                break;
            case RoamerType.damage:
                roamerImage.sprite = damage;
                break;
            case RoamerType.diver:
                roamerImage.sprite = diver;
                break;
            case RoamerType.exped:
                roamerImage.sprite = cart;
                break;
            case RoamerType.exploreSpeed:
                roamerImage.sprite = exploreSpeed;
                break;
            case RoamerType.garden:
                roamerImage.sprite = garden;
                break;
            case RoamerType.HP:
                roamerImage.sprite = HP;
                break;
            case RoamerType.medicalTent:
                roamerImage.sprite = medTent;
                break;
            case RoamerType.monster:
                roamerImage.sprite = monster;
                break;
            case RoamerType.mullets:
                roamerImage.sprite = mullet;
                break;
            case RoamerType.newEvent:
                roamerImage.sprite = newEvent;
                break;
            case RoamerType.particle:
                roamerImage.sprite = particle;
                break;
            case RoamerType.research:
                roamerImage.sprite = research;
                break;
            case RoamerType.treasure:
                roamerImage.sprite = treasure;
                break;
            case RoamerType.portalKnowledge:
                roamerImage.sprite = portal;
                break;
            case RoamerType.consumable:
                roamerImage.sprite = crate;
                break;
            case RoamerType.material:
                roamerImage.sprite = fang;
                break;
            case RoamerType.slurry:
                roamerImage.sprite = slurry;
                break;
            case RoamerType.statusEffect:
                roamerImage.sprite = potion;
                break;
            case RoamerType.timeMullets:
                roamerImage.sprite = timeMullets;
                break;
            case RoamerType.totem:
                roamerImage.sprite = totem;
                break;
            case RoamerType.turret:
                roamerImage.sprite = turret;
                break;
            case RoamerType.rez:
                roamerImage.sprite = rez;
                break;
            case RoamerType.equipment:
                roamerImage.sprite = equipment;
                break;
            case RoamerType.blackmithMats:
                roamerImage.sprite = blacksmith;
                break;
            case RoamerType.resupplyMinigame:
                // This icon is drawn independently of the one ClickRoamer shows in its message, so
                // the two can differ.
                int resupplyIconsLength = resupplyIcons.Length;
                roamerImage.sprite = resupplyIcons[UnityEngine.Random.Range(0, resupplyIconsLength)];
                break;
        }



        // The start point is uniform over the whole rectangle, so the icon never starts outside
        // the bounds.
        startX = UnityEngine.Random.Range(roamingXmin, roamingXmax);
        startY = UnityEngine.Random.Range(roamingYmin, roamingYmax);

        Vector3 startPos = gameObject.transform.localPosition;
        startPos.x = startX;
        startPos.y = startY;
        gameObject.transform.localPosition = startPos;

        // Each axis gets its own random speed and sign. The second call also overwrites the spin
        // set by the first.
        velocityX = NewVelocity();
        velocityY = NewVelocity();
        clicked = false;
        // Set last so Update never moves a roamer whose type, position or velocities are
        // half-initialised.
        started = true;
    }
    /// <summary>
    /// Counts the click, stops the roamer, applies the effect for the current type with roamerMod
    /// as a multiplier, and ends with one explore message unless the effect posts its own.
    /// </summary>
    public void ClickRoamer()
    {
        string message = "";
        // The icon as shown is the default message image; most cases replace it with a
        // result-specific sprite.
        Sprite damageImage = roamerImage.sprite;
        Party mainParty = GM.heroMgr.GetParty(Activities.adventure);
        // Drawn once up front from the adventure party for the buff, cooldown, damage, healing and
        // status-effect cases; the summon cases draw their own hero from
        // adventureMgr.adventureParty.
        Hero randomHero = mainParty.RandomPartyHero();
        // Generates the plot box for entry 101 on each click while that entry is still locked.
        PlotProgress tut = GM.player.GetPlotProgress(101);
        if (tut.unlocked == false)
            GM.GeneratePlotBox(tut.id, true, false, true);

        // The metric, achievement check and quest progress are counted before the effect, for
        // manual and automatic clicks alike.
        GM.player.metrics.UpdateMetric(MetricType.roamers, 1);

        GM.cheevMgr.CheckCheevProgress(100090, 0);
        GM.player.quester.ApplyQuestProgress(QuestType.clickRoamers, 1);

        // StopRoamer deactivates the object, but this method keeps running to the end; the
        // resupply case may reactivate it through StartRoamer below.
        StopRoamer();
        clicked = true;

        // The raw map level without the map-type bonus, unlike roamerLevel, so the cases that use
        // curLevel scale differently from those that use roamerLevel.
        int curLevel = GM.adventureMgr.curMap.mapLevel;
        // Set by cases that start an event instead of posting the usual message; the final
        // ExploreMessage is skipped when it is true.
        bool actionAtEnd = false;

        // Multiplier for roamer rewards; for example 1.2 makes most amounts and durations 20%
        // larger. It is not applied to the research advance or the single particle.
        double roamerMod = GM.GetGlobalModValue(GlobalModTypes.roamerBoost, true, ModType.mult);

        switch (type)
        {
            case RoamerType.animal:
                Hero animalMan = GM.adventureMgr.adventureParty.RandomPartyHero();
                message = "An animal has come to fight at your side for a bit!  " + RandGen.GetExclamation();
                // The animal, banner, turret and totem summons all use strength 0.6 × roamerMod;
                // the medical tent uses 0.1.
                CombatEffect animalSum = new CombatEffect(CombatEffectType.summonAnimal, TargetType.self, 0.6 * roamerMod, 0, 0, true, false){ effectSource = EffectSource.roamer };
                GM.combat.combatEffects.ExececuteCombatEffect(animalMan, animalSum);
                break;
            case RoamerType.artifactCharge:
                ArtifactCharger charge = GM.player.artifactory.GetRandomChargingArtifact();
                if (charge != null)
                {
                    // 120 to 180 charge scaled by roamerMod; with a mod of 1.5 that is 180 to 270.
                    float amount = (float)CustomFunx.GetRandomNumber(120, 180) * (float)roamerMod;
                    charge.Charge(amount, GM, false, false);
                    damageImage = chargeArtifact;
                    message = "One of your artifacts just got a bit of charge!  " + RandGen.GetExclamation();
                }
                else
                {
                    damageImage = nope;
                    message = "That would have charged an artifact, but you have none charging!  " + RandGen.GetInsult();
                }
                break;
            case RoamerType.banner:
                message = "You found a banner just laying around!  Erect that thing and inspire your heroes!";
                Hero bannerMan = GM.adventureMgr.adventureParty.RandomPartyHero();
                CombatEffect bannerSum = new CombatEffect(CombatEffectType.summonBanner, TargetType.self, 0.6 * roamerMod, 0, 0, true, false){ effectSource = EffectSource.roamer };
                GM.combat.combatEffects.ExececuteCombatEffect(bannerMan, bannerSum);
                break;
            case RoamerType.blackmithMats:
                // Weighted salvage pool: tiers unlock with roamerLevel and get fewer tickets as
                // they rise. At level 4 only the 6 salvage1 and 5 salvage2 tickets exist, giving
                // 6/11 and 5/11.
                List<ResourceType> blacksmithOptions = new List<ResourceType>();
                for (int i = 0; i < 6; i++)
                {
                    blacksmithOptions.Add(ResourceType.salvage1);
                }
                for (int i = 0; i < 5; i++)
                {
                    blacksmithOptions.Add(ResourceType.salvage2);
                }
                if(roamerLevel >= 5)
                {
                    for (int i = 0; i < 5; i++)
                    {
                        blacksmithOptions.Add(ResourceType.salvage3);
                    }
                }
                if(roamerLevel >= 6)
                {
                    for (int i = 0; i < 5; i++)
                    {
                        blacksmithOptions.Add(ResourceType.salvage4);
                    }
                }
                if(roamerLevel >= 7)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        blacksmithOptions.Add(ResourceType.salvage5);
                    }
                }
                if(roamerLevel >= 8)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        blacksmithOptions.Add(ResourceType.salvage6);
                    }
                }
                if(roamerLevel >= 9)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        blacksmithOptions.Add(ResourceType.salvage7);
                    }
                }
                if (roamerLevel >= 10)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        blacksmithOptions.Add(ResourceType.salvage8);
                    }
                }
                if (roamerLevel >= 11)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        blacksmithOptions.Add(ResourceType.salvage9);
                    }
                }
                if (roamerLevel >= 12)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        blacksmithOptions.Add(ResourceType.salvage10);
                    }
                }
                if (roamerLevel >= 14)
                {
                    for (int i = 0; i < 2; i++)
                    {
                        blacksmithOptions.Add(ResourceType.salvage11);
                    }
                }
                if (roamerLevel >= 16)
                {
                    for (int i = 0; i < 2; i++)
                    {
                        blacksmithOptions.Add(ResourceType.salvage12);
                    }
                }
                if (roamerLevel >= 18)
                {
                    for (int i = 0; i < 2; i++)
                    {
                        blacksmithOptions.Add(ResourceType.salvage13);
                    }
                }
                if (roamerLevel >= 20)
                {
                    blacksmithOptions.Add(ResourceType.salvage14);
                }
                if (roamerLevel >= 22)
                {
                    blacksmithOptions.Add(ResourceType.salvage15);

                }
                ResourceType resType = blacksmithOptions[UnityEngine.Random.Range(0, blacksmithOptions.Count)];
                // The base amount is drawn from 5 to 10 + roamerLevel, then shrunk for higher
                // tiers. Example: level 8, a roll of 12 and salvage6 give 12 × 0.75 = 9 before
                // roamerMod; salvage1 and salvage2 keep the full roll.
                double resourceAmount = CustomFunx.GetRandomNumber(5, 10 + roamerLevel);
                switch (resType)
                {
                    case ResourceType.salvage3:
                        resourceAmount *= 0.95;
                        break;
                    case ResourceType.salvage4:
                        resourceAmount *= 0.90;
                        break;
                    case ResourceType.salvage5:
                        resourceAmount *= 0.80;
                        break;
                    case ResourceType.salvage6:
                        resourceAmount *= 0.75;
                        break;
                    case ResourceType.salvage7:
                        resourceAmount *= 0.70;
                        break;
                    case ResourceType.salvage8:
                        resourceAmount *= 0.60;
                        break;
                    case ResourceType.salvage9:
                        resourceAmount *= 0.55;
                        break;
                    case ResourceType.salvage10:
                        resourceAmount *= 0.50;
                        break;
                    case ResourceType.salvage11:
                        resourceAmount *= 0.45;
                        break;
                    case ResourceType.salvage12:
                        resourceAmount *= 0.35;
                        break;
                    case ResourceType.salvage13:
                        resourceAmount *= 0.30;
                        break;
                    case ResourceType.salvage14:
                        resourceAmount *= 0.25;
                        break;
                    case ResourceType.salvage15:
                        resourceAmount *= 0.20;
                        break;
                }
                Resource res = new Resource(resType, resourceAmount * roamerMod);
                // The icon is loaded from the Resources folder by the resource type's name, so
                // each salvage type needs a sprite at Icons/Resources with that exact name.
                damageImage = Resources.Load<Sprite>("Icons/Resources/" + res.type.ToString());
                message = "+ " + res.amount.ToString("n0") + " " + res.DisplayName() + ". " + RandGen.GetExclamation();
                GM.player.GainResource(res, GM, false);
                // Besides going to the player, the amount is recorded in the current map's reward
                // tally.
                GM.adventureMgr.curMap.AddToResourceRewards(res);
                break;
            case RoamerType.buff:
                // A roll under 0.15 gives the buff to the whole party through the player;
                // otherwise only the randomly drawn hero gets it.
                double deciderChance = CustomFunx.GetRandomNumber(0, 1);
                Buff bigBuff = new Buff(GlobalModTypes.random, 0, 0, 1, EffectSource.roamer, UpgradeDisplayType.xMultiplier);
                bigBuff.RandomBuff(GM, true, roamerMod);
                damageImage = CustomFunx.GetGlobalModIcon(bigBuff.buff);

                if (deciderChance < 0.15f)
                {
                    GM.player.AddBuff(bigBuff, true, GM);
                    // modAmount is a multiplier, so 1.25 is shown as 25%.
                    message = "All Heroes: +" + (bigBuff.modAmount - 1).ToString("P0") + " " + CustomFunx.GetGlobalModDescription(bigBuff.buff) + " for the next battle";
                }
                else
                {
                    randomHero.AddBuff(bigBuff, GM, false);
                    message = randomHero.name + ": " + (bigBuff.modAmount - 1).ToString("P0") + " " + CustomFunx.GetGlobalModDescription(bigBuff.buff) + " for the next battle";
                }
                break;
            case RoamerType.consumable:
                // curLevel / 2 is integer division; map level 7 passes 7 and 3.
                ItemData oldConsumable = GM.inventoryMgr.GetRandomConsumable(curLevel, curLevel / 2);
                damageImage = oldConsumable.image;
                message = "+1 - " + RandGen.GetExclamation();
                Item con = new Item(oldConsumable.id, 1);
                GM.inventoryMgr.GainItem(con, false, Feature.library, false);
                GM.adventureMgr.curMap.metrics.UpdateMetric(MetricType.usablesDropped, 1);
                break;
            case RoamerType.combatRewards:
                // Three outcomes: under 0.1 boosts combat rewards (10%), 0.1 to 0.6 boosts combat
                // mullets (50%), and the rest boosts combat ooze (40%). roamerMod raises the upper
                // ends of both the multiplier and the duration ranges.
                double rewardDeciderChance = CustomFunx.GetRandomNumber(0, 1);
                Buff rewardBoost;
                if (rewardDeciderChance < 0.1)
                {
                    rewardBoost = new Buff(GlobalModTypes.combatRewards, CustomFunx.GetRandomNumber(1.1, 1.2 * roamerMod), (float)CustomFunx.GetRandomNumber(60, 180 * roamerMod), 0, EffectSource.roamer, UpgradeDisplayType.xMultiplier);
                }
                else if (rewardDeciderChance < 0.6)
                {
                    rewardBoost = new Buff(GlobalModTypes.combatMullets, CustomFunx.GetRandomNumber(1.1, 1.25 * roamerMod), (float)CustomFunx.GetRandomNumber(75, 210 * roamerMod), 0, EffectSource.roamer, UpgradeDisplayType.xMultiplier);
                }
                else
                {
                    rewardBoost = new Buff(GlobalModTypes.combatOoze, CustomFunx.GetRandomNumber(1.1, 1.22 * roamerMod), (float)CustomFunx.GetRandomNumber(70, 200 * roamerMod), 0, EffectSource.roamer, UpgradeDisplayType.xMultiplier);
                }

                GM.player.AddBuff(rewardBoost, true, GM);
                damageImage = CustomFunx.GetGlobalModIcon(rewardBoost.buff);

                // The duration is shown in whole seconds, taken from the buff that was actually
                // built.
                message = "+" + (rewardBoost.modAmount - 1).ToString("P0") + " " + CustomFunx.GetGlobalModDescription(rewardBoost.buff) + " for " + rewardBoost.buffDuration.ToString("F0") + "s";
                break;
            case RoamerType.cooldown:
                double cooldownDeciderChance = CustomFunx.GetRandomNumber(0, 1);
                // Cooldown amount drawn from 0.05 to 0.15 × roamerMod. The party-wide branch (10%)
                // cuts it to a third, so a roll of 0.12 gives each hero about 0.04, while the
                // single-hero branch keeps all 0.12.
                double cooldownAmount = CustomFunx.GetRandomNumber(0.05, 0.15 * roamerMod);
                if (cooldownDeciderChance < 0.1)
                {
                    cooldownAmount *= 0.33;

                    foreach (Hero h in mainParty.heroes)
                    {
                        h.CooldownSkill((float)cooldownAmount, 0, false);
                        GM.exploreUI.CooldownCharacterSkills(h, cooldownAmount);
                    }
                    message = "Erbody had some skills cooled down - " + RandGen.GetExclamation();
                }
                else
                {
                    randomHero.CooldownSkill((float)cooldownAmount, 0, false);
                    GM.exploreUI.CooldownCharacterSkills(randomHero, cooldownAmount);

                    message = randomHero.name + " cooled down some skills - " + RandGen.GetExclamation();
                }
                break;
            case RoamerType.damage:
                // Damage is 15% of the hero's effective max HP times roamerMod; a 2000 HP hero
                // with a mod of 1 takes 300.
                double damageAmount = randomHero.GetEffectiveStat(Stats.maxHP, GM) * 0.15 * roamerMod;
                randomHero.TakeDamage(damageAmount, (int)DamageType.affliction, DamageSource.roamer, GM);
                damageImage = Resources.Load<Sprite>("Icons/battle/hitbubble2");
                message = randomHero.name + ": " + damageAmount.ToString("n0") + " damage. " + RandGen.GetInsult();
                break;
            case RoamerType.diver:
                // With no dive returned, the case shows the nope icon and nothing advances.
                DiveInstance dive = GM.player.dungeonDivers.GetRandomDive();
                if (dive != null)
                {
                    float newDist = (float)CustomFunx.GetRandomNumber(120, 180) * (float)roamerMod;
                    dive.AdvanceProgress(newDist, GM, false);
                    message = "You sped " + dive.hero.name + "'s dive along a little bit!  " + RandGen.GetExclamation();
                    damageImage = diver;
                }
                else
                {
                    message = "You have no divers to speed along the way!  " + RandGen.GetInsult();
                    damageImage = nope;
                }
                break;
            case RoamerType.equipment:
                // The drop comes from the current map's equipment table, at the map's effective
                // level.
                Equipment costumes = new Equipment(GM.adventureMgr.curMap.GetData().equipDrops.GetRandomDrop(), GM, Feature.adventure, GM.adventureMgr.curMap.GetEffectiveMapLevel(false));
                message = "You found a " + costumes.GetData().name + " floating around! " + RandGen.GetExclamation();
                GM.inventoryMgr.GainItem(costumes, false, Feature.library, false);
                GM.adventureMgr.curMap.metrics.UpdateMetric(MetricType.equipmentDropped, 1);

                damageImage = costumes.GetData().image;
                break;
            case RoamerType.exped:
                ExpeditionTeam team = GM.player.expeditions.GetRandomTeam();
                // Only the team's expedition is null-checked; the team returned by GetRandomTeam
                // is used directly.
                if (team.expedition != null)
                {
                    team.AdvanceExpedition((float)CustomFunx.GetRandomNumber(120, 180) * (float)roamerMod, GM);
                    damageImage = cart;
                    message = "An expedition made a bit of faster progress because you clicked on a thing!  " + RandGen.GetExclamation();
                }
                else
                {
                    damageImage = nope;
                    message = "No expeditions are current running!  What a turd sandwich!";
                }
                break;
            case RoamerType.exploreSpeed:
                // The upper end grows with roamerLevel and roamerMod; level 10 with a mod of 1
                // gives 13 to 31 seconds.
                float amnt = UnityEngine.Random.Range(13f, (21f + roamerLevel) * (float)roamerMod);
                GM.adventureMgr.CheckExploreBoost(amnt * (float)roamerMod);
                message = "+" + amnt.ToString("n0") + " seconds of faster exploring - " + RandGen.GetExclamation();
                damageImage = exploreSpeed;
                break;
            case RoamerType.garden:
                // Picks a plant index from 1 to the highest unlocked plant using the weighted
                // range, floored to a whole number.
                int plantToBoost = Convert.ToInt16(Math.Floor(CustomFunx.WeightedRange(1, GM.player.garden.highestUnlockedPlant, 2)));
                ResourceType plantType = PlantData.GetPlantData(plantToBoost).type;
                // The amount falls with the plant's index. Example: curMapLevel 10, a roll of 12
                // and plant 3 give 12 / 1.2 = 10 before roamerMod.
                double mulletsAmount = CustomFunx.GetRandomNumber(GM.player.maps.curMapLevel - 3, GM.player.maps.curMapLevel * 1.5) / (plantToBoost * 0.4) * roamerMod;
                GM.player.GainResource(plantType, mulletsAmount, GM, false, false, false);

                damageImage = Resources.Load<Sprite>("Icons/Resources/" + plantType.ToString());
                message = "+" + mulletsAmount.ToString("n0") + " - " + RandGen.GetExclamation();
                break;
            case RoamerType.HP:
                double healingDeciderChance = CustomFunx.GetRandomNumber(0, 1);
                // A roll under 0.1 heals every hero in the main party by 5 to 11%; otherwise one
                // hero gets 8 to 15%. The amount returned by RestoreHpPercent drives the UI heal
                // display.
                if (healingDeciderChance < 0.1)
                {
                    foreach (Hero h in mainParty.heroes)
                    {
                        double healAmount = h.RestoreHpPercent(CustomFunx.GetRandomNumber(0.05, 0.11) * roamerMod);
                        GM.exploreUI.HealCharacter(h, healAmount);
                    }
                    message = "All your peeps got healed some - " + RandGen.GetExclamation();
                }
                else
                {
                    double healAmount = randomHero.RestoreHpPercent(CustomFunx.GetRandomNumber(0.08, 0.15) * roamerMod);
                    GM.exploreUI.HealCharacter(randomHero, healAmount);
                    message = randomHero.name + " got some healing action - " + RandGen.GetExclamation();
                }
                damageImage = HP;
                break;
            case RoamerType.portalKnowledge:
                // The square root keeps the gain small. Example: curLevel 8 and a roll of 9 give 3
                // points.
                float amt = (float)Mathf.Round(Mathf.Sqrt((float)CustomFunx.GetRandomNumber(1, curLevel + 1) * (float)roamerMod));
                GM.player.GainResource(ResourceType.portalKnowledge, amt, GM, false, false, false);
                message = "+" + amt.ToString("n0") + " - " + RandGen.GetExclamation();

                damageImage = portal;
                break;
            case RoamerType.material:
                // The material is drawn from levels curLevel - 2 to curLevel.
                ItemData oldMat = GM.inventoryMgr.GetRandomMaterial(curLevel - 2, curLevel, roamerMod);
                damageImage = oldMat.image;
                // Convert.ToInt32 rounds to the nearest integer with ties going to the even one,
                // so 2.5 becomes 2 and 3.5 becomes 4.
                int numMats = Convert.ToInt32(CustomFunx.GetRandomNumber(1, 4) * roamerMod); ;
                message = "+" + numMats.ToString() + " - " + RandGen.GetExclamation();
                Item mat = new Item(oldMat.id, numMats);
                GM.inventoryMgr.GainItem(mat, false, Feature.library, false);
                GM.adventureMgr.curMap.metrics.UpdateMetric(MetricType.matsDropped, numMats);
                break;
            case RoamerType.medicalTent:
                message = "You found a medical tent just laying around!  " + RandGen.GetExclamation();
                damageImage = medTent;
                Hero medic = GM.adventureMgr.adventureParty.RandomPartyHero();
                CombatEffect summonMed = new CombatEffect(CombatEffectType.summonMedical, TargetType.self, 0.1 * roamerMod, 0, 0, true, false){ effectSource = EffectSource.roamer };
                GM.combat.combatEffects.ExececuteCombatEffect(medic, summonMed);
                break;
            case RoamerType.monster:
                message = "Monster fighting time!  " + RandGen.GetExclamation();
                damageImage = monster;
                // Posts its own message first, then starts an enemy event at strength 1.1 ×
                // roamerMod; actionAtEnd stops the closing message from repeating it.
                GM.adventureMgr.ExploreMessage(message, damageImage, 2);
                GM.adventureMgr.StartEvent(EventType.enemies, 1.1 * roamerMod);
                actionAtEnd = true;
                break;
            case RoamerType.mullets:

                // The reward scales with the square of (curLevel - 1), and level 1 uses 0.75
                // instead of zero. Example: curLevel 5 gives 16, and a roll of 10 gives 160 before
                // roamerMod.
                float multiplier = curLevel - 1;
                if (multiplier == 0)
                    multiplier = 0.75f;
                double m = CustomFunx.GetRandomNumber(9, 18) * Mathf.Pow(multiplier, 2) * roamerMod;
                // m is replaced by the value GainResource returns, so both the map tally and the
                // message use that figure rather than the raw roll.
                m = GM.player.GainResource(ResourceType.mullets, m, GM, false, false, false);
                GM.adventureMgr.curMap.AddToResourceRewards(new Resource(ResourceType.mullets, m));

                damageImage = mullet;
                message = "+" + m.ToString("n0") + " - " + RandGen.GetExclamation();
                break;
            case RoamerType.newEvent:
                // No message is built here; actionAtEnd skips the closing message, which would
                // otherwise be empty.
                GM.adventureMgr.StartEvent(EventType.random);
                actionAtEnd = true;
                break;
            case RoamerType.particle:
                // Always exactly one particle, unaffected by roamerMod.
                GM.player.GainResource(ResourceType.particles, 1, GM, false, false, false);
                message = "+1 - " + RandGen.GetExclamation();
                damageImage = particle;
                break;
            case RoamerType.research:
                ResearchTeam resTeam = GM.researchMgr.GetRandomCurrentResearchTeam();

                if (resTeam != null)
                {
                    // A team out of slurry gets no progress; the 120 to 180 advance is not scaled
                    // by roamerMod.
                    if (resTeam.GetTotalSlurry() > 0)
                    {
                        resTeam.AdvanceResearch((float)CustomFunx.GetRandomNumber(120, 180));
                        damageImage = research;
                        message = $"One of your projects had a sudden burst of progress!  Progressalicious!";
                    }
                    else
                    {
                        damageImage = nope;
                        message = $"A project WAS going to have a burst of progress, but the team was out of slurry!  Turds upon turds!";
                    }
                }
                else
                {
                    damageImage = nope;
                    message = $"A project WAS going to have a burst of progress, but you are not doing any research.  What are you thinking?!";
                }
                break;
            case RoamerType.resupplyMinigame:
                // On overworld and secret maps each click takes 3 × roamerMod off the resupply
                // timer, and while time remains the same roamer is restarted at a new random spot.
                // Example: 10 time left and a mod of 1 gives 7, 4, 1 and then -2, so the fourth
                // click ends it. Other map types neither change a timer nor restart.
                switch(GM.adventureMgr.curMap.mapType)
                {
                    case(MapType.overworld):
                        Overworld map = GM.adventureMgr.curMap.ConvertToOverworld();
                        map.resupplyTimeLeft -= 3 * (float)roamerMod;
                        if (map.resupplyTimeLeft > 0)
                            StartRoamer(RoamerType.resupplyMinigame);
                        break;
                    case (MapType.secret):
                        SecretMap map2 = GM.adventureMgr.curMap.ConvertToHiddenMap();
                        map2.resupplyTimeLeft -= 3 * (float)roamerMod;
                        if (map2.resupplyTimeLeft > 0)
                            StartRoamer(RoamerType.resupplyMinigame);
                        break;
                }
                // The line names a hero drawn from the adventure party, separate from randomHero.
                message = RandGen.GetResupply(GM.adventureMgr.adventureParty.RandomPartyHero().name);
                int resupplyIconsLength = resupplyIcons.Length;
                damageImage = resupplyIcons[UnityEngine.Random.Range(0, resupplyIconsLength)];
                break;
            case RoamerType.rez:
                int count = 0;
                // Every dead hero the player owns is affected, not only the party; each rezTimer
                // is divided by 1.1, so 33 becomes 30.
                foreach (Hero h in GM.player.heroes)
                {
                    if (h.status == CombatStatus.dead)
                    {
                        h.rezTimer /= 1.1f;
                        count++;
                    }
                }

                if (count > 0)
                {
                    damageImage = rez;
                    message = $"Your dead hero{CustomFunx.PluralOrNot(count)} {CustomFunx.IsOrAre(count)} a little closer to coming back to life!";
                }
                else
                {
                    damageImage = nope;
                    message = $"With no dead heroes, that roamer was pointless!  How dumb!";
                }
                break;
            case RoamerType.slurry:
                // The research unlock is checked here again because an explicitly requested slurry
                // roamer skips the pool's feature check.
                if(GM.player.GetFeature(Feature.research).unlocked == true)
                {
                    ResearchTeam team2 = CustomFunx.GetRandomItemInList(GM.player.researchLab.researchTeams);

                    // Adds 0.5% of a random team's pool cap, clamped so the pool never exceeds its
                    // cap. Example: with a cap of 1000 and 998 loaded, 5 is cut to 2.
                    float newSlurry = team2.GetPoolCap() * 0.005f * (float)roamerMod;
					if (newSlurry + team2.slurryAmount > team2.GetPoolCap())
					{
						newSlurry = team2.GetPoolCap() - team2.slurryAmount;
					}
					team2.LoadSlurry(newSlurry);

					damageImage = slurry;
                    message = $"In some werid floating bubble you found some slurry for one of your research teams!";
                }
                else
                {
					damageImage = nope;
					message = $"You found some glop floating through the air but you have no idea what to do with it";
				}
                break;
            case RoamerType.statusEffect:
                // Stack count is roamerMod × 0.8 to 1.2 × log10 of the hero's mulletude; mulletude
                // 1000 with a factor of 1 gives 3 stacks.
                float statusAmount = (float)roamerMod * UnityEngine.Random.Range(0.8f, 1.2f) * (float)Math.Log10(randomHero.GetEffectiveStat(Stats.mulletude, GM));
                // The status type comes back from the hero and picks the icon under Icons/Status
                // by name.
                StatusEffects statusType = randomHero.RandomBattleStatusEffect(true, 1, GM, statusAmount);
                damageImage = Resources.Load<Sprite>("Icons/Status/" + statusType.ToString());
                message = "+ " + statusAmount.ToString("n1") + " stacks for " + randomHero.name + ". " + RandGen.GetExclamation();
                break;
            case RoamerType.timeMullets:
                // Square root of a roll from 10 to 20 + curLevel times roamerMod, rounded;
                // curLevel 5 and a roll of 16 give 4.
                double t = Math.Round(Math.Sqrt(CustomFunx.GetRandomNumber(10, 20 + curLevel) * roamerMod));
                GM.player.GainResource(ResourceType.mulletsTime, t, GM, false, false, false);
                message = "+" + t.ToString("n0") + " - " + RandGen.GetExclamation();

                damageImage = timeMullets;
                break;
            case RoamerType.totem:
                message = "You found a discarded totem!  Conjure a new spirit into that thing and make your enemies dispair!";

                Hero totemeer = GM.adventureMgr.adventureParty.RandomPartyHero();
                CombatEffect totemSum = new CombatEffect(CombatEffectType.summonTotem, TargetType.self, 0.6 * roamerMod, 0, 0, true, false){ effectSource = EffectSource.roamer };
                GM.combat.combatEffects.ExececuteCombatEffect(totemeer, totemSum);
                break;
            case RoamerType.treasure:
                // GainRandomResource grants the resource itself and returns it, and the result is
                // then added to the map's reward tally.
                Resource resource = GM.player.GainRandomResource(GM, roamerLevel, roamerMod);
                damageImage = Resources.Load<Sprite>("Icons/Resources/" + resource.type.ToString());
                message = "+" + resource.amount.ToString("n0") + " - " + RandGen.GetExclamation();
                GM.adventureMgr.curMap.AddToResourceRewards(resource);
                break;
            case RoamerType.turret:
                message = "You found a turret you can use!  " + RandGen.GetExclamation();
                damageImage = turret;

                Hero snipah = GM.adventureMgr.adventureParty.RandomPartyHero();
                CombatEffect turretSum = new CombatEffect(CombatEffectType.summonTurret, TargetType.self, 0.6 * roamerMod, 0, 0, true, false){ effectSource = EffectSource.roamer };
                GM.combat.combatEffects.ExececuteCombatEffect(snipah, turretSum);
                break;
        }

        // Every case that leaves actionAtEnd false posts its message and image here.
        if (!actionAtEnd)
        {
            GM.adventureMgr.ExploreMessage(message, damageImage);
        }

    }
    /// <summary>
    /// Position, velocities, spin and scale are left as they are; StartRoamer replaces all except
    /// scale, and acceleration restarts from zero.
    /// </summary>
    public void StopRoamer()
    {
        acceleration = 0;
        started = false;
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Has a side effect: it rerolls the spin as well. It returns an integer speed from 100 to 249
    /// (125 to 311.25 for particle roamers) with a random sign.
    /// </summary>
    public float NewVelocity()
    {
        // The integer overload of Random.Range excludes its upper bound, so 250 is never drawn.
        rotation3 = UnityEngine.Random.Range(50, 250);
        if (CustomFunx.GetRandomNumber(0, 1) < 0.5) { rotation3 *= -1; }
        float randomVelocity = UnityEngine.Random.Range(100, 250);
        if (type == RoamerType.particle)
        {
            randomVelocity *= 1.25f;
        }
        if (CustomFunx.GetRandomNumber(0, 1) < 0.5) { randomVelocity *= -1; }

        return randomVelocity;
    }
    /// <summary>
    /// Adds acceleration × deltaTime to each axis in its current direction, growing speed
    /// magnitude; a velocity of exactly zero falls into the else branch and is pushed negative.
    /// </summary>
    public void ApplyAcceleration()
    {
        if (velocityX > 0)
        {
            velocityX += acceleration * Time.deltaTime;
        }
        else
        {
            velocityX -= acceleration * Time.deltaTime;
        }

        if (velocityY > 0)
        {
            velocityY += acceleration * Time.deltaTime;
        }
        else
        {
            velocityY -= acceleration * Time.deltaTime;
        }
    }
    /// <summary>
    /// Pulses the scale with fixed per-frame steps: x by 0.025 and y by 0.022 between about 0.82
    /// and 1.18, each flipping direction once it crosses a limit. Starting from scale 1, x flips
    /// after 8 frames, at 1.2.
    /// </summary>
    public void Wiggle()
    {
        Vector3 position = gameObject.transform.localScale;
        if (latGrow)
        {
            position.x += 0.025f;
            if (position.x > 1.18f)
            {
                latGrow = !latGrow;
            }
        }
        else
        {
            position.x -= 0.025f;
            if (position.x < 0.82f)
            {
                latGrow = !latGrow;
            }
        }

        if (vertGrow)
        {
            position.y += 0.022f;
            if (position.y > 1.18f)
            {
                vertGrow = !vertGrow;
            }
        }
        else
        {
            position.y -= 0.022f;
            if (position.y < 0.82f)
            {
                vertGrow = !vertGrow;
            }
        }

        gameObject.transform.localScale = position;
    }
}
