/*
 * Asset holding tunable numbers for world map path movement, dragging and camera distance.
 */
using UnityEngine;

namespace Alsanor.Futurama {
	public class WorldMapPathProperties : ScriptableObject {
		public float speedMultiplier = 1.0f;
		public float draggingSensitivity = 0.1f;
		public float rubberBandDistanceFriction = 5f;
		public float minSqrtShipCameraDistance = 20;
	}
}
