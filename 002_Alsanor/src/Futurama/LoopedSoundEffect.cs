/*
 * Plays a clip on a looping AudioSource and destroys its own GameObject, either after a fixed
 * duration or at the end of a fade-out.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Alsanor.Futurama
{
	[RequireComponent(typeof(AudioSource))]
	public class LoopedSoundEffect : MonoBehaviour
	{
		private AudioSource _source;
		
		private void Awake()
		{
			_source = GetComponent<AudioSource>();
			_source.loop = true;
		}

        public void Play( AudioClip clip, float volume, float duration = 0.0f )
		{
			_source.clip = clip;
			_source.Play();
			_source.volume = volume;
			
			// With duration 0 the sound loops until FadeOut is called or the object is destroyed.
			if( duration > 0.0f )
			{
				StartCoroutine( SelfdestructionRoutine( duration ));
			}
		}
		
		public void FadeOut( float duration )
		{
            StartCoroutine( FadeRoutine( duration ));
		}

        private IEnumerator FadeRoutine( float duration )
		{
			WaitForEndOfFrame endOfFrame = new WaitForEndOfFrame();
			
			Single time = 0.0f;
			Single startVolume = _source.volume;
			while( time < duration )
			{
				time += Time.deltaTime;
				// Linear fade: with startVolume 0.8 and duration 2, the volume is 0.4 after 1 s. A
				// duration of 0 skips the loop and destroys the object at once.
				_source.volume = startVolume * ( 1.0f - time / duration );
				yield return endOfFrame;
			}
			
			Destroy( this.gameObject );
		}
		
		private IEnumerator SelfdestructionRoutine( float duration )
		{
			yield return new WaitForSeconds( duration );
			Destroy( this.gameObject );
		}
	}
}
