namespace MiviVel
{
    /// <summary>
    /// 중계서버가 보내는 메시지: 제어메시지(type)와 트레이딩뷰 신호(exchange, ticker, price, action, ...).
    /// </summary>
    public class TradingViewModel
    {
        public string type { get; set; }
        public string exchange { get; set; }
        public string ticker { get; set; }
        public string tickername { get; set; }
        public string price { get; set; }
        public string position { get; set; }
        public string action { get; set; }
        public string timenow { get; set; }
    }
}
