using System;
using System.Collections.Generic;

public enum BagType
{
    Hero,
    DragonKnight
}

public class ConsumableItemData
{
    public int internalId;
    public int count;
}

/// <summary>
/// The player's consumable items, read from DB_Item.
/// </summary>
public class ItemBag
{
    static ItemBag _instance;

    public static ItemBag Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ItemBag();
            }
            return _instance;
        }
    }

    public int GetItemCount(int itemId)
    {
        DB.ItemData item = DB.DBManager.inst.DB_Item.Get(itemId);
        return item != null ? item.count : 0;
    }

    /// <summary>
    /// The owned items that are the bag's scrolls in the config.
    /// </summary>
    public List<ConsumableItemData> GetConsumableScrollItems(BagType bagType)
    {
        ConfigEquipmentScroll config = ConfigManager.inst.GetEquipmentScroll(bagType);
        return GetItems(itemId => config.GetDataByItemID(itemId) != null);
    }

    /// <summary>
    /// The owned items that are the bag's scroll fragments in the config.
    /// </summary>
    public List<ConsumableItemData> GetConsumableScrollChipItems(BagType bagType)
    {
        ConfigEquipmentScrollChip config = ConfigManager.inst.GetEquipmentScrollChip(bagType);
        return GetItems(itemId => config.GetDataByItemID(itemId) != null);
    }

    List<ConsumableItemData> GetItems(Predicate<int> match)
    {
        List<ConsumableItemData> list = new List<ConsumableItemData>();
        foreach (DB.ItemData item in DB.DBManager.inst.DB_Item.Items)
        {
            if (match(item.internalId))
                list.Add(new ConsumableItemData() { internalId = item.internalId, count = item.count });
        }
        return list;
    }

    /// <summary>
    /// Sells count of a scroll or fragment, named by its config id (as the sell popups pass it).
    /// </summary>
    public void SellItem(int internalId, int count, Action<bool, object> callback)
    {
        RequestManager.inst.SendRequest("item:sell", Utils.Hash("item_property_id", internalId, "count", count), callback, true);
    }
}

public class EquipmentManager
{
    static EquipmentManager _instance;

    public static EquipmentManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new EquipmentManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Combines count scrolls from the fragment with config id chipId; the reply names the scroll
    /// by config id in "item_property_id".
    /// </summary>
    public void CombinScroll(BagType bagType, int chipId, int count, Action<bool, object> callback)
    {
        RequestManager.inst.SendRequest("equipment:combineScroll", Utils.Hash("bag_type", (int)bagType, "chip_id", chipId, "count", count), callback, true);
    }

    /// <summary>
    /// True while forged equipment of the bag waits to be collected.
    /// </summary>
    public bool HasUnCollectedEquipment(BagType bagType)
    {
        return DB.DBManager.inst.GetInventory(bagType).uncollected.Count > 0;
    }
}
