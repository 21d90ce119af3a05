/*
 * Checks how the app handles a licence key that the licence service refuses. Three cases are
 * covered: a key saved in one run and refused at the next start-up, the two key buttons, and the
 * periodic check while trading. The licence stub answers every key with resultCode 9999 and "유효하지
 * 않은 인증키입니다.", so any key typed here is refused. The "ui" collection keeps xUnit from running
 * these tests in parallel with other tests of that collection.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace MiviVel.Tests
{
    [Collection("ui")]
    public class LicenceTests
    {
        [Fact]
        public void Start_SavedKey_RefusalLocksTrading()
        {
            using (var app = new App())
            {
                Ui.Run(() => app.Field<TextBox>("approveKeyTextBox").Text = "SAVED-KEY-0001");
                app.Click("saveButton");
            }
            // This second App reads back what the first run saved, so the refusal asserted below
            // comes from the start-up check of the saved key.
            using (var app = new App(keepFiles: true))
            {
                Assert.True(app.LogSays("MiviVel 인증키가 유효하지 않습니다."), app.Log);
                Assert.True(Ui.WaitFor(() => Ui.DialogSaid("MiviVel 인증키가 유효하지 않습니다.")), string.Join("|", Ui.Dialogs));
                // Each of these three buttons must stay disabled after the refusal.
                foreach (var b in new[] { "loginButton", "startButton", "allSellStockButton" })
                    Assert.False(Ui.Run(() => app.Field<Button>(b).Enabled), b);
            }
        }

        // 인증키 등록 / 인증키 확인: empty box asks for a key; a key gets the service's answer.
        [Theory]
        [InlineData("approveButton", "인증키를 입력 하시기 바랍니다.", false)]
        [InlineData("approveCheckButton", "먼저 인증키를 입력 하시기 바랍니다.", true)]
        public void ApproveKeyButton_AsksForKeyThenShowsServiceAnswer(string button, string askText, bool answerLogged)
        {
            using (var app = new App())
            {
                // the start-up check asks for a key and shows the 인증키등록 tab holding both buttons
                Assert.True(Ui.WaitFor(() => Ui.DialogSaid("먼저 인증키 등록을 하시기 바랍니다.")));
                app.Click(button);
                Assert.True(Ui.WaitFor(() => Ui.DialogSaid(askText)), string.Join("|", Ui.Dialogs));
                // A fresh random key each run; the stub refuses it like any other, and the answer
                // must reach a dialog.
                Ui.Run(() => app.Field<TextBox>("approveKeyTextBox").Text = "KEY-" + Guid.NewGuid().ToString("N"));
                app.Click(button);
                Assert.True(Ui.WaitFor(() => Ui.DialogSaid("유효하지 않은 인증키입니다.")), string.Join("|", Ui.Dialogs));
                // Only the 인증키 확인 case (answerLogged true in its InlineData) also expects the
                // answer in the log.
                if (answerLogged) Assert.True(app.LogSays("유효하지 않은 인증키입니다."), app.Log);
            }
        }

        [Fact]
        public void HourlyCheck_Refusal_StopsTradingAndLocksButtons()
        {
            using (var app = new App())
            {
                // A random bot token makes the message found in /stub/chat at the end belong to
                // this test, since the stub keeps every message in memory.
                string token = "T" + Guid.NewGuid().ToString("N");
                Ui.Run(() =>
                {
                    app.Field<CheckBox>("telegramCheckBox").Checked = true;
                    app.Field<TextBox>("telegramTokenTextBox").Text = token;
                    app.Field<TextBox>("telegramChatIdTextBox").Text = "4242";
                });
                app.Login();
                app.Click("startButton");
                Assert.True(app.Field<bool>("isTrading"));
                // Sets the private counter directly, so the periodic licence check comes due
                // without waiting for it.
                app.SetField("_authCheckCounter", 3599);
                Assert.True(app.LogSays("인증키가 만료되었거나 유효하지 않습니다.", 10), app.Log);
                Assert.True(app.LogSays("자동매매가 중지되었습니다."), app.Log);
                Assert.False(app.Field<bool>("isTrading"));
                // After the stop, all four buttons, including stopButton, must be disabled.
                foreach (var b in new[] { "loginButton", "startButton", "stopButton", "allSellStockButton" })
                    Assert.False(Ui.Run(() => app.Field<Button>(b).Enabled), b);
                Assert.True(Ui.WaitFor(() => Ui.DialogSaid("인증키가 만료되었거나 유효하지 않습니다.")), string.Join("|", Ui.Dialogs));
                // Both the token and the notice title must appear in the stub's chat list, which
                // proves the expiry notice was sent to the configured chat.
                Assert.True(Ui.WaitFor(() => { string c = Ui.Get("/stub/chat"); return c.Contains(token) && c.Contains("이용기간 만료 안내"); }), Ui.Get("/stub/chat"));
            }
        }
    }
}
