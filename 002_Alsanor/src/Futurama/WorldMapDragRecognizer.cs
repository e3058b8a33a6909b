using UnityEngine;

namespace Alsanor.Futurama {
	public class WorldMapDragRecognizer : MonoBehaviour {
		private void Awake () {
			// We need the collider enabled for iOS to kick in and fire mouseUp events
			GetComponent<Collider> ().enabled = true;
			// As a trigger the collider receives input events without physically blocking
			// anything.
			GetComponent<Collider> ().isTrigger = true;
		}
	}
}
