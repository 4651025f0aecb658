/*
 * Binds the dungeon system, the scene's Dungeon component and one Toybox for injection across the
 * game scene.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;
using Zenject;
using Command;
using UniRx;


public class GameSceneInstaller : MonoInstaller
{
    public Dungeon Dungeon;


    public override void InstallBindings()
    {
        // Cached, so the concrete type and its interfaces resolve to the same instance.
        Container.BindInterfacesAndSelfTo<DungeonSystem>().AsCached();
        Container.Bind<Dungeon>().FromInstance(Dungeon);
        Container.Bind<Toybox>().AsSingle();
    }
}
