// Stand-in for the broker's (KIS) server, for tests and tries: the real-time socket at /kisws.
// Subscribe / unsubscribe frames and answers, PINGPONG, HDFSCNT0 ticks (plain) and H0GSCNI0 notices
// (AES-256-CBC with the subscription's key and iv, Base64).
using System.Net.WebSockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Stubs;

public class Sub { public string Tr, Key, AesKey, Iv; }
public class Conn
{
    public HttpContext Ctx;
    public WebSocket Ws;
    public readonly SemaphoreSlim SendLock = new(1, 1);
    public readonly List<Sub> Subs = new();
}

public static partial class Broker
{
    static readonly TimeSpan PingEvery = TimeSpan.FromSeconds(15);
    static readonly List<Conn> conns = new();
    const string Alnum = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";

    static int Sockets() { lock (conns) return conns.Count; }

    static async Task Serve(HttpContext ctx)
    {
        if (!ctx.WebSockets.IsWebSocketRequest) { ctx.Response.StatusCode = 400; return; }
        using var ws = await ctx.WebSockets.AcceptWebSocketAsync();
        var c = new Conn { Ctx = ctx, Ws = ws };
        lock (conns) conns.Add(c);
        using var stop = CancellationTokenSource.CreateLinkedTokenSource(ctx.RequestAborted);
        _ = Ping(c, stop.Token);
        var buf = new byte[8192];
        var msg = new MemoryStream();
        try
        {
            while (ws.State == WebSocketState.Open)
            {
                var r = await ws.ReceiveAsync(buf, stop.Token);
                if (r.MessageType == WebSocketMessageType.Close)
                {
                    await c.SendLock.WaitAsync();
                    try { await ws.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None); }
                    finally { c.SendLock.Release(); }
                    break;
                }
                msg.Write(buf, 0, r.Count);
                if (!r.EndOfMessage) continue;
                string text = Encoding.UTF8.GetString(msg.ToArray());
                msg.SetLength(0);
                await OnFrame(c, text);
            }
        }
        catch (Exception e) when (e is WebSocketException or OperationCanceledException or IOException) { }
        finally
        {
            stop.Cancel();
            lock (conns) conns.Remove(c);
        }
    }

    static async Task Ping(Conn c, CancellationToken stop)
    {
        try
        {
            while (true)
            {
                await Task.Delay(PingEvery, stop);
                await Send(c, $"{{\"header\":{{\"tr_id\":\"PINGPONG\",\"datetime\":\"{DateTime.Now:yyyyMMddHHmmss}\"}}}}");
            }
        }
        catch (OperationCanceledException) { }
    }

    /// <summary>A subscribe (tr_type 1) or unsubscribe (2) frame; the client's PINGPONG echo is ignored.</summary>
    static async Task OnFrame(Conn c, string text)
    {
        JsonNode n = null;
        try { n = JsonNode.Parse(text); } catch (JsonException) { }
        var h = n?["header"];
        var input = n?["body"]?["input"];
        if (Str(h?["tr_id"]) == "PINGPONG") return;
        string tr = Str(input?["tr_id"]), key = Str(input?["tr_key"]), type = Str(h?["tr_type"]), approval = Str(h?["approval_key"]);
        bool known;
        lock (Gate) known = approvals.Contains(approval);
        string err = n == null ? "JSON PARSING ERROR : invalid json"
            : !known ? $"invalid approval : NOT FOUND ('{approval}' 은 /oauth2/Approval 에서 발급된 키가 아닙니다)"
            : tr is not ("HDFSCNT0" or "H0GSCNI0") ? "invalid tr_id : " + tr
            : key == "" ? "invalid tr_key : empty"
            : type is not ("1" or "2") ? "invalid tr_type : " + type : null;
        Sub s = null;
        string cd = "OPSP8993", msg1 = err;
        if (err == null)
            lock (c.Subs)
            {
                s = c.Subs.Find(x => x.Tr == tr && x.Key == key);
                if (type == "2" && s == null) msg1 = "UNSUBSCRIBE ERROR : not subscribed";
                else if (type == "2") { c.Subs.Remove(s); (cd, msg1) = ("OPSP0001", "UNSUBSCRIBE SUCCESS"); }
                else if (s != null) (cd, msg1) = ("OPSP0002", "ALREADY IN SUBSCRIBE");
                else
                {
                    c.Subs.Add(s = new Sub { Tr = tr, Key = key, AesKey = RandomNumberGenerator.GetString(Alnum, 32), Iv = RandomNumberGenerator.GetString(Alnum, 16) });
                    (cd, msg1) = ("OPSP0000", "SUBSCRIBE SUCCESS");
                }
            }
        var body = new JsonObject { ["rt_cd"] = cd == "OPSP8993" ? "1" : "0", ["msg_cd"] = cd, ["msg1"] = msg1 };
        if (s != null) body["output"] = new JsonObject { ["iv"] = s.Iv, ["key"] = s.AesKey };
        var reply = new JsonObject { ["header"] = new JsonObject { ["tr_id"] = tr, ["tr_key"] = key, ["encrypt"] = "N" }, ["body"] = body };
        await Send(c, reply.ToJsonString(JsonOpt));
    }

    static string Str(JsonNode n) => n is JsonValue v && v.TryGetValue(out string s) ? s.Trim() : n?.ToJsonString() ?? "";

    static async Task Send(Conn c, string text)
    {
        await c.SendLock.WaitAsync();
        try
        {
            if (c.Ws.State == WebSocketState.Open)
                await c.Ws.SendAsync(Encoding.UTF8.GetBytes(text), WebSocketMessageType.Text, true, CancellationToken.None);
        }
        catch (Exception e) when (e is WebSocketException or OperationCanceledException or IOException or ObjectDisposedException) { }
        finally { c.SendLock.Release(); }
    }

    /// <summary>Ticks to the stock's HDFSCNT0 subscribers, notices to the HTS id's H0GSCNI0 subscribers.</summary>
    static async Task Deliver(Outbox box)
    {
        if (box.Ticks.Count + box.Notices.Count == 0) return;
        Conn[] cs;
        lock (conns) cs = conns.ToArray();
        string hts = file.HtsId;
        foreach (var c in cs)
        {
            Sub[] subs;
            lock (c.Subs) subs = c.Subs.ToArray();
            foreach (var (key, fields) in box.Ticks)
                foreach (var s in subs.Where(s => s.Tr == "HDFSCNT0" && s.Key == key))
                    await Send(c, "0|HDFSCNT0|001|" + string.Join('^', fields));
            foreach (var fields in box.Notices)
                foreach (var s in subs.Where(s => s.Tr == "H0GSCNI0" && s.Key == hts))
                    await Send(c, "1|H0GSCNI0|001|" + Encrypt(string.Join('^', fields), s));
        }
    }

    static string Encrypt(string text, Sub s)
    {
        using var aes = Aes.Create();
        aes.Key = Encoding.UTF8.GetBytes(s.AesKey);
        return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(text), Encoding.UTF8.GetBytes(s.Iv), PaddingMode.PKCS7));
    }

    /// <summary>Aborts every broker socket (no close frame): the client sees an unplanned drop.</summary>
    static int Drop()
    {
        Conn[] cs;
        lock (conns) cs = conns.ToArray();
        foreach (var c in cs) c.Ctx.Abort();
        return cs.Length;
    }
}
