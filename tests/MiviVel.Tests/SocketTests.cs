/*
 * Exercises the broker socket service directly, without the form. Each test resets the server,
 * logs in through the REST service, gets an approval key and connects. The tests then check how
 * price frames and order-notice frames become event records, and how a server-side drop differs
 * from an explicit Disconnect. The last test runs the whole app to see that its reconnect
 * behaviour depends on the local hour. Events arrive on other threads, so handlers push into
 * blocking collections or set an event, and the test waits on these with timeouts.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MiviVel.Tests
{
    /// <summary>The broker socket against the stand-in: frames to records, drops, and the adapter's reconnect.</summary>
    [Collection("ui")]
    public class SocketTests
    {
        /// <summary>
        /// Market settings shared by the tests: account number, app key and secret, and the htsId
        /// used to subscribe to notices.
        /// </summary>
        static readonly JObject M = App.Market;

        /// <summary>Token, approval key and socket, as the adapter's login does.</summary>
        static KisWebSocketService Connect(out KisRestService rest)
        {
            // Resetting first keeps orders and prices from earlier tests out of this one.
            Ui.Post("/stub/reset", "{}");
            rest = new KisRestService { AccountNo = (string)M["account"] };
            // Login must return null, which the tests take as success.
            Assert.Null(rest.Login((string)M["appKey"], (string)M["appSecret"]).Result);
            var ws = new KisWebSocketService();
            Assert.True(ws.ConnectAsync(rest.GetApprovalKey().Result).Result);
            return ws;
        }

        /// <summary>Sets a price until its tick comes back (the subscribe answer is asynchronous).</summary>
        static T FirstTick<T>(BlockingCollection<T> got, string code, decimal price)
        {
            // Up to 20 rounds of 500 ms, about 10 seconds in all. The price is set again each
            // round because a price set before the subscription takes effect produces no tick.
            for (int i = 0; i < 20; i++)
            {
                Ui.SetPrice(code, price);
                if (got.TryTake(out T d, 500)) return d;
            }
            throw new TimeoutException("no tick for " + code);
        }

        [Fact]
        public void PriceFrame_MapsFieldsToRealPrice()
        {
            var ws = Connect(out var rest);
            try
            {
                var got = new BlockingCollection<WsRealPriceData>();
                // Only AAPL ticks are collected, so ticks for other codes cannot satisfy the takes
                // below.
                ws.OnReceiveRealPrice += (s, d) => { if (d.StockCode == "AAPL") got.Add(d); };
                ws.SubscribeRealPrice("AAPL", "NAS").Wait();
                // a buy of 2 at 200 fills at once at 190: volume 2, amount 380
                Assert.NotNull(rest.SendOrder(1, "AAPL", "NAS", 2, 200m, false).Result);
                // The price of 185 sets the day's low, and its tick is taken here so the next take
                // sees only the 200 tick.
                FirstTick(got, "AAPL", 185m);
                Ui.SetPrice("AAPL", 200m);
                Assert.True(got.TryTake(out var d, 5000));
                // The change is 200 − 190 = 10, and the rate is 10 / 190 × 100 = 5.263, given as
                // 5.26; the open is 190 and the high is 200.
                Assert.Equal(new object[] { "AAPL", 200m, 10m, 5.26, 2L, 380m, 190m, 200m, 185m },
                    new object[] { d.StockCode, d.현재가, d.전일대비, d.등락율, d.거래량, d.거래대금, d.시가, d.고가, d.저가 });
            }
            finally { ws.Disconnect(); }
        }

        [Fact]
        public void NoticeFrame_DecryptedToAcceptAndFill()
        {
            var ws = Connect(out var rest);
            try
            {
                var notes = new BlockingCollection<WsOrderNotifyData>();
                var ticks = new BlockingCollection<WsRealPriceData>();
                ws.OnReceiveOrderNotify += (s, n) => notes.Add(n);
                ws.OnReceiveRealPrice += (s, d) => ticks.Add(d);
                ws.SubscribeOrderNotify((string)M["htsId"]).Wait();
                ws.SubscribeRealPrice("TSLA", "NAS").Wait();
                FirstTick(ticks, "TSLA", 250m); // both subscriptions answered
                // At 240 against a market of 250 the order is only accepted at first, so the first
                // notice is the accept.
                string odno = rest.SendOrder(1, "TSLA", "NAS", 3, 240m, false).Result;
                Assert.True(notes.TryTake(out var accept, 5000));
                // The accept notice carries an empty fill quantity.
                Assert.Equal(new[] { "0", "1234567801", odno, "TSLA", "테슬라", "2", "3", "", "접수" },
                    new[] { accept.Gubun, accept.AccNo, accept.OrderNo, accept.StockCode, accept.StockName, accept.BuySellType, accept.OrderQty, accept.FillQty, accept.OrderStatus });
                Ui.SetPrice("TSLA", 240m);
                Assert.True(notes.TryTake(out var fill, 5000));
                // Moving the price to 240 fills all 3 shares; the fill price comes as text with
                // four decimals.
                Assert.Equal(new[] { odno, "2", "3", "3", "240.0000" }, new[] { fill.OrderNo, fill.BuySellType, fill.OrderQty, fill.FillQty, fill.FillPrice });
            }
            finally { ws.Disconnect(); }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void Socket_DropRaisesDisconnected_DisconnectDoesNot(bool drop)
        {
            var ws = Connect(out _);
            var fired = new ManualResetEventSlim();
            ws.OnDisconnected += (s, reason) => fired.Set();
            if (drop) Ui.Post("/stub/drop", "{}");
            else ws.Disconnect();
            // The disconnect case waits less because nothing should arrive; comparing with drop
            // requires the event on a drop and no event after Disconnect.
            Assert.Equal(drop, fired.Wait(drop ? 10000 : 3000));
            // In both cases the service must report itself as not connected.
            Assert.False(ws.IsConnected);
        }

        /// <summary>18:00–08:00 local: reconnect with back-off and subscriptions back; else a warning and no reconnect.</summary>
        [Fact]
        public void Drop_WhileTrading_ReconnectsInActiveHours_ElseWarns()
        {
            using (var app = new App())
            {
                app.Login();
                app.Click("startButton");
                // Starting trading switches automatic reconnection on before the drop.
                Assert.True(Common.openApi.AutoReconnectEnabled);
                // The clock starts before the drop so the back-off wait can be measured.
                var clock = Stopwatch.StartNew();
                Ui.Post("/stub/drop", "{}");
                int h = DateTime.Now.Hour;
                // The branch depends on the hour: at 07:xx h is 7 and reconnection is expected,
                // while at 08:xx the warning branch runs.
                if (h >= 18 || h < 8)
                {
                    Assert.True(app.LogSays("자동 재연결 시작"), app.Log);
                    Assert.True(app.LogSays("시도 #1 — 3초 대기"), app.Log);
                    Assert.True(app.LogSays("자동 재연결 성공 (#1)", 20), app.Log);
                    // At least the 3-second back-off must have passed before the reconnect
                    // succeeded.
                    Assert.True(clock.Elapsed.TotalSeconds >= 3);
                    // A tick arriving after the reconnect shows the subscriptions were restored.
                    Trade.Tick(app, "AAPL", 195m);
                }
                else
                {
                    Assert.True(Ui.WaitFor(() => Ui.DialogSaid("운영시간 외")), string.Join("|", Ui.Dialogs));
                    Assert.True(app.LogSays("운영시간 외 — 자동 재연결 안 함"), app.Log);
                    // Four seconds is longer than the first 3-second back-off, so a reconnect
                    // would already have been logged.
                    Thread.Sleep(4000); // past the first back-off wait
                    Assert.DoesNotContain("재연결 시작", app.Log);
                    // The server must show no open socket at all.
                    Assert.Equal(0, (int)JObject.Parse(Ui.Get("/stub/state"))["sockets"]);
                }
            }
        }
    }
}
