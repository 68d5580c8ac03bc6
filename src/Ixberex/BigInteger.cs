/*
 * Wraps System.Numerics.BigInteger as a reference type with addition, subtraction, comparison and
 * invariant-culture text. It also formats values in short form with a unit suffix, such as 1.5K.
 */
using System.Globalization;

namespace Ixberex
{
    public class BigInteger
    {
        private System.Numerics.BigInteger m_Value;

        public BigInteger(string value)
        {
            // Parsing uses the invariant culture, and malformed text throws FormatException.
            m_Value = System.Numerics.BigInteger.Parse(value, CultureInfo.InvariantCulture);
        }

        public BigInteger(long value)
        {
            m_Value = value;
        }

        private BigInteger(System.Numerics.BigInteger value)
        {
            m_Value = value;
        }

        internal System.Numerics.BigInteger value
        {
            get { return m_Value; }
        }

        /// <summary>
        /// The implicit conversion lets int and long values mix with BigInteger in the operators
        /// below.
        /// </summary>
        public static implicit operator BigInteger(long value)
        {
            return new BigInteger(value);
        }

        public static BigInteger operator +(BigInteger a, BigInteger b)
        {
            return new BigInteger(a.m_Value + b.m_Value);
        }

        public static BigInteger operator -(BigInteger a, BigInteger b)
        {
            return new BigInteger(a.m_Value - b.m_Value);
        }

        public static bool operator <(BigInteger a, BigInteger b)
        {
            return a.m_Value < b.m_Value;
        }

        public static bool operator >(BigInteger a, BigInteger b)
        {
            return a.m_Value > b.m_Value;
        }

        public static bool operator <=(BigInteger a, BigInteger b)
        {
            return a.m_Value <= b.m_Value;
        }

        public static bool operator >=(BigInteger a, BigInteger b)
        {
            return a.m_Value >= b.m_Value;
        }

        public override string ToString()
        {
            return m_Value.ToString(CultureInfo.InvariantCulture);
        }
    }

    public static class BigIntToShortHelper
    {
        public enum ShortType
        {
            ShortLine,
        }

        private static string[] m_Units = { "", "K", "M", "B", "T" };

        public static string BigToShortString(this BigInteger value, string separator, ShortType type)
        {
            string digits = value.ToString();
            // This counts the thousands groups above the first. Four to six digits give group 1
            // (K), seven to nine give 2 (M), and three or fewer return the digits unchanged.
            int group = (digits.Length - 1) / 3;
            if (group == 0)
            {
                return digits;
            }
            // Scaling by 100 before the integer division keeps two truncated decimals. For
            // 1,234,567, group is 2 and hundredths is 123,456,700 / 1,000,000 = 123, which becomes
            // "1" plus "23", so the result is "1.23M".
            System.Numerics.BigInteger hundredths = value.value * 100 / System.Numerics.BigInteger.Pow(1000, group);
            string number = (hundredths / 100).ToString(CultureInfo.InvariantCulture);
            // Trailing zeros are dropped: 1,500 gives hundredths 150 and becomes "1.5K", while
            // 2,000 becomes just "2".
            string decimals = ((int)(hundredths % 100)).ToString("D2").TrimEnd('0');
            if (decimals.Length > 0)
            {
                number += "." + decimals;
            }
            // Past T, units become two letters. Group 5 gives "aa", group 6 gives "ab", and group
            // 31 gives "ba".
            string unit = group < m_Units.Length ? m_Units[group] : string.Concat((char)('a' + (group - 5) / 26), (char)('a' + (group - 5) % 26));
            return number + separator + unit;
        }
    }
}
