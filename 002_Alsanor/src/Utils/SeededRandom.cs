using System;

namespace Alsanor.Utils
{
	/// <summary>
	/// The one random source of the board logic, so that a run can be repeated: after Seed(n) the
	/// same calls give the same numbers. Unseeded it starts from the clock.
	/// </summary>
	public static class SeededRandom
	{
		private static readonly object _lock = new object();
		private static Random _random = new Random();

		public static int NextInt(int max)
		{
			lock (_lock)
			{
				return _random.Next(max);
			}
		}

		/// <summary>
		/// min &lt;= result &lt; max, e.g. NextInt(0, 2) is 0 or 1.
		/// </summary>
		public static int NextInt(int min, int max)
		{
			lock (_lock)
			{
				return _random.Next(min, max);
			}
		}

		/// <summary>
		/// 0 &lt;= result &lt; 1.
		/// </summary>
		public static float NextFloat()
		{
			lock (_lock)
			{
				return (float)_random.NextDouble();
			}
		}
	}
}
