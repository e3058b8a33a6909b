// Stand-in for the tracking collector server: takes each call the tracking client posts and drops it.
namespace TrackingCollector
{
	/// <summary>
	/// The collector's answer to a posted call: 204, nothing kept.
	/// </summary>
	public static class LocalTrackingCollector
	{
		public static int Post(string url, string body)
		{
			return 204;
		}
	}
}
