// Stand-in for Zenject's MonoInstaller, SceneContext and ProjectContext (plain .NET, no engine).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zenject
{
    /// <summary>A component that adds bindings to the container of the context that runs it.</summary>
    public class MonoInstaller : MonoBehaviour
    {
        [Inject]
        protected DiContainer Container { get; private set; }

        public virtual void InstallBindings()
        {
            throw new NotImplementedException($"{GetType()} does not override InstallBindings.");
        }
    }

    /// <summary>
    /// Awakes before the scene's other behaviours: a container under the project's runs the listed
    /// installers, then every MonoBehaviour of the scene (inactive ones too) is injected.
    /// </summary>
    [DefaultExecutionOrder(-9999)]
    public class SceneContext : MonoBehaviour
    {
        public List<MonoInstaller> Installers = new List<MonoInstaller>();

        public DiContainer Container { get; private set; }

        private void Awake()
        {
            Container = new DiContainer(ProjectContext.Instance.Container);
            Container.install(Installers);
            foreach (var root in gameObject.scene.GetRootGameObjects()) {
                foreach (var behaviour in root.GetComponentsInChildren<MonoBehaviour>(true)) {
                    if (behaviour != this && !(behaviour is MonoInstaller installer && Installers.Contains(installer))) {
                        Container.Inject(behaviour);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The root container, made at first use on an object kept across scene loads. The host lists
    /// the MonoInstaller types to run in `Installers` before the first scene loads.
    /// </summary>
    public class ProjectContext : MonoBehaviour
    {
        public static readonly List<Type> Installers = new List<Type>();
        private static ProjectContext instance_;

        public DiContainer Container { get; private set; }

        public static ProjectContext Instance {
            get {
                if (instance_ == null) {
                    var gameObject = new GameObject("ProjectContext");
                    DontDestroyOnLoad(gameObject);
                    instance_ = gameObject.AddComponent<ProjectContext>();
                    instance_.Container = new DiContainer();
                    var installers = new List<MonoInstaller>();
                    foreach (var type in Installers) installers.Add((MonoInstaller)gameObject.AddComponent(type));
                    instance_.Container.install(installers);
                }
                return instance_;
            }
        }
    }
}
