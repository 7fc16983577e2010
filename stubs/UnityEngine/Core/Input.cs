// Stand-in for the Unity engine (Input): not the engine. Nothing reads a device: a caller playing the player's
// part sets keys, mouse buttons, axes and the mouse, and the game reads them back. A key or button set down is
// "down" (GetKeyDown) until the end of the next frame; set up, it is "up" (GetKeyUp) until the end of the next frame.
// Keys are named as the game names them ("w", "space", "left ctrl", "up", "mouse 2"); mouse button n is "mouse n".
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { C, S, W, Space, Tab, UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift, RightControl, LeftControl, Mouse2 }

    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>();
        static readonly HashSet<string> down = new HashSet<string>();
        static readonly HashSet<string> up = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; set; }
        public static Vector2 mouseScrollDelta { get; set; }
        public static bool anyKeyDown { get { return down.Count > 0; } }

        public static bool GetKey(string name) { return held.Contains(Norm(name)); }
        public static bool GetKeyDown(string name) { return down.Contains(Norm(name)); }
        public static bool GetKeyUp(string name) { return up.Contains(Norm(name)); }
        public static bool GetKey(KeyCode key) { return GetKey(Name(key)); }
        public static bool GetKeyDown(KeyCode key) { return GetKeyDown(Name(key)); }
        public static bool GetKeyUp(KeyCode key) { return GetKeyUp(Name(key)); }
        public static bool GetMouseButton(int button) { return GetKey("mouse " + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown("mouse " + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp("mouse " + button); }
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }

        public static void SetKey(string name, bool pressed)
        {
            string k = Norm(name);
            if (pressed && held.Add(k)) down.Add(k);
            if (!pressed && held.Remove(k)) up.Add(k);
        }

        public static void SetKey(KeyCode key, bool pressed) { SetKey(Name(key), pressed); }
        public static void SetMouseButton(int button, bool pressed) { SetKey("mouse " + button, pressed); }
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        internal static void EndFrame() { down.Clear(); up.Clear(); }

        internal static void Reset()
        {
            held.Clear(); down.Clear(); up.Clear(); axes.Clear();
            mousePosition = default(Vector3);
            mouseScrollDelta = default(Vector2);
        }

        static string Norm(string name) { return (name ?? "").Trim().ToLowerInvariant(); }

        static string Name(KeyCode key)
        {
            switch (key)
            {
                case KeyCode.Space: return "space";
                case KeyCode.Tab: return "tab";
                case KeyCode.UpArrow: return "up";
                case KeyCode.DownArrow: return "down";
                case KeyCode.RightArrow: return "right";
                case KeyCode.LeftArrow: return "left";
                case KeyCode.LeftShift: return "left shift";
                case KeyCode.RightControl: return "right ctrl";
                case KeyCode.LeftControl: return "left ctrl";
                case KeyCode.Mouse2: return "mouse 2";
                default: return key.ToString().ToLowerInvariant();
            }
        }
    }
}
