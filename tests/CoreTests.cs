/*
 * Checks game utilities without booting the engine: spiral map indexing, path crossing fractions,
 * spline and envelope interpolation, SecureInt and SecureUInt round trips, the log pipeline with
 * its on-screen console, and the event manager. Each test starts from World.Reset. The log tests
 * attach and detach the static log handler themselves and shut the pipeline down, so later tests
 * start without it.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class CoreTests
{
    /// <summary>
    /// Minimal IEvent whose type string selects which listeners TriggerEvent calls.
    /// </summary>
    class NamedEvent : QuadaNo.IEvent
    {
        public string type;
        public string GetEventType() { return type; }
    }

    public CoreTests()
    {
        World.Reset();
    }

    [Fact]
    public void SpiralIndexAndCoordinateAgreeRingByRing()
    {
        // Each index must map to a coordinate and back to itself, and its ring number must equal
        // the coordinate's Chebyshev distance, max(|x|,|y|).
        for (int index = 1; index <= 81; index++)
        {
            WorldCoordinate c = HelixArrayCalaculater.GetCoordinate(index);
            Assert.Equal(index, HelixArrayCalaculater.GetIndex(c.X, c.Y));
            Assert.Equal(HelixArrayCalaculater.GetLoopIndex(index), System.Math.Max(System.Math.Abs(c.X), System.Math.Abs(c.Y)));
        }
        // Two fixed points pin the spiral's direction: (1,-1) is index 3 and (-1,1) is index 7.
        Assert.Equal(3, HelixArrayCalaculater.GetIndex(1, -1));
        Assert.Equal(7, HelixArrayCalaculater.GetIndex(-1, 1));
    }

    [Fact]
    public void PathPercentGivesEntryAndExitOrAllOnes()
    {
        // The segment from (560,1250) to (720,1300) enters at 21% of its length and leaves at
        // 81.9%; the third value stays 1.
        float[] through = PathTimeCalaculater.CalcPathPercent(560, 1250, 720, 1300);
        Assert.Equal(0.21f, through[0], 3);
        Assert.Equal(0.819f, through[1], 3);
        Assert.Equal(1f, through[2]);
        // the same segment walked backwards gives the mirrored fractions, nearer crossing first
        float[] back = PathTimeCalaculater.CalcPathPercent(720, 1300, 560, 1250);
        Assert.Equal(1 - through[1], back[0], 3);
        // A segment that never crosses the area gives all ones.
        Assert.Equal(new float[] { 1, 1, 1 }, PathTimeCalaculater.CalcPathPercent(0, 0, 100, 100));
        // a segment that starts inside crosses once
        float[] once = PathTimeCalaculater.CalcPathPercent(640, 1278, 800, 1278 + 1);
        Assert.True(once[0] > 0 && once[0] < 1);
        Assert.Equal(1f, once[1]);
        // along the middle row the segment enters and leaves through the left and right vertices
        float[] row = PathTimeCalaculater.CalcPathPercent(500, 1278, 800, 1278);
        // Starting from x=500, 76 and 204 units along put the crossings at x=576 and x=704.
        Assert.Equal(76 / 300f, row[0], 3);
        Assert.Equal(204 / 300f, row[1], 3);
    }

    [Fact]
    public void SplinePassesItsPointsAndEnvelopeMapsThroughIt()
    {
        CRSpline spline = new CRSpline();
        foreach (float x in new float[] { 0, 0, 1, 4, 9, 9 })
            spline.AddSplinePoint(new Vector3(x, 0, 0));
        // with six points each segment is 1/6 long and starts on its point
        Assert.Equal(1f, spline.GetInterpolatedSplinePoint(2 / 6f).x, 4);
        Assert.Equal(4f, spline.GetInterpolatedSplinePoint(3 / 6f).x, 4);
        // Without a spline the envelope interpolates linearly: 5 lies halfway from (0,0) to
        // (10,0.5), giving 0.25, and 15 lies halfway to (20,0.8), giving 0.65. Past the last point
        // it returns 0.
        EnvelopeGraph graph = new EnvelopeGraph();
        graph.AddItem(new Vector2(0, 0));
        graph.AddItem(new Vector2(10, 0.5f));
        graph.AddItem(new Vector2(20, 0.8f));
        Assert.Equal(0.25f, graph.GetValue(5), 4);
        Assert.Equal(0.65f, graph.GetValue(15), 4);
        Assert.Equal(0f, graph.GetValue(30));
        // With a spline set, x=10, halfway through the 0–20 span, reads the spline at t=0.5.
        graph.SetSpline(spline);
        Assert.Equal(spline.GetInterpolatedSplinePoint(0.5f).x, graph.GetValue(10), 4);
    }

    [Fact]
    public void SecureValuesGiveBackWhatWasSet()
    {
        SecureInt si = new SecureInt();
        SecureUInt su = new SecureUInt();
        // Twenty values at each type's extreme, each read back right after it is set.
        for (int i = 0; i < 20; i++)
        {
            si.val = int.MinValue + 500 + i;
            su.val = uint.MaxValue - (uint)i;
            Assert.Equal(int.MinValue + 500 + i, si.val);
            Assert.Equal(uint.MaxValue - (uint)i, su.val);
        }
    }

    [Fact]
    public void LogPipelineWritesTheFileAndConsoleListsAndExpands()
    {
        // The All target writes the file and keeps the in-memory list. Subscribing to
        // logMessageReceived routes Debug and D calls into the pipeline; the finally block undoes
        // both, since they are static and would otherwise reach later tests.
        LogPipeline.Startup(LogPipeline.LogTarget.All);
        Application.logMessageReceived += LogPipeline.Log;
        try
        {
            Debug.Log("plain line");
            D.error("bad");
            D.warn("careful");
            Debug.LogException(new System.InvalidOperationException("boom"));
            Assert.Equal(new[] { LogType.Log, LogType.Error, LogType.Warning, LogType.Exception }, LogPipeline.logs.Select(l => l.type));

            // maxCount 2 keeps only the two newest entries, drawn a frame later as buttons inside
            // a scroll view.
            new GameObject("console").AddComponent<LogConsole>().maxCount = 2;
            EngineHost.Frame();
            Assert.Equal(new[] { "[scroll begin]", "[button] careful", "[button] InvalidOperationException: boom", "[scroll end]" }, GUILayout.Drawn);
            // Pressing an entry's button shows it expanded as a label two frames later; the
            // exception's label carries a color tag and an [Exception] prefix and continues past a
            // newline.
            GUILayout.Press("InvalidOperationException: boom");
            EngineHost.Frames(2);
            string label = GUILayout.Drawn.Single(d => d.StartsWith("[label]"));
            Assert.StartsWith("[label] <color=#FF0000>[Exception]InvalidOperationException: boom\n", label);
            GUILayout.Press("careful");
            EngineHost.Frames(2);
            Assert.Contains("[label] careful", GUILayout.Drawn);
        }
        finally
        {
            Application.logMessageReceived -= LogPipeline.Log;
            LogPipeline.Terminate();
        }
        // Terminate leaves one file with one line per entry, each prefixed by its type in
        // brackets, and it clears both the list and file mode.
        string file = Directory.GetFiles(Application.persistentDataPath + LogPipeline.FileFolder).Single();
        string[] lines = File.ReadAllLines(file);
        Assert.Equal("[Log]plain line", lines[0]);
        Assert.Equal("[Error]bad", lines[1]);
        Assert.Equal("[Warning]careful", lines[2]);
        Assert.Equal("[Exception]InvalidOperationException: boom", lines[3]);
        Assert.Null(LogPipeline.logs);
        Assert.False(LogPipeline.IsFileMode);
    }

    [Fact]
    public void LongLogTitlesAreCutAndFileOnlyModeKeepsNoItems()
    {
        // File-only mode writes lines without keeping entries, so logs stays null.
        LogPipeline.Startup(LogPipeline.LogTarget.File);
        LogPipeline.Log(new string('x', 150), "", LogType.Log);
        Assert.Null(LogPipeline.logs);
        LogPipeline.Terminate();
        // A LogItem cuts a 150-character title down to 100 characters.
        Assert.Equal(100, new LogPipeline.LogItem(new string('x', 150), "", LogType.Log).logTitle.Length);
    }

    [Fact]
    public void EventManagerAddsOnceRunsInOrderAndRemoves()
    {
        List<string> heard = new List<string>();
        System.Action<QuadaNo.IEvent> first = e => heard.Add("first");
        System.Action<QuadaNo.IEvent> second = e => heard.Add("second");
        QuadaNo.EventManager events = new QuadaNo.EventManager();
        // Adding the same listener twice registers it once, and listeners run in the order they
        // were added and only for their own event type.
        events.AddListener("battle", first);
        events.AddListener("battle", first);
        events.AddListener("battle", second);
        events.AddListener("other", second);
        events.TriggerEvent(new NamedEvent { type = "battle" });
        Assert.Equal(new[] { "first", "second" }, heard);
        events.RemoveListener("battle", first);
        events.TriggerEvent(new NamedEvent { type = "battle" });
        Assert.Equal(new[] { "first", "second", "second" }, heard);
        // After Reset no listener runs, and a null event is ignored without throwing.
        events.Reset();
        events.TriggerEvent(new NamedEvent { type = "other" });
        events.TriggerEvent(null);
        Assert.Equal(3, heard.Count);
        // a listener that leaves while it is called skips none of the others
        System.Action<QuadaNo.IEvent> once = null;
        // The lambda captures its own variable so it can remove itself during dispatch.
        once = e => events.RemoveListener("battle", once);
        events.AddListener("battle", once);
        events.AddListener("battle", second);
        events.TriggerEvent(new NamedEvent { type = "battle" });
        Assert.Equal(4, heard.Count);
    }
}
