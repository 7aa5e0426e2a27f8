using UnityEngine;

/// <summary>
/// PlayerPrefs with keys that can be kept per player: the ByUid forms prefix the key with the
/// player's uid.
/// </summary>
public static class PlayerPrefsEx
{
    static string UidKey(string key)
    {
        return PlayerData.inst.uid + "_" + key;
    }

    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    public static bool HasUidKey(string key)
    {
        return PlayerPrefs.HasKey(UidKey(key));
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static void SetIntByUid(string key, int value)
    {
        PlayerPrefs.SetInt(UidKey(key), value);
    }

    public static int GetIntByUid(string key, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(UidKey(key), defaultValue);
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    public static string GetString(string key)
    {
        return PlayerPrefs.GetString(key);
    }

    public static void Save()
    {
        PlayerPrefs.Save();
    }
}
