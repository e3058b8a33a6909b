using System;

namespace Alsanor.ThreadSafe
{
	/// <summary>
	/// Wall-clock time that any thread may read, unlike UnityEngine.Time. Epoch times are whole
	/// seconds since 1970-01-01 UTC.
	/// </summary>
	public static class Time
	{
		private static readonly DateTime EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		public static DateTime UtcNow()
		{
			return DateTime.UtcNow;
		}

		/// <summary>
		/// Local time of the device.
		/// </summary>
		public static DateTime Now()
		{
			return DateTime.Now;
		}

		public static int EpochTime()
		{
			return EpochTime(DateTime.UtcNow);
		}

		public static int EpochTime(DateTime utcTime)
		{
			return (int)(utcTime - EPOCH).TotalSeconds;
		}

		/// <summary>
		/// Returns a UTC DateTime, e.g. 86400 gives 1970-01-02 00:00 UTC.
		/// </summary>
		public static DateTime FromEpochTime(int epochTime)
		{
			return EPOCH.AddSeconds(epochTime);
		}
	}
}
