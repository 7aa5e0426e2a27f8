using System;
using System.IO;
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
}
