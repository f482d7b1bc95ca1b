// Stand-in for UnityEngine.Input (with KeyCode, Touch and TouchPhase): input comes from state the
// host sets. Host: Input.PressKey(key) makes GetKeyDown(key) true during the next Engine.Step only;
// Input.SetMouse(held, position) sets button 0 and mousePosition (screen pixels) until changed.
// There is no touch screen: touchCount is 0.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        A = 97,
        Escape = 27
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Ended
    }

    public struct Touch
    {
        public Vector2 position { get; }
        public TouchPhase phase { get; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> thisFrame = new HashSet<KeyCode>();
        static bool mouseHeld;
        static Vector3 mouse;
        static bool axesReset;

        public static Vector3 mousePosition => mouse;

        public static int touchCount => 0;

        public static Touch GetTouch(int index)
        {
            throw new ArgumentException("Index out of bounds.");
        }

        public static bool GetKeyDown(KeyCode key) => !axesReset && thisFrame.Contains(key);

        public static bool GetMouseButton(int button) => button == 0 && mouseHeld && !axesReset;

        // For the rest of the current frame GetMouseButton and GetKeyDown return false.
        public static void ResetInputAxes()
        {
            axesReset = true;
        }

        public static void PressKey(KeyCode key)
        {
            pressed.Add(key);
        }

        public static void SetMouse(bool held, Vector3 position)
        {
            mouseHeld = held;
            mouse = position;
        }

        internal static void BeginFrame()
        {
            axesReset = false;
            thisFrame.Clear();
            thisFrame.UnionWith(pressed);
            pressed.Clear();
        }

        internal static void EndFrame()
        {
            axesReset = false;
            thisFrame.Clear();
        }

        internal static void Reset()
        {
            pressed.Clear();
            thisFrame.Clear();
            mouseHeld = false;
            mouse = Vector3.zero;
            axesReset = false;
        }
    }
}
