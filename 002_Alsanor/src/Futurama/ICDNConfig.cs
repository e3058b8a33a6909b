/*
 * Updateable CDN settings: included bundles, minimum bundle versions, a start delay in seconds,
 * directories to sync and two level thresholds.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Futurama
{
	public interface ICDNConfig : IUpdateable
	{
		List<string> includedAssetBundles { get; }
		Dictionary<string, int> minBundleVersions { get; }
		int startDelaySeconds { get; }
		string[] directoriesToSync { get; }
		int showEarlyDownloadAtGlobalLevel { get; }
		int showNextWorldMissingFromLocalLevel { get; }
	}
}
