using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace MiviVel
{
    /// <summary>
    /// 망고트레이딩 중계서버 WebSocket 클라이언트 (Constants.RELAY_WS_URL). 모든 메시지는 JSON 텍스트 프레임.
    ///  - 접속전문 (클라이언트 → 서버, 접속 직후 1회): {"type":"CONNECT","approveKey":"&lt;인증키&gt;"}
    ///  - 서버 응답: {"type":"CONNECT_SUCCESS"} 접속 성공 / {"type":"NOT_VALID"} 인증키 무효 /
    ///              {"type":"DUPLICATE_LOGIN"} 같은 인증키로 이미 접속중 / {"type":"FORCE_DISCONNECT"} 강제 종료
    ///  - 트레이딩뷰 신호 (action "open" 매수 / "close" 매도): {"exchange":"NASDAQ","ticker":"AAPL","price":"190.5","action":"open","position":"long","timenow":"2024-01-01T14:30:00Z", ...}
    /// 받은 메시지는 종류와 상관없이 그대로 MainForm.Ws_OnMessageTradingView로 넘긴다 (UI 마샬링은 폼에서).
    /// </summary>
    public class MangoClient
    {
        private ClientWebSocket _socket;

        public bool IsConnected => _socket != null && _socket.State == WebSocketState.Open;

        /// <summary>접속 + 접속전문 송부 후 반환. 실패는 콘솔에만 남기고 IsConnected는 false.</summary>
        public async Task StartWebSocketClient(MainForm form, string approveKey)
        {
            var ws = new ClientWebSocket();
            try
            {
                await ws.ConnectAsync(new Uri(Constants.RELAY_WS_URL), CancellationToken.None);
                _socket = ws;
                string connect = new JObject { ["type"] = "CONNECT", ["approveKey"] = approveKey }.ToString(Formatting.None);
                await ws.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(connect)), WebSocketMessageType.Text, true, CancellationToken.None);
                Console.WriteLine("[Mango] 중계서버 접속, 접속전문 송부: " + Constants.RELAY_WS_URL);
                _ = Task.Run(() => ReadLoop(ws, form));
            }
            catch (Exception ex)
            {
                Console.WriteLine("[Mango] 중계서버 접속 실패: " + ex.Message);
                _socket = null;
                ws.Dispose();
            }
        }

        /// <summary>의도적 종료.</summary>
        public void Stop()
        {
            var ws = _socket;
            _socket = null;
            if (ws == null) return;
            // 종료 프레임 송신 후 끊음 (수신 루프도 함께 종료)
            ws.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None).ContinueWith(t => ws.Abort());
            Console.WriteLine("[Mango] 중계서버 접속 종료 (Stop)");
        }

        private async Task ReadLoop(ClientWebSocket ws, MainForm form)
        {
            var buf = new byte[8192];
            var frame = new MemoryStream();
            try
            {
                while (ws.State == WebSocketState.Open)
                {
                    var r = await ws.ReceiveAsync(new ArraySegment<byte>(buf), CancellationToken.None);
                    if (r.MessageType == WebSocketMessageType.Close) break;
                    frame.Write(buf, 0, r.Count);
                    if (!r.EndOfMessage) continue;
                    string text = Encoding.UTF8.GetString(frame.ToArray());
                    frame.SetLength(0);
                    form.Ws_OnMessageTradingView(text);
                }
            }
            catch (Exception ex)
            {
                if (ws == _socket) Console.WriteLine("[Mango] 수신 오류: " + ex.Message);
            }
            ws.Dispose();
            if (ws != _socket) return; // Stop()으로 종료한 소켓
            _socket = null;
            Console.WriteLine("[Mango] 중계서버 연결 끊김");
        }
    }
}
