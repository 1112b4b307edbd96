using System.Globalization;
using System.Text;

namespace Ixberex
{
    /// <summary>
    /// Whole number of any size for currencies. A class, so that a missing value is null; == and
    /// != compare references, Equals compares values. ToString gives plain decimal digits with a leading '-' when
    /// negative, which the string constructor and int/long/float/double.Parse read back.
    /// </summary>
    public class BigInteger
    {
        private System.Numerics.BigInteger m_Value;

        public BigInteger(string value)
        {
            m_Value = System.Numerics.BigInteger.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        public BigInteger(int value)
        {
            m_Value = value;
        }

        private BigInteger(System.Numerics.BigInteger value)
        {
            m_Value = value;
        }

        public static implicit operator BigInteger(int value)
        {
            return new BigInteger(value);
        }

        public static implicit operator BigInteger(long value)
        {
            return new BigInteger((System.Numerics.BigInteger)value);
        }

        public override bool Equals(object obj)
        {
            BigInteger other = obj as BigInteger;
            return !ReferenceEquals(other, null) && m_Value == other.m_Value;
        }

        public override int GetHashCode()
        {
            return m_Value.GetHashCode();
        }

        #region Operators

        public static BigInteger operator +(BigInteger a, BigInteger b)
        {
            return new BigInteger(a.m_Value + b.m_Value);
        }

        public static BigInteger operator -(BigInteger a, BigInteger b)
        {
            return new BigInteger(a.m_Value - b.m_Value);
        }

        public static BigInteger operator -(BigInteger a)
        {
            return new BigInteger(-a.m_Value);
        }

        public static BigInteger operator *(BigInteger a, BigInteger b)
        {
            return new BigInteger(a.m_Value * b.m_Value);
        }

        /// <summary>
        /// Truncates towards zero.
        /// </summary>
        public static BigInteger operator /(BigInteger a, BigInteger b)
        {
            return new BigInteger(a.m_Value / b.m_Value);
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

        #endregion

        public override string ToString()
        {
            return m_Value.ToString(CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Short display of big numbers: below 1000 as is, then up to two decimals (cut, not rounded)
    /// and a unit: K, M, B, T, then aa, ab, ... az, ba, ... for each further factor of 1000.
    /// </summary>
    public static class BigIntToShortHelper
    {
        public enum ShortType
        {
            // Number and unit together: "1.2K".
            Short,
            // Number and unit split by the separator, e.g. "1.2\nK" on two lines.
            ShortLine,
        }

        private static readonly string[] m_Units = { "", "K", "M", "B", "T" };

        public static string BigToShortString(this BigInteger v, ShortType type = ShortType.Short, string separator = "")
        {
            string digits = v.ToString();
            string sign = "";
            if (digits.StartsWith("-"))
            {
                sign = "-";
                digits = digits.Substring(1);
            }
            int group = (digits.Length - 1) / 3;
            if (group == 0)
            {
                return sign + digits;
            }

            int intLength = digits.Length - group * 3;
            StringBuilder sb = new StringBuilder(sign).Append(digits, 0, intLength);
            string fraction = digits.Substring(intLength, 2).TrimEnd('0');
            if (fraction.Length > 0)
            {
                sb.Append('.').Append(fraction);
            }
            if (type == ShortType.ShortLine)
            {
                sb.Append(separator);
            }
            return sb.Append(UnitOf(group)).ToString();
        }

        private static string UnitOf(int group)
        {
            if (group < m_Units.Length)
            {
                return m_Units[group];
            }
            int index = group - m_Units.Length;
            return new string(new[] { (char)('a' + index / 26), (char)('a' + index % 26) });
        }
    }
}
