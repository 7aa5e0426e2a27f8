/*
 * Item and equipment config tables. ConfigItems indexes the item table by id on its first query.
 * The four equipment classes are created per bag by ConfigManager.EquipmentTable and load their
 * bag's table in the constructor. They answer by linear search, or, for combine, from a map built
 * once from fragment id to scroll ids. EquipmentConst maps quality numbers to hex colours.
 */
using System.Collections.Generic;

public class ItemStaticInfo
{
    public int internalId;
    public string ImagePath;
    public int Quality;
    public string LocName;
    public string LocDescription;
}

public class ConfigItems
{
    Dictionary<int, ItemStaticInfo> datas;

    public ItemStaticInfo GetItem(int internalId)
    {
        if (datas == null)
        {
            // Built on the first query. Rows that share an id overwrite each other, so the last
            // one wins, unlike the Find lookups elsewhere, where the first match wins.
            datas = new Dictionary<int, ItemStaticInfo>();
            foreach (ItemStaticInfo row in ConfigManager.LoadTable<ItemStaticInfo>("item"))
                datas[row.internalId] = row;
        }
        ItemStaticInfo info;
        // Null for an id that is not in the table.
        return datas.TryGetValue(internalId, out info) ? info : null;
    }
}

public class ConfigEquipmentScrollInfo
{
    public int internalId;
    public int itemID;
    public int equipmenID;
    public int sellWood;
    public int quality;

    public string QualityImagePath
    {
        // For example, quality 3 gives "Texture/Equipment/scroll_quality_3".
        get { return "Texture/Equipment/scroll_quality_" + quality; }
    }

    /// <summary>
    /// The picture of the equipment the scroll forges, which lies in the bag's own folder.
    /// </summary>
    public string ImagePath(BagType bagType)
    {
        // The bag keeps the case of its enum name here, unlike the lower-cased table name that
        // ConfigManager builds.
        return "Texture/Equipment/" + bagType + "/equipment_" + equipmenID;
    }
}

public class ConfigEquipmentScroll
{
    List<ConfigEquipmentScrollInfo> datas;

    public ConfigEquipmentScroll(string table)
    {
        // The table name already carries the bag's suffix, so each instance holds a single bag's
        // rows.
        datas = ConfigManager.LoadTable<ConfigEquipmentScrollInfo>(table);
    }

    public ConfigEquipmentScrollInfo GetData(int internalId)
    {
        return datas.Find(info => info.internalId == internalId);
    }

    public ConfigEquipmentScrollInfo GetDataByItemID(int itemId)
    {
        // The first row with that item id, or null when none has it.
        return datas.Find(info => info.itemID == itemId);
    }
}

public class ConfigEquipmentScrollChipInfo
{
    public int internalId;
    public int itemID;
    public int combineReqValue;
    public int sellWood;
    public int quality;
    public int level;
}

public class ConfigEquipmentScrollChip
{
    List<ConfigEquipmentScrollChipInfo> datas;

    public ConfigEquipmentScrollChip(string table)
    {
        datas = ConfigManager.LoadTable<ConfigEquipmentScrollChipInfo>(table);
    }

    public ConfigEquipmentScrollChipInfo GetData(int internalId)
    {
        return datas.Find(info => info.internalId == internalId);
    }

    public ConfigEquipmentScrollChipInfo GetDataByItemID(int itemId)
    {
        return datas.Find(info => info.itemID == itemId);
    }
}

/// <summary>
/// One row: a fragment (chipID) combines into a scroll (scrollID); a fragment may have several.
/// </summary>
public class ConfigEquipmentScrollCombineInfo
{
    public int chipID;
    public int scrollID;
}

public class ConfigEquipmentScrollCombine
{
    Dictionary<int, List<int>> targets = new Dictionary<int, List<int>>();

    public ConfigEquipmentScrollCombine(string table)
    {
        // Groups the rows by fragment. Scroll ids keep the table's row order, and repeated rows
        // add repeated ids.
        foreach (ConfigEquipmentScrollCombineInfo row in ConfigManager.LoadTable<ConfigEquipmentScrollCombineInfo>(table))
        {
            if (!targets.ContainsKey(row.chipID))
                targets[row.chipID] = new List<int>();
            targets[row.chipID].Add(row.scrollID);
        }
    }

    /// <summary>
    /// The scroll ids the fragment combines into, or null when it combines into none.
    /// </summary>
    public List<int> GetCombineTarget(int chipId)
    {
        List<int> list;
        // Returns the cached list itself, so a caller that changes it also changes later results.
        return targets.TryGetValue(chipId, out list) ? list : null;
    }
}

public class ConfigEquipmentMainInfo
{
    public int internalId;
    public int type;
    public int quality;
    public int heroLevelMin;
    public int tendency;
}

public class ConfigEquipmentMain
{
    List<ConfigEquipmentMainInfo> datas;

    public ConfigEquipmentMain(string table)
    {
        datas = ConfigManager.LoadTable<ConfigEquipmentMainInfo>(table);
    }

    public ConfigEquipmentMainInfo GetData(int internalId)
    {
        // The first row with that id, or null when none has it.
        return datas.Find(info => info.internalId == internalId);
    }
}

public static class EquipmentConst
{
    /// <summary>
    /// Quality 1 white, 2 green, 3 blue, 4 purple, 5 orange.
    /// </summary>
    public static readonly Dictionary<int, string> QULITY_HEX_COLOR_MAP = new Dictionary<int, string>()
    {
        { 1, "FFFFFF" },
        { 2, "3FD24B" },
        { 3, "3C9BF0" },
        { 4, "B45AF0" },
        { 5, "FFA028" }
    };
}
