using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MapSelectionManager : MonoBehaviour
{
    public GameManager GM;

    [Header("Map Pages")]
    public CanvasGroup regularMapsPanel;
    public CanvasGroup tunnelMapsPanel;
    public MapNode mapNode;
    public MapNode[] tunnelNodes;
    public MapNode[] infinityNodes;
    public int currentWorld = 1;
    bool showingTunnels;

    [Header("Selection")]
    public Map selectedMap;
    public MapType lastSelectedMapType = MapType.overworld;

    [Header("Map Details")]
    public TMP_Text mapNameText;
    public TMP_Text mapDescText;
    public TMP_Text mapStatsText;
    public TMP_Text mapDropsText;
    public Button exploreButton;
    public CanvasGroup mapStatsPanel;
    public CanvasGroup mapDropsPanel;
    public CanvasGroup currentInfoPanel;

    [Header("Settings")]
    public Toggle autoRunOverworldToggle;
    public Toggle autoRunSecretMapsToggle;

    public void ActivateTab()
    {
        if (showingTunnels)
        {
            DisplayTunnelNodes();
        }
        else
        {
            mapNode.LoadMaps(currentWorld);
        }
        DisplayInfinityNodes();
        UpdateSettings();
        ShowMapDetails();
    }

    public void ChangeWorld(int direction)
    {
        int newWorld = currentWorld + direction;
        Map world = GM.player.maps.GetMap(MapType.overworld, newWorld);
        if (world != null && world.unlocked)
        {
            currentWorld = newWorld;
            mapNode.LoadMaps(currentWorld);
        }
    }

    public void DisplayInfinityNodes()
    {
        for (int i = 0; i < infinityNodes.Length; i++)
        {
            infinityNodes[i].LoadInfinityMap(GM.player.maps.GetMap(MapType.infinity, i + 1));
        }
    }

    public void DisplayTunnelNodes()
    {
        for (int i = 0; i < tunnelNodes.Length; i++)
        {
            tunnelNodes[i].LoadTunnelMap(GM.player.maps.GetMap(MapType.tunnel, i + 1));
        }
    }

    public void SelectInfinityPortal(int level)
    {
        selectedMap = GM.player.maps.GetMap(MapType.infinity, level);
        ShowMapDetails();
    }

    public void SetupOnStartup()
    {
        currentWorld = GM.player.maps.defaultOverworld > 0 ? GM.player.maps.defaultOverworld : 1;
        currentInfoPanel = mapStatsPanel;
        GM.TabSwitcher(mapDropsPanel, false, true);
        GM.TabSwitcher(mapStatsPanel, true, true);
        SwitchToRegularMaps();
        DisplayTunnelNodes();
        DisplayInfinityNodes();
        UpdateSettings();
    }

    public void ShowMapDetails()
    {
        if (selectedMap == null)
        {
            mapNameText.text = "";
            mapDescText.text = "Pick an area to explore";
            mapStatsText.text = "";
            mapDropsText.text = "";
            exploreButton.interactable = false;
            return;
        }

        MapData data = selectedMap.GetData();
        mapNameText.text = data.mapName;
        mapDescText.text = data.mapDesc;

        StringBuilder stats = new StringBuilder();
        stats.Append("Level: " + selectedMap.mapLevel + "\n");
        switch (selectedMap.mapType)
        {
            case MapType.overworld:
            case MapType.secret:
                stats.Append("Waves: " + data.waves + "\n");
                break;
            case MapType.dungeon:
            case MapType.tunnel:
                stats.Append("Size: " + data.max_x + " x " + data.max_y + ", " + data.floors + " floor" + CustomFunx.PluralOrNot(data.floors) + "\n");
                break;
            case MapType.infinity:
                stats.Append("Highest Battle: " + selectedMap.highestWaveCompleted + "\n");
                break;
        }
        stats.Append("Completions: " + selectedMap.metrics.GetMetricValue(MetricType.completions).ToString("n0") + "\n");
        stats.Append("Explored: " + selectedMap.explore.ToString("n1") + "\n");
        foreach (MapExploreMilestone milestone in data.milestones)
        {
            stats.Append((selectedMap.explore >= milestone.requiredExplore ? "[X] " : "[  ] ") + milestone.requiredExplore + ": " + DisplayConversions.FormatMapMilestone(milestone) + "\n");
        }
        mapStatsText.text = stats.ToString();

        StringBuilder drops = new StringBuilder();
        foreach (Drop drop in selectedMap.GetEquipmentDroptable().drops)
        {
            drops.Append(new ItemData(drop.itemID).name + "\n");
        }
        foreach (Drop drop in selectedMap.GetItemDroptable().drops)
        {
            drops.Append(new ItemData(drop.itemID).name + "\n");
        }
        mapDropsText.text = drops.ToString();

        float cooldown = 0;
        if (selectedMap.mapType == MapType.dungeon)
        {
            cooldown = selectedMap.ConvertToDungeon().cooldown;
        }
        else if (selectedMap.mapType == MapType.infinity)
        {
            cooldown = selectedMap.ConvertToInfinityPortal().cooldown;
        }
        if (cooldown > 0)
        {
            mapDescText.text += "\n\nAvailable again in " + DisplayConversions.FormatTime_D_H_M_S(cooldown, 2);
        }
        exploreButton.interactable = selectedMap.unlocked && data.currentlyAvailable && cooldown <= 0;
    }

    public void SwapAddlInfoPanel(CanvasGroup panel)
    {
        if (currentInfoPanel != null && currentInfoPanel != panel)
        {
            GM.TabSwitcher(currentInfoPanel, false, false);
        }
        currentInfoPanel = panel;
        GM.TabSwitcher(panel, true, false);
    }

    public void SwitchToRegularMaps()
    {
        showingTunnels = false;
        GM.TabSwitcher(tunnelMapsPanel, false, true);
        GM.TabSwitcher(regularMapsPanel, true, true);
        mapNode.LoadMaps(currentWorld);
        ShowMapDetails();
    }

    public void SwitchToTunnels()
    {
        showingTunnels = true;
        GM.TabSwitcher(regularMapsPanel, false, true);
        GM.TabSwitcher(tunnelMapsPanel, true, true);
        selectedMap = null;
        DisplayTunnelNodes();
        ShowMapDetails();
    }

    public void ToggleAutoRunOverworld()
    {
        GM.player.settings.ToggleSetting(SettingType.autoRunOverworld);
        UpdateSettings();
    }

    public void ToggleAutoRunSecretMaps()
    {
        GM.player.settings.ToggleSetting(SettingType.autoRunSecret);
        UpdateSettings();
    }

    public void UpdateSettings()
    {
        autoRunOverworldToggle.SetIsOnWithoutNotify(GM.player.settings.IsEnabled(SettingType.autoRunOverworld));
        autoRunSecretMapsToggle.SetIsOnWithoutNotify(GM.player.settings.IsEnabled(SettingType.autoRunSecret));
    }
}
