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
    public ItemStaticInfo GetItem(int internalId)
    {
        throw new System.NotImplementedException();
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
        get { throw new System.NotImplementedException(); }
    }

    public string ImagePath(BagType bagType)
    {
        throw new System.NotImplementedException();
    }
}

public class ConfigEquipmentScroll
{
    public ConfigEquipmentScrollInfo GetData(int internalId)
    {
        throw new System.NotImplementedException();
    }

    public ConfigEquipmentScrollInfo GetDataByItemID(int itemId)
    {
        throw new System.NotImplementedException();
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
    public ConfigEquipmentScrollChipInfo GetDataByItemID(int itemId)
    {
        throw new System.NotImplementedException();
    }
}

public class ConfigEquipmentScrollCombine
{
    public List<int> GetCombineTarget(int chipId)
    {
        throw new System.NotImplementedException();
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
    public ConfigEquipmentMainInfo GetData(int internalId)
    {
        throw new System.NotImplementedException();
    }
}

public static class EquipmentConst
{
    public static readonly Dictionary<int, string> QULITY_HEX_COLOR_MAP = new Dictionary<int, string>();
}
