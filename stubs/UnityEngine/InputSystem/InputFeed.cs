// Stand-in for the Input System's devices: the host feeds key and stick states here; enabled actions bound to the
// control's path react, and keys also reach the legacy Input (plain .NET, no devices).
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public static class InputFeed
    {
        private static readonly Dictionary<string, object> controls_ = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        private static readonly Dictionary<string, string> keyCodeNames_ = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "enter", "Return" }, { "leftCtrl", "LeftControl" }, { "rightCtrl", "RightControl" },
            { "contextMenu", "Menu" }, { "printScreen", "Print" },
        };

        /// <summary>
        /// A keyboard key by its Input System name ("a", "space", "enter", "leftShift", "f1", "1", "upArrow"...):
        /// drives bindings "&lt;Keyboard&gt;/NAME" and the legacy Input's KeyCode of that key.
        /// </summary>
        public static void Key(string name, bool down)
        {
            var code = keyCode(name);
            if (code.HasValue) Input.SetKey(code.Value, down);
            set("<Keyboard>/" + name, down ? 1f : 0f);
        }

        /// <summary>A gamepad stick ("leftStick" or "rightStick"): drives bindings "&lt;Gamepad&gt;/STICK".</summary>
        public static void Stick(float x, float y, string stick = "leftStick") => set("<Gamepad>/" + stick, new Vector2(x, y));

        /// <summary>The current value of a control path (float or Vector2), null if never fed.</summary>
        internal static object Read(string path) => path != null && controls_.TryGetValue(path, out var v) ? v : null;

        private static void set(string path, object value)
        {
            if (Equals(Read(path), value)) return;
            controls_[path] = value;
            foreach (var action in InputAction.Enabled.ToArray())
            {
                if (action.enabled && action.Binds(path)) action.ControlChanged(path);
            }
        }

        private static KeyCode? keyCode(string name)
        {
            if (name.Length == 1 && char.IsDigit(name[0])) name = "Alpha" + name;
            else if (name.StartsWith("numpad", StringComparison.OrdinalIgnoreCase)) name = "Keypad" + name.Substring(6);
            else if (keyCodeNames_.TryGetValue(name, out var mapped)) name = mapped;
            // Enum.TryParse would also take a number; names only.
            if (char.IsDigit(name[0]) || !Enum.TryParse(name, true, out KeyCode code)) return null;
            return code;
        }
    }
}
