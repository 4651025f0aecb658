// Stand-in for Behavior Designer's task classes (BehaviorDesigner.Runtime.Tasks), plain .NET, no engine.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    public enum TaskStatus { Inactive, Failure, Success, Running }

    /// <summary>Which running tasks a composite's conditional children may abort when their result changes.</summary>
    public enum AbortType { None, Self, LowerPriority, Both }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class TaskCategoryAttribute : Attribute
    {
        public TaskCategoryAttribute(string category) { Category = category; }
        public string Category { get; }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Class)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { Tooltip = tooltip; }
        public string Tooltip { get; }
    }

    /// <summary>
    /// A node of a behavior tree. The owning Behavior calls OnAwake once when it builds its tree,
    /// OnStart when the task begins, OnUpdate each tick while it runs and OnEnd when it finishes.
    /// OnReset and OnDrawGizmos are editor hooks and are never called here.
    /// </summary>
    public abstract class Task
    {
        public Behavior Owner { get; internal set; }
        protected GameObject gameObject;
        protected Transform transform;
        public string FriendlyName;

        internal TaskStatus Status;
        internal int EndedTick = -1;
        internal ParentTask Parent;

        internal void Attach(Behavior owner)
        {
            Owner = owner;
            gameObject = owner.gameObject;
            transform = owner.transform;
        }

        public virtual void OnAwake() { }
        public virtual void OnStart() { }
        public virtual TaskStatus OnUpdate() => TaskStatus.Success;
        public virtual void OnEnd() { }
        public virtual void OnPause(bool paused) { }
        public virtual void OnBehaviorComplete() { }
        public virtual void OnReset() { }
        public virtual void OnDrawGizmos() { }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public abstract class Action : Task { }

    public abstract class Conditional : Task { }

    /// <summary>
    /// A task with children. The tree runs children[CurrentChildIndex()] while CanExecute() holds,
    /// reporting each result to OnChildExecuted; the parent ends with OverrideStatus(last child
    /// status), or Failure if it ran no child.
    /// </summary>
    public abstract class ParentTask : Task
    {
        protected List<Task> children = new List<Task>();
        public List<Task> Children => children;

        internal Task RunningChild;
        internal TaskStatus LastChildStatus;

        public void AddChild(Task child) => children.Add(child);

        public virtual int CurrentChildIndex() => 0;
        public virtual bool CanExecute() => true;
        public virtual void OnChildExecuted(TaskStatus childStatus) { }
        public virtual TaskStatus OverrideStatus(TaskStatus status) => status;
        /// <summary>A conditional abort restarts this parent at child childIndex (its running child has ended).</summary>
        public virtual void OnConditionalAbort(int childIndex) { }
    }

    /// <summary>
    /// A parent whose Conditional children, once ended, are evaluated again each tick: with Self while
    /// a later child of it runs, with LowerPriority while a later sibling branch of it runs. A changed
    /// result (LowerPriority: a turn to Success) ends the running branch and goes back to that
    /// conditional (Self) or composite (LowerPriority).
    /// </summary>
    public abstract class Composite : ParentTask
    {
        public AbortType AbortType;
    }

    /// <summary>Runs its children in order; fails at the first failure, succeeds when all succeed.</summary>
    public class Sequence : Composite
    {
        int index_;
        TaskStatus status_ = TaskStatus.Inactive;

        public override int CurrentChildIndex() => index_;
        public override bool CanExecute() => index_ < children.Count && status_ != TaskStatus.Failure;
        public override void OnChildExecuted(TaskStatus childStatus) { index_++; status_ = childStatus; }
        public override void OnConditionalAbort(int childIndex) { index_ = childIndex; status_ = TaskStatus.Inactive; }
        public override void OnEnd() { index_ = 0; status_ = TaskStatus.Inactive; }
    }

    /// <summary>Runs its children in order; succeeds at the first success, fails when all fail.</summary>
    public class Selector : Composite
    {
        int index_;
        TaskStatus status_ = TaskStatus.Inactive;

        public override int CurrentChildIndex() => index_;
        public override bool CanExecute() => index_ < children.Count && status_ != TaskStatus.Success;
        public override void OnChildExecuted(TaskStatus childStatus) { index_++; status_ = childStatus; }
        public override void OnConditionalAbort(int childIndex) { index_ = childIndex; status_ = TaskStatus.Inactive; }
        public override void OnEnd() { index_ = 0; status_ = TaskStatus.Inactive; }
    }

    /// <summary>Succeeds when an event of that name was sent to the tree since the task last ended.</summary>
    public class HasReceivedEvent : Conditional
    {
        public SharedString eventName = "";
        bool received_;

        public override void OnAwake() => Owner.RegisterEvent(eventName.Value, () => received_ = true);
        public override TaskStatus OnUpdate() => received_ ? TaskStatus.Success : TaskStatus.Failure;
        public override void OnEnd() => received_ = false;
    }
}
