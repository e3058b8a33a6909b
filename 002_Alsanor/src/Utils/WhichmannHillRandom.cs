namespace Alsanor.Utils
{
	/// <summary>
	/// Wichmann-Hill generator: three small congruential generators whose sum, modulo 1, is the
	/// draw. The same seed always gives the same sequence on every device, which the fake friends'
	/// progress and scores rely on.
	/// </summary>
	public class WhichmannHillRandom
	{
		private const int M1 = 30269, M2 = 30307, M3 = 30323;
		private const int A1 = 171, A2 = 172, A3 = 170;

		private int _s1 = 1, _s2 = 1, _s3 = 1;

		/// <summary>
		/// Each state is kept in 1..M-1, so no seed gives a stuck generator.
		/// </summary>
		public void SetSeed(int seed)
		{
			long x = seed < 0 ? -(long)seed : seed;
			_s1 = (int)(x % (M1 - 1)) + 1;
			x /= M1 - 1;
			_s2 = (int)(x % (M2 - 1)) + 1;
			x /= M2 - 1;
			_s3 = (int)(x % (M3 - 1)) + 1;
		}

		/// <summary>
		/// min &lt;= result &lt; max; min when max &lt;= min.
		/// </summary>
		public int GetRandomRange(int min, int max)
		{
			if (max <= min)
			{
				return min;
			}
			int result = min + (int)(NextDouble() * (max - min));
			return result < max ? result : max - 1;
		}

		/// <summary>
		/// Skips count draws, as if GetRandomRange had been called count times.
		/// </summary>
		public void JumpAhead(int count)
		{
			if (count <= 0)
			{
				return;
			}
			_s1 = (int)(_s1 * PowMod(A1, count, M1) % M1);
			_s2 = (int)(_s2 * PowMod(A2, count, M2) % M2);
			_s3 = (int)(_s3 * PowMod(A3, count, M3) % M3);
		}

		private double NextDouble()
		{
			_s1 = A1 * _s1 % M1;
			_s2 = A2 * _s2 % M2;
			_s3 = A3 * _s3 % M3;
			double r = (double)_s1 / M1 + (double)_s2 / M2 + (double)_s3 / M3;
			return r - (int)r;
		}

		private static long PowMod(long value, int exponent, long modulus)
		{
			long result = 1;
			value %= modulus;
			while (exponent > 0)
			{
				if ((exponent & 1) == 1)
				{
					result = result * value % modulus;
				}
				value = value * value % modulus;
				exponent >>= 1;
			}
			return result;
		}
	}
}
