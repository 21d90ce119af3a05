/*
 * Handles the main form's user-interface events and its background HTTP requests. The order
 * handlers read stock code, quantity and price directly from the balance and unfilled-order grids,
 * send each order through openApi.SendOrder, log the outcome to the message box and record
 * successes with insertAutoDataGridView. The key text boxes also carry state: while a box is
 * read-only it shows only a masked value and the real key sits in a private field, so every reader
 * copies from a box only while it is editable. The approval-key requests deserialize the server
 * reply into the shared USER_MEMBER field, and its result code decides whether the trading buttons
 * and isTrading are enabled or cleared.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Http;
using System.Windows.Forms;

namespace MiviVel
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Cancels one unfilled order when its cancel button cell is clicked. A negative row index
        /// is the header row, and clicks in any other column are ignored. The cancel is recorded, a
        /// buy is removed from the buy list and the grid row is deleted only after SendOrder
        /// returns 0. On failure the row stays in place, so the user can try again.
        /// </summary>
        private void outstandingDataGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // 미체결 주문취소 버튼: 그 주문만 미체결수량 전부 취소
            if (e.RowIndex < 0 || outstandingDataGridView.Columns[e.ColumnIndex].Name != "미체결_주문취소") return;
            int i = e.RowIndex;
            // The side is found by substring, so any order kind whose text contains "매수" counts as
            // a buy and everything else counts as a sell. The same flag chooses between the
            // SendOrder codes 3 and 4 below.
            bool isBuy = outstandingDataGridView["미체결_주문구분", i].Value.ToString().Contains("매수");
            string gubun = isBuy ? "매수" : "매도";
            string stockCode = outstandingDataGridView["미체결_종목코드", i].Value.ToString();
            string stockName = outstandingDataGridView["미체결_종목명", i].Value.ToString();
            // Thousands separators are stripped before parsing, so "1,200" becomes 1200.
            int stockQty = int.Parse(outstandingDataGridView["미체결_미체결수량", i].Value.ToString().Replace(",", ""));
            // The order price is used only for the history entry; the cancel request itself passes
            // 0m as the price.
            decimal limitPrice = KV.Dec(outstandingDataGridView["미체결_주문가격", i].Value.ToString());
            string orgOrderNo = outstandingDataGridView["미체결_주문번호", i].Value.ToString();
            // The whole unfilled quantity shown in the grid is cancelled at once, and the original
            // order number tells the request which order to cancel.
            int returnCode = openApi.SendOrder("주식주문", DISPLAY_NUM, accountLabel.Text, isBuy ? 3 : 4, stockCode, stockQty, 0m, "00", orgOrderNo);
            CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
            CommonFunction.WriteMessage(messagTextBox, gubun + "주문 취소가 " + (returnCode == 0 ? "성공하였습니다..." : "실패하였습니다..."));
            CommonFunction.WriteMessage(messagTextBox, "[" + gubun + "취소요청][" + stockCode + "][" + stockName + "]");
            if (returnCode != 0) return;
            insertAutoDataGridView(gubun + "취소", stockCode, stockName, limitPrice, stockQty);
            if (isBuy) removeBuyItemList(stockCode, stockName);
            // Deleting by the saved index is valid because none of the steps above changes the
            // grid's rows.
            outstandingDataGridView.Rows.RemoveAt(i);
        }

        private void groupBox1_Enter(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Handles the two sell buttons and the exclusion checkbox in the balance grid. Clicks on
        /// the header row (index -1) are dropped.
        /// </summary>
        private void stockDataGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0) return;
            string column = stockDataGridView.Columns[e.ColumnIndex].Name;
            if (column == "잔고_매도" || column == "잔고_절반매도")
            {
                // 그 종목만 매도가능수량 전부(전체매도) 또는 절반(절반매도)을 현재가로 매도
                string stockCode = stockDataGridView["잔고_종목코드", e.RowIndex].Value.ToString();
                // Half sell uses integer division, so 7 sellable shares give an order for 3 and 1
                // share gives 0. Full sell passes every sellable share. Both orders use the
                // current price shown in the grid.
                int canSaleQty = int.Parse(stockDataGridView["잔고_가능수량", e.RowIndex].Value.ToString().Replace(",", ""));
                decimal nowPrice = KV.Dec(stockDataGridView["잔고_현재가", e.RowIndex].Value.ToString());
                if (column == "잔고_매도") sellOrder("매도주문(전체매도)", stockCode, nowPrice, canSaleQty);
                else sellOrder("매도주문(절반매도)", stockCode, nowPrice, canSaleQty / 2);
            }
            else if (column == "잔고_매도제외")
            {
                // 체크 값을 바로 반영하고 주문상태에 저장해야 다음 잔고조회 후에도 유지된다.
                stockDataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
                saveOrder();
            }
        }

        /// <summary>
        /// Clears the remembered bought-stock list together with the condition-view and auto-trade
        /// history grids. As the logged message states, stocks that enter a condition after this
        /// are bought again.
        /// </summary>
        private void buyResetButton_Click(object sender, EventArgs e)
        {
            buyItemList.Clear();
            tradingViewGridView.Rows.Clear();
            autoDataGridView.Rows.Clear();
            CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
            CommonFunction.WriteMessage(messagTextBox, "자동매수/매도 한 종목이 리셋 되었습니다.");
            CommonFunction.WriteMessage(messagTextBox, "매수조건식 목록과 매도조건식 목록과 자동매매 내역이 리셋 되었습니다.");
            CommonFunction.WriteMessage(messagTextBox, "이제부터 종목 편입시 재매수 됩니다.");
        }

        private void autoStartCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // The first CheckedChanged after isFirstAuto is set is swallowed, so it neither logs
            // nor saves the configuration. Every later change, whether checked or unchecked, ends
            // in saveConfig.
            if (isFirstAuto)
            { isFirstAuto = false; return; }

            if (autoStartCheckBox.Checked)
            {
                CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
                CommonFunction.WriteMessage(messagTextBox, "자동시작 설정이 완료 되었습니다.");
                CommonFunction.WriteMessage(messagTextBox, "시스템 시작시 자동으로 매매를 시작합니다.");
            }
            saveConfig();
        }

        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            //프로그램 종료        
            Console.WriteLine("윈도우 닫아요:");
        }

        /// <summary>
        /// Selecting the first or second tab refreshes account data, each tab through its own
        /// request method. Selecting any other tab only writes its index to the console.
        /// </summary>
        private void tabControl1_Selected(object sender, TabControlEventArgs e)
        {
            Console.WriteLine("인덱스 클릭:" + e.TabPageIndex.ToString());
            if(e.TabPageIndex == 0)
            {
                requestAccount();
            }
            if (e.TabPageIndex == 1)
            {
                requestAccount2();
            }
        }

        /// <summary>
        /// CenterWinDialog keeps the confirmation dialog centered on this form for the lifetime of
        /// the using block. Application.MessageLoop is true when this thread runs a message loop,
        /// and that value chooses between Application.Exit and Environment.Exit.
        /// </summary>
        private void exitButton_Click(object sender, EventArgs e)
        {
            using (new CenterWinDialog(this)) {
                if (MessageBox.Show("자동매매 프로그램을 종료하시겠습니까?", "프로그램 종료",  MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    //프로그램 종료        
                    Console.WriteLine("종료버튼클릭:");
                    if (Application.MessageLoop)
                    {
                        // WinForms app
                        Application.Exit();
                    }
                    else
                    {
                        // Console app
                        System.Environment.Exit(1);
                    }

                    sendTelegramMessage("자동매매 프로그램이 종료되었습니다.");
                }
            }
        }



        /// <summary>
        /// Fills the buy-time pickers with the US regular session, 09:30 to 16:00 New York time,
        /// converted to Korean time. Because the catch block is empty, the defaults of 22:30 and
        /// 06:00 remain whenever the time zone lookup or the conversion throws.
        /// </summary>
        private void ApplyUsRegularSessionTime()
        {
            // 한국 시간으로 보여줌 (빠른 설정: 정규장 = ET 09:30~16:00)
            int startHour = 22, startMin = 30;
            int endHour = 6, endMin = 0;
            try
            {
                // Today's local date is used as the New York date, and the daylight-saving rule
                // for that date sets the offset. For example, in summer (UTC-4 against UTC+9)
                // 09:30 becomes 22:30 and 16:00 becomes 05:00. In winter (UTC-5) they become 23:30
                // and 06:00.
                DateTime todayEt = DateTime.Today;
                // The Unspecified kind makes ConvertTimeBySystemTimeZoneId read the value as a
                // time in the source zone rather than as local or UTC time.
                DateTime etOpen = DateTime.SpecifyKind(todayEt.AddHours(9).AddMinutes(30), DateTimeKind.Unspecified);
                DateTime etClose = DateTime.SpecifyKind(todayEt.AddHours(16), DateTimeKind.Unspecified);
                // Windows는 Windows 시간대 이름, Mono(리눅스)는 IANA 시간대 이름만 찾는다.
                bool win = Environment.OSVersion.Platform == PlatformID.Win32NT;
                string etId = win ? "Eastern Standard Time" : "America/New_York", kstId = win ? "Korea Standard Time" : "Asia/Seoul";
                DateTime kstOpen = TimeZoneInfo.ConvertTimeBySystemTimeZoneId(etOpen, etId, kstId);
                DateTime kstClose = TimeZoneInfo.ConvertTimeBySystemTimeZoneId(etClose, etId, kstId);
                startHour = kstOpen.Hour;
                startMin = kstOpen.Minute;
                endHour = kstClose.Hour;
                endMin = kstClose.Minute;
            }
            catch { }
            // Only the hour and minute come from the conversion, and the date part is a constant.
            // The end time is numerically earlier than the start because the session crosses
            // midnight in Korean time.
            buyTimePicker1.Value = new DateTime(2010, 1, 1, startHour, startMin, 0);
            buyTimePicker2.Value = new DateTime(2010, 1, 1, endHour, endMin, 0);
        }

        /// <summary>
        /// Checking the box applies the session times and locks both pickers. Unchecking unlocks
        /// them but keeps whatever times they currently hold.
        /// </summary>
        private void buyTimeCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (buyTimeCheckBox.Checked)
            {
                ApplyUsRegularSessionTime();
                buyTimePicker1.Enabled = false;
                buyTimePicker2.Enabled = false;
            }
            else
            {
                buyTimePicker1.Enabled = true;
                buyTimePicker2.Enabled = true;
            }
        }

        private void divideCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            setAllDisplay();
        }

        /// <summary>
        /// Sends a message through the Telegram Bot API sendMessage method, with the current local
        /// time added in front. Because the method is async void, callers cannot await it or
        /// observe its result; it returns at the first await, and every failure shows up only as a
        /// line in the message box. Nothing is sent unless the Telegram checkbox is checked and
        /// both _tokenValue and _chatIdValue are non-empty.
        /// </summary>
        private async void sendTelegramMessage(string message)
        {
            try {
                // 현재 시간을 문자열로 표현 (예: 2023-04-08 12:49:52)
                string currentTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                // 메시지 앞부분에 현재 일시 추가
                message = $"[{currentTime}]\n{message}";

                if (this.telegramCheckBox.Checked)
                {
                    if (!string.IsNullOrEmpty(_tokenValue) && !string.IsNullOrEmpty(_chatIdValue))
                    {
                        var postData = new List<KeyValuePair<string, string>>();
                        postData.Add(new KeyValuePair<string, string>("chat_id", _chatIdValue));
                        postData.Add(new KeyValuePair<string, string>("text", message));
                        // Form URL encoding escapes the text, so the newline after the timestamp
                        // and any Korean text reach the server intact.
                        var content = new FormUrlEncodedContent(postData);
                        // The bot token is part of the URL path, in the form
                        // base/bot<token>/sendMessage.
                        var url = $"{Constants.TELEGRAM_URL}/bot{_tokenValue}/sendMessage";
                        using (var client = new System.Net.Http.HttpClient())
                        {
                            // A timeout or connection failure throws out of PostAsync and is
                            // handled by the outer catch. Problems while reading or parsing the
                            // reply are handled by the inner catch.
                            client.Timeout = TimeSpan.FromSeconds(5); // 타임아웃 5초 설정
                            using (var response = await client.PostAsync(url, content))
                            {
                                using (HttpContent c = response.Content)
                                {
                                    try
                                    {
                                        string resultData = await c.ReadAsStringAsync();
                                        SystemInfo systemInfo = new SystemInfo(resultData);
                                        // Success means SystemInfo.ok equals the exact string
                                        // "True"; any other value is logged as a failed send.
                                        if (!"True".Equals(systemInfo.ok))
                                        {
                                            CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
                                            CommonFunction.WriteMessage(messagTextBox, "텔레그램 메시지 전송에 실패하였습니다.");
                                        }
                                    }
                                    catch (Exception ex1)
                                    {
                                        CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
                                        CommonFunction.WriteMessage(messagTextBox, String.Format("텔레그램 전송중 오류가 발생하였습니다.\r\n[{0}]", ex1.Message));
                                    }
                                }
                            }
                        }

                    }
                }
            } catch(Exception ex) {
                CommonFunction.WriteMessage(messagTextBox, String.Format("텔레그램 전송중 오류가 발생하였습니다.\r\n[{0}]", ex.Message));
            }
        }

        private void waterCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            setAllDisplay();
        }

        private void label18_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Opens the online manual in the default browser. On Windows, UseShellExecute = true lets
        /// Process.Start open a URL instead of looking for an executable with that name.
        /// </summary>
        private void manualButton_Click(object sender, EventArgs e)
        {
            string manualUrl = "https://wikidocs.net/book/19649";
            // Mono(리눅스)은 URL을 셸 실행으로 열지 못하므로 시스템 브라우저를 xdg-open으로 연다.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                Process.Start(new ProcessStartInfo { FileName = manualUrl, UseShellExecute = true });
            else
                Process.Start("xdg-open", manualUrl);
            return;
        }

        // 인증키 입력란 마스킹: 실제 값은 변수에 보관, 텍스트박스에는 마스킹 값만 표시
        private void ApplyKeyMask(TextBox tb, Button btn, string value, bool visible, int showStart = 0, int showEnd = 0)
        {
            // A key that is shown, or a key that is empty, leaves the box editable. An empty key
            // is never masked, so the user can type a new one straight away. The button text is
            // the only record of the current mode: "숨기기" means the value is shown and "보기" means
            // it is masked. The click handlers below read that text back to decide the next mode.
            if (visible || string.IsNullOrEmpty(value))
            {
                tb.ReadOnly = false;
                tb.Text = visible ? value : "";
                tb.ForeColor = System.Drawing.SystemColors.WindowText;
                btn.Text = "숨기기";
            }
            else
            {
                // ReadOnly marks a box as holding the mask, which is why every reader copies box
                // text into a field only when ReadOnly is false. The grey color is only a visual
                // cue.
                tb.ReadOnly = true;
                tb.Text = CommonFunction.GetMaskedValue(value, showStart, showEnd);
                tb.ForeColor = System.Drawing.Color.Gray;
                btn.Text = "보기";
            }
        }

        // 현재 화면에 표기된 값을 변수로 동기화 (다른 탭/기능에서 값이 필요할 때 사용)
        private void SyncVisibleKeyValues()
        {
            // Copying a read-only box would overwrite the real key with its masked text. For an
            // editable box the box itself is authoritative, because the user may have just typed
            // into it.
            if (!approveKeyTextBox.ReadOnly) _approveKeyValue = approveKeyTextBox.Text;
            if (!apiKeyTextBox.ReadOnly) _apiKeyValue = apiKeyTextBox.Text;
            if (!secretKeyTextBox.ReadOnly) _secretKeyValue = secretKeyTextBox.Text;
            if (!telegramTokenTextBox.ReadOnly) _tokenValue = telegramTokenTextBox.Text;
            if (!telegramChatIdTextBox.ReadOnly) _chatIdValue = telegramChatIdTextBox.Text;
        }

        /// <summary>
        /// Each view button first captures any edit made while the key was visible, then flips the
        /// mode; toShow is true when the button reads anything other than "숨기기". The last two
        /// arguments differ per key: 3 and 0 here, 8 and 0 for the API key, 0 and 0 for the secret
        /// key, 10 and 0 for the token, and 0 and 4 for the chat ID. GetMaskedValue turns them into
        /// the masked text.
        /// </summary>
        private void btnViewApproveKey_Click(object sender, EventArgs e)
        {
            if (!approveKeyTextBox.ReadOnly) _approveKeyValue = approveKeyTextBox.Text;
            bool toShow = btnViewApproveKey.Text != "숨기기";
            ApplyKeyMask(approveKeyTextBox, btnViewApproveKey, _approveKeyValue, toShow, 3, 0);
        }

        private void btnViewApiKey_Click(object sender, EventArgs e)
        {
            if (!apiKeyTextBox.ReadOnly) _apiKeyValue = apiKeyTextBox.Text;
            bool toShow = btnViewApiKey.Text != "숨기기";
            ApplyKeyMask(apiKeyTextBox, btnViewApiKey, _apiKeyValue, toShow, 8, 0);
        }

        private void btnViewSecretKey_Click(object sender, EventArgs e)
        {
            if (!secretKeyTextBox.ReadOnly) _secretKeyValue = secretKeyTextBox.Text;
            bool toShow = btnViewSecretKey.Text != "숨기기";
            // 보안: 비공개키는 앞자리도 공개하지 않고 길이만 **** 느낌으로 유지
            ApplyKeyMask(secretKeyTextBox, btnViewSecretKey, _secretKeyValue, toShow, 0, 0);
        }

        private void btnViewToken_Click(object sender, EventArgs e)
        {
            if (!telegramTokenTextBox.ReadOnly) _tokenValue = telegramTokenTextBox.Text;
            bool toShow = btnViewToken.Text != "숨기기";
            ApplyKeyMask(telegramTokenTextBox, btnViewToken, _tokenValue, toShow, 10, 0);
        }

        private void btnViewChatId_Click(object sender, EventArgs e)
        {
            if (!telegramChatIdTextBox.ReadOnly) _chatIdValue = telegramChatIdTextBox.Text;
            bool toShow = btnViewChatId.Text != "숨기기";
            ApplyKeyMask(telegramChatIdTextBox, btnViewChatId, _chatIdValue, toShow, 0, 4);
        }

        /// <summary>
        /// Restarts an external scheduler program. If a process with the looked-up name is running,
        /// it is force-killed by image name with taskkill /F, and a one-second pause gives it time
        /// to exit before a fresh copy is started from the program directory. Any failure,
        /// including a missing executable, shows an error dialog instead of throwing.
        /// </summary>
        private void MangoScheduleMenuItem_Click(object sender, EventArgs e)
        {
            //망고스케줄 종료
            try
            {
                Process[] process = Process.GetProcessesByName("MangoSchedule");

                if (process.Length != 0)
                {
                    Process.Start("taskkill", "/F /IM " + Constants.MANGO_SCHEDULE_PROGRAM_NAME);
                    System.Threading.Thread.Sleep(1000);
                }

                //망고스케줄 시작
                Process.Start(m_programDirectory + @"\" + Constants.MANGO_SCHEDULE_PROGRAM_NAME);
            }
            catch (Exception ex)
            {
                using (new CenterWinDialog(this)) {
                    MessageBox.Show("망고스케줄 프로그램을 시작 하실 수 없습니다.\n" + ex.Message,  "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

        }

        /// <summary>
        /// Sells every non-excluded row of the balance grid, one order per row. With sellType
        /// "전체종목매도", each quantity is scaled by the percentage in allSellNumericUpDown. Any other
        /// sellType sells the whole sellable quantity and then also cancels unfilled buy orders.
        /// </summary>
        private void allSellStock(string sellType)
        {
            int sentCount = 0;
            for (int i = 0; i < stockDataGridView.RowCount; i++)
            {
                string accNo = accountLabel.Text;
                string newCode = stockDataGridView["잔고_종목코드", i].Value.ToString();
                string newName = stockDataGridView["잔고_종목명", i].Value.ToString();
                int canSaleQty = int.Parse(stockDataGridView["잔고_가능수량", i].Value.ToString().Replace(",", ""));
                decimal newPrice = KV.Dec(stockDataGridView["잔고_현재가", i].Value.ToString());

                // The order type is the first two characters of the sell option combo text, so
                // that text must be at least two characters long; the same code goes to SendOrder.
                // Only type "00" changes the price, by the percentage in sellHogaNumericUpDown
                // applied through hogaPrice.ApplyPercent. All other types keep the grid's current
                // price.
                var orderType = optionSellComboBox.Text.Substring(0, 2);
                // Convert.ToBoolean turns a null cell value into false, so a row whose exclusion
                // checkbox was never set is sold.
                var isExcluded = Convert.ToBoolean(stockDataGridView["잔고_매도제외", i].Value);

                if (isExcluded == false) {
                    if ("전체종목매도".Equals(sellType))
                    {
                        double sellProp = (double)allSellNumericUpDown.Value;
                        // Percentage example: 7 sellable shares at 30 percent give 7 × 0.3 = 2.1,
                        // which the cast truncates to 2. At exactly 100, the integer quantity
                        // parsed above is kept unchanged.
                        if (sellProp != 100)
                        {
                            canSaleQty = (int)(double.Parse(stockDataGridView["잔고_가능수량", i].Value.ToString().Replace(",", "")) * (sellProp * 0.01));
                        }
                    }
                    if (!"03".Equals(orderType))
                    {
                        if ("00".Equals(orderType))  // 해외 주문: 선택한 % 가감가로 지정가 주문
                            newPrice = hogaPrice.ApplyPercent(newPrice, sellHogaNumericUpDown.Value, false, newCode);
                    }

                    // Every send is followed by a 1-second sleep. Before sends 6, 11, 16 and so
                    // on, an extra 1.2 seconds is added, so the sixth order goes out 2.2 seconds
                    // after the fifth. Only rows that actually send count toward sentCount.
                    if (sentCount % 5 == 0 && sentCount != 0)
                    {
                        System.Threading.Thread.Sleep(1200);
                    }

                    int sendReturn = openApi.SendOrder("매도주문", DISPLAY_NUM, accNo, 2, newCode, canSaleQty, newPrice, orderType, "");
                    sentCount++;
                    if (sendReturn == 0)
                    {
                        // After a successful send the row's sellable quantity is set to 0, and the
                        // history entry records the quantity that was actually ordered.
                        stockDataGridView["잔고_가능수량", i].Value = "0";
                        insertAutoDataGridView("매도주문(" + sellType + ")", newCode, newName, newPrice, canSaleQty);
                    }
                    else
                    {
                        CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
                        CommonFunction.WriteMessage(messagTextBox, "자동주문 매수주문이 실패하였습니다.");
                        CommonFunction.WriteMessage(messagTextBox, "[자동주문 매도요청 실패][" + newCode + "][" + newName + "][" + sendReturn.ToString() + "]");
                    }

                    System.Threading.Thread.Sleep(1000);
                }
            }

            // After a sell that is not the percentage all-stock sell, condition search is stopped
            // first when daySellStopCheckBox is checked. Then every unfilled order whose kind
            // contains "매수" gets a cancel request.
            if (!"전체종목매도".Equals(sellType))
            {
                //매도주문을 시도하였으니, 조건검색 종료
                if (daySellStopCheckBox.Checked)
                {
                    stopCondition();
                }

                //4. 미체결 매수 주문을 취소
                for (int i = 0; i < outstandingDataGridView.RowCount; i++)
                {
                    if (outstandingDataGridView["미체결_주문구분", i].Value.ToString().Contains("매수")) //매수
                    {
                        string accNo = accountLabel.Text;
                        string newCode = outstandingDataGridView["미체결_종목코드", i].Value.ToString();
                        string newName = outstandingDataGridView["미체결_종목명", i].Value.ToString();
                        string outstandingQty = outstandingDataGridView["미체결_미체결수량", i].Value.ToString().Replace(",", "");
                        string outstandingPrice = outstandingDataGridView["미체결_주문가격", i].Value.ToString().Replace(",", "");
                        string orgOrderNo = outstandingDataGridView["미체결_주문번호", i].Value.ToString();

                        // A cancel request passes the unfilled quantity, price zero and the original
                        // order number. The "00" type is fixed here and does not follow the combo box.
                        int sendReturn = openApi.SendOrder("주식주문", DISPLAY_NUM, accNo, 3, newCode, int.Parse(outstandingQty), Decimal.Zero, "00", orgOrderNo);
                        if (sendReturn == 0)
                        {
                            CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
                            CommonFunction.WriteMessage(messagTextBox, "매수주문 취소가 성공하였습니다...");
                            CommonFunction.WriteMessage(messagTextBox, "[매수취소요청][" + newCode + "][" + newName + "]");
                            // Only successful cancels are added to the history grid, with the
                            // original order price and unfilled quantity. The cancelled rows are
                            // not removed from the unfilled grid here.
                            insertAutoDataGridView("매수취소", newCode, newName, KV.Dec( outstandingPrice), int.Parse(outstandingQty));

                        }
                        else
                        {
                            CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
                            CommonFunction.WriteMessage(messagTextBox, "매수주문 취소가 실패하였습니다...");
                            CommonFunction.WriteMessage(messagTextBox, "[매수취소요청][" + newCode + "][" + newName + "]");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works like allSellStock but sells half of each non-excluded row's sellable quantity. It
        /// has no percentage option and cancels no buy orders afterwards. Rows whose half is 0 are
        /// skipped entirely, so they neither send nor add to the pacing count. For example, 2,001
        /// sellable shares give an order for 1,000, and the grid then shows "1,001".
        /// </summary>
        private void halfSellStock(string sellType)
        {
            int sentCount = 0;
            for (int i = 0; i < stockDataGridView.RowCount; i++)
            {
                string accNo = accountLabel.Text;
                string newCode = stockDataGridView["잔고_종목코드", i].Value.ToString();
                string newName = stockDataGridView["잔고_종목명", i].Value.ToString();
                int canSaleQty = int.Parse(stockDataGridView["잔고_가능수량", i].Value.ToString().Replace(",", ""));
                decimal newPrice = KV.Dec(stockDataGridView["잔고_현재가", i].Value.ToString());

                // A quantity of 1 gives 0, and such a row is skipped below.
                var useSaleQty = canSaleQty / 2;
                var orderType = optionSellComboBox.Text.Substring(0, 2);
                var sellPrice = newPrice;
                var isExcluded = Convert.ToBoolean(stockDataGridView["잔고_매도제외", i].Value);

                if (isExcluded == false && useSaleQty > 0) {
                    if (!"03".Equals(orderType))
                    {
                        if ("00".Equals(orderType))  // 해외 주문: 선택한 % 가감가로 지정가 주문
                            sellPrice = hogaPrice.ApplyPercent(sellPrice, sellHogaNumericUpDown.Value, false, newCode);
                    }

                    // Uses the same pacing as allSellStock, counting only rows that actually sent.
                    if (sentCount % 5 == 0 && sentCount != 0)
                    {
                        System.Threading.Thread.Sleep(1200);
                    }

                    int sendReturn = openApi.SendOrder("매도주문", DISPLAY_NUM, accNo, 2, newCode, useSaleQty, sellPrice, orderType, "");
                    sentCount++;
                    if (sendReturn == 0)
                    {
                        stockDataGridView["잔고_가능수량", i].Value = (canSaleQty - useSaleQty).ToString("N0"); //매도후  - 잔여수량 
                        insertAutoDataGridView("매도주문(" + sellType + ")", newCode, newName, sellPrice, useSaleQty);
                    }
                    else
                    {
                        CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
                        CommonFunction.WriteMessage(messagTextBox, "자동주문 매수주문이 실패하였습니다.");
                        CommonFunction.WriteMessage(messagTextBox, "[자동주문 매도요청 실패][" + newCode + "][" + newName + "][" + sendReturn.ToString() + "]");
                    }

                    System.Threading.Thread.Sleep(1000);
                }
            }
        }

        /// <summary>
        /// Totals the evaluation P&amp;L and evaluation amount columns of the balance grid into
        /// amountLabel3 and amountLabel2. It then shows the P&amp;L rate against the orderable
        /// amount from amountLabel1 in amountLabel5. For example, 50,000 against 1,000,000 gives
        /// "5.00". Zero or above is shown in red and below zero in blue.
        /// </summary>
        private void daySellStop()
        {
            decimal evalPnlTotal = 0;
            decimal evalPriceTotal = 0;
            for (int i = 0; i < stockDataGridView.RowCount; i++)
            {
                evalPnlTotal += KV.Dec(stockDataGridView["잔고_평가손익", i].Value.ToString());
                evalPriceTotal += KV.Dec(stockDataGridView["잔고_평가금액", i].Value.ToString());
            }
            amountLabel2.Text = KV.FmtPrice(evalPriceTotal);   // 잔고 평가 총액
            amountLabel3.Text = KV.FmtPrice(evalPnlTotal);     // 잔고 평가 손익

            decimal newTot = KV.Dec(amountLabel1.Text);  //주문가능금액
            // When the orderable amount is 0 or less, the division is skipped, so there is no
            // divide-by-zero, and the rate label and both colors keep their previous state.
            if(newTot > Decimal.Zero)
            {
                double newPnlRate = (double)(evalPnlTotal / newTot) * 100.0;  //평가손익률
                amountLabel5.Text = String.Format("{0:F2}", newPnlRate);  

                if (newPnlRate >= 0)
                {
                    amountLabel5.ForeColor = System.Drawing.Color.Red;
                }
                else
                {
                    amountLabel5.ForeColor = System.Drawing.Color.Blue;
                }

                if (evalPnlTotal >= Decimal.Zero)
                {
                    amountLabel3.ForeColor = System.Drawing.Color.Red;
                }
                else
                {
                    amountLabel3.ForeColor = System.Drawing.Color.Blue;
                }
            }
        }

        //승인키 체크
        public void checkApproveKey()
        {
            // Reads the stored field rather than the text box, so the key still works while it is
            // masked. A blank or whitespace-only key stops here and switches to the key
            // registration tab. Otherwise the key, program ID and app version are form-encoded and
            // handed to requestCheckApproveKey, which is not awaited.
            string approveKeyValue = _approveKeyValue;

            if (String.IsNullOrWhiteSpace(approveKeyValue))
            {
                CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
                CommonFunction.WriteMessage(messagTextBox, "먼저 인증키 등록을 하시기 바랍니다.");
                tabControl3.SelectedTab = 인증키등록;
                return;
            }
            else
            {
                var postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("approveKey", approveKeyValue));
                postData.Add(new KeyValuePair<string, string>("programId", Constants.PROGRAM_ID));
                postData.Add(new KeyValuePair<string, string>("appVersion", "1.0.3"));
                var content = new FormUrlEncodedContent(postData);
                requestCheckApproveKey(content);
            }
        }

        //REST API 통신 승인 요청_요청 메서드
        private async void requestCheckApproveKey(HttpContent sendData)
        {
            // Posts to the approval check endpoint with a 5-second timeout. When started from the
            // UI thread, the code after each await resumes there, so labels and buttons are set
            // directly. A resultCode of "0000" only refreshes the period labels. Any other code
            // stops condition search, disables the trading buttons, clears isTrading, and warns
            // through the log, Telegram and a dialog.
            try
            {
                using (var client = new System.Net.Http.HttpClient())
                {
                    client.Timeout = TimeSpan.FromSeconds(5); // 타임아웃 5초 설정
                    using (var response = await client.PostAsync(Constants.TRADING_SERVICE_URL + "/client/checkApproveKey", sendData))
                    {
                        using (HttpContent content = response.Content)
                        {
                            string resultData = await content.ReadAsStringAsync();
                            Console.Out.WriteLine("requestCheckUserInfo=========" + resultData);
                            // USER_MEMBER is form-level state that both request methods here
                            // overwrite with the reply they last received.
                            USER_MEMBER = Newtonsoft.Json.JsonConvert.DeserializeObject<MemberModel>(resultData);
                            if ("0000".Equals(USER_MEMBER.resultCode))
                            {
                                periodStartLabel.Text = USER_MEMBER.startDate;
                                periodEndLabel.Text = USER_MEMBER.endDate;
                                periodTermLabel.Text = USER_MEMBER.remainDays;
                                periodApproveLabel.Text = USER_MEMBER.approveYnName;
                                approveDescLabel.Text = USER_MEMBER.approveDesc;
                            }
                            else
                            {
                                stopCondition();
                                loginButton.Enabled = false;
                                requestButton.Enabled = false;
                                startButton.Enabled = false;
                                stopButton.Enabled = false;
                                isTrading = false;
                                allSellStockButton.Enabled = false;

                                CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
                                CommonFunction.WriteMessage(messagTextBox, "인증키가 만료되었거나 유효하지 않습니다.");
                                CommonFunction.WriteMessage(messagTextBox, "정상적인 자동매매가 이루어지지 않습니다.");
                                CommonFunction.WriteMessage(messagTextBox, "즉시 망고트레이딩 자동매매를 종료 하시기 바랍니다.");
                                CommonFunction.WriteMessage(messagTextBox, "계속 사용을 원하시면 인증키를 새로 등록하시거나 서비스 연장신청 하시기 바랍니다.");

                                string sendMsg = "";
                                sendMsg += "[망고트레이딩 이용기간 만료 안내]\r\n";
                                sendMsg += "정상적인 자동매매가 이루어지지 않습니다.\r\n";
                                sendMsg += "인증키가 만료되었거나 유효하지 않습니다.\r\n";
                                sendMsg += "즉시 망고트레이딩 자동매매를 종료 하시기 바랍니다.\r\n";
                                sendMsg += "계속 사용을 원하시면 인증키를 새로 등록하시거나 서비스 연장신청 하시기 바랍니다.\r\n";
                                sendTelegramMessage(sendMsg);

                                // BeginInvoke queues the dialog, so it appears after this
                                // continuation finishes instead of blocking it. The tab switch
                                // runs only after the user closes the dialog.
                                this.BeginInvoke((Action)(() =>
                                {
                                    MessageBox.Show(this, "인증키가 만료되었거나 유효하지 않습니다.\r\n정상적인 자동매매가 이루어지지 않습니다.\r\n인증키를 새로 등록하시거나 서비스 연장신청 하시기 바랍니다.", "",
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Warning);
                                    tabControl3.SelectedTab = 인증키등록;
                                }));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
                CommonFunction.WriteMessage(messagTextBox, string.Format("서버접속 오류가 발생하였습니다.\r\n[{0}]", ex.Message));
            }
        }

        public void successVersionCheck()
        {
            // Uses the same key check and request body as checkApproveKey. It also queues a
            // warning dialog when no key is stored, and it sends the request to
            // requestGetApproveKeyValid, which can enable trading and trigger auto start.
            string approveKeyValue = _approveKeyValue;

            if (String.IsNullOrWhiteSpace(approveKeyValue))
            {
                CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
                CommonFunction.WriteMessage(messagTextBox, "먼저 인증키 등록을 하시기 바랍니다.");
                tabControl3.SelectedTab = 인증키등록;
                this.BeginInvoke((Action)(() =>
                {
                   MessageBox.Show(this, "먼저 인증키 등록을 하시기 바랍니다.", "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }));
                return;
            }
            else
            {
                var postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("approveKey", approveKeyValue));
                postData.Add(new KeyValuePair<string, string>("programId", Constants.PROGRAM_ID));
                postData.Add(new KeyValuePair<string, string>("appVersion", "1.0.3"));
                var content = new FormUrlEncodedContent(postData);
                requestGetApproveKeyValid(content);
            }
        }

        public void cancelUserComplete()
        {
            // Disables the login, request and start buttons and asks for key registration; the
            // stop and all-sell buttons keep their current state.
            loginButton.Enabled = false;
            requestButton.Enabled = false;
            startButton.Enabled = false;
            CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
            CommonFunction.WriteMessage(messagTextBox, "먼저 인증키 등록을 하시기 바랍니다.");
        }

        //REST API 통신 승인 요청_요청 메서드
        private async void requestGetApproveKeyValid(HttpContent sendData)
        {
            // When resultCode is "0000", the trading buttons are enabled only if no trading is
            // running, so revalidating mid-session leaves the running state untouched. If auto
            // start is checked, it then logs in when Common.isLogin is false, or starts condition
            // search when already logged in and not trading; one pass takes only one of these
            // steps. Any other code disables the same controls as the expiry branch of
            // requestCheckApproveKey, but without stopCondition or Telegram.
            try
            {
                using (var client = new System.Net.Http.HttpClient())
                {
                    client.Timeout = TimeSpan.FromSeconds(5); // 타임아웃 5초 설정
                    using (var response = await client.PostAsync(Constants.TRADING_SERVICE_URL + "/client/getApproveKeyValid", sendData))
                    {
                        using (HttpContent content = response.Content)
                        {
                            string resultData = await content.ReadAsStringAsync();
                            Console.Out.WriteLine("requestUserInfo=========" + resultData);
                            USER_MEMBER = Newtonsoft.Json.JsonConvert.DeserializeObject<MemberModel>(resultData);
                            if ("0000".Equals(USER_MEMBER.resultCode))
                            {
                                if (!isTrading)
                                {
                                    loginButton.Enabled = true;
                                    requestButton.Enabled = true;
                                    startButton.Enabled = true;
                                    allSellStockButton.Enabled = true;
                                }

                                periodStartLabel.Text = USER_MEMBER.startDate;
                                periodEndLabel.Text = USER_MEMBER.endDate;
                                periodTermLabel.Text = USER_MEMBER.remainDays;
                                periodApproveLabel.Text = USER_MEMBER.approveYnName;
                                approveDescLabel.Text = USER_MEMBER.approveDesc;

                                CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
                                CommonFunction.WriteMessage(messagTextBox, "[프로그램 인증완료] 정상적인 " + Constants.PROGRAM_ALIAS + " 인증키 입니다.");


                                if (autoStartCheckBox.Checked && !(Common.isLogin))
                                {
                                    loginExchange();
                                }
                                else if (autoStartCheckBox.Checked && !isTrading)
                                {
                                    startCondition();
                                }

                            }
                            else
                            {
                                loginButton.Enabled = false;
                                requestButton.Enabled = false;
                                startButton.Enabled = false;
                                stopButton.Enabled = false;
                                isTrading = false;
                                allSellStockButton.Enabled = false;
                                CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
                                CommonFunction.WriteMessage(messagTextBox, Constants.PROGRAM_ALIAS + " 인증키가 유효하지 않습니다.");
                                CommonFunction.WriteMessage(messagTextBox, "인증키를 등록하시거나 서비스 연장신청 하시기 바랍니다.");

                                this.BeginInvoke((Action)(() =>
                                {
                                    MessageBox.Show(this, Constants.PROGRAM_ALIAS + " 인증키가 유효하지 않습니다.\r\n인증키를 등록하시거나 서비스 연장신청 하시기 바랍니다.", "",
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Warning);

                                }));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
                CommonFunction.WriteMessage(messagTextBox, string.Format("서버접속 오류가 발생하였습니다.\r\n[{0}]", ex.Message));
            }
        }

        private void updateConnectionStatus()
        {
            // A call from another thread is rerouted through Invoke, which blocks until the UI
            // thread has run it.
            if (this.InvokeRequired)
            {
                this.Invoke((Action)updateConnectionStatus);
                return;
            }

            // The profile tag appears only when ProfileIndex is above 1; for example, profile 2
            // adds " [계정 2]". The window title is built the same way in both branches, and only
            // the indicator image and text differ.
            string profileTag = Constants.ProfileIndex > 1 ? string.Format(" [계정 {0}]", Constants.ProfileIndex) : "";

            if (Common.isLogin)
            {
                connectionStatusLabel.Image = _imgGreen;
                connectionStatusLabel.Text = "한투 연결됨";
                this.Text = Constants.PROGRAM_ALIAS + profileTag + _updateNotice;
            }
            else
            {
                connectionStatusLabel.Image = _imgRed;
                connectionStatusLabel.Text = "한투 미연결";
                this.Text = Constants.PROGRAM_ALIAS + profileTag + _updateNotice;
            }
        }

        // 업데이트 확인
        private async void checkVersionOnStartup()
        {
            // Posts the program ID, app version and app type to the version endpoint. The update
            // notice and the highlighted update button appear only when resultCode is "0000" and
            // versionCheck is "N". updateConnectionStatus is then called so the window title picks
            // up _updateNotice. Any failure is ignored and the title stays unchanged.
            try
            {
                var postData = new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("programId", Constants.PROGRAM_ID),
                    new KeyValuePair<string, string>("appVersion", "1.0.3"),
                    new KeyValuePair<string, string>("appType", "WINDOW")
                };

                var content = new FormUrlEncodedContent(postData);

                using (var client = new System.Net.Http.HttpClient())
                {
                    client.Timeout = TimeSpan.FromSeconds(5); // 타임아웃 5초 설정
                    using (var response = await client.PostAsync(Constants.TRADING_SERVICE_URL + "/client/checkAppVersion", content))
                    {
                        using (HttpContent c = response.Content)
                        {
                            string resultData = await c.ReadAsStringAsync();
                            SystemInfo systemInfo = new SystemInfo(resultData);
                            // 새로운 버전인 경우에만 노티스 표시
                            if ("0000".Equals(systemInfo.resultCode) && "N".Equals(systemInfo.versionCheck))
                            {
                                string newVer = systemInfo.appVersion;
                                _updateNotice = "   ★ 새버전 v_" + newVer + " 업데이트 가능";
                                updateButton.Text = "★ 업데이트";
                                updateButton.BackColor = System.Drawing.Color.FromArgb(195, 210, 222);
                                updateConnectionStatus();
                            }
                        }
                    }
                }
            }
            catch
            {
                // 서버 통신 오류 시 무시 (프로그램 사용에 지장 없음)
            }
        }

        private void approveButton_Click(object sender, EventArgs e)
        {
            // Takes the key from the box only while it is editable, and otherwise keeps the stored
            // value behind the mask. An empty key shows a warning. Otherwise the key and agreeYn
            // "Y" are form-encoded and passed to requestRegisterApproveKey, which is not awaited.
            if (!approveKeyTextBox.ReadOnly) _approveKeyValue = approveKeyTextBox.Text;
            if (string.IsNullOrEmpty(_approveKeyValue))
            {
                using (new CenterWinDialog(this)) {
                    MessageBox.Show("인증키를 입력 하시기 바랍니다.", "",  MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            else
            {
                var postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("approveKey", _approveKeyValue));
                postData.Add(new KeyValuePair<string, string>("agreeYn", "Y"));
                var content = new FormUrlEncodedContent(postData);
                requestRegisterApproveKey(content); // 키 등록 후 전체 흐름이 자동 진행됨
            }
        }
    }
}
