/*
 * Holds a flat set of program settings as string properties plus one boolean, isEncrypted. Its
 * only behaviour is a parameterless constructor and a UTF-8 round-trip helper. Public settable
 * properties and the public parameterless constructor let a name-matching serializer such as
 * Json.NET fill an instance key by key. No property has an initializer, so an unassigned value
 * stays null and isEncrypted stays false. Check box, radio, picker and numeric values are all kept
 * as text, so callers own the conversion back to bool, number or time and must cope with null or
 * unparsable text.
 */
namespace MiviVel
{
    /// <summary>
    /// Several settings come in numbered families that line up by suffix, and some families start
    /// with an unsuffixed member, so code that builds property names from an index must treat slot
    /// 1 specially, as noted below.
    /// </summary>
    public class ConfigModel
    {
        /// <summary>
        /// jsonString is a plain property like the rest; nothing in this class fills it from the
        /// other properties or parses it into them.
        /// </summary>
        public string jsonString { get; set; }
        public string autoStartCheckBox { get; set; }
        public string sellConditionCheckBox { get; set; }
        /// <summary>
        /// buyConditionComboBox through buyConditionComboBox7 form seven slots whose first member
        /// has no suffix; buyCondAmountNumericUpDown uses the same scheme (unsuffixed, then 2 to
        /// 7), so slot 3 is buyConditionComboBox3 beside buyCondAmountNumericUpDown3.
        /// </summary>
        public string buyConditionComboBox { get; set; }
        public string buyConditionComboBox2 { get; set; }
        public string buyConditionComboBox3 { get; set; }
        public string buyConditionComboBox4 { get; set; }
        public string buyConditionComboBox5 { get; set; }
        public string buyConditionComboBox6 { get; set; }
        public string buyConditionComboBox7 { get; set; }
        /// <summary>
        /// The three sell-condition slots follow the same pattern (unsuffixed, 2, 3), as does
        /// sellCondRateNumericUpDown further down.
        /// </summary>
        public string sellConditionComboBox { get; set; }
        public string sellConditionComboBox2 { get; set; }
        public string sellConditionComboBox3 { get; set; }
        /// <summary>
        /// Numeric values are held as strings. If they are read with KV.D or KV.Dec, a null or
        /// blank value becomes 0, "1,500" becomes 1500, and text that fails to parse also becomes
        /// 0, so a zero cannot be told apart from a missing entry.
        /// </summary>
        public string onceAmountNumericUpDown { get; set; }
        public string totalCountNumericUpDown { get; set; }
        public string autoBuyCheckBox { get; set; }
        /// <summary>
        /// waterCheckBox, waterCountNumericUpDown and waterRateNumericUpDown are separate
        /// properties from the suffixed family waterCheckBox1 to waterRateNumericUpDown5 further
        /// down, not its first slot.
        /// </summary>
        public string waterCheckBox { get; set; }
        public string waterCountNumericUpDown { get; set; }
        public string waterRateNumericUpDown { get; set; }
        /// <summary>
        /// buyTimePicker1 and buyTimePicker2 store time values as text in whatever format the
        /// writer used; this class does no parsing and no ordering check between them.
        /// </summary>
        public string buyTimePicker1 { get; set; }
        public string buyTimePicker2 { get; set; }
        public string optionBuyComboBox { get; set; }
        public string buyHogaNumericUpDown { get; set; }
        public string buyReorderGainNumericUpDown { get; set; }
        public string sellReorderGainNumericUpDown { get; set; }
        public string waterResetBuyCheckBox { get; set; }
        public string waterProfitNumericUpDown { get; set; }
        public string autoSellCheckBox { get; set; }
        /// <summary>
        /// Radio-button pairs such as sellTypeRadioButton1 and sellTypeRadioButton2 are two
        /// independent strings. Nothing here keeps exactly one of them set, so a loaded file can
        /// carry both or neither.
        /// </summary>
        public string sellTypeRadioButton1 { get; set; }
        public string sellTypeRadioButton2 { get; set; }
        /// <summary>
        /// divideCheckBox is a single setting distinct from divideCheckBox1 to divideCheckBox5.
        /// </summary>
        public string divideCheckBox { get; set; }
        public string takeProfitNumericUpDown { get; set; }
        /// <summary>
        /// startProfitNumericUpDown and stopProfitNumericUpDown have counterparts only with suffix
        /// 3, later in the class. No suffix 2 version exists, so index-driven code must not assume
        /// a continuous range.
        /// </summary>
        public string startProfitNumericUpDown { get; set; }
        public string stopProfitNumericUpDown { get; set; }
        public string stopLossCheckBox { get; set; }
        public string stopLossNumericUpDown { get; set; }
        public string optionSellComboBox { get; set; }
        public string sellHogaNumericUpDown { get; set; }
        public string timeSellCheckBox { get; set; }
        public string delaySellCheckBox { get; set; }
        public string timeSellNumericUpDown { get; set; }
        public string delaySellNumericUpDown { get; set; }
        public string buyTimeCheckBox { get; set; }
        public string takeProfitCheckBox { get; set; }
        /// <summary>
        /// The divide family runs 1 to 5 across four parallel suffixed properties (check box,
        /// count, amount and rate); slot k is the four properties ending in k.
        /// </summary>
        public string divideCheckBox1 { get; set; }
        public string divideCheckBox2 { get; set; }
        public string divideCheckBox3 { get; set; }
        public string divideCheckBox4 { get; set; }
        public string divideCheckBox5 { get; set; }
        public string divideCountNumericUpDown1 { get; set; }
        public string divideCountNumericUpDown2 { get; set; }
        public string divideCountNumericUpDown3 { get; set; }
        public string divideCountNumericUpDown4 { get; set; }
        public string divideCountNumericUpDown5 { get; set; }
        public string divideAmountNumericUpDown1 { get; set; }
        public string divideAmountNumericUpDown2 { get; set; }
        public string divideAmountNumericUpDown3 { get; set; }
        public string divideAmountNumericUpDown4 { get; set; }
        public string divideAmountNumericUpDown5 { get; set; }
        public string divideRateNumericUpDown1 { get; set; }
        public string divideRateNumericUpDown2 { get; set; }
        public string divideRateNumericUpDown3 { get; set; }
        public string divideRateNumericUpDown4 { get; set; }
        public string divideRateNumericUpDown5 { get; set; }
        public string telegramCheckBox { get; set; }
        public string telegramTokenTextBox { get; set; }
        public string telegramChatIdTextBox { get; set; }
        /// <summary>
        /// The water and fire families each run 1 to 5 over check box, count, rate and percent,
        /// which gives forty properties that are read by matching suffix.
        /// </summary>
        public string waterCheckBox1 { get; set; }
        public string waterCheckBox2 { get; set; }
        public string waterCheckBox3 { get; set; }
        public string waterCheckBox4 { get; set; }
        public string waterCheckBox5 { get; set; }
        public string fireCheckBox1 { get; set; }
        public string fireCheckBox2 { get; set; }
        public string fireCheckBox3 { get; set; }
        public string fireCheckBox4 { get; set; }
        public string fireCheckBox5 { get; set; }
        public string waterCountNumericUpDown1 { get; set; }
        public string waterCountNumericUpDown2 { get; set; }
        public string waterCountNumericUpDown3 { get; set; }
        public string waterCountNumericUpDown4 { get; set; }
        public string waterCountNumericUpDown5 { get; set; }
        public string fireCountNumericUpDown1 { get; set; }
        public string fireCountNumericUpDown2 { get; set; }
        public string fireCountNumericUpDown3 { get; set; }
        public string fireCountNumericUpDown4 { get; set; }
        public string fireCountNumericUpDown5 { get; set; }
        public string waterRateNumericUpDown1 { get; set; }
        public string waterRateNumericUpDown2 { get; set; }
        public string waterRateNumericUpDown3 { get; set; }
        public string waterRateNumericUpDown4 { get; set; }
        public string waterRateNumericUpDown5 { get; set; }
        public string fireRateNumericUpDown1 { get; set; }
        public string fireRateNumericUpDown2 { get; set; }
        public string fireRateNumericUpDown3 { get; set; }
        public string fireRateNumericUpDown4 { get; set; }
        public string fireRateNumericUpDown5 { get; set; }
        public string waterPercentNumericUpDown1 { get; set; }
        public string waterPercentNumericUpDown2 { get; set; }
        public string waterPercentNumericUpDown3 { get; set; }
        public string waterPercentNumericUpDown4 { get; set; }
        public string waterPercentNumericUpDown5 { get; set; }
        public string firePercentNumericUpDown1 { get; set; }
        public string firePercentNumericUpDown2 { get; set; }
        public string firePercentNumericUpDown3 { get; set; }
        public string firePercentNumericUpDown4 { get; set; }
        public string firePercentNumericUpDown5 { get; set; }
        public string allSellCheckBox { get; set; }
        /// <summary>
        /// allSellDateTimePicker holds a date or time as text, so comparing it with a clock value
        /// needs a parse step that this class does not provide.
        /// </summary>
        public string allSellDateTimePicker { get; set; }
        public string daySellStopCheckBox { get; set; }
        public string buyCondAmountNumericUpDown { get; set; }
        public string buyCondAmountNumericUpDown2 { get; set; }
        public string buyCondAmountNumericUpDown3 { get; set; }
        public string buyCondAmountNumericUpDown4 { get; set; }
        public string buyCondAmountNumericUpDown5 { get; set; }
        public string buyCondAmountNumericUpDown6 { get; set; }
        public string buyCondAmountNumericUpDown7 { get; set; }
        public string sellCondRateNumericUpDown { get; set; }
        public string sellCondRateNumericUpDown2 { get; set; }
        public string sellCondRateNumericUpDown3 { get; set; }
        public string useOnecAmoutCheckBox { get; set; }
        public string sellRateAllCheckBox { get; set; }
        public string buyTypeRadioButton1 { get; set; }
        public string buyTypeRadioButton2 { get; set; }
        public string onceRateAmountNumericUpDown { get; set; }
        public string toolTipShowCheckBox { get; set; }
        public string reBuyCheckBox { get; set; }
        public string buyCancelCheckBox { get; set; }
        public string sellCancelCheckBox { get; set; }
        public string buyWaitSecondNumericUpDown { get; set; }
        public string sellWaitSecondNumericUpDown { get; set; }
        public string buyCancelDirectCheckBox { get; set; }
        public string sellCancelDirectCheckBox { get; set; }
        public string divideResetSellCheckBox { get; set; }
        public string divideResetSellNumericUpDown { get; set; }
        public string oneBuyCheckBox { get; set; }
        public string waterRadioButton1 { get; set; }
        public string waterRadioButton2 { get; set; }
        /// <summary>
        /// divideLossCheckBox stands apart from the family divideLossCheckBox1 to
        /// divideLossCheckBox5, whose slots also carry count, rate and amount properties; the
        /// amount members appear later, after the radio pairs.
        /// </summary>
        public string divideLossCheckBox { get; set; }
        public string divideLossCheckBox1 { get; set; }
        public string divideLossCheckBox2 { get; set; }
        public string divideLossCheckBox3 { get; set; }
        public string divideLossCheckBox4 { get; set; }
        public string divideLossCheckBox5 { get; set; }
        public string divideLossCountNumericUpDown1 { get; set; }
        public string divideLossCountNumericUpDown2 { get; set; }
        public string divideLossCountNumericUpDown3 { get; set; }
        public string divideLossCountNumericUpDown4 { get; set; }
        public string divideLossCountNumericUpDown5 { get; set; }
        public string divideLossRateNumericUpDown1 { get; set; }
        public string divideLossRateNumericUpDown2 { get; set; }
        public string divideLossRateNumericUpDown3 { get; set; }
        public string divideLossRateNumericUpDown4 { get; set; }
        public string divideLossRateNumericUpDown5 { get; set; }
        public string allSellNumericUpDown { get; set; }
        public string fireCheckBox { get; set; }
        public string fireRadioButton1 { get; set; }
        public string fireRadioButton2 { get; set; }
        /// <summary>
        /// approveKeyTextBox and the later key, account and id text fields are stored exactly as
        /// given, with no trimming or validation.
        /// </summary>
        public string approveKeyTextBox { get; set; }
        public string tradingviewCheckBox { get; set; }
        public string tradingviewRadioButton1 { get; set; }
        public string tradingviewRadioButton2 { get; set; }
        public string tradingviewPercentNumericUpDown { get; set; }
        public string tradingviewCountNumericUpDown { get; set; }
        public string tradingviewMaxCheckBox { get; set; }
        public string tradingviewMaxNumericUpDown { get; set; }
        public string tradingviewMaxCountCheckBox { get; set; }
        public string tradingviewMaxCountNumericUpDown { get; set; }
        public string apiKeyTextBox { get; set; }
        public string secretKeyTextBox { get; set; }
        public string accountTextBox { get; set; }
        public string htsIdTextBox { get; set; }
        public string sellTypeCheckBox2 { get; set; }
        public string sellTypeCheckBox3 { get; set; }
        public string startProfitNumericUpDown3 { get; set; }
        public string stopProfitNumericUpDown3 { get; set; }
        public string divideLossRadioButton1 { get; set; }
        public string divideLossRadioButton2 { get; set; }
        public string divideRadioButton1 { get; set; }
        public string divideRadioButton2 { get; set; }
        public string divideLossAmountNumericUpDown1 { get; set; }
        public string divideLossAmountNumericUpDown2 { get; set; }
        public string divideLossAmountNumericUpDown3 { get; set; }
        public string divideLossAmountNumericUpDown4 { get; set; }
        public string divideLossAmountNumericUpDown5 { get; set; }
        public string autoBuyAllCheckBox { get; set; }
        public string autoSellAllCheckBox { get; set; }
        /// <summary>
        /// isEncrypted is the only non-string property and defaults to false. The class only
        /// carries it, because no member here encrypts or decrypts anything.
        /// </summary>
        public bool isEncrypted { get; set; }

        public ConfigModel()
        {
        }

        /// <summary>
        /// Encodes the value to UTF-8 bytes and decodes them back, so a well-formed string comes
        /// back equal to the input. An unpaired surrogate comes back as U+FFFD, and a null argument
        /// makes GetBytes throw ArgumentNullException.
        /// </summary>
        public string getDecode(string inputValue)
        {
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(inputValue);
            return System.Text.Encoding.UTF8.GetString(bytes);
        }
    }
}
