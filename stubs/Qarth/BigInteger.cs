// Stand-in for the Qarth framework's BigInteger: a class (null before first use) handing its
// arithmetic on to System.Numerics.BigInteger.
using System.Globalization;
using N = System.Numerics.BigInteger;

namespace Qarth
{
    public class BigInteger
    {
        readonly N m_Value;
        BigInteger(N value) { m_Value = value; }
        public BigInteger(long value) { m_Value = value; }
        public BigInteger(string value) { m_Value = string.IsNullOrEmpty(value) ? N.Zero : N.Parse(value.Split('.')[0], CultureInfo.InvariantCulture); }

        public static implicit operator BigInteger(long value) => new BigInteger(value);
        public static BigInteger operator +(BigInteger a, BigInteger b) => new BigInteger(a.m_Value + b.m_Value);
        public static BigInteger operator -(BigInteger a, BigInteger b) => new BigInteger(a.m_Value - b.m_Value);
        public static BigInteger operator -(BigInteger a) => new BigInteger(-a.m_Value);
        public static BigInteger operator *(BigInteger a, BigInteger b) => new BigInteger(a.m_Value * b.m_Value);
        public static BigInteger operator /(BigInteger a, BigInteger b) => new BigInteger(a.m_Value / b.m_Value);
        public static bool operator <(BigInteger a, BigInteger b) => a.m_Value < b.m_Value;
        public static bool operator >(BigInteger a, BigInteger b) => a.m_Value > b.m_Value;
        public static bool operator <=(BigInteger a, BigInteger b) => a.m_Value <= b.m_Value;
        public static bool operator >=(BigInteger a, BigInteger b) => a.m_Value >= b.m_Value;
        public static bool operator ==(BigInteger a, BigInteger b) => ReferenceEquals(a, null) || ReferenceEquals(b, null) ? ReferenceEquals(a, b) : a.m_Value == b.m_Value;
        public static bool operator !=(BigInteger a, BigInteger b) => !(a == b);
        public override bool Equals(object obj) => obj is BigInteger b && b.m_Value == m_Value;
        public override int GetHashCode() => m_Value.GetHashCode();
        public override string ToString() => m_Value.ToString(CultureInfo.InvariantCulture);
    }
}
