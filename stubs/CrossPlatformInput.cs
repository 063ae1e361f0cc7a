// Plain stand-in for the Standard Assets' cross-platform input (UnityStandardAssets.CrossPlatformInput): virtual
// buttons and axes set by the host (or on-screen controls) with the package's own setters; "down" lasts one frame.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetButton(string name) { return held.Contains(name); }
        public static bool GetButtonDown(string name) { return down.Contains(name); }
        public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0f; }

        public static void SetButtonDown(string name) { if (held.Add(name)) down.Add(name); }
        public static void SetButtonUp(string name) { held.Remove(name); }
        public static void SetAxis(string name, float value) { axes[name] = value; }

        internal static void EndFrame() { down.Clear(); }
        internal static void Reset() { held.Clear(); down.Clear(); axes.Clear(); }
    }
}
