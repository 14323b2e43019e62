/*
 * Holds two kinds of component records. LoadedComponent stores an id and a grid position.
 * Component tracks how many of an id were created and destroyed, and builds its static data on
 * demand.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class LoadedComponent
{
    public int id;
    public int x;
    public int y;

    public LoadedComponent() { }

    public LoadedComponent(int id, int x, int y)
    {
        this.id = id;
        this.x = x;
        this.y = y;
    }

    public void OverWrite(int id, int x, int y)
    {
        this.id = id;
        this.x = x;
        this.y = y;
    }
}

[System.Serializable]
public class Component
{
    public int id;
    /// <summary>
    /// Created and destroyed are kept as separate running totals, and the current count is derived
    /// from them.
    /// </summary>
    [SerializeField] private int created;
    [SerializeField] private int destroyed;
    [System.NonSerialized]
    private ComponentData data;

    public Component() { }

    public Component(int id, int qty = 0)
    {
        this.id = id;
        created = qty;
    }

    public void Destroy(int amount)
    {
        destroyed += amount;
    }

    public void Gain(int amount)
    {
        created += amount;
    }

    public int GetCreated()
    {
        return created;
    }

    public int GetAmount()
    {
        // If more were destroyed than created, the amount is clamped to 0 rather than going
        // negative.
        if (destroyed > created)
        {
            return 0;
        }
        return created - destroyed;
    }

    public ComponentData GetData()
    {
        // The data is not serialized, so after loading it is rebuilt here on first access.
        if (data == null)
        {
            data = new ComponentData(id);
        }
        return data;
    }
}
