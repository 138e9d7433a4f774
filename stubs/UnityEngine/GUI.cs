// Stand-in of the Unity engine: the immediate-mode GUI. Nothing is drawn: what OnGUI draws in a frame's repaint event
// is kept for the host to read, and the host's clicks reach GUI.Button.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum EventType { Layout, Repaint }

    /// <summary>The GUI event that OnGUI is handling; null outside OnGUI.</summary>
    public class Event
    {
        public static Event current;
        public EventType type;
    }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
        public Texture2D background;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public GUIStyleState normal = new GUIStyleState();
        public int fontSize;
        public FontStyle fontStyle;
        public bool wordWrap;
        public GUIStyle() { }
        public GUIStyle(GUIStyle other)
        {
            alignment = other.alignment; fontSize = other.fontSize; fontStyle = other.fontStyle; wordWrap = other.wordWrap;
            normal = new GUIStyleState { textColor = other.normal.textColor, background = other.normal.background };
        }
    }

    public class GUISkin
    {
        public GUIStyle label = new GUIStyle(), button = new GUIStyle(), box = new GUIStyle();
    }

    public class GUIContent
    {
        public string text;
        public Texture image;
        public GUIContent(string text) { this.text = text; }
        public GUIContent(Texture image) { this.image = image; }
    }

    /// <summary>A label, button or texture drawn in the last frame's OnGUI.</summary>
    public struct GUIDrawn
    {
        public string kind, text;
        public Rect position;
        public GUIStyle style;
        public Texture texture;
        public Color color;
        public override string ToString() => kind + " " + text;
    }

    public static class GUI
    {
        public static Color color = Color.white;
        public static int depth;
        public static GUISkin skin = new GUISkin();
        /// <summary>What OnGUI drew in the last frame.</summary>
        public static readonly List<GUIDrawn> Drawn = new List<GUIDrawn>();
        static readonly List<GUIDrawn> drawing = new List<GUIDrawn>();
        static readonly Queue<string> clicks = new Queue<string>();
        static string click;

        /// <summary>Host: the player taps the button with this text in the next frame.</summary>
        public static void Click(string buttonText) => clicks.Enqueue(buttonText);

        internal static void BeginFrame() { drawing.Clear(); click = clicks.Count > 0 ? clicks.Dequeue() : null; }
        internal static void EndFrame() { Drawn.Clear(); Drawn.AddRange(drawing); }
        internal static void Reset() { Drawn.Clear(); drawing.Clear(); clicks.Clear(); click = null; color = Color.white; depth = 0; Event.current = null; }

        static void Add(string kind, Rect r, string text, GUIStyle style = null, Texture tex = null)
        {
            if (Event.current?.type != EventType.Layout)
                drawing.Add(new GUIDrawn { kind = kind, position = r, text = text, style = style, texture = tex, color = color });
        }

        public static void Label(Rect position, string text) => Add("Label", position, text);
        public static void Label(Rect position, string text, GUIStyle style) => Add("Label", position, text, style);
        public static void Label(Rect position, GUIContent content) => Add("Label", position, content.text);
        public static void Box(Rect position, string text) => Add("Box", position, text);
        public static void DrawTexture(Rect position, Texture image) => Add("Texture", position, image?.name, null, image);
        public static bool Button(Rect position, string text) => Button(position, new GUIContent(text));
        public static bool Button(Rect position, GUIContent content)
        {
            Add("Button", position, content.text);
            // Unlike Unity, where Button returns true only on the mouse-up event, a queued click
            // is taken by the first Button call whose text matches, which comes in the Layout
            // pass, so the same call in the Repaint pass returns false.
            if (click == null || click != content.text) return false;
            click = null;
            return true;
        }
        internal static void Layout(string text) => Add("Label", new Rect(), text);
    }

    public class GUILayoutOption { }

    public static class GUILayout
    {
        /// <summary>
        /// No layout is done here: the label is recorded with an empty Rect, and the options are
        /// ignored.
        /// </summary>
        public static void Label(string text, params GUILayoutOption[] options) => GUI.Layout(text);
    }

    /// <summary>A screen-space texture; HitTest checks a screen point against its pixel inset.</summary>
    public class GUITexture : Behaviour
    {
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Texture texture;
        public Rect pixelInset;
        public bool HitTest(Vector3 screenPosition)
        {
            Vector3 p = transform.position;
            var r = new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
            return r.Contains(screenPosition);
        }
    }
}
