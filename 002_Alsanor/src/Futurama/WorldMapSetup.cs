/*
 * Places a ship and a camera into named containers of the world map once those containers exist in
 * the scene. Init starts two coroutines, and each one polls for its container by name, empties it,
 * creates its prefab as a child with a reset local transform and then sets a flag. The done
 * property becomes true only after both flags are set, and WorldMapTouchController.Setup waits on
 * it. Start calls Init with defaultShip only when no object tagged "Services" exists; otherwise
 * nothing here calls Init.
 */
using UnityEngine;
using System.Collections;

namespace Alsanor.Futurama
{
	public class WorldMapSetup: MonoBehaviour
	{
		public const string WORLDMAP_CONTENT_CONTAINER = "worldmap_content";
		public const string MODEL_SHIP_CONTAINER_NAME = "ship_container";
		public const string MODEL_CAMERA_CONTAINER_NAME = "camera_container";
		public const string MODEL_NODES_CONTAINER_NAME = "nodes_grp";

		public GameObject shipPrefab;
		public GameObject cameraPrefab;
		public string defaultShip = "Default";

		private bool _shipIsSetUp = false;
		private bool _cameraIsSetUp = false;

		private void Start()
		{
			GameObject services = GameObject.FindWithTag("Services");

			if ( services == null )
			{
				Init(defaultShip);
			}
		}

		public void Init(string shipSkin)
		{
			// A skin equal to the name of ShipId.Default is replaced by the inspector's
			// defaultShip before it reaches SpaceshipView.SetShip.
			if ( shipSkin == ShipId.Default.ToString() )
			{
				shipSkin = defaultShip;
			}

			StartCoroutine( FindAndSetupShip(shipSkin) );
			StartCoroutine( FindAndSetupCamera() );
		}

		private IEnumerator FindAndSetupShip(string shipSkin)
		{
			var shipContainer = GameObject.Find(MODEL_SHIP_CONTAINER_NAME);
			var delay = new WaitForSeconds(0.1f);
			// Polls every 0.1 s with no time limit, so the coroutine waits for as long as no
			// object by that name exists.
			while (!shipContainer)
			{
				yield return delay;
				shipContainer = GameObject.Find(MODEL_SHIP_CONTAINER_NAME);
			}
				
			Clear(shipContainer.transform);
			
			var shipObj = Instantiate(shipPrefab);
			shipObj.transform.SetParent(shipContainer.transform);
			shipObj.transform.localScale = Vector3.one;
			shipObj.transform.localPosition = Vector3.zero;
			shipObj.transform.localRotation = Quaternion.identity;

            _shipIsSetUp = true;
            shipObj.GetComponent<SpaceshipView>().SetShip(shipSkin);
        }

        private IEnumerator FindAndSetupCamera()
        {
            var cameraContainer = GameObject.Find(MODEL_CAMERA_CONTAINER_NAME);
            var delay = new WaitForSeconds(0.15f);
            // Polls on its own 0.15 s interval, independent of the ship coroutine, so the two
            // setups can finish in either order.
            while (!cameraContainer)
            {
                yield return delay;
                cameraContainer = GameObject.Find(MODEL_CAMERA_CONTAINER_NAME);
            }

            Clear(cameraContainer.transform);

            // Deactivating the prefab before Instantiate makes the clone start inactive, so its
            // Awake runs only after it is parented and posed. The prefab itself is left inactive.
            cameraPrefab.SetActive(false);
            var cameraObj = Instantiate(cameraPrefab);
            cameraObj.transform.SetParent(cameraContainer.transform);
            cameraObj.transform.localPosition = Vector3.zero;
            // Turns the camera half a turn about the y axis relative to its container.
            cameraObj.transform.localRotation = Quaternion.Euler(0, -180, 0);
            // Camera would not set up anything if it is already active during "Awake"
            cameraObj.SetActive(true);

            _cameraIsSetUp = true;
        }

        public bool done
        {
            get
            {
                return _cameraIsSetUp && _shipIsSetUp;
            }
        }
        
        /// <summary>
        /// Destroys any children already in the container and logs a warning naming the container
        /// and the root object. Unity defers Destroy to the end of the frame, so old children still
        /// exist when the new object is added.
        /// </summary>
        private void Clear(Transform container)
        {
            if (container.childCount > 0)
            {
                Log.Warning(container.gameObject.name+" should be empty! Check Worldmap Prefab! ("+(transform.root.gameObject.name+")"));
                foreach (Transform child in container)
                {
                    Destroy(child.gameObject);
                }
            }
        }

        private void OnDestroy()
        {
            shipPrefab = null;
            cameraPrefab = null;
        }
    }
}
