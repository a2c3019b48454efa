// Stand-in for the Unity engine's keyboard input and the Input System package, written for this
// project's scripts; not Unity's code. The keys held are set from outside for each frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { A, D, J, K, S, W, Return, LeftShift, UpArrow, DownArrow, LeftArrow, RightArrow }

    public static class Input
    {
        static HashSet<KeyCode> _held = new(), _last = new(), _down = new();

        /// <summary>Holds these keys, and no others, from the next frame on.</summary>
        public static void Hold(params KeyCode[] keys) => _held = new(keys);

        public static bool GetKeyDown(KeyCode key) => _down.Contains(key);

        public static float GetAxisRaw(string axisName) => axisName == "Horizontal"
            ? (Held(KeyCode.D) || Held(KeyCode.RightArrow) ? 1 : 0) - (Held(KeyCode.A) || Held(KeyCode.LeftArrow) ? 1 : 0)
            : 0;

        internal static bool Held(KeyCode key) => _held.Contains(key);

        internal static void NextFrame()
        {
            _down = new(_held.Except(_last));
            _last = new(_held);
            InputSystem.InputAction.NextFrame();
        }
    }
}

namespace UnityEngine.InputSystem
{
    /// <summary>
    /// An action bound to keyboard keys, by paths such as "&lt;Keyboard&gt;/j". A 2D vector
    /// composite reads its Up, Down, Left and Right parts. A disabled action reads zero and raises
    /// nothing.
    /// </summary>
    public class InputAction
    {
        static readonly List<InputAction> _enabled = new();
        readonly List<(string part, KeyCode key)> _bindings = new();
        bool _pressed;

        public struct CallbackContext { }

        public struct CompositeSyntax
        {
            readonly InputAction _action;
            internal CompositeSyntax(InputAction action) => _action = action;

            public CompositeSyntax With(string name, string binding)
            {
                _action._bindings.Add((name, Key(binding)));
                return this;
            }
        }

        public InputAction(string name = null, string binding = null)
        {
            if (binding != null) _bindings.Add((null, Key(binding)));
        }

        public event Action<CallbackContext> performed, canceled;
        public bool triggered { get; private set; }

        public CompositeSyntax AddCompositeBinding(string composite) => new(this);

        public void Enable()
        {
            if (!_enabled.Contains(this)) _enabled.Add(this);
        }

        public void Disable()
        {
            _enabled.Remove(this);
            _pressed = triggered = false;
        }

        public TValue ReadValue<TValue>() where TValue : struct =>
            (TValue)(object)new Vector2(Part("Right") - Part("Left"), Part("Up") - Part("Down"));

        float Part(string part) => _enabled.Contains(this) && _bindings.Any(b => b.part == part && Input.Held(b.key)) ? 1 : 0;

        static KeyCode Key(string path) => Enum.Parse<KeyCode>(path[(path.LastIndexOf('/') + 1)..], true);

        internal static void NextFrame()
        {
            foreach (var action in _enabled.ToList())
            {
                bool pressed = action._bindings.Any(b => Input.Held(b.key));
                action.triggered = pressed && !action._pressed;
                if (action.triggered) action.performed?.Invoke(default);
                if (!pressed && action._pressed) action.canceled?.Invoke(default);
                action._pressed = pressed;
            }
        }
    }
}
