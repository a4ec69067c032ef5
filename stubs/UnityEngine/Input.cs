// Stand-in for the Unity engine (headless, no drawing): Input, fed by the host (touches, mouse, keys).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Ended = 3,
        Canceled = 4
    }

    // Positions are screen pixels, y up from the bottom.
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    // Unity's key codes (the ones a script or host may name).
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Home = 278,
        Menu = 319,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
    }

    public static class Input
    {
        static Touch[] current = new Touch[0];
        static Vector3 mouse;
        static bool mouseHeld, mouseDown;
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static int touchCount { get { return current.Length; } }
        public static Touch GetTouch(int index) { return current[index]; }

        public static Vector3 mousePosition { get { return mouse; } }
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        // ---- host ----

        // The touches of the next frame only.
        public static void SetTouches(params Touch[] touches) { current = touches; }

        // Moves the mouse; down=true on a released button makes GetMouseButtonDown(0) true for the next frame.
        public static void SetMouse(Vector3 screenPos, bool down)
        {
            mouse = screenPos;
            if (down && !mouseHeld) mouseDown = true;
            mouseHeld = down;
        }

        // GetKeyDown(key) is true during the next frame.
        public static void PressKey(KeyCode key) { keysDown.Add(key); }

        internal static void EndFrame()
        {
            current = new Touch[0];
            mouseDown = false;
            keysDown.Clear();
        }

        internal static void Clear()
        {
            EndFrame();
            mouse = Vector3.zero;
            mouseHeld = false;
        }
    }
}
