using System;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Does the engine's part: creates the objects, runs frames, delivers clicks and animation events,
/// and prints what each job shows. Runs every job, or those whose group names are given.
/// </summary>
static class Program
{
    static void Main(string[] args)
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-example-" + Environment.ProcessId);
        Run(args, "core", CoreJobs.Run);
        Run(args, "start", StartJobs.Run);
        Run(args, "accounts", AccountJobs.Run);
        Run(args, "payment", PaymentJobs.Run);
        Run(args, "skills", SkillJobs.Run);
        Run(args, "equipment", EquipmentJobs.Run);
        Run(args, "parade", ParadeJobs.Run);
        Console.WriteLine("example: all jobs ran");
    }

    static void Run(string[] args, string group, Action jobs)
    {
        if (args.Length > 0 && Array.IndexOf(args, group) < 0)
            return;
        Console.WriteLine("== " + group);
        jobs();
    }

    public static void Show(string what, object result)
    {
        Console.WriteLine("  " + what + " -> " + result);
    }

    /// <summary>
    /// A new run of the app on the same device: the engine reset and the game's singletons
    /// dropped; the saved PlayerPrefs and the game server stay.
    /// </summary>
    public static void Relaunch()
    {
        EngineHost.Reset();
        foreach (Type type in typeof(GameEngine).Assembly.GetTypes())
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
            {
                if ((field.Name == "_instance" || field.Name == "_inst") && !field.IsInitOnly && !type.IsGenericTypeDefinition && type != typeof(GameServer))
                    field.SetValue(null, null);
            }
        }
    }

    /// <summary>
    /// Creates the boot object with GameEngine, as the engine does, and runs frames until the game is ready.
    /// </summary>
    public static int Boot()
    {
        new GameObject("Boot").AddComponent<GameEngine>();
        return RunUntilReady();
    }

    /// <summary>
    /// Runs frames (at least one) until the game is ready; gives how many ran.
    /// </summary>
    public static int RunUntilReady()
    {
        int frames = 0;
        do
        {
            EngineHost.Frame();
            frames++;
        } while (!GameEngine.IsReady() && frames < 300);
        return frames;
    }
}
