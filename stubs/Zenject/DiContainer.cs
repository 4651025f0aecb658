// Stand-in for Zenject's [Inject], DiContainer and its binding syntax (plain .NET, no engine).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Zenject
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method |
                    AttributeTargets.Constructor | AttributeTargets.Parameter)]
    public class InjectAttribute : Attribute
    {
        /// <summary>When set, an unresolvable member is left as it is instead of failing.</summary>
        public bool Optional { get; set; }
    }

    public class ZenjectException : Exception
    {
        public ZenjectException(string message) : base(message) { }
        public ZenjectException(string message, Exception innerException) : base(message, innerException) { }
    }

    internal enum BindScope { Transient, Single, Cached }

    /// <summary>One bind statement: its concrete type, instance or creation, and scope.</summary>
    internal sealed class Binding
    {
        internal Type Concrete;
        internal bool HasInstance;
        internal object Instance;
        internal BindScope Scope;
        internal object Cached;
        internal bool Creating;
    }

    /// <summary>
    /// Maps contract types to bindings; a lookup that finds nothing here asks the parent container.
    /// The container resolves itself as DiContainer.
    /// </summary>
    public class DiContainer
    {
        private readonly DiContainer parent_;
        private readonly Dictionary<Type, List<Binding>> bindings_ = new Dictionary<Type, List<Binding>>();

        public DiContainer() : this(null) { }

        public DiContainer(DiContainer parentContainer)
        {
            parent_ = parentContainer;
            Bind<DiContainer>().FromInstance(this);
        }

        public DiContainer CreateSubContainer() => new DiContainer(this);

        public ConcreteBinder<T> Bind<T>() => bind<T>(new[] { typeof(T) });
        public ConcreteBinder<T> BindInterfacesTo<T>() => bind<T>(typeof(T).GetInterfaces());
        public ConcreteBinder<T> BindInterfacesAndSelfTo<T>() => bind<T>(typeof(T).GetInterfaces().Append(typeof(T)));

        private ConcreteBinder<T> bind<T>(IEnumerable<Type> contracts)
        {
            var binding = new Binding { Concrete = typeof(T) };
            foreach (var contract in contracts) {
                if (!bindings_.TryGetValue(contract, out var list)) bindings_[contract] = list = new List<Binding>();
                list.Add(binding);
            }
            return new ConcreteBinder<T>(binding);
        }

        public T Resolve<T>() => (T)Resolve(typeof(T));

        public object Resolve(Type contractType)
        {
            if (tryResolve(contractType, out var instance)) return instance;
            throw new ZenjectException($"Unable to resolve '{contractType}'.");
        }

        private bool tryResolve(Type contractType, out object instance)
        {
            for (var container = this; container != null; container = container.parent_) {
                // Only the exact contract type is looked up. Zenject fills a List<T> dependency
                // with every match, but here it fails unless List<T> itself is bound.
                if (!container.bindings_.TryGetValue(contractType, out var list)) continue;
                if (list.Count > 1) {
                    throw new ZenjectException($"Found multiple matches when only one was expected for type '{contractType}'.");
                }
                instance = container.provide(list[0]);
                return true;
            }
            instance = null;
            return false;
        }

        private object provide(Binding binding)
        {
            if (binding.HasInstance) return binding.Instance;
            // Single and Cached act alike here, each keeping one instance per bind statement.
            // Zenject's AsSingle shares one instance of the concrete type across all of the
            // container's AsSingle bind statements.
            if (binding.Scope != BindScope.Transient && binding.Cached != null) return binding.Cached;
            // Creating stays set through member injection as well, so a cached type whose [Inject]
            // field leads back to itself throws here. Zenject allows such cycles through field,
            // property and method injection and rejects them only among constructor arguments.
            if (binding.Creating) throw new ZenjectException($"Found circular dependency when creating type '{binding.Concrete}'.");
            binding.Creating = true;
            try {
                var instance = instantiate(binding.Concrete);
                if (binding.Scope != BindScope.Transient) binding.Cached = instance;
                return instance;
            }
            finally {
                binding.Creating = false;
            }
        }

        /// <summary>
        /// Builds a plain class through its [Inject] constructor, else its public one with the
        /// fewest parameters, resolving the arguments, then injects its members.
        /// </summary>
        private object instantiate(Type type)
        {
            if (typeof(Component).IsAssignableFrom(type) || type.IsAbstract) {
                throw new ZenjectException($"Cannot create '{type}' with new: it is a component or abstract.");
            }
            var constructors = type.GetConstructors(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            var constructor = constructors.FirstOrDefault(c => c.IsDefined(typeof(InjectAttribute)))
                ?? constructors.Where(c => c.IsPublic).OrderBy(c => c.GetParameters().Length).FirstOrDefault();
            object instance;
            if (constructor == null) {
                if (!type.IsValueType) throw new ZenjectException($"Type '{type}' has no public constructor.");
                instance = Activator.CreateInstance(type);
            }
            else {
                instance = constructor.Invoke(resolveArguments(constructor, type));
            }
            Inject(instance);
            return instance;
        }

        private object[] resolveArguments(MethodBase method, Type owner) =>
            method.GetParameters().Select(p => {
                if (tryResolve(p.ParameterType, out var value)) return value;
                if (p.HasDefaultValue) return p.DefaultValue;
                if (p.GetCustomAttribute<InjectAttribute>()?.Optional == true) return null;
                throw new ZenjectException($"Unable to resolve '{p.ParameterType}' while building object with type '{owner}'.");
            }).ToArray();

        /// <summary>
        /// Fills the [Inject] fields and properties (private and inherited too, base classes first),
        /// then calls the [Inject] methods.
        /// </summary>
        public void Inject(object injectable)
        {
            var type = injectable.GetType();
            var hierarchy = new List<Type>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType) hierarchy.Insert(0, t);
            const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;

            foreach (var t in hierarchy) {
                foreach (var field in t.GetFields(flags)) {
                    var attribute = field.GetCustomAttribute<InjectAttribute>();
                    if (attribute != null && tryMember(field.FieldType, attribute, type, out var value)) field.SetValue(injectable, value);
                }
                foreach (var property in t.GetProperties(flags)) {
                    var attribute = property.GetCustomAttribute<InjectAttribute>();
                    if (attribute != null && tryMember(property.PropertyType, attribute, type, out var value)) property.SetValue(injectable, value);
                }
            }
            foreach (var t in hierarchy) {
                foreach (var method in t.GetMethods(flags).Where(m => m.IsDefined(typeof(InjectAttribute)))) {
                    method.Invoke(injectable, resolveArguments(method, type));
                }
            }
        }

        private bool tryMember(Type memberType, InjectAttribute attribute, Type owner, out object value)
        {
            if (tryResolve(memberType, out value)) return true;
            if (attribute.Optional) return false;
            throw new ZenjectException($"Unable to resolve '{memberType}' while building object with type '{owner}'.");
        }

        /// <summary>
        /// Runs the MonoInstallers on the object itself in a child container, then injects every
        /// MonoBehaviour of its hierarchy (inactive ones too) from that container.
        /// </summary>
        public void InjectGameObject(GameObject gameObject)
        {
            var installers = gameObject.GetComponents<MonoInstaller>();
            var container = installers.Length > 0 ? CreateSubContainer() : this;
            container.install(installers);
            foreach (var behaviour in gameObject.GetComponentsInChildren<MonoBehaviour>(true)) {
                if (!(behaviour is MonoInstaller installer && installers.Contains(installer))) container.Inject(behaviour);
            }
        }

        internal void install(IEnumerable<MonoInstaller> installers)
        {
            foreach (var installer in installers) {
                Inject(installer);
                installer.InstallBindings();
            }
        }
    }

    /// <summary>The chain after Bind: where the instance comes from and how long it is kept.</summary>
    public class ConcreteBinder<T>
    {
        private readonly Binding binding_;

        internal ConcreteBinder(Binding binding)
        {
            binding_ = binding;
        }

        /// <summary>Every contract of this binding resolves to this object.</summary>
        public ConcreteBinder<T> FromInstance(T instance)
        {
            binding_.HasInstance = true;
            binding_.Instance = instance;
            return this;
        }

        /// <summary>One instance, made at first resolve and shared by every contract of this binding.</summary>
        public ConcreteBinder<T> AsSingle() => scope(BindScope.Single);
        public ConcreteBinder<T> AsCached() => scope(BindScope.Cached);

        private ConcreteBinder<T> scope(BindScope scope)
        {
            binding_.Scope = scope;
            return this;
        }
    }
}
