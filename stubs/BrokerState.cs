// Stand-in for the broker's (KIS) server, for tests and tries: market and account state and the trading rules.
// Everything here runs under Broker.Gate; a change collects what the socket must send in an Outbox.
using System.Globalization;
using System.Text.Json;

namespace Stubs;

public class MarketFile
{
    public string AppKey { get; set; }
    public string AppSecret { get; set; }
    public string Account { get; set; }
    public string AccountName { get; set; } = "";
    public string HtsId { get; set; }
    public decimal CashUsd { get; set; }
    public List<StockDef> Stocks { get; set; } = new();
    public List<HoldingDef> Holdings { get; set; } = new();
}
public class StockDef { public string Code { get; set; } public string Exchange { get; set; } public string NameKr { get; set; } public string NameEn { get; set; } public decimal Price { get; set; } }
public class HoldingDef { public string Code { get; set; } public int Qty { get; set; } public decimal AvgPrice { get; set; } }

public class Stock { public string Code, Ex3, NameKr, NameEn; public decimal Base, Last, Open, High, Low, Amt; public long Vol; }
public class Holding { public int Qty; public decimal Avg; }
public class Order
{
    public string Odno, Orgn = "", Code, Date, Time;
    public bool Buy;
    public int Qty, Filled, Cancelled, Revised;
    public decimal Price, FillAmt;
    public int Remaining => Qty - Filled - Cancelled - Revised;
    public string Status => Remaining > 0 ? (Filled > 0 ? "부분체결" : "미체결") : Filled == Qty ? "완료" : Revised > 0 ? "정정" : "취소";
}
public record FillRec(string Odno, string Code, bool Buy, int Qty, decimal Price, string Date, string Time);

/// <summary>What a change sends on the socket: price ticks (tr_key, fields) and order notices (fields).</summary>
public class Outbox { public List<(string Key, string[] Fields)> Ticks = new(); public List<string[]> Notices = new(); }

public static partial class Broker
{
    static readonly object Gate = new();
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    static string marketPath;
    static MarketFile file;
    static Dictionary<string, Stock> stocks;
    static Dictionary<string, Holding> holdings;
    static readonly List<Order> orders = new();
    static readonly List<FillRec> fills = new();
    static readonly Dictionary<string, DateTime> tokens = new();
    static readonly HashSet<string> approvals = new();
    static readonly Queue<DateTime> calls = new();
    static decimal cash, realized;
    static long orderSeq;

    /// <summary>(Re)reads the data file: market, cash, holdings; forgets tokens, keys, orders and fills.</summary>
    static void Load()
    {
        var f = JsonSerializer.Deserialize<MarketFile>(File.ReadAllText(marketPath),
            new JsonSerializerOptions { PropertyNameCaseInsensitive = true, ReadCommentHandling = JsonCommentHandling.Skip });
        var st = new Dictionary<string, Stock>(StringComparer.OrdinalIgnoreCase);
        foreach (var d in f.Stocks)
            st[d.Code] = new Stock { Code = d.Code.ToUpperInvariant(), Ex3 = Ex3(d.Exchange) ?? throw new InvalidDataException("bad exchange: " + d.Exchange),
                NameKr = d.NameKr, NameEn = d.NameEn, Base = d.Price, Last = d.Price, Open = d.Price, High = d.Price, Low = d.Price };
        lock (Gate)
        {
            file = f; stocks = st; cash = f.CashUsd; realized = 0;
            holdings = f.Holdings.Where(h => h.Qty > 0).ToDictionary(h => st[h.Code].Code, h => new Holding { Qty = h.Qty, Avg = h.AvgPrice }, StringComparer.OrdinalIgnoreCase);
            orders.Clear(); fills.Clear(); tokens.Clear(); approvals.Clear(); calls.Clear();
        }
    }

    // ---- small helpers ----
    static string Ex3(string ex) => (ex ?? "").Trim().ToUpperInvariant() switch
    {
        "NAS" or "NASD" or "BAQ" => "NAS", "NYS" or "NYSE" or "BAY" => "NYS", "AMS" or "AMEX" or "BAA" => "AMS", _ => null
    };
    static string OrdEx(string ex3) => ex3 switch { "NYS" => "NYSE", "AMS" => "AMEX", _ => "NASD" };
    static (string Cano, string Prdt) Acct()
    {
        string a = file.Account.Trim(); int i = a.IndexOf('-');
        return i >= 0 ? (a[..i], a[(i + 1)..]) : (a[..8], a[8..10]);
    }
    static string AcntNo => Acct().Cano + Acct().Prdt;
    static string P(decimal d) => Math.Round(d, 4).ToString("0.0000", Inv);
    static string A(decimal d) => Math.Round(d, 2).ToString("0.00", Inv);
    static decimal Pct(decimal part, decimal whole) => whole == 0 ? 0 : part / whole * 100;
    static string Hms => DateTime.Now.ToString("HHmmss");
    static string Ymd => DateTime.Now.ToString("yyyyMMdd");
    static string Get(this Dictionary<string, string> d, string k) => d.TryGetValue(k, out var v) ? (v ?? "").Trim() : "";
    static bool Num(string s, out decimal d) => decimal.TryParse(s, NumberStyles.Number, Inv, out d);
    static object Fail(string cd, string msg) => new { rt_cd = "1", msg_cd = cd, msg1 = msg };

