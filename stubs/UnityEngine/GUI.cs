// Stand-in for the Unity engine's immediate-mode GUI (GUI, GUILayout, GUILayoutOption, GUIContent, GUIStyle, GUISkin,
// ScaleMode) and Gizmos: nothing is drawn. A button (or toggle, toolbar cell, grid cell) is clicked when mouse button 0
// went down this frame inside its rect (GUI rects are top-left origin, through GUI.matrix); one control takes a click.
// GUILayout stacks its controls vertically in 30 px rows so they have rects. Text fields return their text.
// GUI.changed tells whether the value control just called changed its value (a grid or toolbar: whether a cell was clicked).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ScaleMode { StretchToFill = 0, ScaleAndCrop = 1, ScaleToFit = 2 }

    public class GUIContent
    {
        public GUIContent() : this("") { }
        public GUIContent(string text) { this.text = text; }
        public GUIContent(Texture image) { this.image = image; text = ""; }
        public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
        public string text { get; set; }
        public Texture image { get; set; }
        public string tooltip { get; set; } = "";
        public override string ToString() { return text; }
    }

    public class GUIStyle
    {
        public string name { get; set; } = "";
        public int fontSize { get; set; }
        public TextAnchor alignment { get; set; }
    }

    public class GUISkin : ScriptableObject
    {
        public Font font { get; set; }
    }

    public sealed class GUILayoutOption
    {
        internal readonly string kind;
        internal readonly float value;
        internal GUILayoutOption(string kind, float value) { this.kind = kind; this.value = value; }
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);

        static int frame = -1;
        static bool clickUsed;
        internal static readonly Stack<Vector2> offsets = new Stack<Vector2>();

        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static GUISkin skin { get; set; }
        public static int depth { get; set; }
        /// <summary>
        /// Each value control here overwrites this with its own result. In Unity, controls only
        /// ever set it to true, and it stays true until code resets it.
        /// </summary>
        public static bool changed { get; set; }
        public static bool enabled { get; set; } = true;
        public static Color color { get; set; } = new Color(1, 1, 1, 1);

        // Once per frame: a new click may be taken and GUILayout starts again at the top.
        internal static void NewFrameCheck()
        {
            if (frame == Time.frameCount) return;
            frame = Time.frameCount;
            clickUsed = false;
            offsets.Clear();
            GUILayout.Reset();
        }

        // The mouse in GUI coordinates of rect r, if button 0 went down this frame inside r and no control took it.
        static bool Click(Rect r, out Vector2 local)
        {
            NewFrameCheck();
            local = Vector2.zero;
            if (!enabled || clickUsed || !Input.GetMouseButtonDown(0)) return false;
            var off = offsets.Count > 0 ? offsets.Peek() : Vector2.zero;
            Vector3 a = matrix.MultiplyPoint3x4(new Vector3(r.x + off.x, r.y + off.y, 0));
            Vector3 b = matrix.MultiplyPoint3x4(new Vector3(r.x + off.x + r.width, r.y + off.y + r.height, 0));
            float mx = Input.mousePosition.x, my = Screen.height - Input.mousePosition.y;
            float x0 = Math.Min(a.x, b.x), x1 = Math.Max(a.x, b.x), y0 = Math.Min(a.y, b.y), y1 = Math.Max(a.y, b.y);
            if (mx < x0 || mx >= x1 || my < y0 || my >= y1) return false;
            clickUsed = true;
            local = new Vector2(x1 > x0 ? (mx - x0) / (x1 - x0) : 0, y1 > y0 ? (my - y0) / (y1 - y0) : 0);
            return true;
        }
        internal static bool Clicked(Rect r) { return Click(r, out _); }

        /// <summary>
        /// Here the press alone counts as a click. Unity's button fires when the mouse is released
        /// over it after the press began there.
        /// </summary>
        public static bool Button(Rect r, string text) { return Clicked(r); }
        public static bool Button(Rect r, GUIContent content) { return Clicked(r); }
        public static bool Button(Rect r, Texture image) { return Clicked(r); }
        /// <summary>
        /// This is true only on the frame the button goes down, while Unity's RepeatButton is true
        /// on every frame it stays held.
        /// </summary>
        public static bool RepeatButton(Rect r, string text) { return Clicked(r); }
        public static void Label(Rect r, string text) { NewFrameCheck(); }
        public static void Label(Rect r, GUIContent content) { NewFrameCheck(); }
        public static void Box(Rect r, string text) { NewFrameCheck(); }
        public static void Box(Rect r, GUIContent content) { NewFrameCheck(); }
        public static void DrawTexture(Rect r, Texture image) { NewFrameCheck(); }
        public static void DrawTexture(Rect r, Texture image, ScaleMode mode) { NewFrameCheck(); }
        public static void DrawTexture(Rect r, Texture image, ScaleMode mode, bool alphaBlend) { NewFrameCheck(); }
        public static void DrawTexture(Rect r, Texture image, ScaleMode mode, bool alphaBlend, float imageAspect) { NewFrameCheck(); }

        public static string TextField(Rect r, string text) { return TextField(r, text, -1); }
        /// <summary>
        /// This only cuts the text to maxLength. No typed input ever reaches it, unlike Unity,
        /// where the focused field takes keystrokes.
        /// </summary>
        public static string TextField(Rect r, string text, int maxLength)
        {
            NewFrameCheck();
            string result = text ?? "";
            if (maxLength >= 0 && result.Length > maxLength) result = result.Substring(0, maxLength);
            changed = result != text;
            return result;
        }
        public static string TextArea(Rect r, string text) { return TextField(r, text, -1); }

        public static bool Toggle(Rect r, bool value, string text) { bool v = Clicked(r) ? !value : value; changed = v != value; return v; }
        public static bool Toggle(Rect r, bool value, GUIContent content) { return Toggle(r, value, content?.text); }

        public static int Toolbar(Rect r, int selected, string[] texts) { return SelectionGrid(r, selected, texts == null ? 0 : texts.Length, texts == null ? 1 : texts.Length); }
        public static int Toolbar(Rect r, int selected, GUIContent[] contents) { return SelectionGrid(r, selected, contents == null ? 0 : contents.Length, contents == null ? 1 : contents.Length); }
        public static int SelectionGrid(Rect r, int selected, string[] texts, int xCount) { return SelectionGrid(r, selected, texts == null ? 0 : texts.Length, xCount); }
        public static int SelectionGrid(Rect r, int selected, GUIContent[] contents, int xCount) { return SelectionGrid(r, selected, contents == null ? 0 : contents.Length, xCount); }
        static int SelectionGrid(Rect r, int selected, int count, int xCount)
        {
            int result = selected;
            changed = false;
            if (count > 0 && Click(r, out var at))
            {
                int cols = Math.Max(1, Math.Min(xCount, count)), rows = (count + cols - 1) / cols;
                int i = Math.Min(rows - 1, (int)(at.y * rows)) * cols + Math.Min(cols - 1, (int)(at.x * cols));
                if (i < count) { result = i; changed = true; }
            }
            return result;
        }

        public static Rect Window(int id, Rect r, WindowFunction func, string text) { return Window(id, r, func, new GUIContent(text)); }
        public static Rect Window(int id, Rect r, WindowFunction func, GUIContent content)
        {
            NewFrameCheck();
            var off = offsets.Count > 0 ? offsets.Peek() : Vector2.zero;
            offsets.Push(new Vector2(off.x + r.x, off.y + r.y));
            try { func?.Invoke(id); }
            finally { offsets.Pop(); }
            return r;
        }
        /// <summary>
        /// This does nothing, so Window always returns the rect it was given. In Unity, dragging
        /// moves the window and Window returns the new rect.
        /// </summary>
        public static void DragWindow() { }
        public static void DragWindow(Rect r) { }
    }

    public static class GUILayout
    {
        const float RowHeight = 30f;
        static readonly Stack<(Rect area, float outerCursor)> areas = new Stack<(Rect, float)>();
        static float cursorY;

        internal static void Reset() { areas.Clear(); cursorY = 0; }

        static Rect Area { get { return areas.Count > 0 ? areas.Peek().area : new Rect(0, 0, Screen.width, Screen.height); } }

        static Rect Next(GUILayoutOption[] options)
        {
            GUI.NewFrameCheck();
            var area = Area;
            float w = area.width, h = RowHeight;
            foreach (var o in options ?? new GUILayoutOption[0])
            {
                if (o == null) continue;
                switch (o.kind)
                {
                    case "Width": w = o.value; break;
                    case "MaxWidth": w = Math.Min(w, o.value); break;
                    case "MinWidth": w = Math.Max(w, o.value); break;
                    case "Height": h = o.value; break;
                    case "MinHeight": h = Math.Max(h, o.value); break;
                    case "MaxHeight": h = Math.Min(h, o.value); break;
                }
            }
            var r = new Rect(area.x, area.y + cursorY, w, h);
            cursorY += h;
            return r;
        }

        public static void BeginArea(Rect r) { GUI.NewFrameCheck(); areas.Push((r, cursorY)); cursorY = 0; }
        public static void EndArea() { cursorY = areas.Count > 0 ? areas.Pop().outerCursor : 0; }
        /// <summary>
        /// This returns the position unchanged and neither clips nor scrolls the content, while
        /// Unity returns the position as the user scrolls it.
        /// </summary>
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { GUI.NewFrameCheck(); return scrollPosition; }
        public static void EndScrollView() { }
        public static void BeginVertical(params GUILayoutOption[] options) { GUI.NewFrameCheck(); }
        public static void EndVertical() { }
        /// <summary>
        /// Controls inside still stack vertically in 30 px rows, while Unity places them side by
        /// side.
        /// </summary>
        public static void BeginHorizontal(params GUILayoutOption[] options) { GUI.NewFrameCheck(); }
        public static void EndHorizontal() { }
        public static void FlexibleSpace() { }
        public static void Space(float pixels) { GUI.NewFrameCheck(); cursorY += pixels; }

        public static void Label(string text, params GUILayoutOption[] options) { Next(options); }
        public static void Box(string text, params GUILayoutOption[] options) { Next(options); }
        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Clicked(Next(options)); }
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options)
        {
            bool v = GUI.Clicked(Next(options)) ? !value : value;
            GUI.changed = v != value;
            return v;
        }
        public static string TextField(string text, params GUILayoutOption[] options) { return GUI.TextField(Next(options), text); }
        public static string TextArea(string text, params GUILayoutOption[] options) { return GUI.TextField(Next(options), text); }

        public static GUILayoutOption Width(float w) { return new GUILayoutOption("Width", w); }
        public static GUILayoutOption Height(float h) { return new GUILayoutOption("Height", h); }
        public static GUILayoutOption MinWidth(float w) { return new GUILayoutOption("MinWidth", w); }
        public static GUILayoutOption MaxWidth(float w) { return new GUILayoutOption("MaxWidth", w); }
        public static GUILayoutOption MinHeight(float h) { return new GUILayoutOption("MinHeight", h); }
        public static GUILayoutOption MaxHeight(float h) { return new GUILayoutOption("MaxHeight", h); }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = new Color(1, 1, 1, 1);
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
