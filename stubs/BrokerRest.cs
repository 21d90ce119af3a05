// Stand-in for the broker's (KIS) server, for tests and tries: REST endpoints, stock masters and control calls.
//
// Broker endpoints (as src/KisRestService.cs and src/KisMasterService.cs call them):
//   POST /oauth2/tokenP   {grant_type, appkey, appsecret}   POST /oauth2/Approval {grant_type, appkey, secretkey}
//   GET  /uapi/overseas-stock/v1/trading/inquire-balance (TTTS3012R), inquire-nccs (TTTS3018R), inquire-ccnl (TTTS3035R),
//        inquire-present-balance (CTRP6504R); POST .../trading/order (TTTT1002U buy / TTTT1006U sell),
//        .../trading/order-rvsecncl (TTTT1004U, RVSE_CNCL_DVSN_CD 01 revise / 02 cancel)
//   GET  /uapi/overseas-price/v1/quotations/price (HHDFS00000300, EXCD, SYMB)
//   GET  /common/master/{nas|nys|ams}mst.cod.zip          socket: /kisws (BrokerSocket.cs)
// Control calls (tests and tries only):
//   POST /stub/price {"code":"AAPL","price":123.45}  set a price: tick, then open orders it crosses fill at their own price
//   POST /stub/drop    abort every open broker socket (the client sees an unplanned drop)
//   POST /stub/reset   re-read the data file; forget tokens, approval keys, orders and fills (sockets stay)
//   GET  /stub/state   cash, holdings, prices, open orders, all orders and fills as JSON
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace Stubs;

public static partial class Broker
{
    const int CallsPerSecond = 20;
    const string Trading = "/uapi/overseas-stock/v1/trading/";
    static readonly JsonSerializerOptions JsonOpt = new()
    {
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping, DefaultIgnoreCondition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingNull
    };
    static readonly JsonSerializerOptions StateOpt = new(JsonOpt) { PropertyNamingPolicy = JsonNamingPolicy.CamelCase, WriteIndented = true };

    public static void Map(WebApplication app, string market = null)
    {
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        marketPath = Path.GetFullPath(market ?? Path.Combine(AppContext.BaseDirectory, "market.json"));
        Load();

        app.MapPost("/oauth2/tokenP", async (HttpRequest req) => Issue(await ReadBody(req), "appsecret", () =>
        {
            string token = RandomNumberGenerator.GetHexString(64, true);
            var exp = DateTime.Now.AddSeconds(86400);
            tokens[token] = exp;
            return new { access_token = token, access_token_token_expired = exp.ToString("yyyy-MM-dd HH:mm:ss", Inv), token_type = "Bearer", expires_in = 86400 };
        }));
        app.MapPost("/oauth2/Approval", async (HttpRequest req) => Issue(await ReadBody(req), "secretkey", () =>
        {
            string key = Guid.NewGuid().ToString();
            approvals.Add(key);
            return new { approval_key = key };
        }));

        Api(app, Trading + "inquire-balance", false, true, new[] { "TTTS3012R" }, (tr, q, box) => Balance(q));
        Api(app, Trading + "inquire-nccs", false, true, new[] { "TTTS3018R" }, (tr, q, box) => Unfilled(q));
        Api(app, Trading + "inquire-ccnl", false, true, new[] { "TTTS3035R" }, (tr, q, box) => Executions(q));
        Api(app, Trading + "inquire-present-balance", false, true, new[] { "CTRP6504R" }, (tr, q, box) => PresentBalance());
        Api(app, Trading + "order", true, true, new[] { "TTTT1002U", "TTTT1006U" }, (tr, q, box) => PlaceOrder(q, tr == "TTTT1002U", box));
        Api(app, Trading + "order-rvsecncl", true, true, new[] { "TTTT1004U" }, (tr, q, box) => ReviseCancel(q, box));
        Api(app, "/uapi/overseas-price/v1/quotations/price", false, false, new[] { "HHDFS00000300" }, (tr, q, box) => Quote(q));

        app.MapGet("/common/master/{name}", (string name) =>
        {
            var m = Regex.Match(name, @"^(nas|nys|ams)mst\.cod\.zip$", RegexOptions.IgnoreCase);
            return m.Success ? Results.File(MasterZip(m.Groups[1].Value.ToUpperInvariant()), "application/zip", name.ToLowerInvariant()) : Results.NotFound();
        });
        app.Map("/kisws", Serve);

        app.MapPost("/stub/price", async (HttpRequest req) =>
        {
            var b = await ReadBody(req);
            var box = new Outbox();
            string json;
            lock (Gate)
            {
                if (b == null || !stocks.TryGetValue(b.Get("code"), out var s) || !Num(b.Get("price"), out var px) || px <= 0)
                    return Results.BadRequest(new { error = "body: {\"code\":\"<a stock of the data file>\",\"price\":<above 0>}" });
                json = JsonSerializer.Serialize(SetPrice(s, px, box), JsonOpt);
            }
            await Deliver(box);
            return Json(json);
        });
        app.MapPost("/stub/drop", () => Json($"{{\"dropped\":{Drop()}}}"));
        app.MapPost("/stub/reset", () => { Load(); return State(); });
        app.MapGet("/stub/state", State);
    }

