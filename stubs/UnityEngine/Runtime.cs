// Stand-in for UnityEngine.Time, Screen, Application and Debug: frame time from StandIn.Frame, a live real-time clock,
// the host's screen size and data folder, and logs written to the console.
using System;
using System.Diagnostics;

namespace UnityEngine
{
    public partial class Time
    {
        internal static double s_time, s_realBase;
        static readonly Stopwatch s_clock = Stopwatch.StartNew();

        public static float deltaTime { get; internal set; }
        public static float time => (float)s_time;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }
        // Frames add their step; the wall clock adds what passes inside a frame (code may busy-wait on it).
        public static float realtimeSinceStartup => (float)(s_realBase + s_clock.Elapsed.TotalSeconds);

        internal static void BeginFrame(float dt)
        {
            s_realBase = Math.Max(s_realBase + dt, realtimeSinceStartup);
            s_clock.Restart();
            deltaTime = dt;
            s_time += deltaTime;
            frameCount++;
        }

        internal static void ResetClock()
        {
            s_time = s_realBase = 0;
            s_clock.Restart();
            deltaTime = 0;
            frameCount = 0;
            fixedDeltaTime = 0.02f;
        }
    }

    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

    public sealed partial class Screen
    {
        public static int width { get; internal set; } = 640;
        public static int height { get; internal set; } = 1136;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
    }

    public sealed partial class Application
    {
        public static string persistentDataPath { get; internal set; } = System.IO.Path.GetFullPath("data");
        public static string streamingAssetsPath => System.IO.Path.Combine(persistentDataPath, "StreamingAssets");
        public static bool isPlaying => true;
        /// <summary>
        /// Only logs the URL, unlike Unity, which opens it in the system browser or the handler
        /// registered for it.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL " + url);
    }

    public sealed partial class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message);
        public static void Log(object message, Object context) => Log(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarning(object message) => Console.Out.WriteLine("Warning: " + message);
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
        /// <summary>
        /// An empty body: nothing is drawn and every argument is ignored, unlike Unity, which draws
        /// the line in the editor's Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f, bool depthTest = true) { }
    }
}
