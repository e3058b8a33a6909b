// Stand-in for the CDN: holds no assets, so every directory's manifest lists nothing and every file is missing.
namespace CDN
{
	/// <summary>
	/// The CDN's answers to the client's downloads.
	/// </summary>
	public static class LocalCdn
	{
		/// <summary>
		/// The manifest at url, as JSON text: always an empty one.
		/// </summary>
		public static string GetManifest(string url)
		{
			return "{}";
		}

		/// <summary>
		/// The file at url: always null, not available.
		/// </summary>
		public static byte[] GetFile(string url)
		{
			return null;
		}
	}
}
