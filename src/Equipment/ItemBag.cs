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
        throw new NotImplementedException();
    }

    public List<ConsumableItemData> GetConsumableScrollItems(BagType bagType)
    {
        throw new NotImplementedException();
    }

    public List<ConsumableItemData> GetConsumableScrollChipItems(BagType bagType)
    {
        throw new NotImplementedException();
    }

    public void SellItem(int internalId, int count, Action<bool, object> callback)
    {
        throw new NotImplementedException();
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

    public void CombinScroll(BagType bagType, int chipId, int count, Action<bool, object> callback)
    {
        throw new NotImplementedException();
    }

    public bool HasUnCollectedEquipment(BagType bagType)
    {
        throw new NotImplementedException();
    }
}
