using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using com.ootii.Cameras;
using Command;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Zenject;
using static Rig;

/// <summary>
/// G11 camera and G12 camera adjuster: one run each through the host, then the camera's state
/// changes on the host's camera rig (Scenes.buildCamera) in a scene of its own.
/// </summary>
[Collection("host")]
public class CameraTests
{
    const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;
    const string Start = "click InitializeScene/Canvas/TitleSelector/StartButton\nframes 300\nclick DebugCanvas/DebugMenu/ShowButton\n";
    const string Menu = "click DebugCanvas/DebugMenu/MenuPanel/Scroll View/Content/Button:";
    const string Panel = "Browser/CameraAdjuster(Clone)/Container/";

    /// <summary>
    /// The positions of the object at that path in the host's show lines, in order.
    /// </summary>
    static List<Vector3> positions(string output, string path) =>
        Regex.Matches(output, Regex.Escape($"[show] {path} active=True position=(") + @"([-\d.]+), ([-\d.]+), ([-\d.]+)\)")
            .Select(m => new Vector3(Ui.F(m, 1), Ui.F(m, 2), Ui.F(m, 3))).ToList();

    /// <summary>
    /// The index of a skill in the debug menu's list (Debug ones or the others, in table order).
    /// </summary>
    static int skill(string id) => MasterData.Tables()["Master_ActionSkillTemplate.pb"].Cast<Master.ActionSkillTemplate>()
        .Where(s => s.Id.Contains("Debug") == id.Contains("Debug")).Select(s => s.Id).ToList().IndexOf(id);

    [Fact]
    public void G11TheCameraFollowsLocksOnShakesAndFocuses()
    {
        const string camera = "show PlayerCamera\nshow PlayerCamera/Main Camera\n";
        var input = Start + $"{Menu}1\n{Menu}1\n{Menu}0\nframes 60\n{camera}frames 340\n{camera}" +
            $"{Ui.Back}{Menu}0\n{Menu}2\nframes 200\n{camera}" +
            $"{Ui.Back}{Ui.Back}{Menu}2\n{Menu}1\n{Menu}{skill("DebugShockWave")}\n{camera}frames 90\n{camera}" +
            $"{Ui.Back}{Menu}0\n{Menu}{skill("MagicalChanting")}\nframes 30\n{camera}";
        var output = HostRun.Run(input);
        var rig = positions(output, "PlayerCamera");
        var lens = positions(output, "PlayerCamera/Main Camera");
        Assert.Equal(6, rig.Count);

        // The player spawns at (-4, 0, -6.5): the opening shot pulls back and up, then the camera
        // settles 8 behind the anchor 1 above the player, looking down at 45 degrees.
        Assert.True(rig[0].y > 10f);
        near(new Vector3(-4f, 1f + 5.657f, -6.5f - 5.657f), rig[1]);
        // The goblin from (4, 0, -1) comes into reach: the camera moves toward it and pulls back.
        Assert.True(rig[2].x > -3f && rig[2].y > rig[1].y);
        // The shock wave shakes the lens inside the rig, then puts it back.
        Assert.True((lens[3] - rig[3]).magnitude > 0.01f);
        near(rig[4], lens[4]);
        // The chant's focus draws the camera off the lock-on midpoint (its return: the test below).
        Assert.Contains("DurationFrame:60 | DelayFrame: 0", output);
        Assert.True(rig[5].x < rig[4].x);
        Assert.DoesNotContain("[Exception]", output);
    }

