using System.Collections.Generic;

/// <summary>
/// The build's settings (defines, channels, SDK keys), read from the settings file that ships.
/// </summary>
public class SettingReader
{
    public class AdjustSetting
    {
        public bool isEnable;

        public List<string> GetNormal()
        {
            throw new System.NotImplementedException();
        }
    }

    public class ReYunSetting
    {
        public bool isEnable;

        public string GetAppToken()
        {
            throw new System.NotImplementedException();
        }
    }

    static SettingReader _instance;

    public static SettingReader Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SettingReader();
            }
            return _instance;
        }
    }

    public bool IsReady { get; private set; }

    public AdjustSetting Adjust { get; private set; }

    public ReYunSetting ReYun { get; private set; }

    public bool HasDefine(string define) { throw new System.NotImplementedException(); }
    public string GetServerChannel() { throw new System.NotImplementedException(); }
    public string GetIAPChannel() { throw new System.NotImplementedException(); }
    public string GetProductID() { throw new System.NotImplementedException(); }
    public string GetRumTag() { throw new System.NotImplementedException(); }
    public string GetVersionFlag() { throw new System.NotImplementedException(); }
    public bool AdjustEnable() { throw new System.NotImplementedException(); }
    public Dictionary<string, string> GetAdjustAndroidEvents() { throw new System.NotImplementedException(); }
    public Dictionary<string, string> GetAdjustiOSEvents() { throw new System.NotImplementedException(); }
}
