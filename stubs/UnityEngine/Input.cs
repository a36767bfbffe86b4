// Stand-in for Unity's Input: the host feeds the mouse, touches and keys for the coming frames;
// a mouse press over a collider sends OnMouseDown, OnMouseDrag and OnMouseUp as Unity does.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode { None = 0, Space = 32, S = 115 }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly bool[] held = new bool[3], last = new bool[3], down = new bool[3], up = new bool[3];
        static readonly List<Touch> touches = new List<Touch>();
        static readonly HashSet<KeyCode> keysFed = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
        static GameObject mouseTarget;
        static bool freshTouches;

        public static bool touchSupported { get; private set; }
        public static Vector3 mousePosition { get; private set; }
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetMouseButton(int button) => held[button];
        public static bool GetMouseButtonDown(int button) => down[button];
        public static bool GetMouseButtonUp(int button) => up[button];
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        /// <summary>Host: the mouse from the next frame on, at a screen position, button 0 held or not.</summary>
        public static void SetMouse(Vector2 screenPosition, bool button0Held)
        {
            mousePosition = screenPosition;
            held[0] = button0Held;
        }

        /// <summary>Host: the touches of the next frame. Began and Moved become Stationary after
        /// it, Ended and Canceled go away.</summary>
        public static void SetTouches(params Touch[] fed)
        {
            touchSupported = freshTouches = true;
            touches.Clear();
            touches.AddRange(fed);
        }

        /// <summary>Host: the key goes down in the next frame.</summary>
        public static void PressKey(KeyCode key) => keysFed.Add(key);

        internal static void Reset()
        {
            touchSupported = false; touches.Clear(); keysFed.Clear(); keysDown.Clear(); mouseTarget = null;
            mousePosition = Vector3.zero;
            for (int i = 0; i < 3; i++) held[i] = last[i] = down[i] = up[i] = false;
        }

        internal static void BeginFrame()
        {
            for (int i = 0; i < 3; i++) { down[i] = held[i] && !last[i]; up[i] = !held[i] && last[i]; last[i] = held[i]; }
            keysDown.Clear(); keysDown.UnionWith(keysFed); keysFed.Clear();
            if (!freshTouches)
            {
                touches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
                for (int i = 0; i < touches.Count; i++) touches[i] = new Touch { fingerId = touches[i].fingerId, position = touches[i].position, phase = TouchPhase.Stationary };
            }
            freshTouches = false;
        }

        internal static void SendMouseMessages()
        {
            if (down[0] && Camera.main != null)
            {
                var hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(mousePosition), Vector2.zero);
                mouseTarget = hit ? hit.collider.gameObject : null;
                Host.Send(mouseTarget, "OnMouseDown", null);
            }
            else if (held[0] && mouseTarget != null) Host.Send(mouseTarget, "OnMouseDrag", null);
            if (up[0] && mouseTarget != null) { Host.Send(mouseTarget, "OnMouseUp", null); mouseTarget = null; }
        }
    }
}
