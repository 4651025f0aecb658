// Stand-in for the engine's own program (host): the builder of the "GameScene" scene.
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Playables;
using Zenject;

public static partial class Scenes
{
    /// <summary>
    /// "GameScene": the SceneContext running GameSceneInstaller, GameManager, Dungeon with its field
    /// UI root, WorldRule, AudioSystem, the player input objects, KillingEvent and "Browser" (the
    /// canvas the camera adjuster goes under); then the camera and the HUD.
    /// </summary>
    static void buildGameScene()
    {
        var dungeon = new GameObject("Dungeon").AddComponent<Dungeon>();
        dungeon.FieldUiRoot = Prefabs.Child(dungeon.gameObject, "FieldUiRoot").transform;

        var context = new GameObject("SceneContext", typeof(SceneContext), typeof(GameSceneInstaller));
        var installer = context.GetComponent<GameSceneInstaller>();
        installer.Dungeon = dungeon;
        context.GetComponent<SceneContext>().Installers.Add(installer);

        new GameObject("GameManager", typeof(GameManager));
        new GameObject("WorldRule", typeof(WorldRule));
        new GameObject("AudioSystem", typeof(AudioSystem));

        var input = new GameObject("PlayerInput", typeof(PlayerInput), typeof(TdInputAction), typeof(TdInputSystem));
        var inputSystem = input.GetComponent<TdInputSystem>();
        inputSystem.PlayerInput = input.GetComponent<PlayerInput>();
        inputSystem.TdInputAction = input.GetComponent<TdInputAction>();

        var killing = new GameObject("KillingEvent", typeof(PlayableDirector), typeof(KillingEvent));
        killing.GetComponent<KillingEvent>().PlayableDirector = killing.GetComponent<PlayableDirector>();

        new GameObject("Browser", typeof(RectTransform), typeof(Canvas));

        buildCamera();
        buildHud();
    }

    /// <summary>
    /// The main camera with PlayerCamera, CameraController, CameraFollowAction and CameraPinchAction.
    /// </summary>
    static partial void buildCamera();

    /// <summary>
    /// ResidentUiSystem with BossHealthView and MapDebugView, FigureDebugView, MarcilleTimer,
    /// SimpleTimeScaleController.
    /// </summary>
    static partial void buildHud();
}
