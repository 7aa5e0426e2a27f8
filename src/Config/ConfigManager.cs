/*
 * Holds the game's config tables behind one instance created on first access, and reads each table
 * from a JSON TextAsset under Resources/Config. The fixed tables are fields created with the
 * manager and load their rows when first queried. The equipment tables are built per bag on first
 * request and cached by full table name. LoadTable logs a missing asset and returns an empty list,
 * so lookups on that table find nothing.
 */
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// The game's config tables, read from the data that ships under Resources/Config.
/// </summary>
public class ConfigManager
{
    static ConfigManager _inst;

    public static ConfigManager inst
    {
        get
        {
            // Built on first access. The example's Relaunch sets _inst to null, so the next access
            // builds a manager with empty caches.
            if (_inst == null)
            {
                _inst = new ConfigManager();
            }
            return _inst;
        }
    }

    public ConfigItems DB_Items = new ConfigItems();
    public ConfigDragonTendencyBoost DB_ConfigDragonTendencyBoost = new ConfigDragonTendencyBoost();
    public ConfigDragon DB_ConfigDragon = new ConfigDragon();
    public ConfigDragonSkillMain DB_ConfigDragonSkillMain = new ConfigDragonSkillMain();
    public ConfigDragonSkillGroup DB_ConfigDragonSkillGroup = new ConfigDragonSkillGroup();
    public ConfigIAPPlatform DB_IAPPlatform = new ConfigIAPPlatform();
    public ConfigIAPPrice DB_IAPPrice = new ConfigIAPPrice();

    /// <summary>
    /// Reads a table's rows from Resources/Config/&lt;name&gt;.json (a JSON array of rows whose keys are
    /// the row class's field names).
    /// </summary>
    public static List<T> LoadTable<T>(string name)
    {
        TextAsset asset = Resources.Load<TextAsset>("Config/" + name);
        // A missing asset is logged through D.error and gives an empty list instead of a parse.
        if (asset == null)
        {
            D.error("[Config] missing table " + name);
            return new List<T>();
        }
        // IncludeFields is needed because the row classes use public fields; with the default
        // case-sensitive matching, JSON keys must match the field names exactly.
        return JsonSerializer.Deserialize<List<T>>(asset.text, new JsonSerializerOptions { IncludeFields = true });
    }

    /// <summary>
    /// Keyed by the full table name with the bag suffix; the values are stored as object and cast
    /// back in EquipmentTable.
    /// </summary>
    Dictionary<string, object> equipmentTables = new Dictionary<string, object>();

    public ConfigEquipmentScroll GetEquipmentScroll(BagType bagType)
    {
        return EquipmentTable("equipment_scroll", bagType, table => new ConfigEquipmentScroll(table));
    }

    public ConfigEquipmentScrollChip GetEquipmentScrollChip(BagType bagType)
    {
        return EquipmentTable("equipment_scroll_chip", bagType, table => new ConfigEquipmentScrollChip(table));
    }

    public ConfigEquipmentScrollCombine GetEquipmentScrollChipCombine(BagType bagType)
    {
        return EquipmentTable("equipment_scroll_combine", bagType, table => new ConfigEquipmentScrollCombine(table));
    }

    public ConfigEquipmentMain GetEquipmentMain(BagType bagType)
    {
        return EquipmentTable("equipment_main", bagType, table => new ConfigEquipmentMain(table));
    }

    /// <summary>
    /// A bag's own equipment table, Config/&lt;name&gt;_&lt;bag&gt;.json (e.g. equipment_main_hero), read once.
    /// </summary>
    T EquipmentTable<T>(string name, BagType bagType, System.Func<string, T> create)
    {
        // The bag's enum name is lower-cased before being appended, so each bag reads its own
        // table.
        string table = name + "_" + bagType.ToString().ToLower();
        object config;
        if (!equipmentTables.TryGetValue(table, out config))
        {
            // The factory, and with it the table load in the config's constructor, runs only on a
            // cache miss.
            config = create(table);
            equipmentTables[table] = config;
        }
        // The cast holds because each name prefix comes from only one getter, which always passes
        // the same factory type.
        return (T)config;
    }
}
