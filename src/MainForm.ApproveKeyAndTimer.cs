/*
 * Handles access-key checks against the remote service, the look of the trading screen, and a
 * timer that manages stale unfilled orders. The key requests post form data and parse the JSON
 * reply into the shared USER_MEMBER, whose fields fill the period labels and control the trading
 * buttons and auto start. insertAutoDataGridView records every order event: it adds a row to
 * autoDataGridView, writes the details to messagTextBox and sends them through
 * sendTelegramMessage. timer1_Tick drives the periodic work: key rechecks, account refreshes, the
 * timed sell-all, and cancelling or re-pricing stale orders. buyItemList holds stocks with pending
 * buys, which the buy paths add and the failure and cancel paths remove.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace MiviVel
{
	public partial class MainForm : Form
	{
		/// <summary>
		/// Posts the key-registration form with a 5-second timeout and stores the parsed reply in
		/// the shared USER_MEMBER. Because the method is async void, the caller cannot await it, so
		/// every failure has to be caught here. Timeouts, network errors and JSON errors all end in
		/// the error dialog in the catch block.
		/// </summary>
		private async void requestRegisterApproveKey(HttpContent sendData)
		{
			try
			{
				using HttpClient client = new HttpClient();
				client.Timeout = TimeSpan.FromSeconds(5.0);
				using HttpResponseMessage response = await client.PostAsync(Constants.STOCK_SERVICE_URL + "/client/registerApproveKey", sendData);
				using HttpContent content = response.Content;
				// When this is started from the UI thread, each await resumes there, so the labels
				// below can be set directly.
				string reuslt = await content.ReadAsStringAsync();
				Console.WriteLine("requestRegisterApproveKey===========" + reuslt);
				USER_MEMBER = JsonConvert.DeserializeObject<MemberModel>(reuslt);
				// Result code "0000" takes the success path. Any other code shows the server's
				// resultMessage instead.
				if ("0000".Equals(USER_MEMBER.resultCode))
				{
					string userTime = USER_MEMBER.startDate + " ~ " + USER_MEMBER.endDate;

					periodStartLabel.Text = USER_MEMBER.startDate;
					periodEndLabel.Text = USER_MEMBER.endDate;
					periodTermLabel.Text = USER_MEMBER.remainDays;
					periodApproveLabel.Text = USER_MEMBER.approveYnName;
					approveDescLabel.Text = USER_MEMBER.approveDesc;
					// The new period values are saved before the dialog opens, so they are kept
					// even if the user never closes the dialog.
					saveConfig();

					using (new CenterWinDialog(this))
					{
						MessageBox.Show("정상적으로 인증키가 등록 되었습니다.\n이용기간 : " + userTime, "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					}
					// Runs only after the user closes the modal confirmation, because
					// MessageBox.Show blocks until then.
					successVersionCheck();
				}
				else
				{
					using (new CenterWinDialog(this))
					{
						MessageBox.Show(USER_MEMBER.resultMessage, "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					}
				}
			}
			catch (Exception ex)
			{
				using (new CenterWinDialog(this))
				{
					MessageBox.Show(string.Format("오류가 발생하였습니다.\r\n[{0}]", ex.Message), "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
		}

		/// <summary>
		/// Builds the check request from the key, then hands it to requestGetApproveKeyDetail
		/// without waiting for the result.
		/// </summary>
		private void approveCheckButton_Click(object sender, EventArgs e)
		{
			// When the box is read-only, its text is ignored and the key stored in
			// _approveKeyValue is sent instead.
			if (!approveKeyTextBox.ReadOnly)
			{
				_approveKeyValue = approveKeyTextBox.Text;
			}
			string approveKey = _approveKeyValue;
			if (string.IsNullOrWhiteSpace(approveKey))
			{
				// BeginInvoke queues the warning on the UI thread and returns at once, so the
				// handler exits before the box appears.
				BeginInvoke((Action)delegate
				{
					MessageBox.Show(this, "먼저 인증키를 입력 하시기 바랍니다.", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				});
				return;
			}
			HttpContent sendData = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>
			{
				new KeyValuePair<string, string>("approveKey", approveKey),
				new KeyValuePair<string, string>("appVersion", "1.0.3")
			});
			requestGetApproveKeyDetail(sendData);
		}

		/// <summary>
		/// Asks the service for the key's details and applies them to the UI, with the same
		/// 5-second timeout and JSON-to-USER_MEMBER parsing as the register request. A "0000" reply
		/// fills the labels and enables trading. The message and follow-up action are then chosen
		/// in this order: validYn "Y", then approveYn "N", then the expired case. Errors only go to
		/// messagTextBox, with no dialog.
		/// </summary>
		private async void requestGetApproveKeyDetail(HttpContent sendData)
		{
			try
			{
				using HttpClient client = new HttpClient();
				client.Timeout = TimeSpan.FromSeconds(5.0);
				using HttpResponseMessage response = await client.PostAsync(Constants.STOCK_SERVICE_URL + "/client/getApproveKeyDetail", sendData);
				using HttpContent content = response.Content;
				string str = await content.ReadAsStringAsync();
				Console.Out.WriteLine("requestCheckUserInfo=========" + str);
				USER_MEMBER = JsonConvert.DeserializeObject<MemberModel>(str);
				if ("0000".Equals(USER_MEMBER.resultCode))
				{
					// While a trading session is running, the buttons keep the state that the
					// session set.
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
					saveConfig();
					// The validity flag is checked first, so a key with validYn "Y" never reaches
					// the approveYn test. Every other reply falls through to the expired-key
					// message.
					if ("Y".Equals(USER_MEMBER.validYn))
					{
						// The notice is only queued, so the auto-start steps below begin before
						// the box appears.
						BeginInvoke((Action)delegate
						{
							MessageBox.Show(this, "정상적인 인증키 입니다.", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						});
						// Auto start moves forward one step per check: it logs in if not logged
						// in, and it starts the condition search only when already logged in and
						// not trading.
						if (autoStartCheckBox.Checked && !Common.isLogin)
						{
							loginExchange();
						}
						else if (autoStartCheckBox.Checked && !isTrading)
						{
							startCondition();
						}
					}
					else if ("N".Equals(USER_MEMBER.approveYn))
					{
						BeginInvoke((Action)delegate
						{
							MessageBox.Show(this, "사용등록이 안된 인증키 입니다. \r\n'인증키 등록' 하시기 바랍니다.", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						});
					}
					else
					{
						BeginInvoke((Action)delegate
						{
							MessageBox.Show(this, "이용기관이 경과한 인증키 입니다. \r\n스톡서비스 사이트에서 인증키 연장후 사용하시기 바랍니다.", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						});
					}
				}
				else
				{
					CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
					CommonFunction.WriteMessage(messagTextBox, USER_MEMBER.resultMessage);
					BeginInvoke((Action)delegate
					{
						MessageBox.Show(this, USER_MEMBER.resultMessage, "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					});
				}
			}
			catch (Exception ex)
			{
				CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
				CommonFunction.WriteMessage(messagTextBox, string.Format("서버접속 오류가 발생하였습니다.\r\n[{0}]", ex.Message));
			}
		}

		private async void requestUserInfo(HttpContent sendData)
		{
			await Task.CompletedTask;
		}

		private static async void GetRequest(string url)
		{
			using HttpClient httpClient = new HttpClient();
			using HttpResponseMessage response = await httpClient.GetAsync(url);
			using HttpContent content = response.Content;
			Console.WriteLine(content.Headers);
		}

		private void MainForm_Load(object sender, EventArgs e)
		{
			ApplyTheme();
		}

		/// <summary>
		/// Gives each group of buttons a flat style with a shared grey border. Each group has its
		/// own background: normal actions, run controls, and option buttons. It then applies one
		/// header style and alternating row colour to all four grids.
		/// </summary>
		private void ApplyTheme()
		{
			// ── 버튼 색상 (밝은 파스텔 톤) ──
			Color btnNormal = Color.Linen;       // 더 밝은 산뜻한 노랑베이지
			Color btnHighlight = Color.Aqua;     // 실행 버튼
			Color btnOption = Color.LightBlue;     // 그룹박스 옵션

			// 일반 버튼
			foreach (Button btn in new[] { loginButton, requestButton, approveButton, approveCheckButton })
			{
				btn.BackColor = btnNormal;
				btn.FlatStyle = FlatStyle.Flat;
				btn.FlatAppearance.BorderColor = Color.FromArgb(140, 140, 140);
			}
			foreach (Button btn in new[] { startButton, stopButton, buyResetButton, allSellStockButton })
			{
				btn.BackColor = btnHighlight;
				btn.FlatStyle = FlatStyle.Flat;
				btn.FlatAppearance.BorderColor = Color.FromArgb(140, 140, 140);
			}
			foreach (Button btn in new[] { saveButton, loadButton, updateButton })
			{
				btn.BackColor = btnOption;
				btn.FlatStyle = FlatStyle.Flat;
				btn.FlatAppearance.BorderColor = Color.FromArgb(140, 140, 140);
			}

			// ── 그리드 헤더 색상 ──
			Color headerBack = Color.FromArgb(195, 210, 222);   // 연청회
			Color headerFore = Color.FromArgb(35, 50, 65);   // 남색 글
			Font hFont = new Font("맑은 고딕", 9.0f, FontStyle.Bold, GraphicsUnit.Point, 129);
			Color rowAlt = Color.FromArgb(245, 248, 252);
			Color selFore = Color.FromArgb(160, 180, 200);

			foreach (DataGridView dg in new[] { stockDataGridView, outstandingDataGridView, autoDataGridView, tradingViewGridView })
			{
				// Custom header colours only take effect in WinForms once the visual styles for
				// headers are turned off.
				dg.EnableHeadersVisualStyles = false;
				dg.ColumnHeadersDefaultCellStyle.BackColor = headerBack;
				dg.ColumnHeadersDefaultCellStyle.ForeColor = headerFore;
				dg.ColumnHeadersDefaultCellStyle.Font = hFont;
				dg.ColumnHeadersDefaultCellStyle.SelectionBackColor = selFore;
				dg.ColumnHeadersDefaultCellStyle.SelectionForeColor = headerFore;
				dg.AlternatingRowsDefaultCellStyle.BackColor = rowAlt;
			}

			// 도움말 버튼 초기상태 반영
			toolTipShowCheckBox_CheckedChanged(null, null);
		}


		private void MainForm_Activated(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Shows the per-order buy amount for the selected buy type and enables only the matching
		/// input. When neither radio button is checked, nothing changes.
		/// </summary>
		private void setOnceAmount()
		{
			if (buyTypeRadioButton1.Checked)
			{
				onceAmountNumericUpDown.Enabled = true;
				onceRateAmountNumericUpDown.Enabled = false;
				// Casting the decimal to long drops any fraction before the amount is formatted
				// with thousands separators.
				long amt = (long)onceAmountNumericUpDown.Value;
				onceAmountLabel.Text = string.Format("{0:N0}", amt).Trim();
			}
			else if (buyTypeRadioButton2.Checked)
			{
				onceAmountNumericUpDown.Enabled = false;
				onceRateAmountNumericUpDown.Enabled = true;
				// Percent mode takes a share of the amount shown in amountLabel4. For example, if
				// KV.Dec reads 10000 and the rate is 15, the result is 10000 × 0.15 = 1500. The
				// int cast truncates, so 1234.5 would show as 1234.
				decimal price = KV.Dec(amountLabel4.Text);
				int rate = (int)onceRateAmountNumericUpDown.Value;
				int amt = (int)(price * (rate * 0.01m));
				onceAmountLabel.Text = string.Format("{0:N0}", amt).Trim();
			}
		}

		public void buyTypeRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			// CheckedChanged fires both for the radio button being cleared and for the one being
			// set. Returning on the cleared one makes the amount update once per switch.
			if (!(sender as RadioButton).Checked)
			{
				return;
			}
			setOnceAmount();
		}

		private void onceRateAmountNumericUpDown_ValueChanged(object sender, EventArgs e)
		{
			setOnceAmount();
		}

		private void toolTipShowCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if (toolTipShowCheckBox.Checked)
			{
				toolTip1.Active = true;
				toolTipShowCheckBox.Text = "도움말 ON";
				// 밝은 풀(Aqua) 톤 ON(선명한 청록)
				toolTipShowCheckBox.BackColor = System.Drawing.Color.Aqua;
				toolTipShowCheckBox.ForeColor = System.Drawing.Color.Black;
				toolTipShowCheckBox.Font = new System.Drawing.Font("맑은 고딕", 9f, System.Drawing.FontStyle.Bold);
				toolTipShowCheckBox.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(80, 130, 190);
				toolTipShowCheckBox.FlatAppearance.BorderSize = 2;
			}
			else
			{
				toolTip1.Active = false;
				toolTipShowCheckBox.Text = "도움말 OFF";
				// 옅은 하늘색 톤 OFF
				toolTipShowCheckBox.BackColor = System.Drawing.Color.LightCyan;
				toolTipShowCheckBox.ForeColor = System.Drawing.SystemColors.ControlText;
				toolTipShowCheckBox.Font = new System.Drawing.Font("맑은 고딕", 9f, System.Drawing.FontStyle.Regular);
				toolTipShowCheckBox.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(140, 140, 140);
				toolTipShowCheckBox.FlatAppearance.BorderSize = 1;
			}
		}


		/// <summary>
		/// The row is inserted at index 0, so the newest event is always at the top of the grid.
		/// </summary>
		private void insertAutoDataGridView(string 구분, string 종목코드, string 종목명, decimal 금액, int 수량)
		{
			autoDataGridView.Rows.Insert(0);
			autoDataGridView["자동_구분", 0].Value = 구분;
			autoDataGridView["자동_시간", 0].Value = DateTime.Now.ToString("HH:mm:ss");
			autoDataGridView["자동_종목명", 0].Value = 종목명;
			autoDataGridView["자동_종목코드", 0].Value = 종목코드;
			autoDataGridView["자동_금액", 0].Value = KV.FmtPrice(금액);
			autoDataGridView["자동_수량", 0].Value = string.Format("{0:N0}", 수량);
			// The sell label is tested first, so a label containing both words would be shown in
			// red.
			if (구분.Contains("매도"))
			{
				autoDataGridView["자동_구분", 0].Style.ForeColor = System.Drawing.Color.Red;
			}
			else if (구분.Contains("매수"))
			{
				autoDataGridView["자동_구분", 0].Style.ForeColor = System.Drawing.Color.Blue;
			}
			autoDataGridView.ClearSelection();
			CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
			CommonFunction.WriteMessage(messagTextBox, "[구분]" + 구분);
			CommonFunction.WriteMessage(messagTextBox, "[종목코드]" + 종목코드);
			CommonFunction.WriteMessage(messagTextBox, "[종목명]" + 종목명);
			CommonFunction.WriteMessage(messagTextBox, "[주문수량]" + string.Format("{0:N0}", 수량) + " 주");
			// An amount of zero is reported as a market order in the log and the message, but the
			// grid cell still gets KV.FmtPrice(0).
			if (금액 == 0m)
			{
				CommonFunction.WriteMessage(messagTextBox, "[주문금액]시장가");
			}
			else
			{
				CommonFunction.WriteMessage(messagTextBox, "[주문금액]" + KV.FmtPrice(금액) + " $");
			}
			string telegramString = "";
			telegramString = telegramString + "[구분]" + 구분 + "\n";
			telegramString = telegramString + "[종목코드]" + 종목코드 + "\n";
			telegramString = telegramString + "[종목명]" + 종목명 + "\n";
			telegramString = telegramString + "[주문수량]" + string.Format("{0:N0}", 수량) + " 주\n";
			if (금액 == 0m)
			{
				telegramString += "[주문금액]시장가\n";
			}
			else
			{
				telegramString = telegramString + "[주문금액]" + KV.FmtPrice(금액) + " $\n";
			}
			// The message text repeats the log lines just written, each ending with a newline.
			sendTelegramMessage(telegramString);
		}

		private void onceAmountNumericUpDown_ValueChanged(object sender, EventArgs e)
		{
			setOnceAmount();
		}

		private void updateButton_Click(object sender, EventArgs e)
		{
			// Both update entry points open a new modal UpdateForm and keep it in updateForm.
			// ShowDialog blocks until the form closes.
			updateForm = new UpdateForm();
			updateForm.StartPosition = FormStartPosition.CenterParent;
			updateForm.ShowDialog();
		}

		private void 업데이트ToolStripMenuItem_Click(object sender, EventArgs e)
		{
			updateForm = new UpdateForm();
			updateForm.StartPosition = FormStartPosition.CenterParent;
			updateForm.ShowDialog();
		}

		private void allSellStockButton_Click(object sender, EventArgs e)
		{
			using (new CenterWinDialog(this))
			{
				// Sells only after confirmation; stocks marked as excluded are left to allSellStock.
				// (Application.MessageLoop is not checked: under Mono it reads false once any modal
				// dialog has closed, this confirmation included.)
				if (MessageBox.Show( "잔고에 있는 전체종목 매도를 실행 하시겠습니까 ? " + "\n\r(매도제외 체크한 종목은 매도되지 않습니다.) ", "수동매도(전체)", MessageBoxButtons.YesNo) == DialogResult.Yes)
				{
					// The log line and notification follow allSellStock's return, whatever orders
					// it placed.
					allSellStock("전체종목매도");
					CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
					CommonFunction.WriteMessage(messagTextBox, "전체종목매도가 실행되었습니다.");
					sendTelegramMessage("전체종목매도가 실행되었습니다. ");
				}
			}
		}

		/// <summary>
		/// Walks the list backwards so that RemoveAt does not skip the item after a removed one.
		/// Every entry with this code is removed, including duplicates. The name is used only in
		/// the console line.
		/// </summary>
		private void removeBuyItemList(string 종목코드, string 종목명)
		{
			for (int i = buyItemList.Count - 1; i >= 0; i--)
			{
				ItemInfo item = buyItemList[i];
				if (종목코드.Equals(item.itemCode))
				{
					Console.WriteLine("[removeBuyItemList 빼준다][" + 종목코드 + " 주문요청][" + 종목명 + "]");
					buyItemList.RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// Waits 1.2 seconds before sending, and because the method is async void, the caller
		/// continues without waiting. A return code of 0 counts as success and is recorded through
		/// insertAutoDataGridView. On any other code, the stock is removed from buyItemList so that
		/// it no longer counts as pending.
		/// </summary>
		private async void buyStockDirect(string sRQName, string sScreenNo, string sAccNo, int nOrderType, string sCode, int nQty, decimal nPrice, string sHogaGb, string sOrgOrderNo, string sName)
		{
			await Task.Delay(1200);
			int returnCode = openApi.SendOrder(sRQName, sScreenNo, sAccNo, nOrderType, sCode, nQty, nPrice, sHogaGb, sOrgOrderNo);
			if (returnCode == 0)
			{
				CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
				CommonFunction.WriteMessage(messagTextBox, "매수취소(재매수) 주문이 성공하였습니다.");
				CommonFunction.WriteMessage(messagTextBox, "[매수취소(재매수)][" + sCode + "][" + sName + "]");
				insertAutoDataGridView("매수취소(재매수)", sCode, sName, nPrice, nQty);
				return;
			}
			CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
			CommonFunction.WriteMessage(messagTextBox, "매도취소(재매수) 주문이 실패하였습니다.");
			CommonFunction.WriteMessage(messagTextBox, "[매수취소(재매수)][" + sCode + "][" + sName + "]");
			removeBuyItemList(sCode, sName);
		}

		/// <summary>
		/// Sends the order after the same 1.2-second delay as the buy path. On success, it lowers
		/// the sellable quantity shown in the balance grid by the quantity ordered.
		/// </summary>
		private async void sellStockDirect(string sRQName, string sScreenNo, string sAccNo, int nOrderType, string sCode, int nQty, decimal nPrice, string sHogaGb, string sOrgOrderNo, string sName)
		{
			await Task.Delay(1200);
			int returnCode = openApi.SendOrder(sRQName, sScreenNo, sAccNo, nOrderType, sCode, nQty, nPrice, sHogaGb, sOrgOrderNo);
			if (returnCode == 0)
			{
				for (int i = 0; i < stockDataGridView.RowCount; i++)
				{
					// Only the first row whose code matches is changed. If no row matches, the
					// grid stays as it is.
					string gridStockCode = stockDataGridView["잔고_종목코드", i].Value.ToString();
					if (!gridStockCode.Equals(sCode))
					{
						continue;
					}
					// The cell holds formatted text, so commas are removed before parsing. For
					// example, "1,200" minus 200 is written back as "1,000".
					int 매도가능수량 = int.Parse(stockDataGridView["잔고_가능수량", i].Value.ToString().Replace(",", ""));
					stockDataGridView["잔고_가능수량", i].Value = string.Format("{0:N0}", 매도가능수량 - nQty);
					break;
				}
				CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
				CommonFunction.WriteMessage(messagTextBox, "매도취소(재매도) 주문이 성공하였습니다.");
				CommonFunction.WriteMessage(messagTextBox, "[매도취소(재매도)][" + sCode + "][" + sName + "]");
				insertAutoDataGridView("매도취소(재매도)", sCode, sName, nPrice, nQty);
			}
			else
			{
				CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
				CommonFunction.WriteMessage(messagTextBox, "매도취소(재매도) 주문이 실패하였습니다.");
				CommonFunction.WriteMessage(messagTextBox, "[매도취소(재매도)][" + sCode + "][" + sName + "]");
			}
		}

		/// <summary>
		/// Work done on every tick: update the clock, count toward the key recheck, and run
		/// daySellStop. The rest is gated by the current time: account refresh, the timed sell-all,
		/// and, on even seconds only, the scan of unfilled orders.
		/// </summary>
		private void timer1_Tick(object sender, EventArgs e)
		{
			string nowDateString = DateTime.Now.ToString("MM-dd(ddd) HH:mm:ss");
			string timeString = DateTime.Now.ToString("HHmmss");
			timerLabel.Text = nowDateString;
			_authCheckCounter++;
			// checkApproveKey runs on every 3600th tick, and the counter starts again from zero.
			if (_authCheckCounter >= 3600)
			{
				_authCheckCounter = 0;
				checkApproveKey();
			}
			string allSellTime = allSellDateTimePicker.Value.ToString("HH") + allSellDateTimePicker.Value.ToString("mm");
			string nowTime = DateTime.Now.ToString("HHmm");
			daySellStop();
			// Tests the whole HHmmss value as a number, not only the seconds. For example, 093015
			// parses to 93015, which is divisible by 3. A refresh also needs either the forced
			// flag or ACCOUNT_POLL_SEC seconds since the last refresh, and clearing the flag means
			// it forces only one refresh.
			if (int.Parse(timeString) % 3 == 0 && (isRequestAccount || (DateTime.Now - _lastAccountRefresh).TotalSeconds >= ACCOUNT_POLL_SEC))
			{
				RefreshAccountAllAsync();
				isRequestAccount = false;
			}
			// The picker's hour and minute are compared as HHmm text, so this can match on every
			// tick within that minute. Clearing isAllSell first keeps the later ticks from selling
			// again.
			if (allSellCheckBox.Checked && allSellTime.Equals(nowTime) && isTrading && isAllSell)
			{
				isAllSell = false;
				allSellStock("당일청산");
				CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
				CommonFunction.WriteMessage(messagTextBox, "당일청산(시간) 프로세스가 실행 되었습니다.");
				CommonFunction.WriteMessage(messagTextBox, "전체종목을 매도합니다.");
				sendTelegramMessage("당일청산(시간) 프로세스가 되었습니다. ");
				sendTelegramMessage("전체종목을 매도합니다.");
			}
			// The parity of HHmmss is the parity of the last seconds digit, so unfilled orders are
			// checked only on even seconds.
			if (int.Parse(timeString) % 2 != 0)
			{
				return;
			}
			for (int i = 0; i < outstandingDataGridView.RowCount; i++)
			{
				string outTime = outstandingDataGridView["미체결_시간", i].Value.ToString();
				if (string.IsNullOrEmpty(outTime))
				{
					continue;
				}
				// The order time must be at least six characters in HHmmss form, because Substring
				// throws on shorter text. It is read as that time today.
				DateTime rowTime = Convert.ToDateTime(outTime.Substring(0, 2) + ":" + outTime.Substring(2, 2) + ":" + outTime.Substring(4, 2));
				string orderGb = outstandingDataGridView["미체결_주문구분", i].Value.ToString();
				string orderPrice = outstandingDataGridView["미체결_주문가격", i].Value.ToString().Replace(",", "");
				decimal limitPrice = KV.Dec(orderPrice);
				// Rows without a positive order price are skipped, so only priced orders are
				// corrected or cancelled.
				if (limitPrice <= 0m)
				{
					continue;
				}

				// 미체결(정상 주문) 처리
				if (orderGb.Contains("매수") && buyCancelCheckBox.Checked)
				{
					DateTime t = rowTime;
					// An order time later than now is treated as yesterday's. For example, with an
					// order at 235950 and the time now 00:00:10, this gives 20 seconds elapsed
					// instead of a negative value.
					if (t > DateTime.Now)
					{
						t = t.AddDays(-1.0);
					}
					if ((DateTime.Now - t).TotalSeconds > (double)buyWaitSecondNumericUpDown.Value)
					{
						string account = accountLabel.Text;
						string stockCode = outstandingDataGridView["미체결_종목코드", i].Value.ToString();
						string stockName = outstandingDataGridView["미체결_종목명", i].Value.ToString();
						string stockQty = outstandingDataGridView["미체결_미체결수량", i].Value.ToString().Replace(",", "");
						string orgOrderNo = outstandingDataGridView["미체결_주문번호", i].Value.ToString();
						// In direct mode, the order is re-priced instead of cancelled.
						// ReorderAllowed is keyed by stock code, while CancelAllowed below is
						// keyed by order number.
						if (buyCancelDirectCheckBox.Checked)
						{
							if (ReorderAllowed(stockCode, (double)buyWaitSecondNumericUpDown.Value))
							{
								// The time is recorded before the order is sent, so the next
								// allowed re-price is measured from this attempt.
								_lastReorderTime[stockCode] = DateTime.Now;
								decimal price = hogaPrice.ApplyPercent(limitPrice, buyReorderGainNumericUpDown.Value, isBuy: true, stockCode);
								// Order type 5 is logged as a buy correction. The new price is the
								// old limit price moved by buyReorderGainNumericUpDown percent
								// through hogaPrice.ApplyPercent.
								openApi.SendOrder("주식주문", DISPLAY_NUM, account, 5, stockCode, int.Parse(stockQty), price, "00", orgOrderNo);
								insertAutoDataGridView("매수정정", stockCode, stockName, price, int.Parse(stockQty));
								// The row is removed and the method returns right away, so at most
								// one order is acted on per tick, and removing at index i cannot
								// upset the loop.
								outstandingDataGridView.Rows.RemoveAt(i);
								return;
							}
						}
						else if (CancelAllowed(orgOrderNo, (double)buyWaitSecondNumericUpDown.Value))
						{
							// The cancel time is recorded before sending, so it stays in place
							// even when the send fails.
							_cancelRequested[orgOrderNo] = DateTime.Now;
							// Order type 3 cancels a buy order. The unfilled quantity and price 0 are
							// passed with the original order number that identifies what to cancel.
							int returnCode = openApi.SendOrder("주식주문", DISPLAY_NUM, account, 3, stockCode, int.Parse(stockQty), 0m, "00", orgOrderNo);
							if (returnCode == 0)
							{
								CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
								CommonFunction.WriteMessage(messagTextBox, "매수주문 취소가 성공하였습니다...");
								CommonFunction.WriteMessage(messagTextBox, "[매수취소요청][" + stockCode + "][" + stockName + "]");
								insertAutoDataGridView("매수취소", stockCode, stockName, limitPrice, int.Parse(stockQty));
								// A cancelled buy is also removed from buyItemList, so the stock
								// no longer counts as pending.
								removeBuyItemList(stockCode, stockName);
								outstandingDataGridView.Rows.RemoveAt(i);
								return;
							}
							else
							{
								CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
								CommonFunction.WriteMessage(messagTextBox, "매수주문 취소가 실패하였습니다...");
								// On failure, the loop goes on to later rows in the same tick.
								CommonFunction.WriteMessage(messagTextBox, "[매수취소요청][" + stockCode + "][" + stockName + "]");
							}
						}
					}
				}
				else if (orderGb.Contains("매도") && sellCancelCheckBox.Checked)
				{
					DateTime t2 = rowTime;
					if (t2 > DateTime.Now)
					{
						t2 = t2.AddDays(-1.0);
					}
					// Sell rows use their own wait time and follow the same pattern as buys:
					// re-price in direct mode, otherwise cancel.
					if (!((DateTime.Now - t2).TotalSeconds > (double)sellWaitSecondNumericUpDown.Value))
					{
						continue;
					}
					string account = accountLabel.Text;
					string stockCode = outstandingDataGridView["미체결_종목코드", i].Value.ToString();
					string stockName = outstandingDataGridView["미체결_종목명", i].Value.ToString();
					string stockQty = outstandingDataGridView["미체결_미체결수량", i].Value.ToString().Replace(",", "");
					string orgOrderNo = outstandingDataGridView["미체결_주문번호", i].Value.ToString();

					if (sellCancelDirectCheckBox.Checked)
					{
						if (ReorderAllowed(stockCode, (double)sellWaitSecondNumericUpDown.Value))
						{
							_lastReorderTime[stockCode] = DateTime.Now;
							decimal price = hogaPrice.ApplyPercent(limitPrice, sellReorderGainNumericUpDown.Value, isBuy: false, stockCode);
							// Order type 6 is logged as a sell correction, and its price comes
							// from sellReorderGainNumericUpDown with isBuy set to false.
							openApi.SendOrder("주식주문", DISPLAY_NUM, account, 6, stockCode, int.Parse(stockQty), price, "00", orgOrderNo);
							insertAutoDataGridView("매도정정", stockCode, stockName, price, int.Parse(stockQty));
							outstandingDataGridView.Rows.RemoveAt(i);
							return;
						}
					}
					else if (CancelAllowed(orgOrderNo, (double)sellWaitSecondNumericUpDown.Value))
					{
						_cancelRequested[orgOrderNo] = DateTime.Now;
						// Order type 4 cancels the sell order with price 0. Unlike a buy cancel,
						// it leaves buyItemList unchanged.
						int returnCode = openApi.SendOrder("주식주문", DISPLAY_NUM, account, 4, stockCode, int.Parse(stockQty), 0m, "00", orgOrderNo);
						if (returnCode == 0)
						{
							CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
							CommonFunction.WriteMessage(messagTextBox, "매도주문 취소가 성공하였습니다...");
							CommonFunction.WriteMessage(messagTextBox, "[매도취소요청][" + stockCode + "][" + stockName + "]");
							insertAutoDataGridView("매도취소", stockCode, stockName, limitPrice, int.Parse(stockQty));
							outstandingDataGridView.Rows.RemoveAt(i);
							return;
						}
						else
						{
							CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
							CommonFunction.WriteMessage(messagTextBox, "매도주문 취소가 실패하였습니다.");
							CommonFunction.WriteMessage(messagTextBox, "[매도취소요청][" + stockCode + "][" + stockName + "]");
						}
					}
				}
			}
		}

		private void allBuyStock()
		{
			_ = stockDataGridView.RowCount;
			_ = (int)totalCountNumericUpDown.Value;
		}

		/// <summary>
		/// Places one buy for the given quantity at the current price, or at the adjusted price. A
		/// zero or negative quantity returns before anything is sent. The first two characters of
		/// the buy combo's text give the order type, so that text must be at least two characters
		/// long.
		/// </summary>
		private void buyDayStock(string stockCode, decimal nowPrice, int nQty)
		{
			string stockName = openApi.GetMasterCodeName(stockCode);
			string account = accountLabel.Text;
			decimal price = nowPrice;
			// The order type comes from the buy combo, as in buyOrder; only type "00" gets the
			// percentage adjustment below.
			string orderGb = optionBuyComboBox.Text.Substring(0, 2);
			if (nQty <= 0)
			{
				return;
			}
			if (!"03".Equals(orderGb) && "00".Equals(orderGb))
			{
				price = hogaPrice.ApplyPercent(price, buyHogaNumericUpDown.Value, isBuy: true, stockCode);
			}
			int returnCode = openApi.SendOrder("주식주문", DISPLAY_NUM, account, 1, stockCode, nQty, price, orderGb, "");
			if (returnCode == 0)
			{
				// On success, the buy is logged, DAY_BUY_COUNT goes up, and the stock is removed
				// and then re-added. This leaves exactly one entry for it in buyItemList.
				insertAutoDataGridView("당일매수", stockCode, stockName, price, nQty);
				DAY_BUY_COUNT++;
				removeBuyItemList(stockCode, stockName);
				ItemInfo info = new ItemInfo(stockCode, stockName);
				buyItemList.Add(info);
				return;
			}
			CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
			CommonFunction.WriteMessage(messagTextBox, "자동주문 매수주문이 실패하였습니다.");
			CommonFunction.WriteMessage(messagTextBox, "[자동주문 매수요청 실패][" + stockCode + "][" + stockName + "][" + returnCode + "]");
		}

		/// <summary>
		/// Matches the enabled state of the controls to the current options. The time-range pickers
		/// are disabled when buyTimeCheckBox is checked. For each side, type "03" disables the
		/// price-offset and cancel controls and type "00" enables them. Any other type leaves them
		/// as they are.
		/// </summary>
		private void setAllDisplay()
		{
			if (buyTimeCheckBox.Checked)
			{
				buyTimePicker1.Enabled = false;
				buyTimePicker2.Enabled = false;
			}
			else
			{
				buyTimePicker1.Enabled = true;
				buyTimePicker2.Enabled = true;
			}
			string orderGb = optionBuyComboBox.Text.Substring(0, 2);
			if ("03".Equals(orderGb))
			{
				buyHogaNumericUpDown.Enabled = false;
				buyHogaLabel.Enabled = false;
				buyWaitSecondNumericUpDown.Enabled = false;
				buyCancelCheckBox.Enabled = false;
				buyCancelDirectCheckBox.Enabled = false;
				// The cancel boxes are also unchecked, not just disabled, because timer1_Tick
				// reads only their Checked state.
				buyCancelCheckBox.Checked = false;
				buyCancelDirectCheckBox.Checked = false;
			}
			else if ("00".Equals(orderGb))
			{
				buyHogaNumericUpDown.Enabled = true;
				buyHogaLabel.Enabled = true;
				buyWaitSecondNumericUpDown.Enabled = true;
				buyCancelCheckBox.Enabled = true;
				buyCancelDirectCheckBox.Enabled = true;
			}
			string orderGb2 = optionSellComboBox.Text.Substring(0, 2);
			if ("03".Equals(orderGb2))
			{
				sellHogaNumericUpDown.Enabled = false;
				sellHogaLabel.Enabled = false;
				sellCancelCheckBox.Enabled = false;
				sellWaitSecondNumericUpDown.Enabled = false;
				sellCancelDirectCheckBox.Enabled = false;
				sellCancelCheckBox.Checked = false;
				sellCancelDirectCheckBox.Checked = false;
			}
			else if ("00".Equals(orderGb2))
			{
				sellHogaNumericUpDown.Enabled = true;
				sellHogaLabel.Enabled = true;
				sellCancelCheckBox.Enabled = true;
				sellWaitSecondNumericUpDown.Enabled = true;
				sellCancelDirectCheckBox.Enabled = true;
			}
		}

		/// <summary>
		/// The combo-box and checkbox handlers all re-run the whole display update rather than a
		/// part of it.
		/// </summary>
		private void optionBuyComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			setAllDisplay();
		}

		private void optionSellComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			setAllDisplay();
		}

		private void allBuyCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			setAllDisplay();
		}
	}
}
