/*
 * Drives a star's animator through its Play and Reset triggers and tracks whether the star counts
 * as activated. Both methods return early when no animator is assigned.
 */
using UnityEngine;

namespace Alsanor.Solvovio
{
	public class StarView : MonoBehaviour
	{
		public Animator animator;
		public bool IsActivated { get; private set; }

		private readonly int playId = Animator.StringToHash("Play");
		private readonly int resetId = Animator.StringToHash("Reset");

		public void Reset()
		{
			if (animator == null)
			{
				return;
			}
			IsActivated = false;
			// IsActivated is cleared either way, but the reset trigger is set only while the
			// object is active in the hierarchy.
			if (gameObject.activeInHierarchy)
			{
				animator.ResetTrigger(resetId);
				animator.ResetTrigger(playId);
				animator.SetTrigger(resetId);
			}
		}

		public void Activate()
		{
			if (animator == null)
			{
				return;
			}
			IsActivated = true;
			// Both triggers are cleared before one is set, so a trigger left pending from an
			// earlier call cannot fire afterward.
			animator.ResetTrigger(resetId);
			animator.ResetTrigger(playId);
			animator.SetTrigger(playId);
		}
	}
}
