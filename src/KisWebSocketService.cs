/*
 * Keeps one WebSocket to the KIS real-time server: ConnectAsync opens it and runs ReadLoop on a
 * pool task, which joins fragmented frames and passes each whole message to OnMessage.
 * Pipe-delimited data messages are split into records and raised as price or order-notify events;
 * JSON messages are either PINGPONG frames, echoed back, or subscription replies whose key and iv
 * are stored per TR. Sends are serialized by one semaphore and skipped while no socket is open.
 * The HTS ID and price keys are remembered so ResubscribeAllAsync can replay them, and encrypted
 * data for a TR needs that TR's reply first.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.WebSockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace MiviVel
{
    /// <summary>WebSocket 연결 상태 통보 (연결 / 오류 / 끊김)</summary>
    public class WsConnectionStatusArgs : EventArgs
    {
        public bool IsConnected { get; set; }
        public bool IsError { get; set; }
        public string Message { get; set; }
    }

    /// <summary>
    /// KIS Open API 실시간 WebSocket 서비스
    /// 해외주식 실시간체결가(HDFSCNT0) / 해외주식 체결통보(H0GSCNI0) 구독, PINGPONG 응답.
    /// 이벤트는 수신 스레드에서 발생 → UI 스레드 마샬링은 받는 쪽(어댑터/폼)에서 처리.
    /// </summary>
    public class KisWebSocketService
    {
        private const string TR_PRICE = "HDFSCNT0";   // 해외주식 실시간체결가
        private const string TR_NOTIFY = "H0GSCNI0";  // 해외주식 체결통보

        /// <summary>
        /// Set only after a successful connect, and cleared by Disconnect or by the ending ReadLoop
        /// of the current socket.
        /// </summary>
        private ClientWebSocket _socket;
        /// <summary>ClientWebSocket은 동시 송신 불가 → 한 번에 한 프레임씩</summary>
        private readonly SemaphoreSlim _sendLock = new SemaphoreSlim(1, 1);
        private string _approvalKey = "";
        private string _htsId;
        /// <summary>구독중인 체결가 tr_key (재접속 시 재구독용)</summary>
        private readonly HashSet<string> _priceKeys = new HashSet<string>();
        /// <summary>TR별 복호화 key/iv (구독 응답 output.key / output.iv)</summary>
        private readonly Dictionary<string, string[]> _aes = new Dictionary<string, string[]>();

        public bool IsConnected => _socket != null && _socket.State == WebSocketState.Open;

        public event EventHandler<WsConnectionStatusArgs> OnConnectionStatus;
        /// <summary>
        /// Raised only when the socket that ended is still current, so Disconnect and replaced
        /// sockets stay silent.
        /// </summary>
        public event EventHandler<string> OnDisconnected;
        public event EventHandler<WsRealPriceData> OnReceiveRealPrice;
        public event EventHandler<WsOrderNotifyData> OnReceiveOrderNotify;

        // ---- 접속 ----
        public async Task<bool> ConnectAsync(string approvalKey)
        {
            if (string.IsNullOrEmpty(approvalKey))
            {
                Console.WriteLine("[KisWs] approval_key 없음 — 접속 불가");
                return false;
            }
            _approvalKey = approvalKey;
            // The socket is stored in _socket only after ConnectAsync succeeds, so a failed
            // attempt leaves the field unchanged.
            var ws = new ClientWebSocket();
            try
            {
                await ws.ConnectAsync(new Uri(Constants.KIS_WS_URL), CancellationToken.None);
            }
            catch (Exception ex)
            {
                ws.Dispose();
                Console.WriteLine("[KisWs] 접속 실패: " + ex.Message);
                OnConnectionStatus?.Invoke(this, new WsConnectionStatusArgs { IsError = true, Message = "WebSocket 접속 실패: " + ex.Message });
                return false;
            }
            _socket = ws;
            // ReadLoop gets this socket, not the field, so on exit it can tell whether it is still
            // current.
            _ = Task.Run(() => ReadLoop(ws));
            Console.WriteLine("[KisWs] 접속 성공: " + Constants.KIS_WS_URL);
            OnConnectionStatus?.Invoke(this, new WsConnectionStatusArgs { IsConnected = true, Message = "WebSocket 접속 성공" });
            return true;
        }

        /// <summary>의도적 종료. 소켓을 먼저 떼어내므로 수신 루프가 끝나도 OnDisconnected는 발생하지 않음.</summary>
        public void Disconnect()
        {
            // Clearing the field first makes a second call a no-op; Abort runs after the close
            // task whether or not the close frame was sent.
            var ws = _socket;
            _socket = null;
            if (ws == null) return;
            // 종료 프레임 송신 후 끊음 (수신 루프도 함께 종료)
            ws.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None).ContinueWith(t => ws.Abort());
            Console.WriteLine("[KisWs] 접속 종료 (Disconnect)");
        }

        // ---- 구독 ----
        public Task SubscribeOrderNotify(string htsId)
        {
            // The ID is kept even if the send is skipped, so ResubscribeAllAsync still registers
            // it later.
            _htsId = htsId;
            Console.WriteLine("[KisWs] 체결통보 구독: " + htsId);
            return Subscribe(TR_NOTIFY, htsId);
        }

        /// <summary>이미 구독한 종목은 건너뜀.</summary>
        public Task SubscribeRealPrice(string code, string excd)
        {
            string key = ExchangeMap.ToRtKeyPrefix(excd) + code;
            // The key is recorded before sending, so a call made while disconnected is replayed by
            // the next resubscribe; a duplicate key returns without sending.
            lock (_priceKeys)
                if (!_priceKeys.Add(key)) return Task.CompletedTask;
            Console.WriteLine("[KisWs] 실시간체결가 구독: " + key);
            return Subscribe(TR_PRICE, key);
        }

        public void SubscribeRealPriceList(List<KeyValuePair<string, string>> codes)
        {
            // Sends start without awaiting; the semaphore in SendAsync still puts frames out one
            // at a time.
            foreach (var c in codes) _ = SubscribeRealPrice(c.Key, c.Value);
        }

        /// <summary>새 연결에서 체결통보 + 체결가 구독 전체를 다시 등록.</summary>
        public async Task ResubscribeAllAsync()
        {
            if (!string.IsNullOrEmpty(_htsId)) await Subscribe(TR_NOTIFY, _htsId);
            string[] keys;
            // The set is copied under the lock and sent outside it, since await cannot appear
            // inside a lock.
            lock (_priceKeys) keys = _priceKeys.ToArray();
            foreach (string k in keys) await Subscribe(TR_PRICE, k);
            Console.WriteLine("[KisWs] 재구독 완료: 체결가 " + keys.Length + "건");
        }

        private Task Subscribe(string trId, string trKey)
        {
            var msg = new JObject
            {
                ["header"] = new JObject { ["approval_key"] = _approvalKey, ["custtype"] = "P", ["tr_type"] = "1", ["content-type"] = "utf-8" },
                ["body"] = new JObject { ["input"] = new JObject { ["tr_id"] = trId, ["tr_key"] = trKey } }
            };
            return SendAsync(msg.ToString(Formatting.None));
        }

        private async Task SendAsync(string text)
        {
            // Reading the field once into a local keeps the state check and the send on the same
            // socket even if Disconnect clears the field meanwhile.
            var ws = _socket;
            if (ws == null || ws.State != WebSocketState.Open) return; // 미접속: 재접속 후 ResubscribeAllAsync로 복구
            await _sendLock.WaitAsync();
            // Failures are logged, not thrown, and the semaphore is released in finally so later
            // sends are not blocked.
            try
            {
                await ws.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(text)), WebSocketMessageType.Text, true, CancellationToken.None);
            }
            catch (Exception ex)
            {
                Console.WriteLine("[KisWs] 송신 실패: " + ex.Message);
            }
            finally
            {
                _sendLock.Release();
            }
        }

        // ---- 수신 ----
        private async Task ReadLoop(ClientWebSocket ws)
        {
            var buf = new byte[8192];
            var frame = new MemoryStream();
            string reason = "서버가 연결을 종료함";
            try
            {
                // The loop ends on a Close message, a non-Open state or an exception; only the
                // exception replaces the default reason.
                while (ws.State == WebSocketState.Open)
                {
                    var r = await ws.ReceiveAsync(new ArraySegment<byte>(buf), CancellationToken.None);
                    if (r.MessageType == WebSocketMessageType.Close) break;
                    frame.Write(buf, 0, r.Count);
                    if (!r.EndOfMessage) continue; // 여러 조각으로 온 프레임은 끝까지 모음
                    string text = Encoding.UTF8.GetString(frame.ToArray());
                    frame.SetLength(0);
                    // A failure in one message is logged with its text and the loop continues.
                    try { await OnMessage(text); }
                    catch (Exception ex) { Console.WriteLine("[KisWs] 수신 처리 오류: " + ex.Message + " / " + text); }
                }
            }
            catch (Exception ex)
            {
                reason = ex.Message;
            }
            ws.Dispose();
            if (ws != _socket) return; // Disconnect() 또는 새 연결로 교체된 소켓
            // Clearing the field before raising events makes IsConnected false inside the
            // handlers.
            _socket = null;
            Console.WriteLine("[KisWs] 연결 끊김: " + reason);
            OnConnectionStatus?.Invoke(this, new WsConnectionStatusArgs { Message = "WebSocket 연결 끊김: " + reason });
            OnDisconnected?.Invoke(this, reason);
        }

        private async Task OnMessage(string text)
        {
            // 데이터: <enc>|<TR>|<건수>|<데이터(^ 구분)>
            if (text.StartsWith("0|") || text.StartsWith("1|"))
            {
                // The limit of 4 keeps any '|' inside the data part in p[3].
                string[] p = text.Split(new[] { '|' }, 4);
                // Decryption looks up the key stored under the TR ID in p[1]; with no entry the
                // lookup throws and ReadLoop logs the message.
                string data = p[0] == "1" ? Decrypt(p[1], p[3]) : p[3];
                string[] f = data.Split('^');
                // Count is at least 1, so the division below never divides by zero.
                int count = Math.Max(1, KV.I(p[2]));
                int size = f.Length / count; // 여러 건이면 필드가 이어서 옴 → 건수로 나눔
                for (int i = 0; i < count; i++)
                {
                    // For example, 2 records of 26 fields give 52 fields and size 26: record 0
                    // takes fields 0–25, record 1 fields 26–51.
                    string[] r = f.Skip(i * size).Take(size).ToArray();
                    if (p[1] == TR_PRICE) OnReceiveRealPrice?.Invoke(this, ToRealPrice(r));
                    else if (p[1] == TR_NOTIFY) OnReceiveOrderNotify?.Invoke(this, ToOrderNotify(r));
                }
                return;
            }

            // Other messages are parsed as JSON; a parse failure is caught and logged by ReadLoop.
            var jo = JObject.Parse(text);
            string trId = (string)jo["header"]?["tr_id"];
            if (trId == "PINGPONG")
            {
                await SendAsync(text); // 받은 그대로 돌려보냄
                return;
            }
            var body = jo["body"];
            if (body == null) return;
            string msg1 = (string)body["msg1"];
            // Any rt_cd other than 0 is reported as an error status carrying msg1.
            if ((string)body["rt_cd"] == "0")
            {
                var output = body["output"] as JObject;
                // The key and iv are stored only when output has a key, and a later reply for the
                // same TR overwrites them.
                if (output?["key"] != null)
                    _aes[trId] = new[] { (string)output["key"], (string)output["iv"] };
                Console.WriteLine("[KisWs] 구독 응답 [" + trId + "] " + msg1);
            }
            else
            {
                Console.WriteLine("[KisWs] 구독 거부 [" + trId + "] " + body["msg_cd"] + " " + msg1);
                OnConnectionStatus?.Invoke(this, new WsConnectionStatusArgs { IsError = true, Message = "[" + trId + "] " + msg1 });
            }
        }

        /// <summary>AES-256-CBC(PKCS7) 복호화. key/iv는 해당 TR 구독 응답값(UTF-8).</summary>
        private string Decrypt(string trId, string base64)
        {
            string[] k = _aes[trId];
            using (var aes = Aes.Create())
            {
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;
                // Key and IV are the UTF-8 bytes of the reply strings, so their lengths must be
                // sizes Aes accepts or these setters throw.
                aes.Key = Encoding.UTF8.GetBytes(k[0]);
                aes.IV = Encoding.UTF8.GetBytes(k[1]);
                byte[] cipher = Convert.FromBase64String(base64);
                using (var dec = aes.CreateDecryptor())
                    return Encoding.UTF8.GetString(dec.TransformFinalBlock(cipher, 0, cipher.Length));
            }
        }

        // HDFSCNT0: RSYM, SYMB, ZDIV, TYMD, XYMD, XHMS, KYMD, KHMS, OPEN, HIGH, LOW, LAST, SIGN, DIFF, RATE,
        //           PBID, PASK, VBID, VASK, EVOL, TVOL, TAMT, BIVL, ASVL, STRN, MTYP
        private static WsRealPriceData ToRealPrice(string[] r) => new WsRealPriceData
        {
            StockCode = r[1],
            시가 = KV.Dec(r[8]),
            고가 = KV.Dec(r[9]),
            저가 = KV.Dec(r[10]),
            현재가 = KV.Dec(r[11]),
            전일대비 = KV.Dec(r[13]),
            등락율 = KV.D(r[14]),
            거래량 = KV.L(r[20]),
            거래대금 = KV.Dec(r[21])
        };

        // H0GSCNI0: CUST_ID, ACNT_NO, ODER_NO, OODER_NO, SELN_BYOV_CLS, RCTF_CLS, ODER_KIND2, STCK_SHRN_ISCD,
        //           CNTG_QTY, CNTG_UNPR, STCK_CNTG_HOUR, RFUS_YN, CNTG_YN, ACPT_YN, BRNC_NO, ODER_QTY, ACNT_NAME,
        //           CNTG_ISNM, ...
        private static WsOrderNotifyData ToOrderNotify(string[] r)
        {
            // For any CNTG_YN other than 2, FillQty stays empty.
            bool fill = r[12] == "2"; // CNTG_YN 2 = 체결
            // BuySellType maps 01 to 1 and 02 to 2 and passes other codes through. OrderStatus
            // checks the fill first, then RFUS_YN 1, then ACPT_YN 1, 2 or 3, and otherwise shows
            // ACPT_YN as is; for example CNTG_YN 1, RFUS_YN 0 and ACPT_YN 2 give 확인.
            return new WsOrderNotifyData
            {
                Gubun = "0",
                AccNo = r[1],
                OrderNo = r[2],
                BuySellType = r[4] == "01" ? "1" : r[4] == "02" ? "2" : r[4], // 1 매도 / 2 매수
                StockCode = r[7].Trim(),
                StockName = r[17].Trim(),
                // 폼이 체결수량 == 주문수량을 문자열로 비교하므로 둘 다 숫자 문자열로 정규화
                OrderQty = KV.L(r[15]).ToString(),
                FillQty = fill ? KV.L(r[8]).ToString() : "",
                FillPrice = r[9].Trim(),
                OrderStatus = fill ? "체결" : r[11] == "1" ? "거부" : r[13] == "1" ? "접수" : r[13] == "2" ? "확인" : r[13] == "3" ? "취소" : r[13]
            };
        }
    }
}
