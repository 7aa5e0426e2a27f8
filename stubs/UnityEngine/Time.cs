// Stand-in for the Unity engine: Time, a clock advanced only by the host's frames (no engine runs here).
namespace UnityEngine
{
    /// <summary>Game time in seconds. Nothing moves it but EngineHost.Frame.</summary>
    public static class Time
    {
        static double now;

        public static float time
        {
            get { return (float)now; }
        }

        public static float deltaTime { get; private set; }

        /// <summary>The same simulated clock as time (there is no real time here).</summary>
        public static float realtimeSinceStartup
        {
            get { return (float)now; }
        }

        public static int frameCount { get; private set; }

        /// <summary>The clock without float rounding, for timed waits.</summary>
        internal static double exact
        {
            get { return now; }
        }

        internal static void Advance(float dt)
        {
            now += dt;
            deltaTime = dt;
            frameCount++;
        }

        internal static void Reset()
        {
            now = 0;
            deltaTime = 0f;
            frameCount = 0;
        }
    }
}
