using UnityEngine;

public class IAPPlatformInfo
{
    public string platform;
    public string channel;
    public string product_id;
}

public class ConfigIAPPlatform
{
    public IAPPlatformInfo Get(RuntimePlatform platform, string channel)
    {
        throw new System.NotImplementedException();
    }
}

public class ConfigIAPFakePriceInfo
{
    public string id;
    public double price;
}

public class ConfigIAPPrice
{
    public ConfigIAPFakePriceInfo Get(string payId)
    {
        throw new System.NotImplementedException();
    }
}
