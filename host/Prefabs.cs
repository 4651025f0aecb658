// Stand-in for the engine's own program (host): the placeholder assets, registered by address.
using System;
using UnityEngine;
using UnityEngine.AddressableAssets;

/// <summary>
/// The placeholder assets by address: plain GameObjects carrying the game's own components, with
/// the fields their code expects set in code, and no art.
/// </summary>
public static partial class Prefabs
{
    public static void Register()
    {
        Zenject.ProjectContext.Installers.Add(typeof(ProjectInstaller));
        registerFigures();
        registerMaps();
        registerSkills();
        registerTrees();
        registerUi();
        registerCamera();
        registerAudio();
        registerTimeline();
    }

    static partial void registerFigures();
    static partial void registerMaps();
    static partial void registerSkills();
    static partial void registerTrees();
    static partial void registerUi();
    static partial void registerCamera();
    static partial void registerAudio();
    static partial void registerTimeline();

    /// <summary>
    /// Builds a prefab asset and registers it under its address and labels.
    /// </summary>
    public static GameObject Add(string address, Action<GameObject> fill, params string[] labels)
    {
        var prefab = Prefab.Build(address.Substring(address.LastIndexOf('/') + 1), fill);
        Addressables.Register(address, prefab, labels);
        return prefab;
    }

    /// <summary>
    /// A child object with the given components.
    /// </summary>
    public static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        var child = new GameObject(name, components);
        child.transform.SetParent(parent.transform, false);
        return child;
    }
}
