/*
 * Carries real-time data in two shapes: WsRealPriceData holds already-typed numbers, while
 * WsOrderNotifyData keeps every field as a string.
 */
namespace MiviVel
{
    /// <summary>실시간 시세 수신 데이터.</summary>
    public class WsRealPriceData
    {
        /// <summary>
        /// Prices and amounts are decimal, the rate is double and volume is long, and each stays
        /// zero until set.
        /// </summary>
        public string StockCode { get; set; }
        public decimal 현재가 { get; set; }
        public decimal 전일대비 { get; set; }
        public double 등락율 { get; set; }
        public long 거래량 { get; set; }
        public decimal 거래대금 { get; set; }
        public decimal 시가 { get; set; }
        public decimal 고가 { get; set; }
        public decimal 저가 { get; set; }
    }

    /// <summary>실시간 주문/체결 통보 데이터.</summary>
    public class WsOrderNotifyData
    {
        /// <summary>
        /// Order quantities and prices stay text, so they need conversion, for example with KV.L or
        /// KV.Dec, which give 0 for blank input.
        /// </summary>
        public string Gubun { get; set; }
        public string AccNo { get; set; }
        public string StockCode { get; set; }
        public string OrderNo { get; set; }
        public string StockName { get; set; }
        public string BuySellType { get; set; }
        public string OrderStatus { get; set; }
        public string OrderQty { get; set; }
        public string RemainQty { get; set; }
        public string FillPrice { get; set; }
        public string FillQty { get; set; }
    }
}
