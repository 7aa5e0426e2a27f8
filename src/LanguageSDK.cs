/*
 * Turns a language name into the IxnelixLanguage value handed to IxnelixSdk. A lazily created
 * single instance fills two lookup tables in its constructor. One is keyed by SystemLanguage enum
 * names such as "Japanese", the other by short codes such as "ja" or "zh-CN". SetBiLanguage picks
 * either the device language or the player's saved language and resolves it through GetLanguage.
 */
using System.Collections.Generic;
using Ixnelix;
using UnityEngine;
using UnityEngine.UI;

public class LanguageSDK
{
    Dictionary<string, IxnelixLanguage> _languageMap = new Dictionary<string, IxnelixLanguage>();
    Dictionary<string, IxnelixLanguage> _languageCodeMap = new Dictionary<string, IxnelixLanguage>();
    #region 构造函数
    public LanguageSDK()
    {
        Init();
    }
    #endregion

    private static LanguageSDK _instance = null;

    public static LanguageSDK Instance
    {
        get
        {
            // Created on first access; the constructor runs Init, so both tables are filled before
            // any lookup.
            if (_instance == null)
            {
                _instance = new LanguageSDK();
            }
            return _instance;
        }
    }

    #region function
    private IxnelixLanguage GetLanguage(string local)
    {
        // Null or empty input, and any text found in neither table, fall back to English; enum
        // names are tried before codes. For example, the device value "Unknown" matches no key and
        // yields English.
        if (string.IsNullOrEmpty(local))
            return IxnelixLanguage.English;
        if (_languageMap.ContainsKey(local))
        {
            return _languageMap[local];
        }
        else if (_languageCodeMap.ContainsKey(local))
        {
            return _languageCodeMap[local];
        }
        else
        {
            return IxnelixLanguage.English;
        }
    }
    //指定游戏内设置语言,注销网络游戏调用
    public void SetBiLanguage(bool isGameLanguage = false)
    {
        // In the editor nothing is sent to the SDK.
        if (Application.isEditor)
            return;
        string local = Application.systemLanguage.ToString();
        // Without the flag the device language name is used, and it matches _languageMap keys
        // built from the same ToString calls.
        if (isGameLanguage)
        {
            // The player's saved language code replaces the device language. It is expected to
            // match a _languageCodeMap key such as "ja".
            local = PlayerData.inst.userData.language;
        }
        IxnelixSdk.Instance.setGameLanguage(GetLanguage(local));
    }

    private void Init()
    {
        // Dictionary.Add throws on a repeated key, so adding an existing name or code here makes
        // the constructor throw, and with it the first Instance access. The generic Chinese entry
        // maps to simplified Chinese.
        _languageMap.Add(SystemLanguage.ChineseSimplified.ToString(), IxnelixLanguage.SimplifiedChinese);
        _languageMap.Add(SystemLanguage.ChineseTraditional.ToString(), IxnelixLanguage.TraditionalChinese);
        _languageMap.Add(SystemLanguage.Arabic.ToString(), IxnelixLanguage.Arabic);
        _languageMap.Add(SystemLanguage.Dutch.ToString(), IxnelixLanguage.Dutch);
        _languageMap.Add(SystemLanguage.English.ToString(), IxnelixLanguage.English);
        _languageMap.Add(SystemLanguage.German.ToString(), IxnelixLanguage.German);
        _languageMap.Add(SystemLanguage.Indonesian.ToString(), IxnelixLanguage.Indonesian);
        _languageMap.Add(SystemLanguage.Italian.ToString(), IxnelixLanguage.Italian);
        _languageMap.Add(SystemLanguage.Japanese.ToString(), IxnelixLanguage.Japanese);
        _languageMap.Add(SystemLanguage.Korean.ToString(), IxnelixLanguage.Korean);
        _languageMap.Add(SystemLanguage.Norwegian.ToString(), IxnelixLanguage.Norwegian);
        _languageMap.Add(SystemLanguage.Polish.ToString(), IxnelixLanguage.Polish);
        _languageMap.Add(SystemLanguage.Portuguese.ToString(), IxnelixLanguage.Portuguese);
        _languageMap.Add(SystemLanguage.Russian.ToString(), IxnelixLanguage.Russian);
        _languageMap.Add(SystemLanguage.Spanish.ToString(), IxnelixLanguage.Spanish);
        _languageMap.Add(SystemLanguage.Swedish.ToString(), IxnelixLanguage.Swedish);
        _languageMap.Add(SystemLanguage.Thai.ToString(), IxnelixLanguage.Thai);
        _languageMap.Add(SystemLanguage.Turkish.ToString(), IxnelixLanguage.Turkish);
        _languageMap.Add(SystemLanguage.Chinese.ToString(), IxnelixLanguage.SimplifiedChinese);
        _languageMap.Add(SystemLanguage.French.ToString(), IxnelixLanguage.French);

        // Codes are matched exactly and case-sensitively, so "zh-cn" or "ja-JP" fall back to
        // English.
        _languageCodeMap.Add("zh-CN", IxnelixLanguage.SimplifiedChinese);
        _languageCodeMap.Add("zh-TW", IxnelixLanguage.TraditionalChinese);
        _languageCodeMap.Add("nl", IxnelixLanguage.Dutch);
        _languageCodeMap.Add("en", IxnelixLanguage.English);
        _languageCodeMap.Add("fr", IxnelixLanguage.French);
        _languageCodeMap.Add("de", IxnelixLanguage.German);
        _languageCodeMap.Add("id", IxnelixLanguage.Indonesian);
        _languageCodeMap.Add("pt", IxnelixLanguage.Portuguese);
        _languageCodeMap.Add("it", IxnelixLanguage.Italian);
        _languageCodeMap.Add("ja", IxnelixLanguage.Japanese);
        _languageCodeMap.Add("ko", IxnelixLanguage.Korean);
        _languageCodeMap.Add("no", IxnelixLanguage.Norwegian);
        _languageCodeMap.Add("pl", IxnelixLanguage.Polish);
        _languageCodeMap.Add("ru", IxnelixLanguage.Russian);
        _languageCodeMap.Add("es", IxnelixLanguage.Spanish);
        _languageCodeMap.Add("sv", IxnelixLanguage.Swedish);
        _languageCodeMap.Add("th", IxnelixLanguage.Thai);
        _languageCodeMap.Add("tr", IxnelixLanguage.Turkish);
        _languageCodeMap.Add("ar", IxnelixLanguage.Arabic);
    }

    #endregion
}
