/*
 * Ties an object's legacy animation to the world map's animation position from the
 * WorldMapTouchController found in the scene. InSyncWithShip scrubs the clip to match the
 * position. TriggeredByShip plays the clip once when the position crosses a threshold: forward
 * when moving up past a positive animationStart, or in reverse when moving down past the absolute
 * value of a negative one. Update does nothing outside play mode.
 */
using UnityEngine;


namespace Alsanor.Futurama
{
	[RequireComponent (typeof(Animation))]
	[ExecuteInEditMode]
	public class WorldmapAnimationTriggerV1 : MonoBehaviour
	{
		public enum AnimationType 
		{
			InSyncWithShip = 0,
			TriggeredByShip = 1
		}

		public AnimationType type;

		public float animationStart;
		public float animationLength;

		public string animationName;

		private Animation _animation;
		private WorldMapTouchController rootAnimation;
		private float _prevAnimationPos;

		public void Start()
		{

			rootAnimation = FindObjectOfType<WorldMapTouchController>();

			if(!rootAnimation) 
			{
				Log.Error("WorldmapAnimationTriggerV1 : COULD NOT FIND WORLDMAP_TOUCH_CONTROLLER");
			}

			_animation = GetComponent <Animation>();

		}

		public void Update()
		{

			if(!Application.isPlaying){ return; }; 
			if(rootAnimation == null)
			{
				return;
			}

			if(_animation == null)
			{
				return;
			}

			float rootAnimationPosition = rootAnimation.animationPosition;

			switch(type)
			{
			case AnimationType.InSyncWithShip:
				// Start 20, length 10 and position 25 give 0.5. The result is clamped to 0..1, so
				// the clip holds its first or last frame outside the range.
				float normalizedTime = (rootAnimationPosition - animationStart)/animationLength;

				normalizedTime = Mathf.Min(1f, Mathf.Max(0f, normalizedTime));
				AnimationState state = _animation[animationName];
				state.normalizedTime = normalizedTime; 
				// The state is enabled, sampled once and then disabled, so the clip shows exactly
				// this frame and does not advance on its own.
				state.enabled = true;
				state.weight = 1;
				_animation.Sample();
				state.enabled = false;
				break;
			case AnimationType.TriggeredByShip:
				// The sign of animationStart selects the direction. It is positive for upward
				// crossings and negative for downward crossings at its absolute value.
				if(animationStart>=0)
				{
					if(rootAnimationPosition >= animationStart)
					{
						if(_prevAnimationPos < animationStart)
						{
							// A crossing that happens while the clip is still playing is skipped,
							// not queued.
							if(!_animation.isPlaying)
							{
								_animation[animationName].speed = 1f;
								_animation[animationName].time = 0;
								_animation.Play(animationName);
							}
						}
					}
				}
				else
				{
					// With animationStart -15, moving from 16 to 14 plays the clip backwards from
					// its end. Sitting exactly on 15 before the move does not count, because the
					// check is strictly greater.
					if(rootAnimationPosition < Mathf.Abs(animationStart))
					{
						if(_prevAnimationPos > Mathf.Abs(animationStart))
						{
							if(!_animation.isPlaying)
							{
								_animation[animationName].speed = -1f;
								_animation[animationName].time = _animation[animationName].length;
								_animation.Play(animationName);
							}
						}
					}

				}
				break;
			}


			_prevAnimationPos = rootAnimationPosition;
		}
	}
}
