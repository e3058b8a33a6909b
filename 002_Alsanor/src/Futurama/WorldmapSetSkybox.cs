/*
 * On start, also in edit mode, puts the chosen skybox material on the main camera's Skybox
 * component when both exist.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
	[ExecuteInEditMode]
	public class WorldmapSetSkybox : MonoBehaviour
	{
		public Material skyboxToUse;

		void Start()
		{
			if (skyboxToUse != null && Camera.main.GetComponent<Skybox>() != null)
			{
				Camera.main.GetComponent<Skybox>().material = skyboxToUse;
			}
		}
	}
}
