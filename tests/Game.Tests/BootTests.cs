/*
 * Drives whole boots through HostRun and asserts on the host's printed log and on the files left
 * under the data folder's persistent directory. Each test starts from a fresh folder made by
 * HostRun.NewData. Settings reach a boot through the persistent config file, command-line
 * arguments or title-screen clicks. A second run on the same folder checks what the first boot
 * saved: the auto-start choice, the chosen server tag, the downloaded packs and their version
 * mark. The last test builds only the debug canvas and drives its pages directly.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Rig;
using static Ui;

/// <summary>
/// The boot (B1-B6) run through the host as a user starts it, against the content server.
/// </summary>
[Collection("host")]
public class BootTests
{
    /// <summary>
    /// The lowercased platform folder name, which prefixes the platform's pack file names such as
    /// the -game-all.tp pack.
    /// </summary>
    static readonly string Platform = ResourceCache.PlatformDir().ToLowerInvariant();

    /// <summary>
    /// persistent(data) alone is the persistent directory itself; any further parts are appended in
    /// order.
    /// </summary>
    static string persistent(string data, params string[] path) => Path.Combine(new[] { data, "persistent" }.Concat(path).ToArray());

    [Fact]
    public void B1BootsThroughTheDownloadsAndTablesIntoGameScene()
    {
        var output = HostRun.Run(Start + "frames 300\nclick DebugCanvas/DebugMenu/ShowButton\n" +
            "show DebugCanvas/DebugMenu/MenuPanel/Scroll View/Content/Button:1/Text\nshow GameManager");
        // Both download phases must report 100 percent.
        Assert.Contains(": Downloading initialpack: 100", output);
        Assert.Contains(": Downloading files: 100", output);
        // "Figure" comes from the DebugMenuInfo table that only the Cfs bucket holds.
        Assert.Matches("Button:1/Text active=True .* text=Figure", output);
        Assert.Contains("[show] GameManager active=True", output);
        Assert.DoesNotContain("[Exception]", output);
    }

    [Fact]
    public void B2SettingsAndCommandLineTakeEffect()
    {
        var data = HostRun.NewData();
        // The appended settings hold two known keys and NoSuch. NoSuch must only raise a warning,
        // not stop the boot.
        File.AppendAllText(persistent(data, "ConfigQuabetro.txt"), "Lang=En\nDebugMenuEnabled=False\nNoSuch=1\n");
        // The arguments set 30 fps, the staging tag, window position 4, and a boot that ends once
        // the downloads are done.
        var output = HostRun.Run(Start + "frames 300", data, "--fps", "30", "--cfs-tag", "game-staging", "--pos", "4", "--download-only");
        Assert.Contains("NativeWindow QUABETRO Aging 4: position (660, 360) size 540x360", output);
        Assert.Contains("[Warning] Configure: unknown setting NoSuch", output);
        // The frame rate follows --fps, while the fixed step stays at 1/60 s.
        Assert.Contains("targetFrameRate=30 fixedDeltaTime=0.016666668 CfsTitle=game CfsTag=game-staging", output);
        Assert.Contains("Lang=En DebugMenu=False", output);
        // The marker file name carries the tag, so its presence shows the staging tag was used for
        // the initial pack.
        Assert.True(File.Exists(persistent(data, "initialpack-game", ".cfs-game-staging-initialpack.txt")));
        // --download-only quits before the tables and GameScene.
        Assert.Contains($"{Platform}-game-all.tp to filesystem", output);
        Assert.DoesNotContain("SampleStage", output);
    }

    [Fact]
    public void B3TitleWaitsForStartAndSavesAutoStart()
    {
        var data = HostRun.NewData();
        File.AppendAllText(persistent(data, "ConfigQuabetro.txt"), "CommitId=staging\n");
        // The session waits at the title, shows CommitId and ticks auto-start, and only then
        // clicks Start.
        var output = HostRun.Run($"frames 120\nshow {Title}CommitId\nclick {Title}AutoStartToggle\n{Start}frames 100", data);
        // The log before the title's show line must hold no download; downloading begins only
        // after Start.
        var title = output.IndexOf("CommitId active=True");
        Assert.Contains("text=staging", output.Substring(title));
        Assert.DoesNotContain("Downloading", output.Substring(0, title));
        Assert.Contains("Downloading initialpack", output.Substring(title));
        // The stored tag is empty and CommitId set: res/game-cfs-fixed.txt maps it to its tag.
        Assert.True(File.Exists(persistent(data, "initialpack-game", ".cfs-game-staging-initialpack.txt")));

        // A second run with no click downloads at once, so the auto-start choice was saved in the
        // data folder.
        Assert.Contains("Downloading initialpack", HostRun.Run("frames 120", data));
    }

    [Fact]
    public void B4ServerListFromTheServerAndTheChosenTagAtNextBoot()
    {
        var data = HostRun.NewData();
        const string item = "InitializeScene/Canvas/ServerSelector/Scroll View/Content/Item:2";
        // Opening the server selector fetches the list, and the third item is picked.
        var output = HostRun.Run($"click {Title}SelectServerButton\nframes 60\nshow {item}/Text\nclick {item}", data);
        Assert.Contains("text=Local staging", output);
        // The choice is stored in prefs.json under the key for the chosen index.
        Assert.Contains("\"CfsTag.2\": \"game-staging\"", File.ReadAllText(persistent(data, "prefs.json")));

        // The next boot uses the saved tag: the staging marker exists and the master one does not.
        HostRun.Run(Start + "frames 100", data);
        Assert.True(File.Exists(persistent(data, "initialpack-game", ".cfs-game-staging-initialpack.txt")));
        Assert.False(File.Exists(persistent(data, "initialpack-game", ".cfs-game-master-initialpack.txt")));
    }

    [Fact]
    public void B5DownloadsOnlyWhatThePacksLackAndNothingTheSecondTime()
    {
        var data = HostRun.NewData();
        HostRun.Run(Start + "frames 100", data);
        Assert.True(File.Exists(persistent(data, "initialpack-game", "common-game-all.tp")));
        Assert.True(File.Exists(persistent(data, "initialpack-game.finish")));
        // Only two table files are fetched into cfs. The names are sorted so the order of the
        // directory listing does not matter.
        Assert.Equal(new[] { "Master_DebugMenuInfo.pb", "Master_I18nMessage.pb" },
            Directory.GetFiles(persistent(data, "cfs")).Select(Path.GetFileName).Order());
        // The first write time is kept to show that the second boot leaves the file untouched.
        var written = File.GetLastWriteTimeUtc(persistent(data, "cfs", "Master_DebugMenuInfo.pb"));

        var output = HostRun.Run(Start + "frames 100", data);
        Assert.Contains("Downloading initialpack: 100", output);
        // The initial pack still reports 100, but the files phase is skipped when nothing is
        // lacking.
        Assert.DoesNotContain("Downloading files", output);
        Assert.Equal(written, File.GetLastWriteTimeUtc(persistent(data, "cfs", "Master_DebugMenuInfo.pb")));
    }

    [Fact]
    public void B5AnOlderVersionMarkDownloadsThePackAgain()
    {
        var data = HostRun.NewData();
        HostRun.Run(Start + "frames 100", data);
        // Rewriting the version mark as 3 makes the next boot download the pack again and write 4.
        File.WriteAllText(persistent(data, "initialpack-game.version"), "3");
        // A part of the packs arrives before the whole: a percent below 100 is reported.
        Assert.Matches(@"Downloading initialpack: \d\d?\n", HostRun.Run(Start + "frames 100", data));
        Assert.Equal("4", File.ReadAllText(persistent(data, "initialpack-game.version")));
    }

    [Fact]
    public void B6UnionHasTheCfsSetThenEachDownloadedPackOnce()
    {
        var data = HostRun.NewData();
        // Language packs count only once downloaded (their .finish mark); additional_all.tp is in each.
        File.WriteAllText(persistent(data, "additionaljp-game.finish"), "");
        File.WriteAllText(persistent(data, "additionalus-game.finish"), "");
        // Separators are unified so that the pack name can be cut after the last '/' on every
        // platform.
        var output = HostRun.Run(Start + "frames 100\nshow GameManager", data).Replace(Path.DirectorySeparatorChar, '/');
        // Only the Add lines after the union's heading line are kept, each cut down to the bare
        // pack name.
        var union = output.Substring(output.IndexOf("ダウンロード済み Initialpack")).Split('\n')
            .Where(l => l.Contains(": Add ")).Select(l => l.Substring(l.LastIndexOf('/') + 1).Replace(" to filesystem", ""));
        // The expected order puts the Cfs set first, then the language packs. additional_all.tp is
        // listed once although both language packs hold it.
        Assert.Equal(new[]
        {
            "common-game-all.tp", $"{Platform}-game-all.tp", $"{Platform}-game-additional_jp.tp",
            $"{Platform}-game-additional_all.tp", $"{Platform}-game-additional_us.tp",
        }, union);
        Assert.Contains("[show] GameManager active=True", output);
    }

    [Fact]
    public void AWrongContentUrlStopsTheBootAsTheCodeReportsIt()
    {
        // Port 9 on the loopback address gets no server, so both the host list and the manifest
        // fail to download.
        var data = HostRun.NewData("http://127.0.0.1:9/");
        var output = HostRun.Run($"click {Title}SelectServerButton\nframes 60\n{Start}frames 100", data);
        Assert.Contains("[Exception] System.Exception: cant get host_list_game.txt Cannot connect to destination host", output);
        Assert.Contains("[Error] Cfs: can't download the manifest of game-master-initialpack from http://127.0.0.1:9/buckets/", output);
        // No pack reaches the filesystem after the failures.
        Assert.DoesNotContain("to filesystem", output);
    }

    [Fact]
    public void TheBootMenuResetsTheDataOrHidesTheMenu()
    {
        const string entry = "click DebugCanvas/DebugMenu/ShowButton\nclick " + Menu + "Scroll View/Content/Button:";
        var data = HostRun.NewData();
        // Menu entry 2 hides the menu on the title and after the start, which gives two inactive
        // show lines.
        var output = HostRun.Run($"frames 5\n{entry}2\nshow DebugCanvas/DebugMenu\n{Start}frames 30\nshow DebugCanvas/DebugMenu", data);
        Assert.Equal(2, Regex.Matches(output, @"\[show\] DebugCanvas/DebugMenu active=False").Count);
        Assert.Contains(": Bake map", output);
        data = HostRun.NewData();
        // Menu entry 1 at the title removes the whole persistent directory.
        HostRun.Run($"frames 5\n{entry}1\nframes 5", data);
        Assert.False(Directory.Exists(persistent(data)));
    }

    [Fact]
    public void DebugMenuRedrawReleasesValueAndSelectBoxes()
    {
        // The canvas comes from Scenes' private builder, called through reflection, and is loaded
        // additively into the test's scene.
        SceneManager.RegisterBuilder("DebugCanvas", () =>
            typeof(Scenes).GetMethod("buildDebugCanvas", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null));
        SceneManager.LoadScene("DebugCanvas", LoadSceneMode.Additive);
        Frames(2);
        var value = 0;
        var choice = "";
        // A local function gives each Open its own items. The value box starts at 1 within 0 to 5,
        // and the select box starts at a.
        DebugMenu.ViewItem[] page() => new[]
        {
            DebugMenu.ViewItem.ValueBox("v", 1, 0, 5, item => value = item.Value),
            DebugMenu.ViewItem.SelectBox("s", "a", new[] { "a", "b" }, item => choice = item.StringValue),
        };
        DebugMenu.Open("one", page());
        DebugMenu.Open("two", page());
        var menu = MonoSingleton<DebugMenu>.Instance;
        // After the second Open only two boxes are active, so the first page's boxes were released
        // rather than kept beside the new ones.
        Assert.Equal(new[] { "ValueBox:0", "SelectBox:1" },
            menu.Content.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf && t.name.Contains("Box")).Select(t => t.name));

        menu.OnShowButtonClick();
        EngineLoop.RunFrame();
        // Up raises the value by one, from 1 to 2, and the callback records it.
        menu.Content.transform.Find("ValueBox:0/Up:1").GetComponent<Button>().Press();
        Assert.Equal(2, value);

        // A choice closes the choice page and shows the chosen value on the page that asked.
        menu.Content.transform.Find("SelectBox:1/ValueText").GetComponent<Button>().Press();
        Assert.Equal("s", menu.TitleText.text);
        // Button:1 is the second choice, b.
        menu.Content.transform.Find("Button:1").GetComponent<Button>().Press();
        Assert.Equal("b", choice);
        Assert.Equal("two", menu.TitleText.text);
        Assert.Equal("b", menu.Content.transform.Find("SelectBox:1/ValueText").GetComponent<Text>().text);
        // The canvas is destroyed and a frame is run so that the destroy takes effect before the
        // next test in the shared host collection.
        Object.Destroy(menu.transform.root.gameObject);
        EngineLoop.RunFrame();
    }
}
