/*
 * Exercises standalone helpers and prints their results: spiral grid index and coordinate round
 * trips, path crossing percentages, a Catmull-Rom spline feeding an envelope graph, masked
 * integers, the log pipeline with its on-screen console, and the event manager. Each section
 * builds its own objects. The log section connects LogPipeline.Log to
 * Application.logMessageReceived only between Startup and Terminate. It finds the newest log file
 * while the pipeline is still running and reads it after termination.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The math, logging and event jobs.
/// </summary>
static class CoreJobs
{
    /// <summary>
    /// A minimal IEvent whose type is a settable field, so test events can be raised under any
    /// name.
    /// </summary>
    class NamedEvent : QuadaNo.IEvent
    {
        public string type;
        public string GetEventType() { return type; }
    }

    public static void Run()
    {
        // spiral grid: each index of rings 0..3 maps to a cell and back
        for (int ring = 0; ring <= 3; ring++)
        {
            // Ring r covers indices GetLoopSum(r-1)+1 through GetLoopSum(r). Ring 0 has no earlier
            // ring, so it starts at index 1.
            int firstIndex = ring == 0 ? 1 : HelixArrayCalaculater.GetLoopSum(ring - 1) + 1;
            int last = HelixArrayCalaculater.GetLoopSum(ring);
            var cells = Enumerable.Range(firstIndex, last - firstIndex + 1).Select(i => HelixArrayCalaculater.GetCoordinate(i));
            // k is the position within the ring, so cell k has to map back to firstIndex + k. All
            // returns true for an empty ring.
            bool agree = cells.Select((c, k) => HelixArrayCalaculater.GetIndex(c.X, c.Y) == firstIndex + k).All(b => b);
            Program.Show("spiral ring " + ring + " indices " + firstIndex + ".." + last, string.Join(" ", cells) + (agree ? " (agree both ways)" : " (MISMATCH)"));
        }

        // path through the centre diamond
        float[] cross = PathTimeCalaculater.CalcPathPercent(560, 1250, 720, 1300);
        Program.Show("CalcPathPercent (560,1250)->(720,1300)", string.Join(", ", cross.Select(f => f.ToString("0.###"))));
        float[] miss = PathTimeCalaculater.CalcPathPercent(0, 0, 100, 100);
        Program.Show("CalcPathPercent (0,0)->(100,100)", string.Join(", ", miss));

        // Catmull-Rom spline and envelope
        CRSpline spline = new CRSpline();
        // The first and last x are repeated because a Catmull-Rom segment needs one control point
        // beyond each end.
        foreach (float x in new float[] { 0, 0, 1, 4, 9, 9 })
            spline.AddSplinePoint(new Vector3(x, 0, 0));
        Program.Show("CRSpline points at t=0,0.25,0.5,0.75", string.Join(" ", new[] { 0f, 0.25f, 0.5f, 0.75f }.Select(t => spline.GetInterpolatedSplinePoint(t).x.ToString("0.###"))));
        EnvelopeGraph graph = new EnvelopeGraph();
        // Three points: 5 and 15 fall between points, and 30 lies past the last one.
        graph.AddItem(new Vector2(0, 0));
        graph.AddItem(new Vector2(10, 0.5f));
        graph.AddItem(new Vector2(20, 0.8f));
        Program.Show("EnvelopeGraph at 5, 15, 30", graph.GetValue(5) + ", " + graph.GetValue(15) + ", " + graph.GetValue(30));
        // With the spline attached, GetValue(5) is taken again to compare with the straight-line
        // value.
        graph.SetSpline(spline);
        Program.Show("EnvelopeGraph through the spline at 5", graph.GetValue(5).ToString("0.###"));

        // masked values
        SecureInt si = new SecureInt();
        // A negative value and one near uint.MaxValue, 4294967290, check sign and the top of the
        // range through the masking.
        si.val = -1234;
        SecureUInt su = new SecureUInt();
        su.val = uint.MaxValue - 5;
        Program.Show("SecureInt / SecureUInt set -1234 / " + (uint.MaxValue - 5), si.val + " / " + su.val);

        // log pipeline, fed by the engine's log callback
        LogPipeline.Startup(LogPipeline.LogTarget.All);
        // Subscribed after Startup so that Debug and D messages reach a running pipeline.
        Application.logMessageReceived += LogPipeline.Log;
        Debug.Log("hello from the example");
        D.warn("a warning through D");
        D.error("an error through D");
        Debug.LogException(new System.InvalidOperationException("boom"));
        Program.Show("LogPipeline items", string.Join(" | ", LogPipeline.logs.Select(l => "[" + l.type + "]" + l.logTitle)));
        // Takes the name-sorted last file in the log folder, captured before Terminate.
        string file = Directory.GetFiles(Application.persistentDataPath + LogPipeline.FileFolder).OrderBy(f => f).Last();

        // log console: lists the logs, and a pressed item expands
        GameObject consoleObject = new GameObject("LogConsole");
        consoleObject.AddComponent<LogConsole>();
        EngineHost.Frame();
        Program.Show("LogConsole draws", string.Join(" ", GUILayout.Drawn));
        GUILayout.Press("InvalidOperationException: boom");
        EngineHost.Frames(2);
        Program.Show("LogConsole after pressing the exception", GUILayout.Drawn.First(d => d.StartsWith("[label]")).Split('\n')[0]);
        // Unsubscribed before Terminate so that later engine messages do not reach a terminated
        // pipeline.
        Application.logMessageReceived -= LogPipeline.Log;
        LogPipeline.Terminate();
        Program.Show("log file " + Path.GetFileName(file), File.ReadAllLines(file).Length + " lines, first: " + File.ReadAllLines(file)[0]);

        // event manager
        List<string> heard = new List<string>();
        System.Action<QuadaNo.IEvent> first = e => heard.Add("first:" + e.GetEventType());
        System.Action<QuadaNo.IEvent> second = e => heard.Add("second:" + e.GetEventType());
        QuadaNo.EventManager events = QuadaNo.EventManager.Instance;
        // first is added twice and removed once, showing whether duplicates are kept and how many
        // copies go. The last trigger shows what Reset leaves.
        events.AddListener("battle", first);
        events.AddListener("battle", first);
        events.AddListener("battle", second);
        events.TriggerEvent(new NamedEvent { type = "battle" });
        events.RemoveListener("battle", first);
        events.TriggerEvent(new NamedEvent { type = "battle" });
        events.Reset();
        events.TriggerEvent(new NamedEvent { type = "battle" });
        Program.Show("EventManager heard", string.Join(", ", heard));
    }
}
