// Stand-ins for tests and tries: plain local replacements for four outside services MiviVel calls
// (licence, version, relay, chat). They are not the real services and hold state only in memory.
//
// Licence (always refuses; form fields approveKey, programId, appVersion, agreeYn are ignored):
//   POST /client/checkApproveKey | /client/getApproveKeyValid | /client/registerApproveKey | /client/getApproveKeyDetail
//     -> 200 {"resultCode":"9999","resultMessage":"유효하지 않은 인증키입니다."}
// Version (newest = --latest-version arg, else env STUB_LATEST_VERSION, else "1.0.3"):
//   POST /client/checkAppVersion (form programId, appVersion, appType)
//     -> 200 {"ok":true,"resultCode":"0000","versionCheck":"Y"}                      client same or newer
//     -> 200 {"ok":true,"resultCode":"0000","versionCheck":"N","appVersion":"<newest>"} newest is newer
//   POST /stub/version {"version":"1.0.4"} -> 200 {"latestVersion":"1.0.4"} (400 if blank)
// Relay (one live connection per key; one frame at a time per socket):
//   WS /relay   client -> {"type":"CONNECT","approveKey":"<key>"}
//     relay -> {"type":"CONNECT_SUCCESS"} | {"type":"NOT_VALID"} (empty/missing key, then close)
//            | {"type":"DUPLICATE_LOGIN"} (key already live; the new socket is closed)
//   POST /relay/webhook/{approveKey} (any body, e.g. TradingView JSON) -> body text sent unchanged
//     -> 200 {"delivered":true} | 404 {"delivered":false}
//   POST /stub/relay/force-disconnect/{approveKey} -> sends {"type":"FORCE_DISCONNECT"} and closes
//     -> 200 {"disconnected":true} | 404 {"disconnected":false}
//   GET /stub/relay -> {"connected":["<key>",...]}
// Chat (Telegram-like):
//   POST /bot{token}/sendMessage (form or JSON: chat_id, text)
//     -> 200 {"ok":true,"result":{"message_id":n,"date":unix,"chat":{"id":..},"text":".."}}
//     -> 400 {"ok":false,"error_code":400,"description":"Bad Request: chat_id is empty"}
//   GET /stub/chat -> [{"token","chat_id","text","message_id"}...]
using System.Collections.Concurrent;
using System.Net.WebSockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Unicode;

namespace Stubs;

public static class ServiceStubs
{
    sealed class Conn
    {
        public WebSocket Ws;
        public readonly SemaphoreSlim Gate = new(1, 1);