    [Fact]
    public void G12TheAdjusterChangesTheCameraAndASavedSlotLoadsAfterARestart()
    {
        var data = HostRun.NewData();
        var output = HostRun.Run(Start + $"{Menu}3\n{Menu}2\nframes 5\nset {Panel}Fov/Slider 40\nclick {Panel}Fov/Add\n" +
            $"click {Panel}Distance/Sub\nset {Panel}RotateY/Slider 30\nframes 2\nshow {Panel}Fov/Value\nshow {Panel}Distance/Value\n" +
            $"show PlayerCamera\nset {Panel}SaveLoad/Dropdown 3\nclick {Panel}SaveLoad/Save\nclick {Panel}Reset\nframes 2\n" +
            $"show {Panel}Fov/Value\nshow PlayerCamera\nclick {Panel}Close\nframes 2\ntree Browser", data);
        Assert.Matches(@"Fov/Value active=True .* text=41\n.*Distance/Value active=True .* text=7\n.*PlayerCamera active=True .* rotation=\(45.00, 30.00, 0.00\)", output);
        Assert.Matches(@"Fov/Value active=True .* text=60\n.*PlayerCamera active=True .* rotation=\(45.00, 0.00, 0.00\)\nBrowser\n", output);

        // After a restart the menu's history offers AdjustCamera first; slot 04 brings the saved camera back.
        output = HostRun.Run(Start + $"{Menu}0\nframes 5\nshow {Panel}Fov/Value\nset {Panel}SaveLoad/Dropdown 3\n" +
            $"click {Panel}SaveLoad/Load\nframes 2\nshow {Panel}Fov/Value\nshow PlayerCamera", data);
        Assert.Matches(@"Fov/Value active=True .* text=60\n.*Fov/Value active=True .* text=41\n.*PlayerCamera active=True .* rotation=\(45.00, 30.00, 0.00\)", output);
        Assert.DoesNotContain("[Exception]", output);
    }

    // ---- The state changes, on the host's camera rig in a scene of its own ----

    CameraController rig_;
    CameraFollowAction follow_;
    IDungeonSystem system_;
    Dungeon dungeon_;

