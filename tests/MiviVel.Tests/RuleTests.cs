using MiviVel;
using Xunit;

namespace MiviVel.Tests
{
    public class RuleTests
    {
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
    }
}
