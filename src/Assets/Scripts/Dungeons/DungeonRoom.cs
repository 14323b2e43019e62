/*
 * Models one cell of a generated dungeon grid: its position, a door bitmask, how much of it the
 * player has seen, a stairs marker and the event placed in it. The generating constructors pick
 * doors using NewDungeon.CheckValidDirection, and SetRandomDungeonEvent later fills eventType from
 * a weighted pool chosen by the door layout and the MapData. During play, VisitRoom marks the cell
 * explored, updates metrics and calls VisitAdjacentRoom on each neighbour behind a door. HasDoor
 * reads the bitmask, and the shape tests, bomb targets and event rules all build on it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DungeonRoom
{
    //Logic
    public int x;
    public int y;
    public int floor;
    /// <summary>
    /// Doors are summed as a bitmask, so 13 means North, South and West (1 + 4 + 8), and 15 means
    /// all four.
    /// </summary>
    public int doors; //1=N, 2=E, 4=S, 8=W
    /// <summary>
    /// 0 = Not seen, 1=visible, 2=explored
    /// </summary>
    public int visible; //out of 2
    /// <summary>
    /// 0=not visited, 1=visited
    /// </summary>
    public int visited;
    /// <summary>
    /// Any nonzero value counts as stairs: CanUseBomb then returns no targets and
    /// SetRandomDungeonEvent assigns no event.
    /// </summary>
    public int stairs;

    //Events
    public DungeonEventType eventType;
    public int eventData;

    public int eventTriggered;
    /// <summary>
    /// The map cell can be null; IncreaseVisibility and VisitAdjacentRoom check for null before
    /// refreshing its display.
    /// </summary>
    public DungeonMapCell dungeonMapCell;
    public Coords passageDest;

    public DungeonRoom()
    {
    }

    public DungeonRoom(int x, int y, int floor, int requiredDoor, NewDungeon dungeon)
    {
        this.x = x;
        this.y = y;
        this.floor = floor;

        // With no required door, exactly one valid direction is picked at random. At least one
        // must be valid, because indexing an empty list throws.
        if (requiredDoor == 0)
        {
            var validDirects = new List<int>();

            if (dungeon.CheckValidDirection(x, y, 8, false))
                validDirects.Add(8);

            if (dungeon.CheckValidDirection(x, y, 4, false))
                validDirects.Add(4);

            if (dungeon.CheckValidDirection(x, y, 2, false))
                validDirects.Add(2);

            if (dungeon.CheckValidDirection(x, y, 1, false))
                validDirects.Add(1);

            doors += validDirects[UnityEngine.Random.Range(0, validDirects.Count)];
            // A nonzero stairs value keeps events and bomb targets away from this cell.
            stairs = -1;
        }
        else
        {
            doors += requiredDoor;

            for (int i = 0; i < 4; i++)
            {
                // Math.Pow(2, i) for i = 0..3 walks the door bits 1, 2, 4 and 8. The required door
                // is skipped so it isn't added twice.
                int databaseValue = Convert.ToInt16(Math.Pow(2, i));
                if (databaseValue == requiredDoor)
                    continue;
                // Each other valid direction is added when the draw from GetRandomNumber(0, 1) is
                // at least 0.65.
                if (CustomFunx.GetRandomNumber(0d, 1d) >= 0.65 && dungeon.CheckValidDirection(x, y, databaseValue, false))
                    doors += databaseValue;
            }
        }
    }

    public DungeonRoom(int x, int y, int doorValue)
    {
        this.x = x;
        this.y = y;
        this.floor = 0;
        doors = doorValue;
    }

    /// <summary>
    /// The guard matters because doors is a sum. Adding North (1) twice to doors = 1 would give 2,
    /// which reads as East.
    /// </summary>
    public void AddDoor(int direction)
    {
        if (!HasDoor(direction))
            doors += direction;
    }

    /// <summary>
    /// Returns the directions where a wall could be blasted open. The direction must have no door
    /// yet and pass CheckValidDirection, and the neighbour there must exist, must not be the final
    /// boss and must have no stairs. North is y + 1, South y - 1, East x + 1, West x - 1.
    /// </summary>
    public List<int> CanUseBomb(NewDungeon newDungeon)
    {
        var returnValue = new List<int>();
        if (stairs != 0)
            return returnValue;

        if (doors == 15)
            return returnValue;
        //North
        if (!HasDoor(1) && newDungeon.CheckValidDirection(x, y, 1, false))
        {
            var query = newDungeon.GetRoom(x, y + 1, floor);
            if (query != null && query.eventType != DungeonEventType.finalBoss && query.stairs == 0)
                returnValue.Add(1);
        }
        //South
        if (!HasDoor(4) && newDungeon.CheckValidDirection(x, y, 4, false))
        {
            var query = newDungeon.GetRoom(x, y - 1, floor);
            if (query != null && query.eventType != DungeonEventType.finalBoss && query.stairs == 0)
                returnValue.Add(4);
        }
        //East
        if (!HasDoor(2) && newDungeon.CheckValidDirection(x, y, 2, false))
        {
            var query = newDungeon.GetRoom(x + 1, y, floor);
            if (query != null && query.eventType != DungeonEventType.finalBoss && query.stairs == 0)
                returnValue.Add(2);
        }
        //West
        if (!HasDoor(8) && newDungeon.CheckValidDirection(x, y, 8, false))
        {
            var query = newDungeon.GetRoom(x - 1, y, floor);
            if (query != null && query.eventType != DungeonEventType.finalBoss && query.stairs == 0)
                returnValue.Add(8);
        }

        return returnValue;
    }

    /// <summary>
    /// Formats only x and y, so doors = 0 at (3,5) on any floor gives "(3,5)".
    /// </summary>
    public string Coords()
    {
        return "(" + x.ToString() + "," + y.ToString() + ")";
    }

    /// <summary>
    /// Bits are peeled from high to low by subtraction, which relies on doors staying in 0..15. For
    /// example, with doors = 13, HasDoor(2) gives 13 → 5 (drop 8) → 1 (drop 4), and 1 &lt; 2
    /// returns false. Any direction other than 2, 4 or 8 falls through to the North check.
    /// </summary>
    public bool HasDoor(int direction)
    {
        int knownValue = doors;

        if (direction == 8)
        {
            if (knownValue >= 8)
                return true;
            else
                return false;
        }
        else
        if (knownValue >= 8)
            knownValue -= 8;

        if (direction == 4)
        {
            if (knownValue >= 4)
                return true;
            else
                return false;
        }
        else
        if (knownValue >= 4)
            knownValue -= 4;

        if (direction == 2)
        {
            if (knownValue >= 2)
                return true;
            else
                return false;
        }
        else
        if (knownValue >= 2)
            knownValue -= 2;

        if (knownValue >= 1)
            return true;
        else
            return false;
    }

    public bool IsAHallway()
    {
        // 5 is North plus South and 10 is East plus West, so only straight two-door corridors
        // count.
        if (doors == 5 || doors == 10)
            return true;
        return false;
    }

    public bool IsARoom()
    {
        // A "room" here is a dead end with exactly one door.
        if (doors == 1 || doors == 2 || doors == 4 || doors == 8)
            return true;
        return false;
    }

    /// <summary>
    /// Visibility climbs 0 → 1 → 2. Only reaching exactly 2 counts the cell as visited, so calls
    /// beyond that raise visible without counting it again.
    /// </summary>
    public void IncreaseVisibility(NewDungeon newDungeon)
    {
        visible++;
        if (visible == 2)
        {
            visited++;
            newDungeon.cells_visited++;
        }

        if (dungeonMapCell != null)
            dungeonMapCell.UpdateDisplay(newDungeon.bossRevealed);
    }

    public int NumberOfDoors()
    {
        int returnValue = 0;
        if (HasDoor(1))
            returnValue++;
        if (HasDoor(2))
            returnValue++;
        if (HasDoor(4))
            returnValue++;
        if (HasDoor(8))
            returnValue++;
        return returnValue;
    }

    /// <summary>
    /// Chooses an event unless the cell has stairs or already holds the final boss or a secret
    /// passage. Single-door rooms always receive an event. Other cells skip events unless the draw
    /// is at most 0.2, 0.1 for tunnels or 0.05 for trials.
    /// </summary>
    public void SetRandomDungeonEvent(MapData data)
    {
        bool stairsLock = stairs != 0;
        if (stairsLock)
        {
            eventType = DungeonEventType.none;
            return;
        }

        bool bossLock = eventType == DungeonEventType.finalBoss || eventType == DungeonEventType.secretPassage;
        if (bossLock)
            return;

        double event_chance = 0.2;
        if (data.mapType == MapType.tunnel)
            event_chance = 0.1;
        else if (data.mapType == MapType.trial)
            event_chance = 0.05;

        bool noEvent = IsARoom() == false && CustomFunx.GetRandomNumber(0d, 1d) > event_chance;
        if (noEvent)
        {
            eventType = DungeonEventType.none;
            return;
        }

        //This probably isn't the best way to come up with events.
        var events = new List<DungeonEventType>
        {
            DungeonEventType.statue,
            DungeonEventType.orb,
            DungeonEventType.randomMapEvent,
            DungeonEventType.lair
        };

        if (data.mapType == MapType.dungeon)
        {
            events.Add(DungeonEventType.ticket);
        }
        if (data.mapLevel >= 3)
            events.Add(DungeonEventType.cursedChest);

        //Variable events
        if (data.mapType == MapType.dungeon)
        {
            if (CustomFunx.GetRandomNumber(0d, 1d) > 0.5)
            {
                //Dungeons can host resource trading
                if (data.mapLevel > 1)
                    events.Add(DungeonEventType.resourceTrader);

                //Dungeons can host equipment selling
                events.Add(DungeonEventType.equipmentVendor);

                //Dungeons can host a secret passage
                events.Add(DungeonEventType.secretPassage);

                //Dungeons can have crystals
                events.Add(DungeonEventType.crystal);

                //Dungeons can have a stranger
                events.Add(DungeonEventType.mysteryDude);
            }

        }

        //Has a chance to have a teleport
        if (data.mapType != MapType.trial && CustomFunx.GetRandomNumber(0d, 1d) > 0.66)
            events.Add(DungeonEventType.teleport);

        //Rooms have increased likelyhood of "stuff"
        if (IsARoom())
        {
            //Mini bosses
            events.Add(DungeonEventType.miniBoss);
            events.Add(DungeonEventType.miniBoss);
            events.Add(DungeonEventType.miniBoss);
            events.Add(DungeonEventType.miniBoss);

            if (data.mapType == MapType.dungeon)
            {
                //Resource Vendor
                events.Add(DungeonEventType.resourceTrader);

                //Equipment vendor
                events.Add(DungeonEventType.equipmentVendor);

                //Campsites are campaign events only
                if (CustomFunx.GetRandomNumber(0d, 1d) > 0.5)
                    events.Add(DungeonEventType.campsite);
            }

            //Sarcophagus
            events.Add(DungeonEventType.sarcophagus);
        }
        else
        {
            events.Add(DungeonEventType.distractedEnemies);
        }

        if (IsAHallway())
        {
            events.Add(DungeonEventType.trap);
        }

        // Corners, T-junctions and crossings fall here, since rooms and straight hallways are
        // excluded.
        if (IsARoom() == false && IsAHallway() == false)
        {
            events.Add(DungeonEventType.investigateNoise);
        }
        // Two doors covers both straight hallways and corners.
        if (NumberOfDoors() == 2 && data.mapType == MapType.dungeon)
        {
            events.Add(DungeonEventType.bridgeCrossing);
        }

        eventType = CustomFunx.GetRandomItemInList(events);
        if (eventType == DungeonEventType.miniBoss)
        {
            // For mini bosses, eventData carries which one was chosen.
            eventData = data.GetRandomMinibossID();
        }
    }

    /// <summary>
    /// Raises visibility only from 0 to 1, so cells already seen or explored keep their level. Boss
    /// marking runs on every call.
    /// </summary>
    public void VisitAdjacentRoom(NewDungeon currentDungeon)
    {
        if (visible == 0)
        {
            visible = 1;
            if (dungeonMapCell != null)
                dungeonMapCell.UpdateDisplay(currentDungeon.bossRevealed);
        }



        if (currentDungeon.bossRevealed && eventType == DungeonEventType.finalBoss)
            dungeonMapCell.SetAsBoss();
        if (currentDungeon.bossRoom == this)
            dungeonMapCell.SetAsBoss();
    }

    public void VisitRoom(NewDungeon dungeon, Map map, GameManager GM)
    {
        // Map and player metrics, achievement and quest progress are counted only on the first
        // visit. Player-side counts happen only in dungeon and tunnel maps.
        if (visited == 0)
        {
            dungeon.cells_visited++;

            map.metrics.UpdateMetric(MetricType.tilesExplored, 1);
            if (map.mapType == MapType.dungeon || map.mapType == MapType.tunnel)
            {
                GM.player.metrics.UpdateMetric(MetricType.tilesExplored, 1);
                GM.cheevMgr.CheckCheevProgress(1061, 0);
                GM.player.quester.ApplyQuestProgress(QuestType.dungeonTiles, 1);
            }

        }

        visited++;
        // visible is set straight to 2 rather than through IncreaseVisibility, so cells_visited is
        // counted only by the first-visit block above.
        visible = 2;

        // With intervention 6 active, the map is revealed by two RevealMap(1) calls and the
        // per-door neighbour reveal below is skipped.
        if (GM.player.interventions.IsActive(6))
        {
            dungeon.RevealMap(1);
            dungeon.RevealMap(1);
            return;
        }

        // Reveal Adjacent
        if (HasDoor(1))
            dungeon.GetRoom(1).VisitAdjacentRoom(dungeon);

        if (HasDoor(2))
            dungeon.GetRoom(2).VisitAdjacentRoom(dungeon);

        if (HasDoor(4))
            dungeon.GetRoom(4).VisitAdjacentRoom(dungeon);

        if (HasDoor(8))
            dungeon.GetRoom(8).VisitAdjacentRoom(dungeon);


    }
}
