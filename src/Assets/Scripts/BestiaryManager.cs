/*
 * Drives a bestiary screen: the player picks a map from a panel of unlocked maps, sees the enemies
 * of that map as slots, and opens a details panel for one enemy. ActivateTab resets the screen and
 * calls SwitchMapType, which stores currentDisplayType and makes DisplayMapEntries refill the
 * matching map list. The LoadWorld, LoadTunnel, LoadPortal and LoadTrial methods each gather enemy
 * IDs through ProcessMapData and AddEnemyID, sort them and give them to PopulateSlots.
 * LoadBeastiaryDetails fills the details panel and writes tooltip text into
 * GM.tooltipPopup.tooltips, keyed by the names of the UI objects. Awake must run first, because it
 * caches the slot arrays that the other methods index.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BestiaryManager : MonoBehaviour
{
    public GameManager GM;
    public GameObject beastiaryPanel;

    [Header("Beastiary")]
    public Transform enemyPanel;                        //UI panel that contains all the enemy slots
    public BeastiarySlot[] beastiarySlots;              //All the UI elements that contain the individual enemy slots
    public TextMeshProUGUI selectEnemyText;             //Top header text of this details screen
    public Transform familyContent;                     //All the family mode stuff
    /// <summary>
    /// Holds the map type whose list is shown; DisplayMapEntries reads it to pick the slot array,
    /// and SwitchMapType is where it is set.
    /// </summary>
    private MapType currentDisplayType = MapType.overworld;
    public Transform worldContainer;                    //UI panel that contains all the map slots - OVERWORLD ONLY
    private Image[] worldSlots;                         //The UI element names of all the overworlds
    public Transform tunnelContainer;                   //UI panel that contains all the map slots - TUNNELS ONLY
    private Image[] tunnelSlots;                        //The UI element names of all the tunnels
    public Transform portalContainer;                   //UI panel that contains all the map slots - PORTALS ONLY
    private Image[] portalSlots;                        //The UI element names of all the portals
    public Transform trialContainer;                    //UI panel that contains all the map slots - TRIALS ONLY
    public TMP_Text mapTypeText;                        //Map panel that switches maptypes
    public Transform enemyContent;                      //Centers the scrollbar for enemies

    [Header("Beastiary Details")]
    public GameObject beastiaryDetailsPanel;
    public Image beastiaryEnemyImage;                   //The image proper for the enemy selected
    public TextMeshProUGUI beastiaryEnemyDescription;   //The description for the enemy targeted

    [Header("Elements Box")]
    public TMP_Text[] elementValues;

    [Header("Special Properties Box")]
    public Image[] propertyImage;                       //The image proper for the special properties
    public TextMeshProUGUI[] propertyChance;                //The data values for the special property

    [Header("Stats Box")]
    public TextMeshProUGUI[] statRanges;                //UI elements for the stat ranges for the selected enemy

    [Header("Reward Box")]
    public TextMeshProUGUI mulletRange;                     //UI for the reward ranges for the selected enemy
    public TextMeshProUGUI XpRange;                         //UI for the reward ranges for the selected enemy

    [Header("Material Boxes")]
    public Image[] materialImage;                       //UI placeholders for enemy drops
    public TextMeshProUGUI[] materialChance;              //UI placeholders for enemy drop chances

    [Header("Skill Box Grid")]
    public Image[] skillImage;                          //List of Images for the skills used
    public TextMeshProUGUI[] skillName;                     //List of UI elements for skill names
    public TextMeshProUGUI[] skillDescription;              //List of UI elements for skill descriptions
    public TextMeshProUGUI killStatsText;                    //Display UI for Kill info

    [Header("Maps Found Images")]
    public Image overworldImage;
    public Image dungeonImage;
    public Image secretImage;
    public Image tunnelImage;
    public Image infinityImage;

    /// <summary>
    /// GetComponentsInChildren without the includeInactive flag skips inactive objects, so every
    /// enemy and map slot must be active when Awake runs, or it is missing from the cached arrays.
    /// The slot counts found here cap how many enemies and maps can be shown later.
    /// </summary>
    public void Awake()
    {
        beastiarySlots = enemyPanel.GetComponentsInChildren<BeastiarySlot>();
        worldSlots = worldContainer.GetComponentsInChildren<Image>();
        tunnelSlots = tunnelContainer.GetComponentsInChildren<Image>();
        portalSlots = portalContainer.GetComponentsInChildren<Image>();
    }


    public void ActivateTab()
    {
        // The volume comes from the player's settings, so the music swap follows the current audio
        // setting each time the tab opens.
        BGMcontroller.Instance.SwapMusic(AudioTrack.beastiary, GM.player.settings.audioVolume);
        //Start by blanking all the images for the displayed enemies
        foreach (BeastiarySlot be in beastiarySlots)
        {
            // Hides every enemy slot so that no entries from an earlier visit show until a map is
            // chosen.
            be.gameObject.SetActive(false);
        }
        //Reset the centering of EnemyContent
        Vector3 pos = enemyContent.position;
        // Setting y to 0 scrolls the content back to its start, so a new list does not open
        // partway down.
        pos.y = 0;
        enemyContent.position = pos;

        //Center the family content panel
        pos = familyContent.position;
        pos.y = 0;
        familyContent.position = pos;

        //Reset the Map Type panel to "Overworld"
        SwitchMapType(1);
    }


    /// <summary>
    /// Adds id only if the list does not already hold it, so IDs stay unique. The loop is a linear
    /// search. The same list object is changed and returned. For example, id 7 with the list [3, 7]
    /// returns [3, 7] unchanged, while id 9 gives [3, 7, 9].
    /// </summary>
    public List<int> AddEnemyID(int id, List<int> list)
    {
        foreach (int e in list)
        {
            if (e == id)
            {
                //exist
                return list;
            }
        }
        //didint exist
        list.Add(id);
        return list;
    }

    //Used when switching out maptypes
    public void DisplayMapEntries()
    {
        // The world slots are the default. The tunnel and infinity cases swap in their own arrays.
        // The trial case returns before any slot is touched, because the trial container has no
        // cached slot array.
        Image[] tempArray = worldSlots;
        switch (currentDisplayType)
        {
            case MapType.overworld:
                break;
            case MapType.tunnel:
                tempArray = tunnelSlots;
                break;
            case MapType.infinity:
                tempArray = portalSlots;
                break;
            case MapType.trial:
                return;
        }
        int listIndex = 0;
        // Map levels start at 1 and run up to highestMapAvailable. Only unlocked maps take a slot,
        // and they fill the slots in order with no gaps. For example, with maps 1 to 5 where 2 and
        // 4 are locked, slots 0, 1 and 2 show maps 1, 3 and 5.
        for (int i = 1; i <= GM.player.maps.highestMapAvailable; i++)
        {
            // The MapData is built here only for its display name; whether the map is unlocked
            // comes from the player's own Map record.
            MapData mapCurrentlyChecking = new MapData(i, currentDisplayType);
            Map m = GM.player.maps.GetMap(currentDisplayType, i);
            if (m.unlocked)
            {
                tempArray[listIndex].gameObject.SetActive(true);
                tempArray[listIndex].GetComponentInChildren<TMP_Text>().text = mapCurrentlyChecking.mapName;
                listIndex++;
            }
        }
        // Hides every slot after the last filled one, so names left from an earlier map type do
        // not linger.
        for (int k = listIndex; k < tempArray.Length; k++)
        {
            tempArray[k].gameObject.SetActive(false);
        }
    }

    //Given a mapType and an EnemyData, return a list that is just level - mapname
    public List<string> GetMapList(MapType mapType, EnemyData enemy)
    {
        // Returns entries such as "3 - mapName" for each unlocked map of the given type whose data
        // holds the enemy. Any other map type, such as trial, matches no case and gives an empty
        // list.
        List<string> returnList = new List<string>();
        //This feels bad but it works, can't create an easy "switch" thing for maps
        switch (mapType)
        {
            case MapType.overworld:
                foreach (Map map in GM.player.maps.overworlds)
                {
                    if (map.unlocked)
                    {
                        // GetData is called before data is checked for null. The null check then
                        // skips maps that still have no data, instead of calling HasEnemy on
                        // nothing.
                        map.GetData();
                        if (map.data != null && map.GetData().HasEnemy(enemy.id))
                        {
                            returnList.Add(map.mapLevel.ToString() + " - " + map.data.mapName);
                        }
                    }
                }
                break;
            case MapType.dungeon:
                foreach (Map map in GM.player.maps.dungeons)
                {
                    if (map.unlocked)
                    {
                        map.GetData();
                        if (map.data != null && map.GetData().HasEnemy(enemy.id))
                        {
                            returnList.Add(map.mapLevel.ToString() + " - " + map.data.mapName);
                        }
                    }
                }
                break;
            case MapType.secret:
                foreach (Map map in GM.player.maps.secret)
                {
                    if (map.unlocked)
                    {
                        map.GetData();
                        if (map.data != null && map.GetData().HasEnemy(enemy.id))
                        {
                            returnList.Add(map.mapLevel.ToString() + " - " + map.data.mapName);
                        }
                    }
                }
                break;
            case MapType.tunnel:
                foreach (Map map in GM.player.maps.tunnels)
                {
                    if (map.unlocked)
                    {
                        map.GetData();
                        if (map.data != null && map.GetData().HasEnemy(enemy.id))
                        {
                            returnList.Add(map.mapLevel.ToString() + " - " + map.data.mapName);
                        }
                    }
                }
                break;
            case MapType.infinity:
                foreach (Map map in GM.player.maps.infinity)
                {
                    if (map.unlocked)
                    {
                        map.GetData();
                        if (map.data != null && map.GetData().HasEnemy(enemy.id))
                        {
                            returnList.Add(map.mapLevel.ToString() + " - " + map.data.mapName);
                        }
                    }
                }
                break;
        }
        return returnList;
    }


    public void HideBeastiaryDetails()
    {
        selectEnemyText.text = "Select Enemy";
        // Hides the panel over 0.5 units of time. The last argument tells CustomFunx whether the
        // leanTween setting is on, so the hide follows the player's animation setting.
        CustomFunx.HideObject(beastiaryDetailsPanel, 0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));
    }

    /// <summary>
    /// Shows the enemies of one infinity portal level. Its steps match LoadTunnel and LoadWorld:
    /// reset the scroll, gather IDs, sort them, then fill the slots.
    /// </summary>
    public void LoadPortal(int mapLevel)
    {
        //Reset the centering of EnemyContent
        Vector3 pos = enemyContent.position;
        pos.y = 0;
        enemyContent.position = pos;

        List<int> enemyList = new List<int>();
        MapData map = new MapData(mapLevel, MapType.infinity);
        enemyList = ProcessMapData(map, enemyList);
        //sort by new ID
        enemyList.Sort();
        PopulateSlots(enemyList);
    }

    public void LoadTrial()
    {
        //Reset the centering of EnemyContent
        Vector3 pos = enemyContent.position;
        pos.y = 0;
        enemyContent.position = pos;

        List<int> enemyList = new List<int>();
        // Trials are always read at level 1, whatever trial map was clicked.
        MapData map = new MapData(1, MapType.trial);
        enemyList = ProcessMapData(map, enemyList);
        //sort by new ID
        enemyList.Sort();
        PopulateSlots(enemyList);
    }

    public void LoadTunnel(int mapLevel)
    {
        //Reset the centering of EnemyContent
        Vector3 pos = enemyContent.position;
        pos.y = 0;
        enemyContent.position = pos;

        List<int> enemyList = new List<int>();
        MapData map = new MapData(mapLevel, MapType.tunnel);
        enemyList = ProcessMapData(map, enemyList);
        //sort by new ID
        enemyList.Sort();
        PopulateSlots(enemyList);
    }

    public void LoadWorld(int mapLevel)
    {
        //Reset the centering of EnemyContent
        Vector3 pos = enemyContent.position;
        pos.y = 0;
        enemyContent.position = pos;

        // A world level merges its overworld, dungeon and secret maps into one list. AddEnemyID
        // drops any enemy found on more than one of them, so each enemy shows once.
        List<int> enemyList = new List<int>();
        MapData map = new MapData(mapLevel, MapType.overworld);
        enemyList = ProcessMapData(map, enemyList);
        map = new MapData(mapLevel, MapType.dungeon);
        enemyList = ProcessMapData(map, enemyList);
        map = new MapData(mapLevel, MapType.secret);
        enemyList = ProcessMapData(map, enemyList);
        //sort by new ID
        enemyList.Sort();
        PopulateSlots(enemyList);
    }

    //Used for loading the enemy details from clicking on a specific entry in the beastiary
    public void LoadBeastiaryDetails(EnemyData enemy)
    {
        // The panel opens first, and every field below is then rewritten. Slots that this enemy
        // does not use are hidden, so nothing from the last enemy shown stays visible.
        CustomFunx.ShowObject(beastiaryDetailsPanel, 0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));

        //placeholder loading of the image data
        beastiaryEnemyImage.sprite = Resources.Load<Sprite>("Enemies/" + enemy.id.ToString());

        //Update header images and descriptions
        selectEnemyText.text = enemy.name;
        beastiaryEnemyDescription.text = enemy.desc;

        //Element affinities
        elementValues[0].text = DisplayConversions.FormatResistanceValue(enemy.GetElementalResistanceValue(Element.air));
        elementValues[1].text = DisplayConversions.FormatResistanceValue(enemy.GetElementalResistanceValue(Element.awesome));
        elementValues[2].text = DisplayConversions.FormatResistanceValue(enemy.GetElementalResistanceValue(Element.earth));
        elementValues[3].text = DisplayConversions.FormatResistanceValue(enemy.GetElementalResistanceValue(Element.fire));
        elementValues[4].text = DisplayConversions.FormatResistanceValue(enemy.GetElementalResistanceValue(Element.holy));
        elementValues[5].text = DisplayConversions.FormatResistanceValue(enemy.GetElementalResistanceValue(Element.lightning));
        elementValues[6].text = DisplayConversions.FormatResistanceValue(enemy.GetElementalResistanceValue(Element.pizza));
        elementValues[7].text = DisplayConversions.FormatResistanceValue(enemy.GetElementalResistanceValue(Element.stupid));
        elementValues[8].text = DisplayConversions.FormatResistanceValue(enemy.GetElementalResistanceValue(Element.@void));
        elementValues[9].text = DisplayConversions.FormatResistanceValue(enemy.GetElementalResistanceValue(Element.water));

        //Skill usage
        int skillBoxIndex = 0;
        // skillId is read until the first 0, which ends the list. Each skill found fills the next
        // of the four skill boxes with its icon, name and description.
        foreach (int i in enemy.skillId)
        {
            //0 means no more skills loaded
            if (i == 0)
            {
                break;
            }
            else
            {
                SkillData s = new SkillData(i);
                skillImage[skillBoxIndex].gameObject.SetActive(true);
                skillImage[skillBoxIndex].sprite = s.icon;
                skillName[skillBoxIndex].text = s.skillName;
                skillDescription[skillBoxIndex].text = s.description;
                skillBoxIndex++;
            }
        }
        //Disable the rest
        while (skillBoxIndex < 4)
        {
            skillImage[skillBoxIndex].gameObject.SetActive(false);
            skillBoxIndex++;
        }


        //Mullet ranges    
        if (enemy.baseMulletsReward > 10)
        {
            mulletRange.text = DisplayConversions.Xmult(enemy.baseMulletsReward, 0);
        }
        else if (enemy.baseMulletsReward > 2)
        {
            mulletRange.text = DisplayConversions.Xmult(enemy.baseMulletsReward, 1);
        }
        else
        {
            mulletRange.text = DisplayConversions.Xmult(enemy.baseMulletsReward);
        }

        //XP ranges
        if (enemy.baseExpReward > 10)
        {
            XpRange.text = DisplayConversions.Xmult(enemy.baseExpReward, 0);
        }
        else if (enemy.baseExpReward > 2)
        {
            XpRange.text = DisplayConversions.Xmult(enemy.baseExpReward, 1);
        }
        else
        {
            XpRange.text = DisplayConversions.Xmult(enemy.baseExpReward);
        }

        //Drops
        int dropsIndex = 0;
        // Shows each drop until the material boxes run out, so extra drops are cut off. The chance
        // is a fraction: 0.125 becomes "12.5%".
        foreach (Drop slot in enemy.dropTable.drops)
        {
            Item temp = new Item(slot.itemID);
            materialImage[dropsIndex].gameObject.SetActive(true);
            materialImage[dropsIndex].sprite = temp.GetData().image;
            materialChance[dropsIndex].text = (slot.dropChance * 100).ToString("n1") + "%";
            // The tooltip dictionary is keyed by the name of the image object, so each material
            // image needs a unique name for its tooltip to appear.
            GM.tooltipPopup.tooltips[materialImage[dropsIndex].name] = temp.BuildItemTooltop(GM);
            dropsIndex++;
            if (dropsIndex >= materialImage.Length)
            {
                break;
            }
        }
        //clear the rest
        while (dropsIndex < materialImage.Length)
        {
            materialImage[dropsIndex].gameObject.SetActive(false);
            dropsIndex++;
        }

        //Special Bonuses

        int bonusIndex = 0;
        // The property value is shown as a whole percent: 0.05 becomes "5%". The tooltip for each
        // icon describes its bonus.
        foreach (SpecialProperty p in enemy.specialProperties)
        {
            propertyImage[bonusIndex].gameObject.SetActive(true);
            propertyImage[bonusIndex].sprite = CustomFunx.GetGlobalModIcon(p.bonus);
            propertyChance[bonusIndex].text = (p.value * 100).ToString("n0") + "%";
            GM.tooltipPopup.tooltips[propertyImage[bonusIndex].name] = CustomFunx.GetGlobalModDescription(p.bonus);
            bonusIndex++;
        }
        // Hides the property slots left over. The loop assumes there are six of them.
        while (bonusIndex < 6)
        {
            propertyImage[bonusIndex].gameObject.SetActive(false);
            bonusIndex++;
        }

        //Finding Locations
        List<string> mapTypeList = GetMapList(MapType.overworld, enemy);
        if (mapTypeList.Count > 0)
        {
            string tipString = enemy.name + " can be found in these unlocked overworlds:\n";
            foreach (string s in mapTypeList)
            {
                tipString += s + "\n";
            }
            GM.tooltipPopup.tooltips[overworldImage.name] = tipString;
        }
        else
        {
            GM.tooltipPopup.tooltips[overworldImage.name] = "Found in no overworld maps that you've unlocked!";
        }

        mapTypeList = GetMapList(MapType.dungeon, enemy);
        if (mapTypeList.Count > 0)
        {
            string tipString = enemy.name + " can be found in these dungeons:\n";
            foreach (string s in mapTypeList)
            {
                tipString += s + "\n";
            }
            GM.tooltipPopup.tooltips[dungeonImage.name] = tipString;
        }
        else
        {
            GM.tooltipPopup.tooltips[dungeonImage.name] = "Found in no dungeons that you've unlocked!";
        }


        mapTypeList = GetMapList(MapType.secret, enemy);
        if (mapTypeList.Count > 0)
        {
            string tipString = enemy.name + " can be found in these secret areas:\n";
            foreach (string s in mapTypeList)
            {
                tipString += s + "\n";
            }
            GM.tooltipPopup.tooltips[secretImage.name] = tipString;
        }
        else
        {
            GM.tooltipPopup.tooltips[secretImage.name] = "Found on no secret maps that you've unlocked!";
        }

        //Tunnel
        mapTypeList = GetMapList(MapType.tunnel, enemy);
        if (mapTypeList.Count > 0)
        {
            string tipString = enemy.name + " was found in these tunnels:\n";
            foreach (string s in mapTypeList)
            {
                tipString += s + "\n";
            }
            GM.tooltipPopup.tooltips[tunnelImage.name] = tipString;
        }
        else
        {
            GM.tooltipPopup.tooltips[tunnelImage.name] = "Found in no tunnels that you've unlocked!";
        }

        //Infinity
        mapTypeList = GetMapList(MapType.infinity, enemy);
        if (mapTypeList.Count > 0)
        {
            string tipString = enemy.name + " can be found in these infinity portals:\n";
            foreach (string s in mapTypeList)
            {
                tipString += s + "\n";
            }
            GM.tooltipPopup.tooltips[infinityImage.name] = tipString;
        }
        else
        {
            GM.tooltipPopup.tooltips[infinityImage.name] = "Found in no infinity portals that you've unlocked!";
        }

        //Base stats
        statRanges[0].text = DisplayConversions.Xmult(enemy.damage);
        statRanges[1].text = DisplayConversions.Xmult(enemy.block);
        statRanges[2].text = DisplayConversions.Xmult(enemy.maxHPmult);
        statRanges[3].text = DisplayConversions.Xmult(enemy.agiMult);
        statRanges[4].text = DisplayConversions.Xmult(enemy.atkMult);
        statRanges[5].text = DisplayConversions.Xmult(enemy.defMult);
        statRanges[6].text = DisplayConversions.Xmult(enemy.intMult);
        statRanges[7].text = DisplayConversions.Xmult(enemy.sptMult);
        statRanges[8].text = DisplayConversions.Xmult(enemy.perMult);
        statRanges[9].text = DisplayConversions.Xmult(enemy.aptMult);
        statRanges[10].text = DisplayConversions.Xmult(enemy.lukMult);
        statRanges[11].text = DisplayConversions.Xmult(enemy.mulMult);

        //kill stats
        EnemyKillInfo bei = GM.player.GetBeastiaryEntry(enemy.id, GM);
        killStatsText.text = bei.metrics.GetMetricValue(MetricType.attacks).ToString("n0") + "\n" + 
            bei.metrics.GetMetricValue(MetricType.kills).ToString("n0") + "\n" +
            bei.metrics.GetMetricValue(MetricType.overkills).ToString("n0") + "\n" +
            bei.metrics.GetMetricValue(MetricType.critsLanded).ToString("n0") + "\n" + 
            DisplayConversions.Display_KMBT(bei.metrics.GetMetricValue(MetricType.damageTaken));
    }

    //Given a list of EnemyIDs, make the array of beastiarySlots reflect that with GameObjects populated
    public void PopulateSlots(List<int> enemyList)
    {
        // index and totalActive always go up together. After the loop, totalActive is the first
        // slot to hide.
        int index = 0;
        int totalActive = 0;
        foreach (int i in enemyList)
        {
            // Stops filling slots when it reaches a null one. Returning here also skips the loop
            // that hides unused slots.
            if (beastiarySlots[index] == null)
            {
                return;
            }
            beastiarySlots[index].gameObject.SetActive(true);
            beastiarySlots[index].enemy = EnemyDB.GetEnemyData(i);
            EnemyKillInfo bei = GM.player.GetBeastiaryEntry(i, GM);
            int total = 0;
            if (bei != null)
            {
                // The kill count is read as a number and cast to int. It stays 0 when the player
                // has no entry for this enemy.
                total = (int)bei.metrics.GetMetricValue(MetricType.kills);
            }
            beastiarySlots[index].LoadSlot(total);
            index++;
            totalActive++;
        }
        for (int j = totalActive; j < beastiarySlots.Length; j++)
        {
            beastiarySlots[j].gameObject.SetActive(false);
        }
    }

    //The massive fucking method that takes mapdata and adds all enemies on it to a list of enemyIDs
    public List<int> ProcessMapData(MapData mapData, List<int> enemyList)
    {
        //capture enemy ID's
        foreach (int i in mapData.enemiesEncountered)
        {
            enemyList = AddEnemyID(i, enemyList);
        }
        foreach (int i in mapData.miniBossesEncountered)
        {
            enemyList = AddEnemyID(i, enemyList);
        }
        if (mapData.mapType == MapType.overworld)
        {
            return enemyList;
        }

        //We are processing either tunnels, portals, or dungeons
        //capture boss stuff
        foreach (int i in mapData.boss)
        {
            enemyList = AddEnemyID(i, enemyList);
            //capture minion stuff
            EnemyData eData = EnemyDB.GetEnemyData(i);
            foreach (int j in eData.minionID)
            {
                enemyList = AddEnemyID(j, enemyList);
            }
        }


        // Each entry in the rare enemy drop table is read as an enemy ID through its itemID field,
        // and not as an item.
        foreach (Drop i in mapData.rareEnemies.drops)
        {
            enemyList = AddEnemyID(i.itemID, enemyList);
        }
        return enemyList;
    }

    public void SwitchMapType(int type)
    {
        // Shows exactly one container for the four handled types. Any other value leaves the
        // containers as they are, but it is still stored below and passed on to DisplayMapEntries.
        switch ((MapType)type)
        {
            case MapType.overworld:
                worldContainer.gameObject.SetActive(true);
                tunnelContainer.gameObject.SetActive(false);
                portalContainer.gameObject.SetActive(false);
                trialContainer.gameObject.SetActive(false);
                break;
            case MapType.tunnel:
                worldContainer.gameObject.SetActive(false);
                tunnelContainer.gameObject.SetActive(true);
                portalContainer.gameObject.SetActive(false);
                trialContainer.gameObject.SetActive(false);
                break;
            case MapType.infinity:
                worldContainer.gameObject.SetActive(false);
                tunnelContainer.gameObject.SetActive(false);
                portalContainer.gameObject.SetActive(true);
                trialContainer.gameObject.SetActive(false);
                break;
            case MapType.trial:
                worldContainer.gameObject.SetActive(false);
                tunnelContainer.gameObject.SetActive(false);
                portalContainer.gameObject.SetActive(false);
                trialContainer.gameObject.SetActive(true);
                break;
        }
        // currentDisplayType must be set before DisplayMapEntries runs, because that method reads
        // it to choose which slot array to refill.
        currentDisplayType = (MapType)type;
        DisplayMapEntries();
    }
}
