using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Alsanor.Foundation.Json;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Mirrors directories of the CDN in a cache folder under the persistent data path: a directory
	/// is synced once every asset its manifest lists has been downloaded in its latest version. The
	/// local manifest records what was downloaded.
	/// </summary>
	public class CDNService : MonoBehaviour
	{
		private readonly HashSet<string> _syncedDirectories = new HashSet<string>();
		private CDNManifest _localManifest;
		private int _syncsRunning;

		/// <summary>
		/// While set, downloads wait for a connection that is not the carrier's.
		/// </summary>
		public bool downloadOnWIFIOnly { get; set; }

		public bool isSyncing
		{
			get { return _syncsRunning > 0; }
		}

		private string cacheFolder
		{
			get { return Path.Combine(Application.persistentDataPath, CDNServiceConstant.CACHE_FOLDER_NAME); }
		}

		private string localManifestPath
		{
			get { return Path.Combine(cacheFolder, CDNServiceConstant.LOCAL_MANIFEST_FILE_NAME); }
		}

		private void Awake()
		{
			_localManifest = File.Exists(localManifestPath) ? JSON.Deserialize<CDNManifest>(File.ReadAllText(localManifestPath)) : new CDNManifest();
		}

		public bool GetDirectoryIsSynced(string directory)
		{
			return _syncedDirectories.Contains(directory);
		}

		/// <summary>
		/// Starts the download of what the directory lacks; a file that fails is tried again up to
		/// maxRetries times before the directory is given up as not synced.
		/// </summary>
		public void SyncDirectory(string directory, int maxRetries)
		{
			StartCoroutine(Sync(directory, maxRetries));
		}

		/// <summary>
		/// True when the asset at the resource path has been downloaded.
		/// </summary>
		public bool IsDownloaded(string resourcePath)
		{
			List<CDNManifest.VersionEntry> entries;
			return _localManifest.TryGetValue(resourcePath, out entries) && File.Exists(LocalPath(entries[0]));
		}

		/// <summary>
		/// Deletes the downloaded assets whose bundle version is below the minimum given for their
		/// path.
		/// </summary>
		public void CleanupDownloadedAssets(Dictionary<string, int> minBundleVersions)
		{
			foreach (var path in new List<string>(_localManifest.Keys))
			{
				int minVersion;
				var entry = _localManifest[path][0];
				if (minBundleVersions.TryGetValue(path, out minVersion) && entry.bundleVersion < minVersion)
				{
					Log.InfoFormat("CDN : REMOVING {0} VERSION {1}", path, entry.bundleVersion);
					File.Delete(LocalPath(entry));
					_localManifest.Remove(path);
				}
			}
			SaveLocalManifest();
		}

		private IEnumerator Sync(string directory, int maxRetries)
		{
			_syncsRunning++;
			bool complete = true;
			WWW manifest = new WWW(string.Format(CDNServiceConstant.MANIFEST_BASE_URL, directory + "/" + CDNServiceConstant.MANIFEST_FILE_NAME));
			yield return manifest;
			if (manifest.error != null)
			{
				Log.WarningFormat("CDN : MANIFEST OF {0} NOT AVAILABLE: {1}", directory, manifest.error);
				complete = false;
			}
			else
			{
				foreach (var pair in JSON.Deserialize<CDNManifest>(manifest.text))
				{
					var latest = Latest(pair.Value);
					List<CDNManifest.VersionEntry> local;
					if (latest == null || (_localManifest.TryGetValue(pair.Key, out local) && local[0].url == latest.url))
					{
						continue;
					}
					while (downloadOnWIFIOnly && Application.internetReachability != NetworkReachability.ReachableViaLocalAreaNetwork)
					{
						yield return null;
					}
					byte[] file = null;
					for (int attempt = 0; file == null && attempt <= maxRetries; attempt++)
					{
						WWW download = new WWW(latest.url.Contains("://") ? latest.url : string.Format(CDNServiceConstant.ASSET_BASE_URL, directory) + "/" + latest.url);
						yield return download;
						file = download.error == null ? download.bytes : null;
					}
					if (file == null)
					{
						Log.WarningFormat("CDN : ASSET {0} OF {1} NOT AVAILABLE", latest.url, directory);
						complete = false;
						continue;
					}
					if (local != null)
					{
						// The older version gives way to the new one.
						File.Delete(LocalPath(local[0]));
					}
					Directory.CreateDirectory(cacheFolder);
					File.WriteAllBytes(LocalPath(latest), file);
					_localManifest[pair.Key] = new List<CDNManifest.VersionEntry> { latest };
					SaveLocalManifest();
					yield return null;
				}
			}
			if (complete)
			{
				_syncedDirectories.Add(directory);
			}
			_syncsRunning--;
		}

		/// <summary>
		/// The entry of the highest file version, null for none.
		/// </summary>
		private static CDNManifest.VersionEntry Latest(List<CDNManifest.VersionEntry> entries)
		{
			CDNManifest.VersionEntry latest = null;
			foreach (var entry in entries)
			{
				if (latest == null || entry.fileVersion > latest.fileVersion)
				{
					latest = entry;
				}
			}
			return latest;
		}

		/// <summary>
		/// Where the asset of the entry is kept: its file name (which carries its md5) in the cache
		/// folder.
		/// </summary>
		private string LocalPath(CDNManifest.VersionEntry entry)
		{
			return Path.Combine(cacheFolder, Path.GetFileName(entry.url));
		}

		private void SaveLocalManifest()
		{
			Directory.CreateDirectory(cacheFolder);
			File.WriteAllText(localManifestPath, JSON.Serialize(_localManifest));
		}
	}
}
