/*
 * Builds and navigates a multi-floor grid dungeon stored as room[x, y, floor], where empty cells
 * are null. BuildDungeon grows each floor breadth-first from an entrance through BuildFloor. It
 * puts stairs down on a chosen room so the next floor's entrance sits at the same x and y, and
 * puts the final boss on the last floor. A second pass then assigns events and secret-passage
 * targets. cur_x, cur_y and cur_floor are the party's position, read by GetRoom,
 * CheckValidDirection and RevealMap. Ticket-purchase counters feed the Calc multipliers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class NewDungeon
{
    //Layout
    public int max_x;
    public int max_y;
    public int floors;
    public DungeonRoom[,,] room;
    public List<DungeonRoom> startingRoom = new List<DungeonRoom>(); //Room reached by the stairs on each floor
    public DungeonRoom bossRoom;
    /// <summary>
    /// Total number of rooms across all floors, summed during the build.
    /// </summary>
    public float total_cells;

    //Position
    public int cur_x;
    public int cur_y;
    public int cur_floor;

    //Progress
    public int cells_visited;
    public bool bossRevealed;
    public bool complete;
    public int ticketsEarned;
    public int ticketsSpent;
    public int totalEvents;
    public int eventSuccesses;
    public int eventFailures;

    //Ticket purchases
    public int enemyStrengthReductions;
    public int eventSuccessIncreases;
    public int eventFailIncreases;
    public int numberOfRests;
    public int wallExplodes;
    public int ticketChanceIncreases;
    public int numTeleports;
    public int randomBattleChaceReduxMovesLeft;

    //Automation
    public bool autoExplore;
    public bool exitWhenComplete;

    public NewDungeon()
    {
    }

    public double CalcEnemyPower()
    {
        // Each reduction multiplies enemy power by 0.9, so 3 reductions give 0.729.
        return Math.Pow(0.9, enemyStrengthReductions);
    }

    public double CalcEventFailReduction()
    {
        // Adds 10% per purchase in a straight line: 2 purchases give 1.2.
        return 1 + eventFailIncreases * 0.1;
    }

    public double CalcEventSuccessIncrease()
    {
        return 1 + eventSuccessIncreases * 0.1;
    }

    public double CalcTicketChanceIncrease()
    {
        // Adds 25% per purchase: 2 purchases give 1.5.
        return 1 + ticketChanceIncreases * 0.25;
    }

    /// <summary>
    /// True if a step from (x, y) in that direction stays inside the dungeon (and, if asked, lands on a room of the current floor)
    /// </summary>
    public bool CheckValidDirection(int x, int y, int direction, bool requireRoom)
    {
        switch (direction)
        {
            case Dir.north: y++; break;
            case Dir.east: x++; break;
            case Dir.south: y--; break;
            case Dir.west: x--; break;
            default: return false;
        }
        // Bounds are checked against the grid only. With requireRoom, the room test always looks
        // at cur_floor.
        if (x < 0 || y < 0 || x >= max_x || y >= max_y)
        {
            return false;
        }
        return !requireRoom || room[x, y, cur_floor] != null;
    }

    public DungeonRoom GetCurrentRoom()
    {
        return GetRoom(cur_x, cur_y, cur_floor);
    }

    public DungeonRoom GetRandomRoom(int floor)
    {
        return CustomFunx.GetRandomItemInList(GetFloorRooms(floor));
    }

    /// <summary>
    /// GetRoom(direction) gives the room next to the current one, GetRoom(x, y, floor) the room at those coordinates
    /// </summary>
    public DungeonRoom GetRoom(int xOrDirection, int y = -1, int floor = -1)
    {
        // When y is left at -1, the first argument is a direction from the current room. Any value
        // that is not one of the four directions leaves x and y unchanged, which returns the
        // current room.
        int x = xOrDirection;
        if (y == -1)
        {
            x = cur_x;
            y = cur_y;
            switch (xOrDirection)
            {
                case Dir.north: y++; break;
                case Dir.east: x++; break;
                case Dir.south: y--; break;
                case Dir.west: x--; break;
            }
        }
        if (floor == -1)
        {
            floor = cur_floor;
        }
        // Out-of-range coordinates return null instead of throwing.
        if (x < 0 || y < 0 || x >= max_x || y >= max_y || floor < 0 || floor >= floors)
        {
            return null;
        }
        return room[x, y, floor];
    }

    public void InitializeDungeon(Map map)
    {
        BuildDungeon(map.GetData());
    }

    public void InitializeTrial(Map map, MapData data, GameManager GM)
    {
        BuildDungeon(data);
    }

    /// <summary>
    /// Reveals rooms of the current floor: everything for a negative range, otherwise the rooms within that many steps of the current room
    /// </summary>
    public void RevealMap(int range)
    {
        foreach (DungeonRoom floorRoom in GetFloorRooms(cur_floor))
        {
            // A negative range raises only rooms still at visibility 0, by one step. Otherwise,
            // rooms below visibility 2 within that Manhattan distance are raised. Range 1 from
            // (2,2) reaches (2,3) and (3,2) but not (3,3).
            if (range < 0)
            {
                if (floorRoom.visible == 0)
                {
                    floorRoom.IncreaseVisibility(this);
                }
            }
            else if (floorRoom.visible < 2 && Math.Abs(floorRoom.x - cur_x) + Math.Abs(floorRoom.y - cur_y) <= range)
            {
                floorRoom.IncreaseVisibility(this);
            }
        }
    }

    public double UnvisitedRoomCount(int floor, bool asPercentage)
    {
        List<DungeonRoom> floorRooms = GetFloorRooms(floor);
        int unvisited = floorRooms.FindAll(r => r.visited == 0).Count;
        if (asPercentage)
        {
            return (double)unvisited / floorRooms.Count;
        }
        return unvisited;
    }

    void BuildDungeon(MapData data)
    {
        max_x = data.max_x;
        max_y = data.max_y;
        // A map reporting 0 floors still gets one floor.
        floors = Math.Max(1, data.floors);
        room = new DungeonRoom[max_x, max_y, floors];
        startingRoom.Clear();
        total_cells = 0;

        // The entrance cell is rolled once. Later floors take their entrance from the previous
        // floor's stairs position.
        int startX = UnityEngine.Random.Range(0, max_x);
        int startY = UnityEngine.Random.Range(0, max_y);
        for (int floor = 0; floor < floors; floor++)
        {
            // cur_floor follows the floor being built, so anything that reads it during
            // construction sees this floor. It is reset to 0 after the build.
            cur_floor = floor;
            DungeonRoom entrance = new DungeonRoom(startX, startY, floor, 0, this);
            room[startX, startY, floor] = entrance;
            startingRoom.Add(entrance);
            // The room minimum is rounded up: a 5×5 grid with a 0.4 share needs 10 rooms.
            BuildFloor(floor, Mathf.CeilToInt(max_x * max_y * data.minPercentageCellsPerFloor));

            // Rooms for which IsARoom is true and that have no stairs are preferred. Otherwise any
            // room without stairs may be chosen.
            List<DungeonRoom> candidates = GetFloorRooms(floor).FindAll(r => r.stairs == 0 && r.IsARoom());
            if (candidates.Count == 0)
            {
                candidates = GetFloorRooms(floor).FindAll(r => r.stairs == 0);
            }
            DungeonRoom end = CustomFunx.GetRandomItemInList(candidates);
            if (floor < floors - 1)
            {
                end.stairs = 1; //Stairs down - the next floor starts right below
                // The next floor's entrance is placed directly under these stairs.
                startX = end.x;
                startY = end.y;
            }
            else
            {
                end.eventType = DungeonEventType.finalBoss;
                bossRoom = end;
            }
            total_cells += GetFloorRooms(floor).Count;
        }

        // Events are set in a separate pass after every floor exists and bossRoom is known, so
        // passage targets can leave out the boss room.
        for (int floor = 0; floor < floors; floor++)
        {
            List<DungeonRoom> floorRooms = GetFloorRooms(floor);
            foreach (DungeonRoom floorRoom in floorRooms)
            {
                floorRoom.SetRandomDungeonEvent(data);
                if (floorRoom.eventType == DungeonEventType.secretPassage)
                {
                    // A passage leads to a random room on the same floor that has no stairs and is
                    // neither the boss room nor the room itself.
                    DungeonRoom dest = CustomFunx.GetRandomItemInList(floorRooms.FindAll(r => r.stairs == 0 && r != bossRoom && r != floorRoom));
                    floorRoom.passageDest = new Coords(dest.x, dest.y, dest.floor);
                }
            }
        }

        // The party starts at the first floor's entrance.
        cur_floor = 0;
        cur_x = startingRoom[0].x;
        cur_y = startingRoom[0].y;
    }

    /// <summary>
    /// Grows the floor outward from its entrance through every open door, joining doors both ways, until at least minRooms rooms exist
    /// </summary>
    void BuildFloor(int floor, int minRooms)
    {
        int maxRooms = max_x * max_y;
        Queue<DungeonRoom> open = new Queue<DungeonRoom>();
        // A breadth-first queue of rooms whose doors have not been followed yet.
        open.Enqueue(startingRoom[floor]);
        int count = 1;
        while (true)
        {
            while (open.Count > 0)
            {
                DungeonRoom current = open.Dequeue();
                foreach (int direction in new int[] { Dir.north, Dir.east, Dir.south, Dir.west })
                {
                    // Only existing doors are followed, so a room's door set decides where the
                    // floor grows.
                    if (!current.HasDoor(direction))
                    {
                        continue;
                    }
                    DungeonRoom next = GetRoom(current.x + DirX(direction), current.y + DirY(direction), floor);
                    if (next == null)
                    {
                        // A new room is created with a door facing back toward the room it was
                        // reached from, and it is queued to expand in turn.
                        next = new DungeonRoom(current.x + DirX(direction), current.y + DirY(direction), floor, Dir.OpposingDir(direction), this);
                        room[next.x, next.y, floor] = next;
                        open.Enqueue(next);
                        count++;
                    }
                    else
                    {
                        // An existing neighbour gets the matching door, so every passage works in
                        // both directions.
                        next.AddDoor(Dir.OpposingDir(direction));
                    }
                }
            }
            // Stops once the minimum is met or the grid is full, because a full grid has no free
            // cell left to open.
            if (count >= minRooms || count >= maxRooms)
            {
                return;
            }

            //Every path closed off too early - knock a new door from a random room into an empty cell
            List<DungeonRoom> edgeRooms = GetFloorRooms(floor).FindAll(r => r.stairs == 0 && FreeDirections(r).Count > 0);
            if (edgeRooms.Count == 0)
            {
                // If every room with free neighbours has stairs, those rooms are allowed too.
                edgeRooms = GetFloorRooms(floor).FindAll(r => FreeDirections(r).Count > 0);
            }
            DungeonRoom from = CustomFunx.GetRandomItemInList(edgeRooms);
            from.AddDoor(CustomFunx.GetRandomItemInList(FreeDirections(from)));
            // The room is queued again so its new door is followed on the next pass.
            open.Enqueue(from);
        }
    }

    List<int> FreeDirections(DungeonRoom from)
    {
        List<int> free = new List<int>();
        foreach (int direction in new int[] { Dir.north, Dir.east, Dir.south, Dir.west })
        {
            // A free direction must stay on the grid and lead to an empty cell, whatever doors the
            // room already has.
            if (CheckValidDirection(from.x, from.y, direction, false) && room[from.x + DirX(direction), from.y + DirY(direction), from.floor] == null)
            {
                free.Add(direction);
            }
        }
        return free;
    }

    List<DungeonRoom> GetFloorRooms(int floor)
    {
        // The list is rebuilt on every call, scanning x then y.
        List<DungeonRoom> floorRooms = new List<DungeonRoom>();
        for (int x = 0; x < max_x; x++)
        {
            for (int y = 0; y < max_y; y++)
            {
                if (room[x, y, floor] != null)
                {
                    floorRooms.Add(room[x, y, floor]);
                }
            }
        }
        return floorRooms;
    }

    static int DirX(int direction)
    {
        // East is +x and west is -x. Any other direction gives 0.
        return direction == Dir.east ? 1 : direction == Dir.west ? -1 : 0;
    }

    static int DirY(int direction)
    {
        // North is +y and south is -y, which matches CheckValidDirection and GetRoom.
        return direction == Dir.north ? 1 : direction == Dir.south ? -1 : 0;
    }
}
