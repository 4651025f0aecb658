// Stand-in for Behavior Designer's Behavior, BehaviorTree and ExternalBehavior (plain .NET, no engine).
using System;
using System.Collections.Generic;
using System.Reflection;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using Task = BehaviorDesigner.Runtime.Tasks.Task;

namespace BehaviorDesigner.Runtime
{
    /// <summary>
    /// A tree asset: a root task and the tree's variables (each with its Name set), built in code
    /// by the host. Every Behavior it is given to runs its own copy of the tasks and variables.
    /// </summary>
    public class ExternalBehavior : ScriptableObject
    {
        /// <summary>
        /// Here the tree is two plain fields set in code; Behavior Designer's ExternalBehavior
        /// keeps its tree in serialized BehaviorSource data edited in the editor.
        /// </summary>
        public Task Root;
        public List<SharedVariable> Variables = new List<SharedVariable>();
    }

    /// <summary>
    /// Runs the tree of its ExternalBehavior: ticks the root once per Update while enabled, restarts
    /// it after it ends when RestartWhenComplete, keeps the variables by name and the events.
    /// </summary>
    public abstract class Behavior : MonoBehaviour
    {
        public bool StartWhenEnabled = true;
        public bool PauseWhenDisabled;
        public bool RestartWhenComplete = true;

        ExternalBehavior external_;
        TreeState state_;

        /// <summary>Setting it stops a running tree; the new tree starts with EnableBehavior (or on enable).</summary>
        public ExternalBehavior ExternalBehavior
        {
            get => external_;
            set
            {
                OwnState?.Disable(false);
                external_ = value;
                state_ = null;
            }
        }

        public TaskStatus ExecutionStatus => OwnState?.ExecutionStatus ?? TaskStatus.Inactive;

        // A copied component (Instantiate) shares the original's fields; it builds its own state.
        TreeState OwnState => state_ != null && state_.Owner == this ? state_ : null;
        TreeState State => OwnState ?? (state_ = new TreeState(this, external_));

        public SharedVariable GetVariable(string name) => State.GetVariable(name);

        public void SetVariable(string name, SharedVariable item) => State.SetVariable(name, item);

        public void SetVariableValue(string name, object value)
        {
            var variable = GetVariable(name);
            if (variable == null)
            {
                Debug.LogError("Error: No variable exists with name " + name);
                return;
            }
            variable.SetValue(value);
        }

        /// <summary>
        /// Events in this stub carry no arguments, while Behavior Designer's SendEvent and
        /// RegisterEvent also have generic overloads that pass up to three arguments to handlers.
        /// </summary>
        public void SendEvent(string name) => State.SendEvent(name);
        public void RegisterEvent(string name, System.Action handler) => State.RegisterEvent(name, handler);
        public void UnregisterEvent(string name, System.Action handler) => State.UnregisterEvent(name, handler);

        public void EnableBehavior() => State.Enable();
        public void DisableBehavior(bool pause = false) => OwnState?.Disable(pause);

        protected void OnEnable()
        {
            var state = OwnState;
            if (state != null && state.Paused) state.Enable();
            else if (StartWhenEnabled && external_ != null) EnableBehavior();
        }

        protected void OnDisable() => OwnState?.Disable(PauseWhenDisabled);

        /// <summary>
        /// Each Behavior ticks its own tree from its Update once per frame; in Behavior Designer a
        /// separate BehaviorManager component ticks the trees.
        /// </summary>
        protected void Update() => OwnState?.Tick();
    }

    public class BehaviorTree : Behavior { }

    /// <summary>One Behavior's copy of a tree and the state of its run.</summary>
    sealed class TreeState
    {
        public readonly Behavior Owner;
        public TaskStatus ExecutionStatus = TaskStatus.Inactive;
        public bool Paused { get; private set; }

        readonly Dictionary<string, SharedVariable> variables_ = new Dictionary<string, SharedVariable>();
        readonly Dictionary<string, List<System.Action>> events_ = new Dictionary<string, List<System.Action>>();
        readonly List<Task> tasks_ = new List<Task>(); // depth first, parents before children
        readonly List<(Conditional task, TaskStatus status)> watched_ = new List<(Conditional, TaskStatus)>();
        readonly Task root_;
        bool awoken_;
        bool running_;
        int tick_;
        int generation_; // bumped on stop/start so a tick interrupted by them unwinds without touching state

