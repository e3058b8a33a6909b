/*
 * On start, sets the drag threshold of the EventSystem on this object to a percentage of screen
 * height, so the threshold scales with the display.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Alsanor.Futurama
{
	public class InitDragThreshold : MonoBehaviour
	{
		public float dragThresholdFactor;

		private void Start () {
			EventSystem eventSystem = GetComponent<EventSystem>();
			if(eventSystem!=null)
			{
				// A height of 1080 and a factor of 2 give 21.6, which is truncated to 21 pixels.
				eventSystem.pixelDragThreshold = (int)(Screen.height * dragThresholdFactor / 100f);
			}
		}
	}
}
