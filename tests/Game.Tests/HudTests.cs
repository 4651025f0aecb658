/*
 * Drives the running game through the host with a newline-separated script of click, key, frames,
 * show, tree and set commands, then reads the text output back. The first test steps a Mage player
 * through a chanting skill, spawns an Orc and the Ogre boss, lands thirty light attacks, and
 * checks the status views, life icons, debug readouts, time-scale label and map dropdown. The
 * second test starts the TestRoom scene and checks what its collider, hit-box and shock-wave tools
 * put into the scene tree. The helpers `shows` and `field` pick the show lines of one path and
 * pull named values from them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// G13 HUD and G17 test tools, each through the host as a user runs it.
/// </summary>
[Collection("host")]
public class HudTests
{
    /// <summary>
    /// A button is addressed by appending its index, so `{Menu}1` clicks the button named
    /// `Button:1`.
    /// </summary>
    const string Menu = "DebugCanvas/DebugMenu/MenuPanel/Scroll View/Content/Button:";
    /// <summary>
    /// The trailing slash lets child paths be appended directly; the tree command trims it to name
    /// the container itself.
    /// </summary>
    const string Ui = "Hud/ResidentUiSystem/";

    /// <summary>
    /// The `show` lines of one path, in order.
    /// </summary>
    static List<string> shows(string output, string path) =>
        output.Split('\n').Where(l => l.Contains("[show] " + path + " ")).ToList();

    /// <summary>
    /// The value is either a parenthesised group such as `position=(1.0, 2.0)` or the run of
    /// non-space characters up to the next space. A name that is absent gives an empty string. The
    /// name goes into the pattern as given, not escaped.
    /// </summary>
    static string field(string line, string name) => Regex.Match(line, name + @"=(\([^)]*\)|\S*)").Groups[1].Value;

    [Fact]
    public void HudFollowsTheFiguresAndTheDebugViewsWork()
    {
        var input = new List<string>
        {
            "click InitializeScene/Canvas/TitleSelector/StartButton", "frames 100", "click DebugCanvas/DebugMenu/ShowButton",
            "key f2 down", "key f2 up", $"click {Menu}1",   // the Mage (100002) as player: figure 1
            "click DebugCanvas/DebugMenu/MenuPanel/BackButton", $"click {Menu}2", $"click {Menu}0", $"click {Menu}13",   // Skill, UseActionSkill, MagicalChanting
            "frames 60", "show Hud/MarcilleTimer/Gauge", "show Hud/FigureDebugView/Frame", "show Hud/FigureDebugView/EndFrameByAction",
            "key f1 down", "key f1 up", $"click {Menu}3",   // an Orc, 2 lives: figure 2
            "key f1 down", "key f1 up", $"click {Menu}4",   // the Ogre boss: figure 3
            "frames 300", $"tree {Ui.TrimEnd('/')}", $"show {Ui}FigureStatusView:2",
        };
        // Each of the thirty rounds shows the health bar and then the chance marker, so `bars[i]`
        // and `markers[i]` further down come from the same round.
        for (var i = 0; i < 30; i++)
        {
            input.AddRange(new[] { "key j down", "key j up", "frames 25",
                $"show {Ui}FigureStatusView:2/Health/HealthBar", $"show {Ui}FigureStatusView:2/Chance/ChanceMarker" });
        }
        input.AddRange(new[]
        {
            $"show {Ui}FigureStatusView:2", $"tree {Ui}FigureStatusView:2/Health/Lifes", $"tree {Ui}BossHealthView/Lifes",
            "set Hud/TimeScale/Slider 0.46", "show Hud/TimeScale/Text",
            $"show {Ui}MapDebugView/Dropdown", $"set {Ui}MapDebugView/Dropdown 1", "frames 5", $"show {Ui}MapDebugView/Dropdown/Label",
        });
        // The whole script runs in a single host session, so every assertion below reads the
        // output of that one run.
        var output = HostRun.Run(string.Join("\n", input));

        // The tree dump indents two spaces per level, so this matches figure 1's view as a direct
        // child of ResidentUiSystem.
        Assert.Contains("  FigureStatusView:1\n", output);
        Assert.DoesNotContain("FigureStatusView:3", output);
        var bars = shows(output, Ui + "FigureStatusView:2/Health/HealthBar").Select(l => float.Parse(field(l, "value"))).ToList();
        var markers = shows(output, Ui + "FigureStatusView:2/Chance/ChanceMarker").Select(l => field(l, "active")).ToList();
        Assert.Contains(bars, v => v > 0f && v < 1f);
        Assert.Equal("False", markers[0]);
        // At least one round must show the health bar empty while the chance marker is active.
        Assert.Contains(Enumerable.Range(0, bars.Count), i => bars[i] == 0f && markers[i] == "True");
        // `shows` requires a space after the path, so child paths such as `/Health/HealthBar` are
        // left out. Only the two whole-view lines remain: one before the attacks and one after.
        var views = shows(output, Ui + "FigureStatusView:2");
        Assert.NotEqual(field(views[0], "position"), field(views[1], "position"));
        Assert.Contains("    Notice\n      NoticeImage\n", output);
        // Each Lifes tree lists the inactive template image first and then one clone per life.
        const string lifes = "Lifes\n  LifeImage (inactive)\n  LifeImage(Clone)\n";
        // One tree must show a clone after the first turned inactive, and another must show three
        // active clones.
        Assert.Contains(lifes + "  LifeImage(Clone) (inactive)\n", output);
        Assert.Contains(lifes + "  LifeImage(Clone)\n  LifeImage(Clone)\n", output);

        var gauge = float.Parse(field(shows(output, "Hud/MarcilleTimer/Gauge")[0], "fill"));
        Assert.InRange(gauge, 0.3f, 0.9f);
        Assert.True(int.Parse(field(shows(output, "Hud/FigureDebugView/Frame")[0], "text")) > 100);
        Assert.Equal("120", field(shows(output, "Hud/FigureDebugView/EndFrameByAction")[0], "text"));
        // The slider was set to 0.46 and the label reads 0.5, so the text is shown to one decimal
        // place.
        Assert.Equal("TimeScale:0.5", field(shows(output, "Hud/TimeScale/Text")[0], "text"));
        // The options are joined with commas, so setting the dropdown to 1 picks the second
        // option, Cave, which the label then shows.
        Assert.Equal("Plain,Cave", field(shows(output, Ui + "MapDebugView/Dropdown")[0], "options"));
        Assert.Equal("Cave", field(shows(output, Ui + "MapDebugView/Dropdown/Label")[0], "text"));
        Assert.Equal(2, Regex.Matches(output, "Bake map").Count);
    }

    [Fact]
    public void TestRoomToolsRunInTheirScene()
    {
        // The second argument is null and the remaining ones start the TestRoom scene. The script
        // dumps the full tree after 15 frames and the HitBoxGenerator subtree 40 frames later.
        var output = HostRun.Run("frames 15\ntree\nframes 40\ntree HitBoxGenerator", null, "--scene", "TestRoom");

        // The parentheses are escaped, but the unescaped dots in the numbers match any character.
        Assert.Matches(@"12: ColliderTester Collision \(UnityEngine.BoxCollider\), \(0.00, 1.20, 1.00\)", output);
        Assert.Contains("HitBoxGenerator\n  HitBox\n    Collision\n", output);
        Assert.Contains("ShockWave(Clone)", output);
        // Plane lines at four-space indent are counted over both tree dumps together.
        Assert.Equal(9 + 24, Regex.Matches(output, "    Plane\n").Count);
        // Taken with the check above, the output must end with HitBoxGenerator and no children, so
        // its HitBox is gone in the last dump.
        Assert.EndsWith("HitBoxGenerator\n", output);
    }
}