        public TreeState(Behavior owner, ExternalBehavior external)
        {
            Owner = owner;
            if (external == null) return;
            foreach (var v in external.Variables)
            {
                if (v != null) variables_[v.Name] = v.Clone();
            }
            if (external.Root != null) root_ = cloneTask(external.Root);
        }

        public SharedVariable GetVariable(string name) => name != null && variables_.TryGetValue(name, out var v) ? v : null;

        public void SetVariable(string name, SharedVariable item)
        {
            if (variables_.TryGetValue(name, out var existing)) existing.SetValue(item.GetValue());
            else
            {
                item.Name = name;
                variables_[name] = item;
            }
        }

        public void RegisterEvent(string name, System.Action handler)
        {
            if (!events_.TryGetValue(name, out var list)) events_[name] = list = new List<System.Action>();
            list.Add(handler);
        }

        public void UnregisterEvent(string name, System.Action handler)
        {
            if (events_.TryGetValue(name, out var list)) list.Remove(handler);
        }

        public void SendEvent(string name)
        {
            if (!events_.TryGetValue(name, out var list)) return;
            foreach (var handler in list.ToArray()) handler();
        }

        public void Enable()
        {
            if (root_ == null)
            {
                Debug.LogWarning(Owner.name + ": the behavior tree has no tasks to run");
                return;
            }
            if (running_)
            {
                if (!Paused) return;
                Paused = false;
                foreach (var t in tasks_) t.OnPause(false);
                return;
            }
            generation_++;
            running_ = true;
            ExecutionStatus = TaskStatus.Running;
            if (!awoken_)
            {
                awoken_ = true;
                foreach (var t in tasks_) t.OnAwake();
            }
        }

        public void Disable(bool pause)
        {
            if (!running_) return;
            if (pause)
            {
                if (Paused) return;
                Paused = true;
                foreach (var t in tasks_) t.OnPause(true);
                return;
            }
            generation_++;
            running_ = false;
            Paused = false;
            watched_.Clear();
            ExecutionStatus = TaskStatus.Inactive;
            for (int i = tasks_.Count - 1; i >= 0; i--)
            {
                var t = tasks_[i];
                if (t.Status != TaskStatus.Running) continue;
                t.Status = TaskStatus.Inactive;
                if (t is ParentTask p) p.RunningChild = null;
                t.OnEnd();
            }
            foreach (var t in tasks_) t.OnBehaviorComplete();
        }

        public void Tick()
        {
            if (!running_ || Paused) return;
            tick_++;
            int generation = generation_;
            reevaluate();
            if (generation != generation_) return;
            var status = run(root_, generation);
            if (generation != generation_ || status == TaskStatus.Running) return;
            ExecutionStatus = status;
            foreach (var t in tasks_) t.OnBehaviorComplete();
            if (generation == generation_ && !Owner.RestartWhenComplete) running_ = false;
        }

        TaskStatus run(Task task, int generation)
        {
            if (task.Status != TaskStatus.Running)
            {
                task.Status = TaskStatus.Running;
                if (task is ParentTask started)
                {
                    started.RunningChild = null;
                    started.LastChildStatus = TaskStatus.Inactive;
                }
                task.OnStart();
                if (generation != generation_) return TaskStatus.Inactive;
            }
            var status = task is ParentTask parent ? runChildren(parent, generation) : task.OnUpdate();
            if (generation != generation_ || status == TaskStatus.Running) return status;
            task.Status = status;
            task.EndedTick = tick_;
            task.OnEnd();
            if (task is Conditional c && c.Parent is Composite { AbortType: not AbortType.None })
            {
                watched_.RemoveAll(w => w.task == c);
                watched_.Add((c, status));
            }
            return status;
        }