    // ---- account figures ----
    /// <summary>Cash less what the open buys hold back (their remaining quantity at their price).</summary>
    static decimal Available => cash - orders.Where(o => o.Buy).Sum(o => o.Remaining * o.Price);
    static int Sellable(string code) =>
        (holdings.TryGetValue(code, out var h) ? h.Qty : 0) - orders.Where(o => !o.Buy && o.Code == code).Sum(o => o.Remaining);
    static bool Crosses(Order o, decimal px) => o.Buy ? o.Price >= px : o.Price <= px;

    // ---- trading ----
    static object PlaceOrder(Dictionary<string, string> q, bool buy, Outbox box)
    {
        string ex3 = Ex3(q.Get("OVRS_EXCG_CD"));
        if (ex3 == null) return Fail("APBK1001", "해외거래소코드(OVRS_EXCG_CD)를 확인해 주세요: " + q.Get("OVRS_EXCG_CD"));
        if (!stocks.TryGetValue(q.Get("PDNO"), out var s) || s.Ex3 != ex3) return Fail("APBK1002", $"{OrdEx(ex3)}에 없는 종목입니다: {q.Get("PDNO")}");
        // Only limit orders (00) are taken here. The broker's own overseas order API also takes
        // other order kinds for US stocks.
        if (q.Get("ORD_DVSN") != "00") return Fail("APBK1003", "지원하지 않는 주문구분입니다 (ORD_DVSN 00 지정가만): " + q.Get("ORD_DVSN"));
        if (!int.TryParse(q.Get("ORD_QTY"), out int qty) || qty <= 0) return Fail("APBK1004", "주문수량을 확인해 주세요: " + q.Get("ORD_QTY"));
        if (!Num(q.Get("OVRS_ORD_UNPR"), out var px) || px <= 0) return Fail("APBK1005", "주문단가를 확인해 주세요: " + q.Get("OVRS_ORD_UNPR"));
        if (buy && qty * px > Available) return Fail("APBK0952", $"주문가능금액을 초과했습니다 (주문 {A(qty * px)} / 가능 {A(Available)} USD)");
        if (!buy && qty > Sellable(s.Code)) return Fail("APBK0986", $"매도가능수량이 부족합니다 (주문 {qty} / 가능 {Sellable(s.Code)})");
        var o = new Order { Odno = NextOdno(), Code = s.Code, Buy = buy, Qty = qty, Price = px, Date = Ymd, Time = Hms };
        orders.Add(o);
        box.Notices.Add(Notice(o.Odno, "", o, "0", "1", "1", qty, px));
        if (Crosses(o, s.Last)) Execute(o, qty, s.Last, box);
        return OrderReply(o.Odno, "주문 전송 완료 되었습니다.");
    }

    /// <summary>TTTT1004U: 01 revise (a new order number for the quantity at the new price), 02 cancel.</summary>
    static object ReviseCancel(Dictionary<string, string> q, Outbox box)
    {
        string kind = q.Get("RVSE_CNCL_DVSN_CD");
        if (kind != "01" && kind != "02") return Fail("APBK1006", "정정취소구분코드(RVSE_CNCL_DVSN_CD)는 01 정정 / 02 취소입니다: " + kind);
        var o = orders.Find(x => x.Odno == q.Get("ORGN_ODNO") && x.Remaining > 0);
        if (o == null) return Fail("APBK1007", "정정/취소할 미체결 원주문이 없습니다: " + q.Get("ORGN_ODNO"));
        var s = stocks[o.Code];
        if (!s.Code.Equals(q.Get("PDNO"), StringComparison.OrdinalIgnoreCase) || Ex3(q.Get("OVRS_EXCG_CD")) != s.Ex3)
            return Fail("APBK1002", $"원주문의 종목/거래소({s.Code}, {OrdEx(s.Ex3)})와 다릅니다.");
        if (!int.TryParse(q.Get("ORD_QTY"), out int qty) || qty <= 0 || qty > o.Remaining)
            return Fail("APBK1004", $"주문수량을 확인해 주세요 (1~{o.Remaining}): {q.Get("ORD_QTY")}");
        if (kind == "02")
        {
            o.Cancelled += qty;
            string cno = NextOdno();
            box.Notices.Add(Notice(cno, o.Odno, o, "2", "1", "3", qty, o.Price));
            return OrderReply(cno, "취소 주문 전송 완료 되었습니다.");
        }
        if (!Num(q.Get("OVRS_ORD_UNPR"), out var px) || px <= 0) return Fail("APBK1005", "정정단가를 확인해 주세요: " + q.Get("OVRS_ORD_UNPR"));
        if (o.Buy && qty * (px - o.Price) > Available) return Fail("APBK0952", $"주문가능금액을 초과했습니다 (가능 {A(Available)} USD)");
        o.Revised += qty;
        var n = new Order { Odno = NextOdno(), Orgn = o.Odno, Code = o.Code, Buy = o.Buy, Qty = qty, Price = px, Date = Ymd, Time = Hms };
        orders.Add(n);
        box.Notices.Add(Notice(n.Odno, o.Odno, n, "1", "1", "1", qty, px));
        if (Crosses(n, s.Last)) Execute(n, qty, s.Last, box);
        return OrderReply(n.Odno, "정정 주문 전송 완료 되었습니다.");
    }

