using System;

namespace Alsanor.ErrorLogging
{
	/// <summary>
	/// Describes the device in the error reports: Track adds its operating system, processor count
	/// and runtime as one breadcrumb, so every later report carries it.
	/// </summary>
	public static class DeviceInformation
	{
		public static void Track()
		{
			Alsanor.Services.ErrorAnalytics.ErrorAnalytics.AddBreadcrumb(string.Format(
				"DEVICE : OS = {0}, PROCESSORS = {1}, 64 BIT = {2}, RUNTIME = {3}",
				Environment.OSVersion.VersionString, Environment.ProcessorCount,
				Environment.Is64BitProcess, Environment.Version));
		}
	}
}
