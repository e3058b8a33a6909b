/*
 * Marker whose prefabPath lets UI roots derive view ids for child views.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;

namespace Alsanor.Futurama
{
	[ExecuteInEditMode]
	public class PrefabHelper : MonoBehaviour
	{
		public string prefabPath;
        public bool setManually;
	}
}
