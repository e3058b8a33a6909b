/*
 * Slides every object in movingObjects along its local x axis through a repeating band from
 * minPosition towards maxPosition, keeping each object's y and z. One shared position advances by
 * speed per second. Each object reads that position shifted by offset times its index and wraps it
 * into the band.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
	public class BackgroundAnimationV1 : MonoBehaviour
	{
		public GameObject[] movingObjects;
		public float speed;
		public float minPosition;
		public float maxPosition;
		public float offset;

		public float position;

		private void Update()
		{
			for(int i = 0; i < movingObjects.Length; i++)
			{
				GameObject movingObject = movingObjects[i];
				// With min 0, max 10, offset 3 and position 8, object 1 lands at (8+3)%10 = 1. A
				// negative position (negative speed) gives a negative remainder, which places
				// objects below minPosition.
				float movingObjectPosition = minPosition + ((position + offset * i) % (maxPosition - minPosition));
				movingObject.transform.localPosition = new Vector3(movingObjectPosition, movingObject.transform.localPosition.y, movingObject.transform.localPosition.z);

			}
			position += Time.deltaTime * speed;
		}
	}
}
