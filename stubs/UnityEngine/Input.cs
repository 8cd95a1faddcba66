// Stand-in for Unity's input (not the real library): keys, buttons, axes and the mouse as fed by the start through Host.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public static class Input
    {
        internal static readonly HashSet<object> held = new HashSet<object>(), want = new HashSet<object>(), down = new HashSet<object>(), up = new HashSet<object>(), queued = new HashSet<object>(), pulsing = new HashSet<object>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetButton(string name) => held.Contains(name);
        public static bool GetButtonDown(string name) => down.Contains(name);
        /// <summary>
        /// An axis that was never set reads 0 here, and a value set with SetAxis is returned as
        /// given. Unity throws an ArgumentException for an axis that is not defined, and it smooths
        /// GetAxis.
        /// </summary>
        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0;
        /// <summary>
        /// This gives the same value as GetAxis, with no separate raw reading, unlike Unity.
        /// </summary>
        public static float GetAxisRaw(string name) => GetAxis(name);
        public static Vector2 mouseScrollDelta => new Vector2(0, GetAxis("Mouse ScrollWheel"));
    }

    public static partial class Host
    {
        public static void PressKey(KeyCode k) => Input.queued.Add(k);
        public static void HoldKey(KeyCode k, bool held) { if (held) Input.want.Add(k); else Input.want.Remove(k); }
        public static void PressButton(string name) => Input.queued.Add(name);
        public static void HoldButton(string name, bool held) { if (held) Input.want.Add(name); else Input.want.Remove(name); }
        public static void SetAxis(string name, float v) => Input.axes[name] = v;
        static void BeginInput()
        {
            foreach (var k in Input.queued.ToArray())
                if (!Input.held.Contains(k)) { Input.want.Add(k); Input.pulsing.Add(k); Input.queued.Remove(k); }
                else if (Input.want.Contains(k)) Input.queued.Remove(k);
            foreach (var k in Input.held.Union(Input.want).ToArray())
            {
                bool w = Input.want.Contains(k), h = Input.held.Contains(k);
                if (w && !h) { Input.down.Add(k); Input.held.Add(k); }
                else if (!w && h) { Input.up.Add(k); Input.held.Remove(k); }
            }
        }
        static void EndInput()
        {
            Input.down.Clear(); Input.up.Clear();
            Input.want.ExceptWith(Input.pulsing); Input.pulsing.Clear();
        }
        static void ResetInput()
        {
            foreach (var s in new[] { Input.held, Input.want, Input.down, Input.up, Input.queued, Input.pulsing }) s.Clear();
            Input.axes.Clear();
        }
    }
}
