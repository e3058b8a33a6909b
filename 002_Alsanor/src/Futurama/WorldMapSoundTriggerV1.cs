/*
 * Plays one-shot sounds as the world map's animation position, read from the parent
 * WorldMapTouchController, crosses configured points. Update compares this frame's position with
 * last frame's, so a trigger fires on the frame the point is crossed in its configured direction.
 */
using UnityEngine;


namespace Alsanor.Futurama
{
	public class WorldMapSoundTriggerV1 : MonoBehaviour
	{
		public enum SoundTriggerType 
		{
			Forward = 0,
			Backward = 1,
		}

		[System.Serializable]
		public struct SoundTrigger
		{
			public SoundTriggerType type;
			public AudioClip clip;
			public float triggerAnimationPosition;
			/// <summary>
			/// For Forward this is the upper limit of the current position; for Backward it acts as
			/// the lower limit.
			/// </summary>
			public float maxTriggerPosition;
			public float volume;

		}

		public SoundTrigger[] triggers;

		private WorldMapTouchController _rootAnimation;
		private AudioService _audioService = null;
		/// <summary>
		/// Updated only while sound is enabled, so after re-enabling sound the first frame compares
		/// against an older position.
		/// </summary>
		private float _prevAnimationPos;

		public void Awake()
		{
			_rootAnimation = GetComponentInParent<WorldMapTouchController>();

			GameObject services = GameObject.FindGameObjectWithTag("Services");

			if(services!=null)
			{
				_audioService = services.GetComponent<AudioService>();
			}
			else
			{

				Log.Warning("Couldn't find AudioService!");
			}

			if(!_rootAnimation)
			{
				Log.Warning("Couldn't find WorldMapTouchController!");
			}
		}

		public void Update()
		{
			if(!Application.isPlaying){ return; }; 

			if(_audioService && _audioService.soundEnabled)
			{
				float rootAnimationPosition = _rootAnimation.animationPosition;

				foreach (SoundTrigger trigger in triggers) {

					switch (trigger.type) {
					case SoundTriggerType.Forward:
						// Requires prev < trigger ≤ current ≤ max. With trigger 10 and max 12,
						// moving from 9.5 to 10.2 plays the sound, but jumping from 9.5 to 13 does
						// not.
						if (trigger.triggerAnimationPosition <= rootAnimationPosition &&
						    trigger.maxTriggerPosition >= rootAnimationPosition &&
						    trigger.triggerAnimationPosition > _prevAnimationPos) {
							_audioService.audioPlaybackService.PlaySound (trigger.clip, trigger.volume);
						}
						break;
					case SoundTriggerType.Backward:
						// The mirror of Forward: prev > trigger ≥ current ≥ max, for movement
						// toward lower positions.
						if (trigger.triggerAnimationPosition >= rootAnimationPosition &&
						    trigger.maxTriggerPosition <= rootAnimationPosition &&
						    trigger.triggerAnimationPosition < _prevAnimationPos) {
							_audioService.audioPlaybackService.PlaySound (trigger.clip, trigger.volume);
						}
						break;
					default: 
						break;
					}

				}
				_prevAnimationPos = rootAnimationPosition;

			}		
		}
	}
}
