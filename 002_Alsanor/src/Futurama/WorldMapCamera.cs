/*
 * Uses a field of view of 60 for either landscape orientation and 80 otherwise, on this camera and
 * every child camera, then lets any child post-process filter react.
 */
using UnityEngine;

namespace Alsanor.Futurama {
	[RequireComponent (typeof (Camera))]
	public class WorldMapCamera : MonoBehaviour {
		private int fieldOfViewPortrait = 80;
		private int fieldOfViewLandscape = 60;

		public void SetOrientation (ScreenOrientation orientation) {
			int fieldOfView = (orientation == ScreenOrientation.LandscapeLeft  ||
				orientation == ScreenOrientation.LandscapeRight) ? fieldOfViewLandscape : fieldOfViewPortrait;
			GetComponent<Camera> ().fieldOfView = fieldOfView;

			// GetComponentsInChildren includes this object's own camera, so it is set twice.
			Camera[] cameras = GetComponentsInChildren<Camera> ();
			foreach (Camera camera in cameras) {
				camera.fieldOfView = fieldOfView;
			}

			PostProcessFilter ppf = GetComponentInChildren<PostProcessFilter> ();
			if (ppf != null) {
				ppf.OnOrientationChanged ();
			}
		}
	}
}
