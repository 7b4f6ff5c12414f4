/*
 * Formats a BigInteger for display. Numbers of up to four digits stay as they are. Longer ones
 * become one to three leading digits, two truncated decimals with trailing zeros trimmed, and a
 * unit suffix for each further group of three digits. A minus sign is kept after the prefix.
 */
using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// Short text for big numbers from 10000 up: 1234567 gives "1.23M".
    /// </summary>
    public static class BigIntToShortHelper
    {
        public enum ShortType
        {
            ShortLine,
        }

        private static string[] m_Units = { "", "K", "M", "B", "T", "aa", "ab", "ac", "ad", "ae", "af", "ag" };

        public static string BigToShortString(BigInteger value, string prefix = "", ShortType type = ShortType.ShortLine)
        {
            string text = value.ToString();
            bool negative = text.StartsWith("-");
            if (negative)
            {
                text = text.Substring(1);
            }
            // Counts the groups of three digits after the first: 7 digits give 2, "M". Past the
            // table's end the last unit is used, and the extra digits stay in front.
            int unit = (text.Length - 1) / 3;
            if (unit >= m_Units.Length)
            {
                unit = m_Units.Length - 1;
            }
            string result = text;
            if (text.Length > 4 && unit > 0)
            {
                int head = text.Length - unit * 3;
                // Digits are cut, not rounded, so 1239999 gives "1.23M". 10000 gives "10.00",
                // which is trimmed to "10K".
                result = (text.Substring(0, head) + "." + text.Substring(head, 2)).TrimEnd('0').TrimEnd('.') + m_Units[unit];
            }
            return prefix + (negative ? "-" : "") + result;
        }
    }
}