    static void near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 0.05f, $"{expected} != {actual}");

    /// <summary>
    /// A scene with the dungeon, its installers (ProjectInstaller for Toybox's assets), WorldRule and
    /// the host's camera rig.
    /// </summary>
    void loadRig()
    {
        SceneManager.RegisterBuilder("CameraRig", () =>
        {
            var dungeon = new GameObject("Dungeon").AddComponent<Dungeon>();
            var context = new GameObject("SceneContext", typeof(SceneContext), typeof(GameSceneInstaller), typeof(ProjectInstaller));
            context.GetComponent<GameSceneInstaller>().Dungeon = dungeon;
            context.GetComponent<SceneContext>().Installers.AddRange(context.GetComponents<MonoInstaller>());
            new GameObject("WorldRule", typeof(WorldRule));
            typeof(Scenes).GetMethod("buildCamera", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
        });
        SceneManager.LoadScene("CameraRig");
        Frames(2);
        rig_ = Object.FindObjectOfType<CameraController>();
        follow_ = rig_.GetComponent<CameraFollowAction>();
        dungeon_ = Object.FindObjectOfType<Dungeon>();
        system_ = Object.FindObjectOfType<SceneContext>().Container.Resolve<IDungeonSystem>();
    }

    /// <summary>
    /// A figure in the dungeon: a Character with a 2 m body collider and a kinematic body.
    /// </summary>
    Character figure(int id, Vector3 position)
    {
        var go = new GameObject("Figure" + id);
        go.transform.position = position;
        var body = go.AddComponent<BoxCollider>();
        body.size = new Vector3(1f, 2f, 1f);
        go.AddComponent<Rigidbody>().isKinematic = true;
        var character = go.AddComponent<Character>();
        typeof(FigureBase).GetField("bodyCollider_", Private).SetValue(character, body);
        character.FigureId = id;
        ((Dictionary<int, IFigureBase>)typeof(Dungeon).GetField("figures_", Private).GetValue(dungeon_))[id] = character;
        return character;
    }

    [Fact]
    public void FollowsLocksOnShakesFocusesForTheirFramesAndComesBack()
    {
        loadRig();
        var camera = Camera.main.transform;
        var player = figure(1, Vector3.zero);
        figure(2, new Vector3(6f, 0f, 0f));

        // Born: the camera anchors on the player, plays the opening event point, then settles.
        system_.Execute(new ChangeCameraTargetCommand { FollowFigureId = 1 });
        Assert.Same(player.transform, rig_.Anchor);
        Assert.Equal(CameraFollowAction.CameraFollowState.OnEventPointAction, follow_.GetCameraFollowState);
        Frames(60);
        Assert.True(rig_.ActiveMotor.MaxDistance > 11f);
        Frames(400);
        Assert.NotEqual(CameraFollowAction.CameraFollowState.OnEventPointAction, follow_.GetCameraFollowState);
        near(new Vector3(0f, 1f, 0f), rig_.AnchorOffset);
        Assert.Equal(8f, rig_.ActiveMotor.MaxDistance, 1);
        near(player.transform.position + rig_.AnchorOffset - rig_.transform.forward * 8f, rig_.transform.position);

        // Lock-on: pinch out, then in, the anchor offset halfway to the target.
        system_.Execute(new ChangeCameraTargetCommand { TargetFigureId = 2 });
        Frames(20);
        Assert.True(rig_.ActiveMotor.MaxDistance > 12f);
        Frames(300);
        Assert.Equal(3f, rig_.AnchorOffset.x, 1);
        Assert.Equal(13f, rig_.ActiveMotor.MaxDistance, 1);

        // Shake: 5 frames of delay, 10 of shaking, then back in place.
        system_.Execute(new CameraShakeCommand { DelayFrame = 5, DurationFrame = 10, ShakePower = 1f });
        Frames(3);
        Assert.True(camera.localPosition == Vector3.zero);
        Frames(5);
        Assert.False(camera.localPosition == Vector3.zero);
        Frames(10);
        Assert.True(camera.localPosition == Vector3.zero);

        // Focus: 30 frames on the focus figure, then the lock-on distance returns.
        system_.Execute(new CameraFocusCommand { FocusFigureId = 2, DurationFrame = 30 });
        Assert.Equal(0f, follow_.CameraABDistance);
        Frames(35);
        Assert.Equal(0.5f, follow_.CameraABDistance);
        // A delayed focus waits its frames first.
        system_.Execute(new CameraFocusCommand { FocusFigureId = 2, DelayFrame = 10, DurationFrame = 30 });
        Frames(5);
        Assert.Equal(0.5f, follow_.CameraABDistance);
        Frames(10);
        Assert.Equal(0f, follow_.CameraABDistance);
        Frames(35);
        Assert.Equal(0.5f, follow_.CameraABDistance);

        // Lock-off: back to the default offset and distance.
        system_.Execute(new ChangeCameraTargetCommand());
        Frames(400);
        near(new Vector3(0f, 1f, 0f), rig_.AnchorOffset);
        Assert.Equal(8f, rig_.ActiveMotor.MaxDistance, 1);

        // A removed pinch stays removed: later lock-ons move the offset but not the distance.
        rig_.GetComponent<CameraPinchAction>().StateChange(CameraPinchAction.CameraPinchState.RemoveStateMachine);
        system_.Execute(new ChangeCameraTargetCommand { TargetFigureId = 2 });
        Frames(10);
        system_.Execute(new ChangeCameraTargetCommand { TargetFigureId = 2 });
        Frames(120);
        Assert.True(rig_.AnchorOffset.x > 2f);
        Assert.Equal(8f, rig_.ActiveMotor.MaxDistance, 1);
    }

    [Fact]
    public void ALockOnWithNoOneFollowedAnchorsOnItsTarget()
    {
        loadRig();
        var target = figure(2, new Vector3(6f, 0f, 0f));
        // The opening shot plays out with no anchor; a lock-on then makes the target the anchor.
        Frames(300);
        system_.Execute(new ChangeCameraTargetCommand { TargetFigureId = 2 });
        Frames(1);
        Assert.Same(target.transform, rig_.Anchor);
    }

    [Fact]
    public void TriggerPointHandsTheCameraBackOnExitAndResetKeepsItsDefaults()
    {
        loadRig();
        Object.DestroyImmediate(Object.FindObjectOfType<CameraEventPointAction>().gameObject);
        var player = figure(1, new Vector3(20f, 0f, 0f));
        system_.Execute(new ChangeCameraTargetCommand { FollowFigureId = 1 });
        Frames(2);

        var go = new GameObject("TriggerPoint");
        go.SetActive(false);
        var info = go.AddComponent<CameraEventPointInfo>();
        typeof(CameraEventPointInfo).GetField("eventPointType_", Private).SetValue(info, CameraEventPointInfo.EventPointType.Trigger);
        info.PointCameraViewDistance = 12f;
        info.playTimes = 2;
        var curve = AnimationCurve.Constant(0f, 1f, 0.1f);
        info.FromDefaultToEventPointLerpCurve = new CameraEventPointInfo.LerpCurves { MainCurve = curve, OffsetCurve = curve, PinchCurve = curve, RotationCurve = curve };
        go.AddComponent<BoxCollider>().isTrigger = true;
        var point = go.AddComponent<CameraEventPointAction>();
        go.SetActive(true);
        Frames(2);

        void pass()
        {
            player.transform.position = Vector3.zero;
            Frames(3);
            Assert.Equal(CameraFollowAction.CameraFollowState.OnEventPointAction, follow_.GetCameraFollowState);
            player.transform.position = new Vector3(20f, 0f, 0f);
            Frames(3);
            Assert.NotEqual(CameraFollowAction.CameraFollowState.OnEventPointAction, follow_.GetCameraFollowState);
        }
        pass();
        Assert.Equal(1, info.playTimes);
        // Each reset starts again from the two plays of the saved defaults.
        for (var i = 0; i < 2; i++)
        {
            point.ResetEvent();
            pass();
            Assert.True(point != null);
        }
    }

    [Fact]
    public void AZeroDurationPointTurnsTheCameraOnlyWhenItUsesRotation()
    {
        loadRig();
        Object.DestroyImmediate(Object.FindObjectOfType<CameraEventPointAction>().gameObject);
        figure(1, Vector3.zero);
        var go = new GameObject("SnapPoint");
        go.SetActive(false);
        var info = go.AddComponent<CameraEventPointInfo>();
        info.FromDefaultToEventPointLerpDuration = 0f;
        info.PointCameraViewDistance = 12f;
        info.PointCameraRotation = Quaternion.Euler(0f, 90f, 0f);
        var curve = AnimationCurve.Constant(0f, 1f, 0.1f);
        info.FromDefaultToEventPointLerpCurve = info.FromEventToDefaultLerpCurve = new CameraEventPointInfo.LerpCurves { MainCurve = curve, OffsetCurve = curve, PinchCurve = curve, RotationCurve = curve };
        go.AddComponent<CameraEventPointAction>();
        go.SetActive(true);
        Frames(2);

        // The player's birth plays the point: it snaps to its distance and keeps the camera's turn.
        system_.Execute(new ChangeCameraTargetCommand { FollowFigureId = 1 });
        Frames(3);
        Assert.Equal(12f, rig_.ActiveMotor.MaxDistance, 1);
        Assert.True(Quaternion.Angle(Quaternion.Euler(45f, 0f, 0f), rig_.transform.rotation) < 0.1f);
    }

    [Fact]
    public void G12TheAdjusterOpensWhereThereIsNoCameraController()
    {
        SceneManager.RegisterBuilder("AdjusterRig", () => new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera");
        SceneManager.LoadScene("AdjusterRig");
        Frames(1);
        var defaults = typeof(CameraAdjuster).GetField("default_", BindingFlags.Static | BindingFlags.NonPublic);
        defaults.SetValue(null, null);
        var panel = new GameObject("CameraAdjuster");
        panel.SetActive(false);
        var container = new GameObject("Container");
        container.SetActive(false);
        container.transform.SetParent(panel.transform, false);
        var saveLoad = new GameObject("SaveLoad").AddComponent<CameraAdjusterSaveLoad>();
        saveLoad.transform.SetParent(container.transform, false);
        saveLoad.Dropdown = saveLoad.gameObject.AddComponent<TMPro.TMP_Dropdown>();
        var adjuster = panel.AddComponent<CameraAdjuster>();
        adjuster.Container = container;
        panel.SetActive(true);
        Frames(3);
        Assert.True(container.activeSelf);

        // Reset has no defaults yet; with those a panel took where there was a controller, it sets the lens alone.
        adjuster.OnResetClick();
        defaults.SetValue(null, new CameraAdjuster.CameraInfo { Fov = 50f });
        adjuster.OnResetClick();
        Assert.Equal(50f, Camera.main.fieldOfView);
        defaults.SetValue(null, null);
    }
}
