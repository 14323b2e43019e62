// The game's scenes, built in code when they are loaded, in place of Unity's scene files:
// 0 "_preload" (__App with DDOL and BGMcontroller), 1 "Menu" (Menu), 2 "Game" (GameManager and each
// manager it links, each on its own GameObject). Before any Awake runs, each component gets what the
// scene file would have given it (Fill).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    public const int Preload = 0;
    public const int MainMenu = 1;
    public const int Game = 2;

    // Prefab fields ("Type.field"): the component the code takes from their instances.
    static readonly Dictionary<string, Type> Prefabs = new Dictionary<string, Type>
    {
        { "SaveLoadPage.saveGameBoxPrefab", typeof(SaveGameBox) },
        { "GameManager.plotPanelPrefab", typeof(PlotPanel) },
        { "GameManager.hintBoxPrefab", typeof(HintBox) },
        { "AdventureMgr.buffBoxPrefab", typeof(BuffBox) },
        { "AdventureMgr.exploreMessagePrefab", typeof(Fade) },
        { "AdventureMgr.ghostNinja", typeof(GhostNinja) },
        { "FortressMgr.buildingSpaceFade", typeof(Fade) },
        { "Combat.delayedEffectPrefab", typeof(DelayedEffectBox) },
        { "Combat.combatRoamer", typeof(Fade) },
        { "OverviewManager.plotButtonPrefab", typeof(PlotButtonSlot) },
        { "BattleSlot.effectPrefab", typeof(Fade) },
        { "BattleSlot.damagePrefab", typeof(Fade) },
        { "BlacksmithMgr.salvageResourcePrefab", typeof(Fade) },
        { "GardenUpgradeSlot.gardenResourcePrefab", typeof(Fade) },
        { "ComputeUpgBox.computeResourcePrefab", typeof(Fade) },
        { "CombatHelperSlot.effectPrefab", typeof(Fade) },
        { "TalentManager.plusOnePrefab", typeof(Fade) },
    };

    // Components that the code takes from the same object as a field's ("Type.field"): what else it carries.
    static readonly Dictionary<string, Type[]> Extras = new Dictionary<string, Type[]>
    {
        { "Combat.combatRoamer", new[] { typeof(Image) } },
        { "BattleSlot.effectPrefab", new[] { typeof(Image) } },
        { "Combat.enemyCombatEffectFader", new[] { typeof(Image) } },
        { "Combat.heroCombatEffectFader", new[] { typeof(Image) } },
        { "BattleSlot.zombieHand", new[] { typeof(Wiggle) } },
        { "BlacksmithMgr.doItButton", new[] { typeof(CanvasGroup) } },
        { "BlacksmithMgr.rerollImage", new[] { typeof(ImageAnimation) } },
        { "BlacksmithMgr.salvageAnimation", new[] { typeof(ImageAnimation) } },
        { "BookSlot.bookImage", new[] { typeof(Button) } },
        { "FortressMgr.superchargeButton", new[] { typeof(Button) } },
        { "FortressMgr.statusMessageText", new[] { typeof(TextMeshProUGUI) } },
        { "HeroManager.heroClassFrame", new[] { typeof(Button) } },
        { "HeroManager.heroActivity", new[] { typeof(Button) } },
        { "GardenPlotBox.OpenPanelButton", new[] { typeof(Image) } },
        { "AdventureMgr.combatStartGrower", new[] { typeof(Fade) } },
        { "AdventureMgr.exploreProgressSlider", new[] { typeof(ImageAnimation) } },
        { "BattleSlot.availableStanceImages", new[] { typeof(Button) } },
    };

    // Containers whose children the code collects ("Type.field"): the children's component and how many.
    static readonly Dictionary<string, KeyValuePair<Type, int>> Containers = new Dictionary<string, KeyValuePair<Type, int>>
    {
        { "HeaderMgr.stdResContainer1", Slots<ResourceBox>(6) },
        { "HeaderMgr.stdResContainer2", Slots<ResourceBox>(6) },
        { "OverviewManager.featureBoxesContainer", Slots<FeatureAlertBox>(18) },
        { "ForemanMgr.foremanSlotBox", Slots<ForemanSlot>(1) },
        { "ForemanMgr.trainingBoxContainer", Slots<ForemanTrainingBox>(4) },
        { "GardenMgr.gardenPlotContainer", Slots<GardenPlotBox>(1) },
        { "GardenMgr.upgradeBoxContainer", Slots<GardenUpgradeSlot>(1) },
        { "Combat.combatRewardsBoxHolder", Slots<InventorySlot>(16) },
        { "ExpeditionManager.rewardsBoxContainer", Slots<InventorySlot>(1) },
        { "ExpeditionManager.preferredTypeBox", Slots<Image>(1) },
        { "HeroManager.heroPanel", Slots<HeroManagerSlot>(40) },
        { "GameManager.upgNodeContainer", Slots<FeatureUpgradeNode>(FeatureUpgradeData.GetIdList(Feature.none).Count) },
        { "BlacksmithMgr.upgradeNodeContainer", Slots<FeatureUpgradeNode>(FeatureUpgradeData.GetIdList(Feature.blacksmith).Count) },
        { "FortressMgr.upgradeNodeContainer", Slots<FeatureUpgradeNode>(FeatureUpgradeData.GetIdList(Feature.fortress).Count) },
        { "ArtifactMgr.upgradeNodeContainer", Slots<FeatureUpgradeNode>(FeatureUpgradeData.GetIdList(Feature.artifacts).Count) },
        { "RelicMgr.upgradeNodeContainer", Slots<FeatureUpgradeNode>(FeatureUpgradeData.GetIdList(Feature.relics).Count) },
        { "PortalMaster.upgNodeContainer", Slots<PortalUpgNode>(FeatureUpgradeData.GetIdList(Feature.portalMaster).Count) },
    };

    static KeyValuePair<Type, int> Slots<T>(int count)
    {
        return new KeyValuePair<Type, int>(typeof(T), count);
    }

    // Arrays of widgets the scene fills ("Type.field"): how many the code reaches.
    static readonly Dictionary<string, int> Arrays = new Dictionary<string, int>
    {
        { "ExploreUI.heroBattleSlots", 5 },
        { "ExploreUI.miniHeroSlots", 5 },
        { "ExploreUI.enemyBattleSlots", 7 },
        { "ExploreUI.bossBattleSlots", 3 },
        { "ExploreUI.combatHelperSlots", 5 },
        { "AdventureMgr.exploreProgressSlider", 5 },
        { "AdventureMgr.eventSlider", 6 },
        { "AdventureMgr.eventImage", 6 },
        { "Fade.extraFadingImages", 1 },
        { "HintBox.arrows", 9 },
        { "HintBox.arrowLabels", 9 },
        { "BattleSlot.statusImage", 3 },
        { "BattleSlot.buffImage", 3 },
        { "BattleSlot.buffUpArrows", 3 },
        { "BattleSlot.buffDownArrows", 3 },
        { "BattleSlot.availableStanceImages", 8 },
        { "BattleSlot.skillImages", 6 },
        { "BattleSlot.cooldownOverlay", 6 },
        { "BattleSlot.skillCooldownText", 6 },
        { "FortressMgr.buildingSlots", Fortress.GetBuildingIdList().Count },
    };

    // What the scene sets on each widget of such an array or list (its index given).
    static readonly Dictionary<string, Action<UnityEngine.Component, int>> Setups = new Dictionary<string, Action<UnityEngine.Component, int>>
    {
        { "FortressMgr.buildingSlots", (slot, i) => ((BuildingSlot)slot).buildingId = Fortress.GetBuildingIdList()[i] },
        // an upgrade node's object is named after its upgrade id
        { "GameManager.upgNodeContainer", (node, i) => UpgradeNode(node, Feature.none, i) },
        { "BlacksmithMgr.upgradeNodeContainer", (node, i) => UpgradeNode(node, Feature.blacksmith, i) },
        { "FortressMgr.upgradeNodeContainer", (node, i) => UpgradeNode(node, Feature.fortress, i) },
        { "ArtifactMgr.upgradeNodeContainer", (node, i) => UpgradeNode(node, Feature.artifacts, i) },
        { "RelicMgr.upgradeNodeContainer", (node, i) => UpgradeNode(node, Feature.relics, i) },
        { "PortalMaster.upgNodeContainer", (node, i) => UpgradeNode(node, Feature.portalMaster, i) },
    };

    static void UpgradeNode(UnityEngine.Component node, Feature feature, int i)
    {
        node.gameObject.name = FeatureUpgradeData.GetIdList(feature)[i].ToString();
        if (node is FeatureUpgradeNode f)
            f.feature = feature;
        else
            ((PortalUpgNode)node).feature = feature;
    }

    // Fields the scene leaves empty (a selection made at run time).
    static readonly HashSet<string> Empty = new HashSet<string>
    {
        "RelicMgr.selectedUpgNode", "ArtifactMgr.selectedUpgNode", "DungeonDiverMgr.selectedUpgNode",
    };

    const int MaxWidgetDepth = 5;
    const int MaxPlainDepth = 7;

    static readonly Assembly GameAssembly = typeof(GameManager).Assembly;
    static readonly List<UnityEngine.Component> sceneComponents = new List<UnityEngine.Component>();
    static Transform prefabHolder;

    public static Menu menu;
    public static GameManager gameManager;

    public static void Register()
    {
        SceneManager.RegisterScene(Preload, "_preload", BuildPreload);
        SceneManager.RegisterScene(MainMenu, "Menu", BuildMenu);
        SceneManager.RegisterScene(Game, "Game", BuildGame);
    }

    static void BuildPreload()
    {
        GameObject app = new GameObject("__App", typeof(DDOL), typeof(BGMcontroller));
        Build(app.GetComponent<DDOL>(), app.GetComponent<BGMcontroller>());
    }

    static void BuildMenu()
    {
        menu = new GameObject("Menu", typeof(Menu)).GetComponent<Menu>();
        Build(menu);
    }

    // GameManager's object comes last, so that the managers' Start (which collects their slots) runs before
    // GameManager.Start sets them up, as the game expects.
    static void BuildGame()
    {
        List<UnityEngine.Component> managers = new List<UnityEngine.Component>();
        List<FieldInfo> links = new List<FieldInfo>();
        foreach (FieldInfo f in typeof(GameManager).GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            // the managers GameManager links; savedMessage is a widget
            if (!typeof(MonoBehaviour).IsAssignableFrom(f.FieldType) || f.FieldType.Assembly != GameAssembly || f.Name == "savedMessage")
                continue;
            links.Add(f);
            if (!managers.Exists(c => c.GetType() == f.FieldType))
                managers.Add(new GameObject(f.FieldType.Name).AddComponent(f.FieldType));
        }
        gameManager = new GameObject("GameManager", typeof(GameManager)).GetComponent<GameManager>();
        foreach (FieldInfo f in links)
            f.SetValue(gameManager, managers.Find(c => c.GetType() == f.FieldType));
        managers.Insert(0, gameManager);
        Build(managers.ToArray());
    }

    static void Build(params UnityEngine.Component[] components)
    {
        sceneComponents.Clear();
        sceneComponents.AddRange(components);
        GameObject holder = new GameObject("Prefabs");
        holder.SetActive(false);
        prefabHolder = holder.transform;
        foreach (UnityEngine.Component c in components)
            Fill(c, false, 0);
    }

    #region filling

    // What Unity serialises: public fields and [SerializeField] ones, not [NonSerialized], static, const or readonly.
    static bool Serialised(FieldInfo f)
    {
        if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
            return false;
        return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
    }

    static IEnumerable<FieldInfo> SerialisedFields(Type type)
    {
        for (Type t = type; t != null && t.Assembly == GameAssembly; t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (Serialised(f))
                    yield return f;
    }

    // A component of the scene (or of a prefab, which links to no scene object): each field as the scene file would have it.
    static void Fill(UnityEngine.Component c, bool inPrefab, int depth)
    {
        foreach (FieldInfo f in SerialisedFields(c.GetType()))
        {
            Type ft = f.FieldType;
            object v = f.GetValue(c);
            string key = f.DeclaringType.Name + "." + f.Name;
            if (typeof(UnityEngine.Object).IsAssignableFrom(ft))
            {
                if ((UnityEngine.Object)v != null || Empty.Contains(key))
                    continue;
                KeyValuePair<Type, int> container;
                Type prefab;
                if (ft == typeof(GameObject) && Prefabs.TryGetValue(key, out prefab))
                    f.SetValue(c, MakePrefab(key, f.Name, prefab));
                else if ((ft == typeof(GameObject) || typeof(Transform).IsAssignableFrom(ft)) && Containers.TryGetValue(key, out container))
                    f.SetValue(c, MakeContainer(c, key, f.Name, ft, container.Key, container.Value, inPrefab, depth));
                else if (ft == typeof(GameObject))
                    f.SetValue(c, AddExtras(key, Child(c, f.Name).gameObject, inPrefab, depth));
                else if (ft.Assembly == GameAssembly && sceneComponents.Exists(ft.IsInstanceOfType))
                {
                    if (!inPrefab)
                        f.SetValue(c, sceneComponents.Find(ft.IsInstanceOfType));
                }
                else if (typeof(UnityEngine.Component).IsAssignableFrom(ft))
                    f.SetValue(c, Above(c, ft) ?? Widget(c, f.Name, ft, inPrefab, depth, key));
                // art (sprites, clips, materials) is not in the project
                continue;
            }
            int count;
            if ((v == null || (v is IList l && l.Count == 0)) && Arrays.TryGetValue(key, out count))
                v = WidgetArray(c, key, f.Name, ft, count, inPrefab, depth);
            if (v == null)
                v = NewValue(ft);
            f.SetValue(c, v);
            if (v != null && IsPlain(ft))
                FillPlain(v, 1, new HashSet<object>(ReferenceEqualityComparer.Instance));
        }
    }

    // A [Serializable] plain object: null strings, lists, arrays and plain objects get default values, as Unity does.
    static void FillPlain(object o, int depth, HashSet<object> seen)
    {
        if (depth > MaxPlainDepth || !seen.Add(o))
            return;
        foreach (FieldInfo f in SerialisedFields(o.GetType()))
        {
            if (typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType))
                continue;
            object v = f.GetValue(o);
            if (v == null)
            {
                v = NewValue(f.FieldType);
                f.SetValue(o, v);
            }
            if (v != null && IsPlain(f.FieldType))
                FillPlain(v, depth + 1, seen);
        }
    }

    static bool IsPlain(Type t)
    {
        return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false)
            && (t.Assembly == GameAssembly || typeof(UnityEvent).IsAssignableFrom(t))
            && !typeof(UnityEngine.Object).IsAssignableFrom(t);
    }

    static object NewValue(Type t)
    {
        if (t == typeof(string))
            return "";
        if (t.IsArray && t.GetArrayRank() == 1)
            return Array.CreateInstance(t.GetElementType(), 0);
        if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            return Activator.CreateInstance(t);
        if (IsPlain(t) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            return Activator.CreateInstance(t, true);
        return null;
    }

    // The component on the way up that a game-typed field stands for (a slot's own panel).
    static UnityEngine.Component Above(UnityEngine.Component owner, Type ft)
    {
        if (ft.Assembly != GameAssembly)
            return null;
        MethodInfo get = typeof(GameObject).GetMethod("GetComponent", Type.EmptyTypes).MakeGenericMethod(ft);
        for (Transform t = owner.transform; t != null; t = t.parent)
        {
            UnityEngine.Component c = (UnityEngine.Component)get.Invoke(t.gameObject, null);
            if (c != null)
                return c;
        }
        return null;
    }

    static Transform Child(UnityEngine.Component owner, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(owner.transform, false);
        return go.transform;
    }

    static UnityEngine.Component Widget(UnityEngine.Component owner, string name, Type ft, bool inPrefab, int depth, string key = "")
    {
        if (ft.Assembly == GameAssembly && depth >= MaxWidgetDepth)
            return null;
        Transform child = Child(owner, name);
        AddExtras(key, child.gameObject, inPrefab, depth);
        if (typeof(Transform).IsAssignableFrom(ft) && ft != typeof(RectTransform))
            return child;
        // a button is drawn by an Image on its own object, as Unity's UI button is
        if (typeof(Button).IsAssignableFrom(ft))
            child.gameObject.AddComponent<Image>();
        UnityEngine.Component w = child.gameObject.AddComponent(Concrete(ft));
        Fill(w, inPrefab, depth + 1);
        return w;
    }

    static IList WidgetArray(UnityEngine.Component owner, string key, string name, Type ft, int count, bool inPrefab, int depth)
    {
        Type element = ft.IsArray ? ft.GetElementType() : ft.GetGenericArguments()[0];
        IList a = ft.IsArray ? Array.CreateInstance(element, count) : (IList)Activator.CreateInstance(ft);
        Action<UnityEngine.Component, int> setup;
        Setups.TryGetValue(key, out setup);
        for (int i = 0; i < count; i++)
        {
            object w = element == typeof(GameObject) ? Child(owner, name + " " + i).gameObject : (object)Widget(owner, name + " " + i, element, inPrefab, depth, key);
            if (setup != null)
                setup((UnityEngine.Component)w, i);
            if (ft.IsArray)
                a[i] = w;
            else
                a.Add(w);
        }
        return a;
    }

    static GameObject AddExtras(string key, GameObject go, bool inPrefab, int depth)
    {
        Type[] extras;
        if (Extras.TryGetValue(key, out extras))
            foreach (Type t in extras)
                Fill(go.AddComponent(t), inPrefab, depth + 1);
        return go;
    }

    static GameObject MakePrefab(string key, string name, Type component)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(prefabHolder, false);
        AddExtras(key, go, true, 0);
        Fill(go.AddComponent(component), true, 0);
        return go;
    }

    static UnityEngine.Object MakeContainer(UnityEngine.Component owner, string key, string name, Type ft, Type childType, int count, bool inPrefab, int depth)
    {
        Transform container = Child(owner, name);
        Action<UnityEngine.Component, int> setup;
        Setups.TryGetValue(key, out setup);
        for (int i = 0; i < count; i++)
        {
            GameObject go = new GameObject(childType.Name + " " + i);
            go.transform.SetParent(container, false);
            UnityEngine.Component child = go.AddComponent(childType);
            Fill(child, inPrefab, depth + 1);
            if (setup != null)
                setup(child, i);
        }
        if (ft == typeof(GameObject))
            return container.gameObject;
        return ft == typeof(RectTransform) ? container.gameObject.AddComponent<RectTransform>() : container;
    }

    static Type Concrete(Type t)
    {
        if (!t.IsAbstract)
            return t;
        if (t == typeof(TMP_Text))
            return typeof(TextMeshProUGUI);
        if (t == typeof(Graphic))
            return typeof(Image);
        if (t == typeof(Selectable))
            return typeof(Button);
        foreach (Type s in t.Assembly.GetTypes())
            if (!s.IsAbstract && t.IsAssignableFrom(s))
                return s;
        return t;
    }

    #endregion
}
