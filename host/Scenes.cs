// Stand-in for the engine's own program (host): the scene builders, registered by name.
using UnityEngine.SceneManagement;

/// <summary>
/// The scene builders. "SampleStage" stays unregistered: the game skips a scene it cannot load.
/// </summary>
public static partial class Scenes
{
    public static void Register()
    {
        SceneManager.RegisterBuilder("Initialize", buildInitialize);
        SceneManager.RegisterBuilder("GameScene", buildGameScene);
        SceneManager.RegisterBuilder("TestRoom", buildTestRoom);
    }
}
