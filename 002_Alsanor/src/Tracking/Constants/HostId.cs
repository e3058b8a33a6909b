/*
 * Host constants for test, prototype and client-side tracking, held as strings.
 */
namespace Alsanor.Tracking.Constants
{
	public static class HostId
	{
		public const string TEST = "test.t.tracking.example/w";
		public const string PROTOTYPE = "prot.t.tracking.example/w";
		public const string CLIENT_SIDE = "sdk.t.tracking.example/w";
	}

}
