// Stand-in for the Unity engine: input that the host sets for each frame, the cursor, the screen and time.
using System.Collections.Generic;
using System.Diagnostics;

namespace UnityEngine
{
    public enum KeyCode
    {
        A,
        D,
        S,
        W,
        Space,
        LeftAlt,
    }

    public enum CursorLockMode
    {
        None,
        Locked,
    }

    /// <summary>
    /// Reads what the host holds this frame: keys by KeyCode name, mouse buttons as Mouse0..Mouse2,
    /// buttons by name ("Fire1"), and axis values. Down and Up come from the change against the
    /// frame before.
    /// </summary>
    public static class Input
    {
        private static readonly HashSet<string> s_HeldBefore = new HashSet<string>();

        /// <summary>
        /// For the host: what is held this frame.
        /// </summary>
        public static readonly HashSet<string> Held = new HashSet<string>();

        /// <summary>
        /// For the host: axis values this frame; an axis not given reads 0.
        /// </summary>
        public static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();

        /// <summary>
        /// Settable by the host.
        /// </summary>
        public static Vector3 mousePosition { get; set; }

        public static bool GetKey(KeyCode key)
        {
            return GetButton(key.ToString());
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return GetButtonDown(key.ToString());
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return !Held.Contains(key.ToString()) && s_HeldBefore.Contains(key.ToString());
        }

        public static bool GetMouseButton(int button)
        {
            return GetButton("Mouse" + button);
        }

        public static bool GetButton(string name)
        {
            return Held.Contains(name);
        }

        public static bool GetButtonDown(string name)
        {
            return Held.Contains(name) && !s_HeldBefore.Contains(name);
        }

        public static float GetAxis(string name)
        {
            return Axes.TryGetValue(name, out float value) ? value : 0f;
        }

        internal static void EndFrame()
        {
            s_HeldBefore.Clear();
            s_HeldBefore.UnionWith(Held);
        }

        internal static void Reset()
        {
            Held.Clear();
            Axes.Clear();
            EndFrame();
            mousePosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Whether the cursor is locked.
    /// </summary>
    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
    }

    /// <summary>
    /// An 800 x 600 screen.
    /// </summary>
    public static class Screen
    {
        public static int width
        {
            get { return 800; }
        }

        public static int height
        {
            get { return 600; }
        }
    }

    /// <summary>
    /// Game time runs 1/60 s a frame unless the host sets another frame time; realtimeSinceStartup
    /// is the real clock.
    /// </summary>
    public static class Time
    {
        private static readonly Stopwatch s_Clock = Stopwatch.StartNew();

        public static float deltaTime { get; set; } = 1f / 60f;

        public static float time { get; internal set; }

        public static float realtimeSinceStartup
        {
            get { return (float)s_Clock.Elapsed.TotalSeconds; }
        }
    }
}
