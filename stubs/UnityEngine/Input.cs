// Stand-in for UnityEngine.Input: keys down and up per frame, axes and touches, all set by the
// player program (or a test) for the frames to come.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift, RightShift, LeftControl, RightControl,
        Mouse0, Mouse1, Mouse2
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> queued = new HashSet<KeyCode>();
        static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly List<Touch> queuedTouches = new List<Touch>();
        static Touch[] frameTouches = new Touch[0];
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        internal static void Reset()
        {
            queued.Clear();
            down.Clear();
            up.Clear();
            queuedTouches.Clear();
            frameTouches = new Touch[0];
            axes.Clear();
        }

        /// <summary>Presses a key for the next frame; it is released the frame after.</summary>
        public static void PressKey(KeyCode key) { queued.Add(key); }

        /// <summary>Holds an axis (Horizontal, Vertical, ...) at a value until set again.</summary>
        public static void SetAxis(string name, float value) { axes[name] = value; }

        /// <summary>A touch seen in the next frame.</summary>
        public static void AddTouch(Touch touch) { queuedTouches.Add(touch); }

        internal static void BeginFrame()
        {
            up = down;
            down = new HashSet<KeyCode>(queued);
            queued.Clear();
            frameTouches = queuedTouches.ToArray();
            queuedTouches.Clear();
            if (frameTouches.Length > 0) mousePosition = frameTouches[frameTouches.Length - 1].position;
        }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

        public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0; }

        public static int touchCount { get { return frameTouches.Length; } }
        public static Touch[] touches { get { return frameTouches.ToArray(); } }
        public static Touch GetTouch(int index) { return frameTouches[index]; }

        public static Vector3 mousePosition { get; private set; }
        public static bool GetMouseButton(int button) { return frameTouches.Any(t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled); }
    }
}