        /// <summary>
        /// Conditional aborts: evaluates again each watched conditional whose scope runs a later branch;
        /// the first whose result changed (for LowerPriority: turned to Success) ends that branch and
        /// sends its scope back to it.
        /// </summary>
        void reevaluate()
        {
            for (int i = 0; i < watched_.Count; i++)
            {
                var (task, status) = watched_[i];
                var composite = (Composite)task.Parent;
                var type = composite.AbortType;
                ParentTask scope;
                int index;
                if (composite.Status == TaskStatus.Running)
                {
                    if (type != AbortType.Self && type != AbortType.Both) continue;
                    (scope, index) = (composite, composite.Children.IndexOf(task));
                }
                else if ((type == AbortType.LowerPriority || type == AbortType.Both) && composite.Parent?.Status == TaskStatus.Running)
                {
                    (scope, index) = (composite.Parent, composite.Parent.Children.IndexOf(composite));
                }
                else
                {
                    watched_.RemoveAt(i--);
                    continue;
                }
                if (scope.RunningChild == null || scope.Children.IndexOf(scope.RunningChild) <= index) continue;
                var now = task.OnUpdate();
                if (now == status || (scope != composite && now != TaskStatus.Success))
                {
                    watched_[i] = (task, now);
                    continue;
                }
                watched_.RemoveAt(i);
                var running = new List<Task>();
                for (var t = scope.RunningChild; t != null; t = (t as ParentTask)?.RunningChild) running.Add(t);
                scope.RunningChild = null;
                for (int j = running.Count - 1; j >= 0; j--)
                {
                    running[j].Status = TaskStatus.Inactive;
                    if (running[j] is ParentTask p) p.RunningChild = null;
                    running[j].OnEnd();
                }
                scope.OnConditionalAbort(index);
                return;
            }
        }

        TaskStatus runChildren(ParentTask parent, int generation)
        {
            if (parent.RunningChild != null)
            {
                var status = run(parent.RunningChild, generation);
                if (generation != generation_ || status == TaskStatus.Running) return status;
                parent.RunningChild = null;
                parent.LastChildStatus = status;
                parent.OnChildExecuted(status);
            }
            while (parent.CanExecute())
            {
                var child = parent.Children[parent.CurrentChildIndex()];
                // A task ends at most once per tick; a parent that would rerun it waits for the next tick.
                if (child.EndedTick == tick_) return TaskStatus.Running;
                var status = run(child, generation);
                if (generation != generation_) return status;
                if (status == TaskStatus.Running)
                {
                    parent.RunningChild = child;
                    return TaskStatus.Running;
                }
                parent.LastChildStatus = status;
                parent.OnChildExecuted(status);
            }
            var result = parent.OverrideStatus(parent.LastChildStatus);
            return result == TaskStatus.Inactive ? TaskStatus.Failure : result;
        }

        /// <summary>
        /// A fresh task of the template's type (its own initializers run) with the template's public
        /// and [SerializeField] fields copied, child tasks cloned and shared variables bound by name.
        /// </summary>
        Task cloneTask(Task template)
        {
            var type = template.GetType();
            var copy = (Task)Activator.CreateInstance(type, true);
            copy.FriendlyName = template.FriendlyName;
            copy.Attach(Owner);
            tasks_.Add(copy);
            for (var t = type; t != typeof(Task) && t != typeof(ParentTask); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    f.SetValue(copy, copyValue(f.GetValue(template), f.FieldType));
                }
            }
            if (template is ParentTask parent)
            {
                var children = ((ParentTask)copy).Children;
                children.Clear();
                foreach (var child in parent.Children)
                {
                    var childCopy = cloneTask(child);
                    childCopy.Parent = (ParentTask)copy;
                    children.Add(childCopy);
                }
            }
            return copy;
        }

        object copyValue(object value, Type fieldType)
        {
            if (value is Task task) return cloneTask(task);
            if (typeof(SharedVariable).IsAssignableFrom(fieldType))
            {
                var local = value as SharedVariable;
                if (local == null)
                {
                    if (fieldType.IsAbstract) return null;
                    local = (SharedVariable)Activator.CreateInstance(fieldType);
                }
                if (!string.IsNullOrEmpty(local.Name) && variables_.TryGetValue(local.Name, out var shared)
                    && fieldType.IsInstanceOfType(shared))
                {
                    shared.IsShared = true;
                    return shared;
                }
                return value == null ? local : local.Clone();
            }
            return value;
        }
    }
}
