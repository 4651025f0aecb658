using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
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
