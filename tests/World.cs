using System;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// A fresh world for each test: the engine stand-in reset, the game's singletons dropped, the
/// game server reloaded from its sample, and a new persistent folder.
/// </summary>
public static class World
{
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
        GameServer.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Application.isEditor = false;
        Application.platform = RuntimePlatform.Android;
    }
}
