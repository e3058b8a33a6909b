/*
 * Plays a warp field's idle and activation animations for its current color. The Animation
 * component is expected to hold two clips per color, idle then activation, and the color index
 * chooses which pair is used. After an activation clip has waited its turn and played, the idle
 * clip starts again. Only WarpActivated reports a duration: its delay plus the fixed activation
 * length.
 */
using System.Collections;
using UnityEngine;

namespace Alsanor.Solvovio
{
	[RequireComponent(typeof(Animation))]
	public class WarpFieldView : ComponentEventReceiverBase {

		public const float ACTIVATED_ANIMATION_DURATION = 0.5f;

		private int _color;

		private Animation _animation;

		private void Awake()
		{
			_animation = GetComponent<Animation>();
		}

		public override float OnEvent(ItemEvents.Event itemEvent)
		{
			float duration = 0.0f;

			switch (itemEvent.id)
			{
				case ItemEventId.UpdateColor:
					_color = (int) itemEvent.options["color"];
					RunIdleAnimation();
					break;

				case ItemEventId.Idle:
				case ItemEventId.Initial:
					RunIdleAnimation();
					break;

				case ItemEventId.WarpActivated:
					RunActivateAnimation(itemEvent.delay);
					duration = itemEvent.delay + ACTIVATED_ANIMATION_DURATION;
					break;
			}

			return duration;
		}

		public void RunIdleAnimation()
		{
			// Two clips per color, so color c needs more than 2c clips for its idle clip to exist.
			if (_color*2 < _animation.GetClipCount())
			{
				_animation.Play(GetIdleAnimationId(), PlayMode.StopAll);
			}
			else
			{
				Log.Warning($"WARP FIELD VIEW : IDLE ANIMATION MISSING FOR COLOR {_color}");
			}
		}

		string GetIdleAnimationId()
		{
			// The color is shown 1-based with two digits; color 0 gives warpfield_01_idle.
			return $"warpfield_{_color+1:00}_idle";
		}

		public void RunActivateAnimation(float delay = 0.0f)
		{
			if (_color*2 + 1 < _animation.GetClipCount())
			{
				StartCoroutine(RunActivatedCoroutine(delay));
			}
			else
			{
				Log.Warning($"WARP FIELD VIEW : IDLE ANIMATION MISSING FOR COLOR {_color}");
			}
		}

		private IEnumerator RunActivatedCoroutine(float delay)
		{
			yield return new WaitForSeconds(delay);

			_animation.Play($"warpfield_{_color+1:00}_activated", PlayMode.StopAll);

			// Waits the length of the component's clip property before going back to idle.
			yield return new WaitForSeconds(_animation.clip.length);

			RunIdleAnimation();
		}

		private void OnDestroy()
		{
			StopAllCoroutines();

			if (_animation)
			{
				_animation.Stop();
			}
		}
	}
}
