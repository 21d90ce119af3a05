/*
 * A plain data holder: the long constructor copies each of its sixteen arguments into the property
 * of the same name, and the empty one lets a deserializer fill the properties by name instead.
 * Every field except 매도제외, a bool, is a string, so nothing here checks or parses a number; empty
 * or null text is kept exactly as given.
 */
namespace MiviVel
{
    /// <summary>
    /// 보유종목별 자동매매 상태. 주문파일(ORDER_FILE_PATH)에 저장되고 잔고조회 때 다시 합쳐진다.
    /// </summary>
    public class OrderModel
    {
        /// <summary>Newtonsoft가 주문파일을 읽을 때 사용.</summary>
        public OrderModel()
        {
        }

        /// <summary>
        /// Fifteen of the sixteen parameters are strings, so a call site that swaps two of them
        /// still compiles and silently stores each value under the wrong property.
        /// </summary>
        public OrderModel(string 계좌, string 구분, string 종목코드, string 분할매수횟수, string 목표수익율, string 스탑기준율,
            string 매매가능수량, string 매도보류, string 강제청산, bool 매도제외, string 분할매수횟수이익, string 트레이딩뷰매수횟수,
            string 분할매도횟수손실, string 분할매도횟수, string 목표수익율손실, string 스탑기준율손실)
        {
            this.계좌 = 계좌;
            this.구분 = 구분;
            this.종목코드 = 종목코드;
            this.분할매수횟수 = 분할매수횟수;
            this.목표수익율 = 목표수익율;
            this.스탑기준율 = 스탑기준율;
            this.매매가능수량 = 매매가능수량;
            this.매도보류 = 매도보류;
            this.강제청산 = 강제청산;
            this.매도제외 = 매도제외;
            this.분할매수횟수이익 = 분할매수횟수이익;
            this.트레이딩뷰매수횟수 = 트레이딩뷰매수횟수;
            this.분할매도횟수손실 = 분할매도횟수손실;
            this.분할매도횟수 = 분할매도횟수;
            this.목표수익율손실 = 목표수익율손실;
            this.스탑기준율손실 = 스탑기준율손실;
        }

        public string 계좌 { get; set; }
        public string 구분 { get; set; }
        public string 종목코드 { get; set; }
        public string 분할매수횟수 { get; set; }
        public string 목표수익율 { get; set; }
        public string 스탑기준율 { get; set; }
        public string 매매가능수량 { get; set; }
        public string 매도보류 { get; set; }
        public string 강제청산 { get; set; }
        public bool 매도제외 { get; set; }
        public string 분할매수횟수이익 { get; set; }
        public string 트레이딩뷰매수횟수 { get; set; }
        public string 분할매도횟수손실 { get; set; }
        public string 분할매도횟수 { get; set; }
        public string 목표수익율손실 { get; set; }
        public string 스탑기준율손실 { get; set; }
    }
}
