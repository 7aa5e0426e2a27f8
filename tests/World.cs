using System;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// A fresh world for each test: the engine stand-in and its host settings reset, the game's
/// singletons dropped, the game server reloaded from its sample, and a new persistent folder.
/// </summary>
public static class World
{
    static string _folder;

    public static void Reset()
    {
        EngineHost.Reset();
        Application.logMessageReceived -= LogPipeline.Log;
        LogPipeline.Terminate();
        foreach (Type type in typeof(GameEngine).Assembly.GetTypes())
        {
            if (type.IsGenericTypeDefinition)
                continue;
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
            {
                if ((field.Name == "_instance" || field.Name == "_inst") && !field.IsInitOnly)
                    field.SetValue(null, null);
            }
        }
        QuadaNo.EventManager.Instance = null;
        GameServer.Reset();
        if (_folder != null && Directory.Exists(_folder))
            Directory.Delete(_folder, true);
        _folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Application.persistentDataPath = _folder;
        Application.isEditor = false;
        Application.platform = RuntimePlatform.Android;
        Application.systemLanguage = SystemLanguage.English;
        Application.HasQuit = false;
        Application.LastOpenedURL = null;
        Facebook.Unity.FB.Records.Clear();
        I2.Loc.LocalizationManager.CurrentLanguageCode = "en";
    }
}
