using System;

namespace Alsanor.Services
{
	/// <summary>
	/// Device facts that the managed runtime reads from the system.
	/// </summary>
	public static class NativeHelpers
	{
		/// <summary>
		/// When the device booted, in Unix seconds: now minus the time since boot.
		/// </summary>
		public static long GetBootTime()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeSeconds() - Environment.TickCount64 / 1000;
		}
	}
}
