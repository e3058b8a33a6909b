/*
 * Spins the object around a random unit axis at a random speed between _speedMin and _speedMax
 * degrees per second. Both values are chosen once in Awake. Rotation runs only while the object's
 * renderer is visible to a camera.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
	public class WorldmapRandomRotationV1 : MonoBehaviour
	{
		public float _speedMin = 1f;
		public float _speedMax = 3f;
		private float speed;
		private Vector3 rotationVector;

		private void Awake()
		{
			speed = Random.Range(_speedMin, _speedMax);
			rotationVector = Random.insideUnitSphere.normalized;		
		}

		// Update is called once per frame
		private void Update ()
		{
			// The modulo applies to speed times deltaTime, which is the per-frame angle.
			transform.Rotate(rotationVector,1f * speed * Time.deltaTime % 360); 
		}

		private void OnBecameVisible() {
			this.enabled = true;
		}

		/// <summary>
		/// Disabling the component stops Update for off-screen objects; OnBecameVisible turns it
		/// back on.
		/// </summary>
		private void OnBecameInvisible() {
			this.enabled = false;
		}
	}
}
