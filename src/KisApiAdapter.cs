using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace MiviVel
{
    /// <summary>
    /// 기존 KOA Studio API(MainForm의 코드)를 KIS API로 교체하기 위한 어댑터.
    /// KOA ActiveX의 이벤트/메서드 시그니처를 그대로 재현하여 MainForm 변경을 최소화.
    ///
    /// 범위: 로그인(토큰발급 + PINGPONG WebSocket),OnEventConnect/OnReceiveMsg 이벤트,
    ///       주문(SendOrder), SetRealReg 실시간 등록 경로, 해외주식 종목마스터 로드.
    /// </summary>
    public class KisApiAdapter
    {
        private readonly KisRestService _rest = new KisRestService();
        private readonly KisWebSocketService _ws = new KisWebSocketService();
        private readonly KisMasterService _master;
        /// <summary>
        /// Optional. When unset or its handle is not yet created, events are raised directly on the
        /// calling thread.
        /// </summary>
        private Control _uiControl;
        public void SetUiControl(Control control) => _uiControl = control;

        public KisWebSocketService Ws => _ws;
        public KisRestService Rest => _rest;

        public event EventHandler<KisEventConnectArgs> OnEventConnect;
        public event EventHandler<KisReceiveMsgArgs> OnReceiveMsg;
        public event EventHandler<KisCodeListLoadedArgs> OnCodeListLoaded;

        /// <summary>자동 재연결(또는 토큰 사전 갱신)이 진행 중인지 여부</summary>
        private bool _reconnecting;

        /// <summary>자동매매 시작/중지 버튼으로 제어하는 자동 재연결 허용 플래그.</summary>
        private volatile bool _autoReconnect;
        public bool AutoReconnectEnabled { get => _autoReconnect; set => _autoReconnect = value; }

        /// <summary>
        /// 자동 재연결 + 토큰 자동 갱신이 허용되는 주간 운영시간.
        ///  - 시작: 18:00 로컬
        ///  - 종료: 다음날 08:00 로컬
        /// (운영시간 외 WebSocket 끊김은 단순 에러로 로그만 남기고 재연결하지 않음)
        /// </summary>
        private const int ACTIVE_HOUR_START = 18;   // 18:00
        private const int ACTIVE_HOUR_END = 8;      // 08:00 (다음날)
        /// <summary>
        /// The active window wraps midnight, so the test is an OR, not an AND. For example, 23h and
        /// 07h count as inside, while 08h through 17h count as outside.
        /// </summary>
        private static bool IsWithinActiveHours()
        {
            int h = System.DateTime.Now.Hour;
            return h >= ACTIVE_HOUR_START || h < ACTIVE_HOUR_END;
        }

        // ---- 토큰 만료 30분 전 자동 갱신 + 재구독 ----
        private System.Threading.Timer _tokenRefreshTimer;
        private const int TOKEN_REFRESH_CHECK_MS = 5 * 60 * 1000; // 5분마다 검사
        private const int TOKEN_REFRESH_MARGIN_MIN = 30;          // 만료 30분 전부터 갱신

        // ---- constructor ----
        public KisApiAdapter()
        {
            _master = new KisMasterService(_rest);

            // Status updates are sent as OnReceiveMsg with sRQName "WebSocket" so the form shows
            // them like any other KOA message, with sTrCode set to the state.
            _ws.OnConnectionStatus += (s, e) =>
                FireOnUI(() => OnReceiveMsg?.Invoke(this, new KisReceiveMsgArgs
                {
                    sScrNo = "", sRQName = "WebSocket",
                    sTrCode = e.IsConnected ? "연결" : (e.IsError ? "오류" : "끊김"),
                    sMsg = e.Message
                }));

            // 연결 끊김 → 자동 재연결 루프 시작
            _ws.OnDisconnected += (s, reason) =>
            {
                // Fire-and-forget. The loop guards itself with _reconnecting, so repeated
                // disconnect events while it runs are ignored.
                _ = StartReconnectLoopAsync(reason);
            };

            _master.OnLog += (m) => FireOnUI(() => OnReceiveMsg?.Invoke(this, new KisReceiveMsgArgs
            {
                sScrNo = "", sRQName = "종목마스터", sTrCode = "", sMsg = m
            }));
        }

        // WebSocket 콜백은 백그라운드 스레드에서 옴 → 모두 UI 스레드로 마샬링
        private void FireOnUI(Action action)
        {
            // Before the form's handle exists, BeginInvoke cannot be used, so the action runs
            // inline on whatever thread raised it.
            if (_uiControl != null && _uiControl.IsHandleCreated)
            {
                if (_uiControl.InvokeRequired)
                    _uiControl.BeginInvoke(action);
                else
                    action();
            }
            else
            {
                action();
            }
        }

        // ---- KOA 메서드 시그니처 매칭: CommConnect() ----
        // KOA는 ActiveX 로그인 창을 띄워 사용자 입력을 받았지만 KIS는 appkey/appsecret을 미리 따로 설정.
        public async Task CommConnectAsync(string appKey, string appSecret, string accountNo, string htsId)
        {
            try
            {
                // 1) 토큰 발급
                string loginError = await _rest.Login(appKey, appSecret);
                // On a failed token request, OnEventConnect reports the code returned by the REST
                // login. Account and HTS id are not stored, and no WebSocket is opened.
                if (loginError != null)
                {
                    FireOnUI(() => OnEventConnect?.Invoke(this, new KisEventConnectArgs { ReturnCode = _rest.LoginReturnCode, ReturnMsg = loginError }));
                    return;
                }
                // The account is stored only after the token succeeds, so GetLoginInfo keeps
                // returning the previous values after a failed login.
                _accList = accountNo ?? "";
                _htsId = htsId ?? "";
                _rest.AccountNo = _accList;

                // 2) 실시간 전송용 approval_key 발급 → WebSocket 접속(PINGPONG 고정)
                string approvalKey = await _rest.GetApprovalKey();
                bool wsOk = await _ws.ConnectAsync(approvalKey);
                // A WebSocket failure does not fail the login. OnEventConnect still reports 0, and
                // only the real-time features are missing.
                if (!wsOk)
                {
                    Console.WriteLine("[Adapter] WebSocket 연결 실패 — 실시간 기능 사용 불가");
                }
                else if (!string.IsNullOrEmpty(_htsId))
                {
                    // 체결통보 구독
                    await _ws.SubscribeOrderNotify(_htsId);
                    Console.WriteLine("[Adapter] 체결통보 실시간 구독 완료");
                }

                // 3) 종목마스터 로드는 기다리지 않고 백그라운드로 시작
                _ = LoadMastersAsync();

                // ReturnCode 0 is raised before the masters finish loading. Code names looked up
                // right away may therefore come back as the bare code.
                FireOnUI(() => OnEventConnect?.Invoke(this, new KisEventConnectArgs { ReturnCode = 0 }));

                // 토큰 만료 30분 전 자동 갱신 + 재구독 타이머 시작
                StartTokenRefreshTimer();
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                // The message is captured into a local before marshalling, so the lambda does not
                // hold the exception object.
                FireOnUI(() => OnEventConnect?.Invoke(this, new KisEventConnectArgs { ReturnCode = -1, ReturnMsg = msg }));
            }
        }

        // ---- KOA 메서드 시그니처 매칭: GetLoginInfo() ----
        // MainForm은 "ACCLIST", "USER_ID", "ACCNO" 태그로 계좌/사용자 정보를 조회.
        private string _accList = "", _htsId = "";
        public string GetLoginInfo(string tag)
        {
            switch (tag)
            {
                case "USER_NAME": return "";
                case "USER_ID": return _htsId;
                case "ACCLIST":
                case "ACCNO": return _accList;
                default: return "";
            }
        }

        /// <summary>
        /// Always returns 0 at once. The real result arrives later through OnReceiveMsg with
        /// sTrCode "주문", so a 0 here does not mean the order was accepted.
        /// </summary>
        public int SendOrder(string rqName, string scrNo, string accNo, int orderType, string stockCode, int qty, decimal price, string hogaGb, string orgOrderNo)
        {
            _ = SendOrderAsync(rqName, scrNo, accNo, orderType, stockCode, qty, price, hogaGb, orgOrderNo);
            return 0;
        }

        // 주문 처리 후 OnReceiveMsg로 결과 통보
        private async Task SendOrderAsync(string rqName, string scrNo, string accNo, int orderType, string stockCode, int qty, decimal price, string hogaGb, string orgOrderNo)
        {
            // The exchange comes from the master cache, so orders placed before LoadMastersAsync
            // completes may get no exchange code.
            string exchCd = _rest.GetCodeExchange(stockCode);
            bool isMarketOrder = hogaGb == "03"; // 시장가
            string resultOrderNo = null;
            string exceptionMsg = null;
            try
            {
                // orderType 3 and 4 cancel an order and 5 and 6 amend one, both against orgOrderNo.
                // Any other value, including 1 and 2, is sent as a new order.
                if (orderType == 3 || orderType == 4) // 매도취소/매수취소
                {
                    resultOrderNo = await _rest.CancelOrder(orgOrderNo, stockCode, exchCd, qty);
                }
                else if (orderType == 5 || orderType == 6) // 매수정정/매도정정
                {
                    resultOrderNo = await _rest.ReviseOrder(orgOrderNo, stockCode, exchCd, qty, price);
                }
                else // 신규매수/신규매도
                {
                    resultOrderNo = await _rest.SendOrder(orderType, stockCode, exchCd, qty, price, isMarketOrder);
                }
            }
            // 요청 중 예외도 주문실패로 통보한다 (버려지는 Task 안에서 사라지지 않도록)
            catch (Exception ex) { exceptionMsg = ex.Message; }

            // LastReturnMsg and LastReturnCode are shared fields on the REST service. Two orders
            // in flight at once can each read the other's result.
            string apiMsg = exceptionMsg ?? _rest.LastReturnMsg;
            string apiCode = exceptionMsg != null ? "EXCEPTION" : _rest.LastReturnCode;

            string resultMsg = resultOrderNo != null
                ? $"주문성공[{resultOrderNo}]{(string.IsNullOrEmpty(apiMsg) ? "" : " " + apiMsg)}"
                : $"주문실패 {(string.IsNullOrEmpty(apiCode) ? "" : "[" + apiCode + "] ")}{apiMsg}";

            FireOnUI(() => OnReceiveMsg?.Invoke(this, new KisReceiveMsgArgs
            {
                sScrNo = scrNo,
                sRQName = rqName,
                sTrCode = "주문",
                sMsg = resultMsg
            }));
        }

        // ---- KOA 메서드 시그니처 매칭: SetRealReg() ----
        // KOA 시그니처: SetRealReg(sScreenNo, sCodeList(세미콜론 구분), sFidList, sOptType)
        // KIS WebSocket: ";" 구분 코드에 대해 체결가 구독 등록.
        public int SetRealReg(string scrNo, string codeList, string fids, string optType)
        {
            // A null or empty list subscribes nothing. Empty pieces such as the trailing one in
            // "A;B;" are also skipped.
            if (string.IsNullOrEmpty(codeList)) return 0;
            var codes = new List<KeyValuePair<string, string>>();
            foreach (string code in codeList.Split(';'))
            {
                if (!string.IsNullOrEmpty(code))
                {
                    string excd = _rest.GetCodeExchange(code);
                    codes.Add(new KeyValuePair<string, string>(code, excd));
                }
            }
            _ws.SubscribeRealPriceList(codes);
            return 0;
        }

        // ---- KOA 메서드 시그니처 매칭: GetMasterCodeName() ----
        // 캐시된 종목명을 반환.
        public string GetMasterCodeName(string stockCode)
        {
            return _rest.GetCachedCodeName(stockCode);
        }

        /// <summary>
        /// GetMasterCodeName()이 캐시에 미등록(코드)을 반환한 경우 REST API로 종목명을 조회한다.
        /// WebSocket 미리보기 종목(아직 구독하지 않은 종목)처럼 마스터 리스트에 없는 코드용.
        /// </summary>
        public async Task<string> GetMasterCodeNameAsync(string stockCode)
        {
            string cached = _rest.GetCachedCodeName(stockCode);
            // GetCachedCodeName returns the code itself when it has no name, so equality with the
            // input means a cache miss and triggers a REST lookup.
            if (cached != stockCode) return cached; // 캐시에 유효한 이름이 있으면 바로 반환
            return await _rest.GetStockName(stockCode);
        }

        // 마스터 다운로드를 비동기로 시작만 하고 즉시 반환한다. 완료 시 OnCodeListLoaded 이벤트로 통지.
        public void LoadMasters()
        {
            _ = LoadMastersAsync();
        }

        private async Task LoadMastersAsync()
        {
            // 해외주식: nas/nys/ams 전체(나스닥+뉴욕+아멕스) 마스터 로드 → 코드→거래소 매핑
            await _master.LoadUsMastersAsync();

            // Items is always null. Consumers must read names through GetMasterCodeName, not from
            // this event.
            FireOnUI(() => OnCodeListLoaded?.Invoke(this, new KisCodeListLoadedArgs
            {
                Market = "US",   // 실제 종목수는 종목마스터 로그에서 통보됨
                Items = null
            }));
        }

        // ---- 자동 재연결 (WS 끊김 → 토큰 재발급 → WS 재접속 → 구독 복구) ----
        // 운영시간(18:00~익일 08:00) 외 끊김은 단순 에러로만 처리하고 재연결하지 않음.
        private async Task StartReconnectLoopAsync(string reason)
        {
            if (!_autoReconnect)
                return;
            // This is not atomic. It only keeps repeated disconnects from starting parallel loops,
            // and the token timer checks the same flag.
            if (_reconnecting) return;
            _reconnecting = true;
            try
            {
                // 운영시간 외 끊김은 재연결 시도하지 않음 (팝업으로 재로그인 안내)
                if (!IsWithinActiveHours())
                {
                    string bodyOut =
                        "WebSocket 연결이 끊어졌습니다.\n" +
                        "사유: " + reason + "\n\n" +
                        "현재 운영시간(" + ACTIVE_HOUR_START + ":00 ~ 익일 " + ACTIVE_HOUR_END + ":00) 외라서\n" +
                        "자동 재연결을 진행하지 않습니다.\n\n" +
                        "다시 사용하시려면 [로그인] 버튼을 눌러 재로그인 해주세요.";
                    LogWsStatus("끊김", "운영시간 외 — 자동 재연결 안 함");
                    ShowDisconnectWarning("WebSocket 연결 끊김 (운영시간 외)", bodyOut);
                    return;
                }

                LogWsStatus("재연결", "자동 재연결 시작 — 사유: " + reason);

                // 지수 백오프 (3s → 5s → 10s → 20s → 30s → 60s, 최대 60초)
                int[] delaysSec = { 3, 5, 10, 20, 30, 60 };
                int attempt = 0;
                while (true)
                {
                    // 사용자가 자동매매를 중지하면 즉시 루프 종료 (계속 재연결 방지)
                    if (!_autoReconnect)
                    {
                        LogWsStatus("끊김", "자동매매 중지 상태 — 재연결 루프 중단");
                        return;
                    }

                    // 루프 진행 중 운영시간(18~08)을 벗어나면 즉시 중단
                    if (!IsWithinActiveHours())
                    {
                        LogWsStatus("끊김", "운영시간 종료 — 재연결 루프 중단");
                        ShowDisconnectWarning("WebSocket 재연결 중단 (운영시간 외)",
                            "재연결 시도 중 운영시간이 종료되어 중단합니다.\n\n" +
                            "다시 사용하시려면 [로그인] 버튼을 눌러 재로그인 해주세요.");
                        return;
                    }

                    int idx = attempt++;
                    // The index is clamped to the last entry, so attempts past the sixth keep
                    // waiting 60 s. The waits run 3, 5, 10, 20, 30, 60, 60, and so on.
                    int wait = delaysSec[Math.Min(idx, delaysSec.Length - 1)];
                    LogWsStatus("재연결", "시도 #" + attempt + " — " + wait + "초 대기");
                    await Task.Delay(wait * 1000);

                    try
                    {
                        // 1) 토큰 재발급
                        if (!string.IsNullOrEmpty(_rest.AppKey) && !string.IsNullOrEmpty(_rest.AppSecret))
                        {
                            string tokenErr = await _rest.Login(_rest.AppKey, _rest.AppSecret);
                            if (tokenErr != null)
                            {
                                LogWsStatus("오류", "재연결 #" + attempt + " 토큰 갱신 실패: " + tokenErr);
                                // continue still goes through the next wait, so a failing step
                                // never retries without a delay.
                                continue; // 다음 루프에서 재시도
                            }
                        }

                        // 2) WebSocket 재접속
                        string apKey = await _rest.GetApprovalKey();
                        bool ok = await _ws.ConnectAsync(apKey);
                        if (!ok)
                        {
                            LogWsStatus("오류", "재연결 #" + attempt + " WebSocket 연결 실패");
                            continue;
                        }

                        // 3) 종목 구독 복구
                        await _ws.ResubscribeAllAsync();

                        LogWsStatus("연결", "자동 재연결 성공 (#" + attempt + ")");
                        return;
                    }
                    catch (Exception ex)
                    {
                        LogWsStatus("오류", "재연결 #" + attempt + " 예외: " + ex.Message);
                    }
                }
            }
            finally
            {
                _reconnecting = false;
            }
        }

        // ---- 비정상 종료 시 팝업(MessageBox) 표시 ----
        // 폼의 UI 스레드에 BeginInvoke로 띄워 재연결 루프가 기다리지 않게 함.
        private void ShowDisconnectWarning(string title, string body)
        {
            // Posted to the form's UI thread, so the reconnect loop does not wait for the user to
            // click OK. A second GUI thread is not used: under Mono its X11 calls deadlock with the
            // main window's (for example while its log box scrolls).
            FireOnUI(() => MessageBox.Show(body, title, MessageBoxButtons.OK, MessageBoxIcon.Warning));
        }

        // ---- 토큰 자동 갱신 타이머 ----
        // 만료 30분 전부터 토큰 갱신 + WebSocket 재연결 + 구독 복구 (운영시간 내에서만 동작)
        private void StartTokenRefreshTimer()
        {
            // Each login replaces the previous timer, so repeated logins leave only one running.
            _tokenRefreshTimer?.Dispose();
            // The first check runs 5 minutes after login and every 5 minutes after that. A token
            // that expires sooner than 5 minutes after login is not refreshed in time.
            _tokenRefreshTimer = new System.Threading.Timer(_ =>
            {
                CheckTokenExpiry();
            }, null, TOKEN_REFRESH_CHECK_MS, TOKEN_REFRESH_CHECK_MS);
        }

        /// <summary>
        /// async void because it is the timer callback. The outer catch keeps exceptions from
        /// reaching the thread pool.
        /// </summary>
        private async void CheckTokenExpiry()
        {
            try
            {
                // 자동매매 중지 상태면 토큰 갱신(=자동 재연결) 자체를 수행하지 않음
                if (!_autoReconnect)
                    return;
                // 운영시간(18:00~익일 08:00) 외면 토큰 자동 갱신도 하지 않음
                if (!IsWithinActiveHours())
                    return;
                if (_reconnecting) return; // 재연결 루프가 도는 중이면 건너뜀

                if (_rest.TokenExpiresAt == null) return;

                // Example: with 25.4 minutes left, the refresh runs and reports "25". With 31
                // minutes left, it waits for a later check.
                double minutesLeft = (_rest.TokenExpiresAt.Value - DateTime.Now).TotalMinutes;
                if (minutesLeft > TOKEN_REFRESH_MARGIN_MIN)
                    return;

                FireOnUI(() => OnReceiveMsg?.Invoke(this, new KisReceiveMsgArgs
                {
                    sScrNo = "", sRQName = "WebSocket", sTrCode = "재연결",
                    sMsg = "토큰 만료 " + (int)minutesLeft + "분 전 — 사전 갱신 시작"
                }));

                _reconnecting = true;
                try
                {
                    // 1) 토큰 갱신
                    string err = await _rest.Login(_rest.AppKey, _rest.AppSecret);
                    if (err != null)
                    {
                        FireOnUI(() => OnReceiveMsg?.Invoke(this, new KisReceiveMsgArgs
                        {
                            sScrNo = "", sRQName = "WebSocket", sTrCode = "오류",
                            sMsg = "토큰 사전 갱신 실패: " + err
                        }));
                        return;
                    }

                    // 2) WebSocket 재연결
                    _ws.Disconnect();
                    await Task.Delay(500);

                    string approvalKey = await _rest.GetApprovalKey();
                    bool ok = await _ws.ConnectAsync(approvalKey);
                    if (!ok)
                    {
                        FireOnUI(() => OnReceiveMsg?.Invoke(this, new KisReceiveMsgArgs
                        {
                            sScrNo = "", sRQName = "WebSocket", sTrCode = "오류",
                            sMsg = "토큰 사전 갱신 후 WS 재연결 실패"
                        }));
                        return;
                    }

                    // 3) 구독 복구
                    await _ws.ResubscribeAllAsync();

                    FireOnUI(() => OnReceiveMsg?.Invoke(this, new KisReceiveMsgArgs
                    {
                        sScrNo = "", sRQName = "WebSocket", sTrCode = "연결",
                        sMsg = "토큰 사전 갱신 + 구독 복구 완료 (다음 만료: " + _rest.TokenExpiresAt + ")"
                    }));
                }
                finally
                {
                    _reconnecting = false;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("[Adapter] CheckTokenExpiry 예외: " + ex.Message);
            }
        }

        // ---- 로그 헬퍼 ----
        private void LogWsStatus(string trCode, string msg)
        {
            FireOnUI(() => OnReceiveMsg?.Invoke(this, new KisReceiveMsgArgs
            {
                sScrNo = "", sRQName = "WebSocket", sTrCode = trCode, sMsg = msg
            }));
        }
    }
} // MiviVel
