/*
 * Shows a ship model inside a container, loaded from Resources by name, and lets callers tint its
 * meshes, start or stop its particles, and follow the world map's show-spaceship flag.
 */
using DG.Tweening;
using UnityEngine;

namespace Alsanor.Futurama
{
	public class SpaceshipView : MonoBehaviour
	{
		private const string SHIPS_BASE_PATH = "Graphics/Ships/PlanetExpress";

		public Transform container;
		public int currentModelIndex;

		private WorldMapView wm;
		/// <summary>
		/// Last visibility applied; children are toggled only when the map flag differs from it.
		/// </summary>
		private bool visible = true;

		private void Awake ()
		{
			this.wm = FindObjectOfType<WorldMapView>();
		}

		public void SetTint(Color color) {
			MeshRenderer[] renderers = GetComponentsInChildren<MeshRenderer>();

			for (var i = 0; i < renderers.Length; i++) {
				for (var j = 0; j < renderers[i].materials.Length; j++) {
					// Sets _TintColor on every material of every child mesh renderer.
					renderers[i].materials[j].SetColor("_TintColor", color);
				}
			}
		}

		public void SetParticlesActive(bool active) {
			ParticleSystem[] particleSystems = GetComponentsInChildren<ParticleSystem>();

			for (var i = 0; i < particleSystems.Length; i++) {
				if (active) {
					particleSystems[i].Play();
				}
				else {
					particleSystems[i].Stop();
				}
			}
		}

		public void SetShip(string shipName) {
			// The old model goes first, so a failed load leaves the container empty.
			container.RemoveAllChildren();

			try {
				GameObject prefab = Resources.Load<GameObject>(
					SHIPS_BASE_PATH + shipName
				);
				ViewUtilitites.CreateChildObjectFromPrefab(prefab, container.gameObject);
			}
			catch (System.ArgumentException e) {
				Log.ErrorFormat(
					"SHIP : UNABLE TO INSTATIATE {0}! Exception {1}",
					shipName,
					e.Message
				);
				return;
			}
		}

		// Hide spaceship if not for layout
		void FixedUpdate () {
			// Skipped when no WorldMapView was found in Awake.
			if (wm && this.visible != wm.showSpaceship) {
				foreach (Transform _child in gameObject.transform)
					_child.gameObject.SetActive(wm.showSpaceship);
				this.visible = wm.showSpaceship;
			}
		}
	}
}
