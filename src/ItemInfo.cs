/*
 * Holds a stock's code, name and market as settable properties; the three-argument constructor
 * first runs the two-argument one, which leaves market null.
 */
namespace MiviVel
{
    /// <summary>
    /// 종목 정보 (매수목록, 종목 리스트).
    /// </summary>
    public class ItemInfo
    {
        public ItemInfo(string itemCode, string itemName)
        {
            this.itemCode = itemCode;
            this.itemName = itemName;
        }

        public ItemInfo(string itemCode, string itemName, string market) : this(itemCode, itemName)
        {
            this.market = market;
        }

        public string itemCode { get; set; }
        public string itemName { get; set; }
        public string market { get; set; }
    }
}
