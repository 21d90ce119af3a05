/*
 * Declares part of the main trading window: session flags and counters, a lock and counter for key
 * checks, status-image fields and a helper that draws small round bitmaps, the account-polling
 * fields, and the full set of control fields. The one routine with real behaviour,
 * PreloadHeavyTabs, has the signature of a Load handler. It detaches itself on entry, then
 * switches tabControl3 through every page and back, so that each page's selection handling runs
 * once before the user clicks. It reads only tabControl3, so that control must be assigned before
 * Load fires, or the routine returns without doing anything.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace MiviVel
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// An expression-bodied property, not a stored field, so every access reads Common.openApi
        /// anew. If Common.openApi is replaced later, this form sees the new adapter at once, and
        /// it sees null if that is what Common holds.
        /// </summary>
        private KisApiAdapter openApi => Common.openApi;
        /// <summary>
        /// Starts null; nothing in this part of the class creates or shows it.
        /// </summary>
        private UpdateForm updateForm;
        private bool isTrading = false;         // 시작버튼을 누르면 활성화
        /// <summary>
        /// Starts null, so any code that reads it must assign it first or check for null.
        /// </summary>
        DirectoryInfo m_programDirectory = null;
        private bool isRequestAccount = false;
        /// <summary>
        /// Starts at zero. Its upper-case name reads like a constant, but it is a mutable instance
        /// field that any member of the class can change.
        /// </summary>
        private int DAY_BUY_COUNT = 0;

        // 인증키 감시/잠금
        private System.Threading.Mutex _authKeyMutex;
        /// <summary>
        /// Starts at zero and belongs to this form instance, so a new MainForm starts counting
        /// again from zero.
        /// </summary>
        private int _authCheckCounter = 0;

        /// <summary>자동매매 상태 깜빡임 위상</summary>
        private bool _blinkPhase = false;

        /// <summary>
        /// Public auto-properties with no backing logic: they start null and any caller holding the
        /// form can overwrite them, so readers should not assume they are non-empty.
        /// </summary>
        public string configJsonString { get; set; }
        public string orderJsonString { get; set; }

        // ─── 상태 표시 이미지 (불투명 원형) ────────────────
        private static Bitmap MakeCircle(System.Drawing.Color color)
        {
            // A Bitmap made this way has a 32-bit ARGB pixel format, which is what lets the Clear
            // call below leave the corners truly transparent.
            var bmp = new System.Drawing.Bitmap(11, 11);
            // The Graphics object is disposed at the end of the using block, before the bitmap is
            // returned; drawing has to be finished inside this block.
            using (var g = System.Drawing.Graphics.FromImage(bmp))
            {
                // Without anti-aliasing, a 10-pixel circle renders with visibly stepped edges at
                // this size.
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                // Clearing to transparent leaves every pixel outside the ellipse see-through, so
                // the dot shows on any background colour.
                g.Clear(System.Drawing.Color.Transparent);
                // The brush is disposed as soon as the fill is done; the colour argument itself is
                // not changed.
                using (var br = new System.Drawing.SolidBrush(color))
                    g.FillEllipse(br, 0, 0, 10, 10);
            }
            // Returned undisposed; disposing it here would leave the caller with an unusable
            // image.
            return bmp;
        }

        // ─── 상태 표시 이미지 (메인폼 내부 로컬) ────────────────
        Bitmap _imgGreen;
        /// <summary>
        /// Each of these image fields is null until something assigns it. A Bitmap wraps an
        /// unmanaged GDI+ resource, so whoever assigns these fields is responsible for disposing
        /// them.
        /// </summary>
        Bitmap _imgGreenDim;
        Bitmap _imgRed;
        Bitmap _imgBlue;
        Bitmap _imgBlueDim;
        Bitmap _imgGray;
        Bitmap _imgYellow;

        /// <summary>
        /// Starts false.
        /// </summary>
        private bool _refreshingAccount;
        /// <summary>
        /// A compile-time constant: every read gets 20, and changing it needs a rebuild.
        /// </summary>
        private const int ACCOUNT_POLL_SEC = 20;
        /// <summary>
        /// A decimal that starts at zero, so the first comparison against it compares with zero and
        /// not with a real earlier value.
        /// </summary>
        private decimal _lastDeposit;

        /// <summary>
        /// The control fields from here on are only declared. Each stays null until it is assigned,
        /// and touching one earlier throws NullReferenceException. That is why PreloadHeavyTabs
        /// checks tabControl3 for null before using it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Button loginButton;
        private Button requestButton;
        private Button startButton;
        private MenuStrip menuStrip1;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel nameLabel;
        private GroupBox groupBox5;
        private Button stopButton;
        private GroupBox groupBox6;
        private RichTextBox messagTextBox;
        private TableLayoutPanel tableLayoutPanel10;
        private NumericUpDown stopLossNumericUpDown;
        private CheckBox stopLossCheckBox;
        private NumericUpDown takeProfitNumericUpDown;
        private TabControl tabControl1;
        /// <summary>
        /// TabPage and column fields with Korean names are used exactly as declared. Column fields
        /// carry the name of their page as a prefix, for example 미체결_ for the 미체결 page and 잔고_ for
        /// the 잔고 page.
        /// </summary>
        private TabPage 잔고;
        private TabPage 미체결;
        private DataGridView outstandingDataGridView;
        private Label amountLabel5;
        private Label label13;
        private Label label3;
        private Label label4;
        private Label amountLabel1;
        private Label amountLabel3;
        private Label label7;
        private Label label8;
        private Label amountLabel2;
        private Label amountLabel4;
        private ComboBox optionBuyComboBox;
        private ComboBox optionSellComboBox;
        private Label label1;
        private NumericUpDown totalCountNumericUpDown;
        private NumericUpDown onceAmountNumericUpDown;
        private Button saveButton;
        private Label label5;
        private Label timerLabel;
        private Button buyResetButton;
        private CheckBox autoStartCheckBox;
        private GroupBox groupBox7;
        private TableLayoutPanel tableLayoutPanel2;
        private Label label12;
        private Label label14;
        private NumericUpDown stopProfitNumericUpDown;
        private Label tralLabel2;
        private Label sellHogaLabel;
        private NumericUpDown sellHogaNumericUpDown;
        private Label buyHogaLabel;
        private NumericUpDown buyHogaNumericUpDown;
        private NumericUpDown buyReorderGainNumericUpDown;
        private NumericUpDown sellReorderGainNumericUpDown;
        private GroupBox groupBox3;
        private TableLayoutPanel tableLayoutPanel5;
        private DataGridView stockDataGridView;
        private TabPage 트레이딩뷰;
        private TabControl tabControl2;
        private GroupBox groupBox4;
        private TableLayoutPanel tableLayoutPanel3;
        private Label label32;
        private Button loadButton;
        private TableLayoutPanel tableLayoutPanel6;
        private Panel sep1Panel;
        private Panel sep2Panel;
        private Panel sep3Panel;
        private Button exitButton;
        private DateTimePicker buyTimePicker1;
        private DateTimePicker buyTimePicker2;
        private CheckBox buyTimeCheckBox;
        private CheckBox waterCheckBox;
        private NumericUpDown startProfitNumericUpDown;
        private Label tralLabel1;
        private CheckBox takeProfitCheckBox;
        private TabPage tabPage5;
        private CheckBox timeSellCheckBox;
        private NumericUpDown timeSellNumericUpDown;
        private CheckBox delaySellCheckBox;
        private NumericUpDown delaySellNumericUpDown;
        private DataGridView autoDataGridView;
        private CheckBox divideCheckBox2;
        private NumericUpDown divideCountNumericUpDown2;
        private CheckBox divideCheckBox1;
        private NumericUpDown divideCountNumericUpDown1;
        private Label divideLabel2;
        private NumericUpDown divideRateNumericUpDown1;
        private NumericUpDown divideCountNumericUpDown3;
        private NumericUpDown divideRateNumericUpDown2;
        private NumericUpDown divideRateNumericUpDown3;
        private CheckBox divideCheckBox3;
        private CheckBox divideCheckBox;
        private GroupBox groupBox8;
        private TableLayoutPanel tableLayoutPanel7;
        private CheckBox waterCheckBox1;
        private NumericUpDown waterCountNumericUpDown1;
        private NumericUpDown waterRateNumericUpDown1;
        private CheckBox waterCheckBox2;
        private NumericUpDown waterCountNumericUpDown2;
        private NumericUpDown waterRateNumericUpDown2;
        private CheckBox waterCheckBox3;
        private NumericUpDown waterCountNumericUpDown3;
        private NumericUpDown waterRateNumericUpDown3;
        private DateTimePicker allSellDateTimePicker;
        private CheckBox allSellCheckBox;
        private TabControl tabControl3;
        private TabPage 일반설정;
        private TabPage 매수매도설정;
        private GroupBox groupBox11;
        private TableLayoutPanel tableLayoutPanel11;
        private ToolTip toolTip1;
        private CheckBox autoSellCheckBox;
        private CheckBox autoBuyCheckBox;
        private GroupBox groupBox12;
        private TableLayoutPanel tableLayoutPanel12;
        private CheckBox waterCheckBox4;
        private NumericUpDown waterCountNumericUpDown4;
        private NumericUpDown waterCountNumericUpDown5;
        private NumericUpDown waterRateNumericUpDown4;
        private NumericUpDown waterRateNumericUpDown5;
        private CheckBox waterCheckBox5;
        private CheckBox divideCheckBox5;
        private CheckBox divideCheckBox4;
        private NumericUpDown divideCountNumericUpDown4;
        private NumericUpDown divideCountNumericUpDown5;
        private NumericUpDown divideRateNumericUpDown4;
        private NumericUpDown divideRateNumericUpDown5;
        private ToolStripMenuItem mangoScheduleMenuItem;
        private NumericUpDown onceRateAmountNumericUpDown;
        private RadioButton buyTypeRadioButton2;
        private RadioButton buyTypeRadioButton1;
        private Label label6;
        private Label onceAmountLabel;
        /// <summary>
        /// Fully qualified because System.Threading also has a Timer type. The WinForms timer
        /// raises Tick on the UI thread, so its handlers can touch controls directly.
        /// </summary>
        private System.Windows.Forms.Timer timer1;
        private CheckBox toolTipShowCheckBox;
        private Button allSellStockButton;
        private CheckBox reBuyCheckBox;
        private CheckBox sellCancelCheckBox;
        private NumericUpDown buyWaitSecondNumericUpDown;
        private CheckBox buyCancelCheckBox;
        private NumericUpDown sellWaitSecondNumericUpDown;
        private CheckBox buyCancelDirectCheckBox;
        private CheckBox sellCancelDirectCheckBox;
        private GroupBox groupBox13;
        private TableLayoutPanel tableLayoutPanel13;
        private CheckBox waterResetBuyCheckBox;
        private NumericUpDown waterProfitNumericUpDown;
        private Label totalStockCountLabel;
        private Label label10;
        private CheckBox divideResetSellCheckBox;
        private DataGridViewTextBoxColumn 자동_구분;
        private DataGridViewTextBoxColumn 자동_시간;
        private DataGridViewTextBoxColumn 자동_종목명;
        private DataGridViewTextBoxColumn 자동_수량;
        private DataGridViewTextBoxColumn 자동_금액;
        private DataGridViewTextBoxColumn 자동_종목코드;
        private CheckBox daySellStopCheckBox;
        private TabPage 분할매수분할매도설정;
        private GroupBox groupBox15;
        private TableLayoutPanel tableLayoutPanel15;
        private NumericUpDown divideLossRateNumericUpDown5;
        private NumericUpDown divideLossRateNumericUpDown4;
        private NumericUpDown divideLossRateNumericUpDown3;
        private NumericUpDown divideLossRateNumericUpDown2;
        private NumericUpDown divideLossRateNumericUpDown1;
        private CheckBox divideLossCheckBox5;
        private CheckBox divideLossCheckBox;
        private NumericUpDown divideLossCountNumericUpDown3;
        private Label divideSellLabel2;
        private CheckBox divideLossCheckBox1;
        private NumericUpDown divideLossCountNumericUpDown1;
        private NumericUpDown divideLossCountNumericUpDown2;
        private CheckBox divideLossCheckBox2;
        private CheckBox divideLossCheckBox3;
        private CheckBox divideLossCheckBox4;
        private NumericUpDown divideLossCountNumericUpDown4;
        private NumericUpDown divideLossCountNumericUpDown5;
        private RadioButton waterRadioButton2;
        private RadioButton waterRadioButton1;
        private NumericUpDown waterPercentNumericUpDown5;
        private NumericUpDown waterPercentNumericUpDown4;
        private NumericUpDown waterPercentNumericUpDown3;
        private NumericUpDown waterPercentNumericUpDown2;
        private NumericUpDown waterPercentNumericUpDown1;
        private GroupBox groupBox16;
        private TableLayoutPanel tableLayoutPanel16;
        private NumericUpDown firePercentNumericUpDown5;
        private NumericUpDown firePercentNumericUpDown4;
        private NumericUpDown firePercentNumericUpDown3;
        private NumericUpDown firePercentNumericUpDown2;
        private NumericUpDown firePercentNumericUpDown1;
        private CheckBox fireCheckBox1;
        private CheckBox fireCheckBox2;
        private CheckBox fireCheckBox3;
        private CheckBox fireCheckBox4;
        private CheckBox fireCheckBox5;
        private Label fireLabel1;
        private NumericUpDown fireRateNumericUpDown1;
        private NumericUpDown fireRateNumericUpDown2;
        private NumericUpDown fireRateNumericUpDown3;
        private NumericUpDown fireRateNumericUpDown4;
        private NumericUpDown fireRateNumericUpDown5;
        private NumericUpDown fireCountNumericUpDown1;
        private NumericUpDown fireCountNumericUpDown2;
        private NumericUpDown fireCountNumericUpDown3;
        private NumericUpDown fireCountNumericUpDown4;
        private NumericUpDown fireCountNumericUpDown5;
        private Label waterLabel1;
        private NumericUpDown allSellNumericUpDown;
        private NumericUpDown divideResetSellNumericUpDown;
        private CheckBox fireCheckBox;
        private RadioButton fireRadioButton2;
        private RadioButton fireRadioButton1;
        private TabPage 인증키등록;
        private GroupBox groupBox10;
        private TableLayoutPanel tableLayoutPanel9;
        private Label approveDescLabel;
        private Label label27;
        private Label periodApproveLabel;
        private Label label25;
        private Label periodTermLabel;
        private Label periodEndLabel;
        private Label label19;
        private TextBox approveKeyTextBox;
        private Label periodStartLabel;
        private Label label20;
        private Label label21;
        private Label label22;
        private Button approveButton;
        private Button approveCheckButton;
        private GroupBox groupBox2;
        private TableLayoutPanel tableLayoutPanel4;
        private TextBox telegramChatIdTextBox;
        private Label label9;
        private TextBox telegramTokenTextBox;
        private Label label11;
        private Label label18;
        private CheckBox telegramCheckBox;
        private TextBox secretKeyTextBox;
        private Label label38;
        private TextBox apiKeyTextBox;
        private TextBox accountTextBox;
        private TextBox htsIdTextBox;
        private Label accountInputLabel;
        private Label htsIdLabel;
        private DataGridView tradingViewGridView;
        private GroupBox groupBox17;
        private TableLayoutPanel tableLayoutPanel17;
        private NumericUpDown tradingviewMaxCountNumericUpDown;
        private CheckBox tradingviewMaxCountCheckBox;
        private NumericUpDown tradingviewMaxNumericUpDown;
        private CheckBox tradingviewMaxCheckBox;
        private NumericUpDown tradingviewCountNumericUpDown;
        private RadioButton tradingviewRadioButton1;
        private CheckBox tradingviewCheckBox;
        private RadioButton tradingviewRadioButton2;
        private NumericUpDown tradingviewPercentNumericUpDown;
        /// <summary>
        /// Also a WinForms timer, so any blinking driven by it runs on the UI thread together with
        /// the rest of the form's event handling.
        /// </summary>
        private System.Windows.Forms.Timer blinkTimer;
        private ToolStripStatusLabel connectionStatusLabel;
        private ToolStripStatusLabel mangoStatusLabel;
        private Button updateButton;
        private Button manualButton;
        private Button btnViewApproveKey;
        private Button btnViewApiKey;
        private Button btnViewSecretKey;
        private Button btnViewToken;
        private Button btnViewChatId;
        private DataGridViewButtonColumn 미체결_주문취소;
        private DataGridViewTextBoxColumn 미체결_종목명;
        private DataGridViewTextBoxColumn 미체결_주문수량;
        private DataGridViewTextBoxColumn 미체결_주문가격;
        private DataGridViewTextBoxColumn 미체결_미체결수량;
        private DataGridViewTextBoxColumn 미체결_주문구분;
        private DataGridViewTextBoxColumn 미체결_시간;
        private DataGridViewTextBoxColumn 미체결_현재가;
        private DataGridViewTextBoxColumn 미체결_주문번호;
        private DataGridViewTextBoxColumn 미체결_종목코드;
        private CheckBox sellTypeCheckBox2;
        private NumericUpDown stopProfitNumericUpDown3;
        private Label label33;
        private NumericUpDown startProfitNumericUpDown3;
        private Label label2;
        private CheckBox sellTypeCheckBox3;
        private NumericUpDown divideLossAmountNumericUpDown5;
        private NumericUpDown divideLossAmountNumericUpDown4;
        private NumericUpDown divideLossAmountNumericUpDown3;
        private NumericUpDown divideLossAmountNumericUpDown2;
        private NumericUpDown divideLossAmountNumericUpDown1;
        private RadioButton divideLossRadioButton2;
        private RadioButton divideLossRadioButton1;
        private NumericUpDown divideAmountNumericUpDown5;
        private NumericUpDown divideAmountNumericUpDown4;
        private NumericUpDown divideAmountNumericUpDown3;
        private NumericUpDown divideAmountNumericUpDown2;
        private NumericUpDown divideAmountNumericUpDown1;
        private RadioButton divideRadioButton2;
        private RadioButton divideRadioButton1;
        private DataGridViewTextBoxColumn tradingview_exchange;
        private DataGridViewTextBoxColumn tradingview_tickername;
        private DataGridViewTextBoxColumn tradingview_ticker;
        private DataGridViewTextBoxColumn tradingview_price;
        private DataGridViewTextBoxColumn tradingview_position;
        private DataGridViewTextBoxColumn tradingview_action;
        private DataGridViewTextBoxColumn tradingview_timereceive;
        private DataGridViewTextBoxColumn tradingview_message;
        private DataGridViewTextBoxColumn tradingview_timenow;
        private Label accountLabel;
        private CheckBox oneBuyCheckBox;
        private CheckBox autoBuyAllCheckBox;
        private CheckBox autoSellAllCheckBox;
        private DataGridViewTextBoxColumn 잔고_구분;
        private DataGridViewButtonColumn 잔고_매도;
        private DataGridViewButtonColumn 잔고_절반매도;
        private DataGridViewCheckBoxColumn 잔고_매도제외;
        private DataGridViewTextBoxColumn 잔고_종목코드;
        private DataGridViewTextBoxColumn 잔고_종목명;
        private DataGridViewTextBoxColumn 잔고_평가손익;
        private DataGridViewTextBoxColumn 잔고_수익률;
        private DataGridViewTextBoxColumn 잔고_매입가;
        private DataGridViewTextBoxColumn 잔고_보유수량;
        private DataGridViewTextBoxColumn 잔고_가능수량;
        private DataGridViewTextBoxColumn 잔고_현재가;
        private DataGridViewTextBoxColumn 잔고_매입금액;
        private DataGridViewTextBoxColumn 잔고_평가금액;
        private DataGridViewTextBoxColumn 잔고_트레이딩뷰매수횟수;
        private DataGridViewTextBoxColumn 잔고_분할매수횟수;
        private DataGridViewTextBoxColumn 잔고_분할매수횟수이익;
        private DataGridViewTextBoxColumn 잔고_분할매도횟수손실;
        private DataGridViewTextBoxColumn 잔고_분할매도횟수;
        private DataGridViewTextBoxColumn 잔고_목표수익율;
        private DataGridViewTextBoxColumn 잔고_스탑기준율;
        private DataGridViewTextBoxColumn 잔고_목표수익율손실;
        private DataGridViewTextBoxColumn 잔고_스탑기준율손실;
        private DataGridViewTextBoxColumn 잔고_매도보류;
        private DataGridViewTextBoxColumn 잔고_강제청산;
        private DataGridViewTextBoxColumn 잔고_수수료합;
        private DataGridViewTextBoxColumn 잔고_세금;

        /// <summary>
        /// MainForm 로드 시 tabControl3의 모든 탭을 한 번씩 선택해 프리로드
        /// - 목적: 최초 클릭 지연 방지
        /// - Load에서만 1회 실행
        /// </summary>
        private void PreloadHeavyTabs(object sender, EventArgs e)
        {
            // Removing the handler first means the loop below runs no more than once per
            // subscription, even if Load is raised again. Removing a handler that was never
            // attached does nothing, so calling this method directly is harmless.
            Load -= PreloadHeavyTabs;

            // With zero or one page there is nothing to switch to, because setting SelectedIndex
            // to the page that is already selected does not fire the selection events.
            if (tabControl3 == null || tabControl3.TabCount <= 1) return;

            // Saved before the loop so the user's starting page can be restored afterwards.
            int oldIdx = tabControl3.SelectedIndex;

            // 모든 탭을 순회 — 각 탭의 최초 진입 핸들러가 1회 실행됨
            for (int i = 0; i < tabControl3.TabCount; i++)
            {
                // Skipping the starting page matters because assigning the current index changes
                // nothing. The restore after the loop is what selects that page, and it is
                // guaranteed to be a real switch. Example with five pages and oldIdx 2: the loop
                // selects pages 0, 1, 3 and 4 in that order, and the final line moves from page 4
                // back to page 2.
                if (i == oldIdx) continue; // 현재 탭은 마지막에 처리
                // Each assignment to a different index raises the TabControl's selection events
                // and makes that page the visible one. Any handler attached to those events
                // therefore runs once for each page here.
                tabControl3.SelectedIndex = i;
            }

            // 원래 탭으로 복귀
            tabControl3.SelectedIndex = oldIdx;

            // Writes to standard output, not to any control on the form, so this note does not
            // appear in the window itself.
            Console.WriteLine("[MainForm] tabControl3 프리로드 완료 (Load 시점)");
        }
    }
}