    static object OrderReply(string odno, string msg) =>
        new { rt_cd = "0", msg_cd = "APBK0013", msg1 = msg, output = new { KRX_FWDG_ORD_ORGNO = "01790", ODNO = odno, ORD_TMD = Hms } };

    static string NextOdno() => (++orderSeq).ToString("D10");

    /// <summary>Fills qty of the order at px: holdings, average price, cash, realized P&amp;L, fill list, notice.</summary>
    static void Execute(Order o, int qty, decimal px, Outbox box)
    {
        var s = stocks[o.Code];
        o.Filled += qty; o.FillAmt += qty * px; s.Vol += qty; s.Amt += qty * px;
        holdings.TryGetValue(o.Code, out var h);
        if (o.Buy)
        {
            h ??= holdings[o.Code] = new Holding();
            h.Avg = (h.Qty * h.Avg + qty * px) / (h.Qty + qty); h.Qty += qty; cash -= qty * px;
        }
        else
        {
            realized += (px - h.Avg) * qty; h.Qty -= qty; cash += qty * px;
            if (h.Qty == 0) holdings.Remove(o.Code);
        }
        fills.Add(new FillRec(o.Odno, o.Code, o.Buy, qty, px, Ymd, Hms));
        box.Notices.Add(Notice(o.Odno, o.Orgn, o, "0", "2", "2", qty, px));
    }

    /// <summary>Sets a stock's price: a tick, then every open order it crosses fills at the order's own price.</summary>
    static object SetPrice(Stock s, decimal px, Outbox box)
    {
        s.Last = px; s.High = Math.Max(s.High, px); s.Low = Math.Min(s.Low, px);
        box.Ticks.Add(Tick(s));
        var hit = orders.Where(o => o.Code == s.Code && o.Remaining > 0 && Crosses(o, px)).ToList();
        foreach (var o in hit) Execute(o, o.Remaining, o.Price, box);
        return new { code = s.Code, price = px, filled = hit.Select(o => o.Odno).ToList() };
    }

    // ---- socket records ----
    /// <summary>H0GSCNI0, 24 fields in the protocol note's order.</summary>
    static string[] Notice(string odno, string orgn, Order o, string rctf, string cntgYn, string acptYn, int qty, decimal px) => new[]
    {
        file.HtsId, AcntNo, odno, orgn, o.Buy ? "02" : "01", rctf, "00", o.Code, qty.ToString(), P(px), Hms,
        "0", cntgYn, acptYn, "01", o.Qty.ToString(), file.AccountName, stocks[o.Code].NameKr, "0", "00", "", "", "", ""
    };

    /// <summary>HDFSCNT0, 26 fields in the protocol note's order; DIFF and RATE are signed, against the data file's price.</summary>
    static (string, string[]) Tick(Stock s)
    {
        DateTime us = UsNow(), kr = DateTime.UtcNow.AddHours(9);
        decimal diff = s.Last - s.Base;
        string rsym = "D" + s.Ex3 + s.Code;
        // Past the change rate, these fields are fixed or made from the last price: quotes 0.01
        // either side, sizes of 100, strength 100.00. The broker's real feed sends the market's
        // own figures there.
        return (rsym, new[]
        {
            rsym, s.Code, "4", us.ToString("yyyyMMdd"), us.ToString("yyyyMMdd"), us.ToString("HHmmss"), kr.ToString("yyyyMMdd"), kr.ToString("HHmmss"),
            P(s.Open), P(s.High), P(s.Low), P(s.Last), Sign(diff), P(diff), A(Pct(diff, s.Base)), P(s.Last - 0.01m), P(s.Last + 0.01m),
            "100", "100", "0", s.Vol.ToString(), A(s.Amt), "0", "0", "100.00", "1"
        });
    }
    static string Sign(decimal diff) => diff > 0 ? "2" : diff < 0 ? "5" : "3";
    static DateTime UsNow()
    {
        try { return TimeZoneInfo.ConvertTimeBySystemTimeZoneId(DateTime.UtcNow, "America/New_York"); }
        catch (TimeZoneNotFoundException) { return DateTime.UtcNow.AddHours(-5); }
    }
}
