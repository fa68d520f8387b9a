// Stand-in for the Unity engine (Screen, Input, KeyCode, TouchPhase, Touch): the host sets the screen size and the
// input state; "down" and "up" states last one frame (Input.EndFrame runs after each frame). As on a phone, touch 0
// also drives mouse button 0 and the mouse position.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// The screen size stays at 720 by 1280 until the host calls SetSize, unlike Unity, which
        /// reports the real size of the window or display.
        /// </summary>
        public static int width { get; private set; } = 720;
        public static int height { get; private set; } = 1280;
        public static void SetSize(int w, int h) { width = w; height = h; }
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public Touch(int fingerId, Vector2 position, Vector2 deltaPosition, TouchPhase phase)
        {
            this.fingerId = fingerId; this.position = position; this.deltaPosition = deltaPosition; this.phase = phase;
        }
        public int fingerId { get; }
        public Vector2 position { get; }
        public Vector2 deltaPosition { get; }
        public TouchPhase phase { get; }
        /// <summary>
        /// Every touch reports one tap in this stub, unlike Unity, which counts quick successive
        /// taps at the same place.
        /// </summary>
        public int tapCount { get { return 1; } }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly bool[] mouseHeld = new bool[7], mouseDown = new bool[7], mouseUp = new bool[7];
        static readonly List<Touch> touchList = new List<Touch>();

        public static Vector3 mousePosition { get; private set; }
        public static Vector3 acceleration { get; private set; }
        public static Touch[] touches { get { return touchList.ToArray(); } }
        public static int touchCount { get { return touchList.Count; } }
        public static Touch GetTouch(int index) { return touchList[index]; }
        public static bool anyKey { get { return held.Count > 0 || mouseHeld.Any(b => b); } }
        public static bool anyKeyDown { get { return down.Count > 0 || mouseDown.Any(b => b); } }

        /// <summary>
        /// Mouse buttons only set the mouse arrays here, so KeyCode.Mouse0 to Mouse6 read as held
        /// only when the host passes them to SetKey, unlike Unity, where those key codes follow the
        /// mouse buttons.
        /// </summary>
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetMouseButton(int button) { return Valid(button) && mouseHeld[button]; }
        public static bool GetMouseButtonDown(int button) { return Valid(button) && mouseDown[button]; }
        public static bool GetMouseButtonUp(int button) { return Valid(button) && mouseUp[button]; }
        static bool Valid(int button) { return button >= 0 && button < mouseHeld.Length; }

        // Host side.
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed) { if (held.Add(key)) down.Add(key); }
            else if (held.Remove(key)) up.Add(key);
        }

        public static void SetMouse(int button, bool pressed, Vector3 position)
        {
            mousePosition = position;
            if (!Valid(button) || mouseHeld[button] == pressed) return;
            mouseHeld[button] = pressed;
            if (pressed) mouseDown[button] = true; else mouseUp[button] = true;
        }

        public static void SetMousePosition(Vector3 position) { mousePosition = position; }

        public static void SetAcceleration(Vector3 value) { acceleration = value; }

        // A touch of this frame: Began adds a finger, Moved moves it, Ended/Canceled lift it after this frame.
        public static void SetTouch(int fingerId, TouchPhase phase, Vector2 position)
        {
            int i = touchList.FindIndex(t => t.fingerId == fingerId);
            Vector2 delta = i >= 0 ? position - touchList[i].position : Vector2.zero;
            var touch = new Touch(fingerId, position, delta, phase);
            if (i >= 0) touchList[i] = touch; else touchList.Add(touch);
            if (fingerId != 0) return;
            if (phase == TouchPhase.Began) SetMouse(0, true, position);
            else if (phase == TouchPhase.Ended || phase == TouchPhase.Canceled) SetMouse(0, false, position);
            else mousePosition = position;
        }

        internal static void EndFrame()
        {
            down.Clear(); up.Clear();
            for (int i = 0; i < mouseDown.Length; i++) mouseDown[i] = mouseUp[i] = false;
            touchList.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
            for (int i = 0; i < touchList.Count; i++)
                touchList[i] = new Touch(touchList[i].fingerId, touchList[i].position, Vector2.zero, TouchPhase.Stationary);
        }

        internal static void Clear()
        {
            EndFrame();
            held.Clear(); touchList.Clear();
            for (int i = 0; i < mouseHeld.Length; i++) mouseHeld[i] = false;
            mousePosition = Vector3.zero; acceleration = Vector3.zero;
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
        Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
        LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268, KeypadMinus = 269, KeypadPlus = 270, KeypadEnter = 271, KeypadEquals = 272,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Menu = 319,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }
}
