namespace Alsanor.Tracking.Parameters
{
	public static class OperatingSystem
	{
		/// <summary>
		/// Name and version of the operating system, e.g. "Unix 6.8.0.0".
		/// </summary>
		public static string version
		{
			get { return System.Environment.OSVersion.VersionString; }
		}
	}
}
