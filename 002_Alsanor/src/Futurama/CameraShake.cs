using UnityEngine;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Shakes the camera it sits on around its rest position for a while, fading out.
	/// </summary>
	public class CameraShake : MonoBehaviour
	{
		public float amplitude = 10f;

		private Vector3 _restPosition;
		private float _duration;
		private float _remaining;

		public void StartShake(float duration)
		{
			if (_remaining <= 0f)
			{
				_restPosition = transform.localPosition;
			}
			_duration = Mathf.Max(duration, 0.0001f);
			_remaining = duration;
		}

		private void Update()
		{
			if (_remaining <= 0f)
			{
				return;
			}
			_remaining -= Time.deltaTime;
			if (_remaining <= 0f)
			{
				transform.localPosition = _restPosition;
				return;
			}
			float strength = amplitude * _remaining / _duration;
			transform.localPosition = _restPosition + new Vector3(Random.Range(-strength, strength), Random.Range(-strength, strength), 0f);
		}
	}
}
