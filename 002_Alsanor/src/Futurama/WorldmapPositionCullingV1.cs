/*
 * Switches groups of objects off and on by the world map touch controller's position. Every half
 * second, each group's objects are deactivated while the position lies in [start, end) and
 * activated otherwise. The controller is found by type, and without one the loop does not start.
 */
namespace Alsanor.Futurama {
	using System;
	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;

	public class WorldmapPositionCullingV1 : MonoBehaviour {
		[Serializable]
		public class CullingGroup
		{
			public float start;
			public float end;
			public List<GameObject> list = new List<GameObject>();
		}

		private WorldMapTouchController _touchController;

		public List<CullingGroup> cullingGroups = new List<CullingGroup>();

		private void Start() {
			if(!_touchController)
			{
				_touchController = UnityEngine.Object.FindObjectOfType(typeof(WorldMapTouchController)) as WorldMapTouchController;
			}
		}

		private void OnEnable() {
			if(!_touchController)
			{
				_touchController = UnityEngine.Object.FindObjectOfType(typeof(WorldMapTouchController)) as WorldMapTouchController;
			}
			if(_touchController)
			{
				StartCoroutine(UpdateCulling());
			}
		}

		IEnumerator UpdateCulling()
		{
			while(true){
				foreach (CullingGroup entry in cullingGroups){
					// With start 10 and end 20, position 10 culls and 20 does not. An object
					// listed in several groups takes the state set by the last one.
					var cullObjects = _touchController.position >= entry.start && _touchController.position < entry.end;
					foreach (GameObject go in entry.list){
						go.SetActive(!cullObjects);
					}
				}

				yield return new WaitForSeconds (0.5f);
			}
		}

		/// <summary>
		/// A new group has start and end of 0, an empty range that never culls.
		/// </summary>
		public void AddCullingGroup(){
			cullingGroups.Add(new CullingGroup());
		}
	}
}
