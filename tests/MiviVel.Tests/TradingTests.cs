/*
 * Tests automatic trading against the stub broker. The Trade helpers log in, set the form's
 * private option controls by reflection and press 자동매매 시작. Prices are pushed with Ui.SetPrice.
 * Results are then checked in two places: the form's grids and the orders the stub records at
 * /stub/state. The common flow is Trading, then Tick until the grid shows the price, then AutoRow
 * or Ordered, polled until the expected order appears. The holdings used, AAPL 10 at 180 and KO
 * 20, come from the stub's market data.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MiviVel.Tests
{
    /// <summary>Steps the trading tests share: options set as a user would, ticks, broker orders, grid rows.</summary>
    static class Trade
    {
        /// <summary>
        /// Values arrive as bool, number or string: a "name=value" option passes a string, which
        /// Convert.ToDecimal parses for a NumericUpDown. A CheckBox or RadioButton needs a real
        /// bool. Any other control type is cast to DateTimePicker, which throws if it is not one.
        /// </summary>
        public static void Set(App app, string control, object value) => Ui.Run(() =>
        {
            var c = app.Field<Control>(control);
            if (c is CheckBox b) b.Checked = (bool)value;
            else if (c is RadioButton r) r.Checked = (bool)value;
            else if (c is NumericUpDown n) n.Value = Convert.ToDecimal(value);
            else ((DateTimePicker)c).Value = (DateTime)value;
        });

        /// <summary>
        /// If login fails, the half-built App is disposed before rethrowing, so its window, timer
        /// and broker socket do not carry into the next test.
        /// </summary>
        public static App LoggedIn()
        {
            var app = new App();
            try
            {
                app.Login();
                return app;
            }
            catch { app.Dispose(); throw; }
        }

        /// <summary>Logged in, the options ticked (or "name=value" set) and 자동매매 시작 pressed.</summary>
        public static App Trading(params string[] boxes)
        {
            var app = LoggedIn();
            try
            {
                // Each argument is split on '='. A bare name sets true, and
                // "divideLossAmountNumericUpDown1=700" sets that box to 700.
                foreach (var b in boxes.Select(x => x.Split('='))) Set(app, b[0], b.Length > 1 ? (object)b[1] : true);
                app.Click("startButton");
                // The stop button becomes enabled only once trading has started, so waiting on it
                // confirms the start took effect.
                Assert.True(Ui.WaitFor(() => app.Field<Button>("stopButton").Enabled), app.Log);
                return app;
            }
            catch { app.Dispose(); throw; }
        }

        /// <summary>The stand-in's orders of one stock and side ("buy" / "sell").</summary>
        public static JToken[] Orders(string code, string side) =>
            JObject.Parse(Ui.Get("/stub/state"))["orders"].Where(o => (string)o["code"] == code && (string)o["side"] == side).ToArray();

        /// <summary>
        /// Polls the stub for up to 10 seconds for an order with exactly this quantity; orders of
        /// that stock and side with other quantities do not count.
        /// </summary>
        public static bool Ordered(string code, string side, int qty) => Ui.WaitFor(() => Orders(code, side).Any(o => (int)o["qty"] == qty), 10);

        /// <summary>
        /// Returns -1 when no row has the code. Comparing the string to the cell value is false for
        /// empty or non-string cells.
        /// </summary>
        public static int Row(App app, string code) => Ui.Run(() =>
        {
            var g = app.Grid("stockDataGridView");
            for (int i = 0; i < g.RowCount; i++) if (code.Equals(g["잔고_종목코드", i].Value)) return i;
            return -1;
        });

        /// <summary>
        /// Callers must make sure the row exists, since a row index of -1 makes the grid indexer
        /// throw.
        /// </summary>
        public static string Cell(App app, string code, string column) => Ui.Run(() => app.Grid("stockDataGridView")[column, Row(app, code)].Value?.ToString());

        /// <summary>
        /// Strips thousands separators before parsing: "2,000" becomes 2000.
        /// </summary>
        public static decimal Dec(string s) => decimal.Parse(s.Replace(",", ""), CultureInfo.InvariantCulture);

        public static bool AutoRow(App app, string label, string code) => Ui.Run(() => app.Grid("autoDataGridView").Rows.Cast<DataGridViewRow>()
            .Any(r => label.Equals(r.Cells["자동_구분"].Value) && code.Equals(r.Cells["자동_종목코드"].Value)));

        /// <summary>Sends a price until `until` holds (default: the holdings grid shows it; the subscription may still be on its way).</summary>
        public static void Tick(App app, string code, decimal price, Func<bool> until = null)
        {
            // The default stop condition needs the row to exist before reading its price cell,
            // since Cell cannot handle a missing row.
            until = until ?? (() => Row(app, code) >= 0 && Dec(Cell(app, code, "잔고_현재가")) == price);
            // The price is resent every 2 seconds for up to 30, because a tick sent before the
            // program subscribes to the stock is never seen.
            var end = DateTime.Now.AddSeconds(30);
            do
            {
                Ui.SetPrice(code, price);
                if (Ui.WaitFor(until, 2)) return;
            } while (DateTime.Now < end);
            Assert.True(false, $"tick {code} {price}: {app.Log}");
        }

        /// <summary>A holding bought in this session (TSLA, 2 at the market price), so it gets its own deadlines.</summary>
        public static void BuyNew(App app)
        {
            // The arguments are label, code, price and quantity; 250 is the stub's market price
            // for TSLA, so the order fills.
            app.Call("buyOrder", "매수주문", "TSLA", 250m, 2);
            // Holdings are read back from the broker, so the new row can take a while to appear.
            Assert.True(Ui.WaitFor(() => Row(app, "TSLA") >= 0, 25), app.Log);
        }

        /// <summary>Raises a grid's CellContentClick handler as a click on that cell does.</summary>
        public static void ClickCell(App app, string handler, string grid, string column, int row) =>
            app.Call(handler, app.Grid(grid), new DataGridViewCellEventArgs(Ui.Run(() => app.Grid(grid).Columns[column].Index), row));
    }

    [Collection("ui")]
    public class TradingTests
    {
        [Fact]
        public void Tick_UpdatesHoldingRow()
        {
            using (var app = Trade.LoggedIn())
            {
                Trade.Tick(app, "AAPL", 200m);   // 10 bought at 180
                // 200 against a cost of 180 gives 20 / 180 = 11.11 %. Profit is 20 × 10 = 200, and
                // value is 200 × 10 = 2000.
                Assert.Equal("11.11", Trade.Cell(app, "AAPL", "잔고_수익률"));
                Assert.Equal(200m, Trade.Dec(Trade.Cell(app, "AAPL", "잔고_평가손익")));
                Assert.Equal(2000m, Trade.Dec(Trade.Cell(app, "AAPL", "잔고_평가금액")));
            }
        }

        // AAPL: 10 held at 180 (cost 1,800); designer defaults for the rates and amounts.
        [Theory]
        [InlineData("takeProfitCheckBox", "200", "매도주문(이익실현)", "sell", 10)]
        [InlineData("stopLossCheckBox", "170", "매도주문(손실제한)", "sell", 10)]
        [InlineData("sellTypeCheckBox2", "200,195", "매도주문(트레일링스탑)", "sell", 10)]
        [InlineData("sellTypeCheckBox3", "170,175", "매도주문(트레일링손실스탑)", "sell", 10)]
        [InlineData("divideCheckBox,divideCheckBox1", "200", "매도주문(분할매도이익1)", "sell", 2)]
        [InlineData("divideLossCheckBox,divideLossCheckBox1", "170", "매도주문(분할매도손실1)", "sell", 2)]
        [InlineData("divideLossCheckBox,divideLossCheckBox1,divideLossRadioButton2,divideLossAmountNumericUpDown1=700", "170", "매도주문(분할매도손실1)", "sell", 4)]
        [InlineData("divideLossCheckBox,divideLossCheckBox1,stopLossCheckBox", "170,169", "매도주문(손실제한)", "sell", 8)]
        [InlineData("autoBuyAllCheckBox,waterCheckBox,waterCheckBox1", "170", "매수주문(-3%분할)", "buy", 10)]
        [InlineData("fireCheckBox,fireCheckBox1", "200", "매수주문(3%분할)", "buy", 4)]
        [InlineData("autoBuyAllCheckBox,waterCheckBox,waterCheckBox1,waterResetBuyCheckBox", "170,181", "매도주문(분할매수이익실현)", "sell", 20)]
        public void Tick_RuleSendsItsOrder(string boxes, string prices, string row, string side, int qty)
        {
            // autoSellAllCheckBox is added to every case, so each rule applies to AAPL without
            // picking the stock.
            using (var app = Trade.Trading(("autoSellAllCheckBox," + boxes).Split(',')))
            {
                // Every price but the last sets up state, such as the peak for a trailing stop at
                // 200 before 195. The last price should fire the rule under test.
                var p = prices.Split(',').Select(Trade.Dec).ToArray();
                foreach (var px in p.Take(p.Length - 1))
                {
                    Trade.Tick(app, "AAPL", px);
                    // an order this tick sent reaches the stand-in (and fills) before the price moves on
                    int sent = Ui.Run(() => app.Grid("autoDataGridView").Rows.Cast<DataGridViewRow>().Count(r => r.Cells["자동_구분"].Value.ToString().Contains("주문(")));
                    Assert.True(Ui.WaitFor(() => { var st = JObject.Parse(Ui.Get("/stub/state")); return st["orders"].Count() == sent && !st["openOrders"].Any(); }), Ui.Get("/stub/state"));
                }
                // The final price is resent until the expected order row appears, rather than
                // until the holdings grid shows the price.
                Trade.Tick(app, "AAPL", p.Last(), () => Trade.AutoRow(app, row, "AAPL"));
                // Quantities follow the case: a full sale is 10, a first partial sale is 2. The
                // last case expects 20, the 10 held plus the 10 its earlier tick bought.
                Assert.True(Trade.Ordered("AAPL", side, qty), Ui.Get("/stub/state"));
            }
        }

        [Fact]
        public void Tick_PastDeadline_LiquidatesHolding()
        {
            using (var app = Trade.Trading("autoSellAllCheckBox", "timeSellCheckBox"))
            {
                // A deadline of 0 minutes means the holding bought next is already past it.
                Trade.Set(app, "timeSellNumericUpDown", 0);
                Trade.BuyNew(app);
                // Any tick after the purchase triggers the forced liquidation; 251 simply differs
                // from the purchase price.
                Trade.Tick(app, "TSLA", 251m, () => Trade.AutoRow(app, "매도주문(강제청산)", "TSLA"));
                Assert.True(Trade.Ordered("TSLA", "sell", 2), Ui.Get("/stub/state"));
            }
        }

        [Fact]
        public void Tick_DuringSellHold_SellsNothing()
        {
            using (var app = Trade.Trading("autoSellAllCheckBox", "takeProfitCheckBox", "delaySellCheckBox"))
            {
                Trade.BuyNew(app);                // held for delaySellNumericUpDown (5) minutes
                // 300 against the 250 purchase price is +20 %, enough to trigger take-profit if
                // the hold did not block it.
                Trade.Tick(app, "TSLA", 300m);    // +20 %
                // Waiting for the AAPL sale shows the take-profit rule has run, so the missing
                // TSLA order below is meaningful.
                Trade.Tick(app, "AAPL", 200m, () => Trade.AutoRow(app, "매도주문(이익실현)", "AAPL"));   // not held: sold
                Assert.Empty(Trade.Orders("TSLA", "sell"));
                Assert.False(Trade.AutoRow(app, "매도주문(이익실현)", "TSLA"));
            }
        }

        [Fact]
        public void DayLiquidation_SellsAllCancelsBuysAndStops()
        {
            using (var app = Trade.LoggedIn())
            {
                app.Call("buyOrder", "매수주문", "TSLA", 240m, 1);   // open (market 250)
                // The buy at 240 stays open below the 250 market price, so there is an outstanding
                // buy order to cancel.
                Assert.True(Ui.WaitFor(() => Ui.Run(() => app.Grid("outstandingDataGridView").RowCount) == 1), app.Log);
                Trade.Set(app, "allSellCheckBox", true);
                Trade.Set(app, "daySellStopCheckBox", true);
                app.Click("startButton");
                // Near the end of a minute the test waits into the next one, so the time set below
                // is not left behind before the program checks it.
                if (DateTime.Now.Second >= 57) Thread.Sleep(4000);
                Trade.Set(app, "allSellDateTimePicker", DateTime.Now);
                Assert.True(app.LogSays("당일청산(시간) 프로세스가 실행 되었습니다.", 10), app.Log);
                // AAPL 10 and KO 20 are the full stub holdings, so both must be sold.
                Assert.True(Trade.Ordered("AAPL", "sell", 10) && Trade.Ordered("KO", "sell", 20), Ui.Get("/stub/state"));
                Assert.True(Ui.WaitFor(() => (string)Trade.Orders("TSLA", "buy")[0]["status"] == "취소"), Ui.Get("/stub/state"));
                // daySellStopCheckBox makes liquidation also stop trading, which is shown by the
                // log line and by 시작 being enabled again.
                Assert.Contains("자동매매가 중지되었습니다.", app.Log);
                Assert.True(Ui.Run(() => app.Field<Button>("startButton").Enabled));
            }
        }

        [Theory]
        [InlineData(true, false, "매수취소")]
        [InlineData(true, true, "매수정정")]
        [InlineData(false, false, "매도취소")]
        public void StaleOrder_CancelledOrRepriced(bool buy, bool direct, string row)
        {
            using (var app = Trade.LoggedIn())
            {
                // A buy at 240 below 250, or a sell at 200 above AAPL's 190, stays unfilled, so it
                // goes stale after the one-second wait.
                string side = buy ? "buy" : "sell", code = buy ? "TSLA" : "AAPL";
                // The control names are built from the side, for example buyCancelCheckBox or
                // sellWaitSecondNumericUpDown.
                Trade.Set(app, side + "CancelCheckBox", true);
                Trade.Set(app, side + "CancelDirectCheckBox", direct);
                Trade.Set(app, side + "WaitSecondNumericUpDown", 1);
                Trade.Set(app, "buyReorderGainNumericUpDown", 1);
                // open orders: a buy under the market (250), a sell over it (190)
                if (buy) app.Call("buyOrder", "매수주문", "TSLA", 240m, 1);
                else app.Call("sellOrder", "매도주문", "AAPL", 200m, 1);
                Assert.True(Ui.WaitFor(() => Trade.AutoRow(app, row, code), 25), app.Log);
                // The first order for the code and side is the original; it should end as 정정 when
                // repriced, or as 취소 when cancelled.
                Assert.True(Ui.WaitFor(() => (string)Trade.Orders(code, side)[0]["status"] == (direct ? "정정" : "취소")), Ui.Get("/stub/state"));
                if (direct)
                    Assert.Contains(Trade.Orders(code, side), o => (string)o["orgn"] == (string)Trade.Orders(code, side)[0]["odno"] && (decimal)o["price"] == 242.4m);
            }
        }
    }
}
