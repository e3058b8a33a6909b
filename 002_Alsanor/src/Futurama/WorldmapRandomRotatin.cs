/*
 * Spins an object around a random unit axis, at a random speed that is picked once in Awake.
 */
using UnityEngine;


namespace Alsanor.Futurama {
	public class WorldmapRandomRotatin: MonoBehaviour{
		public float _speedMin = 1;
		public float _speedMax = 3;
		
		private float speed;
		private Vector3 rotationVector;
		
		void Awake()
		{
			speed = Random.Range(_speedMin, _speedMax);
			rotationVector = Random.insideUnitSphere.normalized;
		}
		void Update()
		{
			// The % applies after the multiplication, so the turn per frame is speed times
			// deltaTime in degrees, for example 2 × 0.016 = 0.032.
			this.transform.Rotate(rotationVector, 1.0f * speed * Time.deltaTime % 360);
		}
	}
}
