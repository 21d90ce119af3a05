/*
 * Runs the main form of a trading program that takes TradingView webhook signals relayed over a
 * websocket and turns them into stock orders. The constructor sets up controls, status icons and
 * saved settings, and subscribes to broker API and websocket events. startCondition and
 * stopCondition switch trading on and off: starting takes a machine-wide mutex named after the
 * approve key and opens the websocket in connectMango, and stopping gives both up. Each websocket
 * message reaches Ws_OnMessageTradingView on the UI thread. Control messages change connection
 * state there, while trade signals are logged, checked, de-duplicated and passed to
 * buyOrderTradingView or sellOrderTradingView, which read and update the balance grid and
 * Common.orderList.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace MiviVel
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Wires the form together before it is shown and leaves only the login button enabled, so
        /// request and start wait until the broker login has run.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();

            // PreloadHeavyTabs runs on Load, after construction, when every control from
            // InitializeComponent already exists.
            Load += PreloadHeavyTabs;

            // Double buffering is set on the whole control tree at once, so it also reaches child
            // controls added by the designer.
            FormPerfHelper.EnableDoubleBufferingRecursive(this);

            // Drawing of tabControl3 is suspended when a tab switch begins and resumed once the
            // new index is set, so the change is painted in one pass.
            tabControl3.Selecting += (s, e) => FormPerfHelper.SuspendDrawing(tabControl3);
            tabControl3.SelectedIndexChanged += (s, e) => FormPerfHelper.ResumeDrawing(tabControl3);

            // The status icons are built once and reused; updateMangoStatus and the connection
            // label only swap between these images.
            _imgGreen = MakeCircle(Color.FromArgb(0, 180, 0));
            _imgGreenDim = MakeCircle(Color.FromArgb(0, 130, 0));
            _imgRed = MakeCircle(Color.FromArgb(200, 0, 0));
            _imgBlue = MakeCircle(Color.FromArgb(30, 144, 255));
            _imgBlueDim = MakeCircle(Color.FromArgb(30, 95, 185));
            _imgGray = MakeCircle(Color.Gray);
            _imgYellow = MakeCircle(Color.Goldenrod);
            // Start states are red for the broker connection and gray for the websocket, which
            // matches the "disconnected" value _mangoState starts with.
            connectionStatusLabel.Image = _imgRed;
            mangoStatusLabel.Image = _imgGray;

            // Hands the form to the shared API object, which can then reach the UI.
            Common.openApi.SetUiControl(this);

            // These fields track the text boxes as they change; the CONNECT_SUCCESS login reads
            // _accountValue and _htsIdValue, not the controls.
            accountTextBox.TextChanged += (s, e) => _accountValue = accountTextBox.Text;
            htsIdTextBox.TextChanged += (s, e) => _htsIdValue = htsIdTextBox.Text;

            ApplyUsRegularSessionTime();
            timer1.Start();

            m_programDirectory = new DirectoryInfo(Application.StartupPath);

            this.requestButton.Click += new System.EventHandler(this.requestAccount_Click);
            this.startButton.Click += new System.EventHandler(this.startButton_Click);
            this.stopButton.Click += new System.EventHandler(this.stopButton_Click);
            this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
            this.loadButton.Click += new System.EventHandler(this.loadButton_Click);
            this.approveButton.Click += new System.EventHandler(this.approveButton_Click);
            this.approveCheckButton.Click += new System.EventHandler(this.approveCheckButton_Click);

            //////// 헤더 가운데 정렬
            stockDataGridView.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            outstandingDataGridView.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            tradingViewGridView.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            autoDataGridView.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;


            //////////////////////////////////////////////////////////////

            isTrading = false;
            startButton.Enabled = true;
            stopButton.Enabled = false;
            loadButton.Enabled = true;

            //기본 시간설정 ////////////////////////////////////////////
            buyTimePicker1.Format = DateTimePickerFormat.Time;
            // Format is set twice: ShowUpDown goes on while the format is Time, and the Custom
            // "HH:mm" format is then applied so only hours and minutes show.
            buyTimePicker1.ShowUpDown = true;
            buyTimePicker1.Format = DateTimePickerFormat.Custom;
            buyTimePicker1.CustomFormat = "HH:mm";

            buyTimePicker2.Format = DateTimePickerFormat.Time;
            buyTimePicker2.ShowUpDown = true;
            buyTimePicker2.Format = DateTimePickerFormat.Custom;
            buyTimePicker2.CustomFormat = "HH:mm";

            allSellDateTimePicker.Format = DateTimePickerFormat.Time;
            allSellDateTimePicker.ShowUpDown = true;
            allSellDateTimePicker.Format = DateTimePickerFormat.Custom;
            allSellDateTimePicker.CustomFormat = "HH:mm";

            // Only the time of day matters here because buyOrderTradingView reads just HH and mm;
            // the defaults give a 09:00–15:30 buy window and 15:25 for selling everything.
            // loadConfig runs after these lines, so any picker value it restores replaces these
            // defaults.
            buyTimePicker1.Value = new DateTime(2010, 1, 1, 9, 0, 0);
            buyTimePicker2.Value = new DateTime(2010, 1, 1, 15, 30, 0);
            allSellDateTimePicker.Value = new DateTime(2010, 1, 1, 15, 25, 0);

            //저장된 설정정보 가지고 오기 ////////////////////////////////
            loadConfig();
            loadOrder();

            //이벤트 처리
            Common.openApi.OnEventConnect += OnEventConnect;
            // Handlers are attached only after the config and orders are loaded, so events that
            // arrive see the restored settings.
            Common.openApi.OnReceiveMsg += OnReceiveMsg;
            Common.openApi.Ws.OnReceiveOrderNotify += OnReceiveOrderNotify;
            Common.openApi.Ws.OnReceiveRealPrice += OnReceiveRealPrice;
            buyTypeRadioButton1.CheckedChanged += new System.EventHandler(buyTypeRadioButton_CheckedChanged);
            buyTypeRadioButton2.CheckedChanged += new System.EventHandler(buyTypeRadioButton_CheckedChanged);

            CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
            CommonFunction.WriteMessage(messagTextBox, "자동매매 프로그램이 실행되었습니다.");
            CommonFunction.WriteMessage(messagTextBox, "[화면번호]" + DISPLAY_NUM);
            CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
            CommonFunction.WriteMessage(messagTextBox, "1. 한투로그인을 클릭합니다.");
            CommonFunction.WriteMessage(messagTextBox, "2. 자동매매 주문설정 항목들을 셋팅 합니다.");
            CommonFunction.WriteMessage(messagTextBox, "3. '자동매매 시작' 버튼을 클릭합니다.");
            // The field starts out true and is cleared once the constructor has finished.
            isFirstAuto = false;

            // 계정번호에 따라 타이틀을 변경한다.
            string tabNum = Constants.ProfileIndex > 1 ? $" [계정 {Constants.ProfileIndex}]" : "";
            // A profile index above 1 adds an account tag to the title, so several instances can
            // be told apart on screen.
            this.Text = Constants.PROGRAM_ALIAS + tabNum + "   v_1.0.3";
            _updateNotice = "   v_1.0.3";

            loginButton.Enabled = true;
            loginButton.Click += new System.EventHandler(this.loginButton_Click);
            // Request and start are enabled later, once login succeeds.
            requestButton.Enabled = false;
            startButton.Enabled = false;


            // The handler removes itself first, so the version checks run once, the first time the
            // message loop goes idle after the form is up.
            Application.Idle += Application_Idle;
            sendTelegramMessage("자동매매 프로그램이 실행되었습니다.");
        }

        /// <summary>
        /// Screen numbers shown in the startup log.
        /// </summary>
        private string DISPLAY_NUM = "1001";
        private string DISPLAY_NUM_COND = "3001";
        private bool isFirstAuto = true;

        DefaultValue defaultValue = new DefaultValue();
        HogaPrice hogaPrice = new HogaPrice();
        ConfigModel configModel = new ConfigModel();
        List<ItemInfo> buyItemList = new List<ItemInfo>();
        List<ItemInfo> buyWaterItemList = new List<ItemInfo>();
        List<ItemInfo> divideLossItemList = new List<ItemInfo>();
        List<ItemInfo> buyFireItemList = new List<ItemInfo>();
        Queue<string> queue = new Queue<string>();

        bool isAllSell = true;
        bool isAccountFirst = true;
        bool isAllBuy = true;
        bool isAllBuy2 = true;

        MemberModel USER_MEMBER = new MemberModel();
        MangoClient mangoClient = new MangoClient();

        string _updateNotice = "";
        string _mangoState = "disconnected";

        string _approveKeyValue = "";
        string _apiKeyValue = "";
        string _secretKeyValue = "";
        string _tokenValue = "";
        string _accountValue = "";
        string _htsIdValue = "";
        string _chatIdValue = "";

        /// <summary>
        /// Lookup tables keyed by string that persist across events on this form.
        /// </summary>
        readonly Dictionary<string, decimal> _lastRealPrice = new Dictionary<string, decimal>();
        readonly Dictionary<string, DateTime> _cancelRequested = new Dictionary<string, DateTime>();
        readonly Dictionary<string, DateTime> _lastReorderTime = new Dictionary<string, DateTime>();

        private DateTime _lastAccountRefresh = DateTime.MinValue;

        private void Application_Idle(object sender, EventArgs e)
        {
            // Unsubscribing before the checks means a check that pumps messages cannot start this
            // handler again.
            Application.Idle -= Application_Idle;
            successVersionCheck();
            checkVersionOnStartup();
        }

        /// <summary>
        /// Both guards show their warning through BeginInvoke and return without changing isTrading
        /// or the buttons.
        /// </summary>
        public void startCondition()
        {
            if (!Common.isLogin)
            {
                this.BeginInvoke(new Action(() =>
                {
                    MessageBox.Show(this, "먼저 한국투자증권에 로그인 하시기 바랍니다.", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }));
                return;
            }
            if (string.IsNullOrEmpty(accountLabel.Text))
            {
                this.BeginInvoke(new Action(() =>
                {
                    MessageBox.Show(this, "계좌번호를 선택 하시기 바랍니다.", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }));
                return;
            }

            if (!isTrading)
            {
                // 망고트레이딩 서버에 접속하여 접속전문을 송부
                connectMango();
                // 인증키가 없거나 다른 인스턴스가 쓰는 키라서 접속을 거절했으면 매매 상태로 바꾸지 않는다
                if (_authKeyMutex == null) return;
            }
            // When trading was already on, this step runs again without reconnecting. Otherwise it
            // is reached only after connectMango holds the key mutex. That check works because
            // connectMango runs synchronously up to its first await, which comes after
            // _authKeyMutex is set or left null.
            isTrading = true;
            Common.openApi.AutoReconnectEnabled = true;
            startButton.Enabled = false;
            stopButton.Enabled = true;
        }

        public void stopCondition()
        {
            CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
            CommonFunction.WriteMessage(messagTextBox, "자동매매가 중지되었습니다.");
            // Turning off auto-reconnect before the disconnect stops the API from reopening the
            // broker link once trading has stopped. The mutex release below does nothing when no
            // mutex is held.
            Common.openApi.AutoReconnectEnabled = false;
            disconnectMango();
            // 중지하면 인증키 점유도 풀어 다른 인스턴스가 쓸 수 있게 한다 (시작 시 connectMango가 다시 잡는다)
            _authKeyMutex?.ReleaseMutex();
            _authKeyMutex?.Dispose();
            _authKeyMutex = null;

            isTrading = false;
            startButton.Enabled = true;
            stopButton.Enabled = false;
        }


        ///////////////////////////////////////////////////////////////////////////////////////////////
        //망고트레이딩 연결
        private async void connectMango()
        {
            Console.WriteLine("connectMango==========");
            // The websocket and the mutex name both use the approve key from USER_MEMBER, so a
            // blank key ends here with nothing held.
            string approveKey = USER_MEMBER.approveKey;

            if (string.IsNullOrWhiteSpace(approveKey))
            {
                CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
                CommonFunction.WriteMessage(messagTextBox, "망고트레이딩 키값이 확인되지 않아 망고트레이딩 서버 접속을 할 수 없습니다.");
                return;
            }

            // Any mutex held from an earlier start is released first. A second start from the same
            // instance then does not fail its own duplicate check.
            _authKeyMutex?.ReleaseMutex();
            _authKeyMutex?.Dispose();
            _authKeyMutex = null;
            bool isFirstProcess;
            // The "Global\" prefix makes the name visible across sessions on the machine. Because
            // initiallyOwned is true, the instance that creates it owns it until stopCondition or
            // the next connectMango releases it.
            var candidateMutex = new Mutex(true, $"Global\\ValraNex_OKX_Key_{approveKey}", out isFirstProcess);
            // isFirstProcess is false when another process already created a mutex with this key's
            // name, so the key is refused and _authKeyMutex stays null for startCondition to see.
            if (!isFirstProcess)
            {
                candidateMutex.Dispose();
                MessageBox.Show(
                    "이 인증키는 이미 다른 인스턴스에서 사용 중입니다.\n다른 인증키를 사용해 주세요.",
                    "인증키 중복",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return;
            }
            _authKeyMutex = candidateMutex;

            // A new websocket session starts only when the client reports it is not connected; a
            // restart while connected just takes the mutex again.
            if (!mangoClient.IsConnected)
            {
                updateMangoStatus("connecting");
                await mangoClient.StartWebSocketClient(this, approveKey);
            }
        }

        private async void disconnectMango()
        {
            Console.WriteLine("disconnectMango==========");
            // The log messages are written only when a connection actually existed.
            if (mangoClient.IsConnected)
            {
                mangoClient.Stop();
                updateMangoStatus("disconnected");
                CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
                CommonFunction.WriteMessage(messagTextBox, "망고트레이딩 서버와 정상적으로 웹소켓 연결이 종료 되었습니다.");
                CommonFunction.WriteMessage(messagTextBox, "다시 접속하시려면 '자동매매 시작' 버튼을 클릭 하세요.");
            }
        }

        // UI 스레드: 망고 상태 표시 변경
        private void updateMangoStatus(string state)
        {
            // Invoke blocks the calling thread until the UI thread has applied the state.
            if (InvokeRequired) { Invoke(new Action<string>(updateMangoStatus), state); return; }
            // The state string is stored even when it matches no case below, and in that case the
            // label stays as it was.
            _mangoState = state;
            switch (state)
            {
                case "connecting": mangoStatusLabel.Image = _imgYellow; mangoStatusLabel.Text = "망고 연결중..."; break;
                case "connected": mangoStatusLabel.Image = _imgBlue; mangoStatusLabel.Text = "망고 연결됨"; break;
                case "disconnected": mangoStatusLabel.Image = _imgGray; mangoStatusLabel.Text = "망고 미연결"; break;
                case "force_disconnect": mangoStatusLabel.Image = _imgRed; mangoStatusLabel.Text = "망고 강제종료"; break;
                case "invalid": mangoStatusLabel.Image = _imgRed; mangoStatusLabel.Text = "망고 인증실패"; break;
            }
        }

        /// <summary>
        /// 트레이딩뷰 자동주문 처리
        /// </summary>
        /// <returns></returns>
        public async void Ws_OnMessageTradingView(string requestMsg)
        {
            // Messages arriving from the websocket thread are queued onto the UI thread with
            // BeginInvoke, so the socket thread does not wait. The handler then runs again there
            // with the same string.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<string>(Ws_OnMessageTradingView), requestMsg);
                return;
            }

            try
            {
                Console.WriteLine("Ws_OnMessageTradingView==========" + requestMsg);
                // All message kinds share one model. Control messages are told apart by type and
                // return early, and anything else is handled as a trade signal.
                TradingViewModel wsData = JsonConvert.DeserializeObject<TradingViewModel>(requestMsg);
                string nowDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                // A duplicate login locks out the login, request, stop and all-sell buttons, stops
                // trading and then disables start as well. Only restarting the program brings
                // these controls back.
                if ("DUPLICATE_LOGIN".Equals(wsData.type))
                {
                    loginButton.Enabled = false;
                    requestButton.Enabled = false;
                    stopButton.Enabled = false;
                    isTrading = false;
                    allSellStockButton.Enabled = false;

                    CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
                    CommonFunction.WriteMessage(messagTextBox, "해당인증키는 이미 다른 프로그램에서 접속중입니다.");
                    CommonFunction.WriteMessage(messagTextBox, "1개의 인증키당 1개의 접속만 허용됩니다.");
                    CommonFunction.WriteMessage(messagTextBox, "인증키와 이중접속여부 확인 바랍니다.");
                    stopCondition();
                    startButton.Enabled = false;
                    this.BeginInvoke(new Action( () =>
                    {
                        MessageBox.Show(this, "해당인증키는 이미 다른 프로그램에서 접속중입니다.\r\n1개의 인증키당 1개의 접속만 허용됩니다.\r\n인증키와 이중접속여부 확인 바랍니다.", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }));
                    return;
                }
                // A forced disconnect and an invalid key both show a red icon with different text,
                // then stop trading, which also releases the key mutex.
                if ("FORCE_DISCONNECT".Equals(wsData.type))
                {
                    updateMangoStatus("force_disconnect");
                    CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
                    CommonFunction.WriteMessage(messagTextBox, "망고트레이딩 웹소켓이 강제 종료되었습니다.");
                    CommonFunction.WriteMessage(messagTextBox, "인증키를 확인해 주세요.");
                    stopCondition();
                    return;
                }
                if ("NOT_VALID".Equals(wsData.type))
                {
                    updateMangoStatus("invalid");
                    CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
                    CommonFunction.WriteMessage(messagTextBox, "망고트레이딩 인증키가 유효하지 않습니다.");
                    CommonFunction.WriteMessage(messagTextBox, "인증키를 확인해 주세요.");
                    CommonFunction.WriteMessage(messagTextBox, "접속을 종료합니다.");
                    stopCondition();
                    return;
                }
                if ("CONNECT_SUCCESS".Equals(wsData.type))
                {
                    updateMangoStatus("connected");
                    CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
                    CommonFunction.WriteMessage(messagTextBox, "망고트레이딩 서버와 정상적으로 웹소켓 연결 되었습니다.");

                    // The broker login is tried automatically only when it has not happened yet,
                    // using the stored key, secret, account and HTS id values.
                    if (!Common.isLogin)
                    {
                        CommonFunction.WriteMessage(messagTextBox, "한국투자증권 로그인을 시도합니다.");
                        await Common.openApi.CommConnectAsync(_apiKeyValue.Trim(), _secretKeyValue.Trim(), _accountValue.Trim(), _htsIdValue.Trim());
                        updateConnectionStatus();
                        // With auto-start checked, a successful login goes straight into
                        // startCondition. Since isTrading is still false there, connectMango runs
                        // again and takes the key mutex anew.
                        if (autoStartCheckBox.Checked && !isTrading)
                        {
                            startCondition();
                        }
                    }
                    CommonFunction.WriteMessage(messagTextBox, "트레이딩뷰 웹훅 수신 대기중입니다.");
                    return;
                }

                // action is lowercased, so "OPEN" or "Close" still match the checks below.
                wsData.position = wsData.position?.ToLower();
                wsData.action = wsData.action?.ToLower();
                // The await returns control to the message loop, so other queued messages can run
                // before this signal continues.
                wsData.tickername = await openApi.GetMasterCodeNameAsync(wsData.ticker);

                // Each signal is inserted at row 0, which keeps the newest at the top. It is
                // logged and sent to Telegram before validation, so rejected signals still show
                // up.
                tradingViewGridView.Rows.Insert(0);
                tradingViewGridView["tradingview_exchange", 0].Value = wsData.exchange;
                tradingViewGridView["tradingview_ticker", 0].Value = wsData.ticker;
                tradingViewGridView["tradingview_tickername", 0].Value = wsData.tickername;
                tradingViewGridView["tradingview_price", 0].Value = wsData.price;
                tradingViewGridView["tradingview_action", 0].Value = wsData.action;
                tradingViewGridView["tradingview_timereceive", 0].Value = nowDate;
                tradingViewGridView["tradingview_message", 0].Value = requestMsg;
                CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
                CommonFunction.WriteMessage(messagTextBox, "[구분]트레이딩뷰 신호수신");
                CommonFunction.WriteMessage(messagTextBox, "[거래소]" + wsData.exchange);
                CommonFunction.WriteMessage(messagTextBox, "[종목코드]" + wsData.ticker);
                CommonFunction.WriteMessage(messagTextBox, "[종목명]" + wsData.tickername);
                CommonFunction.WriteMessage(messagTextBox, "[주문가격]" + wsData.price);
                CommonFunction.WriteMessage(messagTextBox, "[주문구분]" + wsData.action);
                CommonFunction.WriteMessage(messagTextBox, "[접수시간]" + nowDate);
                CommonFunction.WriteMessage(messagTextBox, "[메시지]" + requestMsg);

                string msg = "";
                msg += "[구분]트레이딩뷰 신호수신" + "\n";
                msg += "[거래소]" + wsData.exchange + "\n";
                msg += "[종목코드]" + wsData.ticker + "\n";
                msg += "[주문가격]" + wsData.price + "\n";
                msg += "[주문구분]" + wsData.action + "\n";
                msg += "[접수시간]" + nowDate + "\n";
                msg += "[메시지]" + requestMsg + "\n";

                sendTelegramMessage(msg);

                // Checks run in a fixed order: supported exchange, a price that parses as a
                // number, a non-blank action, then an action of exactly "open" or "close". Each
                // failure logs a message and returns.
                if (!ExchangeMap.IsSupported(wsData.exchange))
                {
                    CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
                    CommonFunction.WriteMessage(messagTextBox, "[트레이딩뷰 주문] 지원하지 않는 거래소입니다: " + wsData.exchange);
                    return;
                }

                if (string.IsNullOrWhiteSpace(wsData.price) || !double.TryParse(wsData.price, out _))
                {
                    CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
                    CommonFunction.WriteMessage(messagTextBox, string.Format("[트레이딩뷰 주문]신호가 수신되었느나 주문가격(price) 값이 정확하지 않습니다.\r\n[{0}]", wsData.price));
                    return;
                }

                if (string.IsNullOrWhiteSpace(wsData.action))
                {
                    CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
                    CommonFunction.WriteMessage(messagTextBox, string.Format("[트레이딩뷰 주문]신호가 수신되었느나 주문구분(action) 값이 정확하지 않습니다.(buy,sell)\r\n[{0}]", wsData.action));
                    return;
                }

                // Only "open" and "close" go on, so a webhook that sends "buy" is logged and
                // dropped here.
                if (wsData.action != "open" && wsData.action != "close")
                {
                    CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
                    CommonFunction.WriteMessage(messagTextBox, string.Format("[트레이딩뷰 주문]신호가 수신되었느나 주문구분(action) 값이 정확하지 않습니다.(buy,sell)\r\n[{0}]", wsData.action));
                    return;
                }

                if (string.IsNullOrWhiteSpace(wsData.action))
                {
                    CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
                    CommonFunction.WriteMessage(messagTextBox, string.Format("[트레이딩뷰 주문]신호가 수신되었느나 주문구분(action) 값이 정확하지 않습니다.\r\n[{0}]", wsData.action));
                    return;
                }

                // 유효성 검증 통과 후 신호 ID 확인 및 저장: 같은 신호(시각·종목·구분)가 다시 오면 주문하지 않는다
                string signalId = wsData.timenow + "|" + wsData.ticker + "|" + wsData.action;
                // The id joins timenow, ticker and action. Signals without timenow skip the
                // duplicate check but are still added below. For example, a resend of
                // "…|AAPL|open" with the same timenow is refused.
                if (!string.IsNullOrEmpty(wsData.timenow) && processedSignalIds.Contains(signalId))
                {
                    CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
                    CommonFunction.WriteMessage(messagTextBox, string.Format("[트레이딩뷰 주문]이미 처리된 신호입니다.\r\n[{0}]", wsData.timenow));
                    return;
                }
                processedSignalIds.Add(signalId);
                // The collection is held between 51 and 100 entries: adding the 101st removes the
                // first 50 in enumeration order, leaving 51.
                if (processedSignalIds.Count > 100)
                {
                    var oldest = processedSignalIds.Take(50).ToList();
                    foreach (var old in oldest) processedSignalIds.Remove(old);
                }

                string 종목코드 = wsData.ticker;
                // Registers the exchange code for this ticker with the REST client before any
                // order is placed for it.
                string priceExcd = ExchangeMap.ToPriceExcd(wsData.exchange);
                openApi.Rest.SetCodeExchange(종목코드, priceExcd);

                // Signals are accepted in any trading state. The isTrading check happens inside
                // the buy and sell helpers, which return quietly when trading is off.
                if (wsData.action.Equals("open"))
                {
                    if (autoBuyCheckBox.Checked)
                    {
                        buyOrderTradingView(wsData);
                    }
                    else
                    {
                        CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
                        CommonFunction.WriteMessage(messagTextBox, string.Format("[트레이딩뷰 주문]매수 수신되었으나 자동매수 설정이 아닙니다.\r\n[{0}]", wsData.tickername));
                    }
                    return;
                }

                if (wsData.action.Equals("close"))
                {
                    if (autoSellCheckBox.Checked)
                    {
                        sellOrderTradingView(wsData);
                    }
                    else
                    {
                        CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
                        CommonFunction.WriteMessage(messagTextBox, string.Format("[트레이딩뷰 주문]매도 수신되었으나 자동매도 설정이 아닙니다.\r\n[{0}]", wsData.tickername));
                    }
                    return;
                }
            }
            catch (Exception ex)
            {
                CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
                CommonFunction.WriteMessage(messagTextBox, string.Format("[트레이딩뷰 주문]오류가 발생하였습니다.\r\n[{0}]", ex.Message));
            }
            return;
        }


        /// <summary>
        /// 트레이딩뷰에서 받은 신호 자동주문
        /// </summary>
        /// <returns></returns>
        private int buyOrderTradingView(TradingViewModel wsData)
        {
            try
            {
                string 종목코드 = wsData.ticker;
                // Uses InvariantCulture, so a price like "123.45" reads the same whatever the
                // system locale; a parse failure lands in the catch and returns 1.
                decimal price = decimal.Parse(wsData.price, System.Globalization.CultureInfo.InvariantCulture);

                // The times become HHmm integers for plain comparison; 09:00 turns into 900 and
                // 15:30 into 1530.
                string startTime = this.buyTimePicker1.Value.ToString("HH") + this.buyTimePicker1.Value.ToString("mm");
                string endTime = this.buyTimePicker2.Value.ToString("HH") + this.buyTimePicker2.Value.ToString("mm");
                string nowTime = DateTime.Now.ToString("HHmm");

                if (autoBuyCheckBox.Checked)
                {
                    bool isBuy = true;
                    bool isMatch = false;
                    int buyCount = 0;

                    //매수가능시간
                    if (Int32.Parse(startTime) <= Int32.Parse(endTime))
                    {
                        // When start is not after end, now has to fall inside the window: 900 <=
                        // now <= 1530. Outside the window isBuy is cleared, but the later checks
                        // still run and no order is sent.
                        if (Int32.Parse(startTime) <= Int32.Parse(nowTime) && Int32.Parse(nowTime) <= Int32.Parse(endTime))
                        {
                            isBuy = true;
                        }
                        else
                        {
                            CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
                            CommonFunction.WriteMessage(messagTextBox, "[트레이딩뷰 주문]매수시간이 아닙니다. 매수시간 설정을 확인하세요.");
                            CommonFunction.WriteMessage(messagTextBox, "[종목명]" + wsData.tickername);
                            isBuy = false;
                        }
                    }
                    else
                    {
                        // When start is after end, the window runs past midnight. With start 2230
                        // and end 500, now must be at least 2230 or at most 500.
                        if (Int32.Parse(startTime) <= Int32.Parse(nowTime) || Int32.Parse(nowTime) <= Int32.Parse(endTime))
                        {
                            isBuy = true;
                        }
                        else
                        {
                            CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
                            CommonFunction.WriteMessage(messagTextBox, "[트레이딩뷰 주문]매수시간이 아닙니다. 매수시간 설정을 확인하세요.");
                            CommonFunction.WriteMessage(messagTextBox, "[종목명]" + wsData.tickername);
                            isBuy = false;
                        }
                    }

                    if (isTrading)
                    {
                        // Without split buying, the budget per order is the once-amount label with
                        // its thousands commas removed.
                        int orderOnceMoney = Int32.Parse(onceAmountLabel.Text.Replace(",", ""));

                        //트레이딩뷰 분할매수 여부 확인
                        if (tradingviewCheckBox.Checked)
                        {
                            // In split-buy mode only an existing holding of this code changes the
                            // budget and counters; a new code keeps the label amount.
                            for (int i = 0; i < stockDataGridView.RowCount; i++)
                            {
                                if (종목코드.Equals(stockDataGridView["잔고_종목코드", i].Value.ToString()))
                                {
                                    decimal buyMoney = KV.Dec(stockDataGridView["잔고_매입금액", i].Value.ToString());
                                    buyCount = Int32.Parse(stockDataGridView["잔고_트레이딩뷰매수횟수", i].Value.ToString().Replace(",", ""));
                                    // For a held code the budget becomes the fixed amount from
                                    // tradingviewCountNumericUpDown, unless the percent option is
                                    // selected.
                                    orderOnceMoney = (int)tradingviewCountNumericUpDown.Value;

                                    //주문설정 정룰로 주문금액 구하기
                                    if (tradingviewRadioButton1.Checked)
                                    {
                                        // The percent is truncated to a whole number before use.
                                        // With 2,000,000 already bought and 10%, the order budget
                                        // is 200,000.
                                        orderOnceMoney = (int)(buyMoney * ((int)tradingviewPercentNumericUpDown.Value * 0.01m));
                                    }

                                    // The cap on money already bought and the cap on split-buy
                                    // count are each checked only when their box is ticked.
                                    decimal tradingviewMax = tradingviewMaxNumericUpDown.Value;
                                    int tradingviewMaxCount = (int)tradingviewMaxCountNumericUpDown.Value;

                                    //트레이딩뷰 분할매수 한도를 초과하지 않았는지
                                    if (tradingviewMaxCheckBox.Checked)
                                    {
                                        // The money check compares what has already been bought,
                                        // not the new order, so a holding below the cap can still
                                        // go past it with this order.
                                        if (buyMoney > tradingviewMax)
                                        {
                                            CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
                                            CommonFunction.WriteMessage(messagTextBox, "[트레이딩뷰 주문]트레이딩뷰 분할매수 최대한도를 초과 하였습니다.");
                                            CommonFunction.WriteMessage(messagTextBox, "[종목명]" + wsData.tickername);
                                            isBuy = false;
                                            isMatch = false;
                                            break;
                                        }
                                    }

                                    //트레이딩뷰 최대횟수를 초과했는지 검사
                                    if (tradingviewMaxCountCheckBox.Checked)
                                    {
                                        // With a cap of 3, a row whose stored count is already 3
                                        // is refused; at 2 it passes and becomes 3 below.
                                        if (buyCount >= tradingviewMaxCount)
                                        {
                                            CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
                                            CommonFunction.WriteMessage(messagTextBox, "[트레이딩뷰 주문]트레이딩뷰 분할매수 최대횟수를 초과 하였습니다.");
                                            CommonFunction.WriteMessage(messagTextBox, "[종목명]" + wsData.tickername);
                                            isBuy = false;
                                            isMatch = false;
                                            break;
                                        }
                                    }

                                    // isMatch marks a buy into an existing holding, which skips
                                    // the total-count check below and writes the new count back
                                    // once the order succeeds.
                                    buyCount = buyCount + 1;
                                    isMatch = true;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            //이미 주문한 항목인지 확인 - 중복매수방지 여부 확인
                            for (int i = 0; i < stockDataGridView.RowCount; i++)
                            {
                                // Without split buying a code is skipped if it is already held,
                                // already has an outstanding order, or, when reBuyCheckBox is
                                // ticked, appears in buyItemList.
                                if (종목코드.Equals(stockDataGridView["잔고_종목코드", i].Value.ToString()))
                                {
                                    isBuy = false;
                                    break;
                                }
                            }

                            //이미 매수중인 항목인지 확인
                            for (int i = 0; i < outstandingDataGridView.RowCount; i++)
                            {
                                if (종목코드.Equals(outstandingDataGridView["미체결_종목코드", i].Value.ToString()))
                                {
                                    isBuy = false;
                                    break;
                                }
                            }

                            //재매수 여부 확인
                            if (reBuyCheckBox.Checked)
                            {
                                for (int i = 0; i < buyItemList.Count; i++)
                                {
                                    ItemInfo itemInfo = buyItemList[i];
                                    if (종목코드.Equals(itemInfo.itemCode))
                                    {
                                        isBuy = false;
                                        break;
                                    }
                                }
                            }
                        }

                        //트레이딩뷰 매수종목수가 최대 매수종목수에 도달했는지 확인
                        int totalCount = (int)totalCountNumericUpDown.Value;
                        int rowCount = stockDataGridView.RowCount;
                        // Only a buy that would add a new holding is limited by the maximum number
                        // of codes; when the balance grid already has totalCount rows, it is
                        // refused.
                        if (!isMatch)
                        {
                            if (rowCount >= totalCount)
                            {
                                isBuy = false;
                            }
                        }


                        //주문
                        if (isBuy)
                        {
                            // An order is sent only when the budget and the price are both above
                            // zero.
                            if (autoBuyCheckBox.Checked)
                            {
                                if (orderOnceMoney > 0)
                                {
                                    if (price != 0)
                                    {
                                        int buyCount2 = 0;
                                        //현재가 기준 얼마어치 구입할수 있나 계산
                                        if (oneBuyCheckBox.Checked)
                                        {
                                            buyCount2 = 1;
                                        }
                                        else
                                        {
                                            // Quantity is the budget divided by price, truncated:
                                            // 200,000 at 1,500 gives 133 shares. When the budget
                                            // is below one share the result is 0 and nothing is
                                            // sent. With oneBuyCheckBox ticked, exactly one share
                                            // is ordered whatever the budget.
                                            buyCount2 = (int)(orderOnceMoney / price);
                                        }

                                        if (buyCount2 > 0)
                                        {
                                            // A result code of 0 is treated as success; anything
                                            // else leaves the counters untouched.
                                            int resultCode = buyOrder("매수주문(트레이딩뷰)", 종목코드, price, buyCount2);
                                            if (resultCode == 0)
                                            {
                                                //트레이딩뷰 분할매수 매수횟수 저장
                                                if (isMatch)
                                                {
                                                    // The new split-buy count is written to the grid and
                                                    // to the matching order entry, then saveOrder stores
                                                    // it, so the count survives a restart.
                                                    for (int i = 0; i < stockDataGridView.RowCount; i++)
                                                    {
                                                        if (종목코드.Equals(stockDataGridView["잔고_종목코드", i].Value.ToString()))
                                                        {
                                                            stockDataGridView["잔고_트레이딩뷰매수횟수", i].Value = buyCount.ToString();
                                                            break;
                                                        }
                                                    }

                                                    OrderModel orderModelView = Common.orderList.Find(o => o.종목코드.Equals(종목코드));
                                                    if (orderModelView != null)
                                                    {
                                                        orderModelView.구분 = "트레이딩뷰분할매수";
                                                        orderModelView.트레이딩뷰매수횟수 = buyCount.ToString();
                                                    }
                                                    saveOrder();
                                                }
                                                // The daily buy counter goes up for every successful
                                                // order, split buys included.
                                                DAY_BUY_COUNT++;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
                CommonFunction.WriteMessage(messagTextBox, string.Format("[트레이딩뷰 주문]오류가 발생하였습니다.\r\n[{0}]", ex.Message));
                return 1;
            }
            return 0;
        }


        /// <summary>
        /// 트레이딩뷰에서 받은 신호 자동주문
        /// </summary>
        /// <returns></returns>
        private int sellOrderTradingView(TradingViewModel wsData)
        {
            try
            {
                // A close signal sells only codes found in the balance grid; a ticker with no row
                // does nothing and returns 0.
                string 종목코드 = wsData.ticker;

                if (isTrading)
                {
                    if (autoSellCheckBox.Checked)
                    {
                        for (int s = 0; s < stockDataGridView.RowCount; s++)
                        {
                            string itemCode = stockDataGridView["잔고_종목코드", s].Value.ToString();

                            if (종목코드.Equals(itemCode))
                            {
                                // A row flagged as excluded from selling stops the scan with no
                                // order.
                                if (System.Convert.ToBoolean(stockDataGridView["잔고_매도제외", s].Value))
                                {
                                    break;
                                }

                                // 매도보류 시간 체크
                                if (delaySellCheckBox.Checked)
                                {
                                    // A hold value of "-" or one that does not parse as a date is
                                    // ignored. A time still in the future stops the scan until a
                                    // later signal arrives.
                                    string delayTime = stockDataGridView["잔고_매도보류", s].Value?.ToString() ?? "";
                                    if (!"-".Equals(delayTime) && DateTime.TryParse(delayTime, out DateTime delayUntil) && DateTime.Now < delayUntil)
                                    {
                                        break;
                                    }
                                }

                                // The whole sellable quantity, with its commas removed, is sold at
                                // the signal's price and not at the current market price.
                                decimal price = decimal.Parse(wsData.price, System.Globalization.CultureInfo.InvariantCulture);
                                int buyCount = Int32.Parse(stockDataGridView["잔고_가능수량", s].Value.ToString().Replace(",", ""));
                                int resultCode = sellOrder("매도주문(트레이딩뷰)", 종목코드, price, buyCount);
                                // On success the sellable quantity is set to "0" in both the order
                                // entry and the grid row, and the row is marked as a TradingView
                                // close.
                                if (resultCode == 0)
                                {
                                    OrderModel orderModelView = Common.orderList.Find(o => o.종목코드.Equals(종목코드));
                                    if (orderModelView != null)
                                    {
                                        orderModelView.매매가능수량 = "0";
                                    }
                                    stockDataGridView["잔고_가능수량", s].Value = "0";
                                    stockDataGridView["잔고_구분", s].Value = "트레이딩뷰청산";
                                }
                                else
                                {
                                    CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
                                    CommonFunction.WriteMessage(messagTextBox, "자동주문 매도주문이 실패하였습니다.");
                                    CommonFunction.WriteMessage(messagTextBox, "[자동주문 매도요청 실패]" + "[" + 종목코드 + "]" + "[" + wsData.tickername + "]" + "[" + resultCode + "]");
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
                CommonFunction.WriteMessage(messagTextBox, string.Format("[ 발생하였습니다.\r\n[{0}]", ex.Message));
                return 1;
            }
            return 0;
        }

    }
}
