// Stand-in for Behavior Designer's shared variables (BehaviorDesigner.Runtime), plain .NET, no engine.
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    /// <summary>
    /// A named value of a tree. A task field holding a SharedVariable whose Name matches a tree
    /// variable is bound to that variable when the tree is built (IsShared is then true).
    /// </summary>
    public abstract class SharedVariable
    {
        public string Name { get; set; }
        public bool IsShared { get; internal set; }
        public abstract object GetValue();
        public abstract void SetValue(object value);

        internal SharedVariable Clone()
        {
            var copy = (SharedVariable)MemberwiseClone();
            copy.IsShared = false;
            return copy;
        }
    }

    public abstract class SharedVariable<T> : SharedVariable
    {
        protected T mValue;

        public T Value
        {
            get => mValue;
            set => mValue = value;
        }

        public override object GetValue() => mValue;
        public override void SetValue(object value) => mValue = value == null ? default : (T)value;
        public override string ToString() => mValue == null ? "(null)" : mValue.ToString();
    }

    public class SharedFloat : SharedVariable<float>
    {
        public static implicit operator SharedFloat(float value) => new SharedFloat { mValue = value };
    }

    public class SharedInt : SharedVariable<int>
    {
        public static implicit operator SharedInt(int value) => new SharedInt { mValue = value };
    }

    public class SharedBool : SharedVariable<bool>
    {
        public static implicit operator SharedBool(bool value) => new SharedBool { mValue = value };
    }

    public class SharedString : SharedVariable<string>
    {
        public static implicit operator SharedString(string value) => new SharedString { mValue = value };
    }

    public class SharedVector3 : SharedVariable<Vector3>
    {
        public static implicit operator SharedVector3(Vector3 value) => new SharedVector3 { mValue = value };
    }

    public class SharedTransform : SharedVariable<Transform>
    {
        public static implicit operator SharedTransform(Transform value) => new SharedTransform { mValue = value };
    }

    public class SharedGameObject : SharedVariable<GameObject>
    {
        public static implicit operator SharedGameObject(GameObject value) => new SharedGameObject { mValue = value };
    }

    public class SharedTransformList : SharedVariable<List<Transform>>
    {
        public SharedTransformList() { mValue = new List<Transform>(); }
        public static implicit operator SharedTransformList(List<Transform> value) => new SharedTransformList { mValue = value };
    }
}
