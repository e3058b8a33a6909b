/*
 * Holds the assembly version string as an internal constant.
 */
namespace System {
	internal static class AssemblyVersionInformation {
		internal const string Version = "0.0.6";
	}
}
