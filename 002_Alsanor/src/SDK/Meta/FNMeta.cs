using UnityEngine;

namespace Alsanor.SDK.Meta
{
	/// <summary>
	/// <para>AlsanorSDK</para>
	/// </summary>
	public static class FNMeta
	{
		/// Use this name to detect that the application is using the FN SDK.
		public static string name = "fn";
		/// Use this version to detect the version of the FN SDK.
		public static string version = "0.0.32";
	}
}
