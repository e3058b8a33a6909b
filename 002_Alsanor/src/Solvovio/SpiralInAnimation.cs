using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Solvovio
{
	/// <summary>
	/// Spins the item it is played on into its centre, shrinking it to nothing over DURATION.
	/// </summary>
	public class SpiralInAnimation : EffectView
	{
		/// <summary>
		/// Length of the spiral in seconds; later events of the item wait this long.
		/// </summary>
		public const float DURATION = 0.6f;

		/// <summary>
		/// Degrees turned per second while spiralling.
		/// </summary>
		public float turnSpeed = 720f;

		private Transform _item;
		private Vector3 _startScale;
		private float _elapsed = -1f;

		public override void Init(IDictionary<string, object> options)
		{
			base.Init(options);
			_item = transform.parent != null ? transform.parent : transform;
			_startScale = _item.localScale;
			_elapsed = 0f;
		}

		public override float GetDuration(IDictionary<string, object> options)
		{
			return DURATION;
		}

		private void Update()
		{
			if (_elapsed < 0f || _item == null)
			{
				return;
			}
			_elapsed = Mathf.Min(DURATION, _elapsed + Time.deltaTime * speed);
			_item.localScale = _startScale * (1f - _elapsed / DURATION);
			_item.localRotation = _item.localRotation * Quaternion.Euler(0f, 0f, turnSpeed * Time.deltaTime * speed);
			if (_elapsed >= DURATION)
			{
				_elapsed = -1f;
			}
		}
	}
}
