/*
 * Places buy and sell orders, reloads the account's holdings and unfilled orders into the form's
 * grids, and saves the per-stock order settings to disk and loads them back. buyOrder and
 * sellOrder send one order through openApi and, on success, log it and update the item lists or
 * the holdings grid. RefreshAccountAllAsync, run by account selection or the refresh button, calls
 * requestAccount and then requestAccount2, and a flag makes overlapping refreshes return at once.
 * requestAccount rebuilds stockDataGridView from the balance, merges in each code's settings from
 * Common.orderList and picks a price for each row, then calls saveOrder to write the grid back
 * into that list and the order file. loadOrder reads that file, while ReorderAllowed and
 * CancelAllowed check per-key cooldown timestamps.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace MiviVel
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Returns the SendOrder result, where 0 means the order was accepted; when nQty is zero or
        /// negative nothing is sent and 0 is returned.
        /// </summary>
        private int buyOrder(string orderType, string stockCode, decimal nowPrice, int nQty)
        {
            string itemName = openApi.GetMasterCodeName(stockCode);
            string AccNo = accountLabel.Text;

            decimal orderPrice = nowPrice;
            // The order type is the first two characters of the combo box text, so a text shorter
            // than two characters makes Substring throw ArgumentOutOfRangeException.
            string hogaType = optionBuyComboBox.Text.Substring(0, 2);

            int nRet = 0;
            if (nQty > 0)
            {
                // The condition holds only when hogaType is "00", and only then is the price
                // shifted by buyHogaNumericUpDown's percent; any other type sends nowPrice
                // unchanged.
                if (!"03".Equals(hogaType) && "00".Equals(hogaType))
                {
                    orderPrice = hogaPrice.ApplyPercent(orderPrice, buyHogaNumericUpDown.Value, true, stockCode);
                }
                // The fourth argument is 1 here and 2 in sellOrder, the only value that separates
                // the two order calls.
                nRet = openApi.SendOrder("주식주문", DISPLAY_NUM, AccNo, 1, stockCode, nQty, orderPrice, hogaType, "");
                // On success the order is logged to the auto grid and DAY_BUY_COUNT goes up,
                // though requestAccount later resets that count to the number of holdings;
                // removeBuyItemList runs before a new ItemInfo for the code is appended to
                // buyItemList.
                if (nRet == 0)
                {
                    insertAutoDataGridView(orderType, stockCode, itemName, orderPrice, nQty);
                    DAY_BUY_COUNT++;
                    removeBuyItemList(stockCode, itemName);
                    ItemInfo addition = new ItemInfo(stockCode, itemName);
                    buyItemList.Add(addition);
                }
                else
                {
                    CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
                    CommonFunction.WriteMessage(messagTextBox, "자동주문 매수주문이 실패하였습니다.");
                    CommonFunction.WriteMessage(messagTextBox, "[자동주문 매수요청 실패][" + stockCode + "][" + itemName + "][" + nRet.ToString() + "]");
                }
            }

            return nRet;
        }

        /// <summary>
        /// Follows buyOrder's steps with the sell combo, sellHogaNumericUpDown and the false flag
        /// to ApplyPercent, and returns 0 without sending when nQty is not positive.
        /// </summary>
        private int sellOrder(String orderType, String stockCode, decimal nowPrice, int nQty)
        {
            string itemName = openApi.GetMasterCodeName(stockCode);
            int nRet = 0;
            string AccNo = accountLabel.Text;
            decimal orderPrice = nowPrice;
            string hogaType = optionSellComboBox.Text.Substring(0, 2);

            if (nQty > 0)
            {
                if (!"03".Equals(hogaType) && "00".Equals(hogaType))
                {
                    orderPrice = hogaPrice.ApplyPercent(orderPrice, sellHogaNumericUpDown.Value, false, stockCode);
                }
                nRet = openApi.SendOrder("매도주문", DISPLAY_NUM, AccNo, 2, stockCode, nQty, orderPrice, hogaType, "");
                if (nRet == 0)
                {
                    // Lowers the available quantity only in the first holdings row whose code
                    // matches, so the grid shows the pending sell before the next refresh; with no
                    // matching row nothing changes. Example: "1,200" with nQty 200 is parsed as
                    // 1200 and written back as "1,000".
                    for (int i = 0; i < stockDataGridView.RowCount; i++)
                    {
                        if (stockDataGridView["잔고_종목코드", i].Value.ToString().Equals(stockCode))
                        {
                            int old = int.Parse(stockDataGridView["잔고_가능수량", i].Value.ToString().Replace(",", ""));
                            stockDataGridView["잔고_가능수량", i].Value = string.Format("{0:N0}", old - nQty);
                            break;
                        }
                    }
                    insertAutoDataGridView(orderType, stockCode, itemName, orderPrice, nQty);
                }
                else
                {
                    CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
                    CommonFunction.WriteMessage(messagTextBox, "자동주문 매도주문이 실패하였습니다.");
                    CommonFunction.WriteMessage(messagTextBox, "[자동주문 매도요청 실패][" + stockCode + "][" + itemName + "][" + nRet.ToString() + "]");
                }
            }

            return nRet;
        }
        private void blinkTimer_Tick(object sender, EventArgs e)
        {
            // Each tick flips the phase so the icons alternate between dim and bright; an icon is
            // left as it is while its condition is false.
            _blinkPhase = !_blinkPhase;
            if (Common.isLogin)
                connectionStatusLabel.Image = _blinkPhase ? _imgGreenDim : _imgGreen;
            if (_mangoState == "connected")
                mangoStatusLabel.Image = _blinkPhase ? _imgBlueDim : _imgBlue;
        }

        /// <summary>
        /// Both handlers await the same refresh, which catches every exception itself, so nothing
        /// escapes these async void methods.
        /// </summary>
        public async void account_SelectionChanged(object sender, EventArgs e) =>
            await RefreshAccountAllAsync();

        private async void requestAccount_Click(object sender, EventArgs e) =>
            await RefreshAccountAllAsync();

        /// <summary>
        /// The flag makes a call that arrives during a refresh return at once instead of waiting.
        /// The continuations resume on the UI thread, so the check and the set cannot interleave.
        /// _lastAccountRefresh records the start time, not the end.
        /// </summary>
        private async Task RefreshAccountAllAsync()
        {
            if (!Common.isLogin || string.IsNullOrEmpty(accountLabel.Text)) return;
            if (_refreshingAccount) return;

            _refreshingAccount = true;
            _lastAccountRefresh = DateTime.Now;
            try
            {
                await requestAccount();
                // A 500 ms pause separates the balance request from the unfilled-order request.
                await Task.Delay(500);
                await requestAccount2();
            }
            catch (Exception ex) { Console.WriteLine("[RefreshAccountAll] " + ex.Message); }
            finally { _refreshingAccount = false; }
        }

        /// <summary>
        /// Shows a warning box and returns when not logged in or when no account is chosen. After a
        /// non-null balance it rebuilds every holdings row, updates the totals and deposit labels,
        /// and then saves the settings.
        /// </summary>
        private async Task requestAccount()
        {
            if (!Common.isLogin)
            {
                using (var d = new CenterWinDialog(this)) { MessageBox.Show("먼저 한투 로그인 하시기 바랍니다.", "", MessageBoxButtons.OK, MessageBoxIcon.Warning); }
                return;
            }
            if (string.IsNullOrEmpty(accountLabel.Text))
            {
                using (var d = new CenterWinDialog(this)) { MessageBox.Show("계좌번호를 선택 하시기 바랍니다.", "", MessageBoxButtons.OK, MessageBoxIcon.Warning); }
                return;
            }

            // The exchange argument is always "NASD"; a null result leaves the grid, the labels
            // and isAccountFirst unchanged.
            var bal = await openApi.Rest.GetAccountBalance("NASD");
            if (bal != null)
            {
                string 계좌 = accountLabel.Text;
                decimal 총매입금액 = 0, 총평가금액 = 0, 총평가손익 = 0;
                stockDataGridView.Rows.Clear();

                var holdings = bal.output1 ?? new List<OverseasHolding>();
                // DAY_BUY_COUNT is reset to the number of holdings, and that number is shown in
                // the label.
                DAY_BUY_COUNT = holdings.Count;
                totalStockCountLabel.Text = DAY_BUY_COUNT + "";

                // 종목명/거래소 캐시 적재
                foreach (var h in holdings)
                {
                    if (!string.IsNullOrEmpty(h.ovrs_pdno) && !string.IsNullOrEmpty(h.ovrs_item_name))
                        openApi.Rest.SetCodeNameCache(h.ovrs_pdno.Trim(), h.ovrs_item_name.Trim());
                    if (!string.IsNullOrEmpty(h.ovrs_pdno))
                        openApi.Rest.SetCodeExchange(h.ovrs_pdno.Trim(), ExchangeMap.ToPriceExcd(h.ovrs_excg_cd));
                }

                // For each holding, the stored settings and price are merged and one grid row is
                // appended in the same order as the list.
                for (int i = 0; i < holdings.Count; i++)
                {
                    var h = holdings[i];
                    string 종목번호 = (h.ovrs_pdno ?? "").Trim();
                    string 종목명 = !string.IsNullOrEmpty(h.ovrs_item_name) ? h.ovrs_item_name.Trim() : openApi.GetMasterCodeName(종목번호);
                    decimal 평가손익금액 = KV.Dec(h.frcr_evlu_pfls_amt);
                    double 수익률 = KV.D(h.evlu_pfls_rt);
                    decimal 매입가 = KV.Dec(h.pchs_avg_pric);
                    decimal 현재가 = KV.Dec(h.now_pric2);
                    int 보유수량 = KV.I(h.ovrs_cblc_qty);
                    int 매매가능수량 = KV.I(h.ord_psbl_qty);
                    decimal 평가금액 = KV.Dec(h.ovrs_stck_evlu_amt);
                    decimal 매입금액 = KV.Dec(h.frcr_pchs_amt1);

                    decimal rp;
                    // A real-time price takes priority. Without one, the price API is tried. Its
                    // price is cached, so the next refresh skips the API call for this code. If
                    // that fails or returns 0, the balance's own price is kept for this refresh
                    // only, and the next refresh tries the API again.
                    if (_lastRealPrice.TryGetValue(종목번호, out rp) && rp > 0) 현재가 = rp;
                    else
                    {
                        // Any exception from the price call is swallowed and leaves got at 0, so
                        // the balance's own price is kept.
                        decimal got = 0;
                        try
                        {
                            // 폴백: 현재가 API
                            var px = await openApi.Rest.GetStockPrice(종목번호, ExchangeMap.ToPriceExcd(h.ovrs_excg_cd));
                            got = KV.Dec(px?["last"]?.ToString());
                        }
                        catch { }
                        현재가 = got > 0 ? got : 현재가;
                        if (got > 0) _lastRealPrice[종목번호] = 현재가;
                    }
                    // Valuation is recomputed from quantity times the chosen price, replacing the
                    // balance's figures. Example: 10 shares at 12.50 with 매입금액 100 gives 평가금액 125,
                    // 평가손익금액 25 and 수익률 25.00. A 매입금액 of 0 gives 수익률 0 instead of dividing by
                    // zero.
                    평가금액 = 보유수량 * 현재가;
                    평가손익금액 = 평가금액 - 매입금액;
                    수익률 = 매입금액 > 0 ? (double)((평가손익금액 / 매입금액) * 100m) : 0;
                    총매입금액 += 매입금액; 총평가금액 += 평가금액; 총평가손익 += 평가손익금액;

                    // Fees and taxes are never computed here and are always shown as 0.
                    decimal 주문수수료 = 0, 매도거래세 = 0;
                    string 구분 = "신규매수"; string 목표수익율 = "0", 스탑기준율 = "0", 목표수익율손실 = "0", 스탑기준율손실 = "0";
                    string 매도보류 = "", 강제청산 = ""; bool 매도제외 = false; string 분할매수횟수 = "0", 분할매수횟수이익 = "0", 트레이딩뷰매수횟수 = "0", 분할매도횟수손실 = "0", 분할매도횟수 = "0";
                    // Any entry with an empty 계좌 is given the current account, so entries without
                    // an account match this account from now on; this loop repeats for every
                    // holding.
                    for (int k = 0; k < Common.orderList.Count; k++) { var tgt = Common.orderList[k]; if (string.IsNullOrEmpty(tgt.계좌)) tgt.계좌 = 계좌; }
                    // Find returns the first entry matching both code and account; with none, the
                    // defaults above stay.
                    var dm = Common.orderList.Find(o => o.종목코드 == 종목번호 && o.계좌 == 계좌);
                    if (dm != null)
                    {
                        구분 = dm.구분; 분할매수횟수 = dm.분할매수횟수; 트레이딩뷰매수횟수 = dm.트레이딩뷰매수횟수; 분할매도횟수손실 = dm.분할매도횟수손실; 분할매도횟수 = dm.분할매도횟수; 목표수익율 = dm.목표수익율; 스탑기준율 = dm.스탑기준율; 목표수익율손실 = dm.목표수익율손실; 스탑기준율손실 = dm.스탑기준율손실;
                        매도보류 = dm.매도보류; 강제청산 = dm.강제청산; 매도제외 = dm.매도제외;
                        분할매수횟수이익 = dm.분할매수횟수이익;
                    }

                    // On the first load both columns are "-". Afterwards an empty value becomes
                    // the current time plus the control's minutes if its checkbox is checked, or
                    // "-" otherwise. Example: a delay of 30 at 10:00:00 gives a time of 10:30:00
                    // in yyyy-MM-dd HH:mm:ss form.
                    if (!isAccountFirst)
                    {
                        if (string.IsNullOrEmpty(매도보류)) 매도보류 = delaySellCheckBox.Checked ? DateTime.Now.AddMinutes((double)delaySellNumericUpDown.Value).ToString("yyyy-MM-dd HH:mm:ss") : "-";
                        if (string.IsNullOrEmpty(강제청산)) 강제청산 = timeSellCheckBox.Checked ? DateTime.Now.AddMinutes((double)timeSellNumericUpDown.Value).ToString("yyyy-MM-dd HH:mm:ss") : "-";
                    }
                    else { 매도보류 = "-"; 강제청산 = "-"; }

                    // The count is read before Add, so nRow is the index of the row just added.
                    int nRow = stockDataGridView.Rows.Count;
                    stockDataGridView.Rows.Add();
                    stockDataGridView["잔고_구분", nRow].Value = 구분; stockDataGridView["잔고_종목명", nRow].Value = 종목명;
                    
                    stockDataGridView["잔고_수익률", nRow].Value = string.Format("{0:F2}", 수익률);
                    stockDataGridView["잔고_목표수익율", nRow].Value = 목표수익율; stockDataGridView["잔고_스탑기준율", nRow].Value = 스탑기준율;
                    stockDataGridView["잔고_목표수익율손실", nRow].Value = 목표수익율손실; stockDataGridView["잔고_스탑기준율손실", nRow].Value = 스탑기준율손실;
                    stockDataGridView["잔고_현재가", nRow].Value = KV.FmtPrice(현재가);
                    stockDataGridView["잔고_매입가", nRow].Value = KV.FmtPrice(매입가);
                    stockDataGridView["잔고_보유수량", nRow].Value = string.Format("{0:N0}", 보유수량);
                    stockDataGridView["잔고_가능수량", nRow].Value = string.Format("{0:N0}", 매매가능수량);
                    stockDataGridView["잔고_종목코드", nRow].Value = 종목번호;
                    stockDataGridView["잔고_평가손익", nRow].Value = KV.FmtPrice(평가손익금액);
                    stockDataGridView["잔고_매도", nRow].Value = "전체매도"; stockDataGridView["잔고_절반매도", nRow].Value = "절반매도";
                    stockDataGridView["잔고_평가금액", nRow].Value = KV.FmtPrice(평가금액);
                    stockDataGridView["잔고_매입금액", nRow].Value = KV.FmtPrice(매입금액);
                    stockDataGridView["잔고_수수료합", nRow].Value = KV.FmtPrice(주문수수료); stockDataGridView["잔고_세금", nRow].Value = KV.FmtPrice(매도거래세);
                    stockDataGridView["잔고_매도보류", nRow].Value = 매도보류; stockDataGridView["잔고_강제청산", nRow].Value = 강제청산;
                    stockDataGridView["잔고_매도제외", nRow].Value = 매도제외; stockDataGridView["잔고_트레이딩뷰매수횟수", nRow].Value = 트레이딩뷰매수횟수;
                    stockDataGridView["잔고_분할매도횟수", nRow].Value = 분할매도횟수; stockDataGridView["잔고_분할매수횟수이익", nRow].Value = 분할매수횟수이익;
                    stockDataGridView["잔고_분할매도횟수손실", nRow].Value = 분할매도횟수손실; stockDataGridView["잔고_분할매수횟수", nRow].Value = 분할매수횟수;
                    // Positive values are red and negative values blue; zero keeps the default
                    // color.
                    if (평가손익금액 > 0) stockDataGridView["잔고_평가손익", nRow].Style.ForeColor = Color.Red;
                    else if (평가손익금액 < 0) stockDataGridView["잔고_평가손익", nRow].Style.ForeColor = Color.Blue;
                    if (수익률 > 0d) stockDataGridView["잔고_수익률", nRow].Style.ForeColor = Color.Red;
                    else if (수익률 < 0d) stockDataGridView["잔고_수익률", nRow].Style.ForeColor = Color.Blue;

                    // The background color of 구분 marks the row's mode, with white for any value
                    // not listed.
                    if (구분.Equals("트레일링")) stockDataGridView["잔고_구분", nRow].Style.BackColor = Color.LightGray;
                    else if (구분.Equals("분할매수")) stockDataGridView["잔고_구분", nRow].Style.BackColor = Color.Yellow;
                    else if (구분.Equals("분할익절") || 구분.Equals("분할손절")) stockDataGridView["잔고_구분", nRow].Style.BackColor = Color.Aqua;
                    else stockDataGridView["잔고_구분", nRow].Style.BackColor = Color.White;

                    // Each of the three lists loses at most one entry with this code, searching
                    // from the end. With reBuyCheckBox unchecked, removeBuyItemList is also called
                    // for the code.
                    for (int j = buyWaterItemList.Count - 1; j >= 0; j--) if (종목번호.Equals(buyWaterItemList[j].itemCode)) { buyWaterItemList.RemoveAt(j); break; }
                    for (int j = buyFireItemList.Count - 1; j >= 0; j--) if (종목번호.Equals(buyFireItemList[j].itemCode)) { buyFireItemList.RemoveAt(j); break; }
                    for (int j = divideLossItemList.Count - 1; j >= 0; j--) if (종목번호.Equals(divideLossItemList[j].itemCode)) { divideLossItemList.RemoveAt(j); break; }
                    if (!reBuyCheckBox.Checked) removeBuyItemList(종목번호, 종목명);
                }
                amountLabel1.Text = KV.FmtPrice(총매입금액); amountLabel2.Text = KV.FmtPrice(총평가금액);
                amountLabel3.Text = KV.FmtPrice(총평가손익);
                // The total return rate uses the same formula as each row and is 0 when the total
                // cost is 0.
                amountLabel5.Text = string.Format("{0:F2}", 총매입금액 > 0 ? (double)((총평가손익 / 총매입금액) * 100m) : 0);

                {
                    // The deposit is the first output2 entry whose trimmed, upper-cased currency
                    // is USD. If there is none, or the result is null, the previous _lastDeposit
                    // is shown again.
                    var pb = await openApi.Rest.GetPresentBalance();
                    if (pb != null && pb.output2 != null)
                        foreach (var c in pb.output2) if ((c.crcy_cd ?? "").Trim().ToUpper() == "USD") { _lastDeposit = KV.Dec(c.frcr_dncl_amt_2); break; }
                    amountLabel4.Text = KV.FmtPrice(_lastDeposit);
                }
                // saveOrder must run after the rows are built because it reads the grid, and
                // isAccountFirst is cleared only after a non-null balance has been loaded.
                searchRealStock();

                isAccountFirst = false;
                saveOrder();
                setOnceAmount();
            }
        }

        /// <summary>
        /// Returns false while fewer than cooldownSec seconds have passed since the code's recorded
        /// reorder time, and true when there is no record. It never records a time, so callers must
        /// update _lastReorderTime. Example: with a cooldown of 5 and a last reorder 3 s ago, it
        /// returns false.
        /// </summary>
        private bool ReorderAllowed(string code, double cooldownSec)
        {
            DateTime last;
            if (_lastReorderTime.TryGetValue(code, out last))
                if ((DateTime.Now - last).TotalSeconds < cooldownSec) return false;
            return true;
        }

        private bool CancelAllowed(string orderNo, double cooldownSec)
        {
            // A cooldown below 1 is raised to 1.0 second, so 0.2 behaves as 1.0; like
            // ReorderAllowed, it never writes _cancelRequested.
            double sec = cooldownSec < 1 ? 1.0 : cooldownSec; // 취소는 최소 1초 (무한 재시도 방지)
            DateTime last;
            if (_cancelRequested.TryGetValue(orderNo, out last))
                if ((DateTime.Now - last).TotalSeconds < sec) return false;
            return true;
        }

        private async Task requestAccount2()
        {
            // Returns without any message when not logged in or no account is shown, unlike
            // requestAccount.
            if (!Common.isLogin || string.IsNullOrEmpty(accountLabel.Text)) return;
            var nc = await openApi.Rest.GetUnfilledOrders("NASD");
            if (nc != null)
            {
                // The grid is cleared first, so row index i matches order index i in the cells
                // below.
                outstandingDataGridView.Rows.Clear();
                var orders = nc.output ?? new List<OverseasNccsItem>();
                for (int i = 0; i < orders.Count; i++)
                {
                    var r = orders[i];
                    string code = (r.pdno ?? "").Trim();
                    string name = !string.IsNullOrEmpty(r.prdt_name) ? r.prdt_name.Trim() : openApi.GetMasterCodeName(code);
                    // Only orders with both a code and an exchange cache the exchange, and they
                    // subscribe to real-time prices only while the socket is connected;
                    // subscriptions are awaited one at a time.
                    if (!string.IsNullOrEmpty(code) && !string.IsNullOrEmpty(r.ovrs_excg_cd))
                    {
                        string px = ExchangeMap.ToPriceExcd(r.ovrs_excg_cd);
                        openApi.Rest.SetCodeExchange(code, px);
                        if (openApi.Ws != null && openApi.Ws.IsConnected) await openApi.Ws.SubscribeRealPrice(code, px);
                    }
                    outstandingDataGridView.Rows.Add();
                    outstandingDataGridView["미체결_주문번호", i].Value = (r.odno ?? "").Trim();
                    outstandingDataGridView["미체결_종목코드", i].Value = code;
                    outstandingDataGridView["미체결_종목명", i].Value = name;
                    outstandingDataGridView["미체결_주문수량", i].Value = string.Format("{0:N0}", KV.I(r.ft_ord_qty));
                    outstandingDataGridView["미체결_주문가격", i].Value = KV.FmtPrice(KV.Dec(r.ft_ord_unpr3));
                    outstandingDataGridView["미체결_미체결수량", i].Value = string.Format("{0:N0}", KV.I(r.nccs_qty));
                    outstandingDataGridView["미체결_주문구분", i].Value = (r.sll_buy_dvsn_cd_name ?? "").Trim();
                    outstandingDataGridView["미체결_시간", i].Value = (r.ord_tmd ?? "").Trim();
                    // The current-price cell is left blank when the row is built.
                    outstandingDataGridView["미체결_현재가", i].Value = "";
                    outstandingDataGridView["미체결_주문취소", i].Value = "주문취소";
                }
            }
        }

        /// <summary>
        /// Replaces every Common.orderList entry for the current account with one entry per
        /// holdings row and then writes the whole list, including other accounts' entries, as JSON.
        /// The cells read with a plain ToString must hold values, as requestAccount fills all of
        /// them.
        /// </summary>
        private void saveOrder()
        {
            Console.WriteLine("[saveOrder][START]");
            string account = accountLabel.Text;
            for (int i = Common.orderList.Count - 1; i >= 0; i--)
                if (account.Equals(Common.orderList[i].계좌)) Common.orderList.RemoveAt(i);
            for (int i = 0; i < stockDataGridView.RowCount; i++)
            {
                string gubun = stockDataGridView["잔고_구분", i].Value.ToString(); string stockCode = stockDataGridView["잔고_종목코드", i].Value.ToString();
                string depCnt = stockDataGridView["잔고_분할매수횟수", i].Value.ToString(); string tar = stockDataGridView["잔고_목표수익율", i].Value.ToString();
                string stop = stockDataGridView["잔고_스탑기준율", i].Value.ToString(); string quantity = stockDataGridView["잔고_보유수량", i].Value?.ToString() ?? "";
                string holdUntil = stockDataGridView["잔고_매도보류", i].Value?.ToString() ?? ""; string liquidateAt = stockDataGridView["잔고_강제청산", i].Value?.ToString() ?? "";
                bool bLock = Convert.ToBoolean(stockDataGridView["잔고_매도제외", i].Value); string splitTar = stockDataGridView["잔고_분할매수횟수이익", i].Value.ToString();
                // Thousands separators written by {0:N0} are stripped before the quantity is
                // stored.
                if (!string.IsNullOrEmpty(quantity)) quantity = quantity.Replace(",", "");
                string tvCnt = stockDataGridView["잔고_트레이딩뷰매수횟수", i].Value.ToString(); string divLc = stockDataGridView["잔고_분할매도횟수손실", i].Value.ToString(); string divSellCnt = stockDataGridView["잔고_분할매도횟수", i].Value.ToString(); string tarLc = stockDataGridView["잔고_목표수익율손실", i].Value.ToString(); string stopLc = stockDataGridView["잔고_스탑기준율손실", i].Value.ToString(); var order = new OrderModel(account, gubun, stockCode, depCnt, tar, stop, quantity, holdUntil, liquidateAt, bLock, splitTar, tvCnt, divLc, divSellCnt, tarLc, stopLc);
                Common.orderList.Add(order);
            }
            string text = JsonConvert.SerializeObject(Common.orderList); CommonFunction.WriteFile(Constants.ORDER_FILE_PATH, text);
            Console.WriteLine("[saveOrder][END]");
        }

        private void loadOrder()
        {
            // An empty or missing file leaves Common.orderList as it is; otherwise the list is
            // replaced with the file's entries.
            string text = CommonFunction.ReadFile(Constants.ORDER_FILE_PATH);
            if (string.IsNullOrEmpty(text)) return;
            Common.orderList.Clear(); OrderModel[] items = JsonConvert.DeserializeObject<OrderModel[]>(text);
            // The hold and liquidation times are reset to "-", so saved times are not carried over
            // after loading.
            foreach(var o in items) { o.매도보류 = "-"; o.강제청산 = "-"; }
            Common.orderList.AddRange(items);
        }

        private void saveButton_Click(object sender, EventArgs e) => saveConfig();
    }
}
