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
        get { throw new System.NotImplementedException(); }
    }

    public string GetOS()
    {
        throw new System.NotImplementedException();
    }
}

/// <summary>
/// The language the game shows, as a code such as "en", "ru" or "zh-CN".
/// </summary>
public class Language
{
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
        throw new System.NotImplementedException();
    }
}
