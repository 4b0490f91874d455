// Stand-in for UnityEngine IMGUI and editor-drawing parts (Unity engine): GUI, GUIStyle, GUIStyleState, Gizmos, Event,
// TextAnchor and ThreadPriority. Nothing is drawn.
namespace UnityEngine
{
    public enum TextAnchor { UpperLeft = 0 }

    public enum ThreadPriority { Low = 0, BelowNormal = 1, High = 4 }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        public static void Label(Rect position, string text, GUIStyle style) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    /// <summary>An IMGUI event (only declared as a field type by the game).</summary>
    public sealed class Event { }
}
