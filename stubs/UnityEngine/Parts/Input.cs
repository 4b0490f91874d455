// Stand-in for UnityEngine.Input, KeyCode and Screen (Unity engine): the host presses and releases the mouse button between
// frames (the pointer stays at the origin); GetXDown/GetXUp are true during the first frame that runs after the change.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { Space = 32, Mouse0 = 323 }

    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
    }

    public static class Input
    {
        private sealed class Switch
        {
            public bool held;
            public int downFrame = int.MinValue, upFrame = int.MinValue;
        }

        private static readonly Dictionary<KeyCode, Switch> keys = new Dictionary<KeyCode, Switch>();

        public static Vector3 mousePosition => Vector3.zero;

        // A change made by the host between frames shows as down/up during the next frame.
        private static int NextFrame => Time.frameCount + 1;

        private static Switch Get(KeyCode key)
        {
            if (!keys.TryGetValue(key, out var s)) keys[key] = s = new Switch();
            return s;
        }

        /// <summary>Host API: press or release a mouse button (0 is the left one).</summary>
        public static void SetMouseButton(int button, bool held)
        {
            var s = Get(KeyCode.Mouse0 + button);
            if (s.held == held) return;
            s.held = held;
            if (held) s.downFrame = NextFrame; else s.upFrame = NextFrame;
        }

        public static bool GetKeyDown(KeyCode key) => Get(key).downFrame == Time.frameCount;
        public static bool GetKeyUp(KeyCode key) => Get(key).upFrame == Time.frameCount;

        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
    }
}
