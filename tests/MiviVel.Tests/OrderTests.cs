/*
 * Drives the trading form's order paths through its private methods and grid click handlers. Each
 * test checks the outcome twice: once in the form (log, holdings grid, buy list, outstanding grid)
 * and once in the order list reported by /stub/state. Each test opens an already logged-in app in
 * a using block, so the app is disposed when the test ends. The tests rely on fixed prices: TSLA
 * at 250, NVDA at 120 and AAPL at 190, with 10 AAPL and 20 KO held. An order priced below the
 * market stays open until the price is moved onto it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace MiviVel.Tests
{
    /// <summary>
    /// Putting the class in the "ui" collection makes xUnit run its tests one after another with
    /// the other classes in that collection, never in parallel.
    /// </summary>
    [Collection("ui")]
    public class OrderTests
    {
        [Fact]
        public void Fills_AddRowsKeepBuyListAndRefreshAccount()
        {
            using (var app = Trade.LoggedIn())
            {
                // The re-buy box is switched on so that, once TSLA fills, its code is expected in
                // buyItemList.
                Trade.Set(app, "reBuyCheckBox", true);
                app.Call("buyOrder", "매수주문", "TSLA", 240m, 1);          // open (market 250)
                Assert.True(Trade.Ordered("TSLA", "buy", 1));
                Ui.SetPrice("TSLA", 240m);  // crosses it: filled
                // Both the automatic buy-fill row and a holdings row must appear; the test reads a
                // non-negative Trade.Row as TSLA now being held.
                Assert.True(Ui.WaitFor(() => Trade.AutoRow(app, "매수체결", "TSLA") && Trade.Row(app, "TSLA") >= 0, 25), app.Log);
                Assert.Contains(app.Field<List<ItemInfo>>("buyItemList"), i => i.itemCode == "TSLA");
                app.Call("sellOrder", "매도주문", "AAPL", 190m, 10);         // at the market: filled
                // Selling all 10 held AAPL shares removes the holding, so its row index falls
                // below zero once the account view catches up.
                Assert.True(Ui.WaitFor(() => Trade.AutoRow(app, "매도체결", "AAPL") && Trade.Row(app, "AAPL") < 0, 25), app.Log);
            }
        }

        /// <summary>
        /// A quantity of 10 fits within the 10 AAPL shares held and is accepted; 50 exceeds them,
        /// and the broker's refusal, code included, must appear in the log.
        /// </summary>
        [Theory]
        [InlineData(10, "주문성공[")]
        [InlineData(50, "주문실패 [APBK0986] 매도가능수량이 부족합니다")]
        public void Order_LogsBrokerAnswer(int qty, string said)
        {
            using (var app = Trade.LoggedIn())
            {
                app.Call("sellOrder", "매도주문", "AAPL", 190m, qty);
                Assert.True(app.LogSays(said), app.Log);
                // On success the log must carry the broker's order number in brackets, and it has
                // to equal the odno of the single AAPL sell order recorded.
                if (qty == 10) Assert.Contains("주문성공[" + (string)Trade.Orders("AAPL", "sell").Single()["odno"] + "]", app.Log);
            }
        }

        [Fact]
        public void AllSell_SellsPercentOfRowsNotExcluded_ExclusionSurvivesRefresh()
        {
            using (var app = Trade.LoggedIn())
            {
                var grid = app.Grid("stockDataGridView");
                int r = Trade.Row(app, "AAPL");
                // The cell is ticked and then the form's content-click handler is called for that
                // cell, since a real click does both.
                Ui.Run(() => grid["잔고_매도제외", r].Value = true);
                Trade.ClickCell(app, "stockDataGridView_CellContentClick", "stockDataGridView", "잔고_매도제외", r);
                // requestAccount returns a Task; waiting up to 20 seconds for it reloads the
                // holdings, so the next check shows that the exclusion outlives a refresh.
                Assert.True(((Task)app.Call("requestAccount")).Wait(20000));
                // The AAPL row is looked up again rather than reusing r, because the refresh may
                // rebuild the rows.
                Assert.True(Ui.Run(() => Convert.ToBoolean(grid["잔고_매도제외", Trade.Row(app, "AAPL")].Value)));
                Trade.Set(app, "allSellNumericUpDown", 50);
                Ui.Answer = DialogResult.Yes;
                app.Click("allSellStockButton");
                Assert.True(app.LogSays("전체종목매도가 실행되었습니다."), app.Log);
                Assert.True(Trade.Ordered("KO", "sell", 10), Ui.Get("/stub/state"));   // half of 20
                // With AAPL excluded, the 50 percent sell reaches KO only.
                Assert.Empty(Trade.Orders("AAPL", "sell"));
            }
        }

        /// <summary>
        /// The full-sell column sells all 10 AAPL shares and the half-sell column 10 / 2 = 5, each
        /// under its own automatic row label.
        /// </summary>
        [Theory]
        [InlineData("잔고_매도", "매도주문(전체매도)", 10)]
        [InlineData("잔고_절반매도", "매도주문(절반매도)", 5)]
        public void SellCell_SellsThatHolding(string column, string row, int qty)
        {
            using (var app = Trade.LoggedIn())
            {
                Trade.ClickCell(app, "stockDataGridView_CellContentClick", "stockDataGridView", column, Trade.Row(app, "AAPL"));
                Assert.True(Trade.AutoRow(app, row, "AAPL"), app.Log);
                Assert.True(Trade.Ordered("AAPL", "sell", qty), Ui.Get("/stub/state"));
                // Only the clicked holding is sold; KO, also held, must get no sell order.
                Assert.Empty(Trade.Orders("KO", "sell"));
            }
        }

        [Fact]
        public void CancelCell_CancelsThatOrder()
        {
            using (var app = Trade.LoggedIn())
            {
                app.Call("buyOrder", "매수주문", "TSLA", 240m, 1);   // both open (markets 250, 120)
                app.Call("buyOrder", "매수주문", "NVDA", 110m, 1);
                var grid = app.Grid("outstandingDataGridView");
                Assert.True(Ui.WaitFor(() => Ui.Run(() => grid.RowCount) == 2, 25), app.Log);
                // The TSLA row is found by its code rather than by position, since the order of
                // the two rows in the grid is not assumed.
                int r = Ui.Run(() => grid.Rows.Cast<DataGridViewRow>().First(x => "TSLA".Equals(x.Cells["미체결_종목코드"].Value)).Index);
                Trade.ClickCell(app, "outstandingDataGridView_CellContentClick", "outstandingDataGridView", "미체결_주문취소", r);
                // The lambda yields null unless exactly one row is left, so a wrong row count also
                // fails this equality.
                Assert.Equal("NVDA", Ui.Run(() => grid.RowCount == 1 ? grid["미체결_종목코드", 0].Value : null));
                // The cancel must reach the broker: TSLA's buy ends in status 취소, while NVDA's buy
                // keeps 미체결.
                Assert.True(Ui.WaitFor(() => (string)Trade.Orders("TSLA", "buy")[0]["status"] == "취소"), Ui.Get("/stub/state"));
                Assert.Equal("미체결", (string)Trade.Orders("NVDA", "buy")[0]["status"]);
            }
        }

        [Fact]
        public void TodayCcnl_ListsTodaysFill()
        {
            using (var app = Trade.LoggedIn())
            {
                app.Call("sellOrder", "매도주문", "AAPL", 190m, 10);
                // The fill query only runs after the order shows all 10 filled, so the fill is
                // already in today's list.
                Assert.True(Ui.WaitFor(() => Trade.Orders("AAPL", "sell").Any(o => (int)o["filled"] == 10)), Ui.Get("/stub/state"));
                var ccnl = Common.openApi.Rest.GetTodayCcnl().Result;
                // Quantities come back as strings in this reply, which is why the match is on
                // "10".
                Assert.Contains(ccnl.output, o => o.pdno == "AAPL" && o.sll_buy_dvsn_cd == "01" && o.ft_ccld_qty == "10");
            }
        }
    }
}
