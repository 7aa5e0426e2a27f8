// Stand-in for the Unity engine: GUILayout immediate-mode controls, recorded as text instead of drawn (no engine runs here).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A size hint for a control (ignored: nothing is drawn).</summary>
    public sealed class GUILayoutOption
    {
        internal GUILayoutOption()
        {
        }
    }

    /// <summary>
    /// Each control is recorded in Drawn ("[button] text", "[label] text", "[scroll begin]",
    /// "[scroll end]"), which holds what the last OnGUI pass drew. Press(text) makes the first
    /// Button with that text return true during the next OnGUI pass.
    /// </summary>
    public static class GUILayout
    {
        static readonly List<string> drawn = new List<string>();
        static List<string> queued = new List<string>();
        static List<string> pressing = new List<string>();

        /// <summary>Host-side: what the last OnGUI pass drew, in order.</summary>
        public static IReadOnlyList<string> Drawn
        {
            get { return drawn; }
        }

        /// <summary>Host-side: press the button with this text in the next OnGUI pass.</summary>
        public static void Press(string text)
        {
            queued.Add(text);
        }

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            drawn.Add("[button] " + text);
            return pressing.Remove(text);
        }

        public static void Label(string text, params GUILayoutOption[] options)
        {
            drawn.Add("[label] " + text);
        }

        public static GUILayoutOption Width(float width)
        {
            return new GUILayoutOption();
        }

        public static GUILayoutOption Height(float height)
        {
            return new GUILayoutOption();
        }

        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
        {
            drawn.Add("[scroll begin]");
            return scrollPosition;
        }

        public static void EndScrollView()
        {
            drawn.Add("[scroll end]");
        }

        internal static void BeginPass()
        {
            drawn.Clear();
            pressing = queued;
            queued = new List<string>();
        }

        /// <summary>Presses that no button took are dropped.</summary>
        internal static void EndPass()
        {
            pressing.Clear();
        }

        internal static void Reset()
        {
            drawn.Clear();
            queued.Clear();
            pressing.Clear();
        }
    }
}
