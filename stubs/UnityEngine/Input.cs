// A plain stand-in for the Unity engine's API: keys, axes and frame time, written from the game's
// calls; it is not the engine. The host says which keys are held each frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        A, D, L, P, R, S, W,
        Space, Escape, LeftShift,
        UpArrow, DownArrow, LeftArrow, RightArrow,
        Mouse0, Mouse1
    }

    public static class Input
    {
        private static HashSet<KeyCode> _held = new HashSet<KeyCode>();
        private static HashSet<KeyCode> _heldBefore = new HashSet<KeyCode>();

        internal static void NextFrame(IEnumerable<KeyCode> held)
        {
            _heldBefore = _held;
            _held = new HashSet<KeyCode>(held);
        }

        public static bool GetKey(KeyCode key) { return _held.Contains(key); }

        /// <summary>
        /// Held now and not in the frame before.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return _held.Contains(key) && !_heldBefore.Contains(key); }

        public static bool GetMouseButtonDown(int button) { return GetKeyDown(button == 0 ? KeyCode.Mouse0 : KeyCode.Mouse1); }

        /// <summary>
        /// -1, 0 or 1 from the keys of "Horizontal" (A/D, arrows) or "Vertical" (S/W, arrows).
        /// </summary>
        public static float GetAxis(string axisName)
        {
            bool horizontal = axisName == "Horizontal";
            float plus = GetKey(horizontal ? KeyCode.D : KeyCode.W) || GetKey(horizontal ? KeyCode.RightArrow : KeyCode.UpArrow) ? 1 : 0;
            float minus = GetKey(horizontal ? KeyCode.A : KeyCode.S) || GetKey(horizontal ? KeyCode.LeftArrow : KeyCode.DownArrow) ? 1 : 0;
            return plus - minus;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }
}
