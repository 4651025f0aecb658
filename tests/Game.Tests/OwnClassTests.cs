/*
 * Checks the game's own helper classes through small direct cases. The cases cover the async
 * message receiver's cancelling, config-file loading into GameSetting, the sector and Bezier shape
 * maths, and the marker and name-id helpers. The receiver test advances the engine by hand with
 * `EngineLoop.RunFrame`, and the config test puts the static settings back in a `finally` block.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Cysharp.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules of the game's own added classes that the jobs rest on.
/// </summary>
public class OwnClassTests
{
    /// <summary>
    /// An empty component, used only as the receiver's owner so that destroying its GameObject can
    /// be tested.
    /// </summary>
    class Owner : MonoBehaviour { }

    [Fact]
    public void AsyncMessageReceiverCancelsTheRunningMessageOfTheSameTypeAndOnDestroy()
    {
        var owner = new GameObject("owner").AddComponent<Owner>();
        var receiver = new AsyncMessageReceiver(owner);
        var done = new List<string>();
        async UniTask handle(string message, CancellationToken ct)
        {
            await UniTask.DelayFrame(3, cancellationToken: ct);
            done.Add(message);
        }
        receiver.ReceiveSingle("first", handle);
        // A second message of the same type cancels the first one's handler, while the int message
        // runs on its own. After 5 frames, more than the 3-frame delay, only "second" and "7" have
        // finished.
        receiver.ReceiveSingle("second", handle);
        receiver.ReceiveSingle(7, (n, ct) => handle(n.ToString(), ct));
        for (var i = 0; i < 5; i++) EngineLoop.RunFrame();
        Assert.Equal(new[] { "second", "7" }, done);

        receiver.ReceiveSingle("third", handle);
        // Destroying the owner cancels the pending "third", so the count stays at 2.
        Object.Destroy(owner.gameObject);
        for (var i = 0; i < 5; i++) EngineLoop.RunFrame();
        Assert.Equal(2, done.Count);
    }

    [Fact]
    public void ConfigureFillsGameSettingFromTheUserConfigFile()
    {
        // The URL and language are saved first and restored in `finally`; Frame is reset to 60,
        // not to a saved value.
        var url = GameSetting.CfsUrl;
        var lang = GameSetting.Lang;
        Application.persistentDataPath = Directory.CreateTempSubdirectory("config").FullName;
        // The file has a `#` comment line and key=value lines. After loading, "En" becomes
        // `LangType.En` and "30" becomes the int 30.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "ConfigQuabetro.txt"), "# server\nCfsUrl=http://127.0.0.1:9/\nLang=En\nFrame=30\n");
        try
        {
            Configure.UserConfigFilename = "ConfigQuabetro.txt";
            Configure.Init();
            Assert.Equal(("http://127.0.0.1:9/", Master.LangType.En, 30), (GameSetting.CfsUrl, GameSetting.Lang, GameSetting.Frame));
        }
        finally
        {
            (GameSetting.CfsUrl, GameSetting.Lang, GameSetting.Frame) = (url, lang, 60);
        }
    }

    [Fact]
    public void SectorAndCurveShapesHoldTheirBounds()
    {
        var sector = new CircularSector(Vector3.zero, 5f, Vector3.forward, 90f);
        // With a radius of 5 and a 90° opening (45° each side of forward), (3, 0, 1) lies within
        // range but about 72° off forward, so it is outside. (0, 0, 6) is beyond the radius.
        Assert.True(CircularSector.IsInArea(sector, new Vector3(1f, 3f, 3f)));
        Assert.False(CircularSector.IsInArea(sector, new Vector3(3f, 0f, 1f)));
        Assert.False(CircularSector.IsInArea(sector, new Vector3(0f, 0f, 6f)));

        // Five points are sampled at t = 0, 0.25, 0.5, 0.75 and 1 on the quadratic curve. The
        // middle one is 0.25·P0 + 0.5·P1 + 0.25·P2 = (0.5, 0, 1.5), and the last equals P2.
        var points = BezierCurve.GetPoints(new List<Vector3> { Vector3.zero, new Vector3(0, 0, 2), new Vector3(2, 0, 2) }, 5);
        Assert.Equal(5, points.Count);
        Assert.Equal(new Vector3(2, 0, 2), points[4]);
        Assert.Equal(new Vector3(0.5f, 0f, 1.5f), points[2]);
    }

    [Fact]
    public void MarkersFormatAndItemNamesCarryTheirIds()
    {
        // Format fills `{0}` with "Dead".
        Assert.Equal("FigureStatus 'Dead' が存在しません。", Game.Marker.D("FigureStatus '{0}' が存在しません。").Format("Dead").Text);
        // GetId reads the number after the colon of the object's name, including a negative one.
        Assert.Equal(3, new GameObject("Button:3").GetId());
        Assert.Equal(-1, new GameObject("Arrow:-1").GetId());
    }
}
