/*
 * Handles each real-time price tick. It caches the tick price for the stock code and shows that
 * price in every matching outstanding-order row. For every matching holdings row it recomputes the
 * evaluation amount, profit and return percentage from the row's cells. While trading with
 * auto-sell checked, the row then goes through the sell rules in a fixed order: loss-side trailing
 * stop, profit-side trailing stop, take-profit, profit after split buys, staged profit sells,
 * staged loss sells, stop-loss and timed liquidation. Most sent or failed sell orders end the
 * handler with return. Two staged buy rules follow, one for a falling return and one for a rising
 * return, and the grid cells, Common.orderList and three per-code lists carry stage state from one
 * tick to the next.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MiviVel
{
    public partial class MainForm : Form
    {
        #region 이벤트 메서드
        // 실시간 데이터 수신
        public void OnReceiveRealPrice(object sender, WsRealPriceData data)
        {
            // The whole body runs as a lambda passed to RunOnUI. Every return below leaves only
            // this lambda, so the rest of the rows and rules wait for the next tick for this code.
            RunOnUI(() =>
            {
                // This stock code is the key matched against both grids, the three ItemInfo lists
                // and Common.orderList.
                string 종목코드 = data.StockCode;
                // The name is used only in log messages and auto-order rows, never in matching.
                string 종목명 = openApi.GetMasterCodeName(종목코드);
                // Indexer assignment replaces the cached value for this code on every tick and
                // adds an entry the first time a code is seen.
                _lastRealPrice[종목코드] = data.현재가; // 강제청산용 현재가 캐시

                // 미체결 현재가 갱신 : CommLiveUnAccount
                for (int i = 0; i < outstandingDataGridView.RowCount; i++)
                {
                    // A null cell is read as an empty string, so a row without a code fails the
                    // match instead of throwing.
                    string 미체결_종목코드 = (outstandingDataGridView["미체결_종목코드", i].Value ?? "").ToString();
                    // Every outstanding row with this code is updated, because the loop does not
                    // stop at the first match.
                    if (종목코드.Equals(미체결_종목코드))
                    {
                        decimal 미체결_현재가 = data.현재가;
                        // Only the price column changes here; no other outstanding-order value is
                        // recomputed.
                        outstandingDataGridView["미체결_현재가", i].Value = KV.FmtPrice(미체결_현재가);
                    }
                }

                // 잔고 현재가 갱신 : CommLiveAccount
                for (int i = 0; i < stockDataGridView.RowCount; i++)
                {
                    // Unlike the outstanding grid, this cell is read without a null guard, so
                    // every holdings row needs a code value or ToString throws.
                    string 잔고_종목코드 = stockDataGridView["잔고_종목코드", i].Value.ToString();
                    if (종목코드.Equals(잔고_종목코드))
                    {
                        decimal 잔고_현재가 = data.현재가;
                        // Quantity cells may hold thousands separators, so "1,200" has its commas
                        // removed and parses to 1200; an empty or non-numeric cell makes int.Parse
                        // throw.
                        int 잔고_보유수량 = int.Parse(stockDataGridView["잔고_보유수량", i].Value.ToString().Replace(",", ""));
                        int 잔고_가능수량 = int.Parse(stockDataGridView["잔고_가능수량", i].Value.ToString().Replace(",", ""));
                        // Purchase price, purchase amount, fees and tax are read through KV.Dec
                        // from the cell text; they are not changed by this handler.
                        decimal 잔고_매입가 = KV.Dec(stockDataGridView["잔고_매입가", i].Value.ToString());
                        decimal 잔고_매입금액 = KV.Dec(stockDataGridView["잔고_매입금액", i].Value.ToString());
                        decimal 잔고_수수료합 = KV.Dec(stockDataGridView["잔고_수수료합", i].Value.ToString());
                        decimal 잔고_세금 = KV.Dec(stockDataGridView["잔고_세금", i].Value.ToString());
                        // Example: 10 shares at a tick price of 5,000 with tax 50 and fees 30 give
                        // 50,000 − 50 − 30 = 49,920.
                        decimal 잔고_평가금액 = (잔고_보유수량 * 잔고_현재가) - 잔고_세금 - 잔고_수수료합; // 가격 변화 시 바로바로 갱신
                        // Continuing the example, a purchase amount of 48,000 gives a profit of
                        // 49,920 − 48,000 = 1,920.
                        decimal 잔고_평가손익 = 잔고_평가금액 - 잔고_매입금액; // 가격 변화 시 바로바로 갱신
                        // A zero purchase amount yields 0 instead of dividing by zero; the example
                        // gives 1,920 / 48,000 × 100 = 4.0. This double is the one rate that every
                        // sell and buy rule below compares against.
                        double 잔고_수익률 = 잔고_매입금액 == 0 ? 0d : (double)(잔고_평가손익 / 잔고_매입금액 * 100);

                        stockDataGridView["잔고_현재가", i].Value = KV.FmtPrice(잔고_현재가);
                        stockDataGridView["잔고_평가손익", i].Value = KV.FmtPrice(잔고_평가손익);
                        // F2 keeps two decimals, so the example rate shows as "4.00"; the trailing
                        // rules later parse such two-decimal strings back with double.Parse.
                        stockDataGridView["잔고_수익률", i].Value = string.Format("{0:F2}", 잔고_수익률);
                        stockDataGridView["잔고_평가금액", i].Value = KV.FmtPrice(잔고_평가금액);

                        // Red marks a gain and blue a loss; at exactly zero neither branch runs,
                        // so the cell keeps whatever color it had before.
                        if (잔고_평가손익 > 0)
                        {
                            stockDataGridView["잔고_평가손익", i].Style.ForeColor = Color.Red;
                        }
                        else if (잔고_평가손익 < 0)
                        {
                            stockDataGridView["잔고_평가손익", i].Style.ForeColor = Color.Blue;
                        }

                        // Same coloring for the rate cell; a rate of exactly 0 also leaves its
                        // previous color in place.
                        if (잔고_수익률 > 0)
                        {
                            stockDataGridView["잔고_수익률", i].Style.ForeColor = Color.Red;
                        }
                        else if (잔고_수익률 < 0)
                        {
                            stockDataGridView["잔고_수익률", i].Style.ForeColor = Color.Blue;
                        }

                        // The split-buy and split-sell counters are read once per tick. The staged
                        // rules below compare them with 0 to 4 to choose the single next stage.
                        int 잔고_분할매수횟수 = int.Parse(stockDataGridView["잔고_분할매수횟수", i].Value.ToString().Replace(",", ""));
                        int 잔고_분할매도횟수 = int.Parse(stockDataGridView["잔고_분할매도횟수", i].Value.ToString().Replace(",", ""));
                        // These two counters treat a null cell as "0", so a row that never had
                        // them filled starts at stage zero instead of throwing.
                        int 잔고_분할매수횟수이익 = int.Parse((stockDataGridView["잔고_분할매수횟수이익", i].Value ?? "0").ToString().Replace(",", ""));
                        int 잔고_분할매도횟수손실 = int.Parse((stockDataGridView["잔고_분할매도횟수손실", i].Value ?? "0").ToString().Replace(",", ""));
                        // A null cell converts to false, so the exclusion applies only when the
                        // cell holds a true value.
                        bool 잔고_매도제외 = Convert.ToBoolean(stockDataGridView["잔고_매도제외", i].Value);

                        // The sell rules run only while trading, with auto-sell checked and a
                        // positive sellable quantity. A row whose sellable cell was set to 0 by an
                        // earlier sell skips this whole block on later ticks.
                        if (isTrading && autoSellAllCheckBox.Checked && 잔고_가능수량 > 0)
                        {
                            // 매도 제외 종목은 매도 로직 자체 차단 (이하 매도 조건 모두 적용)
                            if (잔고_매도제외)
                            {
                                // This break leaves the loop over holdings rows, not just the sell
                                // block. Later rows and the split-buy checks for this row are
                                // therefore skipped on this tick.
                                break;
                            }

                            // The sell price starts at the tick price and is changed only for
                            // order type "00", where hogaPrice.ApplyPercent gets the sell spinner
                            // value and false.
                            decimal 매도가격 = data.현재가;
                            string 계좌번호 = accountLabel.Text;
                            // The first two characters of the combo text are taken as the order
                            // type. An item text shorter than two characters makes Substring
                            // throw.
                            string 거래구분 = optionSellComboBox.Text.Substring(0, 2);

                            // Type "03" keeps the tick price; any other type except "00" also
                            // keeps it, because the inner check adjusts only "00".
                            if (!"03".Equals(거래구분)) // 시장가는 제외
                            {
                                if ("00".Equals(거래구분))
                                {
                                    매도가격 = hogaPrice.ApplyPercent(매도가격, sellHogaNumericUpDown.Value, false, 종목코드);
                                }
                            }

                            // 매도 보류 중이면 매도 조건 판단 및 주문 생략
                            bool 매도조건_통과 = true;
                            // When the hold option is on, every row with the same code is scanned,
                            // and a hold time still in the future blocks all sell rules below for
                            // this tick.
                            if (delaySellCheckBox.Checked)
                            {
                                for (int r = 0; r < stockDataGridView.RowCount; r++)
                                {
                                    string 보류_종목 = stockDataGridView["잔고_종목코드", r].Value?.ToString() ?? "";
                                    if (종목코드.Equals(보류_종목))
                                    {
                                        string 보류_표시 = stockDataGridView["잔고_매도보류", r].Value?.ToString() ?? "";
                                        // "-" or a value that does not parse means no hold. A
                                        // value such as "10:30" parses as today at 10:30 and
                                        // blocks selling until DateTime.Now reaches it.
                                        if (!"-".Equals(보류_표시) &&
                                            DateTime.TryParse(보류_표시, out var 보류_해제시간) &&
                                            DateTime.Now < 보류_해제시간)
                                        {
                                            매도조건_통과 = false;
                                            break;
                                        }
                                    }
                                }
                            }

                            // All sell rules share this gate; the split-buy blocks after the sell
                            // block are not gated by it.
                            if (매도조건_통과)
                            {
                                // 이익청산
                                if (sellTypeCheckBox3.Checked)
                                {
                                    // Loss-side trailing: the row's 목표수익율손실 cell tracks the lowest
                                    // rate seen, and the 스탑기준율손실 cell holds that low plus the stop
                                    // spinner value. A full sell is sent once the rate rises above
                                    // that stop.
                                    double startProfit = (double)startProfitNumericUpDown3.Value;
                                    string stopState = stockDataGridView["잔고_구분", i].Value.ToString();
                                    // Both cells must hold numbers for double.Parse. A target of
                                    // 0.00 is taken to mean that this trailing has not started for
                                    // the row.
                                    double targetProfit = double.Parse(stockDataGridView["잔고_목표수익율손실", i].Value.ToString());
                                    double stopProfitRate = double.Parse(stockDataGridView["잔고_스탑기준율손실", i].Value.ToString());

                                    // Example with start −3 and spinner 1: a rate of −3.5 starts
                                    // trailing with target −3.50 and stop −2.50. A fall to −5
                                    // moves them to −5.00 and −4.00, and a later rate of −3.9 is
                                    // above −4.00, so the stock is sold.
                                    if (targetProfit != 0.00)
                                    {
                                        // Once trailing has started, the sell check comes before
                                        // the new-low check, so a single tick either sells or
                                        // lowers the levels, never both.
                                        if (잔고_수익률 > stopProfitRate)
                                        {
                                            // The full sellable quantity is sent at the price
                                            // worked out above. A result of 0 is taken as success
                                            // here, as in every other order call in this handler.
                                            int result = openApi.SendOrder("매도주문", DISPLAY_NUM, 계좌번호, 2, 종목코드, 잔고_가능수량, 매도가격, 거래구분, "");
                                            if (result == 0)
                                            {
                                                // Setting the sellable cell to "0" makes the check
                                                // before the sell block fail on later ticks, so the
                                                // same row is not sold again.
                                                stockDataGridView["잔고_가능수량", i].Value = "0";
                                                stockDataGridView["잔고_구분", i].Value = "이익청산";
                                                // The local 잔고_가능수량 still holds the pre-sell
                                                // quantity, so the auto-order row records the
                                                // quantity that was sent.
                                                insertAutoDataGridView("매도주문(트레일링손실스탑)", 종목코드, 종목명, 매도가격, 잔고_가능수량);
                                                // Returning ends this tick, so no later rule and no
                                                // split buy runs after a sent order.
                                                return;
                                            }
                                            else
                                            {
                                                CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
                                                CommonFunction.WriteMessage(messagTextBox, "자동주문 매도주문이 실패하였습니다.");
                                                CommonFunction.WriteMessage(messagTextBox, "[자동주문 매도요청 실패][" + 종목코드 + "][" + 종목명 + "][" + result.ToString() + "]");
                                                // A failed order also returns, so the later rules do
                                                // not try to sell the row on this tick; they run
                                                // again on the next tick.
                                                return;
                                            }
                                        }
                                        else if (잔고_수익률 < targetProfit)
                                        {
                                            // The stop follows the new low at a fixed distance.
                                            // Example: a rate of −5 with spinner 1 gives a stop of
                                            // −4.
                                            double stopProfitAdd = 잔고_수익률 + (double)stopProfitNumericUpDown3.Value;
                                            stockDataGridView["잔고_목표수익율손실", i].Value = string.Format("{0:F2}", 잔고_수익률);
                                            stockDataGridView["잔고_스탑기준율손실", i].Value = string.Format("{0:F2}", stopProfitAdd);

                                            // Find returns the first order with the same code, or
                                            // null, which the next check handles. Its values are
                                            // kept in step with the grid before saveOrder runs.
                                            OrderModel order = Common.orderList.Find(o => o.종목코드.Equals(종목코드));
                                            if (order != null)
                                            {
                                                order.목표수익율손실 = string.Format("{0:F2}", 잔고_수익률);
                                                order.스탑기준율손실 = string.Format("{0:F2}", stopProfitAdd);
                                            }
                                            // saveOrder runs after each level change, so the new
                                            // target and stop are persisted as well as shown.
                                            saveOrder();
                                        }
                                    }
                                    else
                                    {
                                        // Trailing starts only once the rate is at or below the
                                        // start spinner value; above it the row stays untouched.
                                        if (잔고_수익률 <= startProfit)
                                        {
                                            double stopProfitAdd = 잔고_수익률 + (double)stopProfitNumericUpDown3.Value;
                                            // The label and the light gray background mark the row
                                            // as trailing on the loss side; the matching order
                                            // entry gets the same label.
                                            stockDataGridView["잔고_구분", i].Value = "트레일링손실";
                                            stockDataGridView["잔고_목표수익율손실", i].Value = string.Format("{0:F2}", 잔고_수익률);
                                            stockDataGridView["잔고_구분", i].Style.BackColor = Color.LightGray;
                                            stockDataGridView["잔고_스탑기준율손실", i].Value = string.Format("{0:F2}", stopProfitAdd);

                                            OrderModel order = Common.orderList.Find(o => o.종목코드.Equals(종목코드));
                                            if (order != null)
                                            {
                                                order.구분 = "트레일링손실";
                                                order.목표수익율손실 = string.Format("{0:F2}", 잔고_수익률);
                                                order.스탑기준율손실 = string.Format("{0:F2}", stopProfitAdd);
                                            }
                                            saveOrder();
                                        }
                                    }
                                }

                                // 이익청산
                                if (sellTypeCheckBox2.Checked)
                                {
                                    // Profit-side trailing: the 목표수익율 cell tracks the highest rate
                                    // seen and the 스탑기준율 cell holds that peak plus the stop
                                    // spinner value. A full sell is sent when the rate drops below
                                    // that stop.
                                    double startProfit = (double)startProfitNumericUpDown.Value;
                                    string stopState = stockDataGridView["잔고_구분", i].Value.ToString();
                                    // The cells must parse as doubles. Here only a target above
                                    // 0.00 counts as started, so a trailing that began at a rate
                                    // of 0 or below is not treated as active.
                                    double targetProfit = double.Parse(stockDataGridView["잔고_목표수익율", i].Value.ToString());
                                    double stopProfitRate = double.Parse(stockDataGridView["잔고_스탑기준율", i].Value.ToString());

                                    // 목표수익율 설정되어 있는 경우
                                    if (targetProfit > 0.00)
                                    {
                                        // Example with start 3 and spinner −1: a rate of 3.2
                                        // starts with target 3.20 and stop 2.20. A rise to 5 moves
                                        // them to 5.00 and 4.00, and a later 3.9 is below 4.00, so
                                        // the stock is sold. A negative spinner keeps the stop
                                        // below the peak.
                                        if (잔고_수익률 < stopProfitRate)
                                        {
                                            // As in the loss-side block, the whole sellable
                                            // quantity is sent, and both success and failure
                                            // return.
                                            int result = openApi.SendOrder("매도주문", DISPLAY_NUM, 계좌번호, 2, 종목코드, 잔고_가능수량, 매도가격, 거래구분, "");
                                            if (result == 0)
                                            {
                                                stockDataGridView["잔고_가능수량", i].Value = "0";
                                                stockDataGridView["잔고_구분", i].Value = "이익청산";
                                                insertAutoDataGridView("매도주문(트레일링스탑)", 종목코드, 종목명, 매도가격, 잔고_가능수량);
                                                return;
                                            }
                                            else
                                            {
                                                CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
                                                CommonFunction.WriteMessage(messagTextBox, "자동주문 매도주문이 실패하였습니다.");
                                                CommonFunction.WriteMessage(messagTextBox, "[자동주문 매도요청 실패][" + 종목코드 + "][" + 종목명 + "][" + result.ToString() + "]");
                                                return;
                                            }
                                        }
                                        else if (잔고_수익률 > targetProfit)
                                        {
                                            // The new peak and its stop are written only to the
                                            // grid cells before saveOrder; this block does not
                                            // touch Common.orderList.
                                            stockDataGridView["잔고_목표수익율", i].Value = string.Format("{0:F2}", 잔고_수익률);
                                            double stopProfitAdd = 잔고_수익률 + (double)stopProfitNumericUpDown.Value;
                                            stockDataGridView["잔고_스탑기준율", i].Value = string.Format("{0:F2}", stopProfitAdd);

                                            saveOrder();
                                        }
                                    }
                                    else
                                    {
                                        // Trailing starts once the rate reaches the start value;
                                        // the row is labeled and shaded light gray, and the first
                                        // target is the current rate.
                                        if (잔고_수익률 >= startProfit)
                                        {
                                            stockDataGridView["잔고_구분", i].Value = "트레일링";
                                            stockDataGridView["잔고_목표수익율", i].Value = string.Format("{0:F2}", 잔고_수익률);
                                            stockDataGridView["잔고_구분", i].Style.BackColor = Color.LightGray;
                                            double stopProfitAdd = 잔고_수익률 + (double)stopProfitNumericUpDown.Value;
                                            stockDataGridView["잔고_스탑기준율", i].Value = string.Format("{0:F2}", stopProfitAdd);

                                            saveOrder();
                                        }
                                    }
                                }

                                // 이익실현
                                if (takeProfitCheckBox.Checked)
                                {
                                    // Take-profit: a single threshold sells the whole sellable
                                    // quantity once the rate reaches it.
                                    double takeProfitP = (double)takeProfitNumericUpDown.Value;

                                    // The comparison is inclusive, so with a threshold of 5 a rate
                                    // of exactly 5.00 sells.
                                    if (잔고_수익률 >= takeProfitP)
                                    {
                                        int result = openApi.SendOrder("매도주문", DISPLAY_NUM, 계좌번호, 2, 종목코드, 잔고_가능수량, 매도가격, 거래구분, "");
                                        if (result == 0)
                                        {
                                            stockDataGridView["잔고_가능수량", i].Value = "0";
                                            insertAutoDataGridView("매도주문(이익실현)", 종목코드, 종목명, 매도가격, 잔고_가능수량);
                                            return;
                                        }
                                        else
                                        {
                                            CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
                                            CommonFunction.WriteMessage(messagTextBox, "자동주문 매도주문이 실패하였습니다.");
                                            CommonFunction.WriteMessage(messagTextBox, "[자동주문 매도요청 실패][" + 종목코드 + "][" + 종목명 + "][" + result.ToString() + "]");
                                            return;
                                        }
                                    }
                                }

                                // 분할매수이익실현
                                if (waterResetBuyCheckBox.Checked && 잔고_분할매수횟수 > 0)
                                {
                                    // This sells everything once the rate reaches its threshold,
                                    // but only for rows whose split-buy counter shows at least one
                                    // split buy.
                                    double waterResetBuyProfit = (double)waterProfitNumericUpDown.Value;

                                    if (잔고_수익률 >= waterResetBuyProfit)
                                    {
                                        int result = openApi.SendOrder("매도주문", DISPLAY_NUM, 계좌번호, 2, 종목코드, 잔고_가능수량, 매도가격, 거래구분, "");
                                        if (result == 0)
                                        {
                                            stockDataGridView["잔고_가능수량", i].Value = "0";
                                            insertAutoDataGridView("매도주문(분할매수이익실현)", 종목코드, 종목명, 매도가격, 잔고_가능수량);
                                            return;
                                        }
                                        else
                                        {
                                            CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
                                            CommonFunction.WriteMessage(messagTextBox, "자동주문 매도주문이 실패하였습니다.");
                                            CommonFunction.WriteMessage(messagTextBox, "[자동주문 매도요청 실패][" + 종목코드 + "][" + 종목명 + "][" + result.ToString() + "]");
                                            return;
                                        }
                                    }
                                }

                                // 분할매도이익실현
                                if (divideCheckBox.Checked)
                                {
                                    // Staged profit selling reads five stage thresholds. Each tick
                                    // it can sell at most one stage, chosen by comparing the rate
                                    // with the split-sell counter.
                                    double divideRate1 = (double)divideRateNumericUpDown1.Value;
                                    double divideRate2 = (double)divideRateNumericUpDown2.Value;
                                    double divideRate3 = (double)divideRateNumericUpDown3.Value;
                                    double divideRate4 = (double)divideRateNumericUpDown4.Value;
                                    double divideRate5 = (double)divideRateNumericUpDown5.Value;

                                    // This reads the same cell as 잔고_분할매도횟수 above. A value of -1
                                    // there, together with the reset box and a rate below
                                    // dropRate, sends a full sell.
                                    int 잔고_분할매도상태 = int.Parse(stockDataGridView["잔고_분할매도횟수", i].Value.ToString().Replace(",", ""));

                                    // dropRate is the rate under which the -1 state triggers that
                                    // full sell.
                                    double dropRate = (double)divideResetSellNumericUpDown.Value;

                                    // 전량매도 체크된 경우 반드시 수행 필요한 로직
                                    if (divideResetSellCheckBox.Checked && 잔고_가능수량 > 0 && 잔고_분할매도상태 == -1 && 잔고_수익률 < dropRate)
                                    {
                                        // In this path the sellable cell and the auto-order row
                                        // are written before SendOrder is called.
                                        stockDataGridView["잔고_가능수량", i].Value = "0";
                                        insertAutoDataGridView("매도주문(분할매도이익실현)", 종목코드, 종목명, 매도가격, 잔고_가능수량);

                                        int result = openApi.SendOrder("매도주문", DISPLAY_NUM, 계좌번호, 2, 종목코드, 잔고_가능수량, 매도가격, 거래구분, "");
                                        if (result == 0)
                                        {
                                            // On success, break leaves the holdings-row loop,
                                            // which, like return, ends this tick's work.
                                            break;
                                        }
                                        else
                                        {
                                            CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
                                            CommonFunction.WriteMessage(messagTextBox, "자동주문 매도주문이 실패하였습니다.");
                                            CommonFunction.WriteMessage(messagTextBox, "[자동주문 매도요청 실패][" + 종목코드 + "][" + 종목명 + "][" + result.ToString() + "]");
                                            return;
                                        }
                                    }

                                    // The quantity check is repeated here because this block can
                                    // also be reached when the -1 full-sell condition did not
                                    // apply.
                                    if (잔고_가능수량 > 0)
                                    {
                                        double checkRate = 잔고_수익률;

                                        // This pre-check passes if any stage threshold is reached.
                                        // The stage actually sold is chosen below by the counter,
                                        // and if none matches, 매도수량 stays 0 and nothing is sent.
                                        if (checkRate >= divideRate1 || checkRate >= divideRate2 || checkRate >= divideRate3 || checkRate >= divideRate4 || checkRate >= divideRate5)
                                        {
                                            int 매도수량 = 0;

                                            // Stage n needs its box checked, the rate at or above
                                            // its threshold and the counter at n−1, so stages fire
                                            // in order, one per tick. An unchecked stage blocks
                                            // all later ones.
                                            if (divideCheckBox1.Checked && checkRate >= divideRate1 && 잔고_분할매도횟수 == 0)
                                            {
                                                if (divideRadioButton1.Checked)
                                                {
                                                    // Percent mode: the spinner is truncated to an int
                                                    // and taken as a percentage of the held quantity.
                                                    // Example: 100 shares at 30 gives 30 shares. Going
                                                    // through decimal rounds the double to at most 15
                                                    // significant digits, so 100 × 0.29 =
                                                    // 28.999999999999996 becomes 29 rather than 28.
                                                    매도수량 = (int)(decimal)(잔고_보유수량 * ((int)divideCountNumericUpDown1.Value * 0.01));
                                                }
                                                else
                                                {
                                                    // Amount mode divides the spinner amount by the tick
                                                    // price and truncates. Example: 1,000,000 / 5,000 =
                                                    // 200 shares, and the quantity is capped at the
                                                    // sellable quantity further down.
                                                    매도수량 = (int)(divideAmountNumericUpDown1.Value / data.현재가);
                                                }

                                                // Only the local counter moves here; it reaches the
                                                // cell and the order entry only if a sell is
                                                // actually prepared below.
                                                잔고_분할매도횟수 = 1;
                                            }
                                            else if (divideCheckBox2.Checked && checkRate >= divideRate2 && 잔고_분할매도횟수 == 1)
                                            {

                                                if (divideRadioButton1.Checked)
                                                {
                                                    매도수량 = (int)(decimal)(잔고_보유수량 * ((int)divideCountNumericUpDown2.Value * 0.01));
                                                }
                                                else
                                                {
                                                    매도수량 = (int)(divideAmountNumericUpDown2.Value / data.현재가);
                                                }

                                                잔고_분할매도횟수 = 2;
                                            }
                                            else if (divideCheckBox3.Checked && checkRate >= divideRate3 && 잔고_분할매도횟수 == 2)
                                            {
                                                if (divideRadioButton1.Checked)
                                                {
                                                    매도수량 = (int)(decimal)(잔고_보유수량 * ((int)divideCountNumericUpDown3.Value * 0.01));
                                                }
                                                else
                                                {
                                                    매도수량 = (int)(divideAmountNumericUpDown3.Value / data.현재가);
                                                }

                                                잔고_분할매도횟수 = 3;
                                            }
                                            else if (divideCheckBox4.Checked && checkRate >= divideRate4 && 잔고_분할매도횟수 == 3)
                                            {
                                                if (divideRadioButton1.Checked)
                                                {
                                                    매도수량 = (int)(decimal)(잔고_보유수량 * ((int)divideCountNumericUpDown4.Value * 0.01));
                                                }
                                                else
                                                {
                                                    매도수량 = (int)(divideAmountNumericUpDown4.Value / data.현재가);
                                                }

                                                잔고_분할매도횟수 = 4;
                                            }
                                            else if (divideCheckBox5.Checked && checkRate >= divideRate5 && 잔고_분할매도횟수 == 4)
                                            {
                                                if (divideRadioButton1.Checked)
                                                {
                                                    매도수량 = (int)(decimal)(잔고_보유수량 * ((int)divideCountNumericUpDown5.Value * 0.01));
                                                }
                                                else
                                                {
                                                    매도수량 = (int)(divideAmountNumericUpDown5.Value / data.현재가);
                                                }

                                                잔고_분할매도횟수 = 5;
                                            }

                                            // Membership in buyWaterItemList blocks another staged
                                            // profit sell for this code. The split-buy path
                                            // further down also adds to this list.
                                            bool itemCheck = true;
                                            for (int j = 0; j < buyWaterItemList.Count; j++)
                                            {
                                                ItemInfo item = buyWaterItemList[j];
                                                if (종목코드.Equals(item.itemCode))
                                                {
                                                    itemCheck = false;
                                                }
                                            }

                                            // Both conditions are needed: a positive stage
                                            // quantity and a code not already listed.
                                            if (매도수량 > 0 & itemCheck)
                                            {
                                                // 매도수량이 잔고수량보다 많을 경우 잔고만큼으로만 매도 가능
                                                if (잔고_가능수량 < 매도수량)
                                                {
                                                    매도수량 = 잔고_가능수량;
                                                }

                                                // The code is listed before the order is sent, so it
                                                // stays listed whatever SendOrder returns.
                                                ItemInfo iteminfo = new ItemInfo(종목코드, 종목명);
                                                buyWaterItemList.Add(iteminfo);

                                                // The remaining sellable quantity is written without
                                                // separators first, for example 1500 − 300 gives
                                                // "1200".
                                                stockDataGridView["잔고_가능수량", i].Value = (잔고_가능수량 - 매도수량).ToString();
                                                stockDataGridView["잔고_구분", i].Value = "매도이익";
                                                stockDataGridView["잔고_구분", i].Style.BackColor = Color.Yellow;
                                                // This counter cell is read on the next tick to pick
                                                // the next stage, so writing it is what moves the
                                                // stages forward.
                                                stockDataGridView["잔고_분할매도횟수", i].Value = 잔고_분할매도횟수.ToString();

                                                // The matching order entry gets the same label,
                                                // counter and remaining quantity, so saveOrder
                                                // persists the stage state before the order is sent.
                                                OrderModel order = Common.orderList.Find(o => o.종목코드.Equals(종목코드));
                                                if (order != null)
                                                {
                                                    order.구분 = "분할매도이익";
                                                    order.분할매도횟수 = 잔고_분할매도횟수.ToString();
                                                    order.매매가능수량 = (잔고_가능수량 - 매도수량).ToString();
                                                }
                                                saveOrder();

                                                // Only the capped stage quantity is sent, not the
                                                // full sellable quantity.
                                                int result = openApi.SendOrder("매도주문", DISPLAY_NUM, 계좌번호, 2, 종목코드, 매도수량, 매도가격, 거래구분, "");
                                                if (result == 0)
                                                {
                                                    string stopState = stockDataGridView["잔고_구분", i].Value.ToString();
                                                    // After a successful order the remaining quantity is
                                                    // rewritten with N0, so 1200 shows as "1,200".
                                                    stockDataGridView["잔고_가능수량", i].Value = string.Format("{0:N0}", 잔고_가능수량 - 매도수량);
                                                    if (!"트레일링".Equals(stopState))
                                                    {
                                                        stockDataGridView["잔고_구분", i].Value = "분할익절";
                                                        stockDataGridView["잔고_구분", i].Style.BackColor = Color.Aqua;
                                                    }

                                                    saveOrder();
                                                    // The log label carries the stage number, for
                                                    // example "매도주문(분할매도이익2)" for the second stage.
                                                    insertAutoDataGridView("매도주문(분할매도이익" + 잔고_분할매도횟수 + ")", 종목코드, 종목명, 매도가격, 매도수량);
                                                    return;
                                                }
                                                else
                                                {
                                                    CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
                                                    CommonFunction.WriteMessage(messagTextBox, "자동주문 매도주문이 실패하였습니다.");
                                                    CommonFunction.WriteMessage(messagTextBox, "[자동주문 매도요청 실패][" + 종목코드 + "][" + 종목명 + "][" + result.ToString() + "]");
                                                    // On failure the counter and the sellable cell keep
                                                    // the values already written above, and the handler
                                                    // returns.
                                                    return;
                                                }
                                            }
                                        }
                                    }
                                }

                                // 분할매도손실
                                if (divideLossCheckBox.Checked)
                                {
                                    // Staged loss selling mirrors the profit stages with "at or
                                    // below" comparisons and uses its own counter, 잔고_분할매도횟수손실.
                                    double divideLossRate1 = (double)divideLossRateNumericUpDown1.Value;
                                    double divideLossRate2 = (double)divideLossRateNumericUpDown2.Value;
                                    double divideLossRate3 = (double)divideLossRateNumericUpDown3.Value;
                                    double divideLossRate4 = (double)divideLossRateNumericUpDown4.Value;
                                    double divideLossRate5 = (double)divideLossRateNumericUpDown5.Value;

                                    // The new stage number is kept in a separate local, and the
                                    // counter read from the grid is still used for stage
                                    // selection.
                                    int 잔고_회수손실 = 잔고_분할매도횟수손실;

                                    if (잔고_가능수량 > 0)
                                    {
                                        double checkRate = 잔고_수익률;

                                        // Any threshold reached passes this pre-check. The stage
                                        // is then chosen by the loss counter, so a rate past
                                        // several thresholds still sells only the next stage in
                                        // order.
                                        if (checkRate <= divideLossRate1 || checkRate <= divideLossRate2 || checkRate <= divideLossRate3 || checkRate <= divideLossRate4 || checkRate <= divideLossRate5)
                                        {
                                            int 매도수량 = 0;
                                            // Example with thresholds −3 and −5: a rate of −3.5
                                            // with the counter at 0 sells stage 1. Stage 2 needs
                                            // the counter at 1 and the rate at or below −5.
                                            if (divideLossCheckBox1.Checked && checkRate <= divideLossRate1 && 잔고_분할매도횟수손실 == 0)
                                            {
                                                if (divideLossRadioButton1.Checked)
                                                {
                                                    // Percent mode works as on the profit stages: the
                                                    // truncated spinner value as a percentage of the
                                                    // held quantity.
                                                    매도수량 = (int)(decimal)(잔고_보유수량 * ((int)divideLossCountNumericUpDown1.Value * 0.01));
                                                }
                                                else
                                                {
                                                    // Amount mode: as on the profit stages, the amount
                                                    // is divided by the current price.
                                                    매도수량 = (int)(divideLossAmountNumericUpDown1.Value / data.현재가);
                                                }
                                                // Records that stage 1 is the stage being sold on
                                                // this tick.
                                                잔고_회수손실 = 1;
                                            }
                                            else if (divideLossCheckBox2.Checked && checkRate <= divideLossRate2 && 잔고_분할매도횟수손실 == 1)
                                            {
                                                if (divideLossRadioButton1.Checked)
                                                {
                                                    매도수량 = (int)(decimal)(잔고_보유수량 * ((int)divideLossCountNumericUpDown2.Value * 0.01));
                                                }
                                                else
                                                {
                                                    매도수량 = (int)(divideLossAmountNumericUpDown2.Value / data.현재가);
                                                }
                                                잔고_회수손실 = 2;
                                            }
                                            else if (divideLossCheckBox3.Checked && checkRate <= divideLossRate3 && 잔고_분할매도횟수손실 == 2)
                                            {
                                                if (divideLossRadioButton1.Checked)
                                                {
                                                    매도수량 = (int)(decimal)(잔고_보유수량 * ((int)divideLossCountNumericUpDown3.Value * 0.01));
                                                }
                                                else
                                                {
                                                    매도수량 = (int)(divideLossAmountNumericUpDown3.Value / data.현재가);
                                                }
                                                잔고_회수손실 = 3;
                                            }
                                            else if (divideLossCheckBox4.Checked && checkRate <= divideLossRate4 && 잔고_분할매도횟수손실 == 3)
                                            {
                                                if (divideLossRadioButton1.Checked)
                                                {
                                                    매도수량 = (int)(decimal)(잔고_보유수량 * ((int)divideLossCountNumericUpDown4.Value * 0.01));
                                                }
                                                else
                                                {
                                                    매도수량 = (int)(divideLossAmountNumericUpDown4.Value / data.현재가);
                                                }
                                                잔고_회수손실 = 4;
                                            }
                                            else if (divideLossCheckBox5.Checked && checkRate <= divideLossRate5 && 잔고_분할매도횟수손실 == 4)
                                            {
                                                if (divideLossRadioButton1.Checked)
                                                {
                                                    매도수량 = (int)(decimal)(잔고_보유수량 * ((int)divideLossCountNumericUpDown5.Value * 0.01));
                                                }
                                                else
                                                {
                                                    매도수량 = (int)(divideLossAmountNumericUpDown5.Value / data.현재가);
                                                }
                                                잔고_회수손실 = 5;
                                            }
                                            // divideLossItemList is separate from the profit list,
                                            // so a code listed after a profit stage can still be
                                            // sold by a loss stage.
                                            bool itemCheck = true;
                                            for (int j = 0; j < divideLossItemList.Count; j++)
                                            {
                                                ItemInfo item = divideLossItemList[j];
                                                if (종목코드.Equals(item.itemCode))
                                                {
                                                    itemCheck = false;
                                                }
                                            }
                                            // A zero stage quantity, for example an amount smaller
                                            // than one share's price, sends nothing and lists
                                            // nothing.
                                            if (매도수량 > 0 & itemCheck)
                                            {
                                                // 매도수량이 잔고수량보다 많을 경우 잔고만큼으로만 매도 가능
                                                if (잔고_가능수량 < 매도수량)
                                                {
                                                    매도수량 = 잔고_가능수량;
                                                }

                                                // As on the profit side, the code is listed before
                                                // the order and stays listed whatever the result.
                                                ItemInfo iteminfo = new ItemInfo(종목코드, 종목명);
                                                divideLossItemList.Add(iteminfo);

                                                // Grid cells and the order entry are updated and
                                                // saved before SendOrder, with the row shaded light
                                                // coral.
                                                stockDataGridView["잔고_가능수량", i].Value = (잔고_가능수량 - 매도수량).ToString();
                                                stockDataGridView["잔고_구분", i].Value = "분할매도손실";
                                                stockDataGridView["잔고_구분", i].Style.BackColor = Color.LightCoral;
                                                stockDataGridView["잔고_분할매도횟수손실", i].Value = 잔고_회수손실.ToString();

                                                OrderModel order = Common.orderList.Find(o => o.종목코드.Equals(종목코드));
                                                if (order != null)
                                                {
                                                    order.구분 = "분할매도손실";
                                                    order.분할매도횟수손실 = 잔고_회수손실.ToString();
                                                    order.매매가능수량 = (잔고_가능수량 - 매도수량).ToString();
                                                }
                                                saveOrder();

                                                // The capped stage quantity is sent at the price
                                                // worked out at the top of the sell block.
                                                int result = openApi.SendOrder("매도주문", DISPLAY_NUM, 계좌번호, 2, 종목코드, 매도수량, 매도가격, 거래구분, "");
                                                // A sent order returns, as the profit stages do, so
                                                // stop-loss and timed liquidation below do not sell
                                                // the old sellable quantity again on the same tick.
                                                if (result == 0)
                                                {
                                                    insertAutoDataGridView("매도주문(분할매도손실" + 잔고_회수손실 + ")", 종목코드, 종목명, 매도가격, 매도수량);
                                                    return;
                                                }
                                                else
                                                {
                                                    // This failure branch does not return, so the
                                                    // stop-loss and timed-liquidation checks below still
                                                    // run on this tick.
                                                    CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
                                                    CommonFunction.WriteMessage(messagTextBox, "자동주문 매도주문이 실패하였습니다.");
                                                    CommonFunction.WriteMessage(messagTextBox, "[자동주문 매도요청 실패][" + 종목코드 + "][" + 종목명 + "][" + result.ToString() + "]");
                                                }
                                            }
                                        }
                                    }
                                }

                                // 손실제한
                                if (stopLossCheckBox.Checked)
                                {
                                    // Stop-loss: a single threshold sells the whole sellable
                                    // quantity once the rate is at or below it.
                                    double stopLossP = (double)stopLossNumericUpDown.Value;

                                    if (잔고_수익률 <= stopLossP)
                                    {
                                        // The quantity is the one read at the start of the tick.
                                        int result = openApi.SendOrder("매도주문", DISPLAY_NUM, 계좌번호, 2, 종목코드, 잔고_가능수량, 매도가격, 거래구분, "");
                                        if (result == 0)
                                        {
                                            // As in the other full sells, the cell is set to "0"
                                            // so later ticks skip the sell block for this row.
                                            stockDataGridView["잔고_가능수량", i].Value = "0";
                                            insertAutoDataGridView("매도주문(손실제한)", 종목코드, 종목명, 매도가격, 잔고_가능수량);
                                            return;
                                        }
                                        else
                                        {
                                            // A failed stop-loss does not return, so the
                                            // timed-liquidation check below still runs on this
                                            // tick.
                                            CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
                                            CommonFunction.WriteMessage(messagTextBox, "매도주문(손실제한)이 실패하였습니다.");
                                            CommonFunction.WriteMessage(messagTextBox, "[매도주문(손실제한) 실패][" + 종목코드 + "][" + 종목명 + "][" + result.ToString() + "]");

                                        }
                                    }
                                }

                                // 강제청산체크
                                if (timeSellCheckBox.Checked)
                                {
                                    // 시간값이 도달했는지 점검 후 점검결과를 체크
                                    bool timeCleanup = false;   // 강제청산 실행여부 담을 변수
                                    // Every row with this code is scanned; the first one whose
                                    // liquidation time has been reached sets the flag.
                                    for (int r = 0; r < stockDataGridView.RowCount; r++)
                                    {
                                        string 강제청산_종목 = stockDataGridView["잔고_종목코드", r].Value?.ToString() ?? "";
                                        if (종목코드.Equals(강제청산_종목))
                                        {
                                            string 강제청산_표시 = stockDataGridView["잔고_강제청산", r].Value?.ToString() ?? "";
                                            // "-" or a value that does not parse means no
                                            // liquidation time. A value such as "15:10" counts
                                            // from today at 15:10, and the comparison is
                                            // inclusive.
                                            if (!"-".Equals(강제청산_표시) &&
                                                DateTime.TryParse(강제청산_표시, out var 강제청산_시간) &&
                                                DateTime.Now >= 강제청산_시간)
                                            {
                                                timeCleanup = true;
                                                break;
                                            }
                                        }
                                    }


                                    // 강제청산
                                    if (timeCleanup)
                                    {
                                        // This sends the sellable quantity read at the start of
                                        // the tick; a staged loss sell sent on this tick has
                                        // already returned.
                                        int result = openApi.SendOrder("매도주문", DISPLAY_NUM, 계좌번호, 2, 종목코드, 잔고_가능수량, 매도가격, 거래구분, "");
                                        // Neither branch returns, so after a timed liquidation the
                                        // split-buy checks below still run for this row on this
                                        // tick.
                                        if (result == 0)
                                        {
                                            // On success the sellable cell goes to "0", which
                                            // keeps the sell block from firing for this row on
                                            // later ticks.
                                            stockDataGridView["잔고_가능수량", i].Value = "0";
                                            insertAutoDataGridView("매도주문(강제청산)", 종목코드, 종목명, 매도가격, 잔고_가능수량);
                                        }
                                        else
                                        {
                                            CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
                                            CommonFunction.WriteMessage(messagTextBox, "자동주문 매수주문이 실패하였습니다.");
                                            CommonFunction.WriteMessage(messagTextBox, "[자동주문 매도요청 실패][" + 종목코드 + "][" + 종목명 + "][" + result.ToString() + "]");

                                        }
                                        // This console line is written whether the order succeeded
                                        // or failed.
                                        Console.WriteLine("[OnReceiveRealData][sAccNo]" + 계좌번호 + "[종목코드]" + 종목코드 + "[보유수량]" + 잔고_보유수량 + "[sHogaGb]" + 거래구분);
                                    }

                                }
                            }
                        }

                        // 분할매수 (가격 변화 시마다 체크하여 바로바로 즉시 실행)
                        if (isTrading && autoBuyAllCheckBox.Checked && 잔고_가능수량 > 0 && waterCheckBox.Checked)
                        {
                            // Split buy on a falling rate: it needs trading, auto-buy, the
                            // split-buy box and a positive sellable quantity, but it is not gated
                            // by the sell hold. If no stage matches, waterCount stays 0 and no buy
                            // is sent.
                            bool itemCheck = true;
                            double checkRate = 0d;
                            int waterCount = 0;

                            // Stage n needs its box checked and the split-buy counter at n−1.
                            // waterCount holds an amount of money that is divided by the price
                            // further down.
                            if (waterCheckBox1.Checked && 잔고_분할매수횟수 == 0)
                            {
                                checkRate = (double)waterRateNumericUpDown1.Value;
                                // With the first radio button unchecked, the spinner value itself
                                // is used as that amount.
                                waterCount = (int)waterCountNumericUpDown1.Value;
                                if (waterRadioButton1.Checked)
                                {
                                    // Percent mode takes a percentage of the purchase amount and
                                    // truncates it to an int. Example: 1,000,000 at 20 gives
                                    // 200,000.
                                    waterCount = (int)(잔고_매입금액 * ((int)waterPercentNumericUpDown1.Value * 0.01m));
                                }
                            }
                            else if (waterCheckBox2.Checked && 잔고_분할매수횟수 == 1)
                            {
                                checkRate = (double)waterRateNumericUpDown2.Value;
                                waterCount = (int)waterCountNumericUpDown2.Value;
                                if (waterRadioButton1.Checked)
                                {
                                    waterCount = (int)(잔고_매입금액 * ((int)waterPercentNumericUpDown2.Value * 0.01m));
                                }
                            }
                            else if (waterCheckBox3.Checked && 잔고_분할매수횟수 == 2)
                            {
                                checkRate = (double)waterRateNumericUpDown3.Value;
                                waterCount = (int)waterCountNumericUpDown3.Value;
                                if (waterRadioButton1.Checked)
                                {
                                    waterCount = (int)(잔고_매입금액 * ((int)waterPercentNumericUpDown3.Value * 0.01m));
                                }
                            }
                            else if (waterCheckBox4.Checked && 잔고_분할매수횟수 == 3)
                            {
                                checkRate = (double)waterRateNumericUpDown4.Value;
                                waterCount = (int)waterCountNumericUpDown4.Value;
                                if (waterRadioButton1.Checked)
                                {
                                    waterCount = (int)(잔고_매입금액 * ((int)waterPercentNumericUpDown4.Value * 0.01m));
                                }
                            }
                            else if (waterCheckBox5.Checked && 잔고_분할매수횟수 == 4)
                            {
                                checkRate = (double)waterRateNumericUpDown5.Value;
                                waterCount = (int)waterCountNumericUpDown5.Value;
                                if (waterRadioButton1.Checked)
                                {
                                    waterCount = (int)(잔고_매입금액 * ((int)waterPercentNumericUpDown5.Value * 0.01m));
                                }
                            }

                            // A code already in buyWaterItemList, whether from a split buy or a
                            // staged profit sell, is not bought again by this rule.
                            for (int j = 0; j < buyWaterItemList.Count; j++)
                            {
                                ItemInfo item = buyWaterItemList[j];
                                if (종목코드.Equals(item.itemCode))
                                {
                                    itemCheck = false;
                                }
                            }

                            // The buy fires when the rate is at or below the stage rate. isTrading
                            // is checked again here even though the outer condition already
                            // requires it.
                            if (itemCheck && 잔고_수익률 <= checkRate && waterCount > 0 && isTrading)
                            {
                                string 계좌번호 = accountLabel.Text;
                                // The buy order type comes from its own combo and, like the sell
                                // type, needs at least two characters.
                                string 거래구분 = optionBuyComboBox.Text.Substring(0, 2);
                                decimal 매수가격 = data.현재가;
                                // Decimal division truncated to int. Example: 200,000 / 5,000 = 40
                                // shares, while 199,999 / 5,000 = 39.9998 becomes 39.
                                int 매수수량 = (int)(waterCount / data.현재가);

                                // 매수수량 1주 이상부터 매수 진행
                                if (매수수량 > 0)
                                {
                                    if (!"03".Equals(거래구분))     // 시장가는 제외
                                    {
                                        if ("00".Equals(거래구분))
                                        {
                                            // As on the sell side, only type "00" changes the
                                            // price, here with the buy spinner and true.
                                            매수가격 = hogaPrice.ApplyPercent(매수가격, buyHogaNumericUpDown.Value, true, 종목코드);
                                        }
                                    }

                                    // The buy is sent with 1 and the order name "주식주문", where the
                                    // sell calls use 2 and "매도주문".
                                    int result = openApi.SendOrder("주식주문", DISPLAY_NUM, 계좌번호, 1, 종목코드, 매수수량, 매수가격, 거래구분, "");
                                    if (result == 0)
                                    {
                                        // The counter moves forward only when the order is
                                        // accepted, so a failed buy keeps the same stage.
                                        잔고_분할매수횟수++;
                                        stockDataGridView["잔고_구분", i].Value = "분할매수";
                                        stockDataGridView["잔고_분할매수횟수", i].Value = 잔고_분할매수횟수.ToString();
                                        stockDataGridView["잔고_구분", i].Style.BackColor = Color.Yellow;
                                        insertAutoDataGridView("매수주문(" + checkRate + "%분할)", 종목코드, 종목명, 매수가격, 매수수량);
                                    }
                                    else
                                    {
                                        CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
                                        CommonFunction.WriteMessage(messagTextBox, "분할매수 매수주문이 실패하였습니다.");
                                        CommonFunction.WriteMessage(messagTextBox, "[분할매수 매수요청 실패][" + 종목코드 + "][" + 종목명 + "][" + result.ToString() + "]");

                                    }

                                    // The code is listed whether or not the order was accepted, so
                                    // this rule will not try it again on later ticks while it
                                    // stays listed.
                                    ItemInfo iteminfo = new ItemInfo(종목코드, 종목명);
                                    buyWaterItemList.Add(iteminfo);

                                    // saveOrder runs after every buy attempt that had at least one
                                    // share.
                                    saveOrder();
                                }
                            }
                        }

                        // 분할매수이익 (가격 변화 시마다 체크하여 바로바로 즉시 실행)
                        if (isTrading && 잔고_가능수량 > 0 && fireCheckBox.Checked)
                        {
                            // Split buy on a rising rate: unlike the falling-rate rule, it is not
                            // gated by the auto-buy box. It uses its own counter, 잔고_분할매수횟수이익, and
                            // its own list.
                            bool itemCheck = true;
                            double checkRate = 0d;
                            int waterCount = 0;

                            // Stage n needs its box checked and the counter at n−1, so the stages
                            // fire in order, one per tick.
                            if (fireCheckBox1.Checked && 잔고_분할매수횟수이익 == 0)
                            {
                                checkRate = (double)fireRateNumericUpDown1.Value;
                                waterCount = (int)fireCountNumericUpDown1.Value;
                                if (fireRadioButton1.Checked)
                                {
                                    // Percent mode again takes a truncated percentage of the
                                    // purchase amount as the money to spend.
                                    waterCount = (int)(잔고_매입금액 * ((int)firePercentNumericUpDown1.Value * 0.01m));
                                }
                            }
                            else if (fireCheckBox2.Checked && 잔고_분할매수횟수이익 == 1)
                            {
                                checkRate = (double)fireRateNumericUpDown2.Value;
                                waterCount = (int)fireCountNumericUpDown2.Value;
                                if (fireRadioButton1.Checked)
                                {
                                    waterCount = (int)(잔고_매입금액 * ((int)firePercentNumericUpDown2.Value * 0.01m));
                                }
                            }
                            else if (fireCheckBox3.Checked && 잔고_분할매수횟수이익 == 2)
                            {
                                checkRate = (double)fireRateNumericUpDown3.Value;
                                waterCount = (int)fireCountNumericUpDown3.Value;
                                if (fireRadioButton1.Checked)
                                {
                                    waterCount = (int)(잔고_매입금액 * ((int)firePercentNumericUpDown3.Value * 0.01m));
                                }
                            }
                            else if (fireCheckBox4.Checked && 잔고_분할매수횟수이익 == 3)
                            {
                                checkRate = (double)fireRateNumericUpDown4.Value;
                                waterCount = (int)fireCountNumericUpDown4.Value;
                                if (fireRadioButton1.Checked)
                                {
                                    waterCount = (int)(잔고_매입금액 * ((int)firePercentNumericUpDown4.Value * 0.01m));
                                }
                            }
                            else if (fireCheckBox5.Checked && 잔고_분할매수횟수이익 == 4)
                            {
                                checkRate = (double)fireRateNumericUpDown5.Value;
                                waterCount = (int)fireCountNumericUpDown5.Value;
                                if (fireRadioButton1.Checked)
                                {
                                    waterCount = (int)(잔고_매입금액 * ((int)firePercentNumericUpDown5.Value * 0.01m));
                                }
                            }

                            // buyFireItemList is separate from buyWaterItemList, so a code blocked
                            // for falling-rate buys can still be bought here.
                            for (int j = 0; j < buyFireItemList.Count; j++)
                            {
                                ItemInfo item = buyFireItemList[j];
                                if (종목코드.Equals(item.itemCode))
                                {
                                    itemCheck = false;
                                }
                            }

                            // The buy fires when the rate is at or above the stage rate. With no
                            // stage matched, checkRate is 0 but waterCount is also 0, so nothing
                            // is sent.
                            if (itemCheck && 잔고_수익률 >= checkRate && waterCount > 0 && isTrading)
                            {
                                string 계좌번호 = accountLabel.Text;
                                string 거래구분 = optionBuyComboBox.Text.Substring(0, 2);
                                decimal 매수가격 = data.현재가;
                                // Same share calculation as the other split buy: the amount
                                // divided by the tick price, truncated.
                                int 매수수량 = (int)(waterCount / data.현재가);

                                // 매수수량 1주 이상부터 매수 진행
                                if (매수수량 > 0)
                                {
                                    if (!"03".Equals(거래구분))     // 시장가는 제외
                                    {
                                        if ("00".Equals(거래구분))
                                        {
                                            매수가격 = hogaPrice.ApplyPercent(매수가격, buyHogaNumericUpDown.Value, true, 종목코드);
                                        }
                                    }

                                    int result = openApi.SendOrder("주식주문", DISPLAY_NUM, 계좌번호, 1, 종목코드, 매수수량, 매수가격, 거래구분, "");
                                    if (result == 0)
                                    {
                                        // Only an accepted order advances this counter and writes
                                        // it back to its grid cell.
                                        잔고_분할매수횟수이익++;
                                        stockDataGridView["잔고_구분", i].Value = "분할매수";
                                        stockDataGridView["잔고_분할매수횟수이익", i].Value = 잔고_분할매수횟수이익.ToString();
                                        stockDataGridView["잔고_구분", i].Style.BackColor = Color.Yellow;
                                        insertAutoDataGridView("매수주문(" + checkRate + "%분할)", 종목코드, 종목명, 매수가격, 매수수량);
                                    }
                                    else
                                    {
                                        CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
                                        CommonFunction.WriteMessage(messagTextBox, "분할매수 매수주문이 실패하였습니다.");
                                        CommonFunction.WriteMessage(messagTextBox, "[분할매수 매수요청 실패][" + 종목코드 + "][" + 종목명 + "][" + result.ToString() + "]");

                                    }

                                    // As with the falling-rate buy, the code is listed after any
                                    // attempt of at least one share, whatever the result, and the
                                    // state is then saved.
                                    ItemInfo iteminfo = new ItemInfo(종목코드, 종목명);
                                    buyFireItemList.Add(iteminfo);
                                    saveOrder();
                                }
                            }
                        }
                    }
                }
            });
        }
        #endregion
    }
}
