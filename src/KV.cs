/*
 * Converts numeric text to numbers and formats prices; null, blank or unparsable input becomes
 * zero instead of throwing.
 */
using System.Globalization;

namespace MiviVel
{
    /// <summary>
    /// 콤마가 포함된 숫자 문자열을 숫자로 변환한다. 실패 시 0.
    /// </summary>
    internal static class KV
    {
        internal static long L(string s)
        {
            long value;
            if (!long.TryParse(Clean(s), out value)) return 0L;
            return value;
        }

        internal static int I(string s)
        {
            int value;
            if (!int.TryParse(Clean(s), out value)) return 0;
            return value;
        }

        internal static double D(string s)
        {
            double value;
            if (!double.TryParse(Clean(s), NumberStyles.Any, CultureInfo.InvariantCulture, out value)) return 0d;
            return value;
        }

        internal static decimal Dec(string s)
        {
            decimal value;
            if (!decimal.TryParse(Clean(s), NumberStyles.Any, CultureInfo.InvariantCulture, out value)) return decimal.Zero;
            return value;
        }

        /// <summary>
        /// N4 follows the current culture; for example 1234.5 gives "1,234.5000" under en-US.
        /// </summary>
        internal static string FmtPrice(decimal p)
        {
            return p.ToString("N4");
        }

        /// <summary>
        /// Trims the text and strips every comma, and maps null or whitespace to "0", so those
        /// inputs parse to zero.
        /// </summary>
        private static string Clean(string s)
        {
            if (!string.IsNullOrWhiteSpace(s)) return s.Trim().Replace(",", "");
            return "0";
        }
    }
}
