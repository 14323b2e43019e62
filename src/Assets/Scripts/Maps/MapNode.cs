/*
 * Drives one world's node on the map selection screen. It looks up that world's overworld, dungeon
 * and secret maps, shows their lock and availability on the buttons, and tells the map selection
 * manager which map is picked while it animates the matching icon. The same component also serves
 * tunnel and infinity-portal panels through LoadTunnelMap and LoadInfinityMap, which use their own
 * fields. selectedMap records which icon is enlarged so ShrinkCurrent knows what to shrink.
 * LoadMaps has to run before SelectMap, SetAsDefault or UpdateDefaultButton, because they read
 * overworldMap.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MapNode : MonoBehaviour
{
    public GameManager GM;
    public Transform mapNode;
    public Image destinationCirle;
    /// <summary>
    /// Updated only at the end of SelectMap, so ShrinkCurrent still sees the previously enlarged
    /// type.
    /// </summary>
    public MapType selectedMap;
    public int world;
    [Header("Map Nodes")]
    public Image overworldImage;
    private Map overworldMap;
    public Image dungeonImage;
    private Map dungeonMap;
    public Image dungeonLockImage;
    public Button dungeonButton;
    public Image secretImage;
    public Map secretMap;
    public Image secretLockImage;
    public Button secretButton;
    public AdvancedButton defaultButton;
    public Image defaultButtonImage;
    public TMP_Text defaultButtonText;
    [Header("Tunnel Page Only")]
    public Button tunnelButton;
    private Map tunnelMap;
    public Transform clearedImage;
    private Map infinityMap;
    [Header("Misc")]
    public TextMeshProUGUI worldLevelText;
    public TextMeshProUGUI worldNameText;
    public Transform notAvailableText; // Only for tunnel or infinity map panel
    /// <summary>
    /// A missing overworld hides the whole node and stops here, so the dungeon and secret lookups
    /// are only reached when an overworld exists.
    /// </summary>
    public void LoadMaps(int mapLevel)
    {
        worldLevelText.text = "World " + mapLevel;
        overworldMap = GM.player.maps.GetMap(MapType.overworld, mapLevel);
        if (overworldMap == null)
        {
            mapNode.gameObject.SetActive(false);
            return; // We are done. No need to go any further
        }
        UpdateDefaultButton();
        worldNameText.text = CustomFunx.GetWorldName(mapLevel); // We can get this here because the overworld is always unlocked
        dungeonMap = GM.player.maps.GetMap(MapType.dungeon, mapLevel);
        if (dungeonMap.unlocked == true)
        {
            dungeonLockImage.gameObject.SetActive(false);
            dungeonButton.interactable = true;
        }
        else
        {
            dungeonButton.interactable = false;
            dungeonLockImage.gameObject.SetActive(true);
            // Forgets a remembered dungeon pick once the dungeon is locked, so the SelectMap call
            // at the end can't pick it.
            if (GM.mapSelectionMgr.lastSelectedMapType == MapType.dungeon)
            {
                GM.mapSelectionMgr.lastSelectedMapType = MapType.none;
            }
        }
        secretMap = GM.player.maps.GetMap(MapType.secret, mapLevel);
        if (secretMap.unlocked == true)
        {
            secretLockImage.gameObject.SetActive(false);
            // An unlocked secret may still be unavailable: the lock icon hides, but the button
            // stays off.
            if (secretMap.GetData().currentlyAvailable == false)
            {
                secretButton.interactable = false;
            }
            else
            {
                secretButton.interactable = true;
            }
        }
        else
        {
            secretButton.interactable = false;
            secretLockImage.gameObject.SetActive(true);
            if (GM.mapSelectionMgr.lastSelectedMapType == MapType.secret)
            {
                GM.mapSelectionMgr.lastSelectedMapType = MapType.none;
            }
        }
        // Restores the last chosen type; after the resets above it can't be a locked dungeon or
        // secret.
        SelectMap((int)GM.mapSelectionMgr.lastSelectedMapType);
    }
    public void LoadTunnelMap(Map tunnel)
    {
        tunnelMap = tunnel;
        if (tunnelMap == null) // If there is no tunnel map in this slot
        {
            mapNode.gameObject.SetActive(false);
            return;
        }
        tunnelMap.GetData();
        if (tunnelMap.unlocked == false)
        {
            mapNode.gameObject.SetActive(false);
            return; // We are done. No need to go any further
        }
        mapNode.gameObject.SetActive(true);
        // Only an available tunnel is clickable and shows its cleared mark; the not-available
        // label is optional, hence the null checks.
        if (tunnelMap.data.currentlyAvailable == true)
        {
            if (notAvailableText != null)
            {
                notAvailableText.gameObject.SetActive(false);
            }
            tunnelButton.interactable = true;
            if (tunnelMap.IsComplete())
            {
                clearedImage.gameObject.SetActive(true);
            }
            else
            {
                clearedImage.gameObject.SetActive(false);
            }
        }
        else
        {
            tunnelButton.interactable = false;
            if (notAvailableText != null)
            {
                notAvailableText.gameObject.SetActive(true);
            }
        }
    }
    public void LoadInfinityMap(Map infinityPortal)
    {
        infinityMap = infinityPortal;
        worldLevelText.text = "Portal " + infinityMap.mapLevel;
        if (infinityMap.unlocked == true)
        {
            worldNameText.text = infinityMap.GetData().mapName;
            // Setting the scale to zero first makes the tween pop the circle in from nothing on
            // each load.
            destinationCirle.gameObject.transform.localScale = new Vector3(0, 0, 0);
            LeanTween.scale(destinationCirle.gameObject, new Vector3(1, 1, 1), .33f).setEase(LeanTweenType.easeInOutBounce);
            destinationCirle.sprite = Resources.Load<Sprite>("Maps/Nodes/infinity" + infinityMap.mapLevel);
        }
        else
        {
            worldNameText.text = "--Locked--";
            LeanTween.scale(destinationCirle.gameObject, new Vector3(0, 0, 0), .33f).setEase(LeanTweenType.easeInOutBounce);
        }
    }
    /// <summary>
    /// Example: picking dungeon on world 3 grows the circle with sprite Maps/Nodes/dungeon3,
    /// shrinks the old icon if the type changed, points the manager at dungeonMap and grows the
    /// dungeon icon to 1.5.
    /// </summary>
    public void SelectMap(int type)
    {
        MapType currentSelectedType = (MapType)type;
        if ((int)currentSelectedType != 0)
        {
            LeanTween.scale(destinationCirle.gameObject, new Vector3(1, 1, 1), .33f).setEase(LeanTweenType.easeInOutBounce);
            destinationCirle.sprite = Resources.Load<Sprite>("Maps/Nodes/" + currentSelectedType.ToString() + overworldMap.mapLevel);
        }
        // Must run before selectedMap changes because ShrinkCurrent reads the old value; picking
        // the same type again skips it and only regrows the icon.
        if (currentSelectedType != selectedMap)
        {
            ShrinkCurrent();
        }
        Vector3 newSize = new Vector3(1.5f, 1.5f, 1);
        switch(currentSelectedType)
        {
            case MapType.overworld:
                GM.mapSelectionMgr.selectedMap = overworldMap;
                GM.mapSelectionMgr.ShowMapDetails();
                LeanTween.scale(overworldImage.gameObject, newSize, .33f).setEase(LeanTweenType.easeInOutBounce);
                break;
            case MapType.dungeon:
                GM.mapSelectionMgr.selectedMap = dungeonMap;
                GM.mapSelectionMgr.ShowMapDetails();
                LeanTween.scale(dungeonImage.gameObject, newSize, .33f).setEase(LeanTweenType.easeInOutBounce);
                break;
            case MapType.secret:
                GM.mapSelectionMgr.selectedMap = secretMap;
                GM.mapSelectionMgr.ShowMapDetails();
                LeanTween.scale(secretImage.gameObject, newSize, .33f).setEase(LeanTweenType.easeInOutBounce);
                break;
            // Choosing none leaves the manager's selectedMap untouched and shrinks everything,
            // including the circle.
            case MapType.none:
                LeanTween.scale(destinationCirle.gameObject, new Vector3(0, 0, 0), .33f).setEase(LeanTweenType.easeInOutBounce);
                ShrinkAll();
                break;
        }
        if (GM.mapSelectionMgr.selectedMap != null)
        {
            GM.mapSelectionMgr.selectedMap.GetData();
        }
        selectedMap = currentSelectedType;
    }
    /// <summary>
    /// Keeps the drops panel if it is already showing, otherwise switches to the stats panel, then
    /// shows the tunnel's details.
    /// </summary>
    public void SelectTunnel()
    {
        GM.mapSelectionMgr.selectedMap = tunnelMap;
        if (GM.mapSelectionMgr.currentInfoPanel == GM.mapSelectionMgr.mapDropsPanel)
        {
            GM.mapSelectionMgr.SwapAddlInfoPanel(GM.mapSelectionMgr.mapDropsPanel);
        }
        else
        {
            GM.mapSelectionMgr.SwapAddlInfoPanel(GM.mapSelectionMgr.mapStatsPanel);
        }
        GM.mapSelectionMgr.ShowMapDetails();
    }
    /// <summary>
    /// Toggles this world as the default. Clicking the current default resets it to 0 and raises
    /// general alert 2; otherwise only a completed overworld becomes the default, and that alert is
    /// cleared. Example: with default 3, clicking world 3 sets 0, and clicking an incomplete world
    /// 5 changes nothing.
    /// </summary>
    public void SetAsDefault()
    {
        if (GM.player.maps.defaultOverworld == overworldMap.mapLevel)
        {
            GM.player.maps.defaultOverworld = 0;
            Debug.Log("Adding general alert 2");
            GM.overviewMgr.AddGeneralAlert(2, "You don't have a default map set!");
        }
        else if (overworldMap.IsComplete())
        {
            GM.player.maps.defaultOverworld = overworldMap.mapLevel;
            GM.overviewMgr.ClearGeneralAlert(2);
        }
        // Refreshes through the manager's mapNode reference, not this instance.
        GM.mapSelectionMgr.mapNode.UpdateDefaultButton();
    }
    public void ShrinkAll()
    {
        ShrinkCurrent();
        LeanTween.scale(destinationCirle.gameObject, new Vector3(0, 0, 0), .33f).setEase(LeanTweenType.easeInOutBounce);
    }
    /// <summary>
    /// Shrinks only the icon recorded in selectedMap, faster and with a different ease than the
    /// grow; for none it shrinks nothing.
    /// </summary>
    public void ShrinkCurrent()
    {
        Vector3 smallSize = new Vector3(1, 1, 1);
        switch(selectedMap)
        {
            case MapType.overworld:
                LeanTween.scale(overworldImage.gameObject, smallSize, .25f).setEase(LeanTweenType.easeInBounce);
                break;
            case MapType.dungeon:
                LeanTween.scale(dungeonImage.gameObject, smallSize, .25f).setEase(LeanTweenType.easeInBounce);
                break;
            case MapType.secret:
                LeanTween.scale(secretImage.gameObject, smallSize, .25f).setEase(LeanTweenType.easeInBounce);
                break;
        }
    }
    /// <summary>
    /// The button works only for a completed overworld, while its colour and label show default
    /// status on their own terms.
    /// </summary>
    public void UpdateDefaultButton()
    {
        if (overworldMap.IsComplete())
        {
            defaultButton.interactable = true;
        }
        else
        {
            defaultButton.interactable = false;
        }
        if (GM.player.maps.defaultOverworld == overworldMap.mapLevel)
        {
            defaultButtonImage.color = Color.green;
            defaultButtonText.text = "Default World";
        }
        else
        {
            defaultButtonImage.color = Color.red;
            defaultButtonText.text = "Set As Default";
        }
    }
}
