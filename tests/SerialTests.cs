using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using DrataVel.Reader.Api.DAL;
using DrataVel.Reader.Api.Protocol.Gx;
using Xunit;

/// <summary>The reader stand-in behind a serial line: socat joins a pty, linked as COM3 in a folder of its own, to its port.</summary>
public sealed class SerialLine : IDisposable
{
    private readonly StandIn reader;
    /// <summary>
    /// Each line gets a fresh folder, so the fixed name COM3 never clashes between tests.
    /// </summary>
    public readonly string Dir = Path.Combine(Path.GetTempPath(), "serial-" + Guid.NewGuid().ToString("N"));
    public string Port { get { return Path.Combine(Dir, "COM3"); } }
    private readonly Process socat;

    public SerialLine(string tags)
    {
        reader = new StandIn(tags);
        Directory.CreateDirectory(Dir);
        // raw,echo=0 puts the pty in raw mode without echo, so bytes written to it are not sent
        // back to the writer.
        socat = Process.Start(new ProcessStartInfo("socat", "pty,link=" + Port + ",raw,echo=0 tcp:127.0.0.1:" + reader.Port) { UseShellExecute = false });
        // Waits up to 50 × 100 ms = 5 s for socat to create the link, and goes on silently if it
        // never appears.
        for (int i = 0; i < 50 && !File.Exists(Port); i++)
            Thread.Sleep(100);
    }

    public void Dispose()
    {
        // Killing socat closes the pty, which is what SerialLineGoneRaisesDisconnected relies on.
        // The folder holding the link is deleted last.
        if (!socat.HasExited)
            socat.Kill();
        socat.WaitForExit();
        reader.Dispose();
        Directory.Delete(Dir, true);
    }
}

/// <summary>The test host runs with LD_PRELOAD naming stubs/bin/ptymodem.so (Tests.csproj); the example inherits it.</summary>
public class SerialTests
{
    [Fact]
    public void ExampleOverCom3PrintsEpcsAndStops()
    {
        using (var line = new SerialLine("E2000001,E2000002"))
        {
            // Console.ReadKey waits for a key only on a terminal: script gives the example one.
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DrataVelReaderApi.exe");
            // script runs mono under a pseudo-terminal, with /dev/null as its transcript file. The
            // working directory is the folder that holds the COM3 link.
            var info = new ProcessStartInfo("script", "-qfec \"mono " + exe + "\" /dev/null") { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, WorkingDirectory = line.Dir };
            info.EnvironmentVariables["TERM"] = "xterm";
            var example = Process.Start(info);
            var lines = new BlockingCollection<string>();
            // A null Data marks the end of output and is skipped.
            example.OutputDataReceived += (s, e) => { if (e.Data != null) lines.Add(e.Data); };
            example.BeginOutputReadLine();
            var seen = new List<string>();
            // Takes lines in order until one contains the text, failing if no line arrives within
            // 10 s. Every line taken lands in seen, including the ones passed over.
            Action<string> expect = text =>
            {
                string got = "";
                while (!got.Contains(text))
                {
                    Assert.True(lines.TryTake(out got, 10000), "no \"" + text + "\" after: " + string.Join("|", seen));
                    seen.Add(got);
                }
            };
            try
            {
                // The order matters: a stop before the prompt, tags, a key press, a second stop,
                // then a second key to make the program exit.
                expect("Stop Success!");
                expect("input anykey to stop");
                expect("Epc=E2000002");
                example.StandardInput.Write("x");
                expect("Stop Success!");
                example.StandardInput.Write("x");
                Assert.True(example.WaitForExit(10000));
                // Searches every line read so far, so tags printed before the awaited E2000002
                // still count.
                Assert.Contains(seen, l => l.Contains("COM3-AntId:1:Epc=E2000001"));
                Assert.Contains(seen, l => l.Contains("Inventory Success!"));
            }
            finally
            {
                // Runs when an assertion fails, so the script process does not outlive the test.
                if (!example.HasExited)
                    example.Kill();
            }
        }
    }

    [Fact]
    public void SerialLineGoneRaisesDisconnected()
    {
        // Not in a using block: the line is disposed partway through to pull the port away from a
        // client that is still open.
        var line = new SerialLine("E2000001");
        var client = new GClient();
        eConnectionAttemptEventStatusType status;
        // The port argument is the device path followed by a colon and 115200.
        Assert.True(client.OpenSerial(line.Port + ":115200", 3000, out status));
        var disconnected = new ManualResetEvent(false);
        client.OnTcpDisconnected += name => disconnected.Set();
        line.Dispose();
        Assert.True(disconnected.WaitOne(5000));
    }

    [Fact]
    public void OpenSerialOnAMissingPortFails()
    {
        eConnectionAttemptEventStatusType status;
        // The path points into a folder that does not exist.
        Assert.False(new GClient().OpenSerial(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "COM3"), 3000, out status));
    }
}
