namespace MiviVel
{
    /// <summary>
    /// 해외 거래소 코드를 주문/시세/실시간 키 형식으로 변환한다.
    /// </summary>
    public static class ExchangeMap
    {
        /// <summary>
        /// Folds every known spelling of an exchange into one of three keys. Null, empty and any
        /// unrecognized code all fall through to NAS, so a typo is silently routed to NASDAQ.
        /// </summary>
        private static string Key(string ex)
        {
            if (string.IsNullOrEmpty(ex)) return "NAS";
            ex = ex.Trim().ToUpperInvariant().Replace("_DLY", "");
            if (ex.StartsWith("NASD") || ex == "NAS" || ex == "BATS" || ex == "DNAS" || ex == "BAQ") return "NAS";
            if (ex.StartsWith("NYS") || ex == "NYSE" || ex == "DNYS" || ex == "BAY") return "NYS";
            if (ex.StartsWith("AMS") || ex == "AMEX" || ex == "AMS" || ex == "DAMS" || ex == "BAA" || ex == "ARCA") return "AMS";
            return "NAS";
        }

        public static string ToOrderCode(string ex)
        {
            switch (Key(ex))
            {
                case "NYS": return "NYSE";
                case "AMS": return "AMEX";
                default: return "NASD";
            }
        }

        /// <summary>
        /// The price query uses the three-letter key as it stands, for example "AMEX" becomes
        /// "AMS".
        /// </summary>
        public static string ToPriceExcd(string ex)
        {
            return Key(ex);
        }

        /// <summary>
        /// Real-time keys prefix the key with D, so "NYSE" gives "DNYS".
        /// </summary>
        public static string ToRtKeyPrefix(string ex)
        {
            return "D" + Key(ex);
        }

        /// <summary>
        /// A _DLY suffix is stripped before checking, as in Key. ARCA passes here and maps to AMS
        /// there, where the broker lists NYSE Arca.
        /// </summary>
        public static bool IsSupported(string ex)
        {
            if (string.IsNullOrEmpty(ex)) return false;
            string code = ex.Trim().ToUpperInvariant().Replace("_DLY", "");
            return code.StartsWith("NAS") || code == "NYSE" || code.StartsWith("NYS") || code == "AMEX"
                || code.StartsWith("AMS") || code == "BATS" || code == "ARCA" || code == "NASD";
        }
    }
}
