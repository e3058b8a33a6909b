using System.Reflection;

namespace Alsanor.DeviceInfo
{
	/// <summary>
	/// Identity of the running application, read from the program's entry assembly: its name, its
	/// version as "major.minor.build" and its revision as the build number.
	/// </summary>
	public static class Bundle
	{
		public static string identifier
		{
			get { return Name().Name; }
		}

		public static string version
		{
			get { return Name().Version == null ? string.Empty : Name().Version.ToString(3); }
		}

		public static string build
		{
			get { return Name().Version == null ? string.Empty : Name().Version.Revision.ToString(); }
		}

		private static AssemblyName Name()
		{
			return (Assembly.GetEntryAssembly() ?? typeof(Bundle).Assembly).GetName();
		}
	}
}
