// Stand-in for Unity's API, written for this project's scripts (not the engine):
// the immediate-mode GUI draws nothing, but keeps what each frame drew for the host to read.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Records every label, box, button, toggle, texture and window as a Drawn entry in GUI.drawn,
    /// offsetting window contents by the window's corner. Clicks are answered from Input.mouseDown,
    /// and at most one clickable control per pass reports a click.
    /// </summary>
    public class Texture : Object
    {
    }

    // A named placeholder: no picture is loaded.
    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
        }
    }

    public sealed class GUIStyle
    {
    }

    public sealed class GUISkin : Object
    {
    }

    public sealed class GUIContent
    {
        public string text, tooltip;

        public Texture image;

        public GUIContent(string text, Texture image = null, string tooltip = null)
        {
            this.text = text;
            this.image = image;
            this.tooltip = tooltip;
        }

        public GUIContent(string text, string tooltip) : this(text, null, tooltip)
        {
        }
    }

    public sealed class Event
    {
        public Vector2 mousePosition;

        /// <summary>
        /// Each read builds a new Event holding only the mouse position, whereas Unity gives the
        /// event being handled.
        /// </summary>
        public static Event current => new Event { mousePosition = GUI.Mouse };
    }

    // Host side: one thing drawn, at its place on the screen (y from the top).
    public sealed class Drawn
    {
        public string kind, text;

        public Rect rect;

        public Color color;
    }

    public static class GUI
    {
        static Vector2 origin;

        static bool clickUsed;

        public static GUISkin skin;

        public static Color color;

        public static int depth;

        public static string tooltip;

        // Host side: what the last pass drew.
        public static readonly List<Drawn> drawn = new List<Drawn>();

        public delegate void WindowFunction(int id);

        internal static Vector2 Mouse => new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);

        internal static void Begin(bool clicks)
        {
            drawn.Clear();
            color = Color.white;
            tooltip = "";
            clickUsed = !clicks;
        }

        // Whether the left mouse button went down over this control, first of those drawn.
        static bool Draw(string kind, Rect position, GUIContent content, bool clickable = false)
        {
            position = new Rect(position.x + origin.x, position.y + origin.y, position.width, position.height);
            string text = string.IsNullOrEmpty(content.text) && content.image ? content.image.name : content.text;
            drawn.Add(new Drawn { kind = kind, text = text ?? "", rect = position, color = color });
            bool over = position.Contains(Mouse);
            if (over && content.tooltip != null)
            {
                tooltip = content.tooltip;
            }
            if (!clickable || !over || !Input.mouseDown || clickUsed)
            {
                return false;
            }
            return clickUsed = true;
        }

        public static void Label(Rect position, string text) => Draw("Label", position, new GUIContent(text));

        public static void Label(Rect position, Texture image) => Draw("Label", position, new GUIContent(null, image));

        public static void Box(Rect position, string text) => Draw("Box", position, new GUIContent(text));

        public static void Box(Rect position, GUIContent content) => Draw("Box", position, content);

        public static bool Button(Rect position, string text) => Draw("Button", position, new GUIContent(text), true);

        public static bool Button(Rect position, GUIContent content) => Draw("Button", position, content, true);

        public static bool Toggle(Rect position, bool value, string text) => Draw("Toggle", position, new GUIContent(text), true) != value;

        /// <summary>
        /// The style is ignored here, while Unity draws the toggle with it.
        /// </summary>
        public static bool Toggle(Rect position, bool value, string text, GUIStyle style) => Toggle(position, value, text);

        public static void DrawTexture(Rect position, Texture image) => Draw("DrawTexture", position, new GUIContent(null, image));

        // The window's function draws inside the window's rect.
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            Draw("Window", clientRect, new GUIContent(text));
            Vector2 outer = origin;
            origin = new Vector2(outer.x + clientRect.x, outer.y + clientRect.y);
            func(id);
            origin = outer;
            return clientRect;
        }
    }
}