        public async Task<bool> Send(string text, bool close = false)
        {
            await Gate.WaitAsync();
            try
            {
                if (Ws.State != WebSocketState.Open) return false;
                await Ws.SendAsync(Encoding.UTF8.GetBytes(text), WebSocketMessageType.Text, true, CancellationToken.None);
                if (close) await Ws.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "bye", CancellationToken.None);
                return true;
            }
            catch (Exception) { return false; }
            finally { Gate.Release(); }
        }
    }

    static readonly JsonSerializerOptions Json = new() { Encoder = JavaScriptEncoder.Create(UnicodeRanges.All) };
    static IResult Reply(object body, int status = 200) => Results.Json(body, Json, statusCode: status);

    public static void Map(WebApplication app)
    {
        var latest = StartupVersion();
        var relay = new ConcurrentDictionary<string, Conn>();
        var chat = new List<object>();
        var messageId = 0;

        // ---- licence: refuses everything ----
        foreach (var path in new[] { "checkApproveKey", "getApproveKeyValid", "registerApproveKey", "getApproveKeyDetail" })
            app.MapPost("/client/" + path, () => Reply(new { resultCode = "9999", resultMessage = "유효하지 않은 인증키입니다." }));

        // ---- version ----
        app.MapPost("/client/checkAppVersion", async (HttpRequest req) =>
        {
            var posted = (await ReadFields(req)).GetValueOrDefault("appVersion") ?? "";
            var newest = Volatile.Read(ref latest);
            return CompareVersions(newest, posted) > 0
                ? Reply(new { ok = true, resultCode = "0000", versionCheck = "N", appVersion = newest })
                : Reply(new { ok = true, resultCode = "0000", versionCheck = "Y" });
        });
        app.MapPost("/stub/version", async (HttpRequest req) =>
        {
            var v = (await ReadFields(req)).GetValueOrDefault("version")?.Trim();
            if (string.IsNullOrEmpty(v)) return Reply(new { error = "version is required" }, 400);
            Volatile.Write(ref latest, v);
            return Reply(new { latestVersion = v });
        });

        // ---- relay ----
        app.Map("/relay", async (HttpContext ctx) =>
        {
            if (!ctx.WebSockets.IsWebSocketRequest) { ctx.Response.StatusCode = 400; return; }
            var conn = new Conn { Ws = await ctx.WebSockets.AcceptWebSocketAsync() };
            string key = null;
            using var limit = CancellationTokenSource.CreateLinkedTokenSource(ctx.RequestAborted);
            try
            {
                using (var doc = TryParse(await ReceiveText(conn.Ws, limit.Token)))
                    if (doc?.RootElement.ValueKind == JsonValueKind.Object
                        && Str(doc.RootElement, "type") == "CONNECT") key = Str(doc.RootElement, "approveKey")?.Trim();
                if (string.IsNullOrEmpty(key)) { await conn.Send("{\"type\":\"NOT_VALID\"}", true); key = null; }
                else if (!Claim(relay, key, conn)) { await conn.Send("{\"type\":\"DUPLICATE_LOGIN\"}", true); key = null; }
                else await conn.Send("{\"type\":\"CONNECT_SUCCESS\"}");
                if (key == null) limit.CancelAfter(TimeSpan.FromSeconds(5)); // refused: wait briefly for the client's close
                while (await ReceiveText(conn.Ws, limit.Token) != null) { } // ignore anything else the client sends
            }
            catch (Exception) { }
            finally
            {
                if (key != null) relay.TryRemove(new KeyValuePair<string, Conn>(key, conn));
                await conn.Gate.WaitAsync();
                try { if (conn.Ws.State == WebSocketState.CloseReceived) await conn.Ws.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "bye", CancellationToken.None); }
                catch (Exception) { }
                finally { conn.Gate.Release(); conn.Ws.Dispose(); }
            }
        });
        app.MapPost("/relay/webhook/{approveKey}", async (string approveKey, HttpRequest req) =>
        {
            var body = await new StreamReader(req.Body, Encoding.UTF8).ReadToEndAsync();
            var ok = relay.TryGetValue(approveKey, out var c) && await c.Send(body);
            return Reply(new { delivered = ok }, ok ? 200 : 404);
        });
        app.MapPost("/stub/relay/force-disconnect/{approveKey}", async (string approveKey) =>
        {
            var ok = relay.TryRemove(approveKey, out var c) && await c.Send("{\"type\":\"FORCE_DISCONNECT\"}", true);
            return Reply(new { disconnected = ok }, ok ? 200 : 404);
        });
        app.MapGet("/stub/relay", () => Reply(new { connected = relay.Keys.OrderBy(k => k).ToArray() }));

        // ---- chat ----
        app.MapPost("/bot{token}/sendMessage", async (string token, HttpRequest req) =>
        {
            var f = await ReadFields(req);
            var chatId = f.GetValueOrDefault("chat_id")?.Trim();
            var text = f.GetValueOrDefault("text") ?? "";
            if (string.IsNullOrEmpty(chatId))
                return Reply(new { ok = false, error_code = 400, description = "Bad Request: chat_id is empty" }, 400);
            int id;
            lock (chat) { id = ++messageId; chat.Add(new { token, chat_id = chatId, text, message_id = id }); }
            object chatRef = long.TryParse(chatId, out var n) ? n : chatId;
            return Reply(new { ok = true, result = new { message_id = id, date = DateTimeOffset.UtcNow.ToUnixTimeSeconds(), chat = new { id = chatRef }, text } });
        });
        app.MapGet("/stub/chat", () => { lock (chat) return Reply(chat.ToArray()); });
    }

    // A key is taken if nobody holds it or the holder's socket is no longer open.
    static bool Claim(ConcurrentDictionary<string, Conn> relay, string key, Conn conn)
    {
        while (true)
        {
            if (relay.TryAdd(key, conn)) return true;
            if (!relay.TryGetValue(key, out var old)) continue;
            if (old.Ws.State == WebSocketState.Open) return false;
            if (relay.TryUpdate(key, conn, old)) return true;
        }
    }

    // Returns the next whole text message, or null when the peer closes.
    static async Task<string> ReceiveText(WebSocket ws, CancellationToken ct)
    {
        var buf = new byte[8192];
        using var ms = new MemoryStream();
        while (true)
        {
            var r = await ws.ReceiveAsync(buf, ct);
            if (r.MessageType == WebSocketMessageType.Close) return null;
            ms.Write(buf, 0, r.Count);
            if (r.EndOfMessage) return Encoding.UTF8.GetString(ms.ToArray());
        }
    }

    // Form fields, or the string/number members of a JSON object body.
    static async Task<Dictionary<string, string>> ReadFields(HttpRequest req)
    {
        var d = new Dictionary<string, string>();
        if (req.HasFormContentType)
            foreach (var kv in await req.ReadFormAsync()) d[kv.Key] = kv.Value.ToString();
        else
        {
            using var doc = TryParse(await new StreamReader(req.Body, Encoding.UTF8).ReadToEndAsync());
            if (doc?.RootElement.ValueKind == JsonValueKind.Object)
                foreach (var p in doc.RootElement.EnumerateObject()) d[p.Name] = Str(doc.RootElement, p.Name);
        }
        return d;
    }

    static JsonDocument TryParse(string s)
    {
        try { return string.IsNullOrWhiteSpace(s) ? null : JsonDocument.Parse(s); } catch (JsonException) { return null; }
    }

    static string Str(JsonElement o, string name) => !o.TryGetProperty(name, out var v) ? null
        : v.ValueKind == JsonValueKind.String ? v.GetString()
        : v.ValueKind is JsonValueKind.Number or JsonValueKind.True or JsonValueKind.False ? v.GetRawText() : null;

    // Dotted versions compared part by part, numerically where both parts are numbers ("1.0.10" > "1.0.9").
    static int CompareVersions(string a, string b)
    {
        var x = a.Trim().TrimStart('v', 'V').Split('.');
        var y = b.Trim().TrimStart('v', 'V').Split('.');
        for (var i = 0; i < Math.Max(x.Length, y.Length); i++)
        {
            var p = i < x.Length ? x[i] : "0";
            var q = i < y.Length ? y[i] : "0";
            var c = long.TryParse(p, out var m) && long.TryParse(q, out var n) ? m.CompareTo(n) : string.CompareOrdinal(p, q);
            if (c != 0) return Math.Sign(c);
        }
        return 0;
    }

    static string StartupVersion()
    {
        var args = Environment.GetCommandLineArgs();
        for (var i = 0; i < args.Length; i++)
        {
            if (args[i].StartsWith("--latest-version=")) return args[i]["--latest-version=".Length..];
            if (args[i] == "--latest-version" && i + 1 < args.Length) return args[i + 1];
        }
        var env = Environment.GetEnvironmentVariable("STUB_LATEST_VERSION");
        return string.IsNullOrWhiteSpace(env) ? "1.0.3" : env.Trim();
    }
}
