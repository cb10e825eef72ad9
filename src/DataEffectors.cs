/*
 * Loads one effector database asset from Resources as a shared instance and indexes its Effector
 * list by ID. Instance loads the asset on first access and builds the index. ItemsDict rebuilds
 * the index whenever it is marked stale, missing or empty, and GetItem reads through ItemsDict.
 * RefreshDictionary forces a rebuild after Items change, and the static reference is cleared when
 * this asset is destroyed or on quit.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "DataEffectors", menuName = "DataBase/DataEffectors", order = 2)]
public class DataEffectors : ScriptableObject
{
    /// <summary>
    /// Stays false when Items was null during the last build, so ItemsDict keeps retrying the build
    /// until a list is present.
    /// </summary>
    private bool isDictionaryInitialized = false;
    private static DataEffectors _instance;
    public List<Effector> Items;

    /// <summary>
    /// Kept out of serialization, so the index is never saved into the asset and must be rebuilt
    /// from Items at runtime.
    /// </summary>
    [System.NonSerialized]
    private Dictionary<int, Effector> itemsDict;

    public static DataEffectors Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Resources.Load<DataEffectors>("DataBase/DataEffectors");

                // When the asset is absent, an empty instance is created, so callers get an object
                // with no items rather than null, and every GetItem then logs not found.
                if (_instance == null)
                {
                    Debug.LogError("Failed to load DataEffectors from Resources. Make sure the file exists at path: Resources/DataBase/DataEffectors");
                    _instance = CreateInstance<DataEffectors>();
                }

                _instance.InitializeDictionary();
            }
            return _instance;
        }
    }

    public Dictionary<int, Effector> ItemsDict
    {
        get
        {
            // An empty dictionary also counts as unbuilt, so with an empty Items list every access
            // rebuilds it again.
            if (!isDictionaryInitialized || itemsDict == null || itemsDict.Count == 0)
            {
                InitializeDictionary();
            }
            return itemsDict;
        }
    }

    private void InitializeDictionary()
    {
        if (itemsDict == null)
        {
            itemsDict = new Dictionary<int, Effector>();
        }
        else
        {
            itemsDict.Clear();
        }

        if (Items == null)
        {
            Debug.LogWarning("Items list is null");
            return;
        }

        foreach (var item in Items)
        {
            if (item != null)
            {
                // The first entry with a given ID wins: for Items with IDs 3, 5, 3 the dictionary
                // holds two entries, and the second 3 is only reported.
                if (itemsDict.ContainsKey(item.ID))
                {
                    Debug.LogWarning($"Duplicate ID found: {item.ID} for item {item.Title}");
                }
                else
                {
                    Debug.Log($"Item with ID [{item.ID}] added in Dictionary");
                    itemsDict[item.ID] = item;
                }
                Debug.Log(item.ID);
            }
        }

        isDictionaryInitialized = true;
    }

    public Effector GetItem(int ID)
    {
        // Going through ItemsDict rather than the field makes sure the index exists before the
        // lookup.
        if (ItemsDict.TryGetValue(ID, out Effector item))
        {
            Debug.Log("GetItem with ID " + ID);
            return item;
        }
        Debug.LogError($"Item with ID {ID} not found!");
        return null;
    }

    public void RefreshDictionary()
    {
        isDictionaryInitialized = false;
        InitializeDictionary();
    }

    private void OnEnable()
    {
        if (itemsDict == null)
        {
            InitializeDictionary();
        }
    }

    private void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    private void OnApplicationQuit()
    {
        _instance = null;
    }
}
