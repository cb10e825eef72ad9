/*
 * Loads one weapon database asset from Resources as a shared instance and indexes its WeaponData
 * list by ID for lookup. On first use, Instance loads the asset and builds the index, falling back
 * to an empty instance if loading fails. ItemsDict rebuilds lazily when the index is stale, null
 * or empty, and GetItem reads through it and returns null for unknown IDs. RefreshDictionary
 * reindexes after Items are edited, while OnDestroy and OnApplicationQuit drop the cached static
 * reference.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "DataWeaponDatas", menuName = "DataBase/DataWeaponDatas", order = 1)]
public class DataWeaponDatas : ScriptableObject
{
    /// <summary>
    /// Set only at the end of a build that found a non-null Items list, so a null list leaves it
    /// false.
    /// </summary>
    private bool isDictionaryInitialized = false;
    private static DataWeaponDatas _instance;
    public List<WeaponData> Items;

    [System.NonSerialized]
    private Dictionary<int, WeaponData> itemsDict;

    public static DataWeaponDatas Instance
    {
        get
        {
            if (_instance == null)
            {
                // The path is relative to a Resources folder, without the file extension.
                _instance = Resources.Load<DataWeaponDatas>("DataBase/DataWeaponDatas");

                if (_instance == null)
                {
                    Debug.LogError("Failed to load DataWeaponDatas from Resources. Make sure the file exists at path: Resources/DataBase/DataWeaponDatas");
                    _instance = CreateInstance<DataWeaponDatas>();
                }

                _instance.InitializeDictionary();
            }
            return _instance;
        }
    }

    public Dictionary<int, WeaponData> ItemsDict
    {
        get
        {
            // Treating an empty dictionary as unbuilt means an asset with no weapons is re-scanned
            // on every access.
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
            itemsDict = new Dictionary<int, WeaponData>();
        }
        else
        {
            // Clearing instead of replacing keeps any dictionary reference already returned by
            // ItemsDict in step with the rebuild.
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
                // Later duplicates are skipped, so the dictionary always maps an ID to its
                // earliest entry in Items.
                if (itemsDict.ContainsKey(item.ID))
                {
                    Debug.LogWarning($"Duplicate ID found: {item.ID} for item {item.Name}");
                }
                else
                {
                    Debug.Log($"Item with ID [{item.ID}] added in Dictionary");
                    itemsDict[item.ID] = item;
                }
                Debug.Log(item.Description);
            }
        }

        isDictionaryInitialized = true;
    }

    public WeaponData GetItem(int ID)
    {
        if (ItemsDict.TryGetValue(ID, out WeaponData item))
        {
            Debug.Log("GetItem with ID " + ID);
            return item;
        }
        Debug.LogError($"Item with ID {ID} not found!");
        // Callers must handle null, since a missing ID only logs an error.
        return null;
    }

    public void RefreshDictionary()
    {
        // Resetting first means a build that exits early on a null Items list leaves the flag
        // false, so ItemsDict retries later.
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
