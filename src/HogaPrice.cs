using System;

namespace MiviVel
{
    /// <summary>
    /// 미국주식 주문가격(호가) 계산. 호가단위는 $1 이상 $0.01, $1 미만 $0.0001.
    /// </summary>
    public class HogaPrice
    {
        /// <summary>
        /// 매수는 가격을 percent% 올리고 (호가단위 올림), 매도는 percent% 내린다 (호가단위 내림).
        /// </summary>
        public decimal ApplyPercent(decimal price, decimal percent, bool isBuy, string stockCode)
        {
            decimal rate = isBuy ? 1 + percent / 100m : 1 - percent / 100m;
            decimal target = price * rate;
            decimal step = target >= 1m ? 0.01m : 0.0001m;
            decimal steps = target / step;
            decimal result = (isBuy ? Math.Ceiling(steps) : Math.Floor(steps)) * step;
            return result < step ? step : result;
        }
    }
}
