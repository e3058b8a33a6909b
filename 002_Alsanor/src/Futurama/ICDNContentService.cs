/*
 * CDN sync service that Init starts with an enabled flag, a float delay and directories. It
 * reports synced versus total directory counts, cleans downloads against minimum versions and
 * prioritizes a world.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    public interface ICDNContentService 
	{
		bool isEnabled { get; set; }
		int directoriesCount { get; }
		int syncedDirectoriesCount { get; }
		bool IsSynced();
		void CleanupDownloadedAssets(Dictionary<string, int> minBundleVersions);
		void Init(bool beginEnabled, float initialDelay, string[] directoriesToSync);
		void SetPriorityToWorld(int worldIndex);
	}
}
