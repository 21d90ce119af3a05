/*
 * Snapshots the trading form's settings into one JSON object, writes it to the configured file
 * path and then reloads the settings through loadConfig, which the load button also calls
 * directly. saveConfig reads checkbox and radio-button states, numeric up-down values, the text of
 * the time pickers and combo boxes, and a set of backing fields for keys and account data. Those
 * backing fields are written separately from the controls, and most of them are passed through
 * CommonFunction.EncryptField before being stored. The order of work is fixed: sync, build the
 * object, serialize, write, reload, then report to the message box.
 */
using System;
using System.Windows.Forms;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MiviVel
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Builds the whole object in memory before anything touches the disk, so an exception
        /// while reading a control or encrypting a field leaves the existing file as it was. Once
        /// the write succeeds, the reload and the two message lines follow. If the write throws,
        /// neither runs, so the user sees no completion message for a save that did not happen.
        /// </summary>
        private void saveConfig()
        {
            // Runs before any control or backing field below is read, so anything it refreshes is
            // already in place when the snapshot is taken. Moving it after the JObject is built
            // would save whatever those values held before the sync.
            SyncVisibleKeyValues();

            // Each key is a string literal that mirrors a control's name, so renaming a control in
            // the designer leaves the saved key unchanged as long as the literal is kept. The
            // value type follows the control. Checked gives a JSON boolean, for example a ticked
            // autoStartCheckBox becomes "autoStartCheckBox": true. NumericUpDown.Value gives a
            // decimal number, and Text gives a string. The time pickers and combo boxes are saved
            // as their displayed text, so the stored time string depends on the picker's display
            // format. The token, chat id, approve key, API key and secret key come from backing
            // fields run through EncryptField. The account and HTS id backing fields are stored as
            // they are. The isEncrypted entry is always written as true. Keys must stay unique:
            // JObject rejects a second property with a name already present, so a duplicated key
            // throws here and nothing is saved.
            JObject configFile = new JObject(
                new JProperty("autoStartCheckBox", autoStartCheckBox.Checked),
                new JProperty("onceAmountNumericUpDown", onceAmountNumericUpDown.Value),
                new JProperty("totalCountNumericUpDown", totalCountNumericUpDown.Value),
                new JProperty("buyTypeRadioButton1", buyTypeRadioButton1.Checked),
                new JProperty("buyTypeRadioButton2", buyTypeRadioButton2.Checked),
                new JProperty("onceRateAmountNumericUpDown", onceRateAmountNumericUpDown.Value),
                new JProperty("autoBuyCheckBox", autoBuyCheckBox.Checked),
                new JProperty("waterCheckBox", waterCheckBox.Checked),
                new JProperty("buyTimePicker1", buyTimePicker1.Text),
                new JProperty("buyTimePicker2", buyTimePicker2.Text),
                new JProperty("optionBuyComboBox", optionBuyComboBox.Text),
                new JProperty("buyHogaNumericUpDown", buyHogaNumericUpDown.Value),
                new JProperty("buyReorderGainNumericUpDown", buyReorderGainNumericUpDown.Value),
                new JProperty("sellReorderGainNumericUpDown", sellReorderGainNumericUpDown.Value),
                new JProperty("waterResetBuyCheckBox", waterResetBuyCheckBox.Checked),
                new JProperty("waterProfitNumericUpDown", waterProfitNumericUpDown.Value),
                new JProperty("autoSellCheckBox", autoSellCheckBox.Checked),
                new JProperty("divideCheckBox", divideCheckBox.Checked),
                new JProperty("takeProfitNumericUpDown", takeProfitNumericUpDown.Value),
                new JProperty("startProfitNumericUpDown", startProfitNumericUpDown.Value),
                new JProperty("stopProfitNumericUpDown", stopProfitNumericUpDown.Value),
                new JProperty("stopLossCheckBox", stopLossCheckBox.Checked),
                new JProperty("stopLossNumericUpDown", stopLossNumericUpDown.Value),
                new JProperty("optionSellComboBox", optionSellComboBox.Text),
                new JProperty("sellHogaNumericUpDown", sellHogaNumericUpDown.Value),
                new JProperty("timeSellCheckBox", timeSellCheckBox.Checked),
                new JProperty("delaySellCheckBox", delaySellCheckBox.Checked),
                new JProperty("timeSellNumericUpDown", timeSellNumericUpDown.Value),
                new JProperty("delaySellNumericUpDown", delaySellNumericUpDown.Value),
                new JProperty("takeProfitCheckBox", takeProfitCheckBox.Checked),
                new JProperty("buyTimeCheckBox", buyTimeCheckBox.Checked),
                new JProperty("divideCheckBox1", divideCheckBox1.Checked),
                new JProperty("divideCheckBox2", divideCheckBox2.Checked),
                new JProperty("divideCheckBox3", divideCheckBox3.Checked),
                new JProperty("divideCheckBox4", divideCheckBox4.Checked),
                new JProperty("divideCheckBox5", divideCheckBox5.Checked),
                new JProperty("divideCountNumericUpDown1", divideCountNumericUpDown1.Value),
                new JProperty("divideCountNumericUpDown2", divideCountNumericUpDown2.Value),
                new JProperty("divideCountNumericUpDown3", divideCountNumericUpDown3.Value),
                new JProperty("divideCountNumericUpDown4", divideCountNumericUpDown4.Value),
                new JProperty("divideCountNumericUpDown5", divideCountNumericUpDown5.Value),
                new JProperty("divideAmountNumericUpDown1", divideAmountNumericUpDown1.Value),
                new JProperty("divideAmountNumericUpDown2", divideAmountNumericUpDown2.Value),
                new JProperty("divideAmountNumericUpDown3", divideAmountNumericUpDown3.Value),
                new JProperty("divideAmountNumericUpDown4", divideAmountNumericUpDown4.Value),
                new JProperty("divideAmountNumericUpDown5", divideAmountNumericUpDown5.Value),
                new JProperty("divideRateNumericUpDown1", divideRateNumericUpDown1.Value),
                new JProperty("divideRateNumericUpDown2", divideRateNumericUpDown2.Value),
                new JProperty("divideRateNumericUpDown3", divideRateNumericUpDown3.Value),
                new JProperty("divideRateNumericUpDown4", divideRateNumericUpDown4.Value),
                new JProperty("divideRateNumericUpDown5", divideRateNumericUpDown5.Value),
                new JProperty("telegramCheckBox", telegramCheckBox.Checked),
                new JProperty("telegramTokenTextBox", CommonFunction.EncryptField(_tokenValue)),
                new JProperty("telegramChatIdTextBox", CommonFunction.EncryptField(_chatIdValue)),
                new JProperty("waterCheckBox1", waterCheckBox1.Checked),
                new JProperty("waterCheckBox2", waterCheckBox2.Checked),
                new JProperty("waterCheckBox3", waterCheckBox3.Checked),
                new JProperty("waterCheckBox4", waterCheckBox4.Checked),
                new JProperty("waterCheckBox5", waterCheckBox5.Checked),
                new JProperty("fireCheckBox1", fireCheckBox1.Checked),
                new JProperty("fireCheckBox2", fireCheckBox2.Checked),
                new JProperty("fireCheckBox3", fireCheckBox3.Checked),
                new JProperty("fireCheckBox4", fireCheckBox4.Checked),
                new JProperty("fireCheckBox5", fireCheckBox5.Checked),
                new JProperty("waterCountNumericUpDown1", waterCountNumericUpDown1.Value),
                new JProperty("waterCountNumericUpDown2", waterCountNumericUpDown2.Value),
                new JProperty("waterCountNumericUpDown3", waterCountNumericUpDown3.Value),
                new JProperty("waterCountNumericUpDown4", waterCountNumericUpDown4.Value),
                new JProperty("waterCountNumericUpDown5", waterCountNumericUpDown5.Value),
                new JProperty("fireCountNumericUpDown1", fireCountNumericUpDown1.Value),
                new JProperty("fireCountNumericUpDown2", fireCountNumericUpDown2.Value),
                new JProperty("fireCountNumericUpDown3", fireCountNumericUpDown3.Value),
                new JProperty("fireCountNumericUpDown4", fireCountNumericUpDown4.Value),
                new JProperty("fireCountNumericUpDown5", fireCountNumericUpDown5.Value),
                new JProperty("waterRateNumericUpDown1", waterRateNumericUpDown1.Value),
                new JProperty("waterRateNumericUpDown2", waterRateNumericUpDown2.Value),
                new JProperty("waterRateNumericUpDown3", waterRateNumericUpDown3.Value),
                new JProperty("waterRateNumericUpDown4", waterRateNumericUpDown4.Value),
                new JProperty("waterRateNumericUpDown5", waterRateNumericUpDown5.Value),
                new JProperty("fireRateNumericUpDown1", fireRateNumericUpDown1.Value),
                new JProperty("fireRateNumericUpDown2", fireRateNumericUpDown2.Value),
                new JProperty("fireRateNumericUpDown3", fireRateNumericUpDown3.Value),
                new JProperty("fireRateNumericUpDown4", fireRateNumericUpDown4.Value),
                new JProperty("fireRateNumericUpDown5", fireRateNumericUpDown5.Value),
                new JProperty("waterPercentNumericUpDown1", waterPercentNumericUpDown1.Value),
                new JProperty("waterPercentNumericUpDown2", waterPercentNumericUpDown2.Value),
                new JProperty("waterPercentNumericUpDown3", waterPercentNumericUpDown3.Value),
                new JProperty("waterPercentNumericUpDown4", waterPercentNumericUpDown4.Value),
                new JProperty("waterPercentNumericUpDown5", waterPercentNumericUpDown5.Value),
                new JProperty("firePercentNumericUpDown1", firePercentNumericUpDown1.Value),
                new JProperty("firePercentNumericUpDown2", firePercentNumericUpDown2.Value),
                new JProperty("firePercentNumericUpDown3", firePercentNumericUpDown3.Value),
                new JProperty("firePercentNumericUpDown4", firePercentNumericUpDown4.Value),
                new JProperty("firePercentNumericUpDown5", firePercentNumericUpDown5.Value),
                new JProperty("allSellCheckBox", allSellCheckBox.Checked),
                new JProperty("allSellDateTimePicker", allSellDateTimePicker.Text),
                new JProperty("daySellStopCheckBox", daySellStopCheckBox.Checked),
                new JProperty("toolTipShowCheckBox", toolTipShowCheckBox.Checked),
                new JProperty("reBuyCheckBox", reBuyCheckBox.Checked),
                new JProperty("buyCancelCheckBox", buyCancelCheckBox.Checked),
                new JProperty("sellCancelCheckBox", sellCancelCheckBox.Checked),
                new JProperty("buyCancelDirectCheckBox", buyCancelDirectCheckBox.Checked),
                new JProperty("sellCancelDirectCheckBox", sellCancelDirectCheckBox.Checked),
                new JProperty("buyWaitSecondNumericUpDown", buyWaitSecondNumericUpDown.Value),
                new JProperty("sellWaitSecondNumericUpDown", sellWaitSecondNumericUpDown.Value),
                new JProperty("divideResetSellCheckBox", divideResetSellCheckBox.Checked),
                new JProperty("divideResetSellNumericUpDown", divideResetSellNumericUpDown.Value),
                new JProperty("oneBuyCheckBox", oneBuyCheckBox.Checked),
                new JProperty("waterRadioButton1", waterRadioButton1.Checked),
                new JProperty("waterRadioButton2", waterRadioButton2.Checked),
                new JProperty("divideLossCheckBox", divideLossCheckBox.Checked),
                new JProperty("divideLossCheckBox1", divideLossCheckBox1.Checked),
                new JProperty("divideLossCheckBox2", divideLossCheckBox2.Checked),
                new JProperty("divideLossCheckBox3", divideLossCheckBox3.Checked),
                new JProperty("divideLossCheckBox4", divideLossCheckBox4.Checked),
                new JProperty("divideLossCheckBox5", divideLossCheckBox5.Checked),
                new JProperty("divideLossCountNumericUpDown1", divideLossCountNumericUpDown1.Value),
                new JProperty("divideLossCountNumericUpDown2", divideLossCountNumericUpDown2.Value),
                new JProperty("divideLossCountNumericUpDown3", divideLossCountNumericUpDown3.Value),
                new JProperty("divideLossCountNumericUpDown4", divideLossCountNumericUpDown4.Value),
                new JProperty("divideLossCountNumericUpDown5", divideLossCountNumericUpDown5.Value),
                new JProperty("divideLossRateNumericUpDown1", divideLossRateNumericUpDown1.Value),
                new JProperty("divideLossRateNumericUpDown2", divideLossRateNumericUpDown2.Value),
                new JProperty("divideLossRateNumericUpDown3", divideLossRateNumericUpDown3.Value),
                new JProperty("divideLossRateNumericUpDown4", divideLossRateNumericUpDown4.Value),
                new JProperty("divideLossRateNumericUpDown5", divideLossRateNumericUpDown5.Value),
                new JProperty("allSellNumericUpDown", allSellNumericUpDown.Value),
                new JProperty("fireCheckBox", fireCheckBox.Checked),
                new JProperty("fireRadioButton1", fireRadioButton1.Checked),
                new JProperty("fireRadioButton2", fireRadioButton2.Checked),
                new JProperty("approveKeyTextBox", CommonFunction.EncryptField(_approveKeyValue)),
                new JProperty("tradingviewCheckBox", tradingviewCheckBox.Checked),
                new JProperty("tradingviewRadioButton1", tradingviewRadioButton1.Checked),
                new JProperty("tradingviewRadioButton2", tradingviewRadioButton2.Checked),
                new JProperty("tradingviewPercentNumericUpDown", tradingviewPercentNumericUpDown.Value),
                new JProperty("tradingviewCountNumericUpDown", tradingviewCountNumericUpDown.Value),
                new JProperty("tradingviewMaxCheckBox", tradingviewMaxCheckBox.Checked),
                new JProperty("tradingviewMaxNumericUpDown", tradingviewMaxNumericUpDown.Value),
                new JProperty("tradingviewMaxCountCheckBox", tradingviewMaxCountCheckBox.Checked),
                new JProperty("tradingviewMaxCountNumericUpDown", tradingviewMaxCountNumericUpDown.Value),
                new JProperty("sellTypeCheckBox2", sellTypeCheckBox2.Checked),
                new JProperty("sellTypeCheckBox3", sellTypeCheckBox3.Checked),
                new JProperty("startProfitNumericUpDown3", startProfitNumericUpDown3.Value),
                new JProperty("stopProfitNumericUpDown3", stopProfitNumericUpDown3.Value),
                new JProperty("divideLossRadioButton1", divideLossRadioButton1.Checked),
                new JProperty("divideLossRadioButton2", divideLossRadioButton2.Checked),
                new JProperty("divideRadioButton1", divideRadioButton1.Checked),
                new JProperty("divideRadioButton2", divideRadioButton2.Checked),
                new JProperty("divideLossAmountNumericUpDown1", divideLossAmountNumericUpDown1.Value),
                new JProperty("divideLossAmountNumericUpDown2", divideLossAmountNumericUpDown2.Value),
                new JProperty("divideLossAmountNumericUpDown3", divideLossAmountNumericUpDown3.Value),
                new JProperty("divideLossAmountNumericUpDown4", divideLossAmountNumericUpDown4.Value),
                new JProperty("divideLossAmountNumericUpDown5", divideLossAmountNumericUpDown5.Value),
                new JProperty("apiKeyTextBox", CommonFunction.EncryptField(_apiKeyValue)),
                new JProperty("secretKeyTextBox", CommonFunction.EncryptField(_secretKeyValue)),
                new JProperty("accountTextBox", _accountValue),
                new JProperty("htsIdTextBox", _htsIdValue),
                new JProperty("autoBuyAllCheckBox", autoBuyAllCheckBox.Checked),
                new JProperty("autoSellAllCheckBox", autoSellAllCheckBox.Checked),
                new JProperty("isEncrypted", true)
            );

            // With no Formatting argument, the object is serialized in compact form on a single
            // line, without indentation. Property order follows the order of the JProperty list
            // above, because JObject keeps insertion order.
            string jsonString = JsonConvert.SerializeObject(configFile);
            // Writes the serialized text to the path held in Constants.CONFIG_FILE_PATH. Any
            // exception this call raises propagates out of saveConfig, which skips the reload and
            // the messages below.
            CommonFunction.WriteFile(Constants.CONFIG_FILE_PATH, jsonString);

            // Reloads straight after the write, through the same method the load button uses, so
            // the form goes through the normal load path immediately after saving. Placing this
            // call before the write would reload the previous contents instead of the ones just
            // built.
            loadConfig();

            // Prints a separator line in messagTextBox so the save notice stands apart from the
            // earlier output written there.
            CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
            // Reports that the save finished. It is reached only after the write and the reload
            // have both returned without throwing.
            CommonFunction.WriteMessage(messagTextBox, "설정이 시스템에 저장완료 되었습니다.");
        }

        /// <summary>
        /// Handler for the load button. It reloads the settings on demand without saving first, so
        /// any unsaved edits made on the form are not written to the file by this path.
        /// </summary>
        private void loadButton_Click(object sender, EventArgs e)
        {
            // The same call that saveConfig makes after its write. A change to loadConfig
            // therefore affects both the explicit load button and the reload that follows every
            // save.
            loadConfig();
        }
    }
}
