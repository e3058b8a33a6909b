/*
 * Holds content-delivery settings read from JSON. These are the asset bundles shipped with the app
 * and their minimum versions, taken from the platform entry chosen by OS_KEY, plus the directories
 * to sync, a start delay in seconds and two level thresholds. Update overwrites all of them.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Futurama
{

	public class CDNConfig : ICDNConfig, IUpdateable
	{
		public const string BUNDLED_KEY = "bundled";

		public const string MIN_BUNDLE_VERSIONS_KEY = "minBundleVersions";

		public const string DIRECTORIES_TO_SYNC_KEY = "directories";

		public const string START_DELAY_KEY = "startDelaySeconds";

		public const string EARLY_DOWNLOAD_LEVEL = "showEarlyDownloadAtGlobalLevel";

		public const string NEXT_WORLD_MISSING_LEVEL = "showNextWorldMissingFromLocalLevel";

		public const string OS_IOS_KEY = "ios";

		public const string OS_ANDROID_KEY = "android";

		/// <summary>
		/// The bundle list and the minimum versions are always read from the android entry of their
		/// platform maps.
		/// </summary>
		private const string OS_KEY = OS_ANDROID_KEY;

		private readonly List<string> _includedAssetBundles = new List<string>();

		private readonly Dictionary<string, int> _minBundleVersions = new Dictionary<string, int>();

		private string[] _directoriesToSync;
		private int _startDelaySeconds;

        private int _showEarlyDownloadAtGlobalLevel;

        private int _showNextWorldMissingFromLocalLevel;

		/// <summary>
		/// Returns the same list instance that Update clears and refills, so references held
		/// elsewhere see each refresh.
		/// </summary>
		public List<string> includedAssetBundles
		{
			get { return _includedAssetBundles; }
		}

		public Dictionary<string, int> minBundleVersions
		{
			get { return _minBundleVersions; }
		}

		public string[] directoriesToSync
		{
			get { return _directoriesToSync; }
		}

		public int startDelaySeconds
		{
			get { return _startDelaySeconds; }
		}

        public int showEarlyDownloadAtGlobalLevel
        {
            get { return _showEarlyDownloadAtGlobalLevel; }
        }

        public int showNextWorldMissingFromLocalLevel
        {
            get { return _showNextWorldMissingFromLocalLevel; }
        }

		/// <summary>
		/// The list and the version map are cleared before filling, so entries missing from the new
		/// data disappear. A bundle named twice in minBundleVersions keeps the later value. The
		/// directory array, unlike the list, is replaced by a new one.
		/// </summary>
		public void Update(JSONNode data)
		{
			_minBundleVersions.Clear();
			includedAssetBundles.Clear();
			foreach (JSONNode item in data.GetNode(BUNDLED_KEY).GetCollection(OS_KEY))
			{
				includedAssetBundles.Add(item.AsString());
			}
			foreach (var item in data.GetNode(MIN_BUNDLE_VERSIONS_KEY).GetDictionary(OS_KEY))
			{
				_minBundleVersions[item.Key] = item.Value.AsInt();
			}
			{
				JSONArray directories = data.GetCollection(DIRECTORIES_TO_SYNC_KEY);
				_directoriesToSync = new string[directories.Count];
				for (int i = 0; i < directories.Count; i++)
				{
					_directoriesToSync[i] = directories[i].AsString();
				}
				_startDelaySeconds = data.GetInt(START_DELAY_KEY);
                _showEarlyDownloadAtGlobalLevel = data.GetInt(EARLY_DOWNLOAD_LEVEL);
                _showNextWorldMissingFromLocalLevel = data.GetInt(NEXT_WORLD_MISSING_LEVEL);
			}
		}

	}

}
