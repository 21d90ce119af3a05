/*
 * Wraps a REST trading API for US overseas stocks. Login obtains an OAuth2 access token and keeps
 * the app key and secret, which BuildRequest attaches as headers to every later call, so Login
 * must succeed before any balance, order or quote call. Each query or order request waits on a
 * static throttle that spaces calls at least 1000 ms apart across all instances, splits AccountNo
 * into its two account fields, and sends through one static HttpClient. Order, cancel and revise
 * calls share a retry path that repeats only on rate-limit code EGW00201 and leaves msg1 and
 * msg_cd in LastReturnMsg and LastReturnCode. Two per-instance dictionaries hold stock names and
 * exchange codes that callers supply.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace MiviVel
{
    /// <summary>
    /// KIS Open API REST (해외주식 미국) 서비스
    /// 로그인: OAuth2 토큰 발급  →  주문 / 잔고 / 체결내역: REST 호출
    /// 실전투자 서버: https://openapi.koreainvestment.com:9443
    /// </summary>
    public class KisRestService
    {
        // ================================================================
        // 공용 HttpClient 싱글톤
        // ================================================================
        private static readonly System.Net.Http.HttpClient _http = new System.Net.Http.HttpClient();

        // ================================================================
        // 상수
        // ================================================================
        private static string BASE_URL => Constants.KIS_REST_URL;

        // Rate limiter (최소 간격 1000ms)
        private const int MIN_CALL_INTERVAL_MS = 1000;
        /// <summary>
        /// Both throttle fields are static, so every instance shares one call schedule; the lock
        /// makes the read-and-advance of _nextCallUtc atomic between concurrent callers.
        /// </summary>
        private static readonly object _throttleLock = new object();
        /// <summary>
        /// Holds the earliest UTC time the next throttled call may start; MinValue lets the very
        /// first call go at once.
        /// </summary>
        private static DateTime _nextCallUtc = DateTime.MinValue;

        // ================================================================
        // 상태
        // ================================================================
        public string AccessToken { get; private set; }
        /// <summary>
        /// Set only by GetApprovalKey, which stores an empty string when the response has no
        /// approval_key.
        /// </summary>
        public string ApprovalKey { get; private set; }
        /// <summary>
        /// AppKey and AppSecret are stored by Login and read by BuildRequest and GetApprovalKey, so
        /// both depend on Login having run first.
        /// </summary>
        public string AppKey { get; private set; }
        public string AppSecret { get; private set; }
        /// <summary>
        /// After Login this is 0 when a token was issued, -1 when an error body was parsed or an
        /// exception occurred, and the HTTP status code when the body was not JSON.
        /// </summary>
        public int LoginReturnCode { get; private set; }
        /// <summary>
        /// Stays null until a token is issued; when set, it is a local DateTime.
        /// </summary>
        public DateTime? TokenExpiresAt { get; private set; }

        /// <summary>최근 조회/주문 응답 원본 JSON</summary>
        public string LastRawJson { get; private set; } = "";

        /// <summary>최근 주문 호출의 응답 메시지/코드 (msg1 / msg_cd)</summary>
        public string LastReturnMsg { get; private set; } = "";
        /// <summary>
        /// Written only by SendOrderRequest: empty on success, msg_cd (or rt_cd when msg_cd is
        /// absent) on an API failure, "PARSE" for a non-JSON body and "EXCEPTION" on a thrown
        /// error. SendOrderWithRetry reads it to decide whether to retry.
        /// </summary>
        public string LastReturnCode { get; private set; } = "";

        /// <summary>계좌번호 (외부에서 할당 필수)</summary>
        public string AccountNo { get; set; } = "";

        // ================================================================
        // 계좌번호 분리 : "12345678-01" → CANO="12345678", PRDT="01"
        // ================================================================
        private void SplitAccount(out string cano, out string prdt)
        {
            // A null AccountNo is treated as empty, which falls to the last branch and yields an
            // empty CANO with product code "01".
            string raw = (AccountNo ?? "").Trim();
            if (raw.Contains("-"))
            {
                // With a dash, only the first two pieces count. For example, "12345678-01" gives
                // "12345678" and "01", and "12345678-" has an empty second piece, so prdt falls
                // back to "01".
                string[] parts = raw.Split('-');
                cano = parts[0];
                prdt = parts.Length > 1 && parts[1].Length > 0 ? parts[1] : "01";
            }
            else if (raw.Length >= 10)
            {
                // Without a dash and with at least 10 characters, the first 8 become CANO and the
                // next 2 the product code. For example, "1234567801" gives "12345678" and "01";
                // any characters after the tenth are dropped.
                cano = raw.Substring(0, 8);
                prdt = raw.Substring(8, 2);
            }
            else
            {
                // Shorter values without a dash are used whole as CANO.
                cano = raw;
                prdt = "01";
            }
        }

        // ================================================================
        // 로그인 : 토큰 발급
        // ================================================================
        public async Task<string> Login(string appKey, string appSecret)
        {
            // The keys are stored before the request, so they stay set even when the login fails.
            AppKey = appKey;
            AppSecret = appSecret;

            var body = new JObject
            {
                ["grant_type"] = "client_credentials",
                ["appkey"] = appKey,
                ["appsecret"] = appSecret
            };

            // The token call bypasses ThrottleAsync, so it is not spaced against other requests.
            var req = new HttpRequestMessage(HttpMethod.Post, BASE_URL + "/oauth2/tokenP")
            {
                Content = new StringContent(body.ToString(), Encoding.UTF8, "application/json")
            };

            try
            {
                // The HTTP status is not used to judge success; only the presence of access_token
                // in the body decides it.
                var res = await _http.SendAsync(req);
                var json = await res.Content.ReadAsStringAsync();
                Console.WriteLine("[KisRest] 토큰 응답 HTTP " + (int)res.StatusCode);

                JObject parsed = null;
                // A body that is not JSON leaves parsed null, which routes to the HTTP-status
                // branch below.
                try { parsed = JObject.Parse(json); } catch { }

                string token = parsed?["access_token"]?.ToString();
                if (!string.IsNullOrEmpty(token))
                {
                    AccessToken = token;
                    // Clears any expiry from an earlier login, so a stale value cannot survive
                    // when neither expiry field can be read.
                    TokenExpiresAt = null;

                    // 만료 일시 문자열 파싱, 실패 시 expires_in 으로 계산
                    string exp = parsed?["access_token_token_expired"]?.ToString();
                    // The expiry string is parsed with the invariant culture. If it is missing or
                    // unparseable, TokenExpiresAt stays null and the expires_in fallback below
                    // runs.
                    if (!string.IsNullOrEmpty(exp) && DateTime.TryParse(exp, CultureInfo.InvariantCulture, DateTimeStyles.None, out var parsedExp))
                        TokenExpiresAt = parsedExp;
                    if (!TokenExpiresAt.HasValue)
                    {
                        int? expiresIn = parsed?["expires_in"]?.Value<int?>();
                        // Example: expires_in 86400 gives now plus 86400 seconds. A missing, zero
                        // or negative expires_in falls back to now plus 24 hours.
                        TokenExpiresAt = (expiresIn.HasValue && expiresIn.Value > 0) ? DateTime.Now.AddSeconds(expiresIn.Value) : DateTime.Now.AddHours(24);
                    }
                    Console.WriteLine("[KisRest] 토큰 만료 일시: " + TokenExpiresAt);
                    LoginReturnCode = 0;
                    // A null return means success; any non-null return is an error text for the
                    // caller to show.
                    return null;
                }

                // 실패 시 KIS 오류 메시지 반환
                if (parsed != null)
                {
                    LoginReturnCode = -1;
                    // The first available field wins, in this order: error_description, msg1,
                    // error, then the placeholder text.
                    string errMsg = parsed["error_description"]?.ToString()
                                 ?? parsed["msg1"]?.ToString()
                                 ?? parsed["error"]?.ToString()
                                 ?? "(메시지 없음)";
                    Console.WriteLine("[KisRest] 로그인 실패 — " + errMsg);
                    return errMsg;
                }

                // Reached only when the body was not JSON; even a 200 response lands here and is
                // reported as "HTTP 200".
                LoginReturnCode = (int)res.StatusCode;
                return "HTTP " + LoginReturnCode + " 오류";
            }
            catch (Exception ex)
            {
                // Network failures and timeouts end here with -1, and the returned text carries
                // the exception message.
                LoginReturnCode = -1;
                Console.WriteLine("[KisRest] Login 예외: " + ex.Message);
                return "연결 오류: " + ex.Message;
            }
        }

        // ================================================================
        // WebSocket / 체결통보용 approval_key 발급
        // ================================================================
        public async Task<string> GetApprovalKey()
        {
            // The secret goes under "secretkey", not "appsecret" as in Login. AppKey and AppSecret
            // must already be set by Login.
            var body = new JObject
            {
                ["grant_type"] = "client_credentials",
                ["appkey"] = AppKey,
                ["secretkey"] = AppSecret
            };

            var req = new HttpRequestMessage(HttpMethod.Post, BASE_URL + "/oauth2/Approval")
            {
                Content = new StringContent(body.ToString(), Encoding.UTF8, "application/json")
            };

            try
            {
                var res = await _http.SendAsync(req);
                var json = await res.Content.ReadAsStringAsync();
                Console.WriteLine("[KisRest] GetApprovalKey HTTP " + (int)res.StatusCode);
                // This call is not throttled. A non-JSON body throws into the catch block, which
                // returns an empty string without changing ApprovalKey.
                var parsed = JObject.Parse(json);
                ApprovalKey = parsed["approval_key"]?.ToString() ?? "";
                return ApprovalKey;
            }
            catch (Exception ex)
            {
                Console.WriteLine("[KisRest] ApprovalKey 오류: " + ex.Message);
                return "";
            }
        }

        // ================================================================
        // 공통 헤더 생성
        // ================================================================
        private HttpRequestMessage BuildRequest(HttpMethod method, string path, string trId, JObject body = null, string query = null)
        {
            // The query string is appended raw, so callers must pass it already encoded, as Query
            // produces it.
            string url = BASE_URL + path + (string.IsNullOrEmpty(query) ? "" : "?" + query);
            var req = new HttpRequestMessage(method, url);

            // TryAddWithoutValidation lets the custom and empty header values through
            // header-format validation. The bearer value is whatever AccessToken holds at build
            // time.
            req.Headers.TryAddWithoutValidation("authorization", "Bearer " + AccessToken);
            req.Headers.TryAddWithoutValidation("appkey", AppKey);
            req.Headers.TryAddWithoutValidation("appsecret", AppSecret);
            req.Headers.TryAddWithoutValidation("tr_id", trId);
            // The customer type is always "P".
            req.Headers.TryAddWithoutValidation("custtype", "P");      // 법인: "B"
            req.Headers.TryAddWithoutValidation("tr_cont", "");      // 지속 조회: 공백

            // GET callers pass a null body, so those requests carry no content.
            if (body != null)
                req.Content = new StringContent(body.ToString(Formatting.None), Encoding.UTF8, "application/json");

            return req;
        }

        /// <summary>쿼리스트링 생성 (URL 인코딩 적용)</summary>
        private static string Query(params string[] kv)
        {
            var sb = new StringBuilder();
            // Reads arguments as key/value pairs; the i + 1 bound drops an unpaired trailing key.
            // For example, Query("A", "x y", "B", null) gives "A=x%20y&B=".
            for (int i = 0; i + 1 < kv.Length; i += 2)
            {
                if (sb.Length > 0) sb.Append('&');
                sb.Append(Uri.EscapeDataString(kv[i])).Append('=').Append(Uri.EscapeDataString(kv[i + 1] ?? ""));
            }
            return sb.ToString();
        }

        // ================================================================
        // Rate limiter
        // ================================================================
        private static async Task ThrottleAsync()
        {
            int waitMs;
            lock (_throttleLock)
            {
                DateTime now = DateTime.UtcNow;
                // The slot is the later of now and the reserved time. Two calls at the same
                // instant t get slots t and t+1000 ms: the first waits 0, the second waits 1000
                // ms, and the next free slot becomes t+2000 ms.
                DateTime slot = _nextCallUtc < now ? now : _nextCallUtc;
                // The cast truncates fractional milliseconds. The wait happens outside the lock,
                // so other callers can reserve their slots meanwhile.
                waitMs = (int)(slot - now).TotalMilliseconds;
                _nextCallUtc = slot.AddMilliseconds(MIN_CALL_INTERVAL_MS);
            }
            if (waitMs > 0)
                await Task.Delay(waitMs);
        }

        // ================================================================
        // 잔고 조회 : TR-ID TTTS3012R (해외주식 잔고 조회)
        // ================================================================
        public Task<string> GetAccountNumber()
        {
            // Makes no network call and returns AccountNo, or an empty string when it is null.
            return Task.FromResult(AccountNo ?? "");
        }

        public async Task<OverseasBalanceResponse> GetAccountBalance(string exchange = "NASD")
        {
            await ThrottleAsync();
            string cano, prdt;
            SplitAccount(out cano, out prdt);
            // A null or empty exchange becomes "NASD"; any other value is sent unchanged.
            string excgNorm = string.IsNullOrEmpty(exchange) ? "NASD" : exchange;
            // The continuation fields are sent empty, and no follow-up request is made, so the
            // result holds only what this single response contains.
            string query = Query(
                "CANO", cano,
                "ACNT_PRDT_CD", prdt,
                "OVRS_EXCG_CD", excgNorm,
                "TR_CRCY_CD", "USD",
                "CTX_AREA_FK200", "",
                "CTX_AREA_NK200", ""
            );
            var req = BuildRequest(HttpMethod.Get, "/uapi/overseas-stock/v1/trading/inquire-balance", "TTTS3012R", null, query);
            try
            {
                var res = await _http.SendAsync(req);
                var json = await res.Content.ReadAsStringAsync();
                Console.WriteLine("[KisRest] GetAccountBalance HTTP " + (int)res.StatusCode + ": " + json);
                LastRawJson = json;
                // Unlike the other queries, this one returns null on a non-success status or an
                // exception, so callers must check for null. A JSON "null" body deserializes to
                // null and is replaced by an empty response.
                if (!res.IsSuccessStatusCode) return null;
                return JsonConvert.DeserializeObject<OverseasBalanceResponse>(json) ?? new OverseasBalanceResponse();
            }
            catch (Exception ex)
            {
                Console.WriteLine("[KisRest] GetAccountBalance 오류: " + ex.Message);
                return null;
            }
        }

        // ================================================================
        // 미체결 내역 조회 : TR-ID TTTS3018R
        // ================================================================
        public async Task<OverseasNccsResponse> GetUnfilledOrders(string exchange = "NASD")
        {
            // Throttles, splits the account and defaults the exchange exactly as GetAccountBalance
            // does.
            await ThrottleAsync();
            string cano, prdt;
            SplitAccount(out cano, out prdt);
            string excgNorm = string.IsNullOrEmpty(exchange) ? "NASD" : exchange;

            string query = Query(
                "CANO",            cano,
                "ACNT_PRDT_CD",    prdt,
                "OVRS_EXCG_CD",    excgNorm,
                "SORT_SQN",        "DS",      // DS=정순
                "CTX_AREA_FK200",  "",
                "CTX_AREA_NK200",  ""
            );
            var req = BuildRequest(HttpMethod.Get,
                "/uapi/overseas-stock/v1/trading/inquire-nccs",
                "TTTS3018R", null, query);
            try
            {
                var res = await _http.SendAsync(req);
                var json = await res.Content.ReadAsStringAsync();
                Console.WriteLine("[KisRest] GetUnfilledOrders HTTP " + (int)res.StatusCode + ": " + json);
                LastRawJson = json;
                // Failures return an empty response object, so a failed call looks like "no
                // unfilled orders" unless the caller inspects LastRawJson.
                if (!res.IsSuccessStatusCode) return new OverseasNccsResponse();
                return JsonConvert.DeserializeObject<OverseasNccsResponse>(json) ?? new OverseasNccsResponse();
            }
            catch (Exception ex)
            {
                Console.WriteLine("[KisRest] GetUnfilledOrders 오류: " + ex.Message);
                return new OverseasNccsResponse();
            }
        }

        // ================================================================
        // 당일 체결내역 조회 : TR-ID TTTS3035R
        // ================================================================
        public async Task<OverseasCcnlResponse> GetTodayCcnl()
        {
            await ThrottleAsync();
            string cano, prdt;
            SplitAccount(out cano, out prdt);
            // The date comes from the local clock and is used as both start and end, so only
            // orders on the machine's current date are queried; for example, 20250101 to 20250101.
            string today = DateTime.Now.ToString("yyyyMMdd");
            string query = Query(
                "CANO",           cano,
                "ACNT_PRDT_CD",   prdt,
                "PDNO",           "%",              // 전체 종목
                "ORD_STRT_DT",    today,
                "ORD_END_DT",     today,
                "SLL_BUY_DVSN",   "00",             // 매수/매도 전체
                "CCLD_NCCS_DVSN", "01",             // "01": 체결만
                "OVRS_EXCG_CD",   "%",              // 전체 거래소
                "SORT_SQN",       "DS",             // 정순
                "ORD_DT",         "",
                "ORD_GNO_BRNO",   "",
                "ODNO",           "",
                "CTX_AREA_NK200", "",
                "CTX_AREA_FK200", ""
            );
            // Uses the same headers as every other call; only the path and tr_id differ.
            var req = BuildRequest(HttpMethod.Get,
                "/uapi/overseas-stock/v1/trading/inquire-ccnl",
                "TTTS3035R", null, query);
            try
            {
                var res = await _http.SendAsync(req);
                var json = await res.Content.ReadAsStringAsync();
                Console.WriteLine("[KisRest] GetTodayCcnl HTTP " + (int)res.StatusCode + ": " + json);
                LastRawJson = json;
                if (!res.IsSuccessStatusCode) return new OverseasCcnlResponse();
                return JsonConvert.DeserializeObject<OverseasCcnlResponse>(json) ?? new OverseasCcnlResponse();
            }
            catch (Exception ex)
            {
                Console.WriteLine("[KisRest] GetTodayCcnl 오류: " + ex.Message);
                return new OverseasCcnlResponse();
            }
        }

        // ================================================================
        // 외화 잔고 조회 : TR-ID CTRP6504R (해외주식 체결기준현재잔고)
        // query: CANO=계좌번호, ACNT_PRDT_CD=계좌상품코드, WCRC_FRCR_DVSN_CD="02" (외화), NATN_CD="840", TR_MKET_CD="00" (미국)
        // ================================================================
        public async Task<OverseasPresentBalanceResponse> GetPresentBalance()
        {
            await ThrottleAsync();
            string cano, prdt;
            SplitAccount(out cano, out prdt);

            // Unlike the other queries, this one takes no exchange parameter; the market is fixed
            // by the constant fields below.
            string query = Query(
                "CANO",              cano,
                "ACNT_PRDT_CD",      prdt,
                "WCRC_FRCR_DVSN_CD", "02",   // 02=외화, 01=원화
                "NATN_CD",           "840",
                "TR_MKET_CD",        "00",
                "INQR_DVSN_CD",      "00"
            );
            var req = BuildRequest(HttpMethod.Get,
                "/uapi/overseas-stock/v1/trading/inquire-present-balance",
                "CTRP6504R", null, query);
            try
            {
                var res = await _http.SendAsync(req);
                var json = await res.Content.ReadAsStringAsync();
                Console.WriteLine("[KisRest] GetPresentBalance HTTP " + (int)res.StatusCode + ": " + json);
                LastRawJson = json;
                // As with the other queries except GetAccountBalance, any failure yields an empty
                // response object rather than null.
                if (!res.IsSuccessStatusCode) return new OverseasPresentBalanceResponse();
                return JsonConvert.DeserializeObject<OverseasPresentBalanceResponse>(json) ?? new OverseasPresentBalanceResponse();
            }
            catch (Exception ex)
            {
                Console.WriteLine("[KisRest] GetPresentBalance 오류: " + ex.Message);
                return new OverseasPresentBalanceResponse();
            }
        }

        // ================================================================
        // 주문제출 (매수 / 매도)
        // TR-ID: 미국매수=TTTT1002U  미국매도=TTTT1006U
        // ================================================================
        public async Task<string> SendOrder(int orderType, string stockCode, string exchange, int qty, decimal price, bool isMarket)
        {
            // Only orderType 1 or 5 counts as a buy; every other value, such as 2, sends a sell
            // with TTTT1006U.
            bool isBuy = (orderType == 1 || orderType == 5);
            string trId = isBuy ? "TTTT1002U" : "TTTT1006U";

            string cano, prdt;
            SplitAccount(out cano, out prdt);
            // The order body gets the converted exchange code, while the quote lookup below passes
            // the raw exchange, which GetStockPrice converts itself.
            string excg = ExchangeMap.ToOrderCode(exchange);    // KIS 코드

            // 단가 미지정(0 이하) 시 현재가 조회 후 단가로 사용
            if (price <= 0)
            {
                try
                {
                    // GetStockPrice throttles on its own, so this price lookup adds at least one
                    // throttle slot before the order. If the quote has no positive "last", price
                    // keeps the value the caller passed in.
                    var quote = await GetStockPrice(stockCode, exchange);
                    decimal cur = KV.Dec(quote["last"]?.ToString());
                    if (cur > 0) price = cur;
                }
                catch (Exception ex) { Console.WriteLine("[KisRest] 현재가 조회 실패: " + ex.Message); }
            }

            // The order division is always "00", whatever isMarket holds.
            string ordDvsn = "00";  // 지정가
            // The invariant culture keeps the decimal point as '.', so 123.45m becomes "123.45"
            // under any system locale.
            string unpr = price.ToString(CultureInfo.InvariantCulture);

            var body = new JObject
            {
                ["CANO"] = cano,
                ["ACNT_PRDT_CD"] = prdt,
                ["OVRS_EXCG_CD"] = excg,
                ["PDNO"] = stockCode,
                ["ORD_QTY"] = qty.ToString(),
                ["OVRS_ORD_UNPR"] = unpr,
                ["CTAC_TLNO"] = "",
                ["MGCO_APTM_ODNO"] = "",
                ["ORD_SVR_DVSN_CD"] = "0",
                ["ORD_DVSN"] = ordDvsn
            };

            // SLL_TYPE is added only to sell bodies.
            if (!isBuy)
                body["SLL_TYPE"] = "00";    // 매도구분: 일반매도

            string label = isBuy ? "매수" : "매도";
            Console.WriteLine(string.Format("[KisRest] {0} 주문 요청 → tr_id:{1} 거래소:{2} 종목:{3} 수량:{4} 단가:{5} body:{6}",
                label, trId, excg, stockCode, qty, unpr, body.ToString(Formatting.None)));

            // A factory is passed so that every retry builds a fresh HttpRequestMessage, because
            // one message cannot be sent twice; the same body JObject is reused. The result is the
            // ODNO string, possibly empty, or null on failure.
            return await SendOrderWithRetry(() => BuildRequest(HttpMethod.Post,
                "/uapi/overseas-stock/v1/trading/order", trId, body), label);
        }

        // ================================================================
        // 주문취소·정정 : TR-ID TTTT1004U
        // PDNO 필수, ORD_QTY 전체수량, CANO/ACNT_PRDT_CD
        // ================================================================
        public async Task<string> CancelOrder(string orgOrderNo, string stockCode, string exchange, int qty)
        {
            // This method does no throttling itself; each attempt is throttled inside
            // SendOrderRequest.
            string cano, prdt;
            SplitAccount(out cano, out prdt);
            string excg = ExchangeMap.ToOrderCode(exchange);    // KIS 코드

            // cancel: RVSE_CNCL_DVSN_CD 취소코드 = "02"
            var body = new JObject
            {
                ["CANO"] = cano,
                ["ACNT_PRDT_CD"] = prdt,
                ["OVRS_EXCG_CD"] = excg,
                ["PDNO"] = stockCode,           // 필수!
                ["ORGN_ODNO"] = orgOrderNo,

                ["RVSE_CNCL_DVSN_CD"] = "02",      // 취소코드=02
                ["ORD_QTY"] = qty.ToString(),    // "0" 금지 - 정상수량 필수 (전체수량)
                ["OVRS_ORD_UNPR"] = "0",
                ["MGCO_APTM_ODNO"] = "",
                ["ORD_SVR_DVSN_CD"] = "0"
            };

            Console.WriteLine(string.Format("[KisRest] 주문취소 요청 → 원주문:{0} 종목:{1} 수량:{2} body:{3}", orgOrderNo, stockCode, qty, body.ToString(Formatting.None)));

            // Any non-null result, including an empty ODNO, becomes "0", and failure stays null,
            // so callers get "0" rather than an order number.
            return await SendOrderWithRetry(() => BuildRequest(HttpMethod.Post,
                "/uapi/overseas-stock/v1/trading/order-rvsecncl",
                "TTTT1004U", body), "주문취소") != null ? "0" : null;
        }

        /// <summary>
        /// Builds the same body as CancelOrder but with code "01" and the new price, and returns
        /// the ODNO from the response instead of "0".
        /// </summary>
        public async Task<string> ReviseOrder(string orgOrderNo, string stockCode, string exchange, int qty, decimal newPrice)
        {
            string cano, prdt;
            SplitAccount(out cano, out prdt);
            string excg = ExchangeMap.ToOrderCode(exchange);    // KIS 코드

            // revise: RVSE_CNCL_DVSN_CD 정정코드 = "01"
            var body = new JObject
            {
                ["CANO"] = cano,
                ["ACNT_PRDT_CD"] = prdt,
                ["OVRS_EXCG_CD"] = excg,
                ["PDNO"] = stockCode,           // 필수!
                ["ORGN_ODNO"] = orgOrderNo,

                ["RVSE_CNCL_DVSN_CD"] = "01",      // 정정코드=01
                ["ORD_QTY"] = qty.ToString(),
                ["OVRS_ORD_UNPR"] = newPrice.ToString(CultureInfo.InvariantCulture),
                ["MGCO_APTM_ODNO"] = "",
                ["ORD_SVR_DVSN_CD"] = "0"
            };

            Console.WriteLine(string.Format("[KisRest] 주문정정 요청 → 원주문:{0} 종목:{1} 수량:{2} 단가:{3} body:{4}", orgOrderNo, stockCode, qty, newPrice, body.ToString(Formatting.None)));

            return await SendOrderWithRetry(() => BuildRequest(HttpMethod.Post,
                "/uapi/overseas-stock/v1/trading/order-rvsecncl",
                "TTTT1004U", body), "주문정정");
        }

        /// <summary>주문 요청을 EGW00201(유량초과) 시 700ms 간격으로 최대 3회 재시도</summary>
        private async Task<string> SendOrderWithRetry(Func<HttpRequestMessage> reqFactory, string label)
        {
            // Makes at most 3 requests in total. It stops at once on success or on any failure
            // code other than EGW00201. Three EGW00201 replies in a row cause 3 requests and 3
            // waits of 700 ms (the last wait comes just before the loop exits), then null.
            string ordNo = null;
            int attempt = 0;
            while (attempt < 3)
            {
                ordNo = await SendOrderRequest(reqFactory(), label);
                // Checks LastReturnCode, which the attempt just made has overwritten, so the
                // decision reflects only the latest response.
                if (ordNo != null || LastReturnCode != "EGW00201") break;
                Console.WriteLine(string.Format("[KisRest] {0} EGW00201 유량초과 — {1}회차 재시도 대기(700ms)", label, attempt + 1));
                await Task.Delay(700);
                attempt++;
            }
            return ordNo;
        }

        private async Task<string> SendOrderRequest(HttpRequestMessage req, string label)
        {
            // Each attempt, retries included, takes its own throttle slot, so retries are spaced
            // by at least 1000 ms plus the 700 ms delay.
            await ThrottleAsync();
            try
            {
                var res = await _http.SendAsync(req);
                var json = await res.Content.ReadAsStringAsync();
                // The raw body is saved before parsing, so it is available even when parsing
                // fails.
                LastRawJson = json;

                JObject parsed;
                // A body that is not JSON, such as an HTML error page, is recorded as code "PARSE"
                // and returns null.
                try { parsed = JObject.Parse(json); }
                catch
                {
                    Console.WriteLine(string.Format("[KisRest] {0} 실패 — HTTP {1} 파싱불가: {2}", label, (int)res.StatusCode, json));
                    LastReturnMsg = "응답 파싱 불가";
                    LastReturnCode = "PARSE";
                    return null;
                }

                // A missing rt_cd is treated as "-1", which counts as a failure.
                string rtCd = parsed["rt_cd"]?.ToString() ?? "-1";
                if (rtCd == "0")
                {
                    // A success without output.ODNO returns an empty string, which is still
                    // non-null and so counts as success for callers and for the retry loop.
                    string odno = parsed["output"]?["ODNO"]?.ToString() ?? "";
                    LastReturnMsg = parsed["msg1"]?.ToString() ?? "";
                    LastReturnCode = "";
                    Console.WriteLine(string.Format("[KisRest] {0} 성공 → ODNO:{1} 메시지:{2}", label, odno, LastReturnMsg));
                    return odno;
                }
                else
                {
                    LastReturnMsg = parsed["msg1"]?.ToString() ?? "";
                    // When msg_cd is absent, the rt_cd value becomes the return code.
                    LastReturnCode = parsed["msg_cd"]?.ToString() ?? rtCd;
                    Console.WriteLine(string.Format("[KisRest] {0} 실패 — HTTP:{1} rt_cd:{2} msg_cd:{3} msg1:{4}",
                        label, (int)res.StatusCode, rtCd, LastReturnCode, LastReturnMsg));
                    return null;
                }
            }
            catch (Exception ex)
            {
                // Transport errors and timeouts record "EXCEPTION" with the exception message.
                LastReturnMsg = ex.Message;
                LastReturnCode = "EXCEPTION";
                Console.WriteLine(string.Format("[KisRest] {0} 예외 — {1}", label, ex.Message));
                return null;
            }
        }

        // ================================================================
        // 해외주식 현재가 (시세 조회)
        // ================================================================
        public async Task<JObject> GetStockPrice(string stockCode, string exchange)
        {
            await ThrottleAsync();
            // The quote call uses ToPriceExcd, a separate conversion from the ToOrderCode used for
            // orders.
            string priceExcd = ExchangeMap.ToPriceExcd(exchange);
            string query = Query("AUTH", "", "EXCD", priceExcd, "SYMB", stockCode);
            var req = BuildRequest(HttpMethod.Get,
                "/uapi/overseas-price/v1/quotations/price",
                "HHDFS00000300", null, query);
            try
            {
                var res = await _http.SendAsync(req);
                var json = await res.Content.ReadAsStringAsync();
                Console.WriteLine("[KisRest] GetStockPrice HTTP " + (int)res.StatusCode + ": " + json);
                LastRawJson = json;
                if (!res.IsSuccessStatusCode) return new JObject();
                // Returns the "output" object, or an empty JObject when it is missing or not an
                // object. A JSON parse error is caught below and also yields an empty JObject, so
                // callers always get a non-null object.
                return JObject.Parse(json)["output"] as JObject ?? new JObject();
            }
            catch (Exception ex)
            {
                Console.WriteLine("[KisRest] GetStockPrice 오류: " + ex.Message);
                return new JObject();
            }
        }

        // ================================================================
        // 종목코드 -> 종목명 캐시
        // ================================================================
        private readonly Dictionary<string, string> _codeNameCache = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>(종목코드, 종목명) 으로 캐시 갱신</summary>
        public void SetCodeNameCache(string code, string name)
        {
            // Null or empty codes are ignored. Keys are case-insensitive, so "aapl" and "AAPL"
            // share one entry, and a later call overwrites the earlier name.
            if (string.IsNullOrEmpty(code)) return;
            _codeNameCache[code] = name;
        }

        /// <summary>캐시에 없으면 코드 자체 반환</summary>
        public string GetCachedCodeName(string code)
        {
            string c;
            // A null code is looked up as "", which can never be stored, so it returns null. An
            // entry stored with an empty or null name also falls back to the code.
            if (_codeNameCache.TryGetValue(code ?? "", out c) && !string.IsNullOrEmpty(c)) return c;
            return code;
        }

        /// <summary>
        /// 종목명 조회 -> 캐시에 있으면 반환, 없으면 종목코드 그대로 반환
        /// </summary>
        public async Task<string> GetStockName(string stockCode)
        {
            // Reads the same cache with the same fallback as GetCachedCodeName; no network lookup
            // is made.
            string c;
            if (_codeNameCache.TryGetValue(stockCode ?? "", out c) && !string.IsNullOrEmpty(c)) return c;

            // Only gives the method an await; the returned task has already completed.
            await Task.CompletedTask;
            return stockCode;
        }

        // ================================================================
        // 종목별 거래소 코드 캐시 (기본값 "NAS")
        // ================================================================
        private readonly Dictionary<string, string> _codeExchangeCache = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The exchange code is stored as given under a case-insensitive key; null or empty codes
        /// are ignored.
        /// </summary>
        public void SetCodeExchange(string code, string excd)
        {
            if (string.IsNullOrEmpty(code)) return;
            _codeExchangeCache[code] = excd;
        }

        public string GetCodeExchange(string code)
        {
            string e;
            // Unknown codes, and entries stored with an empty exchange, resolve to "NAS".
            if (!_codeExchangeCache.TryGetValue(code ?? "", out e) || string.IsNullOrEmpty(e)) return "NAS";
            return e;
        }
    }
}
