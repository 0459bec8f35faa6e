// Stand-in for ScottGarland.BigInteger (a single-class big-integer library, extended in the game's
// copy with Parse, MulWithFloat and DivisionForFloat). A thin struct over System.Numerics.BigInteger
// with the members the game calls; the default value is 0.
using System.Globalization;
using Num = System.Numerics.BigInteger;

namespace ScottGarland
{
	public struct BigInteger
	{
		private readonly Num v;

		private BigInteger(Num value) { v = value; }

		public BigInteger(long n) { v = n; }

		public BigInteger(string digits) { v = Num.Parse(digits.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture); }

		public static BigInteger Parse(string s) { return new BigInteger(s); }

		public static implicit operator BigInteger(int value) { return new BigInteger(value); }
		public static implicit operator BigInteger(long value) { return new BigInteger(value); }

		public static BigInteger operator +(BigInteger a, BigInteger b) { return new BigInteger(a.v + b.v); }
		public static BigInteger operator -(BigInteger a, BigInteger b) { return new BigInteger(a.v - b.v); }
		public static BigInteger operator -(BigInteger a) { return new BigInteger(-a.v); }
		public static bool operator <(BigInteger a, BigInteger b) { return a.v < b.v; }
		public static bool operator >(BigInteger a, BigInteger b) { return a.v > b.v; }
		public static bool operator <=(BigInteger a, BigInteger b) { return a.v <= b.v; }
		public static bool operator >=(BigInteger a, BigInteger b) { return a.v >= b.v; }

		/// <summary>Throws OverflowException when the value does not fit a long.</summary>
		public static long ToInt64(BigInteger b) { return (long)b.v; }

		/// <summary>
		/// This value times f, truncated toward zero. f is taken at its float precision as a decimal
		/// (1.1f counts as 1.1), so 1000 * 1.1f is 1100 and 1000 * 0.7f is 700 at any size.
		/// </summary>
		public BigInteger MulWithFloat(float f)
		{
			string s = ((decimal)f).ToString(CultureInfo.InvariantCulture);
			int dot = s.IndexOf('.');
			Num den = Num.One;
			if (dot >= 0)
			{
				den = Num.Pow(10, s.Length - dot - 1);
				s = s.Remove(dot, 1);
			}
			return new BigInteger(v * Num.Parse(s, CultureInfo.InvariantCulture) / den);
		}

		/// <summary>a / b as a float (Infinity or NaN when b is 0).</summary>
		public static float DivisionForFloat(BigInteger a, BigInteger b) { return (float)((double)a.v / (double)b.v); }

		public override string ToString() { return v.ToString(CultureInfo.InvariantCulture); }
		public override bool Equals(object obj) { return obj is BigInteger other && other.v == v; }
		public override int GetHashCode() { return v.GetHashCode(); }
	}
}
