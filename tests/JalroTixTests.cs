/*
 * Runs JalroTix as a separate mono process and talks to it as its users do, writing one JSON
 * request line to its standard input and reading one JSON reply line from its standard output.
 * JalroTixSession starts a StandIn reader and the hidrelay process, which exposes that reader as a
 * device file in a fresh temporary folder. HID_DEVICE_DIR points both processes at that folder, so
 * the program lists only that device.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Web.Script.Serialization;
using Xunit;

/// <summary>JalroTix run as its users run it, against a reader stand-in behind the USB relay.</summary>
public sealed class JalroTixSession : IDisposable
{
    public readonly StandIn Reader;
    public readonly string Device;
    private readonly Process relay, program;
    public int ProgramId { get { return program.Id; } }
    private readonly string dir = Path.Combine(Path.GetTempPath(), "hid-" + Guid.NewGuid().ToString("N"));

    public JalroTixSession(string tags)
    {
        Reader = new StandIn(tags);
        Directory.CreateDirectory(dir);
        // This path is what list reports as deviceId and what start has to be given.
        Device = Path.Combine(dir, "reader-7066-1");
        string stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/bin"));
        // The relay gets the device path and the reader's TCP port; reading one line of its output
        // holds the program back until the relay has written something.
        relay = Start(Path.Combine(stubs, "hidrelay"), Device + " " + Reader.Port);
        relay.StandardOutput.ReadLine();
        program = Start("mono", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "JalroTix.exe"));
    }

    private Process Start(string file, string args)
    {
        var info = new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true };
        info.EnvironmentVariables["HID_DEVICE_DIR"] = dir;
        return Process.Start(info);
    }

    public Dictionary<string, object> Ask(string line)
    {
        program.StandardInput.WriteLine(line);
        // Exactly one reply line is read per request, so each reply has to be a single line of
        // JSON.
        return new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(program.StandardOutput.ReadLine());
    }

    public Dictionary<string, object> Ask(int id, string method, string device = null)
    {
        return Ask("{\"id\":" + id + ",\"method\":\"" + method + "\"" + (device == null ? "" : ",\"deviceId\":\"" + device + "\"") + "}");
    }

    public void Dispose()
    {
        // Closing standard input ends the program's input. Both waits are capped at 5 s and kill
        // nothing if they run out, and the folder is deleted only after both waits.
        program.StandardInput.Close();
        program.WaitForExit(5000);
        Reader.Dispose();
        relay.WaitForExit(5000);
        Directory.Delete(dir, true);
    }
}

public class JalroTixTests
{
    private static Dictionary<string, object> Result(Dictionary<string, object> answer)
    {
        // When the program answered with an error instead of a result, the failure message carries
        // its text.
        Assert.True(answer.ContainsKey("result"), answer.ContainsKey("error") ? (string)answer["error"] : "no result");
        return (Dictionary<string, object>)answer["result"];
    }

    [Fact]
    public void ListStartDrainStop()
    {
        using (var session = new JalroTixSession("E2000001,e2000002"))
        {
            var devices = (ArrayList)Result(session.Ask(1, "list"))["devices"];
            Assert.Equal(session.Device, ((Dictionary<string, object>)devices.Cast<object>().Single())["deviceId"]);

            Assert.Equal(true, Result(session.Ask(2, "start", session.Device))["reading"]);
            Thread.Sleep(1000);
            var drained = Result(session.Ask(3, "drain"));
            Assert.Equal(true, drained["reading"]);
            // The lowercase e2000002 comes back upper-case; the order is not asserted, hence the
            // sort.
            Assert.Equal(new object[] { "E2000001", "E2000002" }, ((ArrayList)drained["tags"]).Cast<object>().OrderBy(t => t).ToArray());

            Assert.Equal(false, Result(session.Ask(4, "stop"))["reading"]);
        }
    }

    [Fact]
    public void UnlistedDeviceAndBadJsonAnswerErrors()
    {
        using (var session = new JalroTixSession("E2000001"))
        {
            var unlisted = session.Ask(1, "start", session.Device + "-gone");
            Assert.Equal(1, unlisted["id"]);
            Assert.Contains("USB", (string)unlisted["error"]);

            var bad = session.Ask("not json");
            // The reply still has to hold an id key, set to null, because the indexer throws on a
            // missing key.
            Assert.Null(bad["id"]);
            Assert.True(bad.ContainsKey("error"));
        }
    }

    [Fact]
    public void ReaderHangingUpStopsReading()
    {
        using (var session = new JalroTixSession("E2000001"))
        {
            Result(session.Ask(1, "start", session.Device));
            session.Reader.Dispose();
            Thread.Sleep(1500);
            Assert.Equal(false, Result(session.Ask(2, "drain"))["reading"]);
            // The unplugged device's handle is released.
            var fds = Process.Start(new ProcessStartInfo("ls", "-l /proc/" + session.ProgramId + "/fd") { UseShellExecute = false, RedirectStandardOutput = true });
            Assert.DoesNotContain("/dev/pts", fds.StandardOutput.ReadToEnd());
        }
    }

    [Fact]
    public void SilentHostStopsTheReader()
    {
        using (var session = new JalroTixSession("E2000001"))
        {
            Result(session.Ask(1, "start", session.Device));
            // No request arrives for 12 s, and the drain after that must find reading stopped.
            Thread.Sleep(12000);
            Assert.Equal(false, Result(session.Ask(2, "drain"))["reading"]);
        }
    }

    [Fact]
    public void MoreThan500CodesPendingIsAVolumeError()
    {
        // 501 codes, E2000000 to E20001F4 (0x1F4 is 500), one more than the limit the drain
        // reports.
        string tags = string.Join(",", Enumerable.Range(0, 501).Select(i => "E2" + i.ToString("X6")));
        using (var session = new JalroTixSession(tags))
        {
            Result(session.Ask(1, "start", session.Device));
            Thread.Sleep(3000);
            Assert.StartsWith("Volume", (string)session.Ask(2, "drain")["error"]);
        }
    }
}
