using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;

// The tests start readers and programs of their own; one at a time keeps their timing apart.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the reader stand-in on a free port of 127.0.0.1 for one test.</summary>
public sealed class StandIn : IDisposable
{
    public readonly int Port = FreePort();
    public string Address { get { return "127.0.0.1:" + Port; } }
    private readonly Process process;

    /// <summary>With dial ("address:port"), the stand-in connects to a host in server mode instead of listening.</summary>
    public StandIn(string tags, string dial = null)
    {
        string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ReaderStandIn.exe");
        string where = dial == null ? " --port " + Port : " --dial " + dial;
        process = Process.Start(new ProcessStartInfo("mono", exe + where + " --tags " + tags) { UseShellExecute = false, RedirectStandardOutput = true });
        process.StandardOutput.ReadLine();
    }

    public static int FreePort()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    public void Dispose()
    {
        if (!process.HasExited)
            process.Kill();
        process.WaitForExit();
    }
}
