/*
 * Holds the build settings, parsed from JSON into a private SettingData. Load must run before the
 * getters are useful: until then _data is an empty SettingData with no defines and empty strings,
 * and Adjust and ReYun are null. Load deserializes with IncludeFields so that public fields are
 * filled, then exposes the adjust and reYun sections as properties. The getters read the current
 * _data directly, so a later Load replaces every value together.
 */
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// The build's settings (defines, channels, SDK keys), read from the settings file that ships
/// (Resources/Settings/settings); its field names are the JSON keys.
/// </summary>
public class SettingReader
{
    public class AdjustSetting
    {
        public bool isEnable;
        public List<string> normal = new List<string>();
        public Dictionary<string, string> androidEvents = new Dictionary<string, string>();
        public Dictionary<string, string> iosEvents = new Dictionary<string, string>();

        public List<string> GetNormal()
        {
            return normal;
        }
    }

    public class ReYunSetting
    {
        public bool isEnable;
        public string appToken = string.Empty;

        public string GetAppToken()
        {
            return appToken;
        }
    }

    /// <summary>
    /// No naming policy is set and System.Text.Json matches names case-sensitively by default, so
    /// the JSON keys must match these field names exactly.
    /// </summary>
    class SettingData
    {
        public List<string> defines = new List<string>();
        public string serverChannel = string.Empty;
        public string iapChannel = string.Empty;
        public string productId = string.Empty;
        public string rumTag = string.Empty;
        public string versionFlag = string.Empty;
        public string updateURL = string.Empty;
        public AdjustSetting adjust;
        public ReYunSetting reYun;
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

    SettingData _data = new SettingData();

    /// <summary>
    /// IsReady becomes true only after a Load whose parse did not throw, and nothing sets it back
    /// to false.
    /// </summary>
    public bool IsReady { get; private set; }

    public AdjustSetting Adjust { get; private set; }

    public ReYunSetting ReYun { get; private set; }

    /// <summary>
    /// Reads the settings: the given JSON text, else the file that ships with the build.
    /// </summary>
    public void Load(string text = null)
    {
        if (text == null)
        {
            // The path is relative to a Resources folder and is given without a file extension.
            text = Resources.Load<TextAsset>("Settings/settings").text;
        }
        // A key missing from the JSON keeps the field's initializer, so strings stay empty.
        // However, adjust and reYun have no initializer and stay null.
        _data = JsonSerializer.Deserialize<SettingData>(text, new JsonSerializerOptions { IncludeFields = true });
        Adjust = _data.adjust;
        ReYun = _data.reYun;
        IsReady = true;
    }

    public bool HasDefine(string define) { return _data.defines.Contains(define); }
    public string GetServerChannel() { return _data.serverChannel; }
    public string GetIAPChannel() { return _data.iapChannel; }
    public string GetProductID() { return _data.productId; }
    public string GetRumTag() { return _data.rumTag; }
    public string GetVersionFlag() { return _data.versionFlag; }
    public string GetUpdateURL() { return _data.updateURL; }
    /// <summary>
    /// This getter checks that Adjust is not null; GetAdjustAndroidEvents and GetAdjustiOSEvents do
    /// not, so they need the adjust section to be present.
    /// </summary>
    public bool AdjustEnable() { return Adjust != null && Adjust.isEnable; }
    public Dictionary<string, string> GetAdjustAndroidEvents() { return Adjust.androidEvents; }
    public Dictionary<string, string> GetAdjustiOSEvents() { return Adjust.iosEvents; }
}
