/*
 * Fires an Animator trigger after an optional delay, waits for the entered state's length, then
 * runs an optional callback. Destroying the object stops the coroutine, so a pending callback
 * never runs.
 */
using UnityEngine;
using System.Collections;
using System;

namespace Alsanor.Futurama
{
	public class BannerView : WireableView
	{
		public BannerView() {
		}
		public void TriggerAnimation(string animationTrigger, float startDelay = 0.0f, Action callback=null)
		{
			// Coroutines cannot start on an inactive object, so an inactive banner skips both the
			// animation and the callback.
			if (gameObject.activeSelf) {
				StartCoroutine (TriggerAnimationAndExecute (animationTrigger, startDelay, callback));
			}
		}

		#region routines
		private IEnumerator TriggerAnimationAndExecute(string animationTrigger, float startDelay = 0.0f, Action callback=null)
		{
			Animator animator = GetComponent<Animator>();

			// Without an Animator the delay is skipped too, and the callback runs before
			// StartCoroutine returns.
			if (animator != null)
			{
				yield return new WaitForSeconds (startDelay);
				animator.SetTrigger(animationTrigger);
				// Length is read one frame after the trigger, from the state being entered
				// if the transition is still running.
				yield return null;
				yield return new WaitForSeconds((animator.IsInTransition(0) ? animator.GetNextAnimatorStateInfo(0) : animator.GetCurrentAnimatorStateInfo 
					(0)).length);
			}

			if (callback != null) {
				callback ();
			}

			yield return null;
		}
		#endregion

		void OnDestroy()
		{
			StopAllCoroutines();
		}
	}
}
