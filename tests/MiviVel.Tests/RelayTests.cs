/*
 * Covers the relay websocket that carries webhook signals into automatic trading. The tests start
 * and stop it, refuse a start without login, turn signals into orders, reject malformed signals,
 * handle a forced close, a duplicate connection and auto-start. The helpers post signals to the
 * webhook path, read the relay listing and order list from the test server, and put an app into
 * trading by logging in, enabling automatic buying and selling across the whole day and pressing
 * start. The approval key returned by login identifies the app both in the relay listing and in
 * the webhook URL.
 */
using System;
using System.Linq;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MiviVel.Tests
{
    /// <summary>
    /// The "ui" collection keeps these tests from running in parallel with the other classes in it.
    /// </summary>
    [Collection("ui")]
    public class RelayTests
    {
        /// <summary>
        /// A plain substring test on the listing, so any occurrence of the key counts as connected.
        /// </summary>
        static bool RelayHas(string key) => Ui.Get("/stub/relay").Contains(key);
        static string Mango(App app) => Ui.Run(() => app.Field<ToolStripStatusLabel>("mangoStatusLabel").Text);

        /// <summary>Posts a webhook signal and returns its body.</summary>
        static string Signal(string key, string exchange, string ticker, string price, string action)
        {
            // position is long for open and flat otherwise, and timenow in round-trip "o" format
            // makes each call's body differ; only reposting the same body repeats a signal
            // exactly.
            string body = new JObject { ["exchange"] = exchange, ["ticker"] = ticker, ["price"] = price, ["action"] = action,
                ["position"] = action == "open" ? "long" : "flat", ["timenow"] = DateTime.UtcNow.ToString("o") }.ToString();
            Ui.Post("/relay/webhook/" + key, body);
            return body;
        }

        /// <summary>
        /// Keeps only the orders for the given code, in the order the state lists them.
        /// </summary>
        static JArray Orders(string code) => new JArray(JObject.Parse(Ui.Get("/stub/state"))["orders"].Where(o => (string)o["code"] == code));

        /// <summary>Login, automatic buy and sell on all day, account read, 자동매매 시작.</summary>
        static string Trade(App app)
        {
            string key = app.Login();
            Ui.Run(() =>
            {
                app.Field<CheckBox>("autoBuyCheckBox").Checked = true;
                app.Field<CheckBox>("autoSellCheckBox").Checked = true;
                // A window from 00:00 to 23:59 lets the buy-time check accept a signal at whatever
                // hour the test runs.
                app.Field<DateTimePicker>("buyTimePicker1").Value = new DateTime(2010, 1, 1, 0, 0, 0);
                app.Field<DateTimePicker>("buyTimePicker2").Value = new DateTime(2010, 1, 1, 23, 59, 0);
            });
            // the once amount (1,000) is shown when the account has been read
            Assert.True(Ui.WaitFor(() => app.Field<Label>("onceAmountLabel").Text == "1,000"));
            app.Click("startButton");
            // The start click must already have set isTrading by the time it returns.
            Assert.True(Ui.Run(() => app.Field<bool>("isTrading")));
            return key;
        }

        [Fact]
        public void StartStop_OpensAndClosesRelay()
        {
            using (var app = new App())
            {
                string key = app.Login();
                app.Click("startButton");
                Assert.True(Ui.Run(() => app.Field<bool>("isTrading") && app.Field<Button>("stopButton").Enabled));
                // Connected means both things at once: the label reads 망고 연결됨 and the relay lists
                // the key.
                Assert.True(Ui.WaitFor(() => Mango(app) == "망고 연결됨") && RelayHas(key), app.Log);
                app.Click("stopButton");
                Assert.True(app.LogSays("자동매매가 중지되었습니다."), app.Log);
                // Stopping has to take the key off the relay and reset the label and buttons, not
                // only write the stop to the log.
                Assert.True(Ui.WaitFor(() => !RelayHas(key)), Ui.Get("/stub/relay"));
                Assert.Equal("망고 미연결", Mango(app));
                Assert.True(Ui.Run(() => app.Field<Button>("startButton").Enabled && !app.Field<Button>("stopButton").Enabled));
                // a new start connects again
                app.Click("startButton");
                // A second start with the same key must reconnect, so stop leaves nothing behind
                // that blocks a new connection.
                Assert.True(Ui.WaitFor(() => RelayHas(key) && Mango(app) == "망고 연결됨"), app.Log);
            }
        }

        [Fact]
        public void Start_NotLoggedIn_AsksForLogin()
        {
            using (var app = new App())
            {
                app.PassLicence();
                app.Click("startButton");
                // With only the licence passed and no broker login, start is refused with a dialog
                // and isTrading stays false.
                Assert.True(Ui.WaitFor(() => Ui.DialogSaid("먼저 한국투자증권에 로그인")), string.Join("|", Ui.Dialogs));
                Assert.False(app.Field<bool>("isTrading"));
            }
        }

        [Fact]
        public void Signal_OpenBuysByRules_CloseSellsSellable()
        {
            using (var app = new App())
            {
                // A fresh chat id per run lets the chat check below match only messages sent by
                // this test.
                string chatId = Guid.NewGuid().ToString("N");
                Ui.Run(() =>
                {
                    app.Field<CheckBox>("telegramCheckBox").Checked = true;
                    app.Field<TextBox>("telegramTokenTextBox").Text = "123:abc";
                    app.Field<TextBox>("telegramChatIdTextBox").Text = chatId;
                    app.Field<CheckBox>("tradingviewCheckBox").Checked = true;   // held tickers buy again
                });
                string key = Trade(app);
                Signal(key, "NASDAQ", "TSLA", "250", "open");
                // Each received signal first gets a row in the signal grid, before any order is
                // placed.
                Assert.True(Ui.WaitFor(() => app.Grid("tradingViewGridView").RowCount == 1), app.Log);
                // The tickername column is filled from the ticker, so the grid shows a name the
                // signal itself never carried.
                Assert.Equal(new object[] { "NASDAQ", "TSLA", "테슬라", "250", "open" }, Ui.Run(() =>
                    new[] { "exchange", "ticker", "tickername", "price", "action" }.Select(c => app.Grid("tradingViewGridView")["tradingview_" + c, 0].Value).ToArray()));
                Assert.True(app.LogSays("[구분]트레이딩뷰 신호수신"), app.Log);
                // once amount 1,000 at 250 → 4 shares
                Assert.True(Ui.WaitFor(() => Orders("TSLA").Count == 1), app.Log);
                // The buy is placed at the signal price 250 for 1,000 / 250 = 4 shares.
                var buy = Orders("TSLA")[0];
                Assert.Equal(new object[] { "buy", 4, 250m }, new object[] { (string)buy["side"], (int)buy["qty"], (decimal)buy["price"] });
                // The chat message lists the receive tag, exchange and code on separate lines
                // after the notice enabled above.
                Assert.True(Ui.WaitFor(() => JArray.Parse(Ui.Get("/stub/chat")).Any(c => (string)c["chat_id"] == chatId && ((string)c["text"]).Contains("트레이딩뷰 신호수신\n[거래소]NASDAQ\n[종목코드]TSLA"))), Ui.Get("/stub/chat"));
                // close sells the whole sellable quantity (AAPL 10)
                Signal(key, "NASDAQ", "AAPL", "190", "close");
                Assert.True(Ui.WaitFor(() => Orders("AAPL").Count == 1), app.Log);
                var sell = Orders("AAPL")[0];
                // A close ignores the once amount and sells the full 10 sellable AAPL shares at
                // the signal price 190.
                Assert.Equal(new object[] { "sell", 10, 190m }, new object[] { (string)sell["side"], (int)sell["qty"], (decimal)sell["price"] });
                // the exchange's daily suffix is dropped: SPY is ordered at AMEX (1,000 at 500 → 2)
                Signal(key, "AMEX_DLY", "SPY", "500", "open");
                Assert.True(Ui.WaitFor(() => Orders("SPY").Count == 1), app.Log);
                // the same signal delivered twice orders once (KO held: 1,000 at 60 → 16)
                string ko = Signal(key, "NYSE", "KO", "60", "open");
                // 1,000 / 60 is 16.67, and the quantity is rounded down to 16 whole shares.
                Assert.True(Ui.WaitFor(() => Orders("KO").Count == 1), app.Log);
                // Reposting the exact body, with the same timenow, is what the app treats as an
                // already handled signal.
                Ui.Post("/relay/webhook/" + key, ko);
                Assert.True(app.LogSays("이미 처리된 신호입니다."), app.Log);
                // Single() also fails if the repeat had placed a second KO order, so this line
                // checks the quantity and the count together.
                Assert.Equal(16, (int)Orders("KO").Single()["qty"]);
            }
        }

        /// <summary>
        /// Each case fails a different check: an exchange outside the supported list, a price that
        /// is not a number, and an action other than open or close.
        /// </summary>
        [Theory]
        [InlineData("KRX", "250", "open", "지원하지 않는 거래소입니다: KRX")]
        [InlineData("NASDAQ", "abc", "open", "주문가격(price) 값이 정확하지 않습니다")]
        [InlineData("NASDAQ", "250", "hold", "주문구분(action) 값이 정확하지 않습니다")]
        public void Signal_Refused_IsLoggedAndNotOrdered(string exchange, string price, string action, string said)
        {
            using (var app = new App())
            {
                string key = Trade(app);
                Signal(key, exchange, "TSLA", price, action);
                Assert.True(app.LogSays(said), app.Log);
                // A refused signal still gets its grid row, so the refusal happens after the row
                // is added.
                Assert.Equal(1, Ui.Run(() => app.Grid("tradingViewGridView").RowCount));
                // This is a negative wait: the test expects no TSLA order to appear within it.
                Assert.False(Ui.WaitFor(() => Orders("TSLA").Count > 0, 2));
            }
        }

        [Fact]
        public void ForceDisconnect_StopsTrading()
        {
            using (var app = new App())
            {
                string key = Trade(app);
                // The server closes this key's relay socket from its own side.
                Ui.Post("/stub/relay/force-disconnect/" + key, "");
                Assert.True(app.LogSays("망고트레이딩 웹소켓이 강제 종료되었습니다."), app.Log);
                Assert.True(Ui.WaitFor(() => !app.Field<bool>("isTrading") && app.Field<Button>("startButton").Enabled));
                Assert.Equal("망고 강제종료", Mango(app));
                // After a forced close, automatic reconnection is switched off along with trading.
                Assert.False(Common.openApi.AutoReconnectEnabled);
            }
        }

        [Fact]
        public void DuplicateLogin_LocksButtonsAndSays()
        {
            using (var app = new App())
            using (var other = new ClientWebSocket())
            {
                // PassLicence returns the key without a broker login; a second socket then claims
                // the key first by sending the CONNECT message with it.
                string key = app.PassLicence();
                other.ConnectAsync(new Uri(Constants.RELAY_WS_URL), CancellationToken.None).Wait(5000);
                var hello = Encoding.UTF8.GetBytes("{\"type\":\"CONNECT\",\"approveKey\":\"" + key + "\"}");
                other.SendAsync(new ArraySegment<byte>(hello), WebSocketMessageType.Text, true, CancellationToken.None).Wait(5000);
                Assert.True(Ui.WaitFor(() => RelayHas(key)));
                app.Click("loginButton");
                // Login then finds the key already in use on the relay and says so in a dialog.
                Assert.True(Ui.WaitFor(() => Ui.DialogSaid("이미 다른 프로그램에서 접속중")), string.Join("|", Ui.Dialogs) + app.Log);
                // All five trading buttons, login included, end up disabled.
                Assert.True(Ui.Run(() => new[] { "loginButton", "requestButton", "startButton", "stopButton", "allSellStockButton" }.All(b => !app.Field<Button>(b).Enabled)));
                Assert.False(Common.isLogin);
            }
        }

        [Fact]
        public void AutoStart_LogsInThenStartsTrading()
        {
            using (var app = new App())
            {
                // Auto-start has to be on before the login path below runs, so that the login
                // itself goes on to start trading.
                Ui.Run(() => app.Field<CheckBox>("autoStartCheckBox").Checked = true);
                string key = app.PassLicence();
                // what an accepting licence reply does with 자동시작 on and no login yet
                app.Call("loginExchange");
                Assert.True(app.LogSays("한투 계좌에 로그인되었습니다."), app.Log);
                Assert.True(Ui.WaitFor(() => app.Field<bool>("isTrading") && app.Field<Button>("stopButton").Enabled), app.Log);
                // Starting through auto-start also leaves automatic reconnection enabled.
                Assert.True(Common.openApi.AutoReconnectEnabled);
                Assert.True(RelayHas(key));
            }
        }
    }
}
