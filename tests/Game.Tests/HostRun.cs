using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using Game;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[CollectionDefinition("host")]
public class HostCollection : ICollectionFixture<ContentServer> { }

/// <summary>
/// The content made by the content command, served on 127.0.0.1 by python3's http.server as the
/// README starts it.
/// </summary>
public sealed class ContentServer : IDisposable
{
    public static string Dir { get; private set; }
    public static string Url { get; private set; }

    private readonly Process server_;

    public ContentServer()
    {
        Dir = Directory.CreateTempSubdirectory("content").FullName;
        Program.WriteAll(Dir);
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        var start = new ProcessStartInfo("python3", $"-m http.server {port} --bind 127.0.0.1 --directory {Dir}") { RedirectStandardError = true, RedirectStandardOutput = true };
        server_ = Process.Start(start);
        server_.ErrorDataReceived += (_, _) => { };
        server_.BeginErrorReadLine();
        Url = $"http://127.0.0.1:{port}/";
        for (var i = 0; i < 100; i++)
        {
            try { using var client = new TcpClient("127.0.0.1", port); return; }
            catch (SocketException) { Thread.Sleep(100); }
        }
        throw new InvalidOperationException("the content server did not start");
    }

    public void Dispose()
    {
        server_.Kill(true);
    }
}

/// <summary>
/// Runs the host as a user does: a data folder with ConfigQuabetro.txt pointing at the content
/// server, the input lines on standard input, the log on standard output.
/// </summary>
public static class HostRun
{
    public static string NewData(string url = null)
    {
        var dir = Directory.CreateTempSubdirectory("host").FullName;
        var persistent = Directory.CreateDirectory(Path.Combine(dir, "persistent")).FullName;
        url ??= ContentServer.Url;
        File.WriteAllText(Path.Combine(persistent, "ConfigQuabetro.txt"), $"CfsUrl={url}\nHostListUrl={url}\n");
        return dir;
    }

    public static string Run(string input, string dataDir = null, params string[] args)
    {
        var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
        start.ArgumentList.Add(typeof(Host).Assembly.Location);
        start.ArgumentList.Add("--data");
        start.ArgumentList.Add(dataDir ?? NewData());
        foreach (var arg in args) start.ArgumentList.Add(arg);
        using var host = Process.Start(start);
        var output = host.StandardOutput.ReadToEndAsync();
        var error = host.StandardError.ReadToEndAsync();
        host.StandardInput.Write(input + "\nquit\n");
        host.StandardInput.Close();
        if (!host.WaitForExit(180_000)) host.Kill(true);
        return output.Result + error.Result;
    }
}

/// <summary>
/// The debug menu's paths, the input lines that boot the game and spawn the player, and the numbers
/// read back from the host's output.
/// </summary>
public static class Ui
{
    public const string Title = "InitializeScene/Canvas/TitleSelector/";
    public const string Start = "click " + Title + "StartButton\n";
    public const string Boot = Start + "frames 60\nclick DebugCanvas/DebugMenu/ShowButton\n";
    public const string Menu = "DebugCanvas/DebugMenu/MenuPanel/";
    public const string Back = "click " + Menu + "BackButton\n";
    public const string Hide = "click " + Menu + "HideButton\n";
    public const string Player = "Swordsman(Clone)";

    /// <summary>Menu buttons by index, in order.</summary>
    public static string Pick(params int[] buttons) => string.Concat(buttons.Select(b => $"click {Menu}Scroll View/Content/Button:{b}\n"));

    /// <summary>Boot; Figure > SpawnPlayer > Swordsman (figure 1, at (-4, -6.5)); the menu stays on the Figure page.</summary>
    public static readonly string SpawnPlayer = Boot + Pick(1, 1, 0) + Back;

    /// <summary>The number in that group of a match on the host's output.</summary>
    public static float F(Match m, int group) => float.Parse(m.Groups[group].Value, CultureInfo.InvariantCulture);
}

/// <summary>Private fields the tests wire by hand.</summary>
public static class Reflect
{
    public const BindingFlags Fields = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

    /// <summary>Sets the field on the nearest type of the target's hierarchy that declares it.</summary>
    public static void Set(object target, string field, object value)
    {
        for (var type = target.GetType(); type != null; type = type.BaseType)
        {
            var info = type.GetField(field, Fields | BindingFlags.DeclaredOnly);
            if (info != null) { info.SetValue(target, value); return; }
        }
        throw new MissingFieldException(field);
    }
}

/// <summary>
/// A view model answering getters from Values and IsActiveStatus from Statuses; the other calls
/// but moves and commands are recorded with their list sizes and ids.
/// </summary>
public class FakeViewModel : DispatchProxy
{
    public readonly Dictionary<string, object> Values = new Dictionary<string, object>();
    public readonly HashSet<FigureStatus> Statuses = new HashSet<FigureStatus>();
    public readonly List<string> Calls = new List<string>();

    protected override object Invoke(MethodInfo method, object[] args)
    {
        if (method.Name == "IsActiveStatus") return Statuses.Contains((FigureStatus)args[0]);
        if (!method.Name.StartsWith("get_") && method.Name != "UpdateVelocity" && method.Name != "Execute")
            Calls.Add(method.Name + string.Concat(args.Select(a => a is ICollection c ? " " + c.Count : a is int i ? " " + i : "")));
        if (method.Name == "ClearTarget") Values["IsTargeting"] = false;
        return Values.TryGetValue(method.Name.Replace("get_", ""), out var value) ? value
            : method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
    }
}

/// <summary>Scenes of their own for the tests that wire objects by hand, and the frames they run.</summary>
public static class Rig
{
    /// <summary>The test tables loaded, then an empty scene of that name loaded and run one frame.</summary>
    public static void EmptyScene(string name)
    {
        TestData.Load();
        SceneManager.RegisterBuilder(name, () => { });
        SceneManager.LoadScene(name);
        EngineLoop.RunFrame();
    }

    public static void Frames(int count)
    {
        for (var i = 0; i < count; i++) EngineLoop.RunFrame();
    }

    /// <summary>The game's frame counter the figures and tasks read: a WorldRule on a DungeonSystem of its own.</summary>
    public static void AddWorldRule()
    {
        var rule = new GameObject("WorldRule");
        rule.SetActive(false);
        Reflect.Set(rule.AddComponent<WorldRule>(), "dungeonSystem_", new DungeonSystem());
        rule.SetActive(true);
    }

    /// <summary>An inactive dungeon whose figure 2 is a character at `target`.</summary>
    public static (Dungeon Dungeon, Character Target) TargetDungeon(Vector3 target)
    {
        var holder = new GameObject("Dungeon");
        holder.SetActive(false);
        var dungeon = holder.AddComponent<Dungeon>();
        var other = new GameObject("Target").AddComponent<Character>();
        other.transform.position = target;
        ((Dictionary<int, IFigureBase>)typeof(Dungeon).GetField("figures_", Reflect.Fields).GetValue(dungeon))[2] = other;
        return (dungeon, other);
    }
}
