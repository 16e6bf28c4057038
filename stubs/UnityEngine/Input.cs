// Stand-in for UnityEngine.Input, Touch, TouchPhase, KeyCode and Gyroscope: what the host set for this frame.
// As on a phone, the first touch also moves the mouse.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
    /// <summary>
    /// Only these two keys exist here; Unity's KeyCode has many more, with the same values for
    /// these two.
    /// </summary>
    public enum KeyCode { None = 0, Escape = 27 }

    public partial struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public partial class Gyroscope
    {
        /// <summary>
        /// Settable here, unlike Unity, where the gyroscope's attitude is read-only.
        /// </summary>
        public Quaternion attitude { get; set; } = Quaternion.identity;
        public bool enabled { get; set; }
    }

    public partial class Input
    {
        internal static Touch[] s_nextTouches = new Touch[0], s_touches = new Touch[0];
        internal static readonly HashSet<KeyCode> s_nextKeysUp = new HashSet<KeyCode>(), s_keysUp = new HashSet<KeyCode>();
        static Vector3 s_mouse;

        public static Touch[] touches => (Touch[])s_touches.Clone();
        public static int touchCount => s_touches.Length;
        public static Touch GetTouch(int index) => s_touches[index];
        public static Vector3 mousePosition => s_mouse;
        public static bool GetKeyUp(KeyCode key) => s_keysUp.Contains(key);
        public static Gyroscope gyro { get; } = new Gyroscope();

        internal static void BeginFrame()
        {
            s_touches = s_nextTouches;
            s_nextTouches = new Touch[0];
            if (s_touches.Length > 0) s_mouse = s_touches[0].position;
            s_keysUp.Clear();
            s_keysUp.UnionWith(s_nextKeysUp);
            s_nextKeysUp.Clear();
        }

        internal static void ResetState()
        {
            s_nextTouches = s_touches = new Touch[0];
            s_mouse = Vector3.zero;
            s_nextKeysUp.Clear();
            s_keysUp.Clear();
            gyro.attitude = Quaternion.identity;
        }
    }
}
