/*
 * Tests for figures: most run the game host as a separate process through HostRun.Run, feeding it
 * input lines built from Ui's constants (boot, menu clicks, keys, stick, frame counts) and
 * checking the "[show]" lines and log lines it prints. shown pulls position and yaw from each
 * "[show]" line of one path in order, and near compares floats within a tolerance. The last tests
 * build one figure in an in-process empty scene with figure<T>, wire private fields through
 * Reflect.Set and a FakeViewModel, and step frames with Rig. The "host" collection shares one
 * ContentServer fixture across these tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using Cysharp.Threading.Tasks;
using UnityEngine;
using Xunit;
using static Rig;
using static Ui;

/// <summary>
/// Figures in GameScene (G1, G2, G3, G4, G5, G10, G14) driven through the host as a user does:
/// the debug menu, keys and the stick. Then the mended branches they rest on, on a figure in a
/// scene of its own.
/// </summary>
[Collection("host")]
public class FigureTests
{
    /// <summary>The position and yaw of each "show PATH" line of that path, in order.</summary>
    static List<(Vector3 Position, float Yaw)> shown(string output, string path) =>
        Regex.Matches(output, Regex.Escape($"[show] {path} ") + @"active=True position=\(([-\d.]+), ([-\d.]+), ([-\d.]+)\) rotation=\([-\d.]+, ([-\d.]+),")
            .Select(m => (new Vector3(F(m, 1), F(m, 2), F(m, 3)), F(m, 4))).ToList();

    /// <summary>
    /// Passes when the two values are within the tolerance, 0.15 by default; the message shows both
    /// values.
    /// </summary>
    static void near(float expected, float actual, float tolerance = 0.15f) =>
        Assert.True(Math.Abs(expected - actual) <= tolerance, $"{expected} != {actual}");

    [Fact]
    public void G1MapOneIsCreatedAndAnotherMapReloadsTheScene()
    {
        // Boots, shows the first map's ground, selects dropdown entry 1 and waits 30 frames for
        // the other map to load.
        var output = HostRun.Run(Boot + "show Plain(Clone)/Ground\nset Hud/ResidentUiSystem/MapDebugView/Dropdown 1\nframes 30\nshow Cave(Clone)/Ground");
        Assert.Contains("[show] Plain(Clone)/Ground active=True position=(0.00, -0.50, 0.00)", output);
        Assert.Contains("[show] Cave(Clone)/Ground active=True", output);
        // Two "Bake map" lines, one for each map, show that choosing another map loaded the scene
        // again.
        Assert.Equal(2, Regex.Matches(output, ": Bake map").Count);
    }

    [Fact]
    public void G2MenuSpawnsPlayerEnemyAndBarrelAndKillAllReleasesAllButThePlayer()
    {
        // The first show lines come after the spawns and the later ones after Pick(2) and 90
        // frames; the tree dump lists what remains under the field UI.
        var output = HostRun.Run(SpawnPlayer + Pick(0, 2, 5) + Back + "frames 5\nshow Goblin(Clone)\nshow Barrel(Clone)\n" +
            Pick(2) + "frames 90\nshow Goblin(Clone)\nshow Barrel(Clone)\nshow " + Player + "\ntree Dungeon/FieldUiRoot");
        Assert.Contains("[show] Goblin(Clone) active=True", output);
        Assert.Contains("[show] Barrel(Clone) active=True position=(4.00, 1.00, -1.00)", output);
        // After the kill, both lookups fail with "no object".
        Assert.Contains("show Goblin(Clone): no object Goblin(Clone)", output);
        Assert.Contains("show Barrel(Clone): no object Barrel(Clone)", output);
        // The player is still at its spawn point, (-4, 0, -6.5), and is shown once.
        Assert.Equal(new Vector3(-4f, 0f, -6.5f), shown(output, Player).Single().Position);
        // The goblin's shadow went with it.
        Assert.Single(Regex.Matches(output, "CharacterShadow"));
        Assert.DoesNotContain("[Exception]", output);
    }

    [Fact]
    public void G2APlayersFigureSpawnedAsAnEnemyChasesThePlayer()
    {
        // Figure > SpawnEnemy > Mage: the prefab carries the AI's parts, the template the Melee AI.
        var output = HostRun.Run(SpawnPlayer + Pick(0, 1) + Back + Hide + "frames 5\nshow Mage(Clone)\nframes 180\nshow Mage(Clone)");
        var mage = shown(output, "Mage(Clone)");
        var player = new Vector3(-4f, 0f, -6.5f);
        // The mage must come more than 3 m closer to the player's spawn point between the two
        // shows.
        Assert.True(Vector3.Distance(mage[1].Position, player) < Vector3.Distance(mage[0].Position, player) - 3f);
        var toPlayer = player - mage[1].Position;
        // The test expects the bearing from Atan2(x, z) to be negative, so +360 brings it into the
        // range the printed yaw uses; the yaw may differ by up to 5 degrees.
        near((float)(Math.Atan2(toPlayer.x, toPlayer.z) * 180 / Math.PI) + 360f, mage[1].Yaw, 5f);
        Assert.DoesNotContain("[Exception]", output);
    }

    [Fact]
    public void ASecondPlayerFigureTakesOverTheInput()
    {
        // SpawnPlayer kills the player figure first; its input asset goes with it.
        var output = HostRun.Run(SpawnPlayer + Pick(1, 1) + Back + Hide + "frames 90\nstick 1 0\nframes 30\nstick 0 0\nshow Mage(Clone)\nshow " + Player);
        // No InputSystem error means the new player figure took over the input without trouble.
        Assert.DoesNotContain("[Error] [InputSystem]", output);
        Assert.Contains("show " + Player + ": no object", output);
        // With the stick at (1, 0) the mage walks along +x from x = -4 to about -3, keeps z =
        // -6.5, and ends with yaw 90, facing +x.
        Assert.Matches(@"\[show\] Mage\(Clone\) active=True position=\(-3\.\d\d, \S+ -6\.50\) rotation=\(0\.00, 90\.00,", output);
    }

    [Fact]
    public void G3MenuEntriesRunTheirListeners()
    {
        // The prefix of the "[show]" line for the first button's text; each check below adds the
        // label expected on it.
        const string button = "[show] " + Menu + "Scroll View/Content/Button:0/Text active=True position=(0.00, 0.00, 0.00) rotation=(0.00, 0.00, 0.00) text=";
        const string first = "show " + Menu + "Scroll View/Content/Button:0/Text\n";
        // A long walk through the menu: each first line shows the label of the page's first button
        // before it is clicked, and Back returns to the page before.
        var output = HostRun.Run(SpawnPlayer + Pick(3) + first + Pick(0) + Back + Back +
            Pick(2, 0) + first + Pick(0) + "show " + Player + "\n" + Back + Pick(1) + first + Back + Pick(2) + first + Pick(0) + first + Back + Back + Back +
            Pick(3, 3) + first + Pick(0) + Back + Pick(1) + "show DebugCanvas/Logger");
        Assert.Contains(button + "1: Swordsman", output);
        Assert.Contains(": DebugControlFigureId: Swordsman 1", output);
        Assert.Contains(button + "SwordLight1: SwordLight1", output);
        Assert.Contains(button + "DebugShockWave: ", output);
        Assert.Contains(button + "マルシルの魔法攻撃-ON", output);
        Assert.Contains(": マルシルの魔法攻撃-ON", output);
        // UseActionSkill ran SwordLight1 on the player; DebugLog opened the log window.
        Assert.Matches(@"\[show\] Swordsman\(Clone\) .* state=Base Layer\.Attack1", output);
        // After DebugLog the logger window is active.
        Assert.Contains("[show] DebugCanvas/Logger active=True", output);
        Assert.DoesNotContain("[Exception]", output);
    }

    [Fact]
    public void G4KeysReachThePlayerAndRestartReloadsTheScene()
    {
        // Key presses in order, with frames between them so each action can run and end before the
        // next.
        var output = HostRun.Run(SpawnPlayer + Hide + "key j down\nkey j up\nframes 40\nkey k down\nframes 10\nkey k up\nframes 10\n" +
            "key space down\nkey space up\nframes 70\nkey leftShift down\nkey leftShift up\nframes 40\nkey l down\nkey l up\nframes 70\n" +
            "stick 0 1 right\nstick 0 0 right\nframes 40\nshow Goblin(Clone)\n" +
            "key i down\nkey i up\nkey i down\nkey i up\nkey r down\nkey r up\nframes 5\nshow " + Player);
        var actions = Regex.Matches(output, @": Action: (\w+)").Select(m => m.Groups[1].Value);
        // The logged actions follow the inputs in the order they were sent, so a changed key
        // binding or a dropped action changes this list.
        Assert.Equal(new[] { "SwordLight1", "GuardStart", "GuardEnd", "Jump", "Roll", "Tackle", "Summon" }, actions);
        // The summon skill creates a goblin of the player's party.
        Assert.Contains("[show] Goblin(Clone) active=True", output);
        // The two presses of i toggle AI attacks off and then on again.
        Assert.Contains(": AiActionInput.DisableAttack: True", output);
        Assert.Contains(": AiActionInput.DisableAttack: False", output);
        // r restarts: a second "Bake map" is logged and the player figure is gone right after.
        Assert.Equal(2, Regex.Matches(output, ": Bake map").Count);
        Assert.Contains($"show {Player}: no object", output);
    }

    /// <summary>
    /// Walks, runs while the dash key is held, walks again on its release, then a tap rolls 4 m
    /// along the facing.
    /// </summary>
    [Fact]
    public void G5StickWalksAndTurnsDashHeldRunsReleasedWalksTappedRolls()
    {
        var show = "show " + Player + "\n";
        var output = HostRun.Run(SpawnPlayer + Hide + "frames 20\n" + show + "stick 1 0\nframes 29\n" + show + "key leftShift down\nframes 29\n" + show +
            "key leftShift up\nframes 29\n" + show + "stick 0 -1\nframes 29\n" + show + "stick 0 0\nframes 5\n" + show +
            "key leftShift down\nkey leftShift up\nframes 40\n" + show);
        // at[0] is before the stick moves; each later entry is taken 29 frames after one step of
        // the script, and at[6] is 40 frames after the dash tap.
        var at = shown(output, Player);
        // Walking for 29 frames covers about 1 m along +x, and the figure turns to yaw 90.
        near(1f, at[1].Position.x - at[0].Position.x);
        near(90f, at[1].Yaw, 0.5f);
        // With the dash key held the same number of frames covers about 2.5 m, then about 1 m
        // again once it is released.
        near(2.5f, at[2].Position.x - at[1].Position.x);
        near(1f, at[3].Position.x - at[2].Position.x);
        // The stick at (0, -1) walks about 1 m along -z and turns the figure to yaw 180.
        near(-1f, at[4].Position.z - at[3].Position.z);
        near(180f, at[4].Yaw, 0.5f);
        // After 5 frames at rest, the tap rolls about 4 m along -z, the direction the figure
        // faces.
        near(-4f, at[6].Position.z - at[5].Position.z);
        // The figure stays on the ground (y within 0.01 of 0) through walking, running and
        // rolling.
        Assert.All(at, a => near(0f, a.Position.y, 0.01f));
    }

    [Fact]
    public void G10AnimatorStatesFollowTheFigureAndSePlaysOnAFreeChannel()
    {
        // Jumps, then shows the player twice, 15 and 45 frames after the jump; later picks hit the
        // goblin and show the sound channels between hits.
        var output = HostRun.Run(SpawnPlayer + Pick(0, 2) + Back + Back + Hide + "key space down\nkey space up\nframes 15\nshow " + Player +
            "\nframes 30\nshow " + Player + "\nclick DebugCanvas/DebugMenu/ShowButton\n" +
            Pick(1, 2) + "show Goblin(Clone)\n" + Back + Pick(2, 1, 0) + "show AudioSystem/SeChannel0\nframes 45\n" + Pick(0) +
            "show AudioSystem/SeChannel0\nshow AudioSystem/SeChannel1\nframes 60\nshow AudioSystem/SeChannel0");
        // Up in the jump, then landed.
        Assert.Matches(@"Swordsman\(Clone\) active=True position=\(\S+ 0\.9\d, \S+\) .* state=Base Layer\.Jump\r?\n", output);
        // 45 frames after the jump the figure is back at y = 0 in the Idle state.
        Assert.Matches(@"Swordsman\(Clone\) active=True position=\(\S+ -?0\.00, \S+\) .* state=Base Layer\.Idle", output);
        Assert.Matches(@"Goblin\(Clone\) .* state=Base Layer\.HeavyKnockbackEnd", output);
        // Each channel line is cut down to "index clip playing" in output order.
        var channels = Regex.Matches(output, @"SeChannel(\d) .* clip=(\w*) playing=(\w+)").Select(m => string.Join(" ", m.Groups[1], m.Groups[2], m.Groups[3]));
        // The first damage sound plays on channel 0; a second hit while channel 0 still plays goes
        // to channel 1, and 60 frames later channel 0 has stopped.
        Assert.Equal(new[] { "0 Damage True", "0 Damage True", "1 Damage True", "0 Damage False" }, channels);
    }

    [Fact]
    public void G14ASkillSlowsWorldTimeForItsFramesThenRestoresIt()
    {
        // The HUD's frame counter, which advances with world time.
        const string frame = "show Hud/FigureDebugView/Frame\n";
        var output = HostRun.Run(SpawnPlayer + Back + Pick(2, 0) + frame + "frames 10\n" + frame + Pick(13) + frame +
            "frames 10\n" + frame + "frames 60\n" + frame + "frames 10\n" + frame);
        // The counts are read in the order the counter was shown.
        var counts = Regex.Matches(output, @"Frame active=True .* text=(\d+)").Select(m => int.Parse(m.Groups[1].Value)).ToList();
        // MagicalChanting: TimeSpeed 0.5 for 30 frames.
        Assert.Equal(10, counts[1] - counts[0]);
        // While the skill slows time, 10 frames advance the counter by 5.
        Assert.Equal(5, counts[3] - counts[2]);
        // Once the slow frames are over, 10 frames advance the counter by 10 again.
        Assert.Equal(10, counts[5] - counts[4]);
    }

    // ---- The branches, on a figure in a scene of its own ----

    /// <summary>
    /// An empty scene with a dungeon (its figure 2 at `target`) and a player figure at the origin
    /// facing +x with the handler T, wired to a fake view model.
    /// </summary>
    static (T Handler, FakeViewModel ViewModel) figure<T>(Vector3 target) where T : CharacterCommandResponseHandler
    {
        // Loads the test tables and an empty scene, so no game objects remain from the previous
        // test.
        EmptyScene("FigureRig");
        var viewModel = DispatchProxy.Create<IFigureViewModel, FakeViewModel>();
        var fake = (FakeViewModel)(object)viewModel;
        // Getters on the fake answer from Values; IsPlayer is true for every figure built here.
        fake.Values["IsPlayer"] = true;
        var (dungeon, _) = TargetDungeon(target);

        var go = new GameObject("Figure");
        // The object is inactive while components are added and wired, so Unity does not run their
        // Awake and OnEnable before the private fields are set.
        go.SetActive(false);
        // Yaw 90 makes the figure face +x.
        go.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        // Without gravity the figure stays at y = 0 during moves.
        go.AddComponent<Rigidbody>().useGravity = false;
        var character = go.AddComponent<Character>();
        // The Animator is set through the property by reflection.
        typeof(Character).GetProperty("Animator").SetValue(character, go.AddComponent<Animator>());
        Reflect.Set(character, "figureViewModel_", viewModel);
        var handler = go.AddComponent<T>();
        Reflect.Set(handler, "figureViewModel_", viewModel);
        Reflect.Set(handler, "figureBase_", character);
        Reflect.Set(handler, "dungeon_", dungeon);
        // Activating the object runs the components' startup with every field already wired.
        go.SetActive(true);
        return (handler, fake);
    }

    [Fact]
    public void StrafeDirectionTakesTheSideOfTheTarget()
    {
        float strafe(float targetX)
        {
            // A new scene and figure per call, so the two cases don't share state.
            var (animator, viewModel) = figure<CharacterAnimator>(new Vector3(targetX, 0f, 0f));
            viewModel.Values["IsTargeting"] = true;
            viewModel.Values["TargetFigureId"] = 2;
            // The figure moves along +z while targeting figure 2.
            viewModel.Values["Velocity"] = new Vector3(0f, 0f, 1f);
            // Update is called directly by reflection, without running a frame.
            typeof(CharacterAnimator).GetMethod("Update", Reflect.Fields).Invoke(animator, null);
            return animator.GetComponent<Animator>().GetFloat("Direction");
        }
        // With the same velocity, a target ahead at x = 5 gives Direction -1 and a target behind
        // at x = -5 gives 1.
        Assert.Equal(-1f, strafe(5f));
        Assert.Equal(1f, strafe(-5f));
    }

    [Fact]
    public void ACurvedMoveBendsToTheSideOfTheFacingAndEndsFacingItsEndDirection()
    {
        var (mover, viewModel) = figure<CharacterMover>(Vector3.zero);
        // The move runs with the figure on the ground.
        viewModel.Values["OnGround"] = true;
        // Supplies the frame counter the move reads.
        AddWorldRule();
        var res = new Command.MoveSkillEventResponse
        {
            Direction = Master.Directions.Front, Curve = Master.CurveType.LeftCurve, MoveFrame = 10, MoveDistance = 4f,
        };
        // The private handler returns a UniTask, which the test polls while it steps frames.
        var move = (UniTask)typeof(CharacterMover).GetMethod("onMoveSkillEvent", Reflect.Fields).Invoke(mover, new object[] { res, CancellationToken.None });
        Frames(6);
        // Facing +x, the left of the path is +z.
        Assert.True(mover.transform.position.z > 1f, mover.transform.position.ToString());
        Frames(10);
        // By frame 16 the 10-frame move has completed.
        Assert.Equal(UniTaskStatus.Succeeded, move.Status);
        // It ends 4 m straight ahead at (4, 0, 0), within 0.01, although it bent to the side in
        // between.
        Assert.True((mover.transform.position - new Vector3(4f, 0f, 0f)).magnitude < 0.01f, mover.transform.position.ToString());
        // The figure ends at yaw 180, compared to one decimal place.
        Assert.Equal(180f, mover.transform.eulerAngles.y, 1);
    }

    [Fact]
    public void AFigureWithoutAWeaponHasNoWeapon()
    {
        var character = new GameObject("Unarmed").AddComponent<Character>();
        character.Figure = new GameObject("Model");
        // A figure model with no children has no weapon.
        Assert.Null(character.Weapon);
        new GameObject("WeaponRoot").transform.SetParent(character.Figure.transform);
        // A bare "WeaponRoot" child with nothing under it still gives no weapon.
        Assert.Null(character.Weapon);
    }
}
