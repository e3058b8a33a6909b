using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Futurama
{
	/// <summary>
	/// An effect played on a board item for an item event. Init takes the event's options, Run
	/// starts it at a speed; an effect that destroys itself is cleaned up after secondsUntilRemove.
	/// </summary>
	public class EffectView : MonoBehaviour
	{
		public EffectId id;
		public EffectViewScope scope;
		public bool destroyWhenFinished;
		public float duration;
		/// <summary>
		/// Effects of these ids are cleaned up when this one starts.
		/// </summary>
		public EffectId[] effectsToRemove = new EffectId[0];

		public event Action<EffectId> onCleanup;

		protected float secondsUntilRemove;
		protected float speed = 1f;

		/// <summary>
		/// Subclasses call this first and may then set a longer secondsUntilRemove.
		/// </summary>
		public virtual void Init(IDictionary<string, object> options)
		{
			secondsUntilRemove = duration;
		}

		public virtual float GetDuration(IDictionary<string, object> options)
		{
			return duration;
		}

		public void Run(float effectSpeed)
		{
			speed = effectSpeed > 0f ? effectSpeed : 1f;
			if (destroyWhenFinished)
			{
				StartCoroutine(CleanUpAfter(secondsUntilRemove / speed));
			}
		}

		/// <summary>
		/// Reports the end to the owner, then destroys the effect or parks it for its pool.
		/// </summary>
		public virtual void CleanUp()
		{
			if (onCleanup != null)
			{
				onCleanup(id);
			}
			if (destroyWhenFinished)
			{
				Destroy(gameObject);
			}
			else
			{
				gameObject.SetActive(false);
			}
		}

		private IEnumerator CleanUpAfter(float seconds)
		{
			yield return new WaitForSeconds(seconds);
			CleanUp();
		}
	}
}