    static IResult Json(string json, int status = 200) => Results.Text(json, "application/json; charset=utf-8", Encoding.UTF8, status);

    /// <summary>Token / approval key: only for the data file's app key and secret, else 403 with error_code / error_description.</summary>
    static IResult Issue(Dictionary<string, string> b, string secretField, Func<object> issue)
    {
        lock (Gate)
        {
            var (code, why) = b == null ? ("EGW00002", "요청 본문이 JSON 객체가 아닙니다.")
                : b.Get("grant_type") != "client_credentials" ? ("EGW00004", "grant_type은 client_credentials 이어야 합니다.")
                : b.Get("appkey") != file.AppKey ? ("EGW00103", "유효하지 않은 AppKey입니다.")
                : b.Get(secretField) != file.AppSecret ? ("EGW00105", $"유효하지 않은 AppSecret입니다. ({secretField})")
                : (null, null);
            return code != null ? Json(JsonSerializer.Serialize(new { error_code = code, error_description = why }, JsonOpt), 403)
                                : Json(JsonSerializer.Serialize(issue(), JsonOpt));
        }
    }

    /// <summary>
    /// A /uapi endpoint: per-second limit over all /uapi calls, token and app key/secret headers, tr_id, account
    /// (CANO + ACNT_PRDT_CD) when the call carries one; a refusal is HTTP 200 with rt_cd "1".
    /// </summary>
    static void Api(WebApplication app, string path, bool post, bool account, string[] trIds, Func<string, Dictionary<string, string>, Outbox, object> run)
    {
        app.MapMethods(path, new[] { post ? "POST" : "GET" }, async (HttpRequest req) =>
        {
            var q = post ? await ReadBody(req)
                         : req.Query.ToDictionary(k => k.Key, v => v.Value.ToString(), StringComparer.OrdinalIgnoreCase);
            var h = req.Headers;
            string tr = h["tr_id"].ToString();
            var box = new Outbox();
            string json;
            lock (Gate)
            {
                var (cano, prdt) = Acct();
                object reply = Throttled() ? Fail("EGW00201", "초당 거래건수를 초과하였습니다.")
                    : Auth(h["authorization"].ToString(), h["appkey"].ToString(), h["appsecret"].ToString())
                    ?? (!trIds.Contains(tr) ? Fail("EGW00202", $"tr_id가 이 주소와 맞지 않습니다: '{tr}' (가능: {string.Join(", ", trIds)})")
                    : q == null ? Fail("OPSQ0001", "요청 본문이 JSON 객체가 아닙니다.")
                    : account && (q.Get("CANO") != cano || q.Get("ACNT_PRDT_CD") != prdt) ? Fail("OPSQ0002", $"계좌번호를 확인해 주세요: CANO '{q.Get("CANO")}', ACNT_PRDT_CD '{q.Get("ACNT_PRDT_CD")}'")
                    : run(tr, q, box));
                json = JsonSerializer.Serialize(reply, JsonOpt);
            }
            await Deliver(box);
            return Json(json);
        });
    }

