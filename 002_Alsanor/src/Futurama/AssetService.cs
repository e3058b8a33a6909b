using System;
using UnityEngine;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Gives the game's content by resource path: from the app's resources, or from the CDN
	/// directories that the CDN service beside it downloads. The first segment of a resource path
	/// names its CDN directory, e.g. "world03/audio" lies in "world03".
	/// </summary>
	[RequireComponent(typeof(CDNService))]
	public class AssetService : MonoBehaviour, IAssetService
	{
		public enum DownloadStatus
		{
			Idle,
			Downloading,
			WaitingForWifi,
			Offline
		}

		private CDNService _cdnService;

		public ICDNConfig cdnConfig { private get; set; }

		public bool downloadOnWIFIOnly
		{
			get { return _cdnService.downloadOnWIFIOnly; }
			set { _cdnService.downloadOnWIFIOnly = value; }
		}

		private void Awake()
		{
			_cdnService = GetComponent<CDNService>();
		}

		public bool IsResourceAvailable(string resourcePath)
		{
			return Resources.Load(resourcePath) != null || _cdnService.IsDownloaded(resourcePath);
		}

		/// <summary>
		/// Downloads the CDN directory of the resource now.
		/// </summary>
		public void ForceDownloadResource(string resourcePath)
		{
			_cdnService.SyncDirectory(resourcePath.Split('/')[0], 0);
		}

		public DownloadStatus GetDownloadStatus()
		{
			var reachability = Application.internetReachability;
			if (reachability == NetworkReachability.NotReachable)
			{
				return DownloadStatus.Offline;
			}
			if (downloadOnWIFIOnly && reachability == NetworkReachability.ReachableViaCarrierDataNetwork)
			{
				return DownloadStatus.WaitingForWifi;
			}
			return _cdnService.isSyncing ? DownloadStatus.Downloading : DownloadStatus.Idle;
		}

		/// <summary>
		/// Calls onLoaded with a new instance of the resource's object, or onFailed when it cannot
		/// be had. onBundle is called with the asset bundle a resource comes from; an asset bundle
		/// cannot be opened in this build, so only the app's resources load.
		/// </summary>
		public void LoadResource(string resourcePath, Action<GameObject> onLoaded, Action onFailed, Action<AssetBundle> onBundle)
		{
			var resource = Resources.Load(resourcePath) as GameObject;
			if (resource != null)
			{
				onLoaded(Instantiate(resource));
				return;
			}
			Log.WarningFormat("ASSET SERVICE : RESOURCE {0} NOT AVAILABLE{1}", resourcePath, _cdnService.IsDownloaded(resourcePath) ? " (ITS ASSET BUNDLE CANNOT BE OPENED HERE)" : string.Empty);
			if (onFailed != null)
			{
				onFailed();
			}
		}
	}
}
