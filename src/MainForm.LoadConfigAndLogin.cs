/*
 * Restores the form's trading settings from a saved JSON file into its controls, and runs the
 * login and order-notification flow. loadConfig copies each saved field onto its control,
 * decrypting stored keys when the file is flagged encrypted, and calls setAllDisplay last. The
 * login button runs loginExchange, which checks the four required credentials before calling
 * connectMango. OnEventConnect handles the login result: it sets Common.isLogin and fills
 * accountLabel, then calls getCodeListByMarket, whose handler OnCodeListLoaded fills
 * Common.itemInfoList. OnReceiveOrderNotify matches notifications against accountLabel, updating
 * the grid and buyItemList; it and OnEventConnect run their work on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Globalization;

namespace MiviVel
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Reads the config file and acts only when it returns text; with an empty or null result
        /// nothing changes, and every control keeps its current value. Otherwise it deserializes
        /// into configModel and pushes each field onto its control. Most numeric fields go through
        /// double.Parse and then into NumericUpDown.Value. A null or malformed string throws, and
        /// so does a value outside a control's Minimum to Maximum. Either way the method stops
        /// there, and every control after that point keeps its previous value.
        /// </summary>
        private void loadConfig()
        {
            string textJson = CommonFunction.ReadFile(Constants.CONFIG_FILE_PATH);

            if (!string.IsNullOrEmpty(textJson))
            {
                configModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ConfigModel>(textJson);

                autoStartCheckBox.Checked = Convert.ToBoolean(configModel.autoStartCheckBox);

                onceAmountNumericUpDown.Value = (decimal)double.Parse(configModel.onceAmountNumericUpDown);
                // Unlike the other numbers, the total count is parsed leniently. If TryParse
                // fails, savedCount stays zero instead of throwing. The int cast drops any
                // fraction, so "12.7" becomes 12, and the check below turns "45" into 30.
                decimal.TryParse(configModel.totalCountNumericUpDown, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal savedCount);
                int tc = (int)savedCount;
                if (tc > 30)
                {
                    tc = 30; // 강제로 30 이하로 제한
                }
                totalCountNumericUpDown.Value = tc;
                buyTypeRadioButton1.Checked = Convert.ToBoolean(configModel.buyTypeRadioButton1);
                buyTypeRadioButton2.Checked = Convert.ToBoolean(configModel.buyTypeRadioButton2);

                onceRateAmountNumericUpDown.Value = (decimal)double.Parse(configModel.onceRateAmountNumericUpDown);

                // Runs only after buyTypeRadioButton1, buyTypeRadioButton2 and
                // onceRateAmountNumericUpDown hold their loaded values, so it reads the restored
                // settings rather than the earlier ones.
                setOnceAmount();

                autoBuyCheckBox.Checked = Convert.ToBoolean(configModel.autoBuyCheckBox);

                buyTimeCheckBox.Checked = Convert.ToBoolean(configModel.buyTimeCheckBox);

                string startTime = configModel.buyTimePicker1;
                string endTime = configModel.buyTimePicker2;

                // When the buy-time box is checked, the saved start and end times are ignored. The
                // pickers are locked and ApplyUsRegularSessionTime sets them instead. Otherwise
                // the pickers stay editable and take the saved hour:minute strings.
                if (buyTimeCheckBox.Checked)
                {
                    buyTimePicker1.Enabled = false;
                    buyTimePicker2.Enabled = false;
                    ApplyUsRegularSessionTime();
                }
                else
                {
                    buyTimePicker1.Enabled = true;
                    buyTimePicker2.Enabled = true;

                    // Only text with exactly one colon is applied: "09:30" gives hour 9, minute
                    // 30. "9:30:00" or an empty string leaves the picker as it was. int.Parse
                    // still throws on a part that is not a number. The date part is a fixed
                    // placeholder, and only the time of day matters.
                    string[] times = startTime.Split(':');
                    if (times.Length == 2)
                    {
                        buyTimePicker1.Value = new DateTime(2010, 1, 1, int.Parse(times[0]), int.Parse(times[1]), 0);
                    }

                    string[] times2 = endTime.Split(':');
                    if (times2.Length == 2)
                    {
                        buyTimePicker2.Value = new DateTime(2010, 1, 1, int.Parse(times2[0]), int.Parse(times2[1]), 0);
                    }
                }

                optionBuyComboBox.SelectedItem = configModel.optionBuyComboBox;
                buyHogaNumericUpDown.Value = (decimal)double.Parse(configModel.buyHogaNumericUpDown);
                // The two reorder-gain fields are optional. An empty or missing value keeps the
                // control's current value, whereas the unconditional parses around them would
                // throw.
                if (!string.IsNullOrEmpty(configModel.buyReorderGainNumericUpDown))
                    buyReorderGainNumericUpDown.Value = (decimal)double.Parse(configModel.buyReorderGainNumericUpDown);
                if (!string.IsNullOrEmpty(configModel.sellReorderGainNumericUpDown))
                    sellReorderGainNumericUpDown.Value = (decimal)double.Parse(configModel.sellReorderGainNumericUpDown);

                autoSellCheckBox.Checked = Convert.ToBoolean(configModel.autoSellCheckBox);

                takeProfitNumericUpDown.Value = (decimal)double.Parse(configModel.takeProfitNumericUpDown);
                startProfitNumericUpDown.Value = (decimal)double.Parse(configModel.startProfitNumericUpDown);
                stopProfitNumericUpDown.Value = (decimal)double.Parse(configModel.stopProfitNumericUpDown);
                stopLossCheckBox.Checked = Convert.ToBoolean(configModel.stopLossCheckBox);
                stopLossNumericUpDown.Value = (decimal)double.Parse(configModel.stopLossNumericUpDown);


                optionSellComboBox.SelectedItem = configModel.optionSellComboBox;
                sellHogaNumericUpDown.Value = (decimal)double.Parse(configModel.sellHogaNumericUpDown);
                timeSellCheckBox.Checked = Convert.ToBoolean(configModel.timeSellCheckBox);
                delaySellCheckBox.Checked = Convert.ToBoolean(configModel.delaySellCheckBox);

                timeSellNumericUpDown.Value = (decimal)double.Parse(configModel.timeSellNumericUpDown);
                delaySellNumericUpDown.Value = (decimal)double.Parse(configModel.delaySellNumericUpDown);
                takeProfitCheckBox.Checked = Convert.ToBoolean(configModel.takeProfitCheckBox);

                buyTimeCheckBox.Checked = Convert.ToBoolean(configModel.buyTimeCheckBox);


                divideCheckBox.Checked = Convert.ToBoolean(configModel.divideCheckBox);
                divideCheckBox1.Checked = Convert.ToBoolean(configModel.divideCheckBox1);
                divideCheckBox2.Checked = Convert.ToBoolean(configModel.divideCheckBox2);
                divideCheckBox3.Checked = Convert.ToBoolean(configModel.divideCheckBox3);
                divideCheckBox4.Checked = Convert.ToBoolean(configModel.divideCheckBox4);
                divideCheckBox5.Checked = Convert.ToBoolean(configModel.divideCheckBox5);

                divideCountNumericUpDown1.Value = (decimal)double.Parse(configModel.divideCountNumericUpDown1);
                divideCountNumericUpDown2.Value = (decimal)double.Parse(configModel.divideCountNumericUpDown2);
                divideCountNumericUpDown3.Value = (decimal)double.Parse(configModel.divideCountNumericUpDown3);
                divideCountNumericUpDown4.Value = (decimal)double.Parse(configModel.divideCountNumericUpDown4);
                divideCountNumericUpDown5.Value = (decimal)double.Parse(configModel.divideCountNumericUpDown5);

                // 분할매수 금액 — 저장값 우선(없으면 기본값 유지)
                if (!string.IsNullOrEmpty(configModel.divideAmountNumericUpDown1))
                {
                    // The first amount acts as a presence marker for all five. When it is empty,
                    // none of the five are touched. When it is set, the other four are parsed
                    // unconditionally, so each of them must also hold a number.
                    divideAmountNumericUpDown1.Value = (decimal)double.Parse(configModel.divideAmountNumericUpDown1);
                    divideAmountNumericUpDown2.Value = (decimal)double.Parse(configModel.divideAmountNumericUpDown2);
                    divideAmountNumericUpDown3.Value = (decimal)double.Parse(configModel.divideAmountNumericUpDown3);
                    divideAmountNumericUpDown4.Value = (decimal)double.Parse(configModel.divideAmountNumericUpDown4);
                    divideAmountNumericUpDown5.Value = (decimal)double.Parse(configModel.divideAmountNumericUpDown5);
                }

                divideRateNumericUpDown1.Value = (decimal)double.Parse(configModel.divideRateNumericUpDown1);
                divideRateNumericUpDown2.Value = (decimal)double.Parse(configModel.divideRateNumericUpDown2);
                divideRateNumericUpDown3.Value = (decimal)double.Parse(configModel.divideRateNumericUpDown3);
                divideRateNumericUpDown4.Value = (decimal)double.Parse(configModel.divideRateNumericUpDown4);
                divideRateNumericUpDown5.Value = (decimal)double.Parse(configModel.divideRateNumericUpDown5);

                waterCheckBox.Checked = Convert.ToBoolean(configModel.waterCheckBox);
                waterCheckBox1.Checked = Convert.ToBoolean(configModel.waterCheckBox1);
                waterCheckBox2.Checked = Convert.ToBoolean(configModel.waterCheckBox2);
                waterCheckBox3.Checked = Convert.ToBoolean(configModel.waterCheckBox3);
                waterCheckBox4.Checked = Convert.ToBoolean(configModel.waterCheckBox4);
                waterCheckBox5.Checked = Convert.ToBoolean(configModel.waterCheckBox5);

                waterCountNumericUpDown1.Value = (decimal)double.Parse(configModel.waterCountNumericUpDown1);
                waterCountNumericUpDown2.Value = (decimal)double.Parse(configModel.waterCountNumericUpDown2);
                waterCountNumericUpDown3.Value = (decimal)double.Parse(configModel.waterCountNumericUpDown3);
                waterCountNumericUpDown4.Value = (decimal)double.Parse(configModel.waterCountNumericUpDown4);
                waterCountNumericUpDown5.Value = (decimal)double.Parse(configModel.waterCountNumericUpDown5);

                waterRateNumericUpDown1.Value = (decimal)double.Parse(configModel.waterRateNumericUpDown1);
                waterRateNumericUpDown2.Value = (decimal)double.Parse(configModel.waterRateNumericUpDown2);
                waterRateNumericUpDown3.Value = (decimal)double.Parse(configModel.waterRateNumericUpDown3);
                waterRateNumericUpDown4.Value = (decimal)double.Parse(configModel.waterRateNumericUpDown4);
                waterRateNumericUpDown5.Value = (decimal)double.Parse(configModel.waterRateNumericUpDown5);


                telegramCheckBox.Checked = Convert.ToBoolean(configModel.telegramCheckBox);

                // Each Telegram value is decrypted only when isEncrypted is set and the stored
                // field is non-empty. Otherwise the stored text is used as it is, with null turned
                // into an empty string. The real values live in these backing fields, and the text
                // boxes only receive them through ApplyKeyMask.
                _tokenValue = (configModel.isEncrypted && !string.IsNullOrEmpty(configModel.telegramTokenTextBox))
                    ? CommonFunction.DecryptField(configModel.telegramTokenTextBox)
                    : (configModel.telegramTokenTextBox ?? "");
                _chatIdValue = (configModel.isEncrypted && !string.IsNullOrEmpty(configModel.telegramChatIdTextBox))
                    ? CommonFunction.DecryptField(configModel.telegramChatIdTextBox)
                    : (configModel.telegramChatIdTextBox ?? "");
                ApplyKeyMask(telegramTokenTextBox, btnViewToken, _tokenValue, false, 10, 0);
                ApplyKeyMask(telegramChatIdTextBox, btnViewChatId, _chatIdValue, false, 0, 4);

                allSellCheckBox.Checked = Convert.ToBoolean(configModel.allSellCheckBox);
                // Same hour:minute rule as the buy-time pickers: text that does not split into
                // exactly two parts leaves allSellDateTimePicker unchanged.
                string[] times3 = configModel.allSellDateTimePicker.Split(':');
                if (times3.Length == 2)
                {
                    allSellDateTimePicker.Value = new DateTime(2010, 1, 1, int.Parse(times3[0]), int.Parse(times3[1]), 0);
                }

                daySellStopCheckBox.Checked = Convert.ToBoolean(configModel.daySellStopCheckBox);

                toolTipShowCheckBox.Checked = Convert.ToBoolean(configModel.toolTipShowCheckBox);

                // The shared tool tip component is switched on or off to match the restored check
                // box.
                if (toolTipShowCheckBox.Checked)
                {
                    toolTip1.Active = true;
                }
                else
                {
                    toolTip1.Active = false;
                }

                buyCancelCheckBox.Checked = Convert.ToBoolean(configModel.buyCancelCheckBox);
                sellCancelCheckBox.Checked = Convert.ToBoolean(configModel.sellCancelCheckBox);
                buyCancelDirectCheckBox.Checked = Convert.ToBoolean(configModel.buyCancelDirectCheckBox);
                sellCancelDirectCheckBox.Checked = Convert.ToBoolean(configModel.sellCancelDirectCheckBox);

                buyWaitSecondNumericUpDown.Value = (decimal)double.Parse(configModel.buyWaitSecondNumericUpDown);
                sellWaitSecondNumericUpDown.Value = (decimal)double.Parse(configModel.sellWaitSecondNumericUpDown);

                reBuyCheckBox.Checked = Convert.ToBoolean(configModel.reBuyCheckBox);
                waterResetBuyCheckBox.Checked = Convert.ToBoolean(configModel.waterResetBuyCheckBox);
                waterProfitNumericUpDown.Value = (decimal)double.Parse(configModel.waterProfitNumericUpDown);

                divideResetSellCheckBox.Checked = Convert.ToBoolean(configModel.divideResetSellCheckBox);
                divideResetSellNumericUpDown.Value = (decimal)double.Parse(configModel.divideResetSellNumericUpDown);

                oneBuyCheckBox.Checked = Convert.ToBoolean(configModel.oneBuyCheckBox);

                waterRadioButton1.Checked = Convert.ToBoolean(configModel.waterRadioButton1);
                waterRadioButton2.Checked = Convert.ToBoolean(configModel.waterRadioButton2);

                waterPercentNumericUpDown1.Value = (decimal)double.Parse(configModel.waterPercentNumericUpDown1);
                waterPercentNumericUpDown2.Value = (decimal)double.Parse(configModel.waterPercentNumericUpDown2);
                waterPercentNumericUpDown3.Value = (decimal)double.Parse(configModel.waterPercentNumericUpDown3);
                waterPercentNumericUpDown4.Value = (decimal)double.Parse(configModel.waterPercentNumericUpDown4);
                waterPercentNumericUpDown5.Value = (decimal)double.Parse(configModel.waterPercentNumericUpDown5);

                divideLossCheckBox.Checked = Convert.ToBoolean(configModel.divideLossCheckBox);

                divideLossCheckBox1.Checked = Convert.ToBoolean(configModel.divideLossCheckBox1);
                divideLossCheckBox2.Checked = Convert.ToBoolean(configModel.divideLossCheckBox2);
                divideLossCheckBox3.Checked = Convert.ToBoolean(configModel.divideLossCheckBox3);
                divideLossCheckBox4.Checked = Convert.ToBoolean(configModel.divideLossCheckBox4);
                divideLossCheckBox5.Checked = Convert.ToBoolean(configModel.divideLossCheckBox5);

                divideLossCountNumericUpDown1.Value = (decimal)double.Parse(configModel.divideLossCountNumericUpDown1);
                divideLossCountNumericUpDown2.Value = (decimal)double.Parse(configModel.divideLossCountNumericUpDown2);
                divideLossCountNumericUpDown3.Value = (decimal)double.Parse(configModel.divideLossCountNumericUpDown3);
                divideLossCountNumericUpDown4.Value = (decimal)double.Parse(configModel.divideLossCountNumericUpDown4);
                divideLossCountNumericUpDown5.Value = (decimal)double.Parse(configModel.divideLossCountNumericUpDown5);

                divideLossRateNumericUpDown1.Value = (decimal)double.Parse(configModel.divideLossRateNumericUpDown1);
                divideLossRateNumericUpDown2.Value = (decimal)double.Parse(configModel.divideLossRateNumericUpDown2);
                divideLossRateNumericUpDown3.Value = (decimal)double.Parse(configModel.divideLossRateNumericUpDown3);
                divideLossRateNumericUpDown4.Value = (decimal)double.Parse(configModel.divideLossRateNumericUpDown4);
                divideLossRateNumericUpDown5.Value = (decimal)double.Parse(configModel.divideLossRateNumericUpDown5);

                allSellNumericUpDown.Value = (decimal)double.Parse(configModel.allSellNumericUpDown);

                fireCheckBox.Checked = Convert.ToBoolean(configModel.fireCheckBox);
                fireRadioButton1.Checked = Convert.ToBoolean(configModel.fireRadioButton1);
                fireRadioButton2.Checked = Convert.ToBoolean(configModel.fireRadioButton2);

                fireCheckBox1.Checked = Convert.ToBoolean(configModel.fireCheckBox1);
                fireCheckBox2.Checked = Convert.ToBoolean(configModel.fireCheckBox2);
                fireCheckBox3.Checked = Convert.ToBoolean(configModel.fireCheckBox3);
                fireCheckBox4.Checked = Convert.ToBoolean(configModel.fireCheckBox4);
                fireCheckBox5.Checked = Convert.ToBoolean(configModel.fireCheckBox5);

                fireCountNumericUpDown1.Value = (decimal)double.Parse(configModel.fireCountNumericUpDown1);
                fireCountNumericUpDown2.Value = (decimal)double.Parse(configModel.fireCountNumericUpDown2);
                fireCountNumericUpDown3.Value = (decimal)double.Parse(configModel.fireCountNumericUpDown3);
                fireCountNumericUpDown4.Value = (decimal)double.Parse(configModel.fireCountNumericUpDown4);
                fireCountNumericUpDown5.Value = (decimal)double.Parse(configModel.fireCountNumericUpDown5);

                fireRateNumericUpDown1.Value = (decimal)double.Parse(configModel.fireRateNumericUpDown1);
                fireRateNumericUpDown2.Value = (decimal)double.Parse(configModel.fireRateNumericUpDown2);
                fireRateNumericUpDown3.Value = (decimal)double.Parse(configModel.fireRateNumericUpDown3);
                fireRateNumericUpDown4.Value = (decimal)double.Parse(configModel.fireRateNumericUpDown4);
                fireRateNumericUpDown5.Value = (decimal)double.Parse(configModel.fireRateNumericUpDown5);

                firePercentNumericUpDown1.Value = (decimal)double.Parse(configModel.firePercentNumericUpDown1);
                firePercentNumericUpDown2.Value = (decimal)double.Parse(configModel.firePercentNumericUpDown2);
                firePercentNumericUpDown3.Value = (decimal)double.Parse(configModel.firePercentNumericUpDown3);
                firePercentNumericUpDown4.Value = (decimal)double.Parse(configModel.firePercentNumericUpDown4);
                firePercentNumericUpDown5.Value = (decimal)double.Parse(configModel.firePercentNumericUpDown5);

                // Unlike the other keys, the approve key is assigned only when the file holds a
                // non-empty value. An empty saved value leaves _approveKeyValue as it was, and
                // that existing value is what gets masked below. A present value is decrypted
                // whenever isEncrypted is set, without a separate emptiness check inside the
                // condition.
                if (!string.IsNullOrEmpty(configModel.approveKeyTextBox))
                {
                    _approveKeyValue = configModel.isEncrypted
                        ? CommonFunction.DecryptField(configModel.approveKeyTextBox)
                        : configModel.approveKeyTextBox;
                }
                ApplyKeyMask(approveKeyTextBox, btnViewApproveKey, _approveKeyValue, false, 3, 0);

                // TradingView 설정 복원
                tradingviewCheckBox.Checked = Convert.ToBoolean(configModel.tradingviewCheckBox);
                tradingviewRadioButton1.Checked = Convert.ToBoolean(configModel.tradingviewRadioButton1);
                tradingviewRadioButton2.Checked = Convert.ToBoolean(configModel.tradingviewRadioButton2);
                tradingviewPercentNumericUpDown.Value = (decimal)double.Parse(configModel.tradingviewPercentNumericUpDown);
                tradingviewCountNumericUpDown.Value = (decimal)double.Parse(configModel.tradingviewCountNumericUpDown);
                tradingviewMaxCheckBox.Checked = Convert.ToBoolean(configModel.tradingviewMaxCheckBox);
                tradingviewMaxNumericUpDown.Value = (decimal)double.Parse(configModel.tradingviewMaxNumericUpDown);
                tradingviewMaxCountCheckBox.Checked = Convert.ToBoolean(configModel.tradingviewMaxCountCheckBox);
                tradingviewMaxCountNumericUpDown.Value = (decimal)double.Parse(configModel.tradingviewMaxCountNumericUpDown);

                sellTypeCheckBox2.Checked = Convert.ToBoolean(configModel.sellTypeCheckBox2);
                sellTypeCheckBox3.Checked = Convert.ToBoolean(configModel.sellTypeCheckBox3);

                startProfitNumericUpDown3.Value = (decimal)double.Parse(configModel.startProfitNumericUpDown3);
                stopProfitNumericUpDown3.Value = (decimal)double.Parse(configModel.stopProfitNumericUpDown3);
                divideLossRadioButton1.Checked = Convert.ToBoolean(configModel.divideLossRadioButton1);
                divideLossRadioButton2.Checked = Convert.ToBoolean(configModel.divideLossRadioButton2);
                divideRadioButton1.Checked = Convert.ToBoolean(configModel.divideRadioButton1);
                divideRadioButton2.Checked = Convert.ToBoolean(configModel.divideRadioButton2);

                divideLossAmountNumericUpDown1.Value = (decimal)double.Parse(configModel.divideLossAmountNumericUpDown1);
                divideLossAmountNumericUpDown2.Value = (decimal)double.Parse(configModel.divideLossAmountNumericUpDown2);
                divideLossAmountNumericUpDown3.Value = (decimal)double.Parse(configModel.divideLossAmountNumericUpDown3);
                divideLossAmountNumericUpDown4.Value = (decimal)double.Parse(configModel.divideLossAmountNumericUpDown4);
                divideLossAmountNumericUpDown5.Value = (decimal)double.Parse(configModel.divideLossAmountNumericUpDown5);

                autoBuyAllCheckBox.Checked = Convert.ToBoolean(configModel.autoBuyAllCheckBox);
                autoSellAllCheckBox.Checked = Convert.ToBoolean(configModel.autoSellAllCheckBox);

                // The API and secret keys follow the same decrypt-or-plain rule as the Telegram
                // fields. loginExchange later trims and checks these backing fields rather than
                // the text boxes.
                _apiKeyValue = (configModel.isEncrypted && !string.IsNullOrEmpty(configModel.apiKeyTextBox))
                    ? CommonFunction.DecryptField(configModel.apiKeyTextBox)
                    : (configModel.apiKeyTextBox ?? "");
                _secretKeyValue = (configModel.isEncrypted && !string.IsNullOrEmpty(configModel.secretKeyTextBox))
                    ? CommonFunction.DecryptField(configModel.secretKeyTextBox)
                    : (configModel.secretKeyTextBox ?? "");
                ApplyKeyMask(apiKeyTextBox, btnViewApiKey, _apiKeyValue, false, 8, 0);
                ApplyKeyMask(secretKeyTextBox, btnViewSecretKey, _secretKeyValue, false, 0, 0);
                // The account number and HTS ID are read as plain text and never decrypted. The
                // backing fields are always set, while the text boxes are written only when they
                // exist.
                _accountValue = configModel.accountTextBox ?? "";
                _htsIdValue = configModel.htsIdTextBox ?? "";
                if (accountTextBox != null) accountTextBox.Text = _accountValue;
                if (htsIdTextBox != null) htsIdTextBox.Text = _htsIdValue;

                // Called last so it sees every restored control value at once.
                setAllDisplay();
            }

        }

        private void startButton_Click(object sender, EventArgs e)
        {
            startCondition();
        }

        private void stopButton_Click(object sender, EventArgs e)
        {
            stopCondition();
        }

        /// <summary>
        /// Requires a completed login. OnEventConnect sets Common.isLogin before calling this
        /// method; without it, the method returns without clearing or reloading anything. Otherwise
        /// it empties Common.itemInfoList first, so each call rebuilds the list purely from the
        /// batches that reach OnCodeListLoaded.
        /// </summary>
        private void getCodeListByMarket()
        {
            if (!Common.isLogin)
            {
                return;
            }

            Common.itemInfoList = new List<ItemInfo>();

            // 종목 리스트 로드 완료 이벤트 (다시 불려도 한 번만 등록)
            Common.openApi.OnCodeListLoaded -= OnCodeListLoaded;
            // Removing a handler that was never attached is a no-op for C# events, so this pairing
            // is harmless on the first call and keeps a single subscription on later ones.
            Common.openApi.OnCodeListLoaded += OnCodeListLoaded;

            // KIS는 한 번의 LoadMasters()로 미국 nas/nys/ams 마스터를 모두 받습니다
            openApi.LoadMasters();
        }

        // 종목코드 가져오는 이벤트
        private void OnCodeListLoaded(object sender, KisCodeListLoadedArgs e)
        {
            // A batch with no items is ignored. Each batch carries one market name in e.Market,
            // and every entry added from it is tagged with that name.
            if (e.Items == null) return;

            foreach (var it in e.Items)
            {
                // ETF는 기존 항목 제거
                if (e.Market == "ETF")
                {
                    // Only ETF batches replace an entry with the same code. A code first added
                    // from another market and later seen in an ETF batch ends up listed once,
                    // tagged ETF. Batches of other markets append without checking, so a code
                    // repeated there appears twice.
                    var exist = Common.itemInfoList.Find(o => o.itemCode == it.Code);
                    if (exist != null) Common.itemInfoList.Remove(exist);
                }

                Common.itemInfoList.Add(new ItemInfo(it.Code, it.Name, e.Market));
            }
        }

        /// <summary>
        /// Receives the login result. When raised off the UI thread, it re-enters itself through
        /// Invoke, which waits for the UI-thread call to finish. It then returns, so the body below
        /// only ever runs on the UI thread.
        /// </summary>
        private void OnEventConnect(object sender, KisEventConnectArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() => OnEventConnect(sender, e)));
                return;
            }
            // A ReturnCode of zero is success; any other value takes the failure branch.
            if (e.ReturnCode == 0)
            {
                // Must be set before getCodeListByMarket below, which returns immediately while
                // this flag is false.
                Common.isLogin = true;

                CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
                CommonFunction.WriteMessage(messagTextBox, "한투 계좌에 로그인되었습니다.");
                sendTelegramMessage("한투 계좌에 로그인되었습니다.");

                string name = Common.openApi.GetLoginInfo("USER_NAME");
                string id = Common.openApi.GetLoginInfo("USER_ID");
                // The account list text goes straight into accountLabel. OnReceiveOrderNotify
                // accepts only notifications whose account matches the first eight characters of
                // this label, so its content decides which fills are processed.
                String accountList = Common.openApi.GetLoginInfo("ACCLIST");
                accountLabel.Text = accountList;

                CommonFunction.WriteMessage(messagTextBox, "계좌번호를 가져왔습니다.");

                // 잔고·체결내역 즉시 표시 (startCondition 호출 전 로그인 직후)
                RefreshAccountAllAsync();

                nameLabel.Text = name + "한투 로그인 되었습니다.";
                getCodeListByMarket();
                loginButton.Enabled = false;
            }
            else
            {
                Common.isLogin = false;

                // 한투 로그인 실패 코드/사유 표시
                var reason = !string.IsNullOrEmpty(e.ReturnMsg) ? e.ReturnMsg : "한투 로그인 중 오류가 발생하였습니다.";
                // For example, ReturnCode 3 with an empty ReturnMsg gives "[3] " followed by the
                // generic error text. A non-empty ReturnMsg replaces that text.
                var message = "[" + e.ReturnCode + "] " + reason;

                CommonFunction.WriteMessage(messagTextBox, "로그인 실패 : " + message);
                // MessageBox.Show is modal, so disconnectMango and the button re-enable below run
                // only after the user closes the dialog.
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(message, "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }

                // Re-enabled only on failure, so another login can be tried. On success the button
                // stays off. The relay connection is closed too, so the next 한투로그인 connects
                // again and its CONNECT_SUCCESS retries the login.
                disconnectMango();
                loginButton.Enabled = true;
            }
        }

        /// <summary>
        /// 한투 아이디로 로그인합니다.
        /// </summary>
        private async void loginExchange()
        {
            // 인증키등록 탭에 입력만 하고 저장하지 않은 값도 로그인에 쓰이도록 화면 값을 먼저 반영
            SyncVisibleKeyValues();
            // API KEY / SECRET KEY / 계좌번호 / HTS ID 필수 검증 (한투 로그인 전에 먼저 확인)
            {
                // Values are trimmed, so a key of only spaces counts as missing. Only the first
                // empty value is reported, checked in the order API KEY, SECRET KEY, account
                // number, HTS ID. With the API key set but the secret key and account blank, the
                // message names only SECRET KEY.
                string apiKey = (_apiKeyValue ?? "").Trim();
                string secretKey = (_secretKeyValue ?? "").Trim();
                string account = (_accountValue ?? "").Trim();
                string htsId = (_htsIdValue ?? "").Trim();
                string missing = string.IsNullOrEmpty(apiKey) ? "API KEY"
                    : (string.IsNullOrEmpty(secretKey) ? "SECRET KEY"
                    : (string.IsNullOrEmpty(account) ? "계좌번호"
                    : (string.IsNullOrEmpty(htsId) ? "HTS ID" : null)));
                if (missing != null)
                {
                    // Auto start is unchecked first. The warning is queued with BeginInvoke, so it
                    // appears after this method returns. When closed, it switches to the key
                    // registration tab and ignores any exception from that switch.
                    this.autoStartCheckBox.Checked = false;
                    this.BeginInvoke(new Action(delegate
                    {
                        MessageBox.Show(this, $"한국투자증권 \'{missing}\' 값을 입력하셔야 합니다.\r\n[인증키등록] 탭에서 입력 후 다시 시도해 주세요.", "입력값 확인", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        try { this.tabControl3.SelectedTab = this.인증키등록; } catch { }
                    }));
                    return;
                }
            }

            // With all four values present, this method only writes status lines and calls
            // connectMango. It sets no login state itself; Common.isLogin changes only in
            // OnEventConnect.
            CommonFunction.WriteMessage(this.messagTextBox, "-------------------------------------------");
            CommonFunction.WriteMessage(this.messagTextBox, "망고트레이딩 서버에 접속중입니다.");
            this.connectMango();
        }

        private void loginButton_Click(object sender, EventArgs e)
        {
            loginExchange();
        }

        /// <summary>UI스레드에서 실행</summary>
        private void RunOnUI(Action a)
        {
            // Off the UI thread the action is queued with BeginInvoke, and this method returns
            // before the action runs. On the UI thread it runs inline and has finished on return.
            // Callers cannot assume either timing.
            if (this.InvokeRequired)
                this.BeginInvoke(a);
            else
                a();
        }

        /// <summary>체결 통보 이벤트</summary>
        public void OnReceiveOrderNotify(object sender, WsOrderNotifyData data)
        {
            RunOnUI(() =>
            {
                Console.WriteLine("[OnReceiveOrderNotify][" + data.Gubun + "]");

                // Both account strings lose their dashes and are trimmed, and only their first
                // eight characters are compared. For example, "12345678-01" and a label of
                // "1234567801" match. A notification for another account is ignored, as is one
                // where either string is shorter than eight characters.
                string accNo = (data.AccNo ?? "").Replace("-", "").Trim();
                string accountText = (accountLabel.Text ?? "").Replace("-", "").Trim();

                if (accNo.Length >= 8 && accountText.Length >= 8 && accNo.Substring(0, 8) == accountText.Substring(0, 8)) {
                    // Only Gubun "0" is handled; any other value passes through with no effect.
                    if (data.Gubun.Equals("0"))
                    {
                        string code = data.StockCode;
                        string orderNo = data.OrderNo;
                        string name = data.StockName;
                        string buySellType = data.BuySellType;
                        string buySell = "";
                        string orderState = data.OrderStatus;
                        string orderQtyStr = data.OrderQty;
                        string fillPriceStr = data.FillPrice;
                        // An empty fill price is replaced by "0" before KV.Dec converts it. A fill
                        // price of zero can therefore reach the grid.
                        if (string.IsNullOrEmpty(fillPriceStr)) fillPriceStr = "0";
                        decimal fillPrice = KV.Dec(fillPriceStr);
                        string fillQtyStr = data.FillQty;

                        // A BuySellType of "1" selects the sell label and "2" the buy label. Any
                        // other code leaves the prefix empty, so the grid entry reads only the
                        // fill suffix.
                        if ("1".Equals(buySellType)) { buySell = "매도"; }
                        else if ("2".Equals(buySellType)) { buySell = "매수"; }

                        // A non-empty fill quantity always takes this branch, even for a partial
                        // fill. The acceptance and confirmation branches below run only when
                        // FillQty is empty.
                        if (fillQtyStr.Length > 0)
                        {
                            // 전량 체결 완료
                            if (fillQtyStr.Equals(orderQtyStr))
                            {
                                // A full fill is detected by text equality of the two quantities.
                                // An order of "10" with a fill of "10" is recorded, but a fill of
                                // "4" does nothing for that notification. Differently formatted
                                // text, such as "010" against "10", also counts as not full.
                                insertAutoDataGridView(buySell + "체결", code, name, fillPrice, Int32.Parse(fillQtyStr));

                                // On a full fill the code is removed from buyItemList. A fresh
                                // ItemInfo for it is appended again only when re-buy is checked,
                                // and the account view is then refreshed without waiting.
                                removeBuyItemList(code, name);

                                if (reBuyCheckBox.Checked)
                                {
                                    ItemInfo confirmItem = new ItemInfo(code, name);
                                    buyItemList.Add(confirmItem);
                                }
                                // 체결 직후 잔고·체결내역 갱신
                                RefreshAccountAllAsync();
                            }
                        }
                        else if ("접수".Equals(orderState))
                        {
                            // An accepted order only raises isRequestAccount and changes nothing
                            // else in this handler.
                            isRequestAccount = true;
                        }
                        else if ("확인".Equals(orderState))
                        {
                            // On confirmation the item is removed from buyItemList unless re-buy
                            // is checked, in which case it stays listed.
                            if (reBuyCheckBox.Checked == false)
                            {
                                removeBuyItemList(code, name);
                            }
                        }
                    }
                }
            });
        }
    }
}
