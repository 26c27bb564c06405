// Stand-in for the Unity engine's immediate-mode GUI (UnityEngine.GUI): a button answers true when
// the host clicked inside its rect during this frame's OnGUI.
namespace UnityEngine
{
    public class GUIStyle { }

    public static class GUI
    {
        internal static Vector2? click;

        public static bool Button(Rect position, Texture image, GUIStyle style) { return Clicked(position); }
        public static bool Button(Rect position, string text) { return Clicked(position); }

        static bool Clicked(Rect position) { return click.HasValue && position.Contains(click.Value); }
        internal static void EndFrame() { click = null; }
        internal static void Reset() { click = null; }
    }
}
