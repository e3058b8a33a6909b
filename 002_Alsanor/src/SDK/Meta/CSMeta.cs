/*
 * Exposes a name and a version string as public static fields that can be reassigned.
 */
namespace Alsanor.SDK.Meta
{
	public static class CSMeta
	{
		public static string name = "cs";
		public static string version = "3.3.10";
	}
}
