using System.Collections.Generic;
using UnityEngine;

public class IAPPlatformInfo
{
    public string platform;
    public string channel;
    public string product_id;
}

public class ConfigIAPPlatform
{
    private List<IAPPlatformInfo> _rows;

    /// <summary>
    /// The store product of a channel on a platform; null when it has no row.
    /// </summary>
    public IAPPlatformInfo Get(RuntimePlatform platform, string channel)
    {
        if (_rows == null)
        {
            _rows = ConfigManager.LoadTable<IAPPlatformInfo>("iap_platform");
        }
        return _rows.Find(r => r.platform == platform.ToString() && r.channel == channel);
    }
}

public class ConfigIAPFakePriceInfo
{
    public string id;
    public double price;
}

public class ConfigIAPPrice
{
    private List<ConfigIAPFakePriceInfo> _rows;

    /// <summary>
    /// The price in dollars shown for a pay id while the store lists none; null when it has no row.
    /// </summary>
    public ConfigIAPFakePriceInfo Get(string payId)
    {
        if (_rows == null)
        {
            _rows = ConfigManager.LoadTable<ConfigIAPFakePriceInfo>("iap_price");
        }
        return _rows.Find(r => r.id == payId);
    }
}
