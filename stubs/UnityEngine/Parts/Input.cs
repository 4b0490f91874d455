// Stand-in for UnityEngine.Input, KeyCode and Screen (Unity engine): the host sets the pointer, buttons and keys between
// frames; GetXDown/GetXUp are true during the first frame that runs after the change.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, D = 100, S = 115, W = 119,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325,
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Input
    {
        private sealed class Switch
        {
            public bool held;
            public int downFrame = int.MinValue, upFrame = int.MinValue;
        }

        private static readonly Dictionary<KeyCode, Switch> keys = new Dictionary<KeyCode, Switch>();

        public static Vector3 mousePosition { get; set; }

        // A change made by the host between frames shows as down/up during the next frame.
        private static int NextFrame => Time.frameCount + 1;

        private static Switch Get(KeyCode key)
        {
            if (!keys.TryGetValue(key, out var s)) keys[key] = s = new Switch();
            return s;
        }

        /// <summary>Host API: press or release a key.</summary>
        public static void SetKey(KeyCode key, bool held)
        {
            var s = Get(key);
            if (s.held == held) return;
            s.held = held;
            if (held) s.downFrame = NextFrame; else s.upFrame = NextFrame;
        }

        /// <summary>Host API: press or release mouse button 0, 1 or 2.</summary>
        public static void SetMouseButton(int button, bool held) => SetKey(KeyCode.Mouse0 + button, held);

        public static bool GetKey(KeyCode key) => Get(key).held;
        public static bool GetKeyDown(KeyCode key) => Get(key).downFrame == Time.frameCount;
        public static bool GetKeyUp(KeyCode key) => Get(key).upFrame == Time.frameCount;

        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

        /// <summary>Host API: forget all input.</summary>
        public static void ResetInputAxes()
        {
            keys.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
