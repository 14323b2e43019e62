/*
 * Renders one cell of the dungeon map from its DungeonRoom. AssignRoom sets the tile sprite from
 * the room's doors. UpdateDisplay picks an overlay icon for stairs or the room's event, then
 * applies a visibility style from room.visible: 0 hidden, 1 adjacent, anything else visited. Last,
 * it handles the final boss. Border and vacant cells drop their room, so UpdateDisplay returns
 * early for them.
 */
using UnityEngine;
using UnityEngine.UI;

public class DungeonMapCell : MonoBehaviour
{
    public GameManager GM;

    public DungeonRoom room;
    public int y;
    public int x;

    public Image cellImage;
    public Image overlayImage;

    public void AssignRoom(DungeonRoom roomToAssign)
    {
        room = roomToAssign;
        SetDisplaySprite();
    }

    public void UpdateDisplay(bool bossRevealed)
    {
        if (room == null) { return; }

        if (room.stairs != 0)
        {
            SetEntraceSprite();
        }
        else if (room.visible == 1)
        {
            // The party bonus minus 1 is used as a probability of showing the real event icon. A
            // bonus of 1.2 gives a 0.2 chance, rolled again on every UpdateDisplay call.
            double raritySkillBonus = GM.adventureMgr.adventureParty.GetPassiveBonus(3, 2) - 1;

            if (CustomFunx.GetRandomNumber(0f, 1f) < raritySkillBonus)
            {
                overlayImage.sprite = Resources.Load<Sprite>("Icons/MapEvents/" + room.eventType);
            }
            else if (room.eventType != DungeonEventType.finalBoss)
            {
                overlayImage.sprite = Resources.Load<Sprite>("Icons/MapEvents/unknown");
            }
        }
        else if (room.eventType == DungeonEventType.none || room.eventTriggered > 0)
        {
            overlayImage.color = Color.clear;
        }
        else if (room.eventType == DungeonEventType.miniBoss)
        {
            // A mini boss shows its enemy sprite, named by the room's eventData.
            overlayImage.sprite = Resources.Load<Sprite>("Enemies/" + room.eventData);
        }
        else if (room.eventType == DungeonEventType.randomMapEvent)
        {
            overlayImage.sprite = Resources.Load<Sprite>("Icons/UI/star");
        }
        else if (room.eventType == DungeonEventType.ticket)
        {
            overlayImage.sprite = Resources.Load<Sprite>("Icons/Resources/ticket");
        }
        else
        {
            if (room.eventType != DungeonEventType.finalBoss)
            {
                overlayImage.sprite = Resources.Load<Sprite>("Icons/MapEvents/" + room.eventType);
            }
        }

        // The visibility style is applied after the overlay sprite is chosen, because it sets the
        // overlay's color.
        if (room.visible == 0)
        {
            DisplayAsHidden();
        }
        else if (room.visible == 1)
        {
            DisplayAsAdjacent();
        }
        else
        {
            DisplayAsVisited();
        }

        // An untriggered boss room overrides the sprite chosen above. SetAsBoss sets the overlay
        // white, so a revealed boss shows its skull even in a hidden cell.
        if (room.eventType == DungeonEventType.finalBoss && room.eventTriggered <= 0)
        {
            if (bossRevealed == true)
            {
                SetAsBoss();
            }
            else
            {
                overlayImage.sprite = Resources.Load<Sprite>("Icons/MapEvents/unknown");
            }
        }
    }

    public void DisplayAsAdjacent()
    {
        cellImage.color = Color.gray;

        // Adjacent rooms with something in them show the overlay as a black silhouette.
        if (room.eventType == DungeonEventType.none && room.stairs == 0)
        {
            overlayImage.color = Color.clear;
        }
        else
        {
            overlayImage.color = Color.black;
        }
    }

    public void DisplayAsHidden()
    {
        cellImage.color = Color.clear;
        overlayImage.color = Color.clear;
    }

    public void DisplayAsVisited()
    {
        cellImage.color = GM.adventureMgr.curMap.data.dungeonColor;

        // Visited rooms show the overlay only for untriggered events or stairs; clearing it
        // otherwise is left to UpdateDisplay.
        if ((room.eventTriggered == 0 && room.eventType != DungeonEventType.none) || room.stairs != 0)
        {
            overlayImage.color = Color.white;
        }
    }

    public void SetAsBorder()
    {
        // Clearing room makes later UpdateDisplay calls skip this cell.
        room = null;

        cellImage.sprite = null;
        cellImage.color = Color.clear;
        overlayImage.color = Color.clear;
    }

    public void SetAsBoss()
    {
        overlayImage.color = Color.white;
        overlayImage.sprite = Resources.Load<Sprite>("Icons/Roamers/skull");
    }

    public void SetAsVacant()
    {
        room = null;

        cellImage.color = Color.clear;
        overlayImage.color = Color.clear;
    }

    public void SetDisplaySprite()
    {
        if (room == null) 
        {
            cellImage.color = Color.black;
            return; 
        }

        cellImage.color = GM.adventureMgr.curMap.data.dungeonColor;
        // The tile sprite's resource name is the room's doors value.
        cellImage.sprite = Resources.Load<Sprite>("Maps/DungeonTiles/" + room.doors);
        overlayImage.color = Color.clear;
    }

    public void SetEntraceSprite()
    {
        overlayImage.color = Color.white;

        if (room.stairs == 1)
        {
            overlayImage.sprite = Resources.Load<Sprite>("Maps/DungeonTiles/stairsDown");
        }
        else if (room.stairs == -1)
        {
            overlayImage.sprite = Resources.Load<Sprite>("Maps/DungeonTiles/stairsUp");
        }
    }
}
