using UnityEngine;
using System;

namespace Alsanor.Futurama {
	public class WorldMapContentLoader : MonoBehaviour {
		private string _resourcePath;
		private AssetService _assetService;

		private void Awake () {
			_assetService = GameObject.FindGameObjectWithTag ("Services").GetComponent<AssetService> ();
		}

		/// <summary>
		/// LoadContent specified resourcePath 
		/// </summary>
		/// <param name="resourcePath">Resource path.</param>
		/// <param name="onWorldContentLoaded">function to be called when the content was loaded</param>
		/// <param name="onError">function to be called when it fails to load</param>
		public void LoadContent (string resourcePath, Action onWorldContentLoaded = null, Action onError = null) {
			// Stored for the error messages; a later call overwrites it, so a late failure may log
			// the newer path.
			_resourcePath = resourcePath;
			// A null path fails synchronously through onError without asking the asset service.
			if (resourcePath != null) {
				_assetService.LoadResource(
					resourcePath,
					delegate(GameObject gameObject){
						OnWorldmapContentLoaded(gameObject);
						CallIfNotNull (onWorldContentLoaded);
					},
					delegate {
						Log.ErrorFormat("WorldMapContentLoader : FAILED TO LOAD WORLDMAP CONTENT = {0} / LoadResource failed", _resourcePath);
						CallIfNotNull(onError);
					},
					null
				);
			} else {
				Log.ErrorFormat("WorldMapContentLoader : FAILED TO LOAD WORLDMAP CONTENT = {0}", _resourcePath);
				CallIfNotNull(onError);
			}
		}

		/// <summary>
		/// Both callbacks are optional parameters defaulting to null.
		/// </summary>
		private void CallIfNotNull (Action callback) {
			if (callback != null) {
				callback ();
			}
		}

		/// <summary>
		/// resource loaded, setup content to recive a WorldMapView
		/// </summary>
		/// <description>
		/// using SetParent + Transform, all objects labels WorldMapView will be in correct transform
		/// </description>
		private void OnWorldmapContentLoaded (GameObject worldmapContent) {
			// Zeroing local position and rotation after reparenting aligns the content with this
			// loader's transform.
			worldmapContent.transform.SetParent (this.transform);
			worldmapContent.transform.localPosition = Vector3.zero;
			worldmapContent.transform.localRotation = Quaternion.identity;
		}
	}
}
