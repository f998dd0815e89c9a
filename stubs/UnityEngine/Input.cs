// A stand-in for the Unity engine: the keyboard (Input, KeyCode) and the gamepads.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only these keys exist, and their numeric values differ from Unity's KeyCode, so
    /// Enum.IsDefined accepts only these names.
    /// </summary>
    public enum KeyCode
    {
        Space, Escape, UpArrow, DownArrow, LeftArrow, RightArrow, Semicolon,
        A, D, F, G, H, K, L, O, S, T, W
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly Dictionary<KeyCode, int> downFrame = new Dictionary<KeyCode, int>();

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return downFrame.TryGetValue(key, out int f) && f == Engine.frame; }
        /// <summary>
        /// Only keyboard keys count here; Unity's anyKeyDown also counts mouse buttons.
        /// </summary>
        public static bool anyKeyDown { get { return downFrame.ContainsValue(Engine.frame); } }
    }
}

namespace UnityEngine.Experimental.Input
{
    public class InputControl
    {
        public string name { get; internal set; }
    }

    public class ButtonControl : InputControl
    {
        bool pressed;
        int downFrame;
        public bool wasPressedThisFrame { get { return pressed && downFrame == Engine.frame; } }

        /// <summary>For the host: held from the next frame on, or released.</summary>
        public void Set(bool value)
        {
            if (value && !pressed) downFrame = Engine.frame + 1;
            pressed = value;
        }
    }

    public class AxisControl : InputControl
    {
        internal float value;
        public float ReadValue() { return value; }
    }

    public class StickControl : InputControl
    {
        public AxisControl x { get; } = new AxisControl();
        public AxisControl y { get; } = new AxisControl();
        public Vector2 ReadValue() { return new Vector2(x.value, y.value); }

        /// <summary>For the host: where the stick stands.</summary>
        public void Set(Vector2 value)
        {
            x.value = value.x;
            y.value = value.y;
        }
    }

    public class Gamepad : InputControl
    {
        internal static Gamepad[] connected = new Gamepad[0];
        public static IReadOnlyList<Gamepad> all { get { return connected; } }
        public StickControl leftStick { get; } = new StickControl();
        public StickControl rightStick { get; } = new StickControl();
        public ButtonControl aButton { get; } = new ButtonControl();
        public ButtonControl bButton { get; } = new ButtonControl();
        public ButtonControl xButton { get; } = new ButtonControl();
        public ButtonControl yButton { get; } = new ButtonControl();
        public ButtonControl leftShoulder { get; } = new ButtonControl();
        public ButtonControl rightShoulder { get; } = new ButtonControl();
    }
}
