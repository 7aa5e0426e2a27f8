/*
 * Two lazily created singletons report facts about the device. NativeManager returns the device
 * identifier and a two-value OS string. Language picks the localization code from the player's
 * stored language if one is set; otherwise it maps the device's system language through a fixed
 * table.
 */
using UnityEngine;

/// <summary>
/// What the device tells about itself.
/// </summary>
public class NativeManager
{
    static NativeManager _inst;

    public static NativeManager inst
    {
        get
        {
            if (_inst == null)
            {
                _inst = new NativeManager();
            }
            return _inst;
        }
    }

    public string DeviceId
    {
        get { return SystemInfo.deviceUniqueIdentifier; }
    }

    public string GetOS()
    {
        // Every platform other than the iPhone player reports "android", including the editor and
        // desktop builds.
        return Application.platform == RuntimePlatform.IPhonePlayer ? "ios" : "android";
    }
}

/// <summary>
/// The language the game shows, as a code such as "en", "ru" or "zh-CN": the player's own
/// language once the player's data is loaded, else the device language (English when unknown).
/// </summary>
public class Language
{
    /// <summary>
    /// Only the languages listed here map to a code, and SystemLanguage.Chinese and
    /// ChineseSimplified both give "zh-CN". Any unlisted device language, such as Greek, falls back
    /// to "en" in GetLocalizationLanguage.
    /// </summary>
    static readonly System.Collections.Generic.Dictionary<SystemLanguage, string> Codes = new System.Collections.Generic.Dictionary<SystemLanguage, string>
    {
        { SystemLanguage.Arabic, "ar" }, { SystemLanguage.Chinese, "zh-CN" }, { SystemLanguage.ChineseSimplified, "zh-CN" },
        { SystemLanguage.ChineseTraditional, "zh-TW" }, { SystemLanguage.Dutch, "nl" }, { SystemLanguage.English, "en" },
        { SystemLanguage.French, "fr" }, { SystemLanguage.German, "de" }, { SystemLanguage.Indonesian, "id" },
        { SystemLanguage.Italian, "it" }, { SystemLanguage.Japanese, "ja" }, { SystemLanguage.Korean, "ko" },
        { SystemLanguage.Norwegian, "no" }, { SystemLanguage.Polish, "pl" }, { SystemLanguage.Portuguese, "pt" },
        { SystemLanguage.Russian, "ru" }, { SystemLanguage.Spanish, "es" }, { SystemLanguage.Swedish, "sv" },
        { SystemLanguage.Thai, "th" }, { SystemLanguage.Turkish, "tr" }
    };

    static Language _instance;

    public static Language Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Language();
            }
            return _instance;
        }
    }

    public string GetLocalizationLanguage()
    {
        // userData stays null until PlayerData.Update has run on a "user" reply and DB_User holds
        // that uid. A stored language that is null or empty also falls through to the device
        // language.
        if (PlayerData.inst.userData != null && !string.IsNullOrEmpty(PlayerData.inst.userData.language))
        {
            return PlayerData.inst.userData.language;
        }
        string code;
        // For example, a Japanese device with no stored language gives "ja", and a Greek device
        // gives "en".
        return Codes.TryGetValue(Application.systemLanguage, out code) ? code : "en";
    }
}
