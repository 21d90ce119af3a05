using System;
using System.Drawing;
using System.Windows.Forms;

namespace MiviVel
{
	partial class MainForm
	{
		/// <summary>
		/// 사용 중인 모든 리소스를 정리합니다.
		/// </summary>
		/// <param name="disposing">관리되는 리소스를 삭제해야 하면 true이고, 그렇지 않으면 false입니다.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form 디자이너에서 생성한 코드

		/// <summary>
		/// 디자이너 지원에 필요한 메서드입니다.
		/// 이 메서드의 내용을 코드 편집기로 수정하지 마세요.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.loginButton = new Button();
			this.requestButton = new Button();
			this.startButton = new Button();
			this.menuStrip1 = new MenuStrip();
			this.statusStrip1 = new StatusStrip();
			this.nameLabel = new ToolStripStatusLabel();
			this.groupBox5 = new GroupBox();
			this.stopButton = new Button();
			this.groupBox6 = new GroupBox();
			this.messagTextBox = new RichTextBox();
			this.tableLayoutPanel10 = new TableLayoutPanel();
			this.stopLossNumericUpDown = new NumericUpDown();
			this.stopLossCheckBox = new CheckBox();
			this.takeProfitNumericUpDown = new NumericUpDown();
			this.tabControl1 = new TabControl();
			this.잔고 = new TabPage();
			this.미체결 = new TabPage();
			this.outstandingDataGridView = new DataGridView();
			this.amountLabel5 = new Label();
			this.label13 = new Label();
			this.label3 = new Label();
			this.label4 = new Label();
			this.amountLabel1 = new Label();
			this.amountLabel3 = new Label();
			this.label7 = new Label();
			this.label8 = new Label();
			this.amountLabel2 = new Label();
			this.amountLabel4 = new Label();
			this.optionBuyComboBox = new ComboBox();
			this.optionSellComboBox = new ComboBox();
			this.label1 = new Label();
			this.totalCountNumericUpDown = new NumericUpDown();
			this.onceAmountNumericUpDown = new NumericUpDown();
			this.saveButton = new Button();
			this.label5 = new Label();
			this.timerLabel = new Label();
			this.buyResetButton = new Button();
			this.autoStartCheckBox = new CheckBox();
			this.groupBox7 = new GroupBox();
			this.tableLayoutPanel2 = new TableLayoutPanel();
			this.label12 = new Label();
			this.label14 = new Label();
			this.stopProfitNumericUpDown = new NumericUpDown();
			this.tralLabel2 = new Label();
			this.sellHogaLabel = new Label();
			this.sellHogaNumericUpDown = new NumericUpDown();
			this.buyHogaLabel = new Label();
			this.buyHogaNumericUpDown = new NumericUpDown();
			this.buyReorderGainNumericUpDown = new NumericUpDown();
			this.sellReorderGainNumericUpDown = new NumericUpDown();
			this.groupBox3 = new GroupBox();
			this.tableLayoutPanel5 = new TableLayoutPanel();
			this.stockDataGridView = new DataGridView();
			this.트레이딩뷰 = new TabPage();
			this.tabControl2 = new TabControl();
			this.groupBox4 = new GroupBox();
			this.tableLayoutPanel3 = new TableLayoutPanel();
			this.label32 = new Label();
			this.loadButton = new Button();
			this.tableLayoutPanel6 = new TableLayoutPanel();
			this.sep1Panel = new Panel();
			this.sep2Panel = new Panel();
			this.sep3Panel = new Panel();
			this.exitButton = new Button();
			this.buyTimePicker1 = new DateTimePicker();
			this.buyTimePicker2 = new DateTimePicker();
			this.buyTimeCheckBox = new CheckBox();
			this.waterCheckBox = new CheckBox();
			this.startProfitNumericUpDown = new NumericUpDown();
			this.tralLabel1 = new Label();
			this.takeProfitCheckBox = new CheckBox();
			this.tabPage5 = new TabPage();
			this.timeSellCheckBox = new CheckBox();
			this.timeSellNumericUpDown = new NumericUpDown();
			this.delaySellCheckBox = new CheckBox();
			this.delaySellNumericUpDown = new NumericUpDown();
			this.autoDataGridView = new DataGridView();
			this.divideCheckBox2 = new CheckBox();
			this.divideCountNumericUpDown2 = new NumericUpDown();
			this.divideCheckBox1 = new CheckBox();
			this.divideCountNumericUpDown1 = new NumericUpDown();
			this.divideLabel2 = new Label();
			this.divideRateNumericUpDown1 = new NumericUpDown();
			this.divideCountNumericUpDown3 = new NumericUpDown();
			this.divideRateNumericUpDown2 = new NumericUpDown();
			this.divideRateNumericUpDown3 = new NumericUpDown();
			this.divideCheckBox3 = new CheckBox();
			this.divideCheckBox = new CheckBox();
			this.groupBox8 = new GroupBox();
			this.tableLayoutPanel7 = new TableLayoutPanel();
			this.waterCheckBox1 = new CheckBox();
			this.waterCountNumericUpDown1 = new NumericUpDown();
			this.waterRateNumericUpDown1 = new NumericUpDown();
			this.waterCheckBox2 = new CheckBox();
			this.waterCountNumericUpDown2 = new NumericUpDown();
			this.waterRateNumericUpDown2 = new NumericUpDown();
			this.waterCheckBox3 = new CheckBox();
			this.waterCountNumericUpDown3 = new NumericUpDown();
			this.waterRateNumericUpDown3 = new NumericUpDown();
			this.allSellDateTimePicker = new DateTimePicker();
			this.allSellCheckBox = new CheckBox();
			this.tabControl3 = new TabControl();
			this.일반설정 = new TabPage();
			this.매수매도설정 = new TabPage();
			this.groupBox11 = new GroupBox();
			this.tableLayoutPanel11 = new TableLayoutPanel();
			this.toolTip1 = new ToolTip(this.components);
			this.autoSellCheckBox = new CheckBox();
			this.autoBuyCheckBox = new CheckBox();
			this.groupBox12 = new GroupBox();
			this.tableLayoutPanel12 = new TableLayoutPanel();
			this.waterCheckBox4 = new CheckBox();
			this.waterCountNumericUpDown4 = new NumericUpDown();
			this.waterCountNumericUpDown5 = new NumericUpDown();
			this.waterRateNumericUpDown4 = new NumericUpDown();
			this.waterRateNumericUpDown5 = new NumericUpDown();
			this.waterCheckBox5 = new CheckBox();
			this.divideCheckBox5 = new CheckBox();
			this.divideCheckBox4 = new CheckBox();
			this.divideCountNumericUpDown4 = new NumericUpDown();
			this.divideCountNumericUpDown5 = new NumericUpDown();
			this.divideRateNumericUpDown4 = new NumericUpDown();
			this.divideRateNumericUpDown5 = new NumericUpDown();
			this.mangoScheduleMenuItem = new ToolStripMenuItem();
			this.onceRateAmountNumericUpDown = new NumericUpDown();
			this.buyTypeRadioButton2 = new RadioButton();
			this.buyTypeRadioButton1 = new RadioButton();
			this.label6 = new Label();
			this.onceAmountLabel = new Label();
			this.timer1 = new Timer(this.components);
			this.toolTipShowCheckBox = new CheckBox();
			this.allSellStockButton = new Button();
			this.reBuyCheckBox = new CheckBox();
			this.sellCancelCheckBox = new CheckBox();
			this.buyWaitSecondNumericUpDown = new NumericUpDown();
			this.buyCancelCheckBox = new CheckBox();
			this.sellWaitSecondNumericUpDown = new NumericUpDown();
			this.buyCancelDirectCheckBox = new CheckBox();
			this.sellCancelDirectCheckBox = new CheckBox();
			this.groupBox13 = new GroupBox();
			this.tableLayoutPanel13 = new TableLayoutPanel();
			this.waterResetBuyCheckBox = new CheckBox();
			this.waterProfitNumericUpDown = new NumericUpDown();
			this.totalStockCountLabel = new Label();
			this.label10 = new Label();
			this.divideResetSellCheckBox = new CheckBox();
			this.자동_구분 = new DataGridViewTextBoxColumn();
			this.자동_시간 = new DataGridViewTextBoxColumn();
			this.자동_종목명 = new DataGridViewTextBoxColumn();
			this.자동_수량 = new DataGridViewTextBoxColumn();
			this.자동_금액 = new DataGridViewTextBoxColumn();
			this.자동_종목코드 = new DataGridViewTextBoxColumn();
			this.daySellStopCheckBox = new CheckBox();
			this.분할매수분할매도설정 = new TabPage();
			this.groupBox15 = new GroupBox();
			this.tableLayoutPanel15 = new TableLayoutPanel();
			this.divideLossRateNumericUpDown5 = new NumericUpDown();
			this.divideLossRateNumericUpDown4 = new NumericUpDown();
			this.divideLossRateNumericUpDown3 = new NumericUpDown();
			this.divideLossRateNumericUpDown2 = new NumericUpDown();
			this.divideLossRateNumericUpDown1 = new NumericUpDown();
			this.divideLossCheckBox5 = new CheckBox();
			this.divideLossCheckBox = new CheckBox();
			this.divideLossCountNumericUpDown3 = new NumericUpDown();
			this.divideSellLabel2 = new Label();
			this.divideLossCheckBox1 = new CheckBox();
			this.divideLossCountNumericUpDown1 = new NumericUpDown();
			this.divideLossCountNumericUpDown2 = new NumericUpDown();
			this.divideLossCheckBox2 = new CheckBox();
			this.divideLossCheckBox3 = new CheckBox();
			this.divideLossCheckBox4 = new CheckBox();
			this.divideLossCountNumericUpDown4 = new NumericUpDown();
			this.divideLossCountNumericUpDown5 = new NumericUpDown();
			this.waterRadioButton2 = new RadioButton();
			this.waterRadioButton1 = new RadioButton();
			this.waterPercentNumericUpDown5 = new NumericUpDown();
			this.waterPercentNumericUpDown4 = new NumericUpDown();
			this.waterPercentNumericUpDown3 = new NumericUpDown();
			this.waterPercentNumericUpDown2 = new NumericUpDown();
			this.waterPercentNumericUpDown1 = new NumericUpDown();
			this.groupBox16 = new GroupBox();
			this.tableLayoutPanel16 = new TableLayoutPanel();
			this.firePercentNumericUpDown5 = new NumericUpDown();
			this.firePercentNumericUpDown4 = new NumericUpDown();
			this.firePercentNumericUpDown3 = new NumericUpDown();
			this.firePercentNumericUpDown2 = new NumericUpDown();
			this.firePercentNumericUpDown1 = new NumericUpDown();
			this.fireCheckBox1 = new CheckBox();
			this.fireCheckBox2 = new CheckBox();
			this.fireCheckBox3 = new CheckBox();
			this.fireCheckBox4 = new CheckBox();
			this.fireCheckBox5 = new CheckBox();
			this.fireLabel1 = new Label();
			this.fireRateNumericUpDown1 = new NumericUpDown();
			this.fireRateNumericUpDown2 = new NumericUpDown();
			this.fireRateNumericUpDown3 = new NumericUpDown();
			this.fireRateNumericUpDown4 = new NumericUpDown();
			this.fireRateNumericUpDown5 = new NumericUpDown();
			this.fireCountNumericUpDown1 = new NumericUpDown();
			this.fireCountNumericUpDown2 = new NumericUpDown();
			this.fireCountNumericUpDown3 = new NumericUpDown();
			this.fireCountNumericUpDown4 = new NumericUpDown();
			this.fireCountNumericUpDown5 = new NumericUpDown();
			this.waterLabel1 = new Label();
			this.allSellNumericUpDown = new NumericUpDown();
			this.divideResetSellNumericUpDown = new NumericUpDown();
			this.fireCheckBox = new CheckBox();
			this.fireRadioButton2 = new RadioButton();
			this.fireRadioButton1 = new RadioButton();
			this.인증키등록 = new TabPage();
			this.groupBox10 = new GroupBox();
			this.tableLayoutPanel9 = new TableLayoutPanel();
			this.approveDescLabel = new Label();
			this.label27 = new Label();
			this.periodApproveLabel = new Label();
			this.label25 = new Label();
			this.periodTermLabel = new Label();
			this.periodEndLabel = new Label();
			this.label19 = new Label();
			this.approveKeyTextBox = new TextBox();
			this.periodStartLabel = new Label();
			this.label20 = new Label();
			this.label21 = new Label();
			this.label22 = new Label();
			this.approveButton = new Button();
			this.approveCheckButton = new Button();
			this.groupBox2 = new GroupBox();
			this.tableLayoutPanel4 = new TableLayoutPanel();
			this.telegramChatIdTextBox = new TextBox();
			this.label9 = new Label();
			this.telegramTokenTextBox = new TextBox();
			this.label11 = new Label();
			this.label18 = new Label();
			this.telegramCheckBox = new CheckBox();
			this.secretKeyTextBox = new TextBox();
			this.label38 = new Label();
			this.apiKeyTextBox = new TextBox();
			this.accountTextBox = new TextBox();
			this.htsIdTextBox = new TextBox();
			this.accountInputLabel = new Label();
			this.htsIdLabel = new Label();
			this.tradingViewGridView = new DataGridView();
			this.groupBox17 = new GroupBox();
			this.tableLayoutPanel17 = new TableLayoutPanel();
			this.tradingviewMaxCountNumericUpDown = new NumericUpDown();
			this.tradingviewMaxCountCheckBox = new CheckBox();
			this.tradingviewMaxNumericUpDown = new NumericUpDown();
			this.tradingviewMaxCheckBox = new CheckBox();
			this.tradingviewCountNumericUpDown = new NumericUpDown();
			this.tradingviewRadioButton1 = new RadioButton();
			this.tradingviewCheckBox = new CheckBox();
			this.tradingviewRadioButton2 = new RadioButton();
			this.tradingviewPercentNumericUpDown = new NumericUpDown();
			this.blinkTimer = new Timer(this.components);
			this.connectionStatusLabel = new ToolStripStatusLabel();
			this.mangoStatusLabel = new ToolStripStatusLabel();
			this.updateButton = new Button();
			this.manualButton = new Button();
			this.btnViewApproveKey = new Button();
			this.btnViewApiKey = new Button();
			this.btnViewSecretKey = new Button();
			this.btnViewToken = new Button();
			this.btnViewChatId = new Button();
			this.미체결_주문취소 = new DataGridViewButtonColumn();
			this.미체결_종목명 = new DataGridViewTextBoxColumn();
			this.미체결_주문수량 = new DataGridViewTextBoxColumn();
			this.미체결_주문가격 = new DataGridViewTextBoxColumn();
			this.미체결_미체결수량 = new DataGridViewTextBoxColumn();
			this.미체결_주문구분 = new DataGridViewTextBoxColumn();
			this.미체결_시간 = new DataGridViewTextBoxColumn();
			this.미체결_현재가 = new DataGridViewTextBoxColumn();
			this.미체결_주문번호 = new DataGridViewTextBoxColumn();
			this.미체결_종목코드 = new DataGridViewTextBoxColumn();
			this.sellTypeCheckBox2 = new CheckBox();
			this.stopProfitNumericUpDown3 = new NumericUpDown();
			this.label33 = new Label();
			this.startProfitNumericUpDown3 = new NumericUpDown();
			this.label2 = new Label();
			this.sellTypeCheckBox3 = new CheckBox();
			this.divideLossAmountNumericUpDown5 = new NumericUpDown();
			this.divideLossAmountNumericUpDown4 = new NumericUpDown();
			this.divideLossAmountNumericUpDown3 = new NumericUpDown();
			this.divideLossAmountNumericUpDown2 = new NumericUpDown();
			this.divideLossAmountNumericUpDown1 = new NumericUpDown();
			this.divideLossRadioButton2 = new RadioButton();
			this.divideLossRadioButton1 = new RadioButton();
			this.divideAmountNumericUpDown5 = new NumericUpDown();
			this.divideAmountNumericUpDown4 = new NumericUpDown();
			this.divideAmountNumericUpDown3 = new NumericUpDown();
			this.divideAmountNumericUpDown2 = new NumericUpDown();
			this.divideAmountNumericUpDown1 = new NumericUpDown();
			this.divideRadioButton2 = new RadioButton();
			this.divideRadioButton1 = new RadioButton();
			this.tradingview_exchange = new DataGridViewTextBoxColumn();
			this.tradingview_tickername = new DataGridViewTextBoxColumn();
			this.tradingview_ticker = new DataGridViewTextBoxColumn();
			this.tradingview_price = new DataGridViewTextBoxColumn();
			this.tradingview_position = new DataGridViewTextBoxColumn();
			this.tradingview_action = new DataGridViewTextBoxColumn();
			this.tradingview_timereceive = new DataGridViewTextBoxColumn();
			this.tradingview_message = new DataGridViewTextBoxColumn();
			this.tradingview_timenow = new DataGridViewTextBoxColumn();
			this.accountLabel = new Label();
			this.oneBuyCheckBox = new CheckBox();
			this.autoBuyAllCheckBox = new CheckBox();
			this.autoSellAllCheckBox = new CheckBox();
			this.잔고_구분 = new DataGridViewTextBoxColumn();
			this.잔고_매도 = new DataGridViewButtonColumn();
			this.잔고_절반매도 = new DataGridViewButtonColumn();
			this.잔고_매도제외 = new DataGridViewCheckBoxColumn();
			this.잔고_종목코드 = new DataGridViewTextBoxColumn();
			this.잔고_종목명 = new DataGridViewTextBoxColumn();
			this.잔고_평가손익 = new DataGridViewTextBoxColumn();
			this.잔고_수익률 = new DataGridViewTextBoxColumn();
			this.잔고_매입가 = new DataGridViewTextBoxColumn();
			this.잔고_보유수량 = new DataGridViewTextBoxColumn();
			this.잔고_가능수량 = new DataGridViewTextBoxColumn();
			this.잔고_현재가 = new DataGridViewTextBoxColumn();
			this.잔고_매입금액 = new DataGridViewTextBoxColumn();
			this.잔고_평가금액 = new DataGridViewTextBoxColumn();
			this.잔고_트레이딩뷰매수횟수 = new DataGridViewTextBoxColumn();
			this.잔고_분할매수횟수 = new DataGridViewTextBoxColumn();
			this.잔고_분할매수횟수이익 = new DataGridViewTextBoxColumn();
			this.잔고_분할매도횟수손실 = new DataGridViewTextBoxColumn();
			this.잔고_분할매도횟수 = new DataGridViewTextBoxColumn();
			this.잔고_목표수익율 = new DataGridViewTextBoxColumn();
			this.잔고_스탑기준율 = new DataGridViewTextBoxColumn();
			this.잔고_목표수익율손실 = new DataGridViewTextBoxColumn();
			this.잔고_스탑기준율손실 = new DataGridViewTextBoxColumn();
			this.잔고_매도보류 = new DataGridViewTextBoxColumn();
			this.잔고_강제청산 = new DataGridViewTextBoxColumn();
			this.잔고_수수료합 = new DataGridViewTextBoxColumn();
			this.잔고_세금 = new DataGridViewTextBoxColumn();
			this.menuStrip1.SuspendLayout();
			this.statusStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox5
			// 
			this.groupBox5.Controls.Add(this.tableLayoutPanel10);
			this.groupBox5.Text = "자동매매";
			this.groupBox5.Location = new Point(6, 28);
			this.groupBox5.Size = new Size(460, 62);
			this.groupBox5.Name = "groupBox5";
			// 
			// tableLayoutPanel10
			// 
			this.tableLayoutPanel10.ColumnCount = 4;
			this.tableLayoutPanel10.RowCount = 1;
			this.tableLayoutPanel10.Dock = DockStyle.Fill;
			this.tableLayoutPanel10.Controls.Add(this.loginButton, 0, 0);
			this.tableLayoutPanel10.Controls.Add(this.requestButton, 1, 0);
			this.tableLayoutPanel10.Controls.Add(this.startButton, 2, 0);
			this.tableLayoutPanel10.Controls.Add(this.stopButton, 3, 0);
			this.tableLayoutPanel10.Name = "tableLayoutPanel10";
			// 
			// loginButton
			// 
			this.loginButton.Size = new Size(105, 30);
			this.loginButton.Text = "한투로그인";
			this.loginButton.Name = "loginButton";
			// 
			// requestButton
			// 
			this.requestButton.Size = new Size(105, 30);
			this.requestButton.Text = "잔고조회";
			this.requestButton.Name = "requestButton";
			// 
			// startButton
			// 
			this.startButton.Size = new Size(105, 30);
			this.startButton.Text = "자동매매 시작";
			this.startButton.Name = "startButton";
			// 
			// stopButton
			// 
			this.stopButton.Size = new Size(105, 30);
			this.stopButton.Text = "자동매매 중지";
			this.stopButton.Name = "stopButton";
			// 
			// tableLayoutPanel6
			// 
			this.tableLayoutPanel6.Location = new Point(470, 38);
			this.tableLayoutPanel6.Size = new Size(1104, 40);
			this.tableLayoutPanel6.ColumnCount = 13;
			this.tableLayoutPanel6.RowCount = 1;
			this.tableLayoutPanel6.Controls.Add(this.saveButton, 0, 0);
			this.tableLayoutPanel6.Controls.Add(this.loadButton, 1, 0);
			this.tableLayoutPanel6.Controls.Add(this.sep1Panel, 2, 0);
			this.tableLayoutPanel6.Controls.Add(this.buyResetButton, 3, 0);
			this.tableLayoutPanel6.Controls.Add(this.allSellStockButton, 4, 0);
			this.tableLayoutPanel6.Controls.Add(this.label32, 5, 0);
			this.tableLayoutPanel6.Controls.Add(this.allSellNumericUpDown, 6, 0);
			this.tableLayoutPanel6.Controls.Add(this.sep2Panel, 7, 0);
			this.tableLayoutPanel6.Controls.Add(this.toolTipShowCheckBox, 8, 0);
			this.tableLayoutPanel6.Controls.Add(this.sep3Panel, 9, 0);
			this.tableLayoutPanel6.Controls.Add(this.updateButton, 10, 0);
			this.tableLayoutPanel6.Controls.Add(this.manualButton, 11, 0);
			this.tableLayoutPanel6.Controls.Add(this.exitButton, 12, 0);
			this.tableLayoutPanel6.Name = "tableLayoutPanel6";
			// 
			// saveButton
			// 
			this.saveButton.Size = new Size(100, 30);
			this.saveButton.Text = "설정저장";
			this.saveButton.Name = "saveButton";
			// 
			// loadButton
			// 
			this.loadButton.Size = new Size(100, 30);
			this.loadButton.Text = "설정불러오기";
			this.loadButton.Name = "loadButton";
			// 
			// sep1Panel
			// 
			this.sep1Panel.BackColor = SystemColors.ControlDark;
			this.sep1Panel.Size = new Size(2, 30);
			this.sep1Panel.Name = "sep1Panel";
			// 
			// buyResetButton
			// 
			this.buyResetButton.Size = new Size(100, 30);
			this.buyResetButton.Text = "매수리셋";
			this.buyResetButton.Name = "buyResetButton";
			this.buyResetButton.Click += new EventHandler(this.buyResetButton_Click);
			// 
			// allSellStockButton
			// 
			this.allSellStockButton.Size = new Size(100, 30);
			this.allSellStockButton.Text = "전체종목매도";
			this.allSellStockButton.Name = "allSellStockButton";
			this.allSellStockButton.Click += new EventHandler(this.allSellStockButton_Click);
			// 
			// label32
			// 
			this.label32.AutoSize = true;
			this.label32.Text = "전체매도 비율(%)";
			this.label32.Anchor = AnchorStyles.Left;
			this.label32.Name = "label32";
			// 
			// allSellNumericUpDown
			// 
			this.allSellNumericUpDown.Maximum = 100M;
			this.allSellNumericUpDown.Size = new Size(60, 21);
			this.allSellNumericUpDown.Value = 100M;
			this.allSellNumericUpDown.Anchor = AnchorStyles.Left;
			this.allSellNumericUpDown.Name = "allSellNumericUpDown";
			// 
			// sep2Panel
			// 
			this.sep2Panel.BackColor = SystemColors.ControlDark;
			this.sep2Panel.Size = new Size(2, 30);
			this.sep2Panel.Name = "sep2Panel";
			// 
			// toolTipShowCheckBox
			// 
			this.toolTipShowCheckBox.Appearance = Appearance.Button;
			this.toolTipShowCheckBox.Size = new Size(100, 30);
			this.toolTipShowCheckBox.Text = "도움말 OFF";
			this.toolTipShowCheckBox.TextAlign = ContentAlignment.MiddleCenter;
			this.toolTipShowCheckBox.Name = "toolTipShowCheckBox";
			this.toolTipShowCheckBox.CheckedChanged += new EventHandler(this.toolTipShowCheckBox_CheckedChanged);
			// 
			// sep3Panel
			// 
			this.sep3Panel.BackColor = SystemColors.ControlDark;
			this.sep3Panel.Size = new Size(2, 30);
			this.sep3Panel.Name = "sep3Panel";
			// 
			// updateButton
			// 
			this.updateButton.Size = new Size(100, 30);
			this.updateButton.Text = "업데이트";
			this.updateButton.Name = "updateButton";
			this.updateButton.Click += new EventHandler(this.updateButton_Click);
			// 
			// manualButton
			// 
			this.manualButton.Size = new Size(100, 30);
			this.manualButton.Text = "매뉴얼";
			this.manualButton.Name = "manualButton";
			this.manualButton.Click += new EventHandler(this.manualButton_Click);
			// 
			// exitButton
			// 
			this.exitButton.Size = new Size(100, 30);
			this.exitButton.Text = "종료";
			this.exitButton.Name = "exitButton";
			this.exitButton.Click += new EventHandler(this.exitButton_Click);
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.tableLayoutPanel5);
			this.groupBox3.Text = "계좌현황";
			this.groupBox3.Location = new Point(6, 92);
			this.groupBox3.Size = new Size(1568, 52);
			this.groupBox3.Name = "groupBox3";
			// 
			// tableLayoutPanel5
			// 
			this.tableLayoutPanel5.ColumnCount = 15;
			this.tableLayoutPanel5.RowCount = 1;
			this.tableLayoutPanel5.Dock = DockStyle.Fill;
			this.tableLayoutPanel5.Controls.Add(this.label5, 0, 0);
			this.tableLayoutPanel5.Controls.Add(this.accountLabel, 1, 0);
			this.tableLayoutPanel5.Controls.Add(this.label3, 2, 0);
			this.tableLayoutPanel5.Controls.Add(this.amountLabel1, 3, 0);
			this.tableLayoutPanel5.Controls.Add(this.label7, 4, 0);
			this.tableLayoutPanel5.Controls.Add(this.amountLabel2, 5, 0);
			this.tableLayoutPanel5.Controls.Add(this.label4, 6, 0);
			this.tableLayoutPanel5.Controls.Add(this.amountLabel3, 7, 0);
			this.tableLayoutPanel5.Controls.Add(this.label13, 8, 0);
			this.tableLayoutPanel5.Controls.Add(this.amountLabel5, 9, 0);
			this.tableLayoutPanel5.Controls.Add(this.label8, 10, 0);
			this.tableLayoutPanel5.Controls.Add(this.amountLabel4, 11, 0);
			this.tableLayoutPanel5.Controls.Add(this.label10, 12, 0);
			this.tableLayoutPanel5.Controls.Add(this.totalStockCountLabel, 13, 0);
			this.tableLayoutPanel5.Controls.Add(this.timerLabel, 14, 0);
			this.tableLayoutPanel5.Name = "tableLayoutPanel5";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Text = "계좌번호";
			this.label5.Name = "label5";
			// 
			// accountLabel
			// 
			this.accountLabel.Name = "accountLabel";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Text = "총매입금액";
			this.label3.Name = "label3";
			// 
			// amountLabel1
			// 
			this.amountLabel1.Text = "0";
			this.amountLabel1.Name = "amountLabel1";
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Text = "총평가금액";
			this.label7.Name = "label7";
			// 
			// amountLabel2
			// 
			this.amountLabel2.Text = "0";
			this.amountLabel2.Name = "amountLabel2";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Text = "총평가손익";
			this.label4.Name = "label4";
			// 
			// amountLabel3
			// 
			this.amountLabel3.Text = "0";
			this.amountLabel3.Name = "amountLabel3";
			// 
			// label13
			// 
			this.label13.AutoSize = true;
			this.label13.Text = "수익률(%)";
			this.label13.Name = "label13";
			// 
			// amountLabel5
			// 
			this.amountLabel5.Text = "0";
			this.amountLabel5.Name = "amountLabel5";
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Text = "예수금($)";
			this.label8.Name = "label8";
			// 
			// amountLabel4
			// 
			this.amountLabel4.Text = "0";
			this.amountLabel4.Name = "amountLabel4";
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Text = "보유종목수";
			this.label10.Name = "label10";
			// 
			// totalStockCountLabel
			// 
			this.totalStockCountLabel.Text = "0";
			this.totalStockCountLabel.Name = "totalStockCountLabel";
			// 
			// timerLabel
			// 
			this.timerLabel.AutoSize = true;
			this.timerLabel.Name = "timerLabel";
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.잔고);
			this.tabControl1.Controls.Add(this.미체결);
			this.tabControl1.Location = new Point(6, 148);
			this.tabControl1.Size = new Size(788, 390);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.Selected += new TabControlEventHandler(this.tabControl1_Selected);
			// 
			// 잔고
			// 
			this.잔고.Controls.Add(this.stockDataGridView);
			this.잔고.Text = "잔고";
			this.잔고.Name = "잔고";
			// 
			// stockDataGridView
			// 
			this.stockDataGridView.AllowUserToAddRows = false;
			this.stockDataGridView.Columns.AddRange(new DataGridViewColumn[] {
				this.잔고_구분,
				this.잔고_매도,
				this.잔고_절반매도,
				this.잔고_매도제외,
				this.잔고_종목코드,
				this.잔고_종목명,
				this.잔고_평가손익,
				this.잔고_수익률,
				this.잔고_매입가,
				this.잔고_보유수량,
				this.잔고_가능수량,
				this.잔고_현재가,
				this.잔고_매입금액,
				this.잔고_평가금액,
				this.잔고_트레이딩뷰매수횟수,
				this.잔고_분할매수횟수,
				this.잔고_분할매수횟수이익,
				this.잔고_분할매도횟수손실,
				this.잔고_분할매도횟수,
				this.잔고_목표수익율,
				this.잔고_스탑기준율,
				this.잔고_목표수익율손실,
				this.잔고_스탑기준율손실,
				this.잔고_매도보류,
				this.잔고_강제청산,
				this.잔고_수수료합,
				this.잔고_세금});
			this.stockDataGridView.Dock = DockStyle.Fill;
			this.stockDataGridView.RowHeadersVisible = false;
			this.stockDataGridView.Name = "stockDataGridView";
			this.stockDataGridView.CellContentClick += new DataGridViewCellEventHandler(this.stockDataGridView_CellContentClick);
			// 
			// 미체결
			// 
			this.미체결.Controls.Add(this.outstandingDataGridView);
			this.미체결.Text = "미체결";
			this.미체결.Name = "미체결";
			// 
			// outstandingDataGridView
			// 
			this.outstandingDataGridView.AllowUserToAddRows = false;
			this.outstandingDataGridView.Columns.AddRange(new DataGridViewColumn[] {
				this.미체결_주문취소,
				this.미체결_종목명,
				this.미체결_주문수량,
				this.미체결_주문가격,
				this.미체결_미체결수량,
				this.미체결_주문구분,
				this.미체결_시간,
				this.미체결_현재가,
				this.미체결_주문번호,
				this.미체결_종목코드});
			this.outstandingDataGridView.Dock = DockStyle.Fill;
			this.outstandingDataGridView.RowHeadersVisible = false;
			this.outstandingDataGridView.ReadOnly = true;
			this.outstandingDataGridView.Name = "outstandingDataGridView";
			this.outstandingDataGridView.CellContentClick += new DataGridViewCellEventHandler(this.outstandingDataGridView_CellContentClick);
			// 
			// tabControl2
			// 
			this.tabControl2.Controls.Add(this.트레이딩뷰);
			this.tabControl2.Controls.Add(this.tabPage5);
			this.tabControl2.Location = new Point(6, 542);
			this.tabControl2.Size = new Size(788, 372);
			this.tabControl2.Name = "tabControl2";
			// 
			// 트레이딩뷰
			// 
			this.트레이딩뷰.Controls.Add(this.tradingViewGridView);
			this.트레이딩뷰.Text = "트레이딩뷰";
			this.트레이딩뷰.Name = "트레이딩뷰";
			// 
			// tradingViewGridView
			// 
			this.tradingViewGridView.AllowUserToAddRows = false;
			this.tradingViewGridView.Columns.AddRange(new DataGridViewColumn[] {
				this.tradingview_exchange,
				this.tradingview_tickername,
				this.tradingview_ticker,
				this.tradingview_price,
				this.tradingview_position,
				this.tradingview_action,
				this.tradingview_timereceive,
				this.tradingview_message,
				this.tradingview_timenow});
			this.tradingViewGridView.Dock = DockStyle.Fill;
			this.tradingViewGridView.RowHeadersVisible = false;
			this.tradingViewGridView.ReadOnly = true;
			this.tradingViewGridView.Name = "tradingViewGridView";
			// 
			// tabPage5
			// 
			this.tabPage5.Controls.Add(this.autoDataGridView);
			this.tabPage5.Text = "자동매매내역";
			this.tabPage5.Name = "tabPage5";
			// 
			// autoDataGridView
			// 
			this.autoDataGridView.AllowUserToAddRows = false;
			this.autoDataGridView.Columns.AddRange(new DataGridViewColumn[] {
				this.자동_구분,
				this.자동_시간,
				this.자동_종목명,
				this.자동_수량,
				this.자동_금액,
				this.자동_종목코드});
			this.autoDataGridView.Dock = DockStyle.Fill;
			this.autoDataGridView.RowHeadersVisible = false;
			this.autoDataGridView.ReadOnly = true;
			this.autoDataGridView.Name = "autoDataGridView";
			// 
			// tabControl3
			// 
			this.tabControl3.Controls.Add(this.일반설정);
			this.tabControl3.Controls.Add(this.매수매도설정);
			this.tabControl3.Controls.Add(this.분할매수분할매도설정);
			this.tabControl3.Controls.Add(this.인증키등록);
			this.tabControl3.Location = new Point(800, 148);
			this.tabControl3.Size = new Size(774, 540);
			this.tabControl3.Name = "tabControl3";
			// 
			// 일반설정
			// 
			this.일반설정.Controls.Add(this.groupBox4);
			this.일반설정.Controls.Add(this.groupBox11);
			this.일반설정.Controls.Add(this.groupBox17);
			this.일반설정.Text = "일반설정";
			this.일반설정.Name = "일반설정";
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.tableLayoutPanel3);
			this.groupBox4.Text = "기본설정";
			this.groupBox4.Location = new Point(3, 3);
			this.groupBox4.Size = new Size(760, 118);
			this.groupBox4.Name = "groupBox4";
			// 
			// tableLayoutPanel3
			// 
			this.tableLayoutPanel3.ColumnCount = 4;
			this.tableLayoutPanel3.RowCount = 3;
			this.tableLayoutPanel3.Dock = DockStyle.Fill;
			this.tableLayoutPanel3.Controls.Add(this.autoStartCheckBox, 0, 0);
			this.tableLayoutPanel3.Controls.Add(this.buyTimeCheckBox, 0, 1);
			this.tableLayoutPanel3.Controls.Add(this.buyTimePicker1, 1, 1);
			this.tableLayoutPanel3.Controls.Add(this.buyTimePicker2, 2, 1);
			this.tableLayoutPanel3.Controls.Add(this.allSellCheckBox, 0, 2);
			this.tableLayoutPanel3.Controls.Add(this.allSellDateTimePicker, 1, 2);
			this.tableLayoutPanel3.Controls.Add(this.daySellStopCheckBox, 2, 2);
			this.tableLayoutPanel3.Name = "tableLayoutPanel3";
			this.tableLayoutPanel3.SetColumnSpan(this.autoStartCheckBox, 2);
			this.tableLayoutPanel3.SetColumnSpan(this.daySellStopCheckBox, 2);
			// 
			// autoStartCheckBox
			// 
			this.autoStartCheckBox.AutoSize = true;
			this.autoStartCheckBox.Text = "프로그램 시작 시 자동매매 시작";
			this.autoStartCheckBox.Name = "autoStartCheckBox";
			this.autoStartCheckBox.CheckedChanged += new EventHandler(this.autoStartCheckBox_CheckedChanged);
			// 
			// buyTimeCheckBox
			// 
			this.buyTimeCheckBox.AutoSize = true;
			this.buyTimeCheckBox.Text = "매수시간: 미국 정규장 자동적용";
			this.buyTimeCheckBox.Name = "buyTimeCheckBox";
			this.buyTimeCheckBox.CheckedChanged += new EventHandler(this.buyTimeCheckBox_CheckedChanged);
			// 
			// buyTimePicker1
			// 
			this.buyTimePicker1.Size = new Size(90, 21);
			this.buyTimePicker1.Name = "buyTimePicker1";
			// 
			// buyTimePicker2
			// 
			this.buyTimePicker2.Size = new Size(90, 21);
			this.buyTimePicker2.Name = "buyTimePicker2";
			// 
			// allSellCheckBox
			// 
			this.allSellCheckBox.AutoSize = true;
			this.allSellCheckBox.Text = "당일청산 시간";
			this.allSellCheckBox.Name = "allSellCheckBox";
			// 
			// allSellDateTimePicker
			// 
			this.allSellDateTimePicker.Size = new Size(90, 21);
			this.allSellDateTimePicker.Name = "allSellDateTimePicker";
			// 
			// daySellStopCheckBox
			// 
			this.daySellStopCheckBox.AutoSize = true;
			this.daySellStopCheckBox.Text = "당일청산 후 자동매매 중지";
			this.daySellStopCheckBox.Name = "daySellStopCheckBox";
			// 
			// groupBox11
			// 
			this.groupBox11.Controls.Add(this.tableLayoutPanel11);
			this.groupBox11.Text = "매수설정";
			this.groupBox11.Location = new Point(3, 125);
			this.groupBox11.Size = new Size(378, 218);
			this.groupBox11.Name = "groupBox11";
			// 
			// tableLayoutPanel11
			// 
			this.tableLayoutPanel11.ColumnCount = 2;
			this.tableLayoutPanel11.RowCount = 8;
			this.tableLayoutPanel11.Dock = DockStyle.Fill;
			this.tableLayoutPanel11.Controls.Add(this.autoBuyCheckBox, 0, 0);
			this.tableLayoutPanel11.Controls.Add(this.autoBuyAllCheckBox, 0, 1);
			this.tableLayoutPanel11.Controls.Add(this.label1, 0, 2);
			this.tableLayoutPanel11.Controls.Add(this.totalCountNumericUpDown, 1, 2);
			this.tableLayoutPanel11.Controls.Add(this.buyTypeRadioButton1, 0, 3);
			this.tableLayoutPanel11.Controls.Add(this.onceAmountNumericUpDown, 1, 3);
			this.tableLayoutPanel11.Controls.Add(this.buyTypeRadioButton2, 0, 4);
			this.tableLayoutPanel11.Controls.Add(this.onceRateAmountNumericUpDown, 1, 4);
			this.tableLayoutPanel11.Controls.Add(this.label6, 0, 5);
			this.tableLayoutPanel11.Controls.Add(this.onceAmountLabel, 1, 5);
			this.tableLayoutPanel11.Controls.Add(this.oneBuyCheckBox, 0, 6);
			this.tableLayoutPanel11.Controls.Add(this.reBuyCheckBox, 0, 7);
			this.tableLayoutPanel11.Name = "tableLayoutPanel11";
			this.tableLayoutPanel11.SetColumnSpan(this.autoBuyCheckBox, 2);
			this.tableLayoutPanel11.SetColumnSpan(this.autoBuyAllCheckBox, 2);
			this.tableLayoutPanel11.SetColumnSpan(this.oneBuyCheckBox, 2);
			this.tableLayoutPanel11.SetColumnSpan(this.reBuyCheckBox, 2);
			// 
			// autoBuyCheckBox
			// 
			this.autoBuyCheckBox.AutoSize = true;
			this.autoBuyCheckBox.Text = "트레이딩뷰 매수신호 자동매수";
			this.autoBuyCheckBox.Name = "autoBuyCheckBox";
			// 
			// autoBuyAllCheckBox
			// 
			this.autoBuyAllCheckBox.AutoSize = true;
			this.autoBuyAllCheckBox.Text = "보유종목 자동 분할매수";
			this.autoBuyAllCheckBox.Name = "autoBuyAllCheckBox";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Text = "최대 보유종목수";
			this.label1.Name = "label1";
			// 
			// totalCountNumericUpDown
			// 
			this.totalCountNumericUpDown.Maximum = 30M;
			this.totalCountNumericUpDown.Value = 5M;
			this.totalCountNumericUpDown.Name = "totalCountNumericUpDown";
			// 
			// buyTypeRadioButton1
			// 
			this.buyTypeRadioButton1.AutoSize = true;
			this.buyTypeRadioButton1.Checked = true;
			this.buyTypeRadioButton1.Text = "1회 매수금액($)";
			this.buyTypeRadioButton1.Name = "buyTypeRadioButton1";
			// 
			// onceAmountNumericUpDown
			// 
			this.onceAmountNumericUpDown.DecimalPlaces = 2;
			this.onceAmountNumericUpDown.Maximum = 100000000M;
			this.onceAmountNumericUpDown.Value = 1000M;
			this.onceAmountNumericUpDown.Name = "onceAmountNumericUpDown";
			this.onceAmountNumericUpDown.ValueChanged += new EventHandler(this.onceAmountNumericUpDown_ValueChanged);
			// 
			// buyTypeRadioButton2
			// 
			this.buyTypeRadioButton2.AutoSize = true;
			this.buyTypeRadioButton2.Text = "예수금 대비 비율(%)";
			this.buyTypeRadioButton2.Name = "buyTypeRadioButton2";
			// 
			// onceRateAmountNumericUpDown
			// 
			this.onceRateAmountNumericUpDown.Maximum = 100M;
			this.onceRateAmountNumericUpDown.Value = 10M;
			this.onceRateAmountNumericUpDown.Name = "onceRateAmountNumericUpDown";
			this.onceRateAmountNumericUpDown.ValueChanged += new EventHandler(this.onceRateAmountNumericUpDown_ValueChanged);
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Text = "1회 주문금액($)";
			this.label6.Name = "label6";
			// 
			// onceAmountLabel
			// 
			this.onceAmountLabel.AutoSize = true;
			this.onceAmountLabel.Text = "0";
			this.onceAmountLabel.Name = "onceAmountLabel";
			// 
			// oneBuyCheckBox
			// 
			this.oneBuyCheckBox.AutoSize = true;
			this.oneBuyCheckBox.Text = "1주씩 매수";
			this.oneBuyCheckBox.Name = "oneBuyCheckBox";
			// 
			// reBuyCheckBox
			// 
			this.reBuyCheckBox.AutoSize = true;
			this.reBuyCheckBox.Text = "매수했던 종목 재매수 안함";
			this.reBuyCheckBox.Name = "reBuyCheckBox";
			// 
			// groupBox17
			// 
			this.groupBox17.Controls.Add(this.tableLayoutPanel17);
			this.groupBox17.Text = "트레이딩뷰 추가매수 (보유종목)";
			this.groupBox17.Location = new Point(385, 125);
			this.groupBox17.Size = new Size(378, 218);
			this.groupBox17.Name = "groupBox17";
			// 
			// tableLayoutPanel17
			// 
			this.tableLayoutPanel17.ColumnCount = 2;
			this.tableLayoutPanel17.RowCount = 5;
			this.tableLayoutPanel17.Dock = DockStyle.Fill;
			this.tableLayoutPanel17.Controls.Add(this.tradingviewCheckBox, 0, 0);
			this.tableLayoutPanel17.Controls.Add(this.tradingviewRadioButton2, 0, 1);
			this.tableLayoutPanel17.Controls.Add(this.tradingviewCountNumericUpDown, 1, 1);
			this.tableLayoutPanel17.Controls.Add(this.tradingviewRadioButton1, 0, 2);
			this.tableLayoutPanel17.Controls.Add(this.tradingviewPercentNumericUpDown, 1, 2);
			this.tableLayoutPanel17.Controls.Add(this.tradingviewMaxCheckBox, 0, 3);
			this.tableLayoutPanel17.Controls.Add(this.tradingviewMaxNumericUpDown, 1, 3);
			this.tableLayoutPanel17.Controls.Add(this.tradingviewMaxCountCheckBox, 0, 4);
			this.tableLayoutPanel17.Controls.Add(this.tradingviewMaxCountNumericUpDown, 1, 4);
			this.tableLayoutPanel17.Name = "tableLayoutPanel17";
			this.tableLayoutPanel17.SetColumnSpan(this.tradingviewCheckBox, 2);
			// 
			// tradingviewCheckBox
			// 
			this.tradingviewCheckBox.AutoSize = true;
			this.tradingviewCheckBox.Text = "보유종목 매수신호 시 추가매수";
			this.tradingviewCheckBox.Name = "tradingviewCheckBox";
			// 
			// tradingviewRadioButton2
			// 
			this.tradingviewRadioButton2.AutoSize = true;
			this.tradingviewRadioButton2.Checked = true;
			this.tradingviewRadioButton2.Text = "추가매수 금액($)";
			this.tradingviewRadioButton2.Name = "tradingviewRadioButton2";
			// 
			// tradingviewCountNumericUpDown
			// 
			this.tradingviewCountNumericUpDown.DecimalPlaces = 2;
			this.tradingviewCountNumericUpDown.Maximum = 100000000M;
			this.tradingviewCountNumericUpDown.Value = 1000M;
			this.tradingviewCountNumericUpDown.Name = "tradingviewCountNumericUpDown";
			// 
			// tradingviewRadioButton1
			// 
			this.tradingviewRadioButton1.AutoSize = true;
			this.tradingviewRadioButton1.Text = "매입금액 대비(%)";
			this.tradingviewRadioButton1.Name = "tradingviewRadioButton1";
			// 
			// tradingviewPercentNumericUpDown
			// 
			this.tradingviewPercentNumericUpDown.Maximum = 1000M;
			this.tradingviewPercentNumericUpDown.Value = 50M;
			this.tradingviewPercentNumericUpDown.Name = "tradingviewPercentNumericUpDown";
			// 
			// tradingviewMaxCheckBox
			// 
			this.tradingviewMaxCheckBox.AutoSize = true;
			this.tradingviewMaxCheckBox.Text = "최대 매입금액($)";
			this.tradingviewMaxCheckBox.Name = "tradingviewMaxCheckBox";
			// 
			// tradingviewMaxNumericUpDown
			// 
			this.tradingviewMaxNumericUpDown.DecimalPlaces = 2;
			this.tradingviewMaxNumericUpDown.Maximum = 100000000M;
			this.tradingviewMaxNumericUpDown.Value = 10000M;
			this.tradingviewMaxNumericUpDown.Name = "tradingviewMaxNumericUpDown";
			// 
			// tradingviewMaxCountCheckBox
			// 
			this.tradingviewMaxCountCheckBox.AutoSize = true;
			this.tradingviewMaxCountCheckBox.Text = "최대 추가매수 횟수";
			this.tradingviewMaxCountCheckBox.Name = "tradingviewMaxCountCheckBox";
			// 
			// tradingviewMaxCountNumericUpDown
			// 
			this.tradingviewMaxCountNumericUpDown.Maximum = 1000M;
			this.tradingviewMaxCountNumericUpDown.Value = 3M;
			this.tradingviewMaxCountNumericUpDown.Name = "tradingviewMaxCountNumericUpDown";
			// 
			// 매수매도설정
			// 
			this.매수매도설정.Controls.Add(this.groupBox7);
			this.매수매도설정.Controls.Add(this.groupBox13);
			this.매수매도설정.Text = "매수매도설정";
			this.매수매도설정.Name = "매수매도설정";
			// 
			// groupBox7
			// 
			this.groupBox7.Controls.Add(this.tableLayoutPanel2);
			this.groupBox7.Text = "주문설정";
			this.groupBox7.Location = new Point(3, 3);
			this.groupBox7.Size = new Size(760, 185);
			this.groupBox7.Name = "groupBox7";
			// 
			// tableLayoutPanel2
			// 
			this.tableLayoutPanel2.ColumnCount = 3;
			this.tableLayoutPanel2.RowCount = 6;
			this.tableLayoutPanel2.Dock = DockStyle.Fill;
			this.tableLayoutPanel2.Controls.Add(this.buyHogaLabel, 0, 0);
			this.tableLayoutPanel2.Controls.Add(this.optionBuyComboBox, 1, 0);
			this.tableLayoutPanel2.Controls.Add(this.buyHogaNumericUpDown, 2, 0);
			this.tableLayoutPanel2.Controls.Add(this.buyCancelCheckBox, 0, 1);
			this.tableLayoutPanel2.Controls.Add(this.buyWaitSecondNumericUpDown, 2, 1);
			this.tableLayoutPanel2.Controls.Add(this.buyCancelDirectCheckBox, 0, 2);
			this.tableLayoutPanel2.Controls.Add(this.label12, 1, 2);
			this.tableLayoutPanel2.Controls.Add(this.buyReorderGainNumericUpDown, 2, 2);
			this.tableLayoutPanel2.Controls.Add(this.sellHogaLabel, 0, 3);
			this.tableLayoutPanel2.Controls.Add(this.optionSellComboBox, 1, 3);
			this.tableLayoutPanel2.Controls.Add(this.sellHogaNumericUpDown, 2, 3);
			this.tableLayoutPanel2.Controls.Add(this.sellCancelCheckBox, 0, 4);
			this.tableLayoutPanel2.Controls.Add(this.sellWaitSecondNumericUpDown, 2, 4);
			this.tableLayoutPanel2.Controls.Add(this.sellCancelDirectCheckBox, 0, 5);
			this.tableLayoutPanel2.Controls.Add(this.label14, 1, 5);
			this.tableLayoutPanel2.Controls.Add(this.sellReorderGainNumericUpDown, 2, 5);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			// 
			// buyHogaLabel
			// 
			this.buyHogaLabel.AutoSize = true;
			this.buyHogaLabel.Text = "매수 주문구분 / 지정가 가감(%)";
			this.buyHogaLabel.Name = "buyHogaLabel";
			// 
			// optionBuyComboBox
			// 
			this.optionBuyComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			this.optionBuyComboBox.Items.AddRange(new object[] {
				"00 지정가",
				"03 시장가"});
			this.optionBuyComboBox.SelectedIndex = 0;
			this.optionBuyComboBox.Name = "optionBuyComboBox";
			this.optionBuyComboBox.SelectedIndexChanged += new EventHandler(this.optionBuyComboBox_SelectedIndexChanged);
			// 
			// buyHogaNumericUpDown
			// 
			this.buyHogaNumericUpDown.DecimalPlaces = 2;
			this.buyHogaNumericUpDown.Maximum = 1000M;
			this.buyHogaNumericUpDown.Minimum = -100M;
			this.buyHogaNumericUpDown.Name = "buyHogaNumericUpDown";
			// 
			// buyCancelCheckBox
			// 
			this.buyCancelCheckBox.AutoSize = true;
			this.buyCancelCheckBox.Text = "매수 미체결 대기(초) 후 취소";
			this.buyCancelCheckBox.Name = "buyCancelCheckBox";
			// 
			// buyWaitSecondNumericUpDown
			// 
			this.buyWaitSecondNumericUpDown.Maximum = 100000M;
			this.buyWaitSecondNumericUpDown.Value = 30M;
			this.buyWaitSecondNumericUpDown.Name = "buyWaitSecondNumericUpDown";
			// 
			// buyCancelDirectCheckBox
			// 
			this.buyCancelDirectCheckBox.AutoSize = true;
			this.buyCancelDirectCheckBox.Text = "취소 대신 정정주문";
			this.buyCancelDirectCheckBox.Name = "buyCancelDirectCheckBox";
			// 
			// label12
			// 
			this.label12.AutoSize = true;
			this.label12.Text = "정정 가감(%)";
			this.label12.Name = "label12";
			// 
			// buyReorderGainNumericUpDown
			// 
			this.buyReorderGainNumericUpDown.DecimalPlaces = 2;
			this.buyReorderGainNumericUpDown.Maximum = 1000M;
			this.buyReorderGainNumericUpDown.Minimum = -100M;
			this.buyReorderGainNumericUpDown.Name = "buyReorderGainNumericUpDown";
			// 
			// sellHogaLabel
			// 
			this.sellHogaLabel.AutoSize = true;
			this.sellHogaLabel.Text = "매도 주문구분 / 지정가 가감(%)";
			this.sellHogaLabel.Name = "sellHogaLabel";
			// 
			// optionSellComboBox
			// 
			this.optionSellComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			this.optionSellComboBox.Items.AddRange(new object[] {
				"00 지정가",
				"03 시장가"});
			this.optionSellComboBox.SelectedIndex = 0;
			this.optionSellComboBox.Name = "optionSellComboBox";
			this.optionSellComboBox.SelectedIndexChanged += new EventHandler(this.optionSellComboBox_SelectedIndexChanged);
			// 
			// sellHogaNumericUpDown
			// 
			this.sellHogaNumericUpDown.DecimalPlaces = 2;
			this.sellHogaNumericUpDown.Maximum = 1000M;
			this.sellHogaNumericUpDown.Minimum = -100M;
			this.sellHogaNumericUpDown.Name = "sellHogaNumericUpDown";
			// 
			// sellCancelCheckBox
			// 
			this.sellCancelCheckBox.AutoSize = true;
			this.sellCancelCheckBox.Text = "매도 미체결 대기(초) 후 취소";
			this.sellCancelCheckBox.Name = "sellCancelCheckBox";
			// 
			// sellWaitSecondNumericUpDown
			// 
			this.sellWaitSecondNumericUpDown.Maximum = 100000M;
			this.sellWaitSecondNumericUpDown.Value = 30M;
			this.sellWaitSecondNumericUpDown.Name = "sellWaitSecondNumericUpDown";
			// 
			// sellCancelDirectCheckBox
			// 
			this.sellCancelDirectCheckBox.AutoSize = true;
			this.sellCancelDirectCheckBox.Text = "취소 대신 정정주문";
			this.sellCancelDirectCheckBox.Name = "sellCancelDirectCheckBox";
			// 
			// label14
			// 
			this.label14.AutoSize = true;
			this.label14.Text = "정정 가감(%)";
			this.label14.Name = "label14";
			// 
			// sellReorderGainNumericUpDown
			// 
			this.sellReorderGainNumericUpDown.DecimalPlaces = 2;
			this.sellReorderGainNumericUpDown.Maximum = 1000M;
			this.sellReorderGainNumericUpDown.Minimum = -100M;
			this.sellReorderGainNumericUpDown.Name = "sellReorderGainNumericUpDown";
			// 
			// groupBox13
			// 
			this.groupBox13.Controls.Add(this.tableLayoutPanel13);
			this.groupBox13.Text = "매도설정";
			this.groupBox13.Location = new Point(3, 192);
			this.groupBox13.Size = new Size(760, 240);
			this.groupBox13.Name = "groupBox13";
			// 
			// tableLayoutPanel13
			// 
			this.tableLayoutPanel13.ColumnCount = 5;
			this.tableLayoutPanel13.RowCount = 8;
			this.tableLayoutPanel13.Dock = DockStyle.Fill;
			this.tableLayoutPanel13.Controls.Add(this.autoSellCheckBox, 0, 0);
			this.tableLayoutPanel13.Controls.Add(this.autoSellAllCheckBox, 0, 1);
			this.tableLayoutPanel13.Controls.Add(this.takeProfitCheckBox, 0, 2);
			this.tableLayoutPanel13.Controls.Add(this.takeProfitNumericUpDown, 2, 2);
			this.tableLayoutPanel13.Controls.Add(this.stopLossCheckBox, 0, 3);
			this.tableLayoutPanel13.Controls.Add(this.stopLossNumericUpDown, 2, 3);
			this.tableLayoutPanel13.Controls.Add(this.sellTypeCheckBox2, 0, 4);
			this.tableLayoutPanel13.Controls.Add(this.tralLabel1, 1, 4);
			this.tableLayoutPanel13.Controls.Add(this.startProfitNumericUpDown, 2, 4);
			this.tableLayoutPanel13.Controls.Add(this.tralLabel2, 3, 4);
			this.tableLayoutPanel13.Controls.Add(this.stopProfitNumericUpDown, 4, 4);
			this.tableLayoutPanel13.Controls.Add(this.sellTypeCheckBox3, 0, 5);
			this.tableLayoutPanel13.Controls.Add(this.label2, 1, 5);
			this.tableLayoutPanel13.Controls.Add(this.startProfitNumericUpDown3, 2, 5);
			this.tableLayoutPanel13.Controls.Add(this.label33, 3, 5);
			this.tableLayoutPanel13.Controls.Add(this.stopProfitNumericUpDown3, 4, 5);
			this.tableLayoutPanel13.Controls.Add(this.timeSellCheckBox, 0, 6);
			this.tableLayoutPanel13.Controls.Add(this.timeSellNumericUpDown, 2, 6);
			this.tableLayoutPanel13.Controls.Add(this.delaySellCheckBox, 0, 7);
			this.tableLayoutPanel13.Controls.Add(this.delaySellNumericUpDown, 2, 7);
			this.tableLayoutPanel13.Name = "tableLayoutPanel13";
			this.tableLayoutPanel13.SetColumnSpan(this.autoSellCheckBox, 5);
			this.tableLayoutPanel13.SetColumnSpan(this.autoSellAllCheckBox, 5);
			// 
			// autoSellCheckBox
			// 
			this.autoSellCheckBox.AutoSize = true;
			this.autoSellCheckBox.Text = "트레이딩뷰 매도신호 자동매도";
			this.autoSellCheckBox.Name = "autoSellCheckBox";
			// 
			// autoSellAllCheckBox
			// 
			this.autoSellAllCheckBox.AutoSize = true;
			this.autoSellAllCheckBox.Text = "보유종목 자동매도 (익절/손절/트레일링/분할매도/강제청산)";
			this.autoSellAllCheckBox.Name = "autoSellAllCheckBox";
			// 
			// takeProfitCheckBox
			// 
			this.takeProfitCheckBox.AutoSize = true;
			this.takeProfitCheckBox.Text = "익절 수익률(%)";
			this.takeProfitCheckBox.Name = "takeProfitCheckBox";
			// 
			// takeProfitNumericUpDown
			// 
			this.takeProfitNumericUpDown.DecimalPlaces = 2;
			this.takeProfitNumericUpDown.Maximum = 1000M;
			this.takeProfitNumericUpDown.Minimum = -100M;
			this.takeProfitNumericUpDown.Value = 5M;
			this.takeProfitNumericUpDown.Name = "takeProfitNumericUpDown";
			// 
			// stopLossCheckBox
			// 
			this.stopLossCheckBox.AutoSize = true;
			this.stopLossCheckBox.Text = "손절 수익률(%)";
			this.stopLossCheckBox.Name = "stopLossCheckBox";
			// 
			// stopLossNumericUpDown
			// 
			this.stopLossNumericUpDown.DecimalPlaces = 2;
			this.stopLossNumericUpDown.Maximum = 1000M;
			this.stopLossNumericUpDown.Minimum = -100M;
			this.stopLossNumericUpDown.Value = -3M;
			this.stopLossNumericUpDown.Name = "stopLossNumericUpDown";
			// 
			// sellTypeCheckBox2
			// 
			this.sellTypeCheckBox2.AutoSize = true;
			this.sellTypeCheckBox2.Text = "트레일링스탑 (수익)";
			this.sellTypeCheckBox2.Name = "sellTypeCheckBox2";
			// 
			// tralLabel1
			// 
			this.tralLabel1.AutoSize = true;
			this.tralLabel1.Text = "시작(%)";
			this.tralLabel1.Name = "tralLabel1";
			// 
			// startProfitNumericUpDown
			// 
			this.startProfitNumericUpDown.DecimalPlaces = 2;
			this.startProfitNumericUpDown.Maximum = 1000M;
			this.startProfitNumericUpDown.Minimum = -100M;
			this.startProfitNumericUpDown.Value = 3M;
			this.startProfitNumericUpDown.Name = "startProfitNumericUpDown";
			// 
			// tralLabel2
			// 
			this.tralLabel2.AutoSize = true;
			this.tralLabel2.Text = "고점대비(%)";
			this.tralLabel2.Name = "tralLabel2";
			// 
			// stopProfitNumericUpDown
			// 
			this.stopProfitNumericUpDown.DecimalPlaces = 2;
			this.stopProfitNumericUpDown.Maximum = 1000M;
			this.stopProfitNumericUpDown.Minimum = -100M;
			this.stopProfitNumericUpDown.Value = -1M;
			this.stopProfitNumericUpDown.Name = "stopProfitNumericUpDown";
			// 
			// sellTypeCheckBox3
			// 
			this.sellTypeCheckBox3.AutoSize = true;
			this.sellTypeCheckBox3.Text = "트레일링스탑 (손실)";
			this.sellTypeCheckBox3.Name = "sellTypeCheckBox3";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Text = "시작(%)";
			this.label2.Name = "label2";
			// 
			// startProfitNumericUpDown3
			// 
			this.startProfitNumericUpDown3.DecimalPlaces = 2;
			this.startProfitNumericUpDown3.Maximum = 1000M;
			this.startProfitNumericUpDown3.Minimum = -100M;
			this.startProfitNumericUpDown3.Value = -3M;
			this.startProfitNumericUpDown3.Name = "startProfitNumericUpDown3";
			// 
			// label33
			// 
			this.label33.AutoSize = true;
			this.label33.Text = "저점대비(%)";
			this.label33.Name = "label33";
			// 
			// stopProfitNumericUpDown3
			// 
			this.stopProfitNumericUpDown3.DecimalPlaces = 2;
			this.stopProfitNumericUpDown3.Maximum = 1000M;
			this.stopProfitNumericUpDown3.Minimum = -100M;
			this.stopProfitNumericUpDown3.Value = 1M;
			this.stopProfitNumericUpDown3.Name = "stopProfitNumericUpDown3";
			// 
			// timeSellCheckBox
			// 
			this.timeSellCheckBox.AutoSize = true;
			this.timeSellCheckBox.Text = "강제청산 (분 후)";
			this.timeSellCheckBox.Name = "timeSellCheckBox";
			// 
			// timeSellNumericUpDown
			// 
			this.timeSellNumericUpDown.Maximum = 100000M;
			this.timeSellNumericUpDown.Value = 60M;
			this.timeSellNumericUpDown.Name = "timeSellNumericUpDown";
			// 
			// delaySellCheckBox
			// 
			this.delaySellCheckBox.AutoSize = true;
			this.delaySellCheckBox.Text = "매도보류 (분 동안)";
			this.delaySellCheckBox.Name = "delaySellCheckBox";
			// 
			// delaySellNumericUpDown
			// 
			this.delaySellNumericUpDown.Maximum = 100000M;
			this.delaySellNumericUpDown.Value = 5M;
			this.delaySellNumericUpDown.Name = "delaySellNumericUpDown";
			// 
			// 분할매수분할매도설정
			// 
			this.분할매수분할매도설정.Controls.Add(this.groupBox8);
			this.분할매수분할매도설정.Controls.Add(this.groupBox16);
			this.분할매수분할매도설정.Controls.Add(this.groupBox12);
			this.분할매수분할매도설정.Controls.Add(this.groupBox15);
			this.분할매수분할매도설정.Text = "분할매수분할매도설정";
			this.분할매수분할매도설정.Name = "분할매수분할매도설정";
			// 
			// groupBox8
			// 
			this.groupBox8.Controls.Add(this.tableLayoutPanel7);
			this.groupBox8.Text = "분할매수 (손실구간)";
			this.groupBox8.Location = new Point(3, 3);
			this.groupBox8.Size = new Size(378, 248);
			this.groupBox8.Name = "groupBox8";
			// 
			// tableLayoutPanel7
			// 
			this.tableLayoutPanel7.ColumnCount = 4;
			this.tableLayoutPanel7.RowCount = 8;
			this.tableLayoutPanel7.Dock = DockStyle.Fill;
			this.tableLayoutPanel7.Controls.Add(this.waterCheckBox, 0, 0);
			this.tableLayoutPanel7.Controls.Add(this.waterRadioButton2, 1, 1);
			this.tableLayoutPanel7.Controls.Add(this.waterRadioButton1, 2, 1);
			this.tableLayoutPanel7.Controls.Add(this.waterLabel1, 3, 1);
			this.tableLayoutPanel7.Controls.Add(this.waterCheckBox1, 0, 2);
			this.tableLayoutPanel7.Controls.Add(this.waterCountNumericUpDown1, 1, 2);
			this.tableLayoutPanel7.Controls.Add(this.waterPercentNumericUpDown1, 2, 2);
			this.tableLayoutPanel7.Controls.Add(this.waterRateNumericUpDown1, 3, 2);
			this.tableLayoutPanel7.Controls.Add(this.waterCheckBox2, 0, 3);
			this.tableLayoutPanel7.Controls.Add(this.waterCountNumericUpDown2, 1, 3);
			this.tableLayoutPanel7.Controls.Add(this.waterPercentNumericUpDown2, 2, 3);
			this.tableLayoutPanel7.Controls.Add(this.waterRateNumericUpDown2, 3, 3);
			this.tableLayoutPanel7.Controls.Add(this.waterCheckBox3, 0, 4);
			this.tableLayoutPanel7.Controls.Add(this.waterCountNumericUpDown3, 1, 4);
			this.tableLayoutPanel7.Controls.Add(this.waterPercentNumericUpDown3, 2, 4);
			this.tableLayoutPanel7.Controls.Add(this.waterRateNumericUpDown3, 3, 4);
			this.tableLayoutPanel7.Controls.Add(this.waterCheckBox4, 0, 5);
			this.tableLayoutPanel7.Controls.Add(this.waterCountNumericUpDown4, 1, 5);
			this.tableLayoutPanel7.Controls.Add(this.waterPercentNumericUpDown4, 2, 5);
			this.tableLayoutPanel7.Controls.Add(this.waterRateNumericUpDown4, 3, 5);
			this.tableLayoutPanel7.Controls.Add(this.waterCheckBox5, 0, 6);
			this.tableLayoutPanel7.Controls.Add(this.waterCountNumericUpDown5, 1, 6);
			this.tableLayoutPanel7.Controls.Add(this.waterPercentNumericUpDown5, 2, 6);
			this.tableLayoutPanel7.Controls.Add(this.waterRateNumericUpDown5, 3, 6);
			this.tableLayoutPanel7.Controls.Add(this.waterResetBuyCheckBox, 0, 7);
			this.tableLayoutPanel7.Controls.Add(this.waterProfitNumericUpDown, 3, 7);
			this.tableLayoutPanel7.Name = "tableLayoutPanel7";
			this.tableLayoutPanel7.SetColumnSpan(this.waterCheckBox, 4);
			this.tableLayoutPanel7.SetColumnSpan(this.waterResetBuyCheckBox, 3);
			// 
			// waterCheckBox
			// 
			this.waterCheckBox.AutoSize = true;
			this.waterCheckBox.Text = "분할매수 사용";
			this.waterCheckBox.Name = "waterCheckBox";
			this.waterCheckBox.CheckedChanged += new EventHandler(this.waterCheckBox_CheckedChanged);
			// 
			// waterRadioButton2
			// 
			this.waterRadioButton2.AutoSize = true;
			this.waterRadioButton2.Text = "금액($)";
			this.waterRadioButton2.Name = "waterRadioButton2";
			// 
			// waterRadioButton1
			// 
			this.waterRadioButton1.AutoSize = true;
			this.waterRadioButton1.Checked = true;
			this.waterRadioButton1.Text = "매입금액(%)";
			this.waterRadioButton1.Name = "waterRadioButton1";
			// 
			// waterLabel1
			// 
			this.waterLabel1.AutoSize = true;
			this.waterLabel1.Text = "수익률(%) 이하";
			this.waterLabel1.Name = "waterLabel1";
			// 
			// waterCheckBox1
			// 
			this.waterCheckBox1.AutoSize = true;
			this.waterCheckBox1.Text = "1차";
			this.waterCheckBox1.Name = "waterCheckBox1";
			// 
			// waterCountNumericUpDown1
			// 
			this.waterCountNumericUpDown1.DecimalPlaces = 2;
			this.waterCountNumericUpDown1.Maximum = 100000000M;
			this.waterCountNumericUpDown1.Size = new Size(95, 21);
			this.waterCountNumericUpDown1.Name = "waterCountNumericUpDown1";
			// 
			// waterPercentNumericUpDown1
			// 
			this.waterPercentNumericUpDown1.Maximum = 1000M;
			this.waterPercentNumericUpDown1.Size = new Size(95, 21);
			this.waterPercentNumericUpDown1.Value = 100M;
			this.waterPercentNumericUpDown1.Name = "waterPercentNumericUpDown1";
			// 
			// waterRateNumericUpDown1
			// 
			this.waterRateNumericUpDown1.DecimalPlaces = 2;
			this.waterRateNumericUpDown1.Maximum = 1000M;
			this.waterRateNumericUpDown1.Minimum = -100M;
			this.waterRateNumericUpDown1.Size = new Size(95, 21);
			this.waterRateNumericUpDown1.Value = -3M;
			this.waterRateNumericUpDown1.Name = "waterRateNumericUpDown1";
			// 
			// waterCheckBox2
			// 
			this.waterCheckBox2.AutoSize = true;
			this.waterCheckBox2.Text = "2차";
			this.waterCheckBox2.Name = "waterCheckBox2";
			// 
			// waterCountNumericUpDown2
			// 
			this.waterCountNumericUpDown2.DecimalPlaces = 2;
			this.waterCountNumericUpDown2.Maximum = 100000000M;
			this.waterCountNumericUpDown2.Size = new Size(95, 21);
			this.waterCountNumericUpDown2.Name = "waterCountNumericUpDown2";
			// 
			// waterPercentNumericUpDown2
			// 
			this.waterPercentNumericUpDown2.Maximum = 1000M;
			this.waterPercentNumericUpDown2.Size = new Size(95, 21);
			this.waterPercentNumericUpDown2.Value = 100M;
			this.waterPercentNumericUpDown2.Name = "waterPercentNumericUpDown2";
			// 
			// waterRateNumericUpDown2
			// 
			this.waterRateNumericUpDown2.DecimalPlaces = 2;
			this.waterRateNumericUpDown2.Maximum = 1000M;
			this.waterRateNumericUpDown2.Minimum = -100M;
			this.waterRateNumericUpDown2.Size = new Size(95, 21);
			this.waterRateNumericUpDown2.Value = -6M;
			this.waterRateNumericUpDown2.Name = "waterRateNumericUpDown2";
			// 
			// waterCheckBox3
			// 
			this.waterCheckBox3.AutoSize = true;
			this.waterCheckBox3.Text = "3차";
			this.waterCheckBox3.Name = "waterCheckBox3";
			// 
			// waterCountNumericUpDown3
			// 
			this.waterCountNumericUpDown3.DecimalPlaces = 2;
			this.waterCountNumericUpDown3.Maximum = 100000000M;
			this.waterCountNumericUpDown3.Size = new Size(95, 21);
			this.waterCountNumericUpDown3.Name = "waterCountNumericUpDown3";
			// 
			// waterPercentNumericUpDown3
			// 
			this.waterPercentNumericUpDown3.Maximum = 1000M;
			this.waterPercentNumericUpDown3.Size = new Size(95, 21);
			this.waterPercentNumericUpDown3.Value = 100M;
			this.waterPercentNumericUpDown3.Name = "waterPercentNumericUpDown3";
			// 
			// waterRateNumericUpDown3
			// 
			this.waterRateNumericUpDown3.DecimalPlaces = 2;
			this.waterRateNumericUpDown3.Maximum = 1000M;
			this.waterRateNumericUpDown3.Minimum = -100M;
			this.waterRateNumericUpDown3.Size = new Size(95, 21);
			this.waterRateNumericUpDown3.Value = -9M;
			this.waterRateNumericUpDown3.Name = "waterRateNumericUpDown3";
			// 
			// waterCheckBox4
			// 
			this.waterCheckBox4.AutoSize = true;
			this.waterCheckBox4.Text = "4차";
			this.waterCheckBox4.Name = "waterCheckBox4";
			// 
			// waterCountNumericUpDown4
			// 
			this.waterCountNumericUpDown4.DecimalPlaces = 2;
			this.waterCountNumericUpDown4.Maximum = 100000000M;
			this.waterCountNumericUpDown4.Size = new Size(95, 21);
			this.waterCountNumericUpDown4.Name = "waterCountNumericUpDown4";
			// 
			// waterPercentNumericUpDown4
			// 
			this.waterPercentNumericUpDown4.Maximum = 1000M;
			this.waterPercentNumericUpDown4.Size = new Size(95, 21);
			this.waterPercentNumericUpDown4.Value = 100M;
			this.waterPercentNumericUpDown4.Name = "waterPercentNumericUpDown4";
			// 
			// waterRateNumericUpDown4
			// 
			this.waterRateNumericUpDown4.DecimalPlaces = 2;
			this.waterRateNumericUpDown4.Maximum = 1000M;
			this.waterRateNumericUpDown4.Minimum = -100M;
			this.waterRateNumericUpDown4.Size = new Size(95, 21);
			this.waterRateNumericUpDown4.Value = -12M;
			this.waterRateNumericUpDown4.Name = "waterRateNumericUpDown4";
			// 
			// waterCheckBox5
			// 
			this.waterCheckBox5.AutoSize = true;
			this.waterCheckBox5.Text = "5차";
			this.waterCheckBox5.Name = "waterCheckBox5";
			// 
			// waterCountNumericUpDown5
			// 
			this.waterCountNumericUpDown5.DecimalPlaces = 2;
			this.waterCountNumericUpDown5.Maximum = 100000000M;
			this.waterCountNumericUpDown5.Size = new Size(95, 21);
			this.waterCountNumericUpDown5.Name = "waterCountNumericUpDown5";
			// 
			// waterPercentNumericUpDown5
			// 
			this.waterPercentNumericUpDown5.Maximum = 1000M;
			this.waterPercentNumericUpDown5.Size = new Size(95, 21);
			this.waterPercentNumericUpDown5.Value = 100M;
			this.waterPercentNumericUpDown5.Name = "waterPercentNumericUpDown5";
			// 
			// waterRateNumericUpDown5
			// 
			this.waterRateNumericUpDown5.DecimalPlaces = 2;
			this.waterRateNumericUpDown5.Maximum = 1000M;
			this.waterRateNumericUpDown5.Minimum = -100M;
			this.waterRateNumericUpDown5.Size = new Size(95, 21);
			this.waterRateNumericUpDown5.Value = -15M;
			this.waterRateNumericUpDown5.Name = "waterRateNumericUpDown5";
			// 
			// waterResetBuyCheckBox
			// 
			this.waterResetBuyCheckBox.AutoSize = true;
			this.waterResetBuyCheckBox.Text = "분할매수 종목 익절(%)";
			this.waterResetBuyCheckBox.Name = "waterResetBuyCheckBox";
			// 
			// waterProfitNumericUpDown
			// 
			this.waterProfitNumericUpDown.DecimalPlaces = 2;
			this.waterProfitNumericUpDown.Maximum = 1000M;
			this.waterProfitNumericUpDown.Minimum = -100M;
			this.waterProfitNumericUpDown.Size = new Size(95, 21);
			this.waterProfitNumericUpDown.Value = 3M;
			this.waterProfitNumericUpDown.Name = "waterProfitNumericUpDown";
			// 
			// groupBox16
			// 
			this.groupBox16.Controls.Add(this.tableLayoutPanel16);
			this.groupBox16.Text = "분할매수 (수익구간)";
			this.groupBox16.Location = new Point(385, 3);
			this.groupBox16.Size = new Size(378, 248);
			this.groupBox16.Name = "groupBox16";
			// 
			// tableLayoutPanel16
			// 
			this.tableLayoutPanel16.ColumnCount = 4;
			this.tableLayoutPanel16.RowCount = 7;
			this.tableLayoutPanel16.Dock = DockStyle.Fill;
			this.tableLayoutPanel16.Controls.Add(this.fireCheckBox, 0, 0);
			this.tableLayoutPanel16.Controls.Add(this.fireRadioButton2, 1, 1);
			this.tableLayoutPanel16.Controls.Add(this.fireRadioButton1, 2, 1);
			this.tableLayoutPanel16.Controls.Add(this.fireLabel1, 3, 1);
			this.tableLayoutPanel16.Controls.Add(this.fireCheckBox1, 0, 2);
			this.tableLayoutPanel16.Controls.Add(this.fireCountNumericUpDown1, 1, 2);
			this.tableLayoutPanel16.Controls.Add(this.firePercentNumericUpDown1, 2, 2);
			this.tableLayoutPanel16.Controls.Add(this.fireRateNumericUpDown1, 3, 2);
			this.tableLayoutPanel16.Controls.Add(this.fireCheckBox2, 0, 3);
			this.tableLayoutPanel16.Controls.Add(this.fireCountNumericUpDown2, 1, 3);
			this.tableLayoutPanel16.Controls.Add(this.firePercentNumericUpDown2, 2, 3);
			this.tableLayoutPanel16.Controls.Add(this.fireRateNumericUpDown2, 3, 3);
			this.tableLayoutPanel16.Controls.Add(this.fireCheckBox3, 0, 4);
			this.tableLayoutPanel16.Controls.Add(this.fireCountNumericUpDown3, 1, 4);
			this.tableLayoutPanel16.Controls.Add(this.firePercentNumericUpDown3, 2, 4);
			this.tableLayoutPanel16.Controls.Add(this.fireRateNumericUpDown3, 3, 4);
			this.tableLayoutPanel16.Controls.Add(this.fireCheckBox4, 0, 5);
			this.tableLayoutPanel16.Controls.Add(this.fireCountNumericUpDown4, 1, 5);
			this.tableLayoutPanel16.Controls.Add(this.firePercentNumericUpDown4, 2, 5);
			this.tableLayoutPanel16.Controls.Add(this.fireRateNumericUpDown4, 3, 5);
			this.tableLayoutPanel16.Controls.Add(this.fireCheckBox5, 0, 6);
			this.tableLayoutPanel16.Controls.Add(this.fireCountNumericUpDown5, 1, 6);
			this.tableLayoutPanel16.Controls.Add(this.firePercentNumericUpDown5, 2, 6);
			this.tableLayoutPanel16.Controls.Add(this.fireRateNumericUpDown5, 3, 6);
			this.tableLayoutPanel16.Name = "tableLayoutPanel16";
			this.tableLayoutPanel16.SetColumnSpan(this.fireCheckBox, 4);
			// 
			// fireCheckBox
			// 
			this.fireCheckBox.AutoSize = true;
			this.fireCheckBox.Text = "불타기 분할매수 사용";
			this.fireCheckBox.Name = "fireCheckBox";
			// 
			// fireRadioButton2
			// 
			this.fireRadioButton2.AutoSize = true;
			this.fireRadioButton2.Text = "금액($)";
			this.fireRadioButton2.Name = "fireRadioButton2";
			// 
			// fireRadioButton1
			// 
			this.fireRadioButton1.AutoSize = true;
			this.fireRadioButton1.Checked = true;
			this.fireRadioButton1.Text = "매입금액(%)";
			this.fireRadioButton1.Name = "fireRadioButton1";
			// 
			// fireLabel1
			// 
			this.fireLabel1.AutoSize = true;
			this.fireLabel1.Text = "수익률(%) 이상";
			this.fireLabel1.Name = "fireLabel1";
			// 
			// fireCheckBox1
			// 
			this.fireCheckBox1.AutoSize = true;
			this.fireCheckBox1.Text = "1차";
			this.fireCheckBox1.Name = "fireCheckBox1";
			// 
			// fireCountNumericUpDown1
			// 
			this.fireCountNumericUpDown1.DecimalPlaces = 2;
			this.fireCountNumericUpDown1.Maximum = 100000000M;
			this.fireCountNumericUpDown1.Size = new Size(95, 21);
			this.fireCountNumericUpDown1.Name = "fireCountNumericUpDown1";
			// 
			// firePercentNumericUpDown1
			// 
			this.firePercentNumericUpDown1.Maximum = 1000M;
			this.firePercentNumericUpDown1.Size = new Size(95, 21);
			this.firePercentNumericUpDown1.Value = 50M;
			this.firePercentNumericUpDown1.Name = "firePercentNumericUpDown1";
			// 
			// fireRateNumericUpDown1
			// 
			this.fireRateNumericUpDown1.DecimalPlaces = 2;
			this.fireRateNumericUpDown1.Maximum = 1000M;
			this.fireRateNumericUpDown1.Minimum = -100M;
			this.fireRateNumericUpDown1.Size = new Size(95, 21);
			this.fireRateNumericUpDown1.Value = 3M;
			this.fireRateNumericUpDown1.Name = "fireRateNumericUpDown1";
			// 
			// fireCheckBox2
			// 
			this.fireCheckBox2.AutoSize = true;
			this.fireCheckBox2.Text = "2차";
			this.fireCheckBox2.Name = "fireCheckBox2";
			// 
			// fireCountNumericUpDown2
			// 
			this.fireCountNumericUpDown2.DecimalPlaces = 2;
			this.fireCountNumericUpDown2.Maximum = 100000000M;
			this.fireCountNumericUpDown2.Size = new Size(95, 21);
			this.fireCountNumericUpDown2.Name = "fireCountNumericUpDown2";
			// 
			// firePercentNumericUpDown2
			// 
			this.firePercentNumericUpDown2.Maximum = 1000M;
			this.firePercentNumericUpDown2.Size = new Size(95, 21);
			this.firePercentNumericUpDown2.Value = 50M;
			this.firePercentNumericUpDown2.Name = "firePercentNumericUpDown2";
			// 
			// fireRateNumericUpDown2
			// 
			this.fireRateNumericUpDown2.DecimalPlaces = 2;
			this.fireRateNumericUpDown2.Maximum = 1000M;
			this.fireRateNumericUpDown2.Minimum = -100M;
			this.fireRateNumericUpDown2.Size = new Size(95, 21);
			this.fireRateNumericUpDown2.Value = 6M;
			this.fireRateNumericUpDown2.Name = "fireRateNumericUpDown2";
			// 
			// fireCheckBox3
			// 
			this.fireCheckBox3.AutoSize = true;
			this.fireCheckBox3.Text = "3차";
			this.fireCheckBox3.Name = "fireCheckBox3";
			// 
			// fireCountNumericUpDown3
			// 
			this.fireCountNumericUpDown3.DecimalPlaces = 2;
			this.fireCountNumericUpDown3.Maximum = 100000000M;
			this.fireCountNumericUpDown3.Size = new Size(95, 21);
			this.fireCountNumericUpDown3.Name = "fireCountNumericUpDown3";
			// 
			// firePercentNumericUpDown3
			// 
			this.firePercentNumericUpDown3.Maximum = 1000M;
			this.firePercentNumericUpDown3.Size = new Size(95, 21);
			this.firePercentNumericUpDown3.Value = 50M;
			this.firePercentNumericUpDown3.Name = "firePercentNumericUpDown3";
			// 
			// fireRateNumericUpDown3
			// 
			this.fireRateNumericUpDown3.DecimalPlaces = 2;
			this.fireRateNumericUpDown3.Maximum = 1000M;
			this.fireRateNumericUpDown3.Minimum = -100M;
			this.fireRateNumericUpDown3.Size = new Size(95, 21);
			this.fireRateNumericUpDown3.Value = 9M;
			this.fireRateNumericUpDown3.Name = "fireRateNumericUpDown3";
			// 
			// fireCheckBox4
			// 
			this.fireCheckBox4.AutoSize = true;
			this.fireCheckBox4.Text = "4차";
			this.fireCheckBox4.Name = "fireCheckBox4";
			// 
			// fireCountNumericUpDown4
			// 
			this.fireCountNumericUpDown4.DecimalPlaces = 2;
			this.fireCountNumericUpDown4.Maximum = 100000000M;
			this.fireCountNumericUpDown4.Size = new Size(95, 21);
			this.fireCountNumericUpDown4.Name = "fireCountNumericUpDown4";
			// 
			// firePercentNumericUpDown4
			// 
			this.firePercentNumericUpDown4.Maximum = 1000M;
			this.firePercentNumericUpDown4.Size = new Size(95, 21);
			this.firePercentNumericUpDown4.Value = 50M;
			this.firePercentNumericUpDown4.Name = "firePercentNumericUpDown4";
			// 
			// fireRateNumericUpDown4
			// 
			this.fireRateNumericUpDown4.DecimalPlaces = 2;
			this.fireRateNumericUpDown4.Maximum = 1000M;
			this.fireRateNumericUpDown4.Minimum = -100M;
			this.fireRateNumericUpDown4.Size = new Size(95, 21);
			this.fireRateNumericUpDown4.Value = 12M;
			this.fireRateNumericUpDown4.Name = "fireRateNumericUpDown4";
			// 
			// fireCheckBox5
			// 
			this.fireCheckBox5.AutoSize = true;
			this.fireCheckBox5.Text = "5차";
			this.fireCheckBox5.Name = "fireCheckBox5";
			// 
			// fireCountNumericUpDown5
			// 
			this.fireCountNumericUpDown5.DecimalPlaces = 2;
			this.fireCountNumericUpDown5.Maximum = 100000000M;
			this.fireCountNumericUpDown5.Size = new Size(95, 21);
			this.fireCountNumericUpDown5.Name = "fireCountNumericUpDown5";
			// 
			// firePercentNumericUpDown5
			// 
			this.firePercentNumericUpDown5.Maximum = 1000M;
			this.firePercentNumericUpDown5.Size = new Size(95, 21);
			this.firePercentNumericUpDown5.Value = 50M;
			this.firePercentNumericUpDown5.Name = "firePercentNumericUpDown5";
			// 
			// fireRateNumericUpDown5
			// 
			this.fireRateNumericUpDown5.DecimalPlaces = 2;
			this.fireRateNumericUpDown5.Maximum = 1000M;
			this.fireRateNumericUpDown5.Minimum = -100M;
			this.fireRateNumericUpDown5.Size = new Size(95, 21);
			this.fireRateNumericUpDown5.Value = 15M;
			this.fireRateNumericUpDown5.Name = "fireRateNumericUpDown5";
			// 
			// groupBox12
			// 
			this.groupBox12.Controls.Add(this.tableLayoutPanel12);
			this.groupBox12.Text = "분할매도 (익절)";
			this.groupBox12.Location = new Point(3, 255);
			this.groupBox12.Size = new Size(378, 248);
			this.groupBox12.Name = "groupBox12";
			// 
			// tableLayoutPanel12
			// 
			this.tableLayoutPanel12.ColumnCount = 4;
			this.tableLayoutPanel12.RowCount = 8;
			this.tableLayoutPanel12.Dock = DockStyle.Fill;
			this.tableLayoutPanel12.Controls.Add(this.divideCheckBox, 0, 0);
			this.tableLayoutPanel12.Controls.Add(this.divideRadioButton1, 1, 1);
			this.tableLayoutPanel12.Controls.Add(this.divideRadioButton2, 2, 1);
			this.tableLayoutPanel12.Controls.Add(this.divideLabel2, 3, 1);
			this.tableLayoutPanel12.Controls.Add(this.divideCheckBox1, 0, 2);
			this.tableLayoutPanel12.Controls.Add(this.divideCountNumericUpDown1, 1, 2);
			this.tableLayoutPanel12.Controls.Add(this.divideAmountNumericUpDown1, 2, 2);
			this.tableLayoutPanel12.Controls.Add(this.divideRateNumericUpDown1, 3, 2);
			this.tableLayoutPanel12.Controls.Add(this.divideCheckBox2, 0, 3);
			this.tableLayoutPanel12.Controls.Add(this.divideCountNumericUpDown2, 1, 3);
			this.tableLayoutPanel12.Controls.Add(this.divideAmountNumericUpDown2, 2, 3);
			this.tableLayoutPanel12.Controls.Add(this.divideRateNumericUpDown2, 3, 3);
			this.tableLayoutPanel12.Controls.Add(this.divideCheckBox3, 0, 4);
			this.tableLayoutPanel12.Controls.Add(this.divideCountNumericUpDown3, 1, 4);
			this.tableLayoutPanel12.Controls.Add(this.divideAmountNumericUpDown3, 2, 4);
			this.tableLayoutPanel12.Controls.Add(this.divideRateNumericUpDown3, 3, 4);
			this.tableLayoutPanel12.Controls.Add(this.divideCheckBox4, 0, 5);
			this.tableLayoutPanel12.Controls.Add(this.divideCountNumericUpDown4, 1, 5);
			this.tableLayoutPanel12.Controls.Add(this.divideAmountNumericUpDown4, 2, 5);
			this.tableLayoutPanel12.Controls.Add(this.divideRateNumericUpDown4, 3, 5);
			this.tableLayoutPanel12.Controls.Add(this.divideCheckBox5, 0, 6);
			this.tableLayoutPanel12.Controls.Add(this.divideCountNumericUpDown5, 1, 6);
			this.tableLayoutPanel12.Controls.Add(this.divideAmountNumericUpDown5, 2, 6);
			this.tableLayoutPanel12.Controls.Add(this.divideRateNumericUpDown5, 3, 6);
			this.tableLayoutPanel12.Controls.Add(this.divideResetSellCheckBox, 0, 7);
			this.tableLayoutPanel12.Controls.Add(this.divideResetSellNumericUpDown, 3, 7);
			this.tableLayoutPanel12.Name = "tableLayoutPanel12";
			this.tableLayoutPanel12.SetColumnSpan(this.divideCheckBox, 4);
			this.tableLayoutPanel12.SetColumnSpan(this.divideResetSellCheckBox, 3);
			// 
			// divideCheckBox
			// 
			this.divideCheckBox.AutoSize = true;
			this.divideCheckBox.Text = "분할매도(익절) 사용";
			this.divideCheckBox.Name = "divideCheckBox";
			this.divideCheckBox.CheckedChanged += new EventHandler(this.divideCheckBox_CheckedChanged);
			// 
			// divideRadioButton1
			// 
			this.divideRadioButton1.AutoSize = true;
			this.divideRadioButton1.Checked = true;
			this.divideRadioButton1.Text = "보유수량(%)";
			this.divideRadioButton1.Name = "divideRadioButton1";
			// 
			// divideRadioButton2
			// 
			this.divideRadioButton2.AutoSize = true;
			this.divideRadioButton2.Text = "금액($)";
			this.divideRadioButton2.Name = "divideRadioButton2";
			// 
			// divideLabel2
			// 
			this.divideLabel2.AutoSize = true;
			this.divideLabel2.Text = "수익률(%) 이상";
			this.divideLabel2.Name = "divideLabel2";
			// 
			// divideCheckBox1
			// 
			this.divideCheckBox1.AutoSize = true;
			this.divideCheckBox1.Text = "1차";
			this.divideCheckBox1.Name = "divideCheckBox1";
			// 
			// divideCountNumericUpDown1
			// 
			this.divideCountNumericUpDown1.Maximum = 1000M;
			this.divideCountNumericUpDown1.Size = new Size(95, 21);
			this.divideCountNumericUpDown1.Value = 20M;
			this.divideCountNumericUpDown1.Name = "divideCountNumericUpDown1";
			// 
			// divideAmountNumericUpDown1
			// 
			this.divideAmountNumericUpDown1.DecimalPlaces = 2;
			this.divideAmountNumericUpDown1.Maximum = 100000000M;
			this.divideAmountNumericUpDown1.Size = new Size(95, 21);
			this.divideAmountNumericUpDown1.Name = "divideAmountNumericUpDown1";
			// 
			// divideRateNumericUpDown1
			// 
			this.divideRateNumericUpDown1.DecimalPlaces = 2;
			this.divideRateNumericUpDown1.Maximum = 1000M;
			this.divideRateNumericUpDown1.Minimum = -100M;
			this.divideRateNumericUpDown1.Size = new Size(95, 21);
			this.divideRateNumericUpDown1.Value = 2M;
			this.divideRateNumericUpDown1.Name = "divideRateNumericUpDown1";
			// 
			// divideCheckBox2
			// 
			this.divideCheckBox2.AutoSize = true;
			this.divideCheckBox2.Text = "2차";
			this.divideCheckBox2.Name = "divideCheckBox2";
			// 
			// divideCountNumericUpDown2
			// 
			this.divideCountNumericUpDown2.Maximum = 1000M;
			this.divideCountNumericUpDown2.Size = new Size(95, 21);
			this.divideCountNumericUpDown2.Value = 20M;
			this.divideCountNumericUpDown2.Name = "divideCountNumericUpDown2";
			// 
			// divideAmountNumericUpDown2
			// 
			this.divideAmountNumericUpDown2.DecimalPlaces = 2;
			this.divideAmountNumericUpDown2.Maximum = 100000000M;
			this.divideAmountNumericUpDown2.Size = new Size(95, 21);
			this.divideAmountNumericUpDown2.Name = "divideAmountNumericUpDown2";
			// 
			// divideRateNumericUpDown2
			// 
			this.divideRateNumericUpDown2.DecimalPlaces = 2;
			this.divideRateNumericUpDown2.Maximum = 1000M;
			this.divideRateNumericUpDown2.Minimum = -100M;
			this.divideRateNumericUpDown2.Size = new Size(95, 21);
			this.divideRateNumericUpDown2.Value = 4M;
			this.divideRateNumericUpDown2.Name = "divideRateNumericUpDown2";
			// 
			// divideCheckBox3
			// 
			this.divideCheckBox3.AutoSize = true;
			this.divideCheckBox3.Text = "3차";
			this.divideCheckBox3.Name = "divideCheckBox3";
			// 
			// divideCountNumericUpDown3
			// 
			this.divideCountNumericUpDown3.Maximum = 1000M;
			this.divideCountNumericUpDown3.Size = new Size(95, 21);
			this.divideCountNumericUpDown3.Value = 20M;
			this.divideCountNumericUpDown3.Name = "divideCountNumericUpDown3";
			// 
			// divideAmountNumericUpDown3
			// 
			this.divideAmountNumericUpDown3.DecimalPlaces = 2;
			this.divideAmountNumericUpDown3.Maximum = 100000000M;
			this.divideAmountNumericUpDown3.Size = new Size(95, 21);
			this.divideAmountNumericUpDown3.Name = "divideAmountNumericUpDown3";
			// 
			// divideRateNumericUpDown3
			// 
			this.divideRateNumericUpDown3.DecimalPlaces = 2;
			this.divideRateNumericUpDown3.Maximum = 1000M;
			this.divideRateNumericUpDown3.Minimum = -100M;
			this.divideRateNumericUpDown3.Size = new Size(95, 21);
			this.divideRateNumericUpDown3.Value = 6M;
			this.divideRateNumericUpDown3.Name = "divideRateNumericUpDown3";
			// 
			// divideCheckBox4
			// 
			this.divideCheckBox4.AutoSize = true;
			this.divideCheckBox4.Text = "4차";
			this.divideCheckBox4.Name = "divideCheckBox4";
			// 
			// divideCountNumericUpDown4
			// 
			this.divideCountNumericUpDown4.Maximum = 1000M;
			this.divideCountNumericUpDown4.Size = new Size(95, 21);
			this.divideCountNumericUpDown4.Value = 20M;
			this.divideCountNumericUpDown4.Name = "divideCountNumericUpDown4";
			// 
			// divideAmountNumericUpDown4
			// 
			this.divideAmountNumericUpDown4.DecimalPlaces = 2;
			this.divideAmountNumericUpDown4.Maximum = 100000000M;
			this.divideAmountNumericUpDown4.Size = new Size(95, 21);
			this.divideAmountNumericUpDown4.Name = "divideAmountNumericUpDown4";
			// 
			// divideRateNumericUpDown4
			// 
			this.divideRateNumericUpDown4.DecimalPlaces = 2;
			this.divideRateNumericUpDown4.Maximum = 1000M;
			this.divideRateNumericUpDown4.Minimum = -100M;
			this.divideRateNumericUpDown4.Size = new Size(95, 21);
			this.divideRateNumericUpDown4.Value = 8M;
			this.divideRateNumericUpDown4.Name = "divideRateNumericUpDown4";
			// 
			// divideCheckBox5
			// 
			this.divideCheckBox5.AutoSize = true;
			this.divideCheckBox5.Text = "5차";
			this.divideCheckBox5.Name = "divideCheckBox5";
			// 
			// divideCountNumericUpDown5
			// 
			this.divideCountNumericUpDown5.Maximum = 1000M;
			this.divideCountNumericUpDown5.Size = new Size(95, 21);
			this.divideCountNumericUpDown5.Value = 20M;
			this.divideCountNumericUpDown5.Name = "divideCountNumericUpDown5";
			// 
			// divideAmountNumericUpDown5
			// 
			this.divideAmountNumericUpDown5.DecimalPlaces = 2;
			this.divideAmountNumericUpDown5.Maximum = 100000000M;
			this.divideAmountNumericUpDown5.Size = new Size(95, 21);
			this.divideAmountNumericUpDown5.Name = "divideAmountNumericUpDown5";
			// 
			// divideRateNumericUpDown5
			// 
			this.divideRateNumericUpDown5.DecimalPlaces = 2;
			this.divideRateNumericUpDown5.Maximum = 1000M;
			this.divideRateNumericUpDown5.Minimum = -100M;
			this.divideRateNumericUpDown5.Size = new Size(95, 21);
			this.divideRateNumericUpDown5.Value = 10M;
			this.divideRateNumericUpDown5.Name = "divideRateNumericUpDown5";
			// 
			// divideResetSellCheckBox
			// 
			this.divideResetSellCheckBox.AutoSize = true;
			this.divideResetSellCheckBox.Text = "분할매도 후 전량매도(%) 미만";
			this.divideResetSellCheckBox.Name = "divideResetSellCheckBox";
			// 
			// divideResetSellNumericUpDown
			// 
			this.divideResetSellNumericUpDown.DecimalPlaces = 2;
			this.divideResetSellNumericUpDown.Maximum = 1000M;
			this.divideResetSellNumericUpDown.Minimum = -100M;
			this.divideResetSellNumericUpDown.Size = new Size(95, 21);
			this.divideResetSellNumericUpDown.Value = 0M;
			this.divideResetSellNumericUpDown.Name = "divideResetSellNumericUpDown";
			// 
			// groupBox15
			// 
			this.groupBox15.Controls.Add(this.tableLayoutPanel15);
			this.groupBox15.Text = "분할매도 (손절)";
			this.groupBox15.Location = new Point(385, 255);
			this.groupBox15.Size = new Size(378, 248);
			this.groupBox15.Name = "groupBox15";
			// 
			// tableLayoutPanel15
			// 
			this.tableLayoutPanel15.ColumnCount = 4;
			this.tableLayoutPanel15.RowCount = 7;
			this.tableLayoutPanel15.Dock = DockStyle.Fill;
			this.tableLayoutPanel15.Controls.Add(this.divideLossCheckBox, 0, 0);
			this.tableLayoutPanel15.Controls.Add(this.divideLossRadioButton1, 1, 1);
			this.tableLayoutPanel15.Controls.Add(this.divideLossRadioButton2, 2, 1);
			this.tableLayoutPanel15.Controls.Add(this.divideSellLabel2, 3, 1);
			this.tableLayoutPanel15.Controls.Add(this.divideLossCheckBox1, 0, 2);
			this.tableLayoutPanel15.Controls.Add(this.divideLossCountNumericUpDown1, 1, 2);
			this.tableLayoutPanel15.Controls.Add(this.divideLossAmountNumericUpDown1, 2, 2);
			this.tableLayoutPanel15.Controls.Add(this.divideLossRateNumericUpDown1, 3, 2);
			this.tableLayoutPanel15.Controls.Add(this.divideLossCheckBox2, 0, 3);
			this.tableLayoutPanel15.Controls.Add(this.divideLossCountNumericUpDown2, 1, 3);
			this.tableLayoutPanel15.Controls.Add(this.divideLossAmountNumericUpDown2, 2, 3);
			this.tableLayoutPanel15.Controls.Add(this.divideLossRateNumericUpDown2, 3, 3);
			this.tableLayoutPanel15.Controls.Add(this.divideLossCheckBox3, 0, 4);
			this.tableLayoutPanel15.Controls.Add(this.divideLossCountNumericUpDown3, 1, 4);
			this.tableLayoutPanel15.Controls.Add(this.divideLossAmountNumericUpDown3, 2, 4);
			this.tableLayoutPanel15.Controls.Add(this.divideLossRateNumericUpDown3, 3, 4);
			this.tableLayoutPanel15.Controls.Add(this.divideLossCheckBox4, 0, 5);
			this.tableLayoutPanel15.Controls.Add(this.divideLossCountNumericUpDown4, 1, 5);
			this.tableLayoutPanel15.Controls.Add(this.divideLossAmountNumericUpDown4, 2, 5);
			this.tableLayoutPanel15.Controls.Add(this.divideLossRateNumericUpDown4, 3, 5);
			this.tableLayoutPanel15.Controls.Add(this.divideLossCheckBox5, 0, 6);
			this.tableLayoutPanel15.Controls.Add(this.divideLossCountNumericUpDown5, 1, 6);
			this.tableLayoutPanel15.Controls.Add(this.divideLossAmountNumericUpDown5, 2, 6);
			this.tableLayoutPanel15.Controls.Add(this.divideLossRateNumericUpDown5, 3, 6);
			this.tableLayoutPanel15.Name = "tableLayoutPanel15";
			this.tableLayoutPanel15.SetColumnSpan(this.divideLossCheckBox, 4);
			// 
			// divideLossCheckBox
			// 
			this.divideLossCheckBox.AutoSize = true;
			this.divideLossCheckBox.Text = "분할매도(손절) 사용";
			this.divideLossCheckBox.Name = "divideLossCheckBox";
			// 
			// divideLossRadioButton1
			// 
			this.divideLossRadioButton1.AutoSize = true;
			this.divideLossRadioButton1.Checked = true;
			this.divideLossRadioButton1.Text = "보유수량(%)";
			this.divideLossRadioButton1.Name = "divideLossRadioButton1";
			// 
			// divideLossRadioButton2
			// 
			this.divideLossRadioButton2.AutoSize = true;
			this.divideLossRadioButton2.Text = "금액($)";
			this.divideLossRadioButton2.Name = "divideLossRadioButton2";
			// 
			// divideSellLabel2
			// 
			this.divideSellLabel2.AutoSize = true;
			this.divideSellLabel2.Text = "수익률(%) 이하";
			this.divideSellLabel2.Name = "divideSellLabel2";
			// 
			// divideLossCheckBox1
			// 
			this.divideLossCheckBox1.AutoSize = true;
			this.divideLossCheckBox1.Text = "1차";
			this.divideLossCheckBox1.Name = "divideLossCheckBox1";
			// 
			// divideLossCountNumericUpDown1
			// 
			this.divideLossCountNumericUpDown1.Maximum = 1000M;
			this.divideLossCountNumericUpDown1.Size = new Size(95, 21);
			this.divideLossCountNumericUpDown1.Value = 20M;
			this.divideLossCountNumericUpDown1.Name = "divideLossCountNumericUpDown1";
			// 
			// divideLossAmountNumericUpDown1
			// 
			this.divideLossAmountNumericUpDown1.Maximum = 100000000M;
			this.divideLossAmountNumericUpDown1.Size = new Size(95, 21);
			this.divideLossAmountNumericUpDown1.Name = "divideLossAmountNumericUpDown1";
			// 
			// divideLossRateNumericUpDown1
			// 
			this.divideLossRateNumericUpDown1.DecimalPlaces = 2;
			this.divideLossRateNumericUpDown1.Maximum = 1000M;
			this.divideLossRateNumericUpDown1.Minimum = -100M;
			this.divideLossRateNumericUpDown1.Size = new Size(95, 21);
			this.divideLossRateNumericUpDown1.Value = -2M;
			this.divideLossRateNumericUpDown1.Name = "divideLossRateNumericUpDown1";
			// 
			// divideLossCheckBox2
			// 
			this.divideLossCheckBox2.AutoSize = true;
			this.divideLossCheckBox2.Text = "2차";
			this.divideLossCheckBox2.Name = "divideLossCheckBox2";
			// 
			// divideLossCountNumericUpDown2
			// 
			this.divideLossCountNumericUpDown2.Maximum = 1000M;
			this.divideLossCountNumericUpDown2.Size = new Size(95, 21);
			this.divideLossCountNumericUpDown2.Value = 20M;
			this.divideLossCountNumericUpDown2.Name = "divideLossCountNumericUpDown2";
			// 
			// divideLossAmountNumericUpDown2
			// 
			this.divideLossAmountNumericUpDown2.Maximum = 100000000M;
			this.divideLossAmountNumericUpDown2.Size = new Size(95, 21);
			this.divideLossAmountNumericUpDown2.Name = "divideLossAmountNumericUpDown2";
			// 
			// divideLossRateNumericUpDown2
			// 
			this.divideLossRateNumericUpDown2.DecimalPlaces = 2;
			this.divideLossRateNumericUpDown2.Maximum = 1000M;
			this.divideLossRateNumericUpDown2.Minimum = -100M;
			this.divideLossRateNumericUpDown2.Size = new Size(95, 21);
			this.divideLossRateNumericUpDown2.Value = -4M;
			this.divideLossRateNumericUpDown2.Name = "divideLossRateNumericUpDown2";
			// 
			// divideLossCheckBox3
			// 
			this.divideLossCheckBox3.AutoSize = true;
			this.divideLossCheckBox3.Text = "3차";
			this.divideLossCheckBox3.Name = "divideLossCheckBox3";
			// 
			// divideLossCountNumericUpDown3
			// 
			this.divideLossCountNumericUpDown3.Maximum = 1000M;
			this.divideLossCountNumericUpDown3.Size = new Size(95, 21);
			this.divideLossCountNumericUpDown3.Value = 20M;
			this.divideLossCountNumericUpDown3.Name = "divideLossCountNumericUpDown3";
			// 
			// divideLossAmountNumericUpDown3
			// 
			this.divideLossAmountNumericUpDown3.Maximum = 100000000M;
			this.divideLossAmountNumericUpDown3.Size = new Size(95, 21);
			this.divideLossAmountNumericUpDown3.Name = "divideLossAmountNumericUpDown3";
			// 
			// divideLossRateNumericUpDown3
			// 
			this.divideLossRateNumericUpDown3.DecimalPlaces = 2;
			this.divideLossRateNumericUpDown3.Maximum = 1000M;
			this.divideLossRateNumericUpDown3.Minimum = -100M;
			this.divideLossRateNumericUpDown3.Size = new Size(95, 21);
			this.divideLossRateNumericUpDown3.Value = -6M;
			this.divideLossRateNumericUpDown3.Name = "divideLossRateNumericUpDown3";
			// 
			// divideLossCheckBox4
			// 
			this.divideLossCheckBox4.AutoSize = true;
			this.divideLossCheckBox4.Text = "4차";
			this.divideLossCheckBox4.Name = "divideLossCheckBox4";
			// 
			// divideLossCountNumericUpDown4
			// 
			this.divideLossCountNumericUpDown4.Maximum = 1000M;
			this.divideLossCountNumericUpDown4.Size = new Size(95, 21);
			this.divideLossCountNumericUpDown4.Value = 20M;
			this.divideLossCountNumericUpDown4.Name = "divideLossCountNumericUpDown4";
			// 
			// divideLossAmountNumericUpDown4
			// 
			this.divideLossAmountNumericUpDown4.Maximum = 100000000M;
			this.divideLossAmountNumericUpDown4.Size = new Size(95, 21);
			this.divideLossAmountNumericUpDown4.Name = "divideLossAmountNumericUpDown4";
			// 
			// divideLossRateNumericUpDown4
			// 
			this.divideLossRateNumericUpDown4.DecimalPlaces = 2;
			this.divideLossRateNumericUpDown4.Maximum = 1000M;
			this.divideLossRateNumericUpDown4.Minimum = -100M;
			this.divideLossRateNumericUpDown4.Size = new Size(95, 21);
			this.divideLossRateNumericUpDown4.Value = -8M;
			this.divideLossRateNumericUpDown4.Name = "divideLossRateNumericUpDown4";
			// 
			// divideLossCheckBox5
			// 
			this.divideLossCheckBox5.AutoSize = true;
			this.divideLossCheckBox5.Text = "5차";
			this.divideLossCheckBox5.Name = "divideLossCheckBox5";
			// 
			// divideLossCountNumericUpDown5
			// 
			this.divideLossCountNumericUpDown5.Maximum = 1000M;
			this.divideLossCountNumericUpDown5.Size = new Size(95, 21);
			this.divideLossCountNumericUpDown5.Value = 20M;
			this.divideLossCountNumericUpDown5.Name = "divideLossCountNumericUpDown5";
			// 
			// divideLossAmountNumericUpDown5
			// 
			this.divideLossAmountNumericUpDown5.Maximum = 100000000M;
			this.divideLossAmountNumericUpDown5.Size = new Size(95, 21);
			this.divideLossAmountNumericUpDown5.Name = "divideLossAmountNumericUpDown5";
			// 
			// divideLossRateNumericUpDown5
			// 
			this.divideLossRateNumericUpDown5.DecimalPlaces = 2;
			this.divideLossRateNumericUpDown5.Maximum = 1000M;
			this.divideLossRateNumericUpDown5.Minimum = -100M;
			this.divideLossRateNumericUpDown5.Size = new Size(95, 21);
			this.divideLossRateNumericUpDown5.Value = -10M;
			this.divideLossRateNumericUpDown5.Name = "divideLossRateNumericUpDown5";
			// 
			// 인증키등록
			// 
			this.인증키등록.Controls.Add(this.groupBox10);
			this.인증키등록.Controls.Add(this.groupBox2);
			this.인증키등록.Text = "인증키등록";
			this.인증키등록.Name = "인증키등록";
			// 
			// groupBox10
			// 
			this.groupBox10.Controls.Add(this.tableLayoutPanel9);
			this.groupBox10.Text = "인증키";
			this.groupBox10.Location = new Point(3, 3);
			this.groupBox10.Size = new Size(760, 135);
			this.groupBox10.Name = "groupBox10";
			// 
			// tableLayoutPanel9
			// 
			this.tableLayoutPanel9.ColumnCount = 5;
			this.tableLayoutPanel9.RowCount = 6;
			this.tableLayoutPanel9.Dock = DockStyle.Fill;
			this.tableLayoutPanel9.Controls.Add(this.label19, 0, 0);
			this.tableLayoutPanel9.Controls.Add(this.approveKeyTextBox, 1, 0);
			this.tableLayoutPanel9.Controls.Add(this.btnViewApproveKey, 2, 0);
			this.tableLayoutPanel9.Controls.Add(this.approveButton, 3, 0);
			this.tableLayoutPanel9.Controls.Add(this.approveCheckButton, 4, 0);
			this.tableLayoutPanel9.Controls.Add(this.label20, 0, 1);
			this.tableLayoutPanel9.Controls.Add(this.periodStartLabel, 1, 1);
			this.tableLayoutPanel9.Controls.Add(this.label21, 0, 2);
			this.tableLayoutPanel9.Controls.Add(this.periodEndLabel, 1, 2);
			this.tableLayoutPanel9.Controls.Add(this.label22, 0, 3);
			this.tableLayoutPanel9.Controls.Add(this.periodTermLabel, 1, 3);
			this.tableLayoutPanel9.Controls.Add(this.label25, 0, 4);
			this.tableLayoutPanel9.Controls.Add(this.periodApproveLabel, 1, 4);
			this.tableLayoutPanel9.Controls.Add(this.label27, 0, 5);
			this.tableLayoutPanel9.Controls.Add(this.approveDescLabel, 1, 5);
			this.tableLayoutPanel9.Name = "tableLayoutPanel9";
			this.tableLayoutPanel9.SetColumnSpan(this.periodStartLabel, 4);
			this.tableLayoutPanel9.SetColumnSpan(this.periodEndLabel, 4);
			this.tableLayoutPanel9.SetColumnSpan(this.periodTermLabel, 4);
			this.tableLayoutPanel9.SetColumnSpan(this.periodApproveLabel, 4);
			this.tableLayoutPanel9.SetColumnSpan(this.approveDescLabel, 4);
			// 
			// label19
			// 
			this.label19.AutoSize = true;
			this.label19.Text = "인증키";
			this.label19.Name = "label19";
			// 
			// approveKeyTextBox
			// 
			this.approveKeyTextBox.Size = new Size(320, 21);
			this.approveKeyTextBox.Name = "approveKeyTextBox";
			// 
			// btnViewApproveKey
			// 
			this.btnViewApproveKey.Size = new Size(75, 23);
			this.btnViewApproveKey.Text = "보기";
			this.btnViewApproveKey.Name = "btnViewApproveKey";
			this.btnViewApproveKey.Click += new EventHandler(this.btnViewApproveKey_Click);
			// 
			// approveButton
			// 
			this.approveButton.Size = new Size(100, 23);
			this.approveButton.Text = "인증키 등록";
			this.approveButton.Name = "approveButton";
			// 
			// approveCheckButton
			// 
			this.approveCheckButton.Size = new Size(100, 23);
			this.approveCheckButton.Text = "인증키 확인";
			this.approveCheckButton.Name = "approveCheckButton";
			// 
			// label20
			// 
			this.label20.AutoSize = true;
			this.label20.Text = "이용시작일";
			this.label20.Name = "label20";
			// 
			// periodStartLabel
			// 
			this.periodStartLabel.AutoSize = true;
			this.periodStartLabel.Text = "-";
			this.periodStartLabel.Name = "periodStartLabel";
			// 
			// label21
			// 
			this.label21.AutoSize = true;
			this.label21.Text = "이용종료일";
			this.label21.Name = "label21";
			// 
			// periodEndLabel
			// 
			this.periodEndLabel.AutoSize = true;
			this.periodEndLabel.Text = "-";
			this.periodEndLabel.Name = "periodEndLabel";
			// 
			// label22
			// 
			this.label22.AutoSize = true;
			this.label22.Text = "남은기간(일)";
			this.label22.Name = "label22";
			// 
			// periodTermLabel
			// 
			this.periodTermLabel.AutoSize = true;
			this.periodTermLabel.Text = "-";
			this.periodTermLabel.Name = "periodTermLabel";
			// 
			// label25
			// 
			this.label25.AutoSize = true;
			this.label25.Text = "승인상태";
			this.label25.Name = "label25";
			// 
			// periodApproveLabel
			// 
			this.periodApproveLabel.AutoSize = true;
			this.periodApproveLabel.Text = "-";
			this.periodApproveLabel.Name = "periodApproveLabel";
			// 
			// label27
			// 
			this.label27.AutoSize = true;
			this.label27.Text = "안내";
			this.label27.Name = "label27";
			// 
			// approveDescLabel
			// 
			this.approveDescLabel.AutoSize = true;
			this.approveDescLabel.Text = "-";
			this.approveDescLabel.Name = "approveDescLabel";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.tableLayoutPanel4);
			this.groupBox2.Text = "한국투자증권 API / 텔레그램 알림";
			this.groupBox2.Location = new Point(3, 142);
			this.groupBox2.Size = new Size(760, 235);
			this.groupBox2.Name = "groupBox2";
			// 
			// tableLayoutPanel4
			// 
			this.tableLayoutPanel4.ColumnCount = 3;
			this.tableLayoutPanel4.RowCount = 7;
			this.tableLayoutPanel4.Dock = DockStyle.Fill;
			this.tableLayoutPanel4.Controls.Add(this.label18, 0, 0);
			this.tableLayoutPanel4.Controls.Add(this.apiKeyTextBox, 1, 0);
			this.tableLayoutPanel4.Controls.Add(this.btnViewApiKey, 2, 0);
			this.tableLayoutPanel4.Controls.Add(this.label38, 0, 1);
			this.tableLayoutPanel4.Controls.Add(this.secretKeyTextBox, 1, 1);
			this.tableLayoutPanel4.Controls.Add(this.btnViewSecretKey, 2, 1);
			this.tableLayoutPanel4.Controls.Add(this.accountInputLabel, 0, 2);
			this.tableLayoutPanel4.Controls.Add(this.accountTextBox, 1, 2);
			this.tableLayoutPanel4.Controls.Add(this.htsIdLabel, 0, 3);
			this.tableLayoutPanel4.Controls.Add(this.htsIdTextBox, 1, 3);
			this.tableLayoutPanel4.Controls.Add(this.telegramCheckBox, 0, 4);
			this.tableLayoutPanel4.Controls.Add(this.label11, 0, 5);
			this.tableLayoutPanel4.Controls.Add(this.telegramTokenTextBox, 1, 5);
			this.tableLayoutPanel4.Controls.Add(this.btnViewToken, 2, 5);
			this.tableLayoutPanel4.Controls.Add(this.label9, 0, 6);
			this.tableLayoutPanel4.Controls.Add(this.telegramChatIdTextBox, 1, 6);
			this.tableLayoutPanel4.Controls.Add(this.btnViewChatId, 2, 6);
			this.tableLayoutPanel4.Name = "tableLayoutPanel4";
			this.tableLayoutPanel4.SetColumnSpan(this.telegramCheckBox, 3);
			// 
			// label18
			// 
			this.label18.AutoSize = true;
			this.label18.Text = "APP KEY";
			this.label18.Name = "label18";
			// 
			// apiKeyTextBox
			// 
			this.apiKeyTextBox.Size = new Size(400, 21);
			this.apiKeyTextBox.Name = "apiKeyTextBox";
			// 
			// btnViewApiKey
			// 
			this.btnViewApiKey.Size = new Size(75, 23);
			this.btnViewApiKey.Text = "보기";
			this.btnViewApiKey.Name = "btnViewApiKey";
			this.btnViewApiKey.Click += new EventHandler(this.btnViewApiKey_Click);
			// 
			// label38
			// 
			this.label38.AutoSize = true;
			this.label38.Text = "APP SECRET";
			this.label38.Name = "label38";
			// 
			// secretKeyTextBox
			// 
			this.secretKeyTextBox.Size = new Size(400, 21);
			this.secretKeyTextBox.Name = "secretKeyTextBox";
			// 
			// btnViewSecretKey
			// 
			this.btnViewSecretKey.Size = new Size(75, 23);
			this.btnViewSecretKey.Text = "보기";
			this.btnViewSecretKey.Name = "btnViewSecretKey";
			this.btnViewSecretKey.Click += new EventHandler(this.btnViewSecretKey_Click);
			// 
			// accountInputLabel
			// 
			this.accountInputLabel.AutoSize = true;
			this.accountInputLabel.Text = "계좌번호";
			this.accountInputLabel.Name = "accountInputLabel";
			// 
			// accountTextBox
			// 
			this.accountTextBox.Size = new Size(400, 21);
			this.accountTextBox.Name = "accountTextBox";
			// 
			// htsIdLabel
			// 
			this.htsIdLabel.AutoSize = true;
			this.htsIdLabel.Text = "HTS ID";
			this.htsIdLabel.Name = "htsIdLabel";
			// 
			// htsIdTextBox
			// 
			this.htsIdTextBox.Size = new Size(400, 21);
			this.htsIdTextBox.Name = "htsIdTextBox";
			// 
			// telegramCheckBox
			// 
			this.telegramCheckBox.AutoSize = true;
			this.telegramCheckBox.Text = "텔레그램 알림 사용";
			this.telegramCheckBox.Name = "telegramCheckBox";
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.Text = "텔레그램 토큰";
			this.label11.Name = "label11";
			// 
			// telegramTokenTextBox
			// 
			this.telegramTokenTextBox.Size = new Size(400, 21);
			this.telegramTokenTextBox.Name = "telegramTokenTextBox";
			// 
			// btnViewToken
			// 
			this.btnViewToken.Size = new Size(75, 23);
			this.btnViewToken.Text = "보기";
			this.btnViewToken.Name = "btnViewToken";
			this.btnViewToken.Click += new EventHandler(this.btnViewToken_Click);
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Text = "텔레그램 채팅ID";
			this.label9.Name = "label9";
			// 
			// telegramChatIdTextBox
			// 
			this.telegramChatIdTextBox.Size = new Size(400, 21);
			this.telegramChatIdTextBox.Name = "telegramChatIdTextBox";
			// 
			// btnViewChatId
			// 
			this.btnViewChatId.Size = new Size(75, 23);
			this.btnViewChatId.Text = "보기";
			this.btnViewChatId.Name = "btnViewChatId";
			this.btnViewChatId.Click += new EventHandler(this.btnViewChatId_Click);
			// 
			// groupBox6
			// 
			this.groupBox6.Controls.Add(this.messagTextBox);
			this.groupBox6.Text = "메시지";
			this.groupBox6.Location = new Point(800, 692);
			this.groupBox6.Size = new Size(774, 222);
			this.groupBox6.Name = "groupBox6";
			// 
			// messagTextBox
			// 
			this.messagTextBox.Dock = DockStyle.Fill;
			this.messagTextBox.Text = "";
			this.messagTextBox.Name = "messagTextBox";
			// 
			// statusStrip1
			// 
			this.statusStrip1.Items.AddRange(new ToolStripItem[] {
				this.nameLabel,
				this.connectionStatusLabel,
				this.mangoStatusLabel});
			this.statusStrip1.Name = "statusStrip1";
			// 
			// nameLabel
			// 
			this.nameLabel.Text = "한투 로그인 전";
			this.nameLabel.Name = "nameLabel";
			// 
			// connectionStatusLabel
			// 
			this.connectionStatusLabel.Text = "한투 미연결";
			this.connectionStatusLabel.Name = "connectionStatusLabel";
			// 
			// mangoStatusLabel
			// 
			this.mangoStatusLabel.Text = "망고 미연결";
			this.mangoStatusLabel.Name = "mangoStatusLabel";
			// 
			// menuStrip1
			// 
			this.menuStrip1.Items.AddRange(new ToolStripItem[] {
				this.mangoScheduleMenuItem});
			this.menuStrip1.Name = "menuStrip1";
			// 
			// mangoScheduleMenuItem
			// 
			this.mangoScheduleMenuItem.Text = "망고스케줄";
			this.mangoScheduleMenuItem.Name = "mangoScheduleMenuItem";
			this.mangoScheduleMenuItem.Click += new EventHandler(this.MangoScheduleMenuItem_Click);
			// 
			// 자동_구분
			// 
			this.자동_구분.HeaderText = "구분";
			this.자동_구분.Name = "자동_구분";
			// 
			// 자동_시간
			// 
			this.자동_시간.HeaderText = "시간";
			this.자동_시간.Name = "자동_시간";
			// 
			// 자동_종목명
			// 
			this.자동_종목명.HeaderText = "종목명";
			this.자동_종목명.Name = "자동_종목명";
			// 
			// 자동_수량
			// 
			this.자동_수량.HeaderText = "수량";
			this.자동_수량.Name = "자동_수량";
			// 
			// 자동_금액
			// 
			this.자동_금액.HeaderText = "금액";
			this.자동_금액.Name = "자동_금액";
			// 
			// 자동_종목코드
			// 
			this.자동_종목코드.HeaderText = "종목코드";
			this.자동_종목코드.Name = "자동_종목코드";
			// 
			// 미체결_주문취소
			// 
			this.미체결_주문취소.HeaderText = "주문취소";
			this.미체결_주문취소.Text = "주문취소";
			this.미체결_주문취소.UseColumnTextForButtonValue = true;
			this.미체결_주문취소.Name = "미체결_주문취소";
			// 
			// 미체결_종목명
			// 
			this.미체결_종목명.HeaderText = "종목명";
			this.미체결_종목명.Name = "미체결_종목명";
			// 
			// 미체결_주문수량
			// 
			this.미체결_주문수량.HeaderText = "주문수량";
			this.미체결_주문수량.Name = "미체결_주문수량";
			// 
			// 미체결_주문가격
			// 
			this.미체결_주문가격.HeaderText = "주문가격";
			this.미체결_주문가격.Name = "미체결_주문가격";
			// 
			// 미체결_미체결수량
			// 
			this.미체결_미체결수량.HeaderText = "미체결수량";
			this.미체결_미체결수량.Name = "미체결_미체결수량";
			// 
			// 미체결_주문구분
			// 
			this.미체결_주문구분.HeaderText = "주문구분";
			this.미체결_주문구분.Name = "미체결_주문구분";
			// 
			// 미체결_시간
			// 
			this.미체결_시간.HeaderText = "시간";
			this.미체결_시간.Name = "미체결_시간";
			// 
			// 미체결_현재가
			// 
			this.미체결_현재가.HeaderText = "현재가";
			this.미체결_현재가.Name = "미체결_현재가";
			// 
			// 미체결_주문번호
			// 
			this.미체결_주문번호.HeaderText = "주문번호";
			this.미체결_주문번호.Name = "미체결_주문번호";
			// 
			// 미체결_종목코드
			// 
			this.미체결_종목코드.HeaderText = "종목코드";
			this.미체결_종목코드.Name = "미체결_종목코드";
			// 
			// tradingview_exchange
			// 
			this.tradingview_exchange.HeaderText = "exchange";
			this.tradingview_exchange.Name = "tradingview_exchange";
			// 
			// tradingview_tickername
			// 
			this.tradingview_tickername.HeaderText = "tickername";
			this.tradingview_tickername.Name = "tradingview_tickername";
			// 
			// tradingview_ticker
			// 
			this.tradingview_ticker.HeaderText = "ticker";
			this.tradingview_ticker.Name = "tradingview_ticker";
			// 
			// tradingview_price
			// 
			this.tradingview_price.HeaderText = "price";
			this.tradingview_price.Name = "tradingview_price";
			// 
			// tradingview_position
			// 
			this.tradingview_position.HeaderText = "position";
			this.tradingview_position.Name = "tradingview_position";
			// 
			// tradingview_action
			// 
			this.tradingview_action.HeaderText = "action";
			this.tradingview_action.Name = "tradingview_action";
			// 
			// tradingview_timereceive
			// 
			this.tradingview_timereceive.HeaderText = "timereceive";
			this.tradingview_timereceive.Name = "tradingview_timereceive";
			// 
			// tradingview_message
			// 
			this.tradingview_message.HeaderText = "message";
			this.tradingview_message.Name = "tradingview_message";
			// 
			// tradingview_timenow
			// 
			this.tradingview_timenow.HeaderText = "timenow";
			this.tradingview_timenow.Name = "tradingview_timenow";
			// 
			// 잔고_구분
			// 
			this.잔고_구분.HeaderText = "구분";
			this.잔고_구분.ReadOnly = true;
			this.잔고_구분.Name = "잔고_구분";
			// 
			// 잔고_매도
			// 
			this.잔고_매도.HeaderText = "매도";
			this.잔고_매도.ReadOnly = true;
			this.잔고_매도.Text = "전체매도";
			this.잔고_매도.UseColumnTextForButtonValue = true;
			this.잔고_매도.Name = "잔고_매도";
			// 
			// 잔고_절반매도
			// 
			this.잔고_절반매도.HeaderText = "절반매도";
			this.잔고_절반매도.ReadOnly = true;
			this.잔고_절반매도.Text = "절반매도";
			this.잔고_절반매도.UseColumnTextForButtonValue = true;
			this.잔고_절반매도.Name = "잔고_절반매도";
			// 
			// 잔고_매도제외
			// 
			this.잔고_매도제외.HeaderText = "매도제외";
			this.잔고_매도제외.Name = "잔고_매도제외";
			// 
			// 잔고_종목코드
			// 
			this.잔고_종목코드.HeaderText = "종목코드";
			this.잔고_종목코드.ReadOnly = true;
			this.잔고_종목코드.Name = "잔고_종목코드";
			// 
			// 잔고_종목명
			// 
			this.잔고_종목명.HeaderText = "종목명";
			this.잔고_종목명.ReadOnly = true;
			this.잔고_종목명.Name = "잔고_종목명";
			// 
			// 잔고_평가손익
			// 
			this.잔고_평가손익.HeaderText = "평가손익";
			this.잔고_평가손익.ReadOnly = true;
			this.잔고_평가손익.Name = "잔고_평가손익";
			// 
			// 잔고_수익률
			// 
			this.잔고_수익률.HeaderText = "수익률";
			this.잔고_수익률.ReadOnly = true;
			this.잔고_수익률.Name = "잔고_수익률";
			// 
			// 잔고_매입가
			// 
			this.잔고_매입가.HeaderText = "매입가";
			this.잔고_매입가.ReadOnly = true;
			this.잔고_매입가.Name = "잔고_매입가";
			// 
			// 잔고_보유수량
			// 
			this.잔고_보유수량.HeaderText = "보유수량";
			this.잔고_보유수량.ReadOnly = true;
			this.잔고_보유수량.Name = "잔고_보유수량";
			// 
			// 잔고_가능수량
			// 
			this.잔고_가능수량.HeaderText = "가능수량";
			this.잔고_가능수량.ReadOnly = true;
			this.잔고_가능수량.Name = "잔고_가능수량";
			// 
			// 잔고_현재가
			// 
			this.잔고_현재가.HeaderText = "현재가";
			this.잔고_현재가.ReadOnly = true;
			this.잔고_현재가.Name = "잔고_현재가";
			// 
			// 잔고_매입금액
			// 
			this.잔고_매입금액.HeaderText = "매입금액";
			this.잔고_매입금액.ReadOnly = true;
			this.잔고_매입금액.Name = "잔고_매입금액";
			// 
			// 잔고_평가금액
			// 
			this.잔고_평가금액.HeaderText = "평가금액";
			this.잔고_평가금액.ReadOnly = true;
			this.잔고_평가금액.Name = "잔고_평가금액";
			// 
			// 잔고_트레이딩뷰매수횟수
			// 
			this.잔고_트레이딩뷰매수횟수.HeaderText = "트레이딩뷰매수횟수";
			this.잔고_트레이딩뷰매수횟수.ReadOnly = true;
			this.잔고_트레이딩뷰매수횟수.Name = "잔고_트레이딩뷰매수횟수";
			// 
			// 잔고_분할매수횟수
			// 
			this.잔고_분할매수횟수.HeaderText = "분할매수횟수";
			this.잔고_분할매수횟수.ReadOnly = true;
			this.잔고_분할매수횟수.Name = "잔고_분할매수횟수";
			// 
			// 잔고_분할매수횟수이익
			// 
			this.잔고_분할매수횟수이익.HeaderText = "분할매수횟수이익";
			this.잔고_분할매수횟수이익.ReadOnly = true;
			this.잔고_분할매수횟수이익.Name = "잔고_분할매수횟수이익";
			// 
			// 잔고_분할매도횟수손실
			// 
			this.잔고_분할매도횟수손실.HeaderText = "분할매도횟수손실";
			this.잔고_분할매도횟수손실.ReadOnly = true;
			this.잔고_분할매도횟수손실.Name = "잔고_분할매도횟수손실";
			// 
			// 잔고_분할매도횟수
			// 
			this.잔고_분할매도횟수.HeaderText = "분할매도횟수";
			this.잔고_분할매도횟수.ReadOnly = true;
			this.잔고_분할매도횟수.Name = "잔고_분할매도횟수";
			// 
			// 잔고_목표수익율
			// 
			this.잔고_목표수익율.HeaderText = "목표수익율";
			this.잔고_목표수익율.ReadOnly = true;
			this.잔고_목표수익율.Name = "잔고_목표수익율";
			// 
			// 잔고_스탑기준율
			// 
			this.잔고_스탑기준율.HeaderText = "스탑기준율";
			this.잔고_스탑기준율.ReadOnly = true;
			this.잔고_스탑기준율.Name = "잔고_스탑기준율";
			// 
			// 잔고_목표수익율손실
			// 
			this.잔고_목표수익율손실.HeaderText = "목표수익율손실";
			this.잔고_목표수익율손실.ReadOnly = true;
			this.잔고_목표수익율손실.Name = "잔고_목표수익율손실";
			// 
			// 잔고_스탑기준율손실
			// 
			this.잔고_스탑기준율손실.HeaderText = "스탑기준율손실";
			this.잔고_스탑기준율손실.ReadOnly = true;
			this.잔고_스탑기준율손실.Name = "잔고_스탑기준율손실";
			// 
			// 잔고_매도보류
			// 
			this.잔고_매도보류.HeaderText = "매도보류";
			this.잔고_매도보류.ReadOnly = true;
			this.잔고_매도보류.Name = "잔고_매도보류";
			// 
			// 잔고_강제청산
			// 
			this.잔고_강제청산.HeaderText = "강제청산";
			this.잔고_강제청산.ReadOnly = true;
			this.잔고_강제청산.Name = "잔고_강제청산";
			// 
			// 잔고_수수료합
			// 
			this.잔고_수수료합.HeaderText = "수수료합";
			this.잔고_수수료합.ReadOnly = true;
			this.잔고_수수료합.Name = "잔고_수수료합";
			// 
			// 잔고_세금
			// 
			this.잔고_세금.HeaderText = "세금";
			this.잔고_세금.ReadOnly = true;
			this.잔고_세금.Name = "잔고_세금";
			// 
			// timer1
			// 
			this.timer1.Interval = 1000;
			this.timer1.Tick += new EventHandler(this.timer1_Tick);
			// 
			// blinkTimer
			// 
			this.blinkTimer.Enabled = true;
			this.blinkTimer.Interval = 500;
			this.blinkTimer.Tick += new EventHandler(this.blinkTimer_Tick);
			// 
			// toolTip1
			// 
			this.toolTip1.SetToolTip(this.autoStartCheckBox, "프로그램을 실행하면 인증 확인 후 자동으로 로그인하고 자동매매를 시작합니다.");
			this.toolTip1.SetToolTip(this.buyTimeCheckBox, "체크하면 매수시간을 미국 정규장(한국시간)으로 맞춥니다. 해제하면 직접 지정합니다.");
			this.toolTip1.SetToolTip(this.allSellCheckBox, "지정한 시간에 보유종목을 모두 매도합니다 (매도제외 종목 제외).");
			this.toolTip1.SetToolTip(this.daySellStopCheckBox, "당일청산 실행 후 자동매매를 중지합니다.");
			this.toolTip1.SetToolTip(this.allSellNumericUpDown, "전체종목매도 버튼으로 매도할 보유수량 비율(%)");
			this.toolTip1.SetToolTip(this.autoBuyAllCheckBox, "보유종목의 수익률이 분할매수 조건에 닿으면 자동으로 추가매수합니다.");
			this.toolTip1.SetToolTip(this.autoSellAllCheckBox, "보유종목을 실시간 시세로 감시하여 익절/손절/트레일링/분할매도/강제청산을 실행합니다.");
			this.toolTip1.SetToolTip(this.reBuyCheckBox, "이미 매수했던 종목은 매수신호가 와도 다시 매수하지 않습니다.");
			this.toolTip1.SetToolTip(this.oneBuyCheckBox, "매수금액과 상관없이 1주만 매수합니다.");
			this.toolTip1.SetToolTip(this.sellTypeCheckBox2, "수익률이 시작(%)에 닿으면 고점을 따라가다 고점대비(%)만큼 내려오면 매도합니다. 고점대비는 음수로 입력합니다.");
			this.toolTip1.SetToolTip(this.sellTypeCheckBox3, "수익률이 시작(%) 이하가 되면 저점을 따라가다 저점대비(%)만큼 반등하면 매도합니다.");
			this.toolTip1.SetToolTip(this.timeSellCheckBox, "잔고에 편입된 후 지정한 시간(분)이 지나면 전량 매도합니다.");
			this.toolTip1.SetToolTip(this.delaySellCheckBox, "잔고에 편입된 후 지정한 시간(분) 동안은 매도하지 않습니다.");
			this.toolTip1.SetToolTip(this.buyCancelDirectCheckBox, "미체결 매수주문을 취소하지 않고 가감(%)한 가격으로 정정합니다.");
			this.toolTip1.SetToolTip(this.sellCancelDirectCheckBox, "미체결 매도주문을 취소하지 않고 가감(%)한 가격으로 정정합니다.");
			this.toolTip1.SetToolTip(this.tradingviewCheckBox, "이미 보유한 종목에 매수신호가 오면 설정한 금액/비율로 추가매수합니다.");
			// 
			// MainForm
			// 
			this.ClientSize = new Size(1580, 940);
			this.Controls.Add(this.groupBox5);
			this.Controls.Add(this.tableLayoutPanel6);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.tabControl2);
			this.Controls.Add(this.tabControl3);
			this.Controls.Add(this.groupBox6);
			this.Controls.Add(this.statusStrip1);
			this.Controls.Add(this.menuStrip1);
			this.MainMenuStrip = this.menuStrip1;
			this.Name = "MainForm";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "MiviVel";
			this.FormClosed += new FormClosedEventHandler(this.MainForm_FormClosed);
			this.Load += new EventHandler(this.MainForm_Load);
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
