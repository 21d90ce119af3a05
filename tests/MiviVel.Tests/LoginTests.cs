/*
 * Checks logging in to the broker stub and the account view that follows. The cases are a normal
 * login, a blank HTS ID, a refused secret followed by a retry, the holdings and totals after 잔고조회,
 * and the account tab when not logged in. Expected values come from App.Market, the market data
 * the stub serves, or from fixed numbers that match that data. Common, Ui and App are shared
 * state, so these tests run one at a time in the "ui" collection.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MiviVel.Tests
{
    [Collection("ui")]
    public class LoginTests
    {
        [Fact]
        public void Login_FillsAccountAndHoldings()
        {
            using (var app = new App())
            {
                app.Login();
                Assert.Equal("12345678-01", Ui.Run(() => app.Field<Label>("accountLabel").Text));
                Assert.True(Ui.WaitFor(() => app.Field<ToolStripStatusLabel>("connectionStatusLabel").Text == "한투 연결됨"), app.Log);
                // the masters of the three exchanges are loaded and give the names
                int stocks = ((JArray)App.Market["stocks"]).Count;
                Assert.True(app.LogSays("[마스터] 해외주식 종목 " + stocks + "개 로드 완료"), app.Log);
                Assert.Equal("테슬라", Ui.Run(() => Common.openApi.GetMasterCodeName("TSLA")));
            }
        }

        [Fact]
        public void Login_MissingHtsId_IsNamedAndKeyTabShown()
        {
            using (var app = new App())
            {
                app.PassLicence();
                // A single space is given, so the check must count a blank value as missing. Tab 0
                // is selected first so that the switch to the 인증키등록 tab can be seen.
                Ui.Run(() => { app.Field<TextBox>("htsIdTextBox").Text = " "; app.Field<TabControl>("tabControl3").SelectedIndex = 0; });
                Assert.NotEqual("인증키등록", Ui.Run(() => app.Field<TabControl>("tabControl3").SelectedTab.Name));
                app.Click("loginButton");
                Assert.True(Ui.WaitFor(() => Ui.DialogSaid("'HTS ID' 값을 입력")), string.Join("|", Ui.Dialogs));
                Assert.True(Ui.WaitFor(() => app.Field<TabControl>("tabControl3").SelectedTab.Name == "인증키등록"));
                // Login must stop before any server connection is attempted.
                Assert.DoesNotContain("망고트레이딩 서버에 접속중", app.Log);
            }
        }

        [Fact]
        public void Login_RefusedSecret_ShowsCodeAndMessage_RetryLogsIn()
        {
            using (var app = new App())
            {
                app.PassLicence();
                // Only the secret is wrong; the dialog must show the broker's code in brackets
                // followed by its message.
                Ui.Run(() => app.Field<TextBox>("secretKeyTextBox").Text = "wrong-secret");
                app.Click("loginButton");
                Assert.True(Ui.WaitFor(() => Ui.DialogSaid("[-1] 유효하지 않은 AppSecret")), string.Join("|", Ui.Dialogs) + app.Log);
                Assert.True(app.LogSays("트레이딩뷰 웹훅 수신 대기중입니다."), app.Log);
                Assert.True(Ui.Run(() => app.Field<Button>("loginButton").Enabled));
                Assert.False(Common.isLogin);
                // the secret corrected in its box, 한투로그인 again logs in
                Ui.Run(() => app.Field<TextBox>("secretKeyTextBox").Text = (string)App.Market["appSecret"]);
                app.Click("loginButton");
                Assert.True(app.LogSays("한투 계좌에 로그인되었습니다."), app.Log);
            }
        }

        [Fact]
        public void AccountView_ShowsHoldingsTotalsDepositOpenOrdersSavedStateAndLivePrice()
        {
            using (var app = new App())
            {
                app.Login();
                // Waits for the account refresh started by login to finish before the broker state
                // is changed below.
                Assert.True(Ui.WaitFor(() => !app.Field<bool>("_refreshingAccount")));
                // an open buy at the broker and a saved state for AAPL, then 잔고조회
                var rest = new KisRestService { AccountNo = (string)App.Market["account"] };
                Assert.Null(rest.Login((string)App.Market["appKey"], (string)App.Market["appSecret"]).Result);
                Assert.NotNull(rest.SendOrder(1, "TSLA", "NAS", 1, 200m, false).Result);
                // Gives AAPL a saved state that the holdings grid must show in its 구분 and 분할매수횟수
                // columns.
                Ui.Run(() => { var o = Common.orderList.Single(x => x.종목코드 == "AAPL"); o.구분 = "분할매수"; o.분할매수횟수 = "2"; });
                app.Click("requestButton");
                Assert.True(Ui.WaitFor(() => app.Grid("outstandingDataGridView").RowCount == 1, 10), app.Log);
                Assert.Equal("TSLA", Ui.Run(() => app.Grid("outstandingDataGridView")["미체결_종목코드", 0].Value));
                Func<string, string> aapl = col => Ui.Run(() => app.Grid("stockDataGridView").Rows.Cast<DataGridViewRow>()
                    .First(r => (string)r.Cells["잔고_종목코드"].Value == "AAPL").Cells[col].Value?.ToString());
                Assert.Equal(new[] { 190m.ToString("N4"), 100m.ToString("N4"), "5.56", "분할매수", "2" },
                    new[] { "잔고_현재가", "잔고_평가손익", "잔고_수익률", "잔고_구분", "잔고_분할매수횟수" }.Select(aapl).ToArray());
                // Amounts are formatted with N4 in the current culture, as the labels are. The
                // totals agree with each other: 3100 − 2970 = 130, and 130 / 2970 × 100 = 4.377…,
                // shown as 4.38.
                Assert.Equal(new[] { 2970m.ToString("N4"), 3100m.ToString("N4"), 130m.ToString("N4"), "4.38", 100000m.ToString("N4") },
                    Ui.Run(() => new[] { "amountLabel1", "amountLabel2", "amountLabel3", "amountLabel5", "amountLabel4" }.Select(n => app.Field<Label>(n).Text).ToArray()));
                // real-time prices subscribed for the holdings
                Trade.Tick(app, "AAPL", 195m);
            }
        }

        [Fact]
        public void AccountView_NotLoggedIn_AsksForLogin()
        {
            using (var app = new App())
            {
                // Leaving the account tab and coming back triggers its handling while not logged
                // in, which must ask for login.
                Ui.Run(() => { var t = app.Field<TabControl>("tabControl1"); t.SelectedIndex = 1; t.SelectedIndex = 0; });
                Assert.True(Ui.WaitFor(() => Ui.DialogSaid("먼저 한투 로그인")), string.Join("|", Ui.Dialogs));
            }
        }
    }
}