    static bool Throttled()
    {
        var now = DateTime.UtcNow;
        while (calls.Count > 0 && now - calls.Peek() >= TimeSpan.FromSeconds(1)) calls.Dequeue();
        if (calls.Count >= CallsPerSecond) return true;
        calls.Enqueue(now);
        return false;
    }

    static object Auth(string authz, string appKey, string appSecret)
    {
        if (appKey != file.AppKey) return Fail("EGW00103", "유효하지 않은 AppKey입니다.");
        if (appSecret != file.AppSecret) return Fail("EGW00105", "유효하지 않은 AppSecret입니다.");
        if (!authz.StartsWith("Bearer ") || !tokens.TryGetValue(authz[7..].Trim(), out var exp)) return Fail("EGW00121", "유효하지 않은 token 입니다.");
        return exp < DateTime.Now ? Fail("EGW00123", "기간이 만료된 token 입니다.") : null;
    }

    static async Task<Dictionary<string, string>> ReadBody(HttpRequest r)
    {
        try
        {
            var o = (await JsonNode.ParseAsync(r.Body)) as JsonObject;
            return o?.ToDictionary(kv => kv.Key, kv => kv.Value?.ToString() ?? "", StringComparer.OrdinalIgnoreCase);
        }
        catch (JsonException) { return null; }
    }

    // ---- queries ----
    static object Ok(object output1 = null, object output2 = null, object output = null, object output3 = null) =>
        new { rt_cd = "0", msg_cd = "KIOK0000", msg1 = "정상처리 되었습니다.", output, output1, output2, output3 };

    /// <summary>OVRS_EXCG_CD NASD gives every US exchange, NYSE / AMEX only their own.</summary>
    static bool InExchange(string code, string ex3) => ex3 == "NAS" || stocks[code].Ex3 == ex3;

    static object Balance(Dictionary<string, string> q)
    {
        string ex3 = Ex3(q.Get("OVRS_EXCG_CD"));
        if (ex3 == null) return Fail("APBK1001", "해외거래소코드(OVRS_EXCG_CD)를 확인해 주세요: " + q.Get("OVRS_EXCG_CD"));
        if (q.Get("TR_CRCY_CD") != "USD") return Fail("APBK1008", "거래통화코드(TR_CRCY_CD)는 USD입니다: " + q.Get("TR_CRCY_CD"));
        var rows = holdings.Where(kv => InExchange(kv.Key, ex3)).OrderBy(kv => kv.Key).Select(kv => (s: stocks[kv.Key], h: kv.Value)).ToList();
        decimal buy = rows.Sum(x => x.h.Qty * x.h.Avg), eval = rows.Sum(x => x.h.Qty * x.s.Last);
        return Ok(rows.Select(x => new
        {
            ovrs_pdno = x.s.Code, ovrs_item_name = x.s.NameKr, ovrs_excg_cd = OrdEx(x.s.Ex3), tr_crcy_cd = "USD",
            ovrs_cblc_qty = x.h.Qty.ToString(), ord_psbl_qty = Sellable(x.s.Code).ToString(), pchs_avg_pric = P(x.h.Avg), now_pric2 = P(x.s.Last),
            frcr_pchs_amt1 = A(x.h.Qty * x.h.Avg), ovrs_stck_evlu_amt = A(x.h.Qty * x.s.Last),
            frcr_evlu_pfls_amt = A(x.h.Qty * (x.s.Last - x.h.Avg)), evlu_pfls_rt = A(Pct(x.s.Last - x.h.Avg, x.h.Avg))
        }).ToList(), new
        {
            frcr_pchs_amt1 = A(buy), tot_evlu_pfls_amt = A(eval - buy), tot_pftrt = A(Pct(eval - buy, buy)), ovrs_rlzt_pfls_amt = A(realized),
            ovrs_tot_pfls = A(eval - buy + realized), frcr_buy_amt_smtl1 = A(fills.Where(f => f.Buy && f.Date == Ymd).Sum(f => f.Qty * f.Price))
        });
    }

