// Stand-in for the Input System's actions (InputAction, InputActionMap, InputActionAsset): bindings by control path,
// driven by InputFeed, with the started/performed/canceled phases of the real package (plain .NET, no devices).
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public enum InputActionType { Value, Button, PassThrough }

    public enum InputActionPhase { Disabled, Waiting, Started, Performed, Canceled }

    public struct InputBinding
    {
        public string path { get; set; }
        public string action { get; set; }
    }

    public sealed class InputAction
    {
        /// <summary>Callback argument; a snapshot taken when the phase changed.</summary>
        public struct CallbackContext
        {
            internal InputAction action_;
            internal InputActionPhase phase_;
            internal double startTime_, time_;
            internal object value_;
            internal string control_;

            public InputAction action => action_;
            public InputActionPhase phase => phase_;
            public bool started => phase_ == InputActionPhase.Started;
            public bool performed => phase_ == InputActionPhase.Performed;
            public bool canceled => phase_ == InputActionPhase.Canceled;
            /// <summary>When the control was actuated (kept through performed and canceled).</summary>
            public double startTime => startTime_;
            public double time => time_;
            public double duration => time_ - startTime_;

            /// <summary>float for keys and buttons, Vector2 for sticks; asking for the other type throws, as in the package.</summary>
            public TValue ReadValue<TValue>() where TValue : struct => InputAction.read<TValue>(value_, control_, action_);
        }

        private const float PressPoint = 0.5f, ReleasePoint = 0.375f;
        internal static readonly List<InputAction> Enabled = new List<InputAction>();

        private readonly List<InputBinding> bindings_ = new List<InputBinding>();
        private InputActionPhase phase_ = InputActionPhase.Disabled;
        private object value_;
        private string control_;
        private double startTime_;

        public InputAction(string name = null, InputActionType type = InputActionType.Value, string binding = null)
        {
            this.name = name;
            this.type = type;
            if (binding != null) AddBinding(binding);
        }

        public string name { get; }
        public InputActionType type { get; }
        public InputActionMap actionMap { get; internal set; }
        public bool enabled => phase_ != InputActionPhase.Disabled;
        public InputActionPhase phase => phase_;

        public event Action<CallbackContext> started;
        public event Action<CallbackContext> performed;
        public event Action<CallbackContext> canceled;

        /// <summary>
        /// This stub returns nothing and takes only a path, whereas the package's AddBinding
        /// returns a binding syntax object for chaining and also takes interactions, processors and
        /// groups.
        /// </summary>
        public void AddBinding(string path) => bindings_.Add(new InputBinding { path = path, action = name });

        public TValue ReadValue<TValue>() where TValue : struct
            => phase_ == InputActionPhase.Started || phase_ == InputActionPhase.Performed ? read<TValue>(value_, control_, this) : default;

        public override string ToString() => actionMap != null ? actionMap.name + "/" + name : name;

        public void Enable()
        {
            if (enabled) return;
            phase_ = InputActionPhase.Waiting;
            Enabled.Add(this);
            // Value actions check their controls' state at once; buttons wait for the next press.
            if (type == InputActionType.Value)
            {
                foreach (var b in bindings_)
                {
                    if (magnitude(InputFeed.Read(b.path)) > 0f) { ControlChanged(b.path); break; }
                }
            }
        }

        /// <summary>An action in progress is canceled first.</summary>
        public void Disable()
        {
            if (!enabled) return;
            if (phase_ == InputActionPhase.Started || phase_ == InputActionPhase.Performed)
            {
                value_ = zeroOf(value_);
                fire(canceled, InputActionPhase.Canceled);
            }
            phase_ = InputActionPhase.Disabled;
            Enabled.Remove(this);
        }

        internal bool Binds(string path)
        {
            // Bindings match only when the whole path string is equal, ignoring case, whereas the
            // package resolves paths against devices, so wildcard or usage paths that work there
            // match nothing in this stub.
            foreach (var b in bindings_) if (string.Equals(b.path, path, StringComparison.OrdinalIgnoreCase)) return true;
            return false;
        }

        /// <summary>The bound control with the largest actuation drives the action (the changed one on a tie).</summary>
        internal void ControlChanged(string changed)
        {
            string control = changed;
            object value = InputFeed.Read(changed);
            foreach (var b in bindings_)
            {
                var v = InputFeed.Read(b.path);
                if (magnitude(v) > magnitude(value)) { control = b.path; value = v; }
            }
            float mag = magnitude(value);
            bool inProgress = phase_ == InputActionPhase.Started || phase_ == InputActionPhase.Performed;
            switch (type)
            {
                case InputActionType.Button:
                    if (!inProgress && mag >= PressPoint)
                    {
                        set(control, value, true);
                        fire(started, InputActionPhase.Started);
                        fire(performed, InputActionPhase.Performed);
                        settle(InputActionPhase.Performed);
                    }
                    else if (inProgress && mag <= ReleasePoint)
                    {
                        set(control, value, false);
                        fire(canceled, InputActionPhase.Canceled);
                        settle(InputActionPhase.Waiting);
                    }
                    break;
                case InputActionType.Value:
                    if (mag > 0f)
                    {
                        if (inProgress && Equals(value, value_)) break;
                        set(control, value, !inProgress);
                        if (!inProgress) fire(started, InputActionPhase.Started);
                        fire(performed, InputActionPhase.Performed);
                        settle(InputActionPhase.Started);
                    }
                    else if (inProgress)
                    {
                        set(control, value, false);
                        fire(canceled, InputActionPhase.Canceled);
                        settle(InputActionPhase.Waiting);
                    }
                    break;
                default:
                    set(control, value, true);
                    fire(performed, InputActionPhase.Performed);
                    settle(InputActionPhase.Performed);
                    break;
            }
        }

        /// <summary>A callback may have disabled the action meanwhile; then it stays disabled.</summary>
        private void settle(InputActionPhase phase)
        {
            if (phase_ != InputActionPhase.Disabled) phase_ = phase;
        }

        private void set(string control, object value, bool start)
        {
            control_ = control;
            value_ = value;
            if (start) startTime_ = Time.unscaledTime;
        }

        /// <summary>Each listener runs even if another throws; exceptions are logged, as the package does.</summary>
        private void fire(Action<CallbackContext> handlers, InputActionPhase phase)
        {
            if (phase_ == InputActionPhase.Disabled) return;
            phase_ = phase;
            if (handlers == null) return;
            var ctx = new CallbackContext
            {
                action_ = this, phase_ = phase, startTime_ = startTime_, time_ = Time.unscaledTime,
                value_ = value_, control_ = control_,
            };
            foreach (Action<CallbackContext> h in handlers.GetInvocationList())
            {
                try { h(ctx); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        internal static float magnitude(object v) => v is Vector2 s ? s.magnitude : v is float f ? Math.Abs(f) : 0f;

        private static object zeroOf(object v) => v is Vector2 ? Vector2.zero : v is float ? 0f : null;

        internal static TValue read<TValue>(object value, string control, InputAction action) where TValue : struct
        {
            if (value == null) return default;
            if (value is TValue t) return t;
            throw new InvalidOperationException(
                $"Cannot read value of type '{typeof(TValue).Name}' from control '{control}' bound to action '{action}' "
                + $"(control has value type '{(value is float ? "float" : value.GetType().Name)}')");
        }
    }

    public sealed class InputActionMap
    {
        private readonly List<InputAction> actions_ = new List<InputAction>();

        public InputActionMap(string name = null) { this.name = name; }

        public string name { get; }
        public InputActionAsset asset { get; internal set; }
        public IReadOnlyList<InputAction> actions => actions_;
        public bool enabled => actions_.Exists(a => a.enabled);

        public InputAction AddAction(string name, InputActionType type = InputActionType.Value, string binding = null)
        {
            if (FindAction(name) != null)
                throw new InvalidOperationException($"Cannot add action with duplicate name '{name}' to set '{this.name}'");
            var action = new InputAction(name, type, binding) { actionMap = this };
            actions_.Add(action);
            return action;
        }

        public InputAction FindAction(string nameOrId, bool throwIfNotFound = false)
        {
            // Only the action's name is compared here, whereas the package's FindAction also
            // accepts an action ID and a "map/action" path.
            var found = actions_.Find(a => string.Equals(a.name, nameOrId, StringComparison.OrdinalIgnoreCase));
            if (found == null && throwIfNotFound)
                throw new ArgumentException($"No action '{nameOrId}' in '{name}'", nameof(nameOrId));
            return found;
        }

        public void Enable() { foreach (var a in actions_) a.Enable(); }
        public void Disable() { foreach (var a in actions_) a.Disable(); }
    }

    public class InputActionAsset : ScriptableObject
    {
        private readonly List<InputActionMap> maps_ = new List<InputActionMap>();

        public bool enabled => maps_.Exists(m => m.enabled);

        public InputActionMap AddActionMap(string name) => AddActionMap(new InputActionMap(name));

        public InputActionMap AddActionMap(InputActionMap map)
        {
            if (map.asset != null)
                throw new InvalidOperationException($"Cannot add action map '{map.name}' to asset '{name}' because it already belongs to an asset");
            if (FindActionMap(map.name) != null)
                throw new InvalidOperationException($"An action map called '{map.name}' already exists in the asset");
            map.asset = this;
            maps_.Add(map);
            return map;
        }

        public InputActionMap FindActionMap(string nameOrId, bool throwIfNotFound = false)
        {
            var found = maps_.Find(m => string.Equals(m.name, nameOrId, StringComparison.OrdinalIgnoreCase));
            if (found == null && throwIfNotFound)
                throw new ArgumentException($"Cannot find action map '{nameOrId}' in '{name}'", nameof(nameOrId));
            return found;
        }

        public void Enable() { foreach (var m in maps_) m.Enable(); }
        public void Disable() { foreach (var m in maps_) m.Disable(); }

        private void OnDestroy() => Disable();
    }
}
