/*
 * Spawns a drone from the prefab as a child of this object and plays its node-6 idle clip; each
 * Init call instantiates another drone.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
	public class WorldMapSpyDroneController : MonoBehaviour
	{
		private const string STATE_IDLE_AT_6 = "drone_idle_node6";

		public GameObject dronePrefab;
		private GameObject _drone;

		public void Init()
		{
			CreateDrone();
			_drone.GetComponent<Animation>().Play(STATE_IDLE_AT_6);
		}

		private void CreateDrone()
		{
			_drone = Instantiate(dronePrefab);
			// Autoplay is turned off and playback stopped so only the clip chosen in Init runs.
			_drone.GetComponent<Animation>().playAutomatically = false;
			_drone.GetComponent<Animation>().Stop();
			_drone.transform.SetParent(gameObject.transform);
			SkinnedMeshRenderer skinChrtr = _drone.GetComponentInChildren<SkinnedMeshRenderer>();
			// Keeps the skinned mesh updating while off-camera.
			skinChrtr.updateWhenOffscreen = true;
		}

		private void OnDestroy()
		{
			dronePrefab = null;
		}
	}
}
