using UnityEngine;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Post-process filter of the world map camera. It works with the camera's field of view, which
	/// it takes again after each orientation change.
	/// </summary>
	public class PostProcessFilter : MonoBehaviour
	{
		public float fieldOfView { get; private set; }

		public void OnOrientationChanged()
		{
			var camera = GetComponent<Camera>();
			if (camera != null)
			{
				fieldOfView = camera.fieldOfView;
			}
		}
	}
}
