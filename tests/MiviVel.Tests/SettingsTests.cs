/*
 * Checks that settings survive a save and a restart, that secrets are written encrypted and shown
 * masked, and that form controls enable, disable and recompute as their options change. A restart
 * is modelled by disposing one app and opening a second with keepFiles: true, so the second reads
 * the configuration file written by the first. The chat test also uses that restart, because the
 * start-up notice is sent when the program starts.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MiviVel.Tests
{
    /// <summary>
    /// The "ui" collection keeps these tests from running in parallel with the other classes in it.
    /// </summary>
    [Collection("ui")]
    public class SettingsTests
    {
        [Fact]
        public void Settings_SavedThenRestarted_ComeBackWithSecretsEncryptedAndMasked()
        {
            // A random API key and token per run make the checks that they are absent from the
            // file meaningful.
            string apiKey = "PS" + Guid.NewGuid().ToString("N"), token = "123456:" + Guid.NewGuid().ToString("N");
            bool stopLoss;
            using (var app = new App())
            {
                stopLoss = Ui.Run(() =>
                {
                    app.Field<NumericUpDown>("takeProfitNumericUpDown").Value = 7.25m;
                    var cb = app.Field<CheckBox>("stopLossCheckBox");
                    // The stop-loss box is flipped from whatever its default is, and the new state
                    // is kept, so the restart check holds for either default.
                    cb.Checked = !cb.Checked;
                    app.Field<ComboBox>("optionSellComboBox").SelectedItem = "03 시장가";
                    app.Field<TextBox>("accountTextBox").Text = "87654321-01";
                    app.Field<TextBox>("apiKeyTextBox").Text = apiKey;
                    app.Field<TextBox>("telegramTokenTextBox").Text = token;
                    return cb.Checked;
                });
                app.Click("saveButton");
                Assert.True(app.LogSays("설정이 시스템에 저장완료 되었습니다."), app.Log);
                // The file is read straight from disk after saving, to see what was really stored.
                string file = File.ReadAllText(Constants.CONFIG_FILE_PATH);
                Assert.DoesNotContain(apiKey, file);
                Assert.DoesNotContain(token, file);
                // The raw key must be missing from the file while its field is not empty, so the
                // key is stored in another form.
                Assert.NotEmpty((string)JObject.Parse(file)["apiKeyTextBox"]);
            }
            using (var app = new App(keepFiles: true))
            {
                Ui.Run(() =>
                {
                    Assert.Equal(7.25m, app.Field<NumericUpDown>("takeProfitNumericUpDown").Value);
                    Assert.Equal(stopLoss, app.Field<CheckBox>("stopLossCheckBox").Checked);
                    Assert.Equal("03 시장가", app.Field<ComboBox>("optionSellComboBox").Text);
                    Assert.Equal("87654321-01", app.Field<TextBox>("accountTextBox").Text);
                    // The masked token is compared with the same masking call rather than a
                    // literal, so the check follows whatever that call produces.
                    Assert.Equal(CommonFunction.GetMaskedValue(token, 10, 0), app.Field<TextBox>("telegramTokenTextBox").Text);
                });
                // 보기 / 숨기기 on the API key
                var box = Ui.Run(() => app.Field<TextBox>("apiKeyTextBox"));
                Assert.Equal(CommonFunction.GetMaskedValue(apiKey, 8, 0), Ui.Run(() => box.Text));
                // The API key stays masked and read-only until it is viewed.
                Assert.True(Ui.Run(() => box.ReadOnly));
                // The first click shows the real key and changes the caption to 숨기기; the second
                // click masks it again and restores 보기.
                app.Click("btnViewApiKey");
                Assert.Equal(apiKey, Ui.Run(() => box.Text));
                Assert.Equal("숨기기", Ui.Run(() => app.Field<Button>("btnViewApiKey").Text));
                app.Click("btnViewApiKey");
                Assert.Equal(CommonFunction.GetMaskedValue(apiKey, 8, 0), Ui.Run(() => box.Text));
                Assert.Equal("보기", Ui.Run(() => app.Field<Button>("btnViewApiKey").Text));
                // 설정불러오기 discards an unsaved change
                Ui.Run(() => app.Field<NumericUpDown>("takeProfitNumericUpDown").Value = 1m);
                // Loading reads the saved file again, replacing the unsaved 1 with the stored
                // 7.25.
                app.Click("loadButton");
                Assert.Equal(7.25m, Ui.Run(() => app.Field<NumericUpDown>("takeProfitNumericUpDown").Value));
            }
        }

        [Fact]
        public void Settings_ControlsFollowTheOptions()
        {
            using (var app = new App())
            {
                // F shortens the private-field lookups used throughout the block below.
                T F<T>(string n) => app.Field<T>(n);
                Ui.Run(() =>
                {
                    // once-amount label: fixed amount, or a rate of the USD deposit shown
                    F<Label>("amountLabel4").Text = "2,000.00";
                    F<NumericUpDown>("onceAmountNumericUpDown").Value = 500m;
                    F<NumericUpDown>("onceRateAmountNumericUpDown").Value = 10m;
                    F<RadioButton>("buyTypeRadioButton2").Checked = true;
                    // In rate mode the label shows 10 percent of the 2,000.00 deposit, that is
                    // 200, and the fixed-amount box is locked.
                    Assert.Equal("200", F<Label>("onceAmountLabel").Text);
                    Assert.False(F<NumericUpDown>("onceAmountNumericUpDown").Enabled);
                    Assert.True(F<NumericUpDown>("onceRateAmountNumericUpDown").Enabled);
                    F<RadioButton>("buyTypeRadioButton1").Checked = true;
                    // In fixed mode the label shows the 500 entered, and the rate box is locked
                    // instead.
                    Assert.Equal("500", F<Label>("onceAmountLabel").Text);
                    Assert.True(F<NumericUpDown>("onceAmountNumericUpDown").Enabled);
                    Assert.False(F<NumericUpDown>("onceRateAmountNumericUpDown").Enabled);

                    // market order (03) has no limit price: hoga box and cancel options off
                    F<CheckBox>("buyCancelCheckBox").Checked = true;
                    F<ComboBox>("optionBuyComboBox").SelectedItem = "03 시장가";
                    Assert.False(F<NumericUpDown>("buyHogaNumericUpDown").Enabled);
                    // Both Enabled and Checked must be false: choosing the market order unticks
                    // the cancel box as well as locking it.
                    Assert.False(F<CheckBox>("buyCancelCheckBox").Enabled || F<CheckBox>("buyCancelCheckBox").Checked);
                    F<ComboBox>("optionSellComboBox").SelectedItem = "03 시장가";
                    Assert.False(F<NumericUpDown>("sellHogaNumericUpDown").Enabled);
                    F<ComboBox>("optionBuyComboBox").SelectedItem = "00 지정가";
                    // Switching back to the limit order re-enables both the hoga box and the
                    // cancel box.
                    Assert.True(F<NumericUpDown>("buyHogaNumericUpDown").Enabled && F<CheckBox>("buyCancelCheckBox").Enabled);

                    // US regular session box: pickers locked to 09:30-16:00 New York in Korea time
                    var ny = TimeZoneInfo.FindSystemTimeZoneById("America/New_York");
                    var seoul = TimeZoneInfo.FindSystemTimeZoneById("Asia/Seoul");
                    // Kst converts a New York time on today's date to Seoul time, so daylight
                    // saving is followed. For example, 09:30 becomes 22:30 under EDT (UTC−4 to
                    // UTC+9) and 23:30 under EST.
                    string Kst(int h, int m) => TimeZoneInfo.ConvertTime(DateTime.SpecifyKind(DateTime.Today.AddHours(h).AddMinutes(m), DateTimeKind.Unspecified), ny, seoul).ToString("HH:mm");
                    F<CheckBox>("buyTimeCheckBox").Checked = true;
                    // While the box is ticked, the pickers are locked and hold the converted
                    // session times.
                    Assert.False(F<DateTimePicker>("buyTimePicker1").Enabled);
                    Assert.Equal(Kst(9, 30), F<DateTimePicker>("buyTimePicker1").Value.ToString("HH:mm"));
                    Assert.Equal(Kst(16, 0), F<DateTimePicker>("buyTimePicker2").Value.ToString("HH:mm"));
                    F<CheckBox>("buyTimeCheckBox").Checked = false;
                    Assert.True(F<DateTimePicker>("buyTimePicker1").Enabled);

                    // 도움말 box switches the tooltips
                    var help = F<CheckBox>("toolTipShowCheckBox");
                    // The box is flipped from whatever its state is, and both the caption and the
                    // tooltip's Active flag must follow it.
                    help.Checked = !help.Checked;
                    Assert.Equal(help.Checked ? "도움말 ON" : "도움말 OFF", help.Text);
                    Assert.Equal(help.Checked, F<ToolTip>("toolTip1").Active);

                    // 자동시작 saves at once
                    F<CheckBox>("autoStartCheckBox").Checked = true;
                });
                Assert.True(app.LogSays("자동시작 설정이 완료 되었습니다."), app.Log);
                // The file already holds true here although saveButton was never clicked.
                Assert.True((bool)JObject.Parse(File.ReadAllText(Constants.CONFIG_FILE_PATH))["autoStartCheckBox"]);
            }
        }

        // the start-up notice goes to the chat service; its refusal (blank chat id) is logged.
        [Theory]
        [InlineData("55501", true)]
        [InlineData(" ", false)]
        public void Chat_StartNotice_DeliveredOrRefusalLogged(string chatId, bool delivered)
        {
            // A random token per run lets the chat record be matched to this run alone.
            string token = "T" + Guid.NewGuid().ToString("N");
            using (var app = new App())
            {
                Ui.Run(() =>
                {
                    app.Field<CheckBox>("telegramCheckBox").Checked = true;
                    app.Field<TextBox>("telegramTokenTextBox").Text = token;
                    app.Field<TextBox>("telegramChatIdTextBox").Text = chatId;
                });
                // The saved file is what the second app starts from, and that start is what sends
                // the notice.
                app.Click("saveButton");
            }
            using (var app = new App(keepFiles: true))
            {
                // A chat id of a single space is refused by the chat service, and the failure is
                // logged instead of a message being recorded.
                if (delivered)
                    Assert.True(Ui.WaitFor(() => JArray.Parse(Ui.Get("/stub/chat")).Any(m => (string)m["token"] == token
                        && (string)m["chat_id"] == chatId && ((string)m["text"]).Contains("자동매매 프로그램이 실행되었습니다."))), Ui.Get("/stub/chat"));
                else
                    Assert.True(app.LogSays("텔레그램 메시지 전송에 실패하였습니다."), app.Log);
            }
        }
    }
}
