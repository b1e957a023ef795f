// Stand-in for the Unity engine's input (Input, Touch, KeyCode): not the engine itself. The start
// sets the touches, mouse, keys, axis and accelerometer for each frame, as the device would.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Ended = 3 }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public enum KeyCode { Space = 32, Escape = 27 }

    public static class Input
    {
        static readonly List<Touch> touches = new List<Touch>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static bool mouseDown, mouseHeld, mouseUp;
        public static Vector3 mousePosition { get; private set; }
        public static Vector3 acceleration { get; set; }
        public static float horizontalAxis { get; set; }

        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static float GetAxis(string axisName) => axisName == "Horizontal" ? horizontalAxis : 0;

        /// <summary>For the next frame only.</summary>
        public static void SetTouch(Vector2 position, TouchPhase phase) =>
            touches.Add(new Touch { position = position, phase = phase });

        /// <summary>down: the button goes down this frame; up: it comes up this frame.</summary>
        public static void SetMouse(Vector3 position, bool down, bool up)
        {
            mousePosition = position;
            mouseDown = down;
            mouseUp = up;
            mouseHeld = down || (mouseHeld && !up);
        }

        public static void PressKey(KeyCode key) => keysDown.Add(key);

        internal static void EndFrame()
        {
            touches.Clear();
            keysDown.Clear();
            mouseDown = mouseUp = false;
        }

        internal static void Reset()
        {
            EndFrame();
            mouseHeld = false;
            mousePosition = Vector3.zero;
            acceleration = Vector3.zero;
            horizontalAxis = 0;
        }
    }
}