    static object Unfilled(Dictionary<string, string> q)
    {
        string ex3 = Ex3(q.Get("OVRS_EXCG_CD"));
        if (ex3 == null) return Fail("APBK1001", "해외거래소코드(OVRS_EXCG_CD)를 확인해 주세요: " + q.Get("OVRS_EXCG_CD"));
        var open = orders.Where(o => o.Remaining > 0 && InExchange(o.Code, ex3));
        if (q.Get("SORT_SQN") != "DS") open = open.Reverse();   // DS: in order
        return Ok(output: open.Select(o => new
        {
            odno = o.Odno, orgn_odno = o.Orgn, pdno = o.Code, prdt_name = stocks[o.Code].NameKr, ovrs_excg_cd = OrdEx(stocks[o.Code].Ex3),
            sll_buy_dvsn_cd = o.Buy ? "02" : "01", sll_buy_dvsn_cd_name = o.Buy ? "매수" : "매도", ft_ord_qty = o.Qty.ToString(),
            ft_ccld_qty = o.Filled.ToString(), nccs_qty = o.Remaining.ToString(), ft_ord_unpr3 = P(o.Price), ord_dt = o.Date, ord_tmd = o.Time
        }).ToList());
    }

    /// <summary>PDNO (% = all), ORD_STRT_DT..ORD_END_DT, SLL_BUY_DVSN 00/01 sell/02 buy, CCLD_NCCS_DVSN 00/01 filled/02 open, OVRS_EXCG_CD (% = all).</summary>
    static object Executions(Dictionary<string, string> q)
    {
        string pdno = q.Get("PDNO"), from = q.Get("ORD_STRT_DT"), to = q.Get("ORD_END_DT"), sb = q.Get("SLL_BUY_DVSN"), cn = q.Get("CCLD_NCCS_DVSN"), ex = q.Get("OVRS_EXCG_CD");
        string ex3 = ex is "" or "%" ? "" : Ex3(ex);
        if (ex3 == null) return Fail("APBK1001", "해외거래소코드(OVRS_EXCG_CD)를 확인해 주세요: " + ex);
        var rows = orders.Where(o => (pdno is "" or "%" || o.Code.Equals(pdno, StringComparison.OrdinalIgnoreCase))
            && (from == "" || string.CompareOrdinal(o.Date, from) >= 0) && (to == "" || string.CompareOrdinal(o.Date, to) <= 0)
            && (sb is "" or "00" || sb == (o.Buy ? "02" : "01")) && (cn is "" or "00" || (cn == "01" ? o.Filled > 0 : o.Remaining > 0))
            && (ex3 == "" || stocks[o.Code].Ex3 == ex3));
        if (q.Get("SORT_SQN") != "DS") rows = rows.Reverse();
        return Ok(output: rows.Select(o => new
        {
            odno = o.Odno, orgn_odno = o.Orgn, pdno = o.Code, prdt_name = stocks[o.Code].NameKr, ovrs_excg_cd = OrdEx(stocks[o.Code].Ex3),
            sll_buy_dvsn_cd = o.Buy ? "02" : "01", sll_buy_dvsn_cd_name = o.Buy ? "매수" : "매도", ft_ord_qty = o.Qty.ToString(),
            ft_ccld_qty = o.Filled.ToString(), ft_ord_unpr3 = P(o.Price), ft_ccld_unpr3 = P(o.Filled == 0 ? 0 : o.FillAmt / o.Filled),
            ft_ccld_amt3 = A(o.FillAmt), nccs_qty = o.Remaining.ToString(), prcs_stat_name = o.Status, ord_dt = o.Date, ord_tmd = o.Time
        }).ToList());
    }

