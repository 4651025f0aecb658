// Stand-in for the engine's own program (host): the builder of the "TestRoom" scene for the test tools.
using System.Collections.Generic;
using Game;
using Master;
using UnityEngine;
using Zenject;

public static partial class Scenes
{
    /// <summary>
    /// The test scene of the test tools, started without the boot (`--scene TestRoom`), so no
    /// ResourceCache exists and HitBoxGenerator runs its hit box in test mode: the TestRoom map
    /// building its room, SkillTester creating "ActionSkill/ShockWave", and a HitBoxGenerator whose
    /// straight box reaches the ColliderTester cube.
    /// </summary>
    static void buildTestRoom()
    {
        var context = new GameObject("SceneContext").AddComponent<SceneContext>();
        context.Installers = new List<MonoInstaller> { context.gameObject.AddComponent<GameSceneInstaller>() };

        new GameObject("TestRoom", typeof(TestRoom));
        new GameObject("SkillTester", typeof(SkillTester));

        var generator = new GameObject("HitBoxGenerator").AddComponent<HitBoxGenerator>();
        generator.HitBoxInfo = new HitBoxInfo
        {
            Scope = HitBoxInfo.Types.Scope.Straight,
            Scale = new QuabetroVector3(3f, 1f, 1f),
            StartupFrame = 10,
            ActiveFrame = 30,
        };

        var tester = GameObject.CreatePrimitive(PrimitiveType.Cube);
        tester.name = "ColliderTester";
        tester.transform.position = new Vector3(0f, 1.2f, 2f);
        tester.AddComponent<Rigidbody>().isKinematic = true;
        tester.AddComponent<ColliderTester>();
    }
}
