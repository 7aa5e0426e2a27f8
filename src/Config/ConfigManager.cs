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

    public ConfigEquipmentScroll GetEquipmentScroll(BagType bagType)
    {
        throw new System.NotImplementedException();
    }

    public ConfigEquipmentScrollChip GetEquipmentScrollChip(BagType bagType)
    {
        throw new System.NotImplementedException();
    }

    public ConfigEquipmentScrollCombine GetEquipmentScrollChipCombine(BagType bagType)
    {
        throw new System.NotImplementedException();
    }

    public ConfigEquipmentMain GetEquipmentMain(BagType bagType)
    {
        throw new System.NotImplementedException();
    }
}
