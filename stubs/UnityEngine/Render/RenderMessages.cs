// Stand-in for the engine's native message dispatch of its rendering/animation/particle modules (plain .NET).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Calls an engine message (OnParticleTrigger, an animation event, OnAnimatorMove...) by name on the
    /// MonoBehaviours of an object, private methods and base classes included, as the engine does.
    /// </summary>
    internal static class RenderMessages
    {
        /// <summary>
        /// Calls `name` on every MonoBehaviour of go (enabled ones only when asked) whose overload argsFor accepts
        /// (argsFor gives the arguments for a parameter list, or null when it does not fit). Returns the receivers.
        /// </summary>
        internal static int Send(GameObject go, string name, bool enabledOnly, Func<ParameterInfo[], object[]> argsFor)
        {
            if (go == null) return 0;
            int receivers = 0;
            foreach (var mb in go.GetComponents<MonoBehaviour>())
            {
                if (mb == null || (enabledOnly && !mb.enabled)) continue;
                foreach (var m in Lifecycle.Methods(mb.GetType(), name))
                {
                    var args = argsFor(m.GetParameters());
                    if (args == null) continue;
                    receivers++;
                    try
                    {
                        m.Invoke(mb, args);
                    }
                    catch (TargetInvocationException e)
                    {
                        Debug.LogException(e.InnerException ?? e);
                    }
                    break;
                }
            }
            return receivers;
        }

        /// <summary>Sends a message whose overload takes exactly `args` (none for a bare message).</summary>
        internal static int Send(GameObject go, string name, bool enabledOnly, params object[] args)
            => Send(go, name, enabledOnly, p => p.Length == args.Length ? args : null);
    }

    /// <summary>
    /// The live (not destroyed, active in hierarchy) components of one type, frame by frame, telling which ones
    /// became live since the previous frame (the point where the engine would enable them).
    /// </summary>
    internal sealed class LiveSet<T> where T : Component
    {
        HashSet<T> seen_ = new(ReferenceEqualityComparer.Instance);

        internal T[] Step(Action<T> arrived)
        {
            var now = Object.FindObjectsOfType<T>();
            var next = new HashSet<T>(ReferenceEqualityComparer.Instance);
            foreach (var c in now)
            {
                next.Add(c);
                if (arrived != null && !seen_.Contains(c)) arrived(c);
            }
            seen_ = next;
            return now;
        }
    }
}