    static object PresentBalance()
    {
        decimal eval = holdings.Sum(kv => kv.Value.Qty * stocks[kv.Key].Last);
        return Ok(output2: new[] { new { crcy_cd = "USD", frcr_dncl_amt_2 = A(cash), frcr_use_psbl_amt = A(Available), frcr_evlu_amt2 = A(eval) } },
            output3: new { frcr_evlu_tota = A(eval), tot_frcr_cblc_smtl = A(cash), tot_asst_amt = A(cash + eval) });
    }

    static object Quote(Dictionary<string, string> q)
    {
        string ex3 = Ex3(q.Get("EXCD"));
        if (ex3 == null || !stocks.TryGetValue(q.Get("SYMB"), out var s) || s.Ex3 != ex3)
            return Fail("APBK1002", $"종목을 찾을 수 없습니다: EXCD '{q.Get("EXCD")}', SYMB '{q.Get("SYMB")}'");
        decimal diff = s.Last - s.Base;
        // The broker's quote service reports the stock's real previous-day volume in pvol, but
        // this stub always returns "0" for every stock.
        return Ok(output: new
        {
            rsym = "D" + s.Ex3 + s.Code, zdiv = "4", @base = P(s.Base), pvol = "0", last = P(s.Last), sign = Sign(diff), diff = P(diff),
            rate = A(Pct(diff, s.Base)), tvol = s.Vol.ToString(), tamt = A(s.Amt), ordy = "매매가능"
        });
    }

    static IResult State()
    {
        lock (Gate)
            return Json(JsonSerializer.Serialize(new
            {
                account = file.Account, htsId = file.HtsId, cash, available = Available, realized,
                holdings = holdings.Select(kv => new { code = kv.Key, kv.Value.Qty, avgPrice = kv.Value.Avg, sellable = Sellable(kv.Key) }),
                prices = stocks.Values.Select(s => new { s.Code, exchange = s.Ex3, price = s.Last, @base = s.Base, s.High, s.Low }),
                openOrders = orders.Where(o => o.Remaining > 0).Select(View), orders = orders.Select(View), fills,
                tokens = tokens.Count, approvalKeys = approvals.Count, sockets = Sockets()
            }, StateOpt));
    }
    static object View(Order o) => new { o.Odno, orgn = o.Orgn, o.Code, side = o.Buy ? "buy" : "sell", o.Qty, o.Price, o.Filled, o.Remaining, status = o.Status, o.Time };

    // ---- masters ----
    /// <summary>A zip with one code-page 949 file, one stock a line, 24 tab-separated columns (protocol note).</summary>
    static byte[] MasterZip(string ex3)
    {
        var (exid, exnm) = ex3 switch { "NYS" => ("513", "뉴욕"), "AMS" => ("529", "아멕스"), _ => ("512", "나스닥") };
        List<string> lines;
        lock (Gate)
            lines = stocks.Values.Where(s => s.Ex3 == ex3).OrderBy(s => s.Code).Select(s => string.Join('\t', "US", exid, ex3, exnm, s.Code,
                "D" + ex3 + s.Code, s.NameKr, s.NameEn, "2", "USD", "4", "0", P(s.Base), "1", "1", "0930", "1600", "N", "", "", "", "0", "000", "")).ToList();
        var ms = new MemoryStream();
        using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
        using (var w = new StreamWriter(zip.CreateEntry(ex3 + "MST.COD").Open(), Encoding.GetEncoding(949)))
            foreach (var l in lines) w.Write(l + "\n");
        return ms.ToArray();
    }
}
