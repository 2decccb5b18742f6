/*
 * Bridges a USB RFID reader to a line-based JSON protocol on standard input and output. Main reads
 * one request per line, runs Handle under the Gate lock and writes one reply carrying the request
 * id with either a result or an error. A start request opens the device and collects reported EPCs
 * into Pending, which drain returns and empties. A timer stops reading once no request has arrived
 * for over ten seconds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;
using DrataVel.Reader.Api.DAL;
using DrataVel.Reader.Api.Protocol.Gx;

public static class JalroTix
{
    private static readonly object Gate = new object();
    /// <summary>
    /// EPCs seen since the last drain, stored uppercase so case variants of one tag count once; the
    /// tag handler caps it at 500 entries.
    /// </summary>
    private static readonly HashSet<string> Pending = new HashSet<string>();
    private static readonly JavaScriptSerializer Json = new JavaScriptSerializer();
    private static GClient Client;
    private static volatile bool Reading;
    private static DateTime LastPoll = DateTime.UtcNow;
    /// <summary>
    /// Set when a new tag is dropped because Pending is full; the next drain then stops the reader
    /// and fails rather than return a partial list.
    /// </summary>
    private static volatile bool Overflow;

    /// <summary>
    /// Callers hold Gate. Reading is cleared first so the tag handler ignores events during
    /// teardown, and send or close errors are swallowed so Client still ends null.
    /// </summary>
    private static void Stop()
    {
        Reading = false;
        if (Client != null)
        {
            try { Client.SendSynMsg(new MsgBaseStop(), 1500); } catch { }
            try { Client.Close(); } catch { }
            Client = null;
        }
        lock (Pending) Pending.Clear();
    }

    private static object Handle(Dictionary<string, object> input)
    {
        string method = Convert.ToString(input["method"]);
        // Every request, even an unknown one, refreshes the watchdog timestamp.
        LastPoll = DateTime.UtcNow;
        if (method == "list")
        {
            var devices = GClient.GetUsbHidList().Select((id, i) => new { deviceId = id, label = "Zenrivan USB " + (i + 1) }).ToArray();
            return new { devices = devices };
        }
        if (method == "stop")
        {
            Stop();
            return new { reading = false };
        }
        if (method == "start")
        {
            Stop();
            Overflow = false;
            var deviceId = Convert.ToString(input["deviceId"]);
            if (!GClient.GetUsbHidList().Contains(deviceId)) throw new Exception("Leitor USB não encontrado. Confira o cabo e feche o GReader.");
            Client = new GClient();
            Client.OnUsbHidRemoved += name => { Reading = false; };
            Client.OnTcpDisconnected += name => { Reading = false; };
            eConnectionAttemptEventStatusType stage;
            if (!Client.OpenUsbHid(deviceId, IntPtr.Zero, 3000, out stage)) { Stop(); throw new Exception("Não foi possível conectar ao leitor. Feche o GReader e tente novamente."); }
            Client.OnEncapedTagEpcLog += msg =>
            {
                // Events are ignored while not reading or when the log reports a nonzero result;
                // only hex EPCs of at most 256 characters are kept.
                if (!Reading || msg == null || msg.logBaseEpcInfo.Result != 0) return;
                var epc = msg.logBaseEpcInfo.Epc;
                if (string.IsNullOrEmpty(epc) || epc.Length > 256 || !epc.All(Uri.IsHexDigit)) return;
                lock (Pending)
                {
                    // A repeat EPC is still accepted at the limit because adding it changes
                    // nothing: with 500 entries a repeat passes, but a 501st distinct tag sets
                    // Overflow.
                    if (Pending.Count >= 500 && !Pending.Contains(epc.ToUpperInvariant())) { Overflow = true; return; }
                    Pending.Add(epc.ToUpperInvariant());
                }
            };
            MsgBaseStop stop = new MsgBaseStop();
            Client.SendSynMsg(stop, 3000);
            if (stop.RtCode != 0) { Stop(); throw new Exception("Leitor não confirmou a pausa inicial."); }
            var command = new MsgBaseInventoryEpc { AntennaEnable = 1, InventoryMode = 1 };
            // Reading is set before the inventory command so tags reported right after it is sent
            // are not ignored.
            Reading = true;
            Client.SendSynMsg(command, 3000);
            if (command.RtCode != 0) { Stop(); throw new Exception("Leitor não confirmou o início do inventário EPC."); }
            return new { reading = true };
        }
        if (method == "drain")
        {
            if (Overflow) { Stop(); throw new Exception("Volume de leitura excedido. Reative o leitor e confira o carrinho."); }
            lock (Pending)
            {
                // Copying and clearing under the same lock puts a concurrently arriving tag in
                // either this batch or the next.
                var tags = Pending.ToArray();
                Pending.Clear();
                return new { reading = Reading, tags = tags };
            }
        }
        throw new Exception("Comando RFID inválido.");
    }

    public static void Main()
    {
        Console.OutputEncoding = new UTF8Encoding(false);
        using (var watchdog = new Timer(state =>
        {
            lock (Gate)
            {
                // Holding Gate keeps the watchdog from stopping the reader in the middle of a
                // request.
                if (Reading && (DateTime.UtcNow - LastPoll).TotalSeconds > 10) Stop();
            }
        }, null, 1000, 1000))
        try
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                // Stays null if parsing fails, so that error reply carries a null id.
                object id = null;
                try
                {
                    if (line.Length > 8192) throw new Exception("Comando muito grande.");
                    var input = Json.Deserialize<Dictionary<string, object>>(line);
                    id = input["id"];
                    object result;
                    lock (Gate) result = Handle(input);
                    Console.WriteLine(Json.Serialize(new { id = id, result = result }));
                }
                catch (Exception exception)
                {
                    // Any failed request, even a malformed line, ends the reading session.
                    lock (Gate) Stop();
                    Console.WriteLine(Json.Serialize(new { id = id, error = exception.Message }));
                }
                Console.Out.Flush();
            }
        }
        finally { lock (Gate) Stop(); }
    }
}
