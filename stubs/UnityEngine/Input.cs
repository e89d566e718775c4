// Stand-in for UnityEngine.Input: touches and keys that the example's commands (or a test) press for one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None, Escape, Return, Space }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly List<Touch> touches = new List<Touch>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly HashSet<int> mouseDown = new HashSet<int>();

        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return mouseDown.Contains(button); }

        /// <summary>Presses a key for the next frame.</summary>
        public static void PressKey(KeyCode key) { keysDown.Add(key); }

        /// <summary>Sets the pointer for the next frame: a touch (and mouse button 0) at a screen position in this phase.</summary>
        public static void Pointer(Vector2 screenPosition, TouchPhase phase)
        {
            touches.Add(new Touch { position = screenPosition, phase = phase });
            if (phase == TouchPhase.Began) mouseDown.Add(0);
        }

        /// <summary>Ends the frame's presses (called by the frame loop after the frame).</summary>
        internal static void EndFrame() { touches.Clear(); keysDown.Clear(); mouseDown.Clear(); }

        internal static void Reset() { EndFrame(); }
    }
}
