/*
 * Checks rules that need no form: US price stepping after a percent move, mapping of exchange
 * codes, and encryption of stored fields.
 */
using Xunit;

namespace MiviVel.Tests
{
    public class RuleTests
    {
        /// <summary>
        /// Prices of 1 and above step by 0.01 and those below 1 by 0.0001. A sell drops to the step
        /// below (10.009 → 10.00, 0.99999 → 0.9999), while the buy cases land on the step above
        /// (10.005 → 10.01). 100 plus 1 percent gives 101.00.
        /// </summary>
        [Theory]
        [InlineData(100.00, 1.0, true, 101.00)]
        [InlineData(10.005, 0, true, 10.01)]
        [InlineData(10.009, 0, false, 10.00)]
        [InlineData(0.50005, 0, true, 0.5001)]
        [InlineData(0.99999, 0, false, 0.9999)]
        public void HogaPrice_ApplyPercent_KeepsUsPriceStep(double price, double percent, bool isBuy, double expected)
        {
            Assert.Equal((decimal)expected, new HogaPrice().ApplyPercent((decimal)price, (decimal)percent, isBuy, "AAPL"));
        }

        [Fact]
        public void ExchangeMap_Arca_RoutesToAmex()
        {
            // ARCA maps to three different codes: AMEX for orders, AMS for price lookups and DAMS
            // as the realtime key prefix.
            Assert.Equal(new[] { "AMEX", "AMS", "DAMS" }, new[] { ExchangeMap.ToOrderCode("ARCA"), ExchangeMap.ToPriceExcd("ARCA"), ExchangeMap.ToRtKeyPrefix("ARCA") });
        }

        [Fact]
        public void EncryptField_RoundTripsAndHidesTheValue()
        {
            // The mix of Korean text and base64 symbols checks that non-ASCII input and characters
            // such as / + = survive the round trip.
            string secret = "PSx7-앱키-secret/+=";
            string cipher = CommonFunction.EncryptField(secret);
            Assert.DoesNotContain(secret, cipher);
            Assert.Equal(secret, CommonFunction.DecryptField(cipher));
        }

        [Theory]
        [InlineData("plain-api-key")]                // not base64: a file written before encryption
        [InlineData("AAECAwQFBgcICQoLDA0ODw==")]     // base64 of foreign bytes: another PC's file
        [InlineData("")]
        public void DecryptField_ForeignText_GivesEmpty(string foreign)
        {
            // Every case, the empty string included, decrypts to an empty string rather than
            // throwing.
            Assert.Equal("", CommonFunction.DecryptField(foreign));
        }
    }
}
