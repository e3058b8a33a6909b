/*
 * Declares resource availability checks, forced downloads and an overall download status,
 * configured through a CDN config and a Wi-Fi-only flag.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
	public interface IAssetService 
	{
		ICDNConfig cdnConfig { set; }
		bool downloadOnWIFIOnly { get; set; }

		bool IsResourceAvailable(string resourcePath);
		void ForceDownloadResource(string resourcePath);
		AssetService.DownloadStatus GetDownloadStatus();
	}
}
